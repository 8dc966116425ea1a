/*
 * Draws the option menu's title image as a backdrop scene. LoadContent loads the image named by
 * m_sTitleName through the scene's own ContentManager and positions it, and Draw renders it in a
 * SpriteBatch created for each call. UnloadContent releases everything that ContentManager loaded.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Belsatia
{
    /// <summary>
    /// オプションメニューの背景
    /// </summary>
    public class SceneOptionMenuBack : SceneBase
    {
        // タイトル文字
        private ObjectTask m_titleStr;

        // タイトル文字の画像
        protected string m_sTitleName = "img/str/str_menu_option";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SceneOptionMenuBack()
        {
            m_titleStr = new ObjectTask();
        }

        /// <summary>
        /// ロード
        /// </summary>
        public override void LoadContent()
        {
            // ロード
            m_contentManager = new ContentManager(GameManagerRef.Game.Services, "Content");

            m_titleStr.Texture = m_contentManager.Load<Texture2D>(m_sTitleName);
            // The centered origin makes Pos (205, 35) the center of the title image.
            m_titleStr.Origin = new Vector2(m_titleStr.Rect.Width / 2.0f, m_titleStr.Rect.Height / 2.0f);
            m_titleStr.Pos = new Vector2(205, 35);
        }


        /// <summary>
        /// アンロード
        /// </summary>
        public override void UnloadContent()
        {
            // アンロード
            m_contentManager.Unload();
        }


        /// <summary>
        /// Adds nothing to the base update; the title stays still.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            base.Update(gameTime, otherScreenHasFocus);
        }

        
        /// <summary>
        /// 描画
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // A new SpriteBatch is made for each frame and disposed at the end of Draw.
            SpriteBatch spriteBatch = new SpriteBatch(GameManagerRef.GraphicsDevice);

            // ここからが開始
            spriteBatch.Begin( SpriteSortMode.BackToFront, BlendState.NonPremultiplied );

            m_titleStr.Draw(spriteBatch);

            // 終わりの合図
            spriteBatch.End();
            spriteBatch.Dispose();
        }
    }
}
