/*
 * Shows the closing screen, a background with two text panels, then fades it to black and exits
 * the game. Update advances m_EndTime on every call and moves m_eMode from Normal (waiting on a
 * 180 timer) to FadeOut (raising the black overlay's alpha while a 127 timer runs) to End, where
 * Game.Exit is called. Draw sorts sprites back to front by Depth, so the fade overlay at depth 0
 * covers the text panels at 0.5 and the background at 1.0.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Belsatia
{
    /// <summary>
    /// エンド画面
    /// </summary>
    public class SceneEndBack : SceneBase
    {
        /// <summary>
        /// エンド画面の進行度
        /// </summary>
        private enum eSceneEndMode
		{
            SceneEndMode_Normal,
            SceneEndMode_FadeOut,
            SceneEndMode_End
		}

        // 背景
        ObjectTask m_backGround;

        // 画面効果
        ObjectTask m_fadeObject;

        // サンクスパネルオブジェクト
        ObjectTask m_str_thank;

        // リプレイパネルオブジェクト
        ObjectTask m_str_replay;

        // エンドの進行度
        Time m_EndTime;
        /// <summary>
        /// Current step of the Normal, FadeOut, End sequence run by Update.
        /// </summary>
        eSceneEndMode m_eMode;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SceneEndBack()
        {
            m_backGround = new ObjectTask();
            m_fadeObject = new ObjectTask();
            m_str_thank = new ObjectTask();
            m_str_replay = new ObjectTask();

            m_EndTime = new Time();
            m_eMode = eSceneEndMode.SceneEndMode_Normal;
        }

        /// <summary>
        /// ロード
        /// </summary>
        public override void LoadContent()
        {
            // ロード
            m_contentManager = new ContentManager(GameManagerRef.Game.Services, "Content");

            m_backGround.Texture = m_contentManager.Load<Texture2D>("img/bg/credit_bg_3");
            m_backGround.Pos = new Vector2(Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT);
            // Centering the origin with Pos at the screen center places the texture in the middle
            // of the screen.
            m_backGround.Origin = new Vector2(m_backGround.Rect.Width / 2.0f, m_backGround.Rect.Height / 2.0f);
            m_backGround.Depth = 1.0f;

            m_fadeObject.Texture = m_contentManager.Load<Texture2D>("img/system/fade_black");
            m_fadeObject.Pos = Vector2.Zero;
            // Scaled 5 by 6 from the top-left corner; Alpha 0 keeps it invisible until the fade
            // begins.
            m_fadeObject.Scale = new Vector2(5.0f, 6.0f);
            m_fadeObject.Depth = 0.0f;
            m_fadeObject.Alpha = 0;

            m_str_thank.Texture = m_contentManager.Load<Texture2D>("img/str/str_end_thank_you");
            // Both panels are centered horizontally. For a 40-pixel-tall panel the center sits at
            // SCREEN_HALF_HEIGHT - 60, spanning 80 to 40 pixels above the screen center; a
            // 40-pixel replay panel below centers at -20 and spans 40 to 0, directly underneath.
            m_str_thank.Pos = new Vector2(Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT - (m_str_thank.Rect.Height + (m_str_thank.Rect.Height / 2.0f)));
            m_str_thank.Origin = new Vector2(m_str_thank.Rect.Width / 2.0f, m_str_thank.Rect.Height / 2.0f);
            m_str_thank.Depth = 0.5f;

            m_str_replay.Texture = m_contentManager.Load<Texture2D>("img/str/str_end_replay");
            m_str_replay.Pos = new Vector2(Common.SCREEN_HALF_WIDTH, Common.SCREEN_HALF_HEIGHT - (m_str_replay.Rect.Height / 2.0f));
            m_str_replay.Origin = new Vector2(m_str_replay.Rect.Width / 2.0f, m_str_replay.Rect.Height / 2.0f);
            m_str_replay.Depth = 0.5f;
			
			// Starts the wait before the fade; Update switches to FadeOut once CheckTimer reports
			// the timer done.
			m_EndTime.SetTimer(180);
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
        /// 描画
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // A SpriteBatch is created and disposed on every Draw call.
            SpriteBatch spriteBatch = new SpriteBatch(GameManagerRef.GraphicsDevice);

            // ここからが開始
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            m_backGround.Draw(spriteBatch);
			m_fadeObject.Draw(spriteBatch);
			m_str_thank.Draw(spriteBatch);
            m_str_replay.Draw(spriteBatch);

            // 終わりの合図
            spriteBatch.End();
            spriteBatch.Dispose();
        }


        /// <summary>
        /// 更新
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            base.Update(gameTime, otherScreenHasFocus);

            // The timer advances once per Update, before the mode is checked.
            m_EndTime.Update();
            switch (m_eMode)
            {
            case eSceneEndMode.SceneEndMode_Normal:
                if (m_EndTime.CheckTimer())
                {
                    m_eMode = eSceneEndMode.SceneEndMode_FadeOut;
                    // Re-arms the same timer to set the length of the fade.
                    m_EndTime.SetTimer(127);
                    // The first alpha step happens at the moment of the switch.
                    m_fadeObject.Alpha += 1;
                }
                break;
				
			case eSceneEndMode.SceneEndMode_FadeOut:
			    // While fading, each Update adds 2 to the overlay alpha, on top of the 1 added at
			    // the switch.
			    m_fadeObject.Alpha += 2;
                if (m_EndTime.CheckTimer())
                {
                    m_eMode = eSceneEndMode.SceneEndMode_End;
                }
                break;

            // 終了
            case eSceneEndMode.SceneEndMode_End:
                // Exit is called on every Update that reaches this state.
                this.GameManagerRef.Game.Exit();
                break;
            }
        }
    }
}
