/*
 * Wraps an XACT audio setup as a lazily created singleton. The constructor loads the global
 * settings, one wave bank and one sound bank each for BGM and SE, and looks up their categories
 * for volume control. Only one BGM cue is tracked, in m_CurrentCueBGM, which PlayBGM replaces and
 * the pause, resume, stop and name calls act on; each SE cue is played and then dropped. Update
 * must be called regularly for the engine to advance playback, and the static PlaySound and
 * Release need CreateSoundManager to have run first.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;


namespace Belsatia
{
    /// <summary>
    /// サウンド管理
    /// </summary>
    public class SoundManager
    {
        // サウンドエンジン
        private AudioEngine m_AudioEngine;
        // ウェーブバンク
        private WaveBank m_WaveBankBGM;
        private WaveBank m_WaveBankSE;
        // サウンドバンク
        private SoundBank m_SoundBankBGM;
        private SoundBank m_SoundBankSE;
        // 再生中のキュー
        private Cue m_CurrentCueBGM;
        // カテゴリ
        private AudioCategory m_AudioCategoryBGM;
        private AudioCategory m_AudioCategorySE;

        // 音量
        private float m_fVolumeBGM;
        private float m_fVolumeSE;

        // インスタンス
        static SoundManager m_instance = null;

        // BGM音量
        public float VOLUME_BGM
		{
            get { return m_fVolumeBGM; }
            set
			{
                m_fVolumeBGM = value;
                // The new volume reaches every cue in the category at once, so setting the
                // property is all a caller needs to do.
                m_AudioCategoryBGM.SetVolume( m_fVolumeBGM );
			}
        }

        // SE音量
        public float VOLUME_SE
		{
            get { return m_fVolumeSE; }
            set
			{
                m_fVolumeSE = value;
                m_AudioCategorySE.SetVolume(m_fVolumeSE);
			}
		}

        /// <summary>
        /// サウンドシステムを作成
        /// </summary>
        public static SoundManager CreateSoundManager()
        {
            if (m_instance == null)
            {
                m_instance = new SoundManager();
            }

            return m_instance;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private SoundManager()
        {
            // パス
            string path = "Content/sound/";
            
            // 初期化
            //   データファイル、ウェーブバンク、サウンドバンクを読み込み
            m_AudioEngine = new AudioEngine(path + "sound.xgs");

            // BGM
            m_WaveBankBGM = new WaveBank(m_AudioEngine, path + "bgm.xwb", 0, 256);
            // The BGM wave bank above uses the constructor with an offset and packet size, which
            // streams from disk, while the SE bank below is loaded whole into memory.
            m_SoundBankBGM = new SoundBank(m_AudioEngine, path + "bgm.xsb");
            
            // Category names are looked up by name and must match the ones defined in sound.xgs.
            m_AudioCategoryBGM = m_AudioEngine.GetCategory("Music");

            // No BGM yet, so the pause, resume and stop guards do nothing until PlayBGM runs.
            m_CurrentCueBGM = null;

            // SE
            m_WaveBankSE = new WaveBank(m_AudioEngine, path + "se.xwb");
            m_SoundBankSE = new SoundBank(m_AudioEngine, path + "se.xsb");

            m_AudioCategorySE = m_AudioEngine.GetCategory("Se");

            // Both categories start at 2.0, the same default that a new SaveData uses for its
            // volumes.
            m_fVolumeBGM = m_fVolumeSE = 2.0f;
            m_AudioCategoryBGM.SetVolume(m_fVolumeBGM);
            m_AudioCategorySE.SetVolume(m_fVolumeSE);
        }



        /// <summary>
        /// サウンド更新
        /// </summary>
        public void Update()
        {
            // サウンドエンジン更新
            m_AudioEngine.Update();
        }


        /// <summary>
        /// BGMを再生
        /// </summary>
        /// <param name="cueName"></param>
        public void PlayBGM(string cueName)
        {
            // 再生中のキューがあったら
            // そのキューが再生中なら再生しない
            if (m_CurrentCueBGM != null && m_CurrentCueBGM.IsPlaying == true)
            {
                // The same cue already playing is left alone. A different name, or a cue that has
                // finished, falls through and starts a new cue; the previous cue is not stopped
                // here.
                if (m_CurrentCueBGM.Name == cueName) return;
            }

            // キュー取得
            Cue cue = m_SoundBankBGM.GetCue(cueName);
            // GetCue returns a new Cue each call, which is why replaying the same name needs the
            // check above to avoid a second copy.
            cue.Play();

            // 再生中なキューとして保存
            m_CurrentCueBGM = cue;
        }


        /// <summary>
        /// BGMを一時停止
        /// </summary>
        public void PauseBGM()
        {
            if (m_CurrentCueBGM != null && m_CurrentCueBGM.IsPlaying == true)
            {
                // Only a playing cue is paused, and ResumeBGM checks IsPaused, so resume acts only
                // after this pause took effect.
                m_CurrentCueBGM.Pause();
            }
        }


        /// <summary>
        /// 曲の一時停止の再開
        /// </summary>
        public void ResumeBGM()
        {
            if (m_CurrentCueBGM != null && m_CurrentCueBGM.IsPaused == true)
            {
                m_CurrentCueBGM.Resume();
            }
        }


        /// <summary>
        /// BGMを停止
        /// </summary>
        public void StopBGM()
        {
            if (m_CurrentCueBGM != null && m_CurrentCueBGM.IsStopped == false)
            {
                // AsAuthored lets the cue end the way it was set up in the XACT project, for
                // example with a fade, instead of cutting off immediately.
                m_CurrentCueBGM.Stop(AudioStopOptions.AsAuthored);
            }
        }
		
		
		/// <summary>
        /// 現在再生されているBGMのキューを取得
        /// </summary>
        public string GetPlayingCueBGM()
        {
            // Throws NullReferenceException before the first PlayBGM, since no cue is stored yet;
            // after StopBGM it still returns the last cue's name.
            return m_CurrentCueBGM.Name;
        }


        /// <summary>
        /// SEを再生
        /// </summary>
        public void PlaySE(string cueName)
        {
            Cue cue = m_SoundBankSE.GetCue(cueName);
            // The cue is not kept anywhere, so a sound effect cannot be stopped once it has
            // started.
            cue.Play();
        }


        /// <summary>
        /// サウンド再生
        /// </summary>
        public static void PlaySound(string cueName)
        {
            // Static shortcut so callers need no reference to the manager; m_instance must already
            // exist.
            m_instance.PlaySE(cueName);
        }

                
        /// <summary>
        /// 解放
        /// </summary>
        public static void Release()
        {
            // The banks are disposed before the engine they were created from.
            m_instance.m_SoundBankBGM.Dispose();
            m_instance.m_SoundBankSE.Dispose();
            m_instance.m_WaveBankBGM.Dispose();
            m_instance.m_WaveBankSE.Dispose();
            m_instance.m_AudioEngine.Dispose();
            m_instance = null;
        }
    }
}
