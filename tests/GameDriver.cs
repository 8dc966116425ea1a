using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Belsatia;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Belsatia.Tests
{
    /// <summary>
    /// Runs the real GameMain (under Xvfb) frame by frame at its fixed 60 fps step, as Game.Tick
    /// would, drawing only every 20th frame (software GL is slow), and presses keys the
    /// way MonoGame's SDL keyboard reports them. One game serves every test (MonoGame's audio and
    /// GL context live once a process), on one thread of its own.
    /// </summary>
    public sealed class GameDriver
    {
        /// <summary>
        /// Reaches MonoGame's internal Keyboard.SetKeys by name. If MonoGame has no such method,
        /// GetMethod gives null and the first Hold throws.
        /// </summary>
        static readonly MethodInfo SetKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);
        /// <summary>
        /// All test bodies queue here and run one at a time, in order, on the single thread started
        /// below.
        /// </summary>
        static readonly BlockingCollection<Action> s_work = new BlockingCollection<Action>();
        static GameDriver s_instance;

        static GameDriver()
        {
            // A background thread, so a test run can end while it still waits on the queue.
            new Thread(() => { foreach (Action work in s_work.GetConsumingEnumerable()) work(); }) { IsBackground = true }.Start();
        }

        /// <summary>Runs a test's body on the game's thread.</summary>
        public static void Run(Action<GameDriver> body)
        {
            // The failure is captured on the game thread and rethrown on the test's thread,
            // keeping its original stack trace.
            ExceptionDispatchInfo error = null;
            using var done = new ManualResetEventSlim();
            s_work.Add(() =>
            {
                try
                {
                    // PlayTests.UseStage moves the current directory to a temporary stage folder,
                    // so each test starts again from the build folder.
                    Directory.SetCurrentDirectory(AppContext.BaseDirectory);
                    // The game is built only once, by whichever test runs first.
                    s_instance ??= new GameDriver();
                    // Every test gets a fresh save folder name. This code never creates the
                    // folder; the game creates it only if it saves.
                    s_instance.UseSaveDir(null);
                    body(s_instance);
                }
                catch (Exception e)
                {
                    error = ExceptionDispatchInfo.Capture(e);
                }
                finally
                {
                    // Releases all keys even after a failure, so the next test never starts with a
                    // key still held.
                    s_instance?.Hold();
                    done.Set();
                }
            });
            // Blocks the test's own thread until the body has run on the game thread.
            done.Wait();
            error?.Throw();
        }

        /// <summary>
        /// 166667 ticks is 16.6667 ms, which is 1/60 s rounded up to whole ticks.
        /// </summary>
        static readonly TimeSpan Step = TimeSpan.FromTicks(166667);
        TimeSpan m_total;
        int m_nFrame;

        public GameMain Game { get; }
        public GameManager Manager { get; }
        public string SaveDir { get; private set; }

        GameDriver()
        {
            // Clears the keyboard state before the game reads it for the first time.
            Hold();
            Game = new GameMain();
            // One frame runs the game's initialisation, so its components exist. Single throws
            // unless there is exactly one GameManager.
            Game.RunOneFrame();
            Manager = Game.Components.OfType<GameManager>().Single();
        }

        /// <summary>Points the storage device at a folder (a new empty one when null).</summary>
        public void UseSaveDir(string saveDir)
        {
            SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "belsatia-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("BELSATIA_STORAGE_DIR", SaveDir);
        }

        public SceneBase[] Scenes => Manager.GetSceneBase();

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        void Frame()
        {
            // Game time only ever advances in whole steps. After 60 frames the total is 60 *
            // 166667 ticks, just over one second.
            m_total += Step;
            var gameTime = new GameTime(m_total, Step);
            foreach (IUpdateable component in Game.Components.OfType<IUpdateable>())
            {
                component.Update(gameTime);
            }
            // Only frames 20, 40, 60 and so on are drawn, and only by the manager.
            if (++m_nFrame % 20 == 0)
            {
                Manager.Draw(gameTime);
                Game.GraphicsDevice.Present();
            }
        }

        /// <summary>Runs frames until the condition holds; fails after the limit.</summary>
        public void Until(Func<bool> condition, int limit = 1200)
        {
            // The condition is checked before each frame, so a condition that is already true
            // returns without running any frame. The default of 1200 frames is 20 s of game time.
            for (int i = 0; i < limit; i++)
            {
                if (condition())
                {
                    return;
                }
                Frame();
            }
            // The message lists the scenes from bottom to top, to show where the game got stuck.
            throw new TimeoutException("condition not reached in " + limit + " frames; scenes: "
                + string.Join(", ", Scenes.Select(s => s.GetType().Name)));
        }

        /// <summary>Runs frames until a scene of type T is on top and the loading fade is gone.</summary>
        public T WaitFor<T>(int limit = 1200) where T : SceneBase
        {
            // A scene counts as reached only once the loading scene has faded back to Hidden, not
            // as soon as it is pushed.
            Until(() => Scenes.LastOrDefault() is T && Manager.LoadingScene.SceneState == SceneState.Hidden, limit);
            return (T)Scenes.Last();
        }

        /// <summary>The title, reached the way the credits and the top menu go back to it.</summary>
        public SceneTitleBack ToTitle()
        {
            Common.NextSceneTitle(Manager, 0.0f, 0.0f);
            // One frame runs before waiting, so the manager takes the request before WaitFor
            // starts checking the scene list.
            Frames(1);
            return WaitFor<SceneTitleBack>();
        }

        /// <summary>From the title, Enter (Start) and the top menu.</summary>
        public SceneTopMenu ToTopMenu()
        {
            ToTitle();
            Press(Keys.Enter);
            return WaitFor<SceneTopMenu>();
        }

        /// <summary>Whether the game has been told to exit (Game.Exit).</summary>
        public bool ExitRequested
        {
            get
            {
                // Reads MonoGame's private _shouldExit field, which Game.Exit sets. If the field
                // is absent, GetField gives null and this throws.
                return (bool)typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            }
        }

        /// <summary>Resources of type T still alive on the game's device and not disposed (the device's own resource list).</summary>
        public int Undisposed<T>() where T : GraphicsResource
        {
            // The device keeps weak references to its resources. Ones already collected have a
            // null Target and are not counted.
            var resources = (List<WeakReference>)typeof(GraphicsDevice).GetField("_resources", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.GraphicsDevice);
            // Takes the device's own lock, so the list cannot change while it is being counted.
            lock (typeof(GraphicsDevice).GetField("_resourcesLock", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.GraphicsDevice))
            {
                return resources.Count(r => r.Target is T resource && !resource.IsDisposed);
            }
        }

        public void Hold(params Keys[] keys)
        {
            // Replaces the whole set of held keys. With no keys, every key is released.
            SetKeys.Invoke(null, new object[] { new List<Keys>(keys) });
        }

        /// <summary>Presses and releases a key, a few frames each.</summary>
        public void Press(Keys key)
        {
            // Two frames down and two up, so code that compares this frame's keys with the last
            // frame's sees both the press and the release.
            Hold(key);
            Frames(2);
            Hold();
            Frames(2);
        }
    }
}
