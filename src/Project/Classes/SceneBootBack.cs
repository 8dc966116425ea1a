/*
 * Shows a centered logo at startup and moves on to the title scene after a countdown. LoadContent
 * creates a scene-local content manager, loads the logo and arms the timer. Update ticks the timer
 * and calls Common.NextSceneTitle once the timer reports expiry. UnloadContent releases what the
 * local manager loaded.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Belsatia
{
    public class SceneBootBack : SceneBase
    {
        /// <summary>
        /// 描画クラス
        /// </summary>
        private ObjectTask m_logo;
        /// <summary>
        /// This countdown is armed only in LoadContent, so Update relies on LoadContent having run
        /// first.
        /// </summary>
        private Time       m_BootTime;


		//-----------------------------------------------------------------------------
		// Name : SceneBootBack() (constructor)
		// Desc : コンストラクタ
		//-----------------------------------------------------------------------------
		public SceneBootBack()
            : base()
        {
            m_logo = new ObjectTask();
            m_BootTime = new Time();
        }

		//-----------------------------------------------------------------------------
		// Name : LoadContent
		// Desc : 必要なサーフェスをロードする
		//-----------------------------------------------------------------------------
		public override void LoadContent()
        {
			// コンテンツを読み込むためにローカルの読み込み勧奨コンテンツマネージャを使用する
			// ※ScreenManagerのストックマネージャはリソースの保持に使用するため不使用
			m_contentManager = new ContentManager(GameManagerRef.Game.Services, "Content");


            // ロゴ設定
			m_logo.Texture = m_contentManager.Load<Texture2D>("img/bg/logo");
			m_logo.Pos = new Vector2(Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT);
			// The origin is set to the logo's center, read from Rect after the texture is
			// assigned, so placing Pos at the screen center centers the whole logo.
			m_logo.Origin = new Vector2(m_logo.Rect.Width / 2.0f, m_logo.Rect.Height / 2.0f);
			
            // Arms the countdown with 3 * 60 = 180 units of the Time counter.
            m_BootTime.SetTimer(3 * 60);
		}


		//-----------------------------------------------------------------------------
		// Name : UnloadContent()
		// Desc : サーフェスのリリースをもろもろ行います。
		//-----------------------------------------------------------------------------
		public override void UnloadContent()
		{
			m_contentManager.Unload();
		}

		//-----------------------------------------------------------------------------
		// Name : Update()
		// Desc : 更新処理
		//-----------------------------------------------------------------------------
		public override void Update(GameTime gameTime, bool otherScreenHasFocus)
		{
			// 方のスクリーン制御を呼び出す
			base.Update(gameTime, otherScreenHasFocus);

            m_BootTime.Update();
            if (m_BootTime.CheckTimer() == true)
            {
                // The two values are passed straight to Common.NextSceneTitle, as the credit scene
                // does with its own pair.
                Common.NextSceneTitle(GameManagerRef, 0.5f, 0.5f);
            }

		}

		//-----------------------------------------------------------------------------
		// Name : Draw()
		// Desc : 描画
		//-----------------------------------------------------------------------------
		public override void Draw(GameTime gameTime)
		{
            // A new SpriteBatch is created and disposed within each Draw call instead of being
            // kept as a field.
            SpriteBatch spriteBatch = new SpriteBatch(this.GameManagerRef.GraphicsDevice);
            spriteBatch.Begin(SpriteSortMode.BackToFront,BlendState.NonPremultiplied);
            m_logo.Draw(spriteBatch);
            spriteBatch.End();
            spriteBatch.Dispose();
		}
	}
}
