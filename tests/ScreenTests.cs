/*
 * Drives the game's screens through a shared GameFixture and checks each screen change: main menu,
 * quit confirmation, level select, stage music and pause menu. Each test first puts its own screen
 * on the fixture with Show. It then sends keys with Press and advances frames with Tick before it
 * asserts on the screen stack or on screen fields read by name. The first test also starts the
 * built program as a separate process and sends real key strokes to its window with xdotool.
 */
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Hook.Tests
{
    /// <summary>
    /// The start, the menus, the level select and the pause menu.
    /// </summary>
    [Collection("game")]
    public class ScreenTests
    {
        /// <summary>
        /// xUnit supplies this fixture through the "game" collection, so every test in that
        /// collection shares the same game instance.
        /// </summary>
        GameFixture game;

        public ScreenTests(GameFixture game)
        {
            this.game = game;
        }

        static void Xdotool(string args)
        {
            Process.Start("xdotool", args).WaitForExit();
        }

        [Fact]
        public void TheProgramStartsOnTheMainMenuAndEscapeThenEnterQuits()
        {
            // At launch the fixture's first screen list holds exactly one screen, and it is a
            // MainMenuScreen.
            Assert.IsType<MainMenuScreen>(Assert.Single(game.FirstScreens));

            ProcessStartInfo start = new ProcessStartInfo("dotnet", "Hook.dll") { RedirectStandardError = true };
            using (Process hook = Process.Start(start))
            {
                // Gives the new process time to open its window before the test checks whether it
                // has exited.
                Thread.Sleep(4000);
                // Standard error is read only after the process has exited, because ReadToEnd on a
                // running process would wait for it to end.
                Assert.False(hook.HasExited, hook.HasExited ? hook.StandardError.ReadToEnd() : "");
                foreach (string key in new[] { "Escape", "Return" })
                {
                    // Before each key, waits for a window owned by this process and focuses it, so
                    // the key goes to the game.
                    Xdotool("search --sync --pid " + hook.Id + " windowfocus --sync");
                    Xdotool("keydown " + key + " sleep 0.2 keyup " + key + " sleep 1");
                }
                // Escape opens the quit prompt and Return confirms it, so the process should end
                // within 10 seconds with exit code 0.
                Assert.True(hook.WaitForExit(10000));
                Assert.Equal(0, hook.ExitCode);
            }
        }

        [Fact]
        public void ExitAsksToQuitAndCancelReturnsToTheMenu()
        {
            MainMenuScreen menu = game.Show(new MainMenuScreen());

            // Exit is the second entry; choosing it asks, like Escape does.
            GameFixture.Press(menu, Keys.Down);
            GameFixture.Press(menu, Keys.Enter);
            // The prompt is pushed on top, so it is the last screen in the list.
            MessageBoxScreen box = Assert.IsType<MessageBoxScreen>(game.Screens.GetScreens().Last());
            GameFixture.Press(box, Keys.Escape);
            // Lets the prompt finish closing before the stack is checked.
            game.Tick(30);

            Assert.Same(menu, Assert.Single(game.Screens.GetScreens()));
        }

        [Fact]
        public void PlayGameLoadsTheLevelSelect()
        {
            MainMenuScreen menu = game.Show(new MainMenuScreen());

            GameFixture.Press(menu, Keys.Enter);
            game.Tick(60);

            GameplayScreen gameplay = Assert.IsType<GameplayScreen>(Assert.Single(game.Screens.GetScreens()));
            Assert.True(GameFixture.Get<bool>(gameplay, "inMenus"));
        }

        [Fact]
        public void TheLevelSelectMovesByOneAndFiveAndTabSetsTheDifficulty()
        {
            GameplayScreen gameplay = game.Show(new GameplayScreen(), PlayerIndex.One);

            GameFixture.Press(gameplay, Keys.Left);
            GameFixture.Press(gameplay, Keys.D);
            GameFixture.Press(gameplay, Keys.S);
            GameFixture.Press(gameplay, Keys.Down);
            GameFixture.Press(gameplay, Keys.W);
            // The presses step the selection by one and by five, ending on level 6.
            Assert.Equal(6, GameFixture.Get<int>(gameplay, "selectedLevel"));

            // Medium to start with; Tab goes Hard, Easy, Medium, Hard.
            for (int i = 0; i < 8; i++)
                GameFixture.Press(gameplay, i % 2 == 0 ? Keys.Tab : Keys.None);
            // Keys.None after each Tab releases the key, so every Tab counts as a new press. Four
            // Tabs from Medium end on Hard, which gives the 4 lives asserted below.
            GameFixture.Press(gameplay, Keys.Enter);

            Assert.False(GameFixture.Get<bool>(gameplay, "inMenus"));
            Assert.Equal(6, GameFixture.Get<int>(gameplay, "levelIndex"));
            Assert.Equal(4, gameplay.lives);
        }

        [Fact]
        public void LoadingALevelPlaysItsStageSong()
        {
            GameplayScreen gameplay = game.Show(new GameplayScreen(), PlayerIndex.One);

            GameFixture.Press(gameplay, Keys.Down);
            // Releases Down so the second Down is a fresh press.
            GameFixture.Press(gameplay, Keys.None);
            GameFixture.Press(gameplay, Keys.Down);
            GameFixture.Press(gameplay, Keys.Enter);

            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            // Two Downs followed by Enter load the level whose song is Stage_3.
            Assert.Equal(GameFixture.Get<Song>(gameplay, "Stage_3").Name, MediaPlayer.Queue.ActiveSong.Name);
            Assert.NotEqual(GameFixture.Get<Song>(gameplay, "Stage_1").Name, MediaPlayer.Queue.ActiveSong.Name);
        }

        [Fact]
        public void PauseStopsPlayResumeGoesOnAndQuitReturnsToTheMainMenu()
        {
            GameplayScreen gameplay = game.Show(new GameplayScreen(), PlayerIndex.One);
            GameFixture.Press(gameplay, Keys.Enter);
            Level level = GameFixture.Get<Level>(gameplay, "level");

            GameFixture.Press(gameplay, Keys.Escape);
            PauseMenuScreen pause = Assert.IsType<PauseMenuScreen>(game.Screens.GetScreens().Last());
            Vector2 where = level.Player.Position;
            game.Tick(30);
            // While paused, 30 frames leave the player's position unchanged.
            Assert.Equal(where, level.Player.Position);

            // Resume Game.
            GameFixture.Press(pause, Keys.Enter);
            game.Tick(40);
            Assert.Same(gameplay, Assert.Single(game.Screens.GetScreens()));

            // Quit Game, confirmed.
            GameFixture.Press(gameplay, Keys.Escape);
            pause = Assert.IsType<PauseMenuScreen>(game.Screens.GetScreens().Last());
            GameFixture.Press(pause, Keys.Down);
            GameFixture.Press(pause, Keys.Enter);
            // Enter on the topmost screen confirms the quit prompt.
            GameFixture.Press(game.Screens.GetScreens().Last(), Keys.Enter);
            game.Tick(80);
            Assert.IsType<MainMenuScreen>(Assert.Single(game.Screens.GetScreens()));
        }
    }
}
