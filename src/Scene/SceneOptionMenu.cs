/*
 * An options scene that sets BGM and SE volume on an eleven-step scale, then either saves the
 * result or restores the earlier values. A mode field routes input, update and drawing. In Top the
 * base menu moves between three entries, and in BGM and SE left and right adjust a step that
 * reaches the sound manager at once. Hidden waits for a back dialog to return focus, and Save
 * retries writing save data until it succeeds. Each step is worth 0.2 of volume, and leaving
 * replaces this scene with the top menu scenes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Belsatia
{
    public class SceneOptionMenu : SceneMenuBase
    {
        private enum eOptionMode
        {
            OptionMode_Top = 0, OptionMode_BGM, OptionMode_SE, OptionMode_Hidden, OptionMode_Save,
            OptionMode_MAX
        }

        eOptionMode m_mode;
        OptionSoundVolume m_bgmVolume;
        OptionSoundVolumeFrame m_volumeFrame;
        OptionSoundVolume m_seVolume;
        ObjectTask m_volume_min;
        ObjectTask m_volume_max;

        /// <summary>
        /// Current slider steps, 0 to 10. The Prev pair holds the steps read in LoadContent and
        /// serves both to restore volumes on cancel and to tell whether anything changed before
        /// saving.
        /// </summary>
        int m_nBGMVolumeValue;
        int m_nPrevBGMVolumeValue;
        int m_nSEVolumeValue;
        int m_nPrevSEVolumeValue;

        public SceneOptionMenu()
        {
            m_mode = eOptionMode.OptionMode_Top;
            m_bgmVolume = new OptionSoundVolume();
            m_volumeFrame = new OptionSoundVolumeFrame();
            m_nBGMVolumeValue = m_nPrevBGMVolumeValue = 0;
            m_nSEVolumeValue = m_nPrevSEVolumeValue = 0;
            m_seVolume = new OptionSoundVolume();
            m_volume_max = new ObjectTask();
            m_volume_min = new ObjectTask();
        }

        public override void LoadContent()
        {
            // 「コンテンツマネージャ」生成
            m_contentManager = new ContentManager(GameManagerRef.Game.Services,
                                    "Content");

            // Entries stack downward from y 320 in 100-pixel steps, all centred at a quarter of
            // the screen width: BGM at 320, SE at 420, back-to-top at 520.
            short nHeight = 320;

            short nLeft = (short)(Common.SCREEN_HALF_WIDTH / 2);
            Texture2D normalTex = null;
            Texture2D selectTex = null;

            normalTex = m_contentManager.Load<Texture2D>("img/menu/option_bgm_1");
            selectTex = m_contentManager.Load<Texture2D>("img/menu/option_bgm_2");

            // BGM背景メニューを作成
            MenuEntry bgm = new MenuEntry(normalTex, selectTex,
                new Vector2(nLeft, nHeight), eMenuImageOrigin.MenuImageOrigin_CenterCenter, Vector2.One, 0f);
            // Each entry's Selected handler either switches mode or starts leaving the scene.
            bgm.Selected += OnSelectBGM;
            m_menuEntryList.Add(bgm);

            nHeight += 100;

            normalTex = m_contentManager.Load<Texture2D>("img/menu/option_se_1");
            selectTex = m_contentManager.Load<Texture2D>("img/menu/option_se_2");

            // SE背景メニューを作成
            MenuEntry se = new MenuEntry(normalTex, selectTex,
                new Vector2(nLeft, nHeight), eMenuImageOrigin.MenuImageOrigin_CenterCenter, Vector2.One, 0f);
            se.Selected += OnSelectSE;
            m_menuEntryList.Add(se);

            nHeight += 100;

            normalTex = m_contentManager.Load<Texture2D>("img/menu/option_top_1");
            selectTex = m_contentManager.Load<Texture2D>("img/menu/option_top_2");

            // トップ背景メニューを作成
            MenuEntry top = new MenuEntry(normalTex, selectTex,
                new Vector2(nLeft, nHeight), eMenuImageOrigin.MenuImageOrigin_CenterCenter, Vector2.One, 0f);
            top.Selected += OnSelectTopMenu;
            m_menuEntryList.Add(top);

            // ボタンヘルプの作成
            ButtonHelp.LoadContent(m_contentManager);
            // Four help flags are OR'd into one mask and passed with four messages; cancelling out
            // of slider editing restores this same set.
            long button = (long)(eButtonHelpImageId.ButtonHelpImageId_A | eButtonHelpImageId.ButtonHelpImageId_B | eButtonHelpImageId.ButtonHelpImageId_DPad_UD | eButtonHelpImageId.ButtonHelpImageId_BACK);
            string[] msg =
            {
                    ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Move],
                    ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Select],
                    ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Cancel],
                    ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_AllDefault]
            };
            ButtonHelp.SetButtonHelpInfo(button, msg);

            // Current and previous steps both start from the sound manager's volume, e.g. a volume
            // of 1.0 gives step 5.
            m_nPrevBGMVolumeValue = m_nBGMVolumeValue = GetVolumeValue(GameManagerRef.SoundManager.VOLUME_BGM);
            m_bgmVolume.LoadContent(m_contentManager);
            // Both gauges and the frame share one position; Draw shows only the gauge for the
            // active mode, so only one is on screen at a time.
            m_bgmVolume.Pos = new Vector2(880, Common.SCREEN_HALF_HEIGHT);
            m_bgmVolume.SetVolume(m_nBGMVolumeValue);

            m_volumeFrame.LoadContent(m_contentManager);
            m_volumeFrame.Pos = m_bgmVolume.Pos;

            m_nPrevSEVolumeValue = m_nSEVolumeValue = GetVolumeValue(GameManagerRef.SoundManager.VOLUME_SE);
            m_seVolume.LoadContent(m_contentManager);
            m_seVolume.Pos = m_bgmVolume.Pos;
            m_seVolume.SetVolume(m_nSEVolumeValue);

            //ボリューム調整の両端のウィンドウを表示
            m_volume_min.Texture = m_contentManager.Load<Texture2D>("img/system/option_volume_min");
            // The min and max end windows sit 266.5 pixels either side of the frame's X at y 250,
            // with centred origins so Pos is their midpoint.
            m_volume_min.Pos = new Vector2((m_volumeFrame.Pos.X - 266.5f), 250.0f);            
            m_volume_min.Origin = new Vector2(m_volume_min.Rect.Width / 2f, m_volume_min.Rect.Height / 2f);
            
            m_volume_max.Texture = m_contentManager.Load<Texture2D>("img/system/option_volume_max");
            m_volume_max.Pos = new Vector2((m_volumeFrame.Pos.X + 266.5f), m_volume_min.Pos.Y);
            m_volume_max.Origin = new Vector2(m_volume_max.Rect.Width / 2f, m_volume_max.Rect.Height / 2f);
        }

        public override void UnloadContent()
        {
            m_contentManager.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus)
        {
            base.Update(gameTime, otherScreenHasFocus);

            // Input lives in HandleInput; Update only animates the frame while editing and drives
            // the Hidden and Save transitions.
            switch (m_mode)
            {
                case eOptionMode.OptionMode_BGM:
                    m_volumeFrame.Update();
                    break;
                case eOptionMode.OptionMode_SE:
                    m_volumeFrame.Update();
                    break;
                case eOptionMode.OptionMode_Hidden:
                    // Focus comes back once the dialog scene closes. Both gauges are then rebuilt
                    // from whatever volumes the sound manager holds by then, and the scene returns
                    // to Top.
                    if (!otherScreenHasFocus)
                    {
                        m_nBGMVolumeValue = GetVolumeValue(GameManagerRef.SoundManager.VOLUME_BGM);
                        m_bgmVolume.SetVolume(m_nBGMVolumeValue);
                        m_nSEVolumeValue = GetVolumeValue(GameManagerRef.SoundManager.VOLUME_SE);
                        m_seVolume.SetVolume(m_nSEVolumeValue);
                        m_mode = eOptionMode.OptionMode_Top;
                    }
                    break;
                case eOptionMode.OptionMode_Save:
                    // Save stays active and the write is retried on each update until
                    // OutPutSaveData returns true; only then does the scene exit.
                    if (GameManagerRef.StorageDeviceManager.OutPutSaveData(GameManagerRef.GameData.SaveData))
                    {
                        SetExitScreen();
                    }
                    break;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Base drawing runs first, and ButtonHelp is drawn after this batch ends.
            base.Draw(gameTime);

            //奥行優先順位でソートしてスプライトバッチに送るよう設定
            SpriteBatch spriteBatch = new SpriteBatch(GameManagerRef.GraphicsDevice);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            // Only the two editing modes add sprites; in Top, Hidden and Save the batch begins and
            // ends empty.
            switch (m_mode)
            {
                case eOptionMode.OptionMode_BGM:
                    m_bgmVolume.Draw(spriteBatch);
                    m_volumeFrame.Draw(spriteBatch);
                    m_volume_max.Draw(spriteBatch);
                    m_volume_min.Draw(spriteBatch);
                    break;
                case eOptionMode.OptionMode_SE:
                    m_seVolume.Draw(spriteBatch);
                    m_volumeFrame.Draw(spriteBatch);
                    m_volume_max.Draw(spriteBatch);
                    m_volume_min.Draw(spriteBatch);
                    break;
            }

            spriteBatch.End();
            spriteBatch.Dispose();
            ButtonHelp.Draw(GameManagerRef.GraphicsDevice);


        }

        public override void HandleInput(ControllerManager input)
        {
            switch (m_mode)
            {
                // In Top the base class handles menu input. BACK also opens the back dialog and
                // switches to Hidden, which Update leaves when the dialog releases focus.
                case eOptionMode.OptionMode_Top:
                    base.HandleInput(input);
                    if (input.GamePadPlayerOneProp.GamePadData.BACK.JustPressed)
                    {
                        GameManagerRef.AddScene(new SceneDialogOptionBack());
                        m_mode = eOptionMode.OptionMode_Hidden;
                        GameManagerRef.SoundManager.PlaySE(Common.SE_DECIDE);
                    }
                    break;

                case eOptionMode.OptionMode_BGM:
                    // Cancelling leaves editing but keeps the adjusted volume applied; only
                    // OnCancel puts back the values from LoadContent.
                    if (input.IsCancelAll() == true)
                    {
                        m_mode = eOptionMode.OptionMode_Top;
                        GameManagerRef.SoundManager.PlaySE(Common.SE_CANCEL);

                        long button = (long)(eButtonHelpImageId.ButtonHelpImageId_A | eButtonHelpImageId.ButtonHelpImageId_B | eButtonHelpImageId.ButtonHelpImageId_DPad_UD | eButtonHelpImageId.ButtonHelpImageId_BACK);
                        String[] msg =
                        {
                                ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Move],
                                ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Select],
                                ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Cancel],
                                ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_AllDefault]
                        };
                        ButtonHelp.SetButtonHelpInfo(button, msg);
                    }
                    // Steps are clamped to 0..10. Pressing left at 0 gives -1, which is reset to 0
                    // without the select sound, but the gauge and volume are still set to 0.
                    if (input.IsDirectRepeatAll(DirectData.LEFT) == true)
                    {
                        m_nBGMVolumeValue--;
                        if (m_nBGMVolumeValue < 0)
                        {
                            m_nBGMVolumeValue = 0;
                        }
                        else
                        {
                            GameManagerRef.SoundManager.PlaySE(Common.SE_SELECT);
                        }
                        m_bgmVolume.SetVolume(m_nBGMVolumeValue);
                        // The volume reaches the sound manager immediately, so the change is heard
                        // while adjusting; step 7 gives 1.4.
                        SetBGMVolume(m_nBGMVolumeValue);
                    }
                    if (input.IsDirectRepeatAll(DirectData.RIGHT) == true)
                    {
                        m_nBGMVolumeValue++;
                        // At the top, step 11 is pulled back to 10, which SetBGMVolume turns into
                        // 2.0; the select sound plays only when the step actually moved.
                        if (m_nBGMVolumeValue > 10)
                        {
                            m_nBGMVolumeValue = 10;
                        }
                        else
                        {
                            GameManagerRef.SoundManager.PlaySE(Common.SE_SELECT);
                        }
                        m_bgmVolume.SetVolume(m_nBGMVolumeValue);
                        SetBGMVolume(m_nBGMVolumeValue);
                    }
                    break;
                // SE editing mirrors BGM: the same clamping, immediate application through
                // SetSEVolume, and the same help reset on cancel.
                case eOptionMode.OptionMode_SE:
                    if (input.IsCancelAll() == true)
                    {
                        m_mode = eOptionMode.OptionMode_Top;
                        GameManagerRef.SoundManager.PlaySE(Common.SE_CANCEL);

                        long button = (long)(eButtonHelpImageId.ButtonHelpImageId_A | eButtonHelpImageId.ButtonHelpImageId_B | eButtonHelpImageId.ButtonHelpImageId_DPad_UD | eButtonHelpImageId.ButtonHelpImageId_BACK);
                        String[] msg =
                        {
                                ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Move],
                                ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Select],
                                ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Cancel],
                                ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_AllDefault]
                        };
                        ButtonHelp.SetButtonHelpInfo(button, msg);
                    }
                    if (input.IsDirectRepeatAll(DirectData.LEFT) == true)
                    {
                        m_nSEVolumeValue--;
                        if (m_nSEVolumeValue < 0)
                        {
                            m_nSEVolumeValue = 0;
                        }
                        else
                        {
                            GameManagerRef.SoundManager.PlaySE(Common.SE_SELECT);
                        }
                        m_seVolume.SetVolume(m_nSEVolumeValue);
                        SetSEVolume(m_nSEVolumeValue);
                    }                    
                    if (input.IsDirectRepeatAll(DirectData.RIGHT) == true)
                    {
                        m_nSEVolumeValue++;
                        if (m_nSEVolumeValue > 10)
                        {
                            m_nSEVolumeValue = 10;
                        }
                        else
                        {
                            GameManagerRef.SoundManager.PlaySE(Common.SE_SELECT);
                        }
                        m_seVolume.SetVolume(m_nSEVolumeValue);
                        SetSEVolume(m_nSEVolumeValue);
                    }
                    break;
            }
        }

        /// <summary>
        /// Restores the volumes captured in LoadContent before leaving, so adjustments made in BGM
        /// and SE modes are discarded. It then performs the same scene swap as SetExitScreen.
        /// </summary>
        protected override void OnCancel()
        {
            SetBGMVolume(m_nPrevBGMVolumeValue);
            SetSEVolume(m_nPrevSEVolumeValue);
            ExitScreen();
            SceneBase[] sceneBaseList = GameManagerRef.GetSceneBase();
            sceneBaseList[sceneBaseList.Length - 1].ExitScreen();
            GameManagerRef.AddScene(new SceneTopMenuBack());
            GameManagerRef.AddScene(new SceneTopMenu());
        }

        void OnSelectBGM(object sender, PlayerIndexEventArgs e)
        {
            m_mode = eOptionMode.OptionMode_BGM;

            long button = (long)(eButtonHelpImageId.ButtonHelpImageId_B | eButtonHelpImageId.ButtonHelpImageId_DPad_LR);
            String[] msg =
            {
                    ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Select],
                    ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Back]
            };
            ButtonHelp.SetButtonHelpInfo(button, msg);
        }

        void OnSelectSE(object sender, PlayerIndexEventArgs e)
        {
            m_mode = eOptionMode.OptionMode_SE;

            long button = (long)(eButtonHelpImageId.ButtonHelpImageId_B | eButtonHelpImageId.ButtonHelpImageId_DPad_LR);
            String[] msg =
            {
                    ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Select],
                    ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Back]
            };
            ButtonHelp.SetButtonHelpInfo(button, msg);
        }

        /// <summary>
        /// Save mode is entered only when either step differs from its LoadContent value. The sound
        /// manager's float volumes, not the steps, are copied into the save data, and an unchanged
        /// menu exits at once without writing.
        /// </summary>
        void OnSelectTopMenu(object sender, PlayerIndexEventArgs e)
        {
            if (m_nPrevSEVolumeValue != m_nSEVolumeValue || m_nPrevBGMVolumeValue != m_nBGMVolumeValue)
            {
                GameData.Instance.SaveData.BGM_Volume = GameManagerRef.SoundManager.VOLUME_BGM;
                GameData.Instance.SaveData.SE_Volume = GameManagerRef.SoundManager.VOLUME_SE;
                m_mode = eOptionMode.OptionMode_Save;
            }
            else
            {
                SetExitScreen();
            }
        }

        /// <summary>
        /// Maps a volume to a step by multiplying by 100, dividing by 20 and truncating: 1.0 gives
        /// 5, 2.0 gives 10, and 0.5 gives 2 because 2.5 is cut down.
        /// </summary>
        private int GetVolumeValue(float fVolume)
        {
            fVolume = (fVolume * 100) / 20;
            return (int)fVolume;
        }

        /// <summary>
        /// Inverse of GetVolumeValue: the step times 20, divided by 100, so each step is 0.2 and
        /// step 10 is 2.0.
        /// </summary>
        private void SetBGMVolume(int volume)
        {
            //念のため小数点を指定
            GameManagerRef.SoundManager.VOLUME_BGM = (float)(volume * 20) / 100.0f;
        }

        /// <summary>
        /// Same mapping as SetBGMVolume, applied to the SE volume.
        /// </summary>
        private void SetSEVolume(int volume)
        {
            //念のため小数点を指定
            GameManagerRef.SoundManager.VOLUME_SE = (float)(volume * 20) / 100.0f;
        }

        /// <summary>
        /// Closes this scene and the scene currently last in GameManagerRef's list, then adds
        /// SceneTopMenuBack followed by SceneTopMenu.
        /// </summary>
        private void SetExitScreen()
        {
            ExitScreen();
            SceneBase[] sceneBaseList = GameManagerRef.GetSceneBase();
            sceneBaseList[sceneBaseList.Length - 1].ExitScreen();
            GameManagerRef.AddScene(new SceneTopMenuBack());
            GameManagerRef.AddScene(new SceneTopMenu());
        }        
    }
}
