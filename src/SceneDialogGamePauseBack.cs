/*
 * Confirmation dialog shown over a paused game. It draws a message image and a button-help bar on
 * top of the base dialog and handles the decide and cancel inputs. Deciding with the first option
 * selected leaves for the top scene; any other option, or cancel, closes the dialog, and each
 * choice plays its sound effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Belsatia
{
    /// <summary>
    /// ゲーム戻るメッセージキャンセル
    /// </summary>
    public class SceneDialogGamePauseBack : SceneDialogBackBase
    {
        /// <summary> メッセージ </summary>
        private ObjectTask m_message;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SceneDialogGamePauseBack()
        {
            this.m_message = new ObjectTask();
        }


        /// <summary>
        /// コンテンツの作成。
        /// ここは一度だけ読み込まれる
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            // メッセージ
            m_message.Texture = m_contentManager.Load<Texture2D>("img/str/str_game_pause");
            // The origin is half the image rectangle, so the message is centred at the screen's
            // horizontal middle at MESSAGE_POS_Y.
            m_message.Origin = new Vector2(m_message.Rect.Width / 2.0f, m_message.Rect.Height / 2.0f);
            m_message.Pos = new Vector2(Common.SCREEN_HALF_WIDTH, MESSAGE_POS_Y);

            // ボタンヘルプ
            this.ButtonHelp.LoadContent(m_contentManager);
            long buttonHelpIdMask;
            string[] helpMessage;

            // The shown buttons are combined as flags into one mask, which goes to
            // SetButtonHelpInfo together with the three messages.
            buttonHelpIdMask = (long)(eButtonHelpImageId.ButtonHelpImageId_A | eButtonHelpImageId.ButtonHelpImageId_B | eButtonHelpImageId.ButtonHelpImageId_DPad_UD);
            helpMessage = new string[] {
                ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Select],
                ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Decide],
                ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Cancel]
            };

            this.ButtonHelp.SetButtonHelpInfo(buttonHelpIdMask, helpMessage);
        }


        /// <summary>
        /// 更新処理
        /// 画面上にボタンヘルプとゲーム確認メッセージを作る
        /// メッセージボックスの作成はこのクラスでは行われない。他のクラスに任す
        /// </summary>
        /// <param name="gameTime"> 時間 </param>
        /// <param name="otherScreenHasFocus"> フォーカス </param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            base.Update(gameTime, otherScreenHasFocus);
        }


        /// <summary>
        /// 画面を描画する
        /// </summary>
        /// <param name="gameTime"> ゲーム時間 </param>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            // メッセージ描画
            SpriteBatch spriteBatch = new SpriteBatch(GameManagerRef.GraphicsDevice);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            spriteBatch.Draw(m_message.Texture, m_message.Pos, m_message.Rect, Color.White,
                                m_message.Radian, m_message.Origin, m_message.Scale, SpriteEffects.None, m_message.Depth);
            spriteBatch.End();
            spriteBatch.Dispose();
            this.ButtonHelp.Draw(GameManagerRef.GraphicsDevice);
        }


        /// <summary>
        /// コントローラによる操作
        /// </summary>
        /// <param name="input"> 入力情報 </param>
        public override void HandleInput(ControllerManager input)
        {
            base.HandleInput(input);

            // ユーザーのインプット情報により追加。キャンセルを押した時
            if (input.IsCancelAll())
            {
                this.ExitScreen();
                this.GameManagerRef.SoundManager.PlaySE(Common.SE_CANCEL);
            }

            // ユーザーのインプット情報により追加。決定を押した時
            if (input.IsDecideAll())
            {
                // m_selectIdx is the base dialog's current choice: 0 goes to the top scene through
                // Common.NextSceneTop, and any other value closes the dialog.
                switch (m_selectIdx)
                {
                    case 0:
                        Common.NextSceneTop(this.GameManagerRef, 1.5f, 0.5f);
                        break;

                    case 1:
                    default:
                        this.ExitScreen();
                        break;
                }
                this.GameManagerRef.SoundManager.PlaySE(Common.SE_DECIDE);
            }
        }
    }
}
