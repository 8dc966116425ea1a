using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Belsatia;
using Microsoft.Xna.Framework.Input;

namespace Belsatia.Tests
{
    /// <summary>
    /// Runs the real GameMain frame by frame (under Xvfb) and presses keys the way
    /// MonoGame's SDL keyboard would report them.
    /// </summary>
    public sealed class GameDriver : IDisposable
    {
        static readonly MethodInfo SetKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);

        public GameMain Game { get; }
        public GameManager Manager { get; }
        public string SaveDir { get; }

        public GameDriver(string saveDir = null)
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "belsatia-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("BELSATIA_STORAGE_DIR", SaveDir);
            Hold();
            Game = new GameMain();
            Game.RunOneFrame();
            Manager = Game.Components.OfType<GameManager>().Single();
        }

        public SceneBase[] Scenes => Manager.GetSceneBase();

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Game.RunOneFrame();
            }
        }

        /// <summary>Runs frames until the condition holds; fails after the limit.</summary>
        public void Until(Func<bool> condition, int limit = 1200)
        {
            for (int i = 0; i < limit; i++)
            {
                if (condition())
                {
                    return;
                }
                Game.RunOneFrame();
            }
            throw new TimeoutException("condition not reached in " + limit + " frames; scenes: "
                + string.Join(", ", Scenes.Select(s => s.GetType().Name)));
        }

        /// <summary>Runs frames until a scene of type T is on the stack and the loading fade is gone.</summary>
        public T WaitFor<T>(int limit = 1200) where T : SceneBase
        {
            Until(() => Scenes.OfType<T>().Any() && Manager.LoadingScene.SceneState == SceneState.Hidden, limit);
            return Scenes.OfType<T>().Single();
        }

        public void Hold(params Keys[] keys)
        {
            SetKeys.Invoke(null, new object[] { new List<Keys>(keys) });
        }

        /// <summary>Presses and releases a key, a few frames each.</summary>
        public void Press(Keys key)
        {
            Hold(key);
            Frames(2);
            Hold();
            Frames(2);
        }

        public void Dispose()
        {
            Hold();
            Game.Dispose();
        }
    }
}
