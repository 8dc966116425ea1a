/*
 * Drives the real game inside GameDriver.Run with key presses, then checks which scenes are on the
 * manager's list, which BGM cue is playing, the sound volume and the save data. Menu entries are
 * reached by counting Down presses from the top entry, so the menu order is part of what is
 * checked. The one test that turns Guide.IsTrialMode off restores it in finally, because the other
 * tests expect the trial default, which writes no save directory.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Belsatia;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Belsatia.Tests
{
    /// <summary>The screens and menus around the stages, driving the real game with the keyboard.</summary>
    public class MenuTests
    {
        [Fact]
        public void StartShowsBootLogoThenTitleWithItsMusic() => GameDriver.Run(driver =>
        {
            // the same loading the game starts with (GameManager.Initialize)
            driver.Manager.LoadingScene.ShowLoading(eFadeType.FadeType_Wipe, false, 0.0f, 1.0f, new SceneBase[] { new SceneBootBack() });
            driver.WaitFor<SceneBootBack>();
            // After the boot scene appears, 60 more frames with it still on top show that the logo
            // stays up at least that long before the title replaces it.
            driver.Frames(60);
            Assert.IsType<SceneBootBack>(driver.Scenes.Last());
            driver.WaitFor<SceneTitleBack>();
            Assert.Equal(Common.BGM_TITLE, driver.Manager.SoundManager.GetPlayingCueBGM());
        });

        [Fact]
        public void TitleInTrialShowsTheMessageThenTheTopMenuAndSavesNothing() => GameDriver.Run(driver =>
        {
            driver.ToTopMenu();
            // In trial mode, reaching the top menu must write nothing, so the save directory is
            // never created.
            Assert.False(Directory.Exists(driver.SaveDir));
        });

        [Fact]
        public void TitleWhenPurchasedCreatesSaveDataAndReadsItBack() => GameDriver.Run(driver =>
        {
            Guide.IsTrialMode = false;
            try
            {
                driver.ToTopMenu();
                string file = Path.Combine(driver.SaveDir, Common.GAME_NAME, Common.SAVE_FILE_NAME);
                Assert.True(File.Exists(file));

                // Rewrites the saved BGM volume from 2 to 0.4 in the file's text. Reaching the top
                // menu again reads the file back, so the save data and the sound manager must both
                // hold 0.4.
                File.WriteAllText(file, File.ReadAllText(file).Replace("<BGMボリューム>2</BGMボリューム>", "<BGMボリューム>0.4</BGMボリューム>"));
                driver.ToTopMenu();
                Assert.Equal(0.4f, GameData.Instance.SaveData.BGM_Volume, 3);
                Assert.Equal(0.4f, driver.Manager.SoundManager.VOLUME_BGM, 3);
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        });

        [Fact]
        public void TopMenuCancelReturnsToTitle() => GameDriver.Run(driver =>
        {
            driver.ToTopMenu();
            driver.Press(Keys.X);
            driver.WaitFor<SceneTitleBack>();
            Assert.Empty(driver.Scenes.OfType<SceneTopMenu>());
        });

        [Fact]
        public void HowToPlayOpensATopicPageAndCancelsBackToTheTopMenu() => GameDriver.Run(driver =>
        {
            driver.ToTopMenu();
            driver.Press(Keys.Z);
            driver.WaitFor<SceneTutorialMenu>();
            // The tutorial menu is drawn over its own background scene, which must sit just below
            // it and be gone once the menu is left.
            Assert.IsType<SceneTutorialMenuBack>(driver.Scenes[driver.Scenes.Length - 2]);
            // Down then Z opens the second topic. X closes that page, and a second X returns to
            // the top menu.
            driver.Press(Keys.Down);
            driver.Press(Keys.Z);
            driver.WaitFor<SceneDialogTutorialBack>();
            driver.Press(Keys.X);
            driver.WaitFor<SceneTutorialMenu>();
            driver.Press(Keys.X);
            driver.WaitFor<SceneTopMenu>();
            Assert.Empty(driver.Scenes.OfType<SceneTutorialMenuBack>());
        });

        [Fact]
        public void OptionsChangeTheVolumeAndKeepItOnLeaving() => GameDriver.Run(driver =>
        {
            driver.ToTopMenu();
            // Two Down presses move from the top entry to the third one, the options.
            driver.Press(Keys.Down);
            driver.Press(Keys.Down);
            driver.Press(Keys.Z);
            var menu = driver.WaitFor<SceneOptionMenu>();
            // the help bar shows the pad's Back button for the reset dialog, last
            var shown = (List<ObjectTask>)typeof(ButtonHelp).GetField("m_buttonDispList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu.ButtonHelp);
            Assert.Equal("img/buttonHelp/button_8", shown.Last().Texture.Name);

            // the menu and the reset dialog over it let go of the sprite batches they draw with
            driver.Manager.AddScene(new SceneDialogOptionBack());
            driver.Frames(1);
            driver.Manager.Draw(new GameTime());
            driver.Manager.Draw(new GameTime());
            Assert.Equal(0, driver.Undisposed<SpriteBatch>());
            driver.Press(Keys.X);
            driver.WaitFor<SceneOptionMenu>();

            float before = driver.Manager.SoundManager.VOLUME_BGM;
            // Z enters the volume item, Left lowers it by one 0.2 step, and X leaves the item, so
            // a volume of 1.0 would read 0.8.
            driver.Press(Keys.Z);
            driver.Press(Keys.Left);
            driver.Press(Keys.X);
            Assert.Equal(before - 0.2f, driver.Manager.SoundManager.VOLUME_BGM, 3);
            // Leaving the options from the entry two rows lower must copy the new volume into the
            // save data.
            driver.Press(Keys.Down);
            driver.Press(Keys.Down);
            driver.Press(Keys.Z);
            driver.WaitFor<SceneTopMenu>();
            Assert.Equal(before - 0.2f, GameData.Instance.SaveData.BGM_Volume, 3);
        });

        [Fact]
        public void EndShowsTheThankYouScreenAndExits() => GameDriver.Run(driver =>
        {
            driver.ToTopMenu();
            for (int i = 0; i < 3; i++)
            {
                driver.Press(Keys.Down);
            }
            driver.Press(Keys.Z);
            driver.WaitFor<SceneEndBack>();
            // The thank-you screen has up to 900 frames before the game must ask to exit.
            driver.Until(() => driver.ExitRequested, 900);
        });
    }
}
