using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Corsair;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Corsair.Tests
{
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    /// <summary>
    /// Runs one CorsairGame for the whole test run on its own thread, as Program does, with four
    /// virtual pads attached. Tests hand work to the game thread, which runs it between frames.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        readonly Thread thread;
        readonly ConcurrentQueue<Action> work = new ConcurrentQueue<Action>();
        readonly ManualResetEventSlim started = new ManualResetEventSlim();
        Exception failure;
        IntPtr[] pads;

        public CorsairGame Game { get; private set; }
        public ScreenManager Screens { get; private set; }
        public string DataFolder { get; private set; }

        /// <summary>
        /// The screen stacks seen while the game started, in order.
        /// </summary>
        public List<string> StartupStacks { get; } = new List<string>();

        public GameFixture()
        {
            // Storage containers go under a folder of this run's own.
            DataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "corsair-tests-" + Environment.ProcessId);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);

            thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
            started.Wait(TimeSpan.FromSeconds(60));

            Until(() => Stack() == "BackgroundScreen MainMenuScreen" && Screens.GetScreens()[1].ScreenState == ScreenState.Active, 60);
            pads = Do(() => StartupHook.Attach(4));
            Until(() => Enumerable.Range(0, 4).All(i => Microsoft.Xna.Framework.Input.GamePad.GetState((PlayerIndex)i).IsConnected));
        }

        void Run()
        {
            try
            {
                using (CorsairGame game = new CorsairGame())
                {
                    Game = game;
                    Screens = game.Components.OfType<ScreenManager>().Single();
                    game.Components.Add(new Driver(game, this));
                    started.Set();
                    game.Run();
                }
            }
            catch (Exception e)
            {
                failure = e;
                started.Set();
            }
        }

        /// <summary>
        /// Drawn frames: SDL reads the pads once a drawn frame, while a slow frame may hold several
        /// updates.
        /// </summary>
        int draws;

        /// <summary>
        /// Runs after the screens each update.
        /// </summary>
        class Driver : DrawableGameComponent
        {
            readonly GameFixture fixture;

            public Driver(Game game, GameFixture fixture) : base(game)
            {
                this.fixture = fixture;
            }

            public override void Update(GameTime gameTime)
            {
                string stack = fixture.Stack();
                if (fixture.pads == null && (fixture.StartupStacks.Count == 0 || fixture.StartupStacks[fixture.StartupStacks.Count - 1] != stack))
                    fixture.StartupStacks.Add(stack);

                Action action;
                while (fixture.work.TryDequeue(out action))
                    action();
            }

            public override void Draw(GameTime gameTime)
            {
                fixture.draws++;
            }
        }

        /// <summary>
        /// Runs f on the game thread between two frames and returns its result.
        /// </summary>
        public T Do<T>(Func<T> f)
        {
            T result = default(T);
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Enqueue(() =>
            {
                try { result = f(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            if (!done.Wait(TimeSpan.FromSeconds(30)))
                throw new TimeoutException("The game thread stopped: " + failure);
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        public void Do(Action a)
        {
            Do(() => { a(); return 0; });
        }

        /// <summary>
        /// Waits, frame by frame, until condition holds on the game thread.
        /// </summary>
        public void Until(Func<bool> condition, double seconds = 30)
        {
            DateTime end = DateTime.Now + TimeSpan.FromSeconds(seconds);
            while (!Do(condition))
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("Still waiting; screens: " + Do(Stack) + " " + failure);
            }
        }

        /// <summary>
        /// Waits for count more drawn frames.
        /// </summary>
        public void Frames(int count)
        {
            int target = Do(() => draws) + count;
            Until(() => draws >= target);
        }

        /// <summary>
        /// The screen types from the bottom up, e.g. "BackgroundScreen MainMenuScreen".
        /// </summary>
        public string Stack()
        {
            if (Screens == null)
                return "";
            return string.Join(" ", Screens.GetScreens().Select(s => s.GetType().Name));
        }

        public GameScreen Top()
        {
            GameScreen[] screens = Screens.GetScreens();
            return screens.Length == 0 ? null : screens[screens.Length - 1];
        }

        /// <summary>
        /// Waits until the top screen is a T and has finished coming on.
        /// </summary>
        public T WaitFor<T>(double seconds = 30) where T : GameScreen
        {
            Until(() => Top() is T && Top().ScreenState == ScreenState.Active, seconds);
            return (T)Do(Top);
        }

        /// <summary>
        /// Sets a control of a virtual pad (1 to 4) as VirtualPad's script would.
        /// </summary>
        public void Pad(int pad, string control, double value)
        {
            Do(() => StartupHook.Set(pads[pad - 1], control, value));
            Frames(3);
        }

        /// <summary>
        /// Presses and releases a pad button.
        /// </summary>
        public void Press(int pad, string control)
        {
            Pad(pad, control, 1);
            Pad(pad, control, 0);
        }

        /// <summary>
        /// Back to the main menu the way the game's own screens return to it.
        /// </summary>
        internal MainMenuScreen MainMenu()
        {
            Do(() => LoadingScreen.Load(Screens, false, null, new BackgroundScreen(), new MainMenuScreen()));
            return WaitFor<MainMenuScreen>();
        }

        public static T Field<T>(object target, string name)
        {
            Type type = target.GetType();
            FieldInfo field = null;
            while (field == null && type != null)
            {
                field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                type = type.BaseType;
            }
            return (T)field.GetValue(target);
        }

        public void Dispose()
        {
            if (Game != null && thread.IsAlive)
            {
                Do(() => Game.Exit());
                thread.Join(TimeSpan.FromSeconds(10));
            }
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
            // Closing the game, as accepting Exit does, must not throw.
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }
    }
}
