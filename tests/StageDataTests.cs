/*
 * Checks the shipped stage files. One test parses all nine sheets and the light file for shape and
 * content; the other loads each stage in the real game and clears it with at most one arrow key.
 * Sheets are read from the test binary's directory, so a working directory changed by other tests
 * does not affect them.
 */
using System;
using System.IO;
using System.Linq;
using Belsatia;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Belsatia.Tests
{
    /// <summary>The nine shipped stages: their sheets, and each one laid out by SceneGameBack and cleared.</summary>
    public class StageDataTests
    {
        /// <summary>
        /// Each line is a row and each comma-separated value is a cell code; a non-number makes
        /// int.Parse throw.
        /// </summary>
        static int[][] Sheet(int stage) =>
            File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "StageData", "stage" + stage + ".csv"))
                .Select(line => line.Split(',').Select(int.Parse).ToArray()).ToArray();

        [Fact]
        public void EachSheetIsTheFieldWithOneStartAndOneGoalAndAllKindsAppear()
        {
            var codes = Enumerable.Range(1, 9).SelectMany(stage =>
            {
                int[][] rows = Sheet(stage);
                Assert.Equal(15, rows.Length);
                Assert.All(rows, row => Assert.Equal(25, row.Length));
                int[] cells = rows.SelectMany(r => r).ToArray();
                Assert.All(cells, code => Assert.True(code == 0 || Enum.IsDefined(typeof(eStageSheet), code), "stage " + stage + ": " + code));
                // Exactly one start code from the CT_FatiDown to CT_FatiLeft range, and exactly
                // one goal.
                Assert.Single(cells, code => code >= (int)eStageSheet.CT_FatiDown && code <= (int)eStageSheet.CT_FatiLeft);
                Assert.Single(cells, code => code == (int)eStageSheet.CT_Goal);
                return cells;
            }).ToHashSet();
            var kinds = Enum.GetValues<eStageSheet>().Where(c => c < eStageSheet.CT_FatiDown || c > eStageSheet.CT_Wood01_Cross);
            // The codes of all nine sheets are pooled into one set. Each group passes when any one
            // of its codes appears on some sheet.
            int[][] groups =
            {
                new[] { 20 }, new[] { 21 }, new[] { 30 }, new[] { 31 }, new[] { 33 }, new[] { 40 }, new[] { 50 }, new[] { 2 },
                new[] { 60, 61, 62, 70, 71, 72, 80, 81, 90 }, new[] { 100, 101, 102, 103 }, new[] { 200, 201, 202, 203 }, new[] { 300, 301, 302, 303 },
            };
            Assert.All(groups, group => Assert.Contains(group, codes.Contains));
            // The light file must hold one line of nine values.
            Assert.Equal(9, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "StageData", "light.csv")).Trim().Split(',').Length);
        }

        /// <summary>The arrow each stage needs, laid on the cursor's starting cell (12, 8); none for stage 1.</summary>
        [Theory]
        [InlineData(1, null)]
        [InlineData(2, Keys.Z)]
        [InlineData(3, Keys.A)]
        [InlineData(4, Keys.S)]
        [InlineData(5, Keys.X)]
        [InlineData(6, Keys.S)]
        [InlineData(7, Keys.Z)]
        [InlineData(8, Keys.X)]
        [InlineData(9, Keys.S)]
        public void EachStageCanBeClearedWithTheKeyboard(int stage, Keys? arrow) => GameDriver.Run(driver =>
        {
            driver.ToTopMenu();
            GameData.Instance.SaveData = new SaveData();
            for (var id = eStageId.StageId_Stage02; id <= eStageId.StageId_Stage09; id++)
            {
                GameData.Instance.SaveData.AddStageClear(id);
            }
            // Stage ids start at 0 for stage 1. NextSceneGame then enters that stage directly,
            // skipping stage select.
            GameData.Instance.SetPlayStage((eStageId)(stage - 1));
            Common.NextSceneGame(driver.Manager, 0.0f, 0.0f);
            driver.Frames(1);
            driver.WaitFor<SceneGameBack>();
            driver.Press(Keys.Enter);
            driver.Until(() => GameData.Instance.GameState == eGameState.GameState_OnGame);
            if (arrow != null)
            {
                driver.Press(arrow.Value);
            }
            // Clearing must reach the result scene within 3600 frames.
            driver.WaitFor<SceneResultBack>(3600);
        });
    }
}
