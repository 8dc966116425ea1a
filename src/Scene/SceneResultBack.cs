/*
 * Result screen that reveals a finished stage's figures one row at a time, then saves any new
 * records and moves on. Update runs a state machine driven by m_timer. After each delay it fills
 * the next row in this order: stage time, gold leaves, arrows used, light moved, the computed
 * score, and finally the rank. Then it shows button help and waits. HandleInput reacts only in the
 * waiting state. On decide it updates clear, score and leaf records in the save data, then either
 * switches to the Save state or starts loading the stage-select scenes at once. Multi-digit values
 * are shown with arrays of ScoreObjectTask, where element 0 is the ones digit and each later
 * element sits one digit width further left.
 */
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
    //リザルト画面用背景のうしろに表示する
    public class SceneResultBack : SceneBase
    {
        /// <summary>
        /// States follow the order in which rows are revealed. ResultMode_MAX is set once saving
        /// succeeds, and no case handles it, so the state machine then does nothing more.
        /// </summary>
        enum eResultMode
        {
            ResultMode_Init,        //初期化
            ResultMode_DispTime,    //タイム表示
            ResultMode_DispGoldLeaf,//金葉表示
            ResultMode_DispArrow,   //使用した矢の数表示
            ResultMode_DispLight,   //進んだ光の数表示
            ResultMode_DispScore,   //スコア表示
            ResultMode_DispRank,    //ランク表示
            ResultMode_WaitInput,   //ボタン入力待ち
            ResultMode_Save,        //セーブ中
            ResultMode_MAX,
        };

        ObjectTask m_backGround;
        ObjectTask m_titleStr;
        ObjectTask m_titleBar;

        /// <summary>
        /// Five row labels, in row order: time, gold leaf, arrows used, light moved and total
        /// points.
        /// </summary>
        ObjectTask[] m_resultItem;

        //スコア数値
        ScoreObjectTask[] m_resultScoreTbl;
        /// <summary>
        /// Like m_resultScoreTbl, each array holds one task per decimal digit, with element 0 as
        /// the ones digit.
        /// </summary>
        ScoreObjectTask[] m_resultMovedLightTbl;
        ScoreObjectTask[] m_resultUsedArrowTbl;
        ScoreObjectTask[] m_resultStageTimeTbl;
        /// <summary>
        /// A single task that is given the whole gold leaf count, unlike the per-digit arrays.
        /// </summary>
        ScoreObjectTask m_resultGetGoldLeaf;

        ResultRank m_resultRank;

        /// <summary>
        /// Current reveal state; Update advances it and HandleInput acts on it.
        /// </summary>
        eResultMode m_eMode;
        /// <summary>
        /// Score kept after clamping so it can be used for the rank and compared against the saved
        /// score.
        /// </summary>
        int m_nScore;
        /// <summary>
        /// Gold leaf count captured when its row is shown; HandleInput compares it with the saved
        /// value.
        /// </summary>
        int m_nLeaf;
        Time m_timer;

        /// <summary>
        /// Set to true by HandleInput when any clear flag, score or leaf value changes. It decides
        /// whether the Save state runs.
        /// </summary>
        bool m_isNewRecord;

        /// <summary>
        /// Scenes handed to the loading scene once the save has been written.
        /// </summary>
        SceneBase[] m_nextSceneTbl;

        public SceneResultBack()
        {
            m_backGround = new ObjectTask();
            m_titleStr = new ObjectTask();
            m_titleBar = new ObjectTask();

            // One label object per result row, matching the five textures loaded in LoadContent.
            m_resultItem = new ObjectTask[5];
            for (short i = 0; i < m_resultItem.Length; ++i)
            {
                m_resultItem[i] = new ObjectTask();
            }
            // The digit arrays stay filled with nulls until LoadContent creates their elements, so
            // LoadContent must run before Update or Draw.
            m_resultScoreTbl = new ScoreObjectTask[Common.MAX_SCORE_COUNT];
            m_resultUsedArrowTbl = new ScoreObjectTask[Common.MAX_SCORE_COUNT];
            m_resultMovedLightTbl = new ScoreObjectTask[Common.MAX_SCORE_COUNT];
            m_resultStageTimeTbl = new ScoreObjectTask[Common.MAX_STAGE_TIME_COUNT];
            m_resultRank = new ResultRank();
            m_timer = new Time();

            m_nScore = 0;
            m_nLeaf = 0;
            m_isNewRecord = false;
        }

        /// <summary>
        /// Load graphics content for the game screen.
        /// </summary>
        public override void LoadContent()
        {
            // Each scene owns its ContentManager, and UnloadContent releases everything loaded
            // through it.
            m_contentManager = new ContentManager(GameManagerRef.Game.Services, "Content");

            m_backGround.Texture = m_contentManager.Load<Texture2D>("img/bg/result_bg_1");
            m_backGround.Depth = 1.0f;

            m_titleStr.Texture = m_contentManager.Load<Texture2D>("img/str/str_menu_result");
            // A centred origin makes Pos the centre of the title image.
            m_titleStr.Origin = new Vector2(m_titleStr.Rect.Width / 2.0f, m_titleStr.Rect.Height / 2.0f);
            m_titleStr.Pos = new Vector2(205.0f, 35.0f);

            m_titleBar.Texture = m_contentManager.Load<Texture2D>("img/titleBar/title_bar_default");
            m_titleBar.Depth = 0.5f;

            //アイテム表示
            Vector2 pos = new Vector2(Common.SCREEN_WIDTH * 3.0f / 10.0f, 120);
            // Rows are 90 pixels apart. Label i is centred at y = 120 + 90 * i, so the
            // total-points label (i = 4) is at y = 480.
            float yOfs = 90;
            m_resultItem[0].Texture = m_contentManager.Load<Texture2D>("img/system/result_item_time");
            m_resultItem[1].Texture = m_contentManager.Load<Texture2D>("img/system/result_item_gold_leaf");
            m_resultItem[2].Texture = m_contentManager.Load<Texture2D>("img/system/result_item_use_direct");
            m_resultItem[3].Texture = m_contentManager.Load<Texture2D>("img/system/result_item_move_light");
            m_resultItem[4].Texture = m_contentManager.Load<Texture2D>("img/system/result_item_total_point");
            for (short i = 0; i < m_resultItem.Length; ++i)
            {
                m_resultItem[i].Origin = new Vector2(m_resultItem[i].Rect.Width / 2.0f, m_resultItem[i].Rect.Height / 2.0f);
                m_resultItem[i].Pos = new Vector2(pos.X, pos.Y + yOfs * i);
                m_resultItem[i].Depth = 0.5f;
            }

            //ステージ時間
            for (short i = 0; i < m_resultStageTimeTbl.Length; ++i)
            {
                ScoreObjectTask task = new ScoreObjectTask();
                task.LoadContent(m_contentManager);
                // The origin is set to the bottom-right corner, so x = 580 is the right edge of
                // the ones digit. Each higher digit moves one width left; with a 20-pixel-wide
                // digit, element 2 ends at x = 540.
                task.Pos = new Vector2(580 - i * task.Rect.Width, 145);
                // Digits start hidden while the reveal sequence has not reached their row.
                task.IsVisible = false;
                task.Origin = new Vector2(task.Rect.Width, task.Rect.Height);
                m_resultStageTimeTbl[i] = task;
            }
            
            m_resultGetGoldLeaf = new ScoreObjectTask();
            m_resultGetGoldLeaf.LoadContent(m_contentManager);
            m_resultGetGoldLeaf.IsVisible = false;
            m_resultGetGoldLeaf.Origin = new Vector2(m_resultGetGoldLeaf.Rect.Width, m_resultGetGoldLeaf.Rect.Height);
            // Gold leaf count sits in the second row (y = 145 + 90), right-aligned to x = 580 like
            // the other digit rows.
            m_resultGetGoldLeaf.Pos = new Vector2(580, 145 + yOfs);

            //使用した矢の数
            for (short i = 0; i < m_resultUsedArrowTbl.Length; ++i)
            {
                ScoreObjectTask task = new ScoreObjectTask();
                task.LoadContent(m_contentManager);
                task.Pos = new Vector2(580 - i * task.Rect.Width, 145 + yOfs * 2);
                task.IsVisible = false;
                task.Origin = new Vector2(task.Rect.Width, task.Rect.Height);
                m_resultUsedArrowTbl[i] = task;
            }

            //進んだ光の数
            for (short i = 0; i < m_resultMovedLightTbl.Length; ++i)
            {
                ScoreObjectTask task = new ScoreObjectTask();
                task.LoadContent(m_contentManager);
                task.Pos = new Vector2(580 - i * task.Rect.Width, 145 + yOfs * 3);
                task.IsVisible = false;
                task.Origin = new Vector2(task.Rect.Width, task.Rect.Height);
                m_resultMovedLightTbl[i] = task;
            }

            //スコア数値
            for (short i = 0; i < m_resultScoreTbl.Length; ++i)
            {
                ScoreObjectTask task = new ScoreObjectTask();
                task.LoadContent(m_contentManager);
                // The score row is right-aligned to x = 480 instead of 580, so it ends further
                // left than the other rows.
                task.Pos = new Vector2(480 - i * task.Rect.Width, 145 + yOfs * 4);
                task.IsVisible = false;
                task.Origin = new Vector2(task.Rect.Width, task.Rect.Height);
                m_resultScoreTbl[i] = task;
            }

            m_resultRank.LoadContent(m_contentManager);
            m_resultRank.IsVisible = false;

            // Resets the sequence and sets the first delay of 120 before the time row appears, so
            // each LoadContent restarts the reveal.
            m_eMode = eResultMode.ResultMode_Init;
            m_timer.SetTimer(120);

            // Button help is loaded here, but its content is only set once the rank has been
            // shown.
            ButtonHelp.LoadContent(m_contentManager);

            GameManagerRef.SoundManager.PlayBGM(Common.BGM_RESULT);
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
            // The timer is advanced every frame before the state check, so each delay counts down
            // no matter which state is active.
            base.Update(gameTime, otherScreenHasFocus);

            m_timer.Update();

            switch (m_eMode)
            {
                case eResultMode.ResultMode_Init:
                    {
                        if ( m_timer.CheckTimer() )
                        {
                            // Integer division by 60 drops the remainder, so a StageTime of 3725
                            // shows as 62.
                            int time = GameData.Instance.StageTime / 60;
                            // Splits the value into decimal digits from the ones digit upward.
                            // When no digits remain the value becomes -1, so the remaining slots
                            // receive -1 rather than leading zeros. With 62 and four slots the
                            // tasks get 2, 6, -1, -1. A value of 0 still shows one 0, and digits
                            // beyond the array length are not shown.
                            foreach(ScoreObjectTask scoreTask in m_resultStageTimeTbl)
                            {
                                if (time < 0)
                                {
                                    scoreTask.SetDispNumber(time);
                                    continue;
                                }
                                scoreTask.SetDispNumber(time % 10);
                                time = time / 10;

                                if (time == 0)
                                {
                                    time = -1;
                                }
                            }
                            // Each of the following rows appears 30 timer units after the previous
                            // one.
                            m_timer.SetTimer(30);
                            m_eMode = eResultMode.ResultMode_DispTime;
                            GameManagerRef.SoundManager.PlaySE(Common.SE_RESULT_SCORE);
                        }
                    }
                    break;
                case eResultMode.ResultMode_DispTime:
                    {
                        if ( m_timer.CheckTimer() )
                        {
                            // Stored so HandleInput can compare the gold leaf count with the saved
                            // record.
                            m_nLeaf = GameData.Instance.GoldLeaf;
                            m_resultGetGoldLeaf.SetDispNumber(m_nLeaf);
                            m_timer.SetTimer(30);
                            m_eMode = eResultMode.ResultMode_DispGoldLeaf;
                            GameManagerRef.SoundManager.PlaySE(Common.SE_RESULT_SCORE);
                        }
                    }
                    break;
                case eResultMode.ResultMode_DispGoldLeaf:
                    {
                        if ( m_timer.CheckTimer() )
                        {
                            int usedArrow = GameData.Instance.UsedArrow;
                            foreach (ScoreObjectTask scoreTask in m_resultUsedArrowTbl)
                            {
                                if (usedArrow < 0)
                                {
                                    scoreTask.SetDispNumber(usedArrow);
                                    continue;
                                }
                                scoreTask.SetDispNumber(usedArrow % 10);
                                usedArrow = usedArrow / 10;

                                if (usedArrow == 0)
                                {
                                    usedArrow = -1;
                                }
                            }
                            m_timer.SetTimer(30);
                            m_eMode = eResultMode.ResultMode_DispArrow;
                            GameManagerRef.SoundManager.PlaySE(Common.SE_RESULT_SCORE);
                        }
                    }
                    break;
                case eResultMode.ResultMode_DispArrow:
                    {
                        if ( m_timer.CheckTimer() )
                        {
                            int movedLight = GameData.Instance.MovedLight;
                            foreach (ScoreObjectTask scoreTask in m_resultMovedLightTbl)
                            {
                                if (movedLight < 0)
                                {
                                    scoreTask.SetDispNumber(movedLight);
                                    continue;
                                }
                                scoreTask.SetDispNumber(movedLight % 10);
                                movedLight = movedLight / 10;

                                if (movedLight == 0)
                                {
                                    movedLight = -1;
                                }
                            }
                            m_timer.SetTimer(30);
                            m_eMode = eResultMode.ResultMode_DispLight;
                            GameManagerRef.SoundManager.PlaySE(Common.SE_RESULT_SCORE);
                        }
                    }
                    break;
                case eResultMode.ResultMode_DispLight:
                    {
                        if ( m_timer.CheckTimer() )
                        {
                            // Score = seconds * 10 + gold leaves * 1000 - arrows * 10 - light *
                            // 10, where seconds are truncated by the division first. For example,
                            // StageTime 3725, 2 leaves, 5 arrows and 12 light give 620 + 2000 - 50
                            // - 120 = 2450.
                            int score = GameData.Instance.StageTime / 60 * 10 + GameData.Instance.GoldLeaf * 1000
                                        - GameData.Instance.UsedArrow * 10 - GameData.Instance.MovedLight * 10;
                            // Clamping means a negative result is stored, ranked and saved as 0.
                            if (score < 0)
                            {
                                score = 0;
                            }
                            m_nScore = score;
                            // Score is at least 0 here, so the negative branch only fills the
                            // unused high-digit slots with -1.
                            foreach (ScoreObjectTask scoreTask in m_resultScoreTbl)
                            {
                                if (score < 0)
                                {
                                    scoreTask.SetDispNumber(score);
                                    continue;
                                }
                                scoreTask.SetDispNumber(score % 10);
                                score = score / 10;

                                if (score == 0)
                                {
                                    score = -1;
                                }
                            }
                            m_timer.SetTimer(30);
                            m_eMode = eResultMode.ResultMode_DispScore;
                            GameManagerRef.SoundManager.PlaySE(Common.SE_RESULT_SCORE);
                        }
                    }
                    break;
                case eResultMode.ResultMode_DispScore:
                    {
                        if ( m_timer.CheckTimer() )
                        {
                            // The rank is chosen from the clamped score, and the rank state waits
                            // longer (60) before input is allowed.
                            m_resultRank.SetScoreRank(m_nScore);
                            m_resultRank.IsVisible = true;
                            m_timer.SetTimer(60);
                            m_eMode = eResultMode.ResultMode_DispRank;
                            GameManagerRef.SoundManager.PlaySE(Common.SE_RESULT_RANK);
                        }
                    }
                    break;
                case eResultMode.ResultMode_DispRank:
                    {
                        if ( m_timer.CheckTimer() )
                        {
                            // Entering WaitInput is what makes HandleInput respond. The button
                            // help shows the A button with the Next message.
                            m_eMode = eResultMode.ResultMode_WaitInput;
                            long buttonFunc = (long)eButtonHelpImageId.ButtonHelpImageId_A;
                            string[] msg = { ButtonHelpMessage.buttonHelp[(int)eButtonHelpMessageId.ButtonHelpMessageId_Next] };
                            ButtonHelp.SetButtonHelpInfo(buttonFunc, msg);
                        }
                    }
                    break;
                case eResultMode.ResultMode_Save:
                    {
                        // Save is only reached when m_isNewRecord is true. The write is retried
                        // every frame until OutPutSaveData returns true, and only then does
                        // loading start.
                        if ( m_isNewRecord )//記録更新した場合はセーブする
                        {
                            if (GameManagerRef.StorageDeviceManager.OutPutSaveData(GameManagerRef.GameData.SaveData))
                            {
                                GameManagerRef.LoadingScene.ShowLoading(eFadeType.FadeType_Black, false, 0.5f, 0.5f, m_nextSceneTbl);
                                // Moving to ResultMode_MAX stops the save and the loading request
                                // from repeating on later frames.
                                m_eMode = eResultMode.ResultMode_MAX;
                            }
                        }
                    }
                    break;
            }

            // Digit tasks are updated every frame in every state, including rows not yet revealed.
            foreach (ScoreObjectTask scoreTask in m_resultStageTimeTbl)
            {
                scoreTask.Update();
            }
            foreach (ScoreObjectTask scoreTask in m_resultUsedArrowTbl)
            {
                scoreTask.Update();
            }
            foreach (ScoreObjectTask scoreTask in m_resultMovedLightTbl)
            {
                scoreTask.Update();
            }
            foreach (ScoreObjectTask scoreTask in m_resultScoreTbl)
            {
                scoreTask.Update();
            }
            m_resultGetGoldLeaf.Update();
        }

        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // One BackToFront batch orders sprites by Depth, so the background at 1.0 is drawn
            // behind the title bar and labels at 0.5.
            SpriteBatch spriteBatch = new SpriteBatch(GameManagerRef.GraphicsDevice);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            m_backGround.Draw(spriteBatch);
            m_titleStr.Draw(spriteBatch);
            m_titleBar.Draw(spriteBatch);

            foreach (ObjectTask item in m_resultItem)
            {
                item.Draw(spriteBatch);
            }

            foreach (ScoreObjectTask scoreTask in m_resultStageTimeTbl)
            {
                scoreTask.Draw(spriteBatch);
            }
            foreach (ScoreObjectTask scoreTask in m_resultUsedArrowTbl)
            {
                scoreTask.Draw(spriteBatch);
            }
            foreach (ScoreObjectTask scoreTask in m_resultMovedLightTbl)
            {
                scoreTask.Draw(spriteBatch);
            }
            foreach (ScoreObjectTask scoreTask in m_resultScoreTbl)
            {
                scoreTask.Draw(spriteBatch);
            }
            m_resultGetGoldLeaf.Draw(spriteBatch);

            m_resultRank.Draw(spriteBatch);

            spriteBatch.End();
            spriteBatch.Dispose();

            // Button help is drawn after the batch has ended, using the graphics device directly,
            // so it appears over everything in the batch.
            ButtonHelp.Draw(GameManagerRef.GraphicsDevice);
        }

        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(ControllerManager input)
        {
            // Input is ignored until the rank is shown and the state machine reaches WaitInput;
            // this also blocks repeated decides after saving begins.
            if ( m_eMode != eResultMode.ResultMode_WaitInput )
            {
                return;
            }

            if ( input.IsDecideAll() )
            {
                //セーブ処理開始

                //未クリア状態なら新規クリアデータの追加
                bool isFirstClear = false;
                // The clear flag is checked and recorded for GameData.Instance.NextStage, while
                // score and leaf records use CurrentStage. isFirstClear remembers that this result
                // added a new clear.
                if ( !GameData.Instance.SaveData.CheckStageClear(GameData.Instance.NextStage) )
                {
                    GameData.Instance.SaveData.AddStageClear(GameData.Instance.NextStage);
                    m_isNewRecord = true;
                    isFirstClear = true;//クリアしたかチェック
                }

                //スコア更新処理
                if ( GameData.Instance.SaveData.CheckStageScore(GameData.Instance.CurrentStage, m_nScore) )
                {
                   // Runs only when CheckStageScore returns true for the clamped score, and then
                   // marks that a save is needed.
                   GameData.Instance.SaveData.SetStageScore(GameData.Instance.CurrentStage, m_nScore);
                   m_isNewRecord = true;
                }

                //金葉更新処理
                if ( GameData.Instance.SaveData.CheckStageLeaf(GameData.Instance.CurrentStage, m_nLeaf) )
                {
                    // Runs only when CheckStageLeaf returns true for the leaf count captured
                    // during the reveal, and then marks that a save is needed.
                    GameData.Instance.SaveData.SetStageLeaf(GameData.Instance.CurrentStage, m_nLeaf);
                    m_isNewRecord = true;
                }

                // Any one of the three record changes is enough to send the result through the
                // Save state before leaving.
                if (m_isNewRecord)//結果表示終了
                {
                    // A first clear of StageId_Stage09 goes to the credits scene instead of back
                    // to stage select.
                    if ( GameData.Instance.CurrentStage == eStageId.StageId_Stage09 && isFirstClear == true )
                    {
                        m_nextSceneTbl = new SceneBase[1];
                        m_nextSceneTbl[0] = new SceneCreditBack();
                    }
                    else
                    {
                        // Otherwise these four scenes are loaded together, the same set used when
                        // nothing needs saving.
                        m_nextSceneTbl = new SceneBase[4];
                        m_nextSceneTbl[0] = new SceneBackSky();
                        m_nextSceneTbl[1] = new SceneMenuBack();
                        m_nextSceneTbl[2] = new SceneStageSelectBack();
                        m_nextSceneTbl[3] = new SceneStageSelectMenu();
                    }
                    // The actual write happens in the next Update calls, in the ResultMode_Save
                    // case.
                    m_eMode = eResultMode.ResultMode_Save;
                }
                else
                {
                    // With no record changes, no save happens and the stage-select scenes are
                    // loaded straight away with the same fade settings.
                    GameManagerRef.LoadingScene.ShowLoading(
                            eFadeType.FadeType_Black,
                               false,
                               0.5f,
                               0.5f,
                               new SceneBackSky(),
                               new SceneMenuBack(),
                               new SceneStageSelectBack(),
                               new SceneStageSelectMenu()
                               ); 
                }
            }
        }
    }
}
