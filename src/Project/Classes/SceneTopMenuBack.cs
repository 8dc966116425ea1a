/*
 * Draws the top menu's heading image near the upper-left of the screen. LoadContent loads the
 * image through a scene-local content manager, which UnloadContent releases. Update only runs the
 * base scene logic.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Belsatia
{
    public class SceneTopMenuBack : SceneBase
    {
        private ObjectTask m_titleStr;

        public SceneTopMenuBack()
            : base()
        {
            m_titleStr = new ObjectTask();
        }

        public override void LoadContent()
        {
            // This content manager belongs to the scene, so its Unload releases only what this
            // scene loaded.
            m_contentManager = new ContentManager(GameManagerRef.Game.Services, "Content");

            // タイトルロゴ
            m_titleStr.Texture = m_contentManager.Load<Texture2D>("img/str/str_menu_topMenu");
            // Centering the origin makes (205, 35) the middle of the heading rather than its
            // corner.
            m_titleStr.Origin = new Vector2(m_titleStr.Rect.Width / 2.0f, m_titleStr.Rect.Height / 2.0f);
            m_titleStr.Pos = new Vector2(205.0f, 35.0f);
        }

        public override void UnloadContent()
        {
            m_contentManager.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            base.Update(gameTime, otherScreenHasFocus);
        }

        //-----------------------------------------------------------------------------
        // Name : Draw ()
        // Desc : 描画
        //-----------------------------------------------------------------------------
        public override void Draw(GameTime gameTime)
        {
            // A new SpriteBatch is created each frame and disposed after End, using BackToFront
            // sorting with non-premultiplied blending as the other scenes do.
            SpriteBatch spriteBatch = new SpriteBatch(this.GameManagerRef.GraphicsDevice);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            m_titleStr.Draw(spriteBatch);
            
            spriteBatch.End();
            spriteBatch.Dispose();
        }
    }
}
