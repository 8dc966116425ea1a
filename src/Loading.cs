/*
 * A scene that covers the screen with a fade, asks every existing scene to exit, adds the
 * requested scenes once the others are gone, then fades back out. Update runs a state machine from
 * Hidden through FadeIn_Start, FadeIn_End, Loading and FadeOut back to Hidden. It is driven by
 * IsHidden, SceneState and TransitionAlpha from SceneBase, and BGM volume is lowered in step with
 * the fade-in. For a slow load, a worker thread draws a spinning mark straight to the graphics
 * device at about 30 frames a second while the update thread adds the scenes. That thread is
 * stopped through a reset event and joined before the scene moves on.
 */
using System;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using XNAnimation;
using XNAnimation.Controllers;
using XNAnimation.Effects;

namespace Belsatia
{
    public class Loading : SceneBase
    {
        /// <summary>
        /// ロード状態
        /// </summary>
        private enum eLoadingMode
        {
            LoadingMode_Hidden,     // 非表示
            LoadingMode_FadeIn_Start,     // フェードイン
            LoadingMode_FadeIn_End,     // フェードイン終了
            LoadingMode_Loading,    // ロード
            LoadingMode_FadeOut,    // フェードアウト
            /// <summary>
            /// A count marker; the Update switch has no case for it.
            /// </summary>
            LoadingMode_MAX,
        }
        /// <summary>
        /// Copied from ShowLoading's isLoadSlow; when true, a worker drawing thread and its exit
        /// event are created.
        /// </summary>
        private bool m_isLoadingIsSlow;
        /// <summary>
        /// Latched true on the first Loading frame that finds no scenes left, and cleared again by
        /// ShowLoading.
        /// </summary>
        private bool m_isOtherSceneAreGone;
        /// <summary>
        /// Scenes queued by ShowLoading, added once the old scenes have gone and then cleared; null
        /// entries are skipped.
        /// </summary>
        private SceneBase[] m_sceneToLoadList;
        private GraphicsDevice m_graphicsDevice;
        /// <summary>
        /// A Thread can be started only once, so ShowLoading makes a new one for every slow load.
        /// </summary>
        private Thread m_backThread;
        /// <summary>
        /// Unsignalled while the worker draws; setting it ends the worker's wait loop.
        /// </summary>
        private EventWaitHandle backThreadExit;
        /// <summary>
        /// Holds the update GameTime from the moment the worker starts; GetGameTime then advances
        /// it on the worker thread.
        /// </summary>
        private GameTime m_loadStartTime;

        private ObjectTask m_loadingObject;
        private ObjectTask m_loadingFrame;

        private ObjectTask m_fadeObject;
        private Texture2D m_texWhite;
        private Texture2D m_texBlack;
        private eFadeType m_eFadeType;
        private eLoadingMode m_eMode;

        private bool m_isSoundFade;
        /// <summary>
        /// The BGM volume saved when the fade-in begins. The fade scales this value down, and it is
        /// written back after the BGM stops.
        /// </summary>
        private float m_fBGMVolume;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="gameManager"></param>
        public Loading(GameManager gameManager)
        {
            m_eMode = eLoadingMode.LoadingMode_Hidden;
            m_graphicsDevice = gameManager.GraphicsDevice;
            GameManagerRef = gameManager;
            m_isLoadingIsSlow = false;
            m_isOtherSceneAreGone = false;
            m_sceneToLoadList = null;
            // Starts hidden; ShowLoading clears IsHidden to begin a load.
            IsHidden = true;
            m_isSoundFade = true;
        }

        /// <summary>
        /// リソース読込
        /// </summary>
        public override void LoadContent()
        {
            m_contentManager = new ContentManager(GameManagerRef.Game.Services, "Content");

            // ローディング処理のオブジェクトを読み込み
            m_loadingObject = new ObjectTask();
            m_loadingObject.Texture = m_contentManager.Load<Texture2D>("img/game/game_mark");
            m_loadingObject.Pos = new Vector2(1100, 600);
            // The origin is half the Rect, so the rotation applied in DrawLoadingAnimetion spins
            // the mark in place.
            m_loadingObject.Origin = new Vector2(m_loadingObject.Rect.Width / 2.0f, m_loadingObject.Rect.Height / 2.0f);
            // With BackToFront sorting, the mark at depth 0.90 is drawn behind the frame at 0.85.
            m_loadingObject.Depth = 0.90f;

            m_loadingFrame = new ObjectTask();
            m_loadingFrame.Texture = m_contentManager.Load<Texture2D>("img/system/loading_frame");
            // The frame shares the mark's position, so both turn about the same point.
            m_loadingFrame.Pos = m_loadingObject.Pos;
            m_loadingFrame.Origin = new Vector2(m_loadingFrame.Rect.Width / 2.0f, m_loadingFrame.Rect.Height / 2.0f);
            m_loadingFrame.Depth = 0.85f;

            // フェードイン・フェードアウト処理のオブジェクトを作成
            m_texWhite = m_contentManager.Load<Texture2D>("img/system/fade_white");
            m_texBlack = m_contentManager.Load<Texture2D>("img/system/fade_black");

            m_fadeObject = new ObjectTask();
            // SetFadeImage writes into m_fadeObject and reads both textures, so it must run after
            // they exist.
            SetFadeImage(eFadeType.FadeType_Black);
            m_fadeObject.Depth = 1.00f;
        }

        /// <summary>
        /// リソース解放
        /// </summary>
        public override void UnloadContent()
        {
            m_contentManager.Unload();
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="otherScreenHasFocus"></param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            // Runs before the switch, which reads SceneState and TransitionAlpha.
            base.Update(gameTime, otherScreenHasFocus);

            switch (m_eMode)
            {
                case eLoadingMode.LoadingMode_Hidden:   // 非表示
                    // ShowLoading clears IsHidden. The current BGM volume is saved at this point
                    // as the full level for the fade.
                    if (IsHidden == false)
                    {
                        m_eMode = eLoadingMode.LoadingMode_FadeIn_Start;
                        if (m_isSoundFade) m_fBGMVolume = GameManagerRef.SoundManager.VOLUME_BGM;
                    }
                    break;

                case eLoadingMode.LoadingMode_FadeIn_Start:   // フェードイン
                    // Stays in this state until the fade-in transition reports SceneState Active.
                    if (SceneState == SceneState.Active)
                    {
                        m_eMode = eLoadingMode.LoadingMode_FadeIn_End;
                    }
                    // Volume falls as the overlay becomes opaque. For example, with a saved volume
                    // of 0.8 and a TransitionAlpha of 51, the volume is (1 − 51/255) × 0.8 = 0.64;
                    // at an alpha of 255 it reaches 0.
                    if (m_isSoundFade) GameManagerRef.SoundManager.VOLUME_BGM = (1.00f - (TransitionAlpha / 255.00f)) * m_fBGMVolume;
                    break;

                case eLoadingMode.LoadingMode_FadeIn_End:
                    // Asks every scene that GetSceneBase returns to exit. The Loading state then
                    // waits until that list is empty.
                    foreach(SceneBase sceneItem in GameManagerRef.GetSceneBase())
                    {
                        sceneItem.ExitScreen();
                    }
                    m_eMode = eLoadingMode.LoadingMode_Loading;
                    break;

                case eLoadingMode.LoadingMode_Loading:    // ローディング
                    // The flag latches, so the block below runs on the first frame the list is
                    // found empty.
                    if (GameManagerRef.GetSceneBase().Length==0)
                    {
                        m_isOtherSceneAreGone = true;
                    }

                    if (m_isOtherSceneAreGone)
                    {
                        if(m_backThread != null)
                        {
                            // The worker's clock starts from this frame's GameTime.
                            m_loadStartTime = gameTime;
                            // Started just before the scenes are added, so the spinning mark keeps
                            // being drawn from the worker while AddScene runs on this thread.
                            m_backThread.Start();
                        }

                        if (m_isSoundFade)
                        {
                            // The BGM is stopped before the saved volume is written back, so the
                            // next track plays at the level it had before the fade.
                            GameManagerRef.SoundManager.StopBGM();
                            GameManagerRef.SoundManager.VOLUME_BGM = m_fBGMVolume;
                        }

                        foreach(SceneBase sceneItem in m_sceneToLoadList)
                        {
                            if (sceneItem != null) 
                            {
                                // Each new scene gets this scene's ControllerIndex.
                                GameManagerRef.AddScene(sceneItem, ControllerIndex);
                            }
                        }

                        // Cleared so the same scenes cannot be added twice.
                        m_sceneToLoadList = null;

                        if (m_backThread != null)
                        {
                            // Set wakes the worker's WaitOne and ends its loop. Join waits for its
                            // last draw to finish before the event is closed and this thread uses
                            // the device again.
                            backThreadExit.Set();
                            m_backThread.Join();
                            backThreadExit.Close();
                        }
                        // Stops XNA from catching up the time spent loading with a burst of
                        // fixed-step updates.
                        GameManagerRef.Game.ResetElapsedTime();
                        m_eMode = eLoadingMode.LoadingMode_FadeOut;
                        // IsHidden is set again; the FadeOut state then waits for SceneState
                        // Hidden before returning to idle.
                        IsHidden = true;
                    }
                    break;

                case eLoadingMode.LoadingMode_FadeOut:  // フェードアウト
                    if (SceneState == SceneState.Hidden)
                    {
                        m_eMode = eLoadingMode.LoadingMode_Hidden;
                    }
                    break;
            } 
        }

        /// <summary>
        /// 描画処理
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            // Nothing is drawn while idle. Otherwise the fade texture is drawn with
            // TransitionAlpha as its alpha, so the overlay tracks the transition.
            if (m_eMode != eLoadingMode.LoadingMode_Hidden)
            {
                SpriteBatch spriteBatch = new SpriteBatch(GameManagerRef.GraphicsDevice);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
                Color drawColor = new Color(255, 255, 255, TransitionAlpha);
                spriteBatch.Draw(
                    m_fadeObject.Texture,
                    m_fadeObject.Pos,
                    m_fadeObject.Rect,
                    drawColor,
                    m_fadeObject.Radian,
                    m_fadeObject.Origin,
                    m_fadeObject.Scale,
                    SpriteEffects.None,
                    m_fadeObject.Depth);
                spriteBatch.End();
                spriteBatch.Dispose();
            }
        }

        /// <summary>
        /// フェードイン・フェードアウト表示
        /// </summary>
        /// <param name="fadeType"></param>
        /// <param name="fadeInTime"></param>
        /// <param name="fadeOutTime"></param>
        public void ShowLoading(eFadeType fadeType, bool isLoadSlow, float fadeInTime, float fadeOutTime, params SceneBase[] sceneToLoad)
        {
            // This overload always fades the sound.
            ShowLoading(fadeType, isLoadSlow, fadeInTime, fadeOutTime, true, sceneToLoad);
        }

        /// <summary>
        /// Resets every per-load field and restarts the state machine from Hidden, so it can be
        /// called again after an earlier load has finished.
        /// </summary>
        public void ShowLoading(eFadeType fadeType, bool isLoadSlow, float fadeInTime, float fadeOutTime, bool isSoundFade, params SceneBase[] sceneToLoad)
        {
            m_eMode = eLoadingMode.LoadingMode_Hidden;

            m_isLoadingIsSlow = false;
            m_isOtherSceneAreGone = false;
            m_sceneToLoadList = null;
            m_backThread = null;

            // The seconds given become the base transition durations for the fade-in and the
            // fade-out.
            TransitionOnTime = TimeSpan.FromSeconds(fadeInTime);
            TransitionOffTime = TimeSpan.FromSeconds(fadeOutTime);

            m_isLoadingIsSlow = isLoadSlow;
            if (m_isLoadingIsSlow)
            {
                // Each slow load gets a fresh thread and a fresh unsignalled event.
                m_backThread = new Thread(new ThreadStart(BackWorkerThread));
                backThreadExit = new ManualResetEvent(false);
            }
            m_sceneToLoadList = sceneToLoad;
            SetFadeImage(fadeType);
            IsHidden = false;
            m_isSoundFade = isSoundFade;
        }

        /// <summary>
        /// 背景を白か黒にする設定
        /// </summary>
        /// <param name="eFadeType"></param>
        private void SetFadeImage(eFadeType eFadeType)
        {
            // Fade types other than Black and White keep the texture that was set before.
            switch (eFadeType)
            {
                case eFadeType.FadeType_Black:
                    m_fadeObject.Texture = m_texBlack;
                    break;

                case eFadeType.FadeType_White:
                    m_fadeObject.Texture = m_texWhite;
                    break;

                default:
                    break;
            }

            m_fadeObject.Scale = new Vector2(5, 6);
            // The worker thread also reads this value to pick the clear colour.
            m_eFadeType = eFadeType;
        }

        /// <summary>
        /// 別スレッドから、画面描画のみ行う
        /// </summary>
        private void BackWorkerThread()
        {
            // WaitOne with a timeout of 1000/30 = 33 ms returns false on timeout and true once
            // signalled. The loop therefore draws about 30 frames a second until backThreadExit is
            // set.
            long lastTime = Stopwatch.GetTimestamp();

            while (!backThreadExit.WaitOne(1000 / 30))
            {
                // lastTime is passed by reference, so each call measures the time since the
                // previous frame.
                GameTime gameTime = GetGameTime(ref lastTime);
                DrawLoadingAnimetion(gameTime);
            }
        }

        /// <summary>
        /// 経過時間を算出する
        /// </summary>
        /// <param name="lastTime"></param>
        /// <returns></returns>
        private GameTime GetGameTime(ref long lastTime)
        {
            long now = Stopwatch.GetTimestamp();
            long ticks = now - lastTime;
            lastTime = now;
            // Converts Stopwatch ticks to TimeSpan ticks, multiplying before dividing to keep
            // precision. For example, 333,333 raw ticks at a Frequency of 10,000,000 give 333,333
            // × 10,000,000 / 10,000,000 = 333,333 TimeSpan ticks, about 33 ms.
            TimeSpan elapsedTime = TimeSpan.FromTicks(ticks * TimeSpan.TicksPerSecond / Stopwatch.Frequency);
            // Adds the step to the running total that began from the update frame's GameTime.
            m_loadStartTime = new GameTime(m_loadStartTime.TotalGameTime + elapsedTime, elapsedTime);
            return m_loadStartTime;
        }

        /// <summary>
        /// 別スレッドから、画面描画を行う処理
        /// </summary>
        /// <param name="gameTime"></param>
        private void DrawLoadingAnimetion(GameTime gameTime)
        {
            // Returns early once the device is gone, or after a failed draw has set the reference
            // to null.
            if (m_graphicsDevice == null || m_graphicsDevice.IsDisposed == true)
            {
                return;
            }

            // Any exception while drawing sets m_graphicsDevice to null, so later calls return at
            // the check above instead of failing again.
            try
            {
                // Clears to the fade colour so the worker's frames match the fully faded-in
                // overlay.
                switch(m_eFadeType)
                {
                    case eFadeType.FadeType_Black:
                        m_graphicsDevice.Clear(Color.Black);
                        break;

                    case eFadeType.FadeType_White:
                        m_graphicsDevice.Clear(Color.White);
                        break;
                }

                // The mark and the frame turn 0.075 rad per drawn frame in opposite directions,
                // about 2.25 rad a second at 30 frames a second.
                m_loadingObject.Radian += 0.075f;
                m_loadingFrame.Radian -= 0.075f;
                SpriteBatch spriteBatch = new SpriteBatch(m_graphicsDevice);
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
                m_loadingObject.Draw(spriteBatch);
                m_loadingFrame.Draw(spriteBatch);
                spriteBatch.End();
                spriteBatch.Dispose();
                // Present is called here because the game loop's Draw does not run while the
                // update thread is busy adding scenes.
                m_graphicsDevice.Present();
            }
            catch
            {
                m_graphicsDevice = null;
            }
        }
    }
}
