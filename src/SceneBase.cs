/*
 * Forms the base for scenes held by GameManager. A transition position runs from 1 (hidden) to 0
 * (shown), and Update moves it by elapsed time over TransitionOnTime or TransitionOffTime. From
 * that position it derives SceneState and TransitionAlpha. An exiting scene fades out and removes
 * itself from GameManagerRef once fully off, while a hidden scene fades out but stays. An override
 * of Update that skips the base call leaves the position and state unchanged.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Belsatia
{
    /// <summary>
    /// シーンの基底クラス
    /// GameManagerに積まれ、遷移（フェード）の状態を持つ
    /// </summary>
    public abstract class SceneBase
    {
        /// <summary>コンテンツ管理</summary>
        protected ContentManager m_contentManager;

        /// <summary>遷移の位置（0:表示 1:非表示）</summary>
        private float m_fTransitionPos = 1.0f;
        /// <summary>他のシーンが入力を持っているか</summary>
        private bool m_isOtherSceneHasFocus;

        /// <summary>管理クラス</summary>
        public GameManager GameManagerRef { get; set; }
        /// <summary>入力を受け付けるコントローラ</summary>
        public PlayerIndex? ControllerIndex { get; set; }
        /// <summary>終了中か</summary>
        public bool IsExiting { get; set; }
        /// <summary>隠れているか</summary>
        public bool IsHidden { get; set; }
        /// <summary>シーンの状態</summary>
        public SceneState SceneState { get; protected set; } = SceneState.TransitionOn;
        /// <summary>表示にかかる時間</summary>
        public TimeSpan TransitionOnTime { get; set; } = TimeSpan.Zero;
        /// <summary>非表示にかかる時間</summary>
        public TimeSpan TransitionOffTime { get; set; } = TimeSpan.Zero;
        /// <summary>ボタン説明</summary>
        public ButtonHelp ButtonHelp { get; } = new ButtonHelp();

        /// <summary>遷移のアルファ値（0～255）</summary>
        public int TransitionAlpha
        {
            // Position 1 gives 0, position 0 gives 255, and 0.5 gives 255 - 127.5 = 127.5,
            // truncated to 127.
            get { return (int)(255 - m_fTransitionPos * 255); }
        }

        /// <summary>入力を受け付ける状態か</summary>
        public bool IsActive
        {
            get
            {
                // Input is refused while another scene has focus, or while this scene is fading
                // off or hidden.
                return !m_isOtherSceneHasFocus &&
                       (SceneState == SceneState.TransitionOn || SceneState == SceneState.Active);
            }
        }

        /// <summary>
        /// リソース読込
        /// </summary>
        public virtual void LoadContent() { }

        /// <summary>
        /// リソース解放
        /// </summary>
        public virtual void UnloadContent() { }

        /// <summary>
        /// 更新処理（遷移を進める）
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            // Stored every frame so that IsActive reflects the current focus.
            m_isOtherSceneHasFocus = otherScreenHasFocus;

            if (IsExiting)
            {
                // Once the position reaches its bound, UpdateTransition returns false and the
                // scene removes itself; GameManagerRef must be set by then.
                SceneState = SceneState.TransitionOff;
                if (!UpdateTransition(gameTime, TransitionOffTime, SceneTransitionType.SceneTransitionOFF))
                {
                    GameManagerRef.RemoveScene(this);
                }
            }
            else if (IsHidden)
            {
                // A hidden scene stays in the manager and settles in Hidden once the fade ends.
                SceneState = UpdateTransition(gameTime, TransitionOffTime, SceneTransitionType.SceneTransitionOFF)
                    ? SceneState.TransitionOff : SceneState.Hidden;
            }
            else
            {
                // A new scene starts at position 1 in TransitionOn, so it fades in from invisible.
                // At the bound each frame, the step is clamped back and the state stays Active.
                SceneState = UpdateTransition(gameTime, TransitionOnTime, SceneTransitionType.SceneTransitionOn)
                    ? SceneState.TransitionOn : SceneState.Active;
            }
        }

        /// <summary>
        /// 遷移を進める
        /// </summary>
        /// <returns>遷移中ならtrue</returns>
        private bool UpdateTransition(GameTime gameTime, TimeSpan time, SceneTransitionType direction)
        {
            // A zero duration gives a step of 1, so one frame covers the whole range and the
            // transition ends at once.
            float delta = 1.0f;
            if (time != TimeSpan.Zero)
            {
                // Example: a 16.6 ms frame over a 500 ms time gives about 0.033, so the transition
                // takes about 30 frames.
                delta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);
            }

            // The direction's integer value multiplies the step, so its sign and size decide which
            // way and how fast the position moves.
            m_fTransitionPos += delta * (int)direction;

            // Reaching or passing either bound clamps the position and reports the transition as
            // finished.
            if (m_fTransitionPos <= 0.0f || m_fTransitionPos >= 1.0f)
            {
                m_fTransitionPos = MathHelper.Clamp(m_fTransitionPos, 0.0f, 1.0f);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 入力処理
        /// </summary>
        public virtual void HandleInput(ControllerManager input) { }

        /// <summary>
        /// 描画処理
        /// </summary>
        public virtual void Draw(GameTime gameTime) { }

        /// <summary>
        /// シーンを終了する（非表示時間が無ければすぐに外す）
        /// </summary>
        public void ExitScreen()
        {
            // With no off time, the scene is removed at once without a fade. Otherwise the flag
            // lets Update fade it out and then remove it.
            if (TransitionOffTime == TimeSpan.Zero)
            {
                GameManagerRef.RemoveScene(this);
            }
            else
            {
                IsExiting = true;
            }
        }
    }
}
