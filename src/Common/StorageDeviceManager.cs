/*
 * Runs the XNA storage flow as step-by-step state machines, so the game loop never blocks on the
 * Guide. ShowSelectStorageDeviceBox is called repeatedly: it opens the device selector, opens the
 * container named Common.GAME_NAME, then uses message boxes to ask whether to create or load the
 * save file, and returns true once the player has settled on a choice. That choice sets
 * m_isReadySaveData, which OutPutSaveData later checks before it reopens the container, writes the
 * file and closes it again. Both flows share m_syncResult and m_storageContainer, so one flow has
 * to finish before the other starts.
 */
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;
using System;
using System.IO;

namespace Belsatia
{
    /// <summary>
    /// ストレージデバイス管理
    /// </summary>
    public class StorageDeviceManager
    {
        // 非同期処理結果
        private IAsyncResult m_syncResult;

        // ストレージデバイス
        private StorageDevice m_storageDevice = null;

        // ストレージコンテナ
        private StorageContainer m_storageContainer = null;


        /// <summary>
        /// ストレージデバイス取得用モード
        /// </summary>
        private enum eStorageDeviceMode
		{
            /// <summary>
            /// States of ShowSelectStorageDeviceBox: the Wait states poll m_syncResult, and the
            /// dialog states call MessageBoxManager on each call until it gives an answer.
            /// </summary>
            ShowStorageDeviceSelector,
            ShowStorageDeviceSelectorWait,
            ShowNonSelectStorageDevice,
            ShowCheckSaveDataWait,
            ShowCreateSaveDataDialog,
            ShowNonCreateSaveDataDialog,
            ShowReadSaveDataDialog,
            ShowNonReadSaveDataDialog
		}

        // 現在の動作モード
        private eStorageDeviceMode m_eMode = eStorageDeviceMode.ShowStorageDeviceSelector;
	
		
        /// <summary>
        /// セーブダイアログ用モード
        /// </summary>
        private enum eSaveDialogMode
		{
            /// <summary>
            /// States of OutPutSaveData: start opening the container, wait for it, then write the
            /// file.
            /// </summary>
            SaveDialogMode_Init = 0,
            SaveDialogMode_StorageContainer_Wait,
            SaveDialogMode_OutPutSaveData,

            SaveDialogMode_MAX
		}

        // 現在の動作モード
        private eSaveDialogMode m_eSaveMode = eSaveDialogMode.SaveDialogMode_Init;

        // セーブデータがあるか
        private bool m_isReadySaveData = false;

        /// <summary>
        /// ストレージデバイス取得用
        /// </summary>
        /// <returns>デバイスを選択したらtrueを返す</returns>
        public bool ShowSelectStorageDeviceBox(PlayerIndex? playerIndex, ref SaveData saveData)
        {
            // False on every call except the one that finishes the flow; that call also sets
            // m_eMode back to the selector state, so a later call starts over.
            bool ret = false;

            switch (m_eMode)
            {
            case eStorageDeviceMode.ShowStorageDeviceSelector:
                // ガイドが表示されていなかったら
                if( !Guide.IsVisible )
                {
                    // Drops any device and container from an earlier run before asking again.
                    m_storageDevice = null;
                    m_storageContainer = null;

                    // プレイヤーが選択したかどうか
                    if (playerIndex != null)
                    {
                        // The PlayerIndex overload shows the selector for that player; the
                        // overload without one is used when no player is given.
                        m_syncResult = Microsoft.Xna.Framework.Storage.StorageDevice.BeginShowSelector((PlayerIndex)playerIndex, null, null);
                    }
                    else
                    {
                        m_syncResult = Microsoft.Xna.Framework.Storage.StorageDevice.BeginShowSelector(null, null);
                    }

                    // Moves straight to the wait state; the result is polled on later calls.
                    m_eMode = eStorageDeviceMode.ShowStorageDeviceSelectorWait;
                }
                break;

            case eStorageDeviceMode.ShowStorageDeviceSelectorWait:
                // Non-blocking check; this case does nothing until the selector has closed.
                if (m_syncResult.IsCompleted)
                {
                    m_storageDevice = Microsoft.Xna.Framework.Storage.StorageDevice.EndShowSelector(m_syncResult);

                    // ストレージが選択されたら
                    if (m_storageDevice != null)
                    {
                        // Opening the container is also asynchronous, so its result is polled in
                        // ShowCheckSaveDataWait.
                        m_syncResult = m_storageDevice.BeginOpenContainer(Common.GAME_NAME, null, null);
                        m_eMode = eStorageDeviceMode.ShowCheckSaveDataWait;
                    }
                    // ストレージが選択されなかったら
                    else
                    {
                        // A null device means no storage was chosen, so the player is asked
                        // whether to play without it.
                        m_eMode = eStorageDeviceMode.ShowNonSelectStorageDevice;
                    }
                }
                break;

            case eStorageDeviceMode.ShowNonSelectStorageDevice:
                {
                    // メッセージボックス
                    int? message = MessageBoxManager.ShowMessageBox("確認", "ストレージが選択されませんでした。\nこのままゲームを開始しますか？", Common.MSG_YESNO, Common.MSG_SELECT_NO, MessageBoxIcon.Alert);

                    // 選択されたら
                    if (message != null)
                    {
                        // する
                        if (message == Common.MSG_SELECT_YES)
                        {
                            // Play without storage: OutPutSaveData will then return true without
                            // writing.
                            m_isReadySaveData = false;
                            ret = true;
                            m_eMode = eStorageDeviceMode.ShowStorageDeviceSelector;
                        }
                        // しない
                        else
                        {
                            // No: the selector is shown again on the next call.
                            m_eMode = eStorageDeviceMode.ShowStorageDeviceSelector;
                        }
                    }
                }
                break;

            case eStorageDeviceMode.ShowCheckSaveDataWait:
                if (m_syncResult.IsCompleted)
                {
                    // The container stays open while the dialogs run; each dialog branch below
                    // that finishes with true disposes it.
                    m_storageContainer = m_storageDevice.EndOpenContainer(m_syncResult);

                    // セーブデータがあるかどうか
                    if (ExistSaveData() == false)
                    {
                        m_eMode = eStorageDeviceMode.ShowCreateSaveDataDialog;
                    }
                    else
                    {
                        m_eMode = eStorageDeviceMode.ShowReadSaveDataDialog;
                    }
                }
                break;

            case eStorageDeviceMode.ShowCreateSaveDataDialog:
                {
                    // メッセージボックス
                    int? message = MessageBoxManager.ShowMessageBox("確認", "セーブデータがありません。\nこのゲームは自動セーブを行います。新しくセーブデータを作成しますか？", Common.MSG_YESNO, Common.MSG_SELECT_YES, MessageBoxIcon.Alert);

                    // A null result means no answer yet, so the mode is kept and this case runs
                    // again on the next call.
                    if (message != null)
                    {
                        // する
                        if (message == Common.MSG_SELECT_YES)
                        {
                            // セーブデータを作成
                            WriteSaveData(saveData);

                            // A save file now exists, so automatic saving is on.
                            m_isReadySaveData = true;
                            ret = true;
                            m_eMode = eStorageDeviceMode.ShowStorageDeviceSelector;

                            // Disposing the container commits the new file; OutPutSaveData opens
                            // the container again for each later save.
                            m_storageContainer.Dispose();
                            m_storageContainer = null;
                        }
                        // しない
                        else
                        {
                            // No leads to a confirmation dialog, and No there comes back here, so
                            // the two dialogs alternate until Yes is chosen in one of them.
                            m_eMode = eStorageDeviceMode.ShowNonCreateSaveDataDialog;
                        }
                    }
                }
                break;

            case eStorageDeviceMode.ShowNonCreateSaveDataDialog:
                {
                    // メッセージボックス
                    int? message = MessageBoxManager.ShowMessageBox("確認", "セーブデータを作成せずにゲームを開始します。\nゲームデータが保存されませんがよろしいですか？", Common.MSG_YESNO, Common.MSG_SELECT_NO, MessageBoxIcon.Alert);

                    if (message != null)
                    {
                        // する
                        if (message == Common.MSG_SELECT_YES)
                        {
                            m_isReadySaveData = false;
                            ret = true;
                            m_eMode = eStorageDeviceMode.ShowStorageDeviceSelector;

                            m_storageContainer.Dispose();
                            m_storageContainer = null;
                        }
                        // しない
                        else
                        {
                            m_eMode = eStorageDeviceMode.ShowCreateSaveDataDialog;
                        }
                    }
                }
                break;

            case eStorageDeviceMode.ShowReadSaveDataDialog:
                {
                    // メッセージボックス
                    int? message = MessageBoxManager.ShowMessageBox("確認", "セーブデータを読み込みますか？", Common.MSG_YESNO, Common.MSG_SELECT_YES, MessageBoxIcon.Alert);

                    if (message != null)
                    {
                        // する
                        if (message == Common.MSG_SELECT_YES)
                        {
                            // セーブデータ読み込み
                            ReadSaveData(saveData);

                            // ReadSaveData copied the loaded values into the caller's SaveData, so
                            // the caller keeps the same object.
                            m_isReadySaveData = true;
                            ret = true;
                            m_eMode = eStorageDeviceMode.ShowStorageDeviceSelector;

                            m_storageContainer.Dispose();
                            m_storageContainer = null;
                        }
                        // しない
                        else
                        {
                            m_eMode = eStorageDeviceMode.ShowNonReadSaveDataDialog;
                        }
                    }
                }
                break;

            case eStorageDeviceMode.ShowNonReadSaveDataDialog:
                {
                    // メッセージボックス
                    int? message = MessageBoxManager.ShowMessageBox("確認", "セーブデータを読み込まないでゲームを開始します。\nゲームデータが保存されませんがよろしいですか？", Common.MSG_YESNO, Common.MSG_SELECT_NO, MessageBoxIcon.Alert);

                    if (message != null)
                    {
                        // する
                        if (message == Common.MSG_SELECT_YES)
                        {
                            // Because saveData is passed by ref, this replaces the caller's object
                            // with a default one and drops any values it held.
                            saveData = new SaveData();
                            m_isReadySaveData = false;
                            m_eMode = eStorageDeviceMode.ShowStorageDeviceSelector;
                            ret = true;

                            m_storageContainer.Dispose();
                            m_storageContainer = null;
                        }
                        // しない
                        else
                        {
                            // No returns to the question about loading the save data.
                            m_eMode = eStorageDeviceMode.ShowReadSaveDataDialog;
                        }
                    }
                }
                break;
            }

            return ret;
        }


        /// <summary>
        /// セーブデータ出力
        /// </summary>
        /// <returns> セーブしたら true </returns>
        public bool OutPutSaveData(SaveData saveData)
        {
            bool ret = false;

            switch (m_eSaveMode)
            {
            case eSaveDialogMode.SaveDialogMode_Init:
                {
                    // セーブデータがなければセーブしない
                    if (m_isReadySaveData == false)
                    {
                        // The player chose not to save, so this reports done at once without
                        // touching the device, and m_eSaveMode stays at Init.
                        return true;
                    }

                    // m_storageDevice is non-null here, because m_isReadySaveData is only set to
                    // true after a device was chosen.
                    m_storageContainer = null;
                    m_syncResult = m_storageDevice.BeginOpenContainer(Common.GAME_NAME, null, null);
        
                    m_eSaveMode = eSaveDialogMode.SaveDialogMode_StorageContainer_Wait;
                }
                break;

            case eSaveDialogMode.SaveDialogMode_StorageContainer_Wait:
                if(m_syncResult.IsCompleted )
                {
                    m_storageContainer = m_storageDevice.EndOpenContainer(m_syncResult);
                    m_eSaveMode = eSaveDialogMode.SaveDialogMode_OutPutSaveData;
                }
                break;

            case eSaveDialogMode.SaveDialogMode_OutPutSaveData:
                // Runs on the call after the container has opened; the mode goes back to Init so
                // the next save starts from the beginning.
                WriteSaveData(saveData);
                m_eSaveMode = eSaveDialogMode.SaveDialogMode_Init;

                ret = true;
                // Disposing the container after writing commits the file.
                m_storageContainer.Dispose();
                m_storageContainer = null;
                break;
            }
            
            return ret;
        }


        /// <summary>
        /// セーブデータがあるか
        /// </summary>
        public bool ExistSaveData()
        {
            // Needs an open m_storageContainer; outside the two flows the field is null and this
            // throws.
            return m_storageContainer.FileExists(Common.SAVE_FILE_NAME);
        }


        /// <summary>
        /// セーブデータを読み込む
        /// </summary>
        public void ReadSaveData(SaveData saveData)
        {
            // A missing file leaves saveData unchanged.
            if (ExistSaveData() == false)
            {
                return;
            }

            XmlSerializer ser = new XmlSerializer(typeof(SaveData));

            // ファイルを開く
            System.IO.Stream file = m_storageContainer.OpenFile(Common.SAVE_FILE_NAME, FileMode.Open, FileAccess.Read);

            SaveData readData = (SaveData)ser.Deserialize(file);

            // Fields are copied into the existing object rather than replacing it, so every holder
            // of that SaveData sees the loaded values; ScoreData takes the array that was read
            // from the file.
            saveData.BGM_Volume = readData.BGM_Volume;
            saveData.SE_Volume  = readData.SE_Volume;
            saveData.StageData  = readData.StageData;
            saveData.ScoreData  = readData.ScoreData;

            file.Close();
        }


        /// <summary>
        /// セーブデータを書き込む
        /// </summary>
        public void WriteSaveData(SaveData saveData)
        {
            XmlSerializer ser = new XmlSerializer(typeof(SaveData));

            // ファイルを開く
            System.IO.Stream file = m_storageContainer.OpenFile(Common.SAVE_FILE_NAME, FileMode.Create, FileAccess.Write);

            // FileMode.Create truncates any existing file, so the whole SaveData is rewritten on
            // each save.
            ser.Serialize(file, saveData);

            file.Close();
        }


        #region getter/setter
        /// <summary>
        /// ストレージデバイスを取得
        /// </summary>
        public StorageDevice Device
        {
            get { return m_storageDevice; }
        }


        /// <summary>
        /// 自動セーブするかどうか取得
        /// </summary>
        public bool IsAutoSave
        {
            // True only after the player created or loaded a save file in
            // ShowSelectStorageDeviceBox.
            get { return m_isReadySaveData; }
        }
        #endregion

    };
}
