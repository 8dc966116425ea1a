/*
 * Plays single stages end to end. UseStage writes a small sheet into a fresh temporary directory
 * and makes it the working directory. StartStage walks from the top menu through stage select,
 * then presses Enter until play runs. Tests then press keys for arrows, the light or the pause
 * menu, and wait with frame limits for the result, game-over or credits scenes. SaveData is reset
 * after ToTopMenu, because reaching the top menu in purchased mode reads a saved file back over
 * it.
 */
using System;
using System.IO;
using System.Linq;
using Belsatia;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Belsatia.Tests
{
    /// <summary>Playing a stage, each test on a small stage of its own read through SceneGameBack.</summary>
    public class PlayTests
    {
        // the cursor starts on cell (12, 8); Fati walks east along row 8 from (2, 8)
        const int FatiEast = (int)eStageSheet.CT_FatiLeft;

        /// <summary>Writes StageData/stageN.csv (25 x 15 cells) and the light and difficulty files, and reads them from there.</summary>
        static void UseStage(int stage, params (int x, int y, int code)[] cells)
        {
            // A new directory per call, named from a fresh GUID, keeps one test's sheets apart
            // from another's.
            string dir = Path.Combine(Path.GetTempPath(), "belsatia-stage-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "StageData"));
            // Rows are y and columns are x, so cell (x, y) is stored at grid[y, x]. Every cell not
            // listed stays 0.
            int[,] grid = new int[15, 25];
            foreach (var (x, y, code) in cells)
            {
                grid[y, x] = code;
            }
            File.WriteAllLines(Path.Combine(dir, "StageData", "stage" + stage + ".csv"),
                Enumerable.Range(0, 15).Select(y => string.Join(",", Enumerable.Range(0, 25).Select(x => grid[y, x]))));
            // Both files hold nine values: all zeros for the light file and 1 to 9 for the
            // difficulty file.
            File.WriteAllText(Path.Combine(dir, "StageData", "light.csv"), "0,0,0,0,0,0,0,0,0\n");
            File.WriteAllText(Path.Combine(dir, "StageData", "difficult.csv"), "1,2,3,4,5,6,7,8,9\n");
            // Making this directory current is how the stage load finds these files instead of the
            // shipped ones.
            Directory.SetCurrentDirectory(dir);
        }

        /// <summary>Top menu → game → stage select; decide on the stage reached with LEFT presses from stage 1.</summary>
        static SceneGameBack StartStage(GameDriver driver, int leftPresses = 0)
        {
            driver.ToTopMenu();
            driver.Press(Keys.Down);
            driver.Press(Keys.Z);
            driver.WaitFor<SceneStageSelectMenu>();
            // Each Left press is followed by 8 frames, so the selection has settled before the
            // next press or the decision.
            for (int i = 0; i < leftPresses; i++)
            {
                driver.Press(Keys.Left);
                driver.Frames(8);
            }
            driver.Press(Keys.Z);
            var game = driver.WaitFor<SceneGameBack>();
            // A stage opens in Init, and only Enter starts play. Until returns once the state
            // reaches OnGame.
            Assert.Equal(eGameState.GameState_Init, GameData.Instance.GameState);
            driver.Press(Keys.Enter);
            driver.Until(() => GameData.Instance.GameState == eGameState.GameState_OnGame);
            return game;
        }

        [Fact]
        public void StageSelectKeepsAStageLockedUntilTheOneBeforeIsCleared() => GameDriver.Run(driver =>
        {
            // A fresh SaveData has no stage open beyond stage 1. Right still moves the cursor to
            // stage 2, but Z must leave the select menu on top.
            GameData.Instance.SaveData = new SaveData();
            driver.ToTopMenu();
            driver.Press(Keys.Down);
            driver.Press(Keys.Z);
            driver.WaitFor<SceneStageSelectMenu>();
            driver.Press(Keys.Right);
            driver.Frames(8);
            Assert.Equal(eStageId.StageId_Stage02, GameData.Instance.CurrentStage);
            driver.Press(Keys.Z);
            driver.Frames(30);
            Assert.IsType<SceneStageSelectMenu>(driver.Scenes.Last());
        });

        [Fact]
        public void ArrowTurnsFatiToTheCrystalAndTheResultUnlocksTheNextStage() => GameDriver.Run(driver =>
        {
            Guide.IsTrialMode = false;
            try
            {
                // Fati starts at (2, 8) facing east, with a leaf at (6, 8) on her path. A down
                // arrow on the cursor cell (12, 8) turns her down column 12 to the goal at (12,
                // 12), four cells below.
                UseStage(1, (2, 8, FatiEast), (6, 8, (int)eStageSheet.CT_Leaf), (12, 12, (int)eStageSheet.CT_Goal));
                driver.ToTopMenu();
                // The reset comes after ToTopMenu, since in purchased mode reaching the top menu
                // reads the saved file back into SaveData.
                GameData.Instance.SaveData = new SaveData();
                StartStage(driver);
                driver.Press(Keys.Z);                       // an arrow pointing down under the cursor
                Assert.Equal(1, GameData.Instance.UsedArrow);
                driver.WaitFor<SceneResultBack>(2400);
                Assert.Equal(1, GameData.Instance.GoldLeaf);
                // 600 frames let the result screen finish before Z leaves it. Clearing stage 1
                // opens stage 2 and, outside trial mode, writes the save file.
                driver.Frames(600);
                driver.Press(Keys.Z);
                driver.WaitFor<SceneStageSelectMenu>();
                Assert.True(GameData.Instance.SaveData.CheckStageClear(eStageId.StageId_Stage02));
                Assert.True(File.Exists(Path.Combine(driver.SaveDir, Common.GAME_NAME, Common.SAVE_FILE_NAME)));
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        });

        [Fact]
        public void LightTurnsAndStartPausesAndResumes() => GameDriver.Run(driver =>
        {
            UseStage(1, (2, 8, FatiEast), (22, 8, (int)eStageSheet.CT_Goal));
            GameData.Instance.SaveData = new SaveData();
            StartStage(driver);
            // G turns the light once, to east, and counts one move.
            driver.Press(Keys.G);
            Assert.Equal(eLightPosDirect.LightPosDirect_East, GameData.Instance.LightDirect);
            Assert.Equal(1, GameData.Instance.MovedLight);
            driver.Press(Keys.Enter);
            Assert.IsType<SceneDialogGamePauseBack>(driver.Scenes.Last());
            Assert.Equal(eGameState.GameState_PauseMenuDisp, GameData.Instance.GameState);
            // Down and Z take the lower pause choice, which resumes play within two frames.
            driver.Press(Keys.Down);
            driver.Press(Keys.Z);
            driver.Frames(2);
            Assert.Equal(eGameState.GameState_OnGame, GameData.Instance.GameState);
            driver.Press(Keys.Enter);
            driver.Press(Keys.Z);                           // the upper choice: back to the top menu
            driver.WaitFor<SceneTopMenu>();
            // Leaving a stage for the top menu must dispose every BasicEffect it made.
            Assert.Equal(0, driver.Undisposed<BasicEffect>());
        });

        [Fact]
        public void MissOnAnEnemyOffersRetryAndGivingUpShowsGameOver() => GameDriver.Run(driver =>
        {
            // The bee at (5, 8) stands three cells along Fati's row, so she meets it long before
            // the goal at (22, 8).
            UseStage(1, (2, 8, FatiEast), (5, 8, (int)eStageSheet.CT_BeeRight), (22, 8, (int)eStageSheet.CT_Goal));
            GameData.Instance.SaveData = new SaveData();
            StartStage(driver);
            driver.WaitFor<SceneDialogGameOverBack>(1200);
            driver.Press(Keys.Z);                           // retry
            driver.WaitFor<SceneGameBack>();
            // Retrying reloads the stage in Init, so Enter is needed again, and the same bee
            // causes the same miss.
            Assert.Equal(eGameState.GameState_Init, GameData.Instance.GameState);
            driver.Press(Keys.Enter);
            driver.WaitFor<SceneDialogGameOverBack>(1200);
            driver.Press(Keys.Down);
            driver.Press(Keys.Z);                           // give up
            driver.WaitFor<SceneGameOverBack>();
            // Giving up shows the game-over scene with its own BGM, which returns to the top menu
            // within 900 frames.
            Assert.Equal(Common.BGM_GAMEOVER, driver.Manager.SoundManager.GetPlayingCueBGM());
            driver.WaitFor<SceneTopMenu>(900);
        });

        [Fact]
        public void TimeUpShowsGameOver() => GameDriver.Run(driver =>
        {
            UseStage(1, (2, 8, FatiEast), (22, 8, (int)eStageSheet.CT_Goal));
            GameData.Instance.SaveData = new SaveData();
            StartStage(driver);
            GameData.Instance.GameState = eGameState.GameState_TimeUp;   // as GameStageTime does when time runs out
            driver.WaitFor<SceneGameOverBack>();
        });

        [Fact]
        public void ClearingStageNineTheFirstTimeRollsTheCreditsBackToTheTitle() => GameDriver.Run(driver =>
        {
            // Stage 9's goal lies three cells ahead of Fati, so she reaches it without any arrow.
            UseStage(9, (2, 8, FatiEast), (5, 8, (int)eStageSheet.CT_Goal));
            driver.ToTopMenu();
            GameData.Instance.SaveData = new SaveData();
            // Opening stages 2 to 9 lets stage select enter stage 9, which one Left press from
            // stage 1 reaches.
            for (var stage = eStageId.StageId_Stage02; stage <= eStageId.StageId_Stage09; stage++)
            {
                GameData.Instance.SaveData.AddStageClear(stage);
            }
            StartStage(driver, 1);
            driver.WaitFor<SceneResultBack>(2400);
            driver.Frames(600);
            // Leaving stage 9's result goes to the credits, which must end on the title within
            // 3600 frames.
            driver.Press(Keys.Z);
            driver.WaitFor<SceneCreditBack>();
            driver.WaitFor<SceneTitleBack>(3600);
        });
    }
}
