using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using pigs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pigs.Tests
{
    /// <summary>
    /// One real game for the whole run, on a thread of its own (its GL context lives there); the
    /// save files go to a fresh temporary working directory.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        readonly Thread thread;
        public GameStateManagementGame Game;
        public GameSettings Settings;
        public readonly string Dir = Directory.CreateTempSubdirectory("pigs").FullName;

        public GameFixture()
        {
            Directory.SetCurrentDirectory(Dir);
            thread = new Thread(() => { foreach (var a in work.GetConsumingEnumerable()) a(); });
            thread.Start();
            Run(() =>
            {
                Settings = new GameSettings();
                Game = new GameStateManagementGame(Settings);
                Game.RunOneFrame();
            });
        }

        /// <summary>Runs the action on the game's thread and rethrows what it throws.</summary>
        public void Run(Action action)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() => { try { action(); } catch (Exception e) { error = e; } done.Set(); });
                done.Wait();
            }
            if (error != null)
                throw new Exception(error.Message, error);
        }

        public T Run<T>(Func<T> func)
        {
            T result = default;
            Run(() => { result = func(); });
            return result;
        }

        public ScreenManager Manager => Game.ScreenManager;

        public GameScreen[] Screens() => Run(() => Manager.GetScreens());

        public T Top<T>() where T : GameScreen => (T)Screens().Last(s => s is T);

        /// <summary>Runs n frames of the real game loop.</summary>
        public void Frames(int n)
        {
            Run(() => { for (int i = 0; i < n; i++) Game.RunOneFrame(); });
        }

        /// <summary>Empties the screen stack, then shows the given screens.</summary>
        public void Show(params GameScreen[] screens)
        {
            Run(() =>
            {
                foreach (var s in Manager.GetScreens())
                    Manager.RemoveScreen(s);
                foreach (var s in screens)
                    Manager.AddScreen(s, PlayerIndex.One);
            });
            Frames(2);
        }

        /// <summary>Hands the screen one new press of the key, as ScreenManager hands input on.</summary>
        public void Press(GameScreen screen, Keys key)
        {
            Run(() =>
            {
                var input = new InputState();
                input.CurrentKeyboardStates[0] = new KeyboardState(key);
                screen.HandleInput(input);
            });
            Frames(1);
        }

        public void Dispose()
        {
            Run(() => Game.Dispose());
            work.CompleteAdding();
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
