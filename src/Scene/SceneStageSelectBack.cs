using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;

using XNAnimation.Controllers;
using XNAnimation.Effects;
using XNAnimation;

namespace Belsatia
{
    //ステージ選択用背景のうしろに表示する
    public class SceneStageSelectBack : SceneBase
    {
        ObjectTask m_titleStr;
        ObjectTask m_stageBar;

        public SceneStageSelectBack()
        {
            m_titleStr = new ObjectTask();
            m_stageBar = new ObjectTask();
        }

        /// <summary>
        /// Load graphics content for the game screen.
        /// </summary>
        public override void LoadContent()
        {
            m_contentManager = new ContentManager(GameManagerRef.Game.Services, "Content");

            m_titleStr.Texture = m_contentManager.Load<Texture2D>("img/str/str_menu_stageSelect");
            // Origin is taken from Rect after the texture is assigned, so Pos (205, 35) is the
            // centre of the title string, not its top-left corner.
            m_titleStr.Origin = new Vector2(m_titleStr.Rect.Width / 2.0f, m_titleStr.Rect.Height / 2.0f);
            m_titleStr.Pos = new Vector2(205.0f, 35.0f);

            m_stageBar.Texture = m_contentManager.Load<Texture2D>("img/system/select_stage_frame");
            m_stageBar.Pos = new Vector2(0.0f, 495.0f);
            // With BackToFront sorting, depth 1.0 puts the frame behind anything drawn in this
            // batch with a lower depth.
            m_stageBar.Depth = 1.0f;
        }

        /// <summary>
        /// Unload graphics content used by the game screen.
        /// </summary>
        public override void UnloadContent()
        {
            m_contentManager.Unload();
        }

        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            base.Update(gameTime, otherScreenHasFocus);
        }

        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // A new SpriteBatch is created and disposed on every Draw call, so nothing is kept
            // between frames.
            SpriteBatch spriteBatch = new SpriteBatch(GameManagerRef.GraphicsDevice);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            m_titleStr.Draw(spriteBatch);
            m_stageBar.Draw(spriteBatch);

            spriteBatch.End();
            spriteBatch.Dispose();
        }
    }
}
