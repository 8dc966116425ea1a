/*
 * Checks core rules in isolation: the hit manager's pairing of attributes and overlapping shapes,
 * ObjectTask frame timers, scene fade-out, the stage clock, the camera view and the result rank.
 * Hit tests first store the driver's graphics device in a static field, because Probe passes it to
 * its MapObjectBase constructor. Each hit test creates the manager and releases it in finally, so
 * the static HitManager carries no tasks into later tests.
 */
using System;
using Belsatia;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Xunit;

namespace Belsatia.Tests
{
    /// <summary>The rules the game rests on: collisions, frame timers, scene transitions, the clock, the camera and the rank.</summary>
    public class RuleTests
    {
        /// <summary>A map object that counts the hits it is told of.</summary>
        class Probe : MapObjectBase
        {
            /// <summary>
            /// Counts CalcHit calls, which are the only way a hit reaches this object.
            /// </summary>
            public int Hits;
            public Probe(Vector2 pos) : base(GameDriverDevice) { WorldPos = new Vector3(pos, 0); }
            public override void CalcHit(HitTask src, HitTask dst) { Hits++; }
        }

        static Microsoft.Xna.Framework.Graphics.GraphicsDevice GameDriverDevice;

        /// <summary>
        /// Builds a probe at pos with a box task spanning half on each side in x, y and z, and
        /// registers it through the static HitManager.Add.
        /// </summary>
        static (Probe, HitTask) Box(eHitAttr attr, eHitAttr dst, Vector2 pos, float half)
        {
            var probe = new Probe(pos);
            var hit = HitTask.CreateHitTaskTypeBox(attr, dst, probe, new BoundingBox());
            hit.BoxMIN = new Vector3(-half);
            hit.BoxMAX = new Vector3(half);
            HitManager.Add(hit);
            return (probe, hit);
        }

        [Fact]
        public void HitManagerCallsTheHitterOnlyForWantedAttributesThatOverlap() => GameDriver.Run(driver =>
        {
            GameDriverDevice = driver.Game.GraphicsDevice;
            var manager = HitManager.CreateHitManager();
            try
            {
                var (player, _) = Box(eHitAttr.HitAttr_Player, eHitAttr.HitAttr_PlayerIsHit, Vector2.Zero, 4.8f);
                var (tree, _) = Box(eHitAttr.HitAttr_MapObject, eHitAttr.HitAttr_None, new Vector2(8, 0), 4.0f);
                var (bee, _) = Box(eHitAttr.HitAttr_Enemy, eHitAttr.HitAttr_BeeHit, new Vector2(30, 0), 4.0f);
                var arrow = new Probe(new Vector2(0, 6));
                manager.AddHitTask(HitTask.CreateHitTaskTypeShpere(eHitAttr.HitAttr_Arrow, eHitAttr.HitAttr_None, arrow, new BoundingSphere(Vector3.Zero, 2.0f)));

                // The player's box spans -4.8 to 4.8. The tree's box spans 4 to 12 in x,
                // overlapping it from 4 to 4.8. The arrow's radius-2 sphere at y 6 reaches down to
                // 4. The bee's box, from 26 to 34, stays clear.
                manager.Update();
                Assert.Equal(2, player.Hits);       // the tree and the arrow's sphere overlap her box
                Assert.Equal(0, tree.Hits);         // a tree wants nothing
                Assert.Equal(0, bee.Hits);          // too far away

                // Moving the bee to (4, 4) puts its box at 0 to 8 on both axes, over the player's.
                // The player then hears the tree, the arrow and the bee: 2 + 3 = 5.
                bee.WorldPos = new Vector3(4, 4, 0);
                manager.Update();
                Assert.Equal(5, player.Hits);
                Assert.Equal(1, bee.Hits);          // the bee wants the player
            }
            finally
            {
                HitManager.Release();
            }
        });

        [Fact]
        public void HitManagerSkipsHiddenTasksAndDropsKilledObjects() => GameDriver.Run(driver =>
        {
            GameDriverDevice = driver.Game.GraphicsDevice;
            var manager = HitManager.CreateHitManager();
            try
            {
                var (player, playerHit) = Box(eHitAttr.HitAttr_Player, eHitAttr.HitAttr_PlayerIsHit, Vector2.Zero, 4.8f);
                var (leaf, leafHit) = Box(eHitAttr.HitAttr_Item, eHitAttr.HitAttr_Player, Vector2.Zero, 2.0f);

                // A hidden task takes part in no check, so neither the overlapping leaf nor the
                // player reports anything.
                playerHit.IsVisible = false;
                manager.Update();
                Assert.Equal(0, player.Hits + leaf.Hits);

                playerHit.IsVisible = true;
                // A killed owner's task is dropped on the next update before any hit reaches the
                // player, and Get then returns null for it.
                leaf.IsKill = true;
                manager.Update();
                Assert.Equal(0, player.Hits);
                Assert.Null(HitManager.Get(leafHit));
                Assert.Same(playerHit, HitManager.Get(playerHit));
            }
            finally
            {
                HitManager.Release();
            }
        });

        [Fact]
        public void BothSidesOfAHitHearOfItEvenWhenTheFirstHidesItsBox() => GameDriver.Run(driver =>
        {
            GameDriverDevice = driver.Game.GraphicsDevice;
            var manager = HitManager.CreateHitManager();
            try
            {
                // the crystal is read from the sheet before Fati, and hides its box when she touches it
                var crystal = new MapObject_Cristal(driver.Game.GraphicsDevice) { WorldPos = Vector3.Zero };
                // The crystal is added first, so it is checked before the player.
                HitManager.Add(crystal.CreateHitTask());
                var (player, _) = Box(eHitAttr.HitAttr_Player, eHitAttr.HitAttr_PlayerIsHit, new Vector2(0, 4), 4.8f);
                manager.Update();
                Assert.Equal(1, player.Hits);
            }
            finally
            {
                HitManager.Release();
            }
        });

        [Fact]
        public void FrameTimerFiresOnceAfterItsFrames()
        {
            var task = new ObjectTask();
            // Timer 1, set to 3 frames, becomes due on the third Update. CheckTimer consumes it,
            // so a second check is false.
            task.SetTimer(1, 3);
            task.Update();
            task.Update();
            Assert.False(task.CheckTimer(1));
            task.Update();
            Assert.True(task.CheckTimer(1));
            Assert.False(task.CheckTimer(1));
            Assert.False(task.CheckTimer(0));   // never set
        }

        [Fact]
        public void SceneLeavesAtOnceWithoutOffTimeAndAfterItsFadeWithOne() => GameDriver.Run(driver =>
        {
            driver.ToTitle();
            var quick = new SceneTopMenuBack();
            // The quick scene has no off time, so it leaves at once on ExitScreen. The slow one
            // fades for half a second.
            var slow = new SceneTopMenuBack { TransitionOffTime = TimeSpan.FromSeconds(0.5) };
            driver.Manager.AddScene(quick);
            driver.Manager.AddScene(slow);
            driver.Frames(1);
            Assert.Equal(SceneState.Active, slow.SceneState);
            // After one frame the scene is fully shown, with alpha 255.
            Assert.Equal(255, slow.TransitionAlpha);

            quick.ExitScreen();
            Assert.DoesNotContain(quick, driver.Manager.GetSceneBase());
            slow.ExitScreen();
            driver.Frames(10);
            Assert.Equal(SceneState.TransitionOff, slow.SceneState);
            // Ten frames into the fade, the alpha lies strictly between 0 and 255. Thirty more
            // frames finish the fade and remove the scene.
            Assert.InRange(slow.TransitionAlpha, 1, 254);
            driver.Frames(30);
            Assert.DoesNotContain(slow, driver.Manager.GetSceneBase());
        });

        [Fact]
        public void StageClockRunsOutAfterItsFrames() => GameDriver.Run(driver =>
        {
            var clock = new GameStageTime();
            clock.LoadContent(new ContentManager(driver.Game.Services, "Content"));
            GameData.Instance.GameState = eGameState.GameState_OnGame;
            // The clock runs out after exactly StageTime updates in OnGame. For 3, the first two
            // updates keep OnGame and the third sets TimeUp.
            int frames = clock.StageTime;
            for (int i = 1; i < frames; i++)
            {
                clock.Update();
            }
            Assert.Equal(eGameState.GameState_OnGame, GameData.Instance.GameState);
            clock.Update();
            Assert.Equal(eGameState.GameState_TimeUp, GameData.Instance.GameState);
        });

        [Fact]
        public void CameraLooksAlongItsTurnedDirection() => GameDriver.Run(driver =>
        {
            var camera = new Camera(new Vector3(0f, 190.3f, 110f), new Vector3(0f, -190.3f, -110f), driver.Game.GraphicsDevice);
            // After a yaw of 90 and an update, LookAt must be one Direct ahead of Pos, and View
            // must be built from Pos, that point and Up.
            camera.Yaw = 90.0f;
            camera.Update();
            Assert.Equal(camera.Pos + camera.Direct, camera.LookAt);
            Assert.Equal(Matrix.CreateLookAt(camera.Pos, camera.Pos + camera.Direct, camera.Up), camera.View);
        });

        [Theory]
        [InlineData(4001, 0, 0)]        // S
        [InlineData(4000, 292, 0)]      // A
        [InlineData(3000, 0, 294)]      // B
        [InlineData(2000, 292, 294)]    // C
        public void RankFollowsTheScore(int score, int x, int y)
        {
            // The rank image is a 2 by 2 grid of 292 x 294 cells. 4001 gives S at (0, 0), while
            // exactly 4000 already falls to A at (292, 0); 3000 and 2000 pick the second row.
            var rank = new ResultRank();
            rank.SetScoreRank(score);
            Assert.Equal(new Rectangle(x, y, 292, 294), rank.Rect);
        }
    }
}
