/*
 * A game-over dialog built on SceneDialogBackBase. It adds the game-over string image and an A and
 * D-pad up/down button help line on top of what the base draws. When decide is pressed, selection
 * 0 calls Common.NextSceneGame and any other index calls Common.NextSceneGameOver. The decide
 * sound then plays.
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

namespace Belsatia{
    /// <summary>
    /// ゲームオーバーシーン背景透過処理
    /// </summary>
    public class SceneDialogGameOverBack : SceneDialogBackBase
    {
        private ObjectTask m_message;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SceneDialogGameOverBack()
        {
            m_message = new ObjectTask();
        }
        /// <summary>
        /// リソース読込
        /// </summary>
        public override void LoadContent()
        {
            // m_contentManager is not created in this class, so the base load must run before it
            // is used below.
            base.LoadContent();
            m_message.Texture = m_contentManager.Load<Texture2D>("img/str/str_game_over");
            m_message.Origin = new Vector2(m_message.Rect.Width / 2.0f, m_message.Rect.Height / 2.0f);
            // Centred horizontally at the base's MESSAGE_POS_Y.
            m_message.Pos = new Vector2(Common.SCREEN_HALF_WIDTH, MESSAGE_POS_Y);
            ButtonHelp.LoadContent(m_contentManager);
            // Image ids are combined with | into a bit mask, which relies on them being distinct
            // flag values.
            long nMask = (long)(eButtonHelpImageId.ButtonHelpImageId_A | eButtonHelpImageId.ButtonHelpImageId_DPad_UD);
            // Lists the Move message, then the Decide message; SetButtonHelpInfo pairs them with
            // the masked images.
            string[] sMessage = { ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Move],
                                  ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Decide] };
            ButtonHelp.SetButtonHelpInfo(nMask, sMessage);
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="otherScreenHasFocus"></param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            base.Update(gameTime, otherScreenHasFocus);
        }

        /// <summary>
        /// 描画処理
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            // The base draws first, so the message and button help drawn afterwards appear on top.
            base.Draw(gameTime);

            // メッセージ
            SpriteBatch spriteBatch = new SpriteBatch(GameManagerRef.GraphicsDevice);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            spriteBatch.Draw(
                m_message.Texture,
                m_message.Pos,
                m_message.Rect,
                Color.White,
                m_message.Radian,
                m_message.Origin,
                m_message.Scale,
                SpriteEffects.None,
                m_message.Depth);

            spriteBatch.End();
            spriteBatch.Dispose();
            // Drawn after the message's batch ends, so the help appears above everything else.
            ButtonHelp.Draw(GameManagerRef.GraphicsDevice);
        }

        /// <summary>
        /// 入力処理
        /// </summary>
        /// <param name="input"></param>
        public override void HandleInput(ControllerManager input)
        {
            // Base input handling runs before the decide check, which reads m_selectIdx.
            base.HandleInput(input);
            if (input.IsDecideAll())
            {
                switch (m_selectIdx)
                {
                    case 0:
                        Common.NextSceneGame(GameManagerRef, 2.00f, 0.50f);
                        break;
                    default:
                        Common.NextSceneGameOver(GameManagerRef, 1.50f, 3.00f);
                        break;

                }
                // Plays for either choice, after the scene change has been requested.
                GameManagerRef.SoundManager.PlaySE(Common.SE_DECIDE);
            }
        }
    }
}
