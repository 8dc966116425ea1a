/*
 * Holds the state that scenes share for one run, as a lazily created singleton: game state, light
 * direction, current and next stage, per-stage counters and the SaveData. CreateGameData must be
 * called before Instance is read, because Instance returns null until then. ResetGameData clears
 * only the counters; the stage and state values stay as they were set.
 */
using Microsoft.Xna.Framework;

namespace Belsatia
{
    /// <summary>
    /// 1ゲーム中の共有するデータをまとめたクラス
    ///   アプリケーション再起動等でリセットしない限り保持するデータ
    /// </summary>
    public class GameData
    {
        // セーブデータ
        private SaveData m_saveData;

        // ゲームの状態
        public eGameState GameState{ get; set; }

        // 照明の位置方向
        public eLightPosDirect LightDirect{ get; set; }

        // 今のステージ
        public eStageId CurrentStage { get; set; }

        // 次のステージ
        public eStageId NextStage { get; set; }


        // ステージを攻略した時間
        public int StageTime { get; set; }

        // 黄金の葉をとった数
        public int GoldLeaf { get; set; }
        public int MovedLight { get; set; }

        // 矢を使った数
        public int UsedArrow { get; set; }


        // シングルトンで公開
        static GameData m_instance = null;


        /// <summary>
        /// GameDataを作成
        /// </summary>
        public static GameData CreateGameData()
        {
            if (m_instance == null)
            {
                m_instance = new GameData();
            }

            return m_instance;
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        private GameData()
        {
            // Starts from a default SaveData until the SaveData setter replaces it.
            m_saveData = new SaveData();
            GameState = eGameState.GameState_StandBy;
            LightDirect = eLightPosDirect.LightPosDirect_North;
            CurrentStage = eStageId.StageId_Stage01;
            NextStage = eStageId.StageId_Stage02;
        }


        /// <summary>
        /// ゲームデータをリセットする
        /// </summary>
        public void ResetGameData()
        {
            // Zeroes only the per-stage tallies; GameState, LightDirect and the stage ids are left
            // untouched.
            UsedArrow = MovedLight = GoldLeaf = 0;
            StageTime = 0;
        }


        /// <summary>
        /// ステージセット
        /// </summary>
        public void SetPlayStage(eStageId stageId)
        {
            CurrentStage = stageId;
            // Enum arithmetic with no range check: Stage01 gives Stage02, and for any id NextStage
            // is whatever value follows it in eStageId.
            NextStage = stageId + 1;
        }


        #region getter/setter
        /// <summary>
        /// セーブデータ取得
        /// </summary>
        public SaveData SaveData
        {
            get{ return m_saveData; }
            set{ m_saveData = value; }
        }


        /// <summary>
        /// ゲームデータインスタンスを取得
        /// </summary>
        public static GameData Instance
        {
            // Null until CreateGameData has been called once.
            get { return m_instance; }
        }
        #endregion
    }
}
