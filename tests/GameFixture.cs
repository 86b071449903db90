using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Hook.Tests
{
    /// <summary>
    /// One game for all the tests: its window and graphics device load the content.
    /// </summary>
    public class GameFixture : IDisposable
    {
        internal HookGame Game = new HookGame();
        internal ScreenManager Screens;
        internal TimeSpan Now = TimeSpan.FromSeconds(100);

        /// <summary>
        /// The screens the game started with, before any test changed them.
        /// </summary>
        internal GameScreen[] FirstScreens;

        public GameFixture()
        {
            Game.RunOneFrame();
            Screens = Game.Components.OfType<ScreenManager>().Single();
            FirstScreens = Screens.GetScreens();
        }

        /// <summary>
        /// The next 60 fps frame's time; TotalGameTime runs on across the tests.
        /// </summary>
        internal GameTime Frame()
        {
            Now += TimeSpan.FromTicks(166667);
            return new GameTime(Now, TimeSpan.FromTicks(166667));
        }

        /// <summary>
        /// A level from map text, built as GameplayScreen builds one.
        /// </summary>
        internal Level Level(string map, int levelIndex = 0)
        {
            using (Stream stream = new MemoryStream(Encoding.ASCII.GetBytes(map)))
                return new Level(Game.Services, stream, levelIndex);
        }

        /// <summary>
        /// Runs the level for a number of frames with the given keys held, until it stops when
        /// the player dies or reaches the exit.
        /// </summary>
        internal void Run(Level level, int frames, params Keys[] keys)
        {
            for (int i = 0; i < frames && level.Player.IsAlive && !level.ReachedExit; i++)
                level.Update(Frame(), new KeyboardState(keys), new GamePadState());
        }

        /// <summary>
        /// Input with the given keys down this frame, and the given keys down the frame before.
        /// </summary>
        internal static InputState Input(Keys[] now, Keys[] before = null)
        {
            InputState input = new InputState();
            for (int i = 0; i < InputState.MaxInputs; i++)
            {
                input.CurrentKeyboardStates[i] = new KeyboardState(now);
                input.LastKeyboardStates[i] = new KeyboardState(before ?? new Keys[0]);
            }
            return input;
        }

        /// <summary>
        /// A new press of the keys, handed to the screen as the screen manager does.
        /// </summary>
        internal static void Press(GameScreen screen, params Keys[] keys)
        {
            screen.HandleInput(Input(keys));
        }

        /// <summary>
        /// Holds the keys for a number of frames on a screen that has the focus.
        /// </summary>
        internal void Hold(GameScreen screen, int frames, params Keys[] keys)
        {
            for (int i = 0; i < frames; i++)
            {
                screen.HandleInput(Input(keys, i == 0 ? null : keys));
                screen.Update(Frame(), false, false);
            }
        }

        /// <summary>
        /// Runs the screen manager as the game loop does, for a number of frames.
        /// </summary>
        internal void Tick(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                GameTime time = Frame();
                Screens.Update(time);
                Screens.Draw(time);
            }
        }

        /// <summary>
        /// Empties the screen stack and shows this screen alone.
        /// </summary>
        internal T Show<T>(T screen, PlayerIndex? player = null) where T : GameScreen
        {
            foreach (GameScreen old in Screens.GetScreens())
                Screens.RemoveScreen(old);
            Screens.AddScreen(screen, player);
            return screen;
        }

        internal static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
