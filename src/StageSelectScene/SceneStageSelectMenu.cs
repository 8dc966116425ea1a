/*
 * Runs the stage select screen. Left and right cycle through the nine stage ids with wrap-around,
 * store the choice in GameData and start a short wait. During the wait, input is ignored and the
 * stage info shows its wait state. When the timer expires, Update returns to the active state for
 * the chosen stage. Confirming starts the game only for a stage the save data reports as cleared.
 * Cancelling exits this scene and the last scene in the manager's list, then adds the top menu
 * scenes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Belsatia
{    
    public class SceneStageSelectMenu : SceneBase
    {
        /// <summary>
        /// Active accepts input. Wait makes HandleInput return at once until Update sees the timer
        /// expire.
        /// </summary>
        enum eStageSelectMode
        {
            StageSelectMode_Active,
            StageSelectMode_Wait,

            StageSelectMode_MAX,
        }

        /// <summary>
        /// Taken from GameData when the scene is constructed, so the menu opens on the current
        /// stage.
        /// </summary>
        eStageId m_eSelectStageIdx = GameData.Instance.CurrentStage;
        StageSelectStageInfo m_stageInfo = null;
        StageSelectFooterInfo m_stageFooter = null;
        eStageSelectMode m_mode = eStageSelectMode.StageSelectMode_Active;
        Time m_timer = null;

        public SceneStageSelectMenu()
        {
            m_timer = new Time();

            m_stageInfo  = new StageSelectStageInfo();
            m_stageFooter = new StageSelectFooterInfo();
        }

        public override void LoadContent()
        {
            // Owned by this scene; UnloadContent releases everything loaded through it.
            m_contentManager = new ContentManager(
				GameManagerRef.Game.Services, "Content");

            m_stageInfo.LoadContent(m_contentManager);
            m_stageFooter.LoadContent(m_contentManager);

            ButtonHelp.LoadContent(m_contentManager);
            // A's bit 1, B's bit 1 << 4 and D-pad left/right's bit 1 << 20 combine to 0x100011.
            // Three messages are passed, in the order Select, Start, Back.
            long buttonHelpIdMask = (long)(eButtonHelpImageId.ButtonHelpImageId_A
                                   | eButtonHelpImageId.ButtonHelpImageId_B
                                   | eButtonHelpImageId.ButtonHelpImageId_DPad_LR);
            string[] sMassage =
            {
                ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Select],
                ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Start],
                ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Back],
            };
            ButtonHelp.SetButtonHelpInfo(buttonHelpIdMask, sMassage);

        }

        public override void UnloadContent()
        {
            m_contentManager.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            base.Update(gameTime, otherScreenHasFocus);

            // The timer advances every frame before the wait check below reads it.
            m_timer.Update();
            m_stageInfo.Update();
            m_stageFooter.Update();

            // On expiry, the stage info is reactivated for GameData's CurrentStage, which
            // HandleInput set to the selection.
            if (eStageSelectMode.StageSelectMode_Wait == m_mode)
            {
                if (m_timer.CheckTimer())
                {
                    m_mode = eStageSelectMode.StageSelectMode_Active;
                    m_stageInfo.SetStageSelectInfoActive(GameData.Instance.CurrentStage);
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // A new SpriteBatch is created and disposed on every Draw.
            SpriteBatch spriteBatch =
                new SpriteBatch(GameManagerRef.GraphicsDevice);

            // Sorted back to front with non-premultiplied alpha. Button help is drawn after End,
            // outside this batch.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            m_stageInfo.Draw(spriteBatch);
            m_stageFooter.Draw(spriteBatch);

            spriteBatch.End();
            spriteBatch.Dispose();

            ButtonHelp.Draw(GameManagerRef.GraphicsDevice);
        }

        public override void HandleInput(ControllerManager input)
        {
            // While waiting, every input is dropped, including decide and cancel.
            if (eStageSelectMode.StageSelectMode_Wait == m_mode)
            {
                return;
            }

            // No return follows a move, so if right and left both fire in one call, left also runs
            // in that same call.
            if (input.IsDirectRepeatAll(DirectData.RIGHT))
            {
                // Wrap example: Stage09 (8) + 1 = 9 = StageId_MAX, which becomes Stage01.
                m_eSelectStageIdx += 1;
                if(m_eSelectStageIdx >= eStageId.StageId_MAX)
                {
                    m_eSelectStageIdx = eStageId.StageId_Stage01;
                }

                GameData.Instance.CurrentStage = m_eSelectStageIdx;
                GameManagerRef.SoundManager.PlaySE(Common.SE_SELECT);

                m_mode = eStageSelectMode.StageSelectMode_Wait;
                m_stageInfo.SetStageSelectInfoWait();
                m_stageFooter.SetStageSelectFooterInfo(m_eSelectStageIdx);
                // The wait lasts until m_timer.CheckTimer reports true in Update.
                m_timer.SetTimer(5);
            }

            if (input.IsDirectRepeatAll(DirectData.LEFT))
            {
                // Wrap example: Stage01 (0) - 1 = -1, which becomes StageId_MAX - 1 = Stage09.
                m_eSelectStageIdx -= 1;
                if(m_eSelectStageIdx < eStageId.StageId_Stage01)
                {
                    m_eSelectStageIdx = eStageId.StageId_MAX-1;
                }

                GameData.Instance.CurrentStage = m_eSelectStageIdx;
                GameManagerRef.SoundManager.PlaySE(Common.SE_SELECT);

                m_mode = eStageSelectMode.StageSelectMode_Wait;
                m_stageInfo.SetStageSelectInfoWait();
                m_stageFooter.SetStageSelectFooterInfo(m_eSelectStageIdx);
                m_timer.SetTimer(5);
            }

            if (input.IsDecideAll())
            {
                //クリアしている時のみ入れる
                if (GameData.Instance.SaveData.CheckStageClear(m_eSelectStageIdx))
                {
                    GameData.Instance.SetPlayStage(m_eSelectStageIdx);
                    Common.NextSceneGame(GameManagerRef, 0.5f, 0.5f);
                    GameManagerRef.SoundManager.PlaySE(Common.SE_DECIDE);
                }
                else
                {
                    GameManagerRef.SoundManager.PlaySE(Common.SE_CANCEL);
                }

            }

            if (input.IsCancelAll())
            {
                ExitScreen();

                // Exits the last scene in the manager's array as well as this one.
                SceneBase[] scenes = GameManagerRef.GetSceneBase();
                scenes[scenes.Length - 1].ExitScreen();

                // SceneTopMenuBack is added before SceneTopMenu.
                GameManagerRef.AddScene(new SceneTopMenuBack(),null);
                GameManagerRef.AddScene(new SceneTopMenu(), null);
                GameManagerRef.SoundManager.PlaySE(Common.SE_CANCEL);
            }
        }
    }
}
