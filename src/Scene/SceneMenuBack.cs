/*
 * A backdrop scene that loads a background image and a title bar through its own content manager
 * and starts the title BGM on load. Each frame it draws both sprites in one batch. It keeps no
 * other state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Belsatia
{
    public class SceneMenuBack : SceneBase
    {
        // 背景イメージ
        ObjectTask m_backGround;
        //タイトルバー領域
        ObjectTask m_titleBar;

        public SceneMenuBack()
        {
            m_backGround = new ObjectTask();
            m_titleBar = new ObjectTask();
        }

        public override void LoadContent()
        {           
            // 「コンテンツマネージャ」生成
            m_contentManager = new ContentManager(GameManagerRef.Game.Services,
                                    "Content");

            ///////////////////////////////
            // メニューの背景を作成
            ///////////////////////////////
            m_backGround.Texture = m_contentManager.Load<Texture2D>("img/bg/select_bg_1");           
            // Under BackToFront sorting a depth of 1 is drawn first, so the background ends up
            // behind the title bar at 0.5.
            m_backGround.Depth = 1f;

            m_titleBar.Texture = m_contentManager.Load<Texture2D>("img/titleBar/title_bar_default");
            m_titleBar.Depth = 0.5f;

            GameManagerRef.SoundManager.PlayBGM(Common.BGM_TITLE);
        }

        public override void UnloadContent()
        {
            // Releases every asset this scene's content manager loaded, both textures included.
            m_contentManager.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            base.Update(gameTime, otherScreenHasFocus);
        }                

        public override void Draw(GameTime gameTime)
        {
            // 透明度つかうため
            SpriteBatch spriteBatch = new SpriteBatch(GameManagerRef.GraphicsDevice);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            // 背景を表示
            m_backGround.Draw(spriteBatch);
            m_titleBar.Draw(spriteBatch);
            spriteBatch.End();
            spriteBatch.Dispose();
        }
    }
}
