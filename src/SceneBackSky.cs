/*
 * A scrolling sky background built from two copies of one texture placed side by side. Each Update
 * moves both copies half a pixel left. Once a copy has moved a full texture width off the left
 * edge, it jumps to the right of the other copy. Draw renders both with the same sprite settings
 * every frame.
 */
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
using Belsatia;

namespace Belsatia
{
    /// <summary>
    /// シーン背景描画処理
    /// </summary>
    public class SceneBackSky : SceneBase
    {
        const int BACK_MAX_NUM = 2;
        private ObjectTask[] m_backGround;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SceneBackSky()
        {
            // Both tiles are created here, so LoadContent only assigns textures and positions.
            m_backGround = new ObjectTask[BACK_MAX_NUM];
            m_backGround[0] = new ObjectTask();
            m_backGround[1] = new ObjectTask();
        }

        /// <summary>
        /// リソース読込処理
        /// </summary>
        public override void LoadContent()
        {
            m_contentManager = new ContentManager(GameManagerRef.Game.Services, "Content");
            for(short i=0; i<BACK_MAX_NUM; ++i)
            {
                m_backGround[i].Texture = m_contentManager.Load<Texture2D>("img/bg/sky_bg_1");
                // The second tile starts one texture width to the right of the first, so the two
                // are seamless.
                m_backGround[i].Pos = new Vector2(m_backGround[i].Rect.Width * i, 0);
            }
        }

        /// <summary>
        /// リソース解放処理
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
            base.Update(gameTime, otherScreenHasFocus);
            foreach(ObjectTask objTask in m_backGround)
            {
                Vector2 dispPos = objTask.Pos;
                // Half a pixel per Update call; the step is not scaled by time.
                dispPos.X -= 0.5f;
                // The tile is set to exactly +Rect.Width, which places it just behind the other
                // tile. For example, with a 1280-pixel texture, tile 0 reaches −1280 after 2560
                // updates, when tile 1 is at 0, and jumps to 1280. Half-pixel steps from
                // whole-pixel starts land exactly on −width, so the seam stays closed.
                if (dispPos.X <= -objTask.Rect.Width)
                {
                    dispPos.X = objTask.Rect.Width;
                }
                objTask.Pos = dispPos;
            }
        }

        /// <summary>
        /// 描画処理
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            // A SpriteBatch is created and disposed every frame.
            SpriteBatch spriteBatch = new SpriteBatch(GameManagerRef.GraphicsDevice);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            foreach(ObjectTask objTask in m_backGround)
            {
                spriteBatch.Draw(
                    objTask.Texture,
                    objTask.Pos,
                    objTask.Rect,
                    Color.White,
                    objTask.Radian,
                    objTask.Origin,
                    objTask.Scale,
                    SpriteEffects.None,
                    objTask.Depth);
            }
            spriteBatch.End();
            spriteBatch.Dispose();
        }
    }
}
