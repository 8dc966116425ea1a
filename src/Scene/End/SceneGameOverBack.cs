/*
 * A game-over screen that shows a centred message, plays the game-over music and starts a
 * countdown when it loads. Each update advances the countdown, and when it ends the scene asks
 * Common for the top scene. Drawing builds and disposes its own SpriteBatch each call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Belsatia
{
    /// <summary>
    /// ゲームオーバー画面
    /// </summary>
    public class SceneGameOverBack : SceneBase
    {
        // ゲームオーバー文字
        private ObjectTask m_message;

        // 表示時間
        private Time m_timer;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SceneGameOverBack()
        {
            m_message = new ObjectTask();
            m_timer = new Time();
        }

        /// <summary>
        /// ロード
        /// </summary>
        public override void LoadContent()
        {
            // A ContentManager of its own lets UnloadContent free only what this scene loaded.
            m_contentManager = new ContentManager(GameManagerRef.Game.Services, "Content");

            m_message.Texture = m_contentManager.Load<Texture2D>("img/str/str_game_over");
            // This must come after Texture, which sets Rect to the full image. The half-size
            // origin then centres the message on Pos.
            m_message.Origin = new Vector2(m_message.Rect.Width / 2.0f, m_message.Rect.Height / 2.0f);
            m_message.Pos = new Vector2(Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT);

            // 5 * 60 = 300 updates, which is five seconds if updates run at 60 a second.
            m_timer.SetTimer(5 * 60);

            GameManagerRef.SoundManager.PlayBGM(Common.BGM_GAMEOVER);
        }

        /// <summary>
        /// アンロード
        /// </summary>
        public override void UnloadContent()
        {
            m_contentManager.Unload();
        }

        /// <summary>
        /// 更新（表示時間が過ぎたらトップメニューへ）
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            base.Update(gameTime, otherScreenHasFocus);

            m_timer.Update();
            if (m_timer.CheckTimer())
            {
                Common.NextSceneTop(GameManagerRef, 1.0f, 0.5f);
            }
        }

        /// <summary>
        /// 描画
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = new SpriteBatch(GameManagerRef.GraphicsDevice);
            // BackToFront orders sprites by Depth. NonPremultiplied treats the alpha byte as
            // straight alpha.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            m_message.Draw(spriteBatch);
            spriteBatch.End();
            spriteBatch.Dispose();
        }
    }
}
