/*
 * Runs the options dialog on top of the shared dialog base. It loads a title image and a
 * button-help strip and draws the title with its own sprite batch each frame. Cancel closes the
 * dialog. Decide on entry 0 resets both volumes before closing, and decide on any other entry just
 * closes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Belsatia
{
    public class SceneDialogOptionBack : SceneDialogBackBase
    {
        #region フィールド

        /// <summary>
        /// Title image, centred horizontally at MESSAGE_POS_Y.
        /// </summary>
        ObjectTask m_message;   //メッセージ表示


        #endregion

        #region コンストラクタ

        public SceneDialogOptionBack()
        {
            m_message = new ObjectTask();
        }
        #endregion

        #region メソッド

        /// <summary>
        /// コンテンツの読み込み
        /// </summary>
        public override void LoadContent()
        {
            // The base class loads first, and the title setup below follows it.
            base.LoadContent();

            m_message.Texture = m_contentManager.Load<Texture2D>("img/str/str_option");
            // The origin is half of Rect, so Pos is the centre of the title.
            m_message.Origin = new Vector2(m_message.Rect.Width / 2.0f, m_message.Rect.Height / 2.0f);
            m_message.Pos = new Vector2(Common.SCREEN_HALF_WIDTH, MESSAGE_POS_Y);

            ButtonHelp.LoadContent(m_contentManager);

            // Help flags for A, B and D-pad up/down, combined with bitwise OR and widened to long.
            long buttonHelpIdMask = (long)(eButtonHelpImageId.ButtonHelpImageId_A | eButtonHelpImageId.ButtonHelpImageId_B | eButtonHelpImageId.ButtonHelpImageId_DPad_UD);

            // Messages in the order Select, Decide, Cancel.
            string[] helpMessage = new string[]{ButtonHelpMessage.buttonHelp[(short)eButtonHelpMessageId.ButtonHelpMessageId_Select], 
                ButtonHelpMessage.buttonHelp[(short)eButtonHelpMessageId.ButtonHelpMessageId_Decide], 
                ButtonHelpMessage.buttonHelp[(short)eButtonHelpMessageId.ButtonHelpMessageId_Cancel]};

            ButtonHelp.SetButtonHelpInfo(buttonHelpIdMask, helpMessage);
        }
        /// <summary>@brief	更新.
        /// <para>
        /// false:	何もしない状態
        /// true :	ダイアログを閉じる要求
        /// </para>
        /// </summary>
        /// <param name="gameTime">経過時間情報.</param>
        /// <param name="otherScreenHasFocus">フォーカスの有無.</param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            base.Update(gameTime, otherScreenHasFocus);
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // A new SpriteBatch is made and disposed on every Draw call.
            SpriteBatch spriteBatch = new SpriteBatch(GameManagerRef.GraphicsDevice);

            // BackToFront sorts by each sprite's Depth. NonPremultiplied blends textures with
            // straight alpha.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            // メッセージ
            spriteBatch.Draw(
                    m_message.Texture, m_message.Pos, m_message.Rect,
                    Color.White, m_message.Radian, m_message.Origin, m_message.Scale,
                    SpriteEffects.None, m_message.Depth);

            spriteBatch.End();
            spriteBatch.Dispose();

            // The button help is drawn after End, outside this batch.
            ButtonHelp.Draw(GameManagerRef.GraphicsDevice);
        }

        /// <summary>
        /// ゲームパッドのキー入力
        /// </summary>
        /// <param name="input"></param>
        public override void HandleInput(ControllerManager input)
        {
            // The cancel and decide checks are independent, so a frame with both presses runs both
            // branches.
            base.HandleInput(input);

            // キャンセル判定
            if (input.IsCancelAll())
            {
                ExitScreen();
                GameManagerRef.SoundManager.PlaySE(Common.SE_CANCEL);
            }

            // 上メニューから選択によって遷移
            if (input.IsDecideAll())
            {
                // Entry 0 sets both the BGM and SE volumes to 2.0, then closes.
                switch (m_selectIdx)
                {
                    // サウンド初期化
                    case 0:

                        GameManagerRef.SoundManager.VOLUME_BGM = 2.0f;
                        GameManagerRef.SoundManager.VOLUME_SE = 2.0f;
                        ExitScreen();
                        break;

                    default:
                        ExitScreen();
                        break;
                }

                // The decide sound plays after the switch, whichever entry was chosen.
                GameManagerRef.SoundManager.PlaySE(Common.SE_DECIDE);
            }


        }
        #endregion

    }
}
