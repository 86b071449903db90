/*
 * Plays the gameplay screen through whole rounds on the shared fixture. Start shows a new
 * GameplayScreen, steps its level select and enters a level. Then game.Hold feeds keys and Updates
 * frame by frame, while GameFixture.Get reads the screen's private fields. The tally values are
 * asserted only after frames of Draw alone. The last two tests build levels from map text and run
 * them with no screen.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Hook.Tests
{
    /// <summary>
    /// Winning, dying, game over and the end of the game on the gameplay screen; the random
    /// events and the nuke; firing stars.
    /// </summary>
    [Collection("game")]
    public class GameplayTests
    {
        GameFixture game;

        public GameplayTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Picks a level on the level select, Tab pressed a number of times, and plays it.
        /// </summary>
        GameplayScreen Start(int levelIndex, int tabs = 0)
        {
            // Show clears any screens that earlier tests left. The select is stepped five levels
            // to a row: index 19 takes 19 / 5 = 3 Downs and 19 % 5 = 4 Rights, then any Tabs.
            GameplayScreen gameplay = game.Show(new GameplayScreen(), PlayerIndex.One);
            IEnumerable<Keys> keys = Enumerable.Repeat(Keys.Down, levelIndex / 5)
                .Concat(Enumerable.Repeat(Keys.Right, levelIndex % 5))
                .Concat(Enumerable.Repeat(Keys.Tab, tabs));
            foreach (Keys key in keys)
            {
                // A press of no key follows each key; Enter then starts the chosen level.
                GameFixture.Press(gameplay, key);
                GameFixture.Press(gameplay, Keys.None);
            }
            GameFixture.Press(gameplay, Keys.Enter);
            return gameplay;
        }

        static Level LevelOf(GameplayScreen gameplay)
        {
            return GameFixture.Get<Level>(gameplay, "level");
        }

        void Draw(GameplayScreen gameplay, int frames)
        {
            for (int i = 0; i < frames; i++)
                gameplay.Draw(game.Frame());
        }

        [Fact]
        public void AtTheExitTheTallyCountsUpAndDownAddsItAndLoadsTheNextLevel()
        {
            GameplayScreen gameplay = Start(0);
            // 300 frames of Right, five seconds, reach the exit of level 0.
            game.Hold(gameplay, 300, Keys.Right);
            Level level = LevelOf(gameplay);
            Assert.True(level.ReachedExit);

            Draw(gameplay, 200);
            // After 200 drawn frames the tally is full: addingScore equals the time bonus, and
            // addingCoins equals the level's 30.
            MedalTimes medals = GameFixture.Get<MedalTimes>(gameplay, "medals");
            Assert.Equal("Gold", medals.prize);
            Assert.True(medals.scoreForTime > 0);
            Assert.Equal(medals.scoreForTime, GameFixture.Get<int>(gameplay, "addingScore"));
            Assert.Equal(30, GameFixture.Get<int>(gameplay, "addingCoins"));

            // The new total is the level score plus the time bonus for its CompletionTime. Three
            // frames of S then load level index 1, which is not yet at its exit.
            int expected = level.Score + medals.getScoreforTime(level.CompletionTime);
            game.Hold(gameplay, 3, Keys.S);
            Assert.Equal(1, GameFixture.Get<int>(gameplay, "levelIndex"));
            Assert.Equal(expected, GameFixture.Get<int>(gameplay, "score"));
            Assert.False(LevelOf(gameplay).ReachedExit);
        }

        [Fact]
        public void AfterDyingDownSpendsALifeAndRestartsTheLevelWithoutItsCoins()
        {
            GameplayScreen gameplay = Start(0);
            game.Hold(gameplay, 40, Keys.Right);
            Level level = LevelOf(gameplay);
            Assert.Equal(30, level.Score);

            // Down held from before the death is no new press.
            game.Hold(gameplay, 1, Keys.Down);
            // The cast picks the OnKilled overload that takes an Enemy; passing null kills the
            // player at once.
            level.Player.OnKilled((Enemy)null);
            game.Hold(gameplay, 5, Keys.Down);
            Assert.Equal(9, gameplay.lives);
            Assert.Same(level, LevelOf(gameplay));

            // A frame with no keys makes the next Down a new press. It spends a life, 9 to 8, and
            // rebuilds level 0 with both its score and the screen's score back at 0.
            game.Hold(gameplay, 1);
            game.Hold(gameplay, 3, Keys.Down);

            Assert.Equal(8, gameplay.lives);
            Assert.Equal(0, GameFixture.Get<int>(gameplay, "levelIndex"));
            Assert.NotSame(level, LevelOf(gameplay));
            Assert.True(LevelOf(gameplay).Player.IsAlive);
            Assert.Equal(0, LevelOf(gameplay).Score);
            Assert.Equal(0, GameFixture.Get<int>(gameplay, "score"));
        }

        [Fact]
        public void WithNoLivesLeftTheTallyShowsAndCtrlDownStartsAgainWithFullLives()
        {
            // One Tab on the select gives 4 lives instead of 9.
            GameplayScreen gameplay = Start(0, 1);
            Assert.Equal(4, gameplay.lives);

            // Each round is a kill, a frame with no keys, then Down: four deaths use up the four
            // lives and the fifth ends the game.
            for (int i = 0; i < 5; i++)
            {
                LevelOf(gameplay).Player.OnKilled((Enemy)null);
                game.Hold(gameplay, 1);
                game.Hold(gameplay, 1, Keys.Down);
            }
            Assert.True(GameFixture.Get<bool>(gameplay, "GameisOver"));

            // The tally shows the one-Tab mode as Hard, with a multiplier of 2.
            Draw(gameplay, 300);
            Assert.Equal("Hard", GameFixture.Get<string>(gameplay, "Dmode"));
            Assert.Equal(2f, GameFixture.Get<float>(gameplay, "mult"));

            // Down alone stays on the tally.
            game.Hold(gameplay, 1);
            game.Hold(gameplay, 1, Keys.Down);
            Assert.True(GameFixture.Get<bool>(gameplay, "GameisOver"));

            // Ctrl with Down leaves the tally and starts level 0 with the mode's full 4 lives.
            game.Hold(gameplay, 1);
            game.Hold(gameplay, 1, Keys.LeftControl, Keys.Down);
            Assert.False(GameFixture.Get<bool>(gameplay, "GameisOver"));
            Assert.Equal(0, GameFixture.Get<int>(gameplay, "levelIndex"));
            Assert.Equal(4, gameplay.lives);
            Assert.True(LevelOf(gameplay).Player.IsAlive);
        }

        [Fact]
        public void FinishingTheLastLevelShowsTheEndTallyAndCtrlDownStartsAgain()
        {
            // Index 19 is the last level; 600 frames of Right, ten seconds, reach its exit.
            GameplayScreen gameplay = Start(19);
            Assert.Equal(19, GameFixture.Get<int>(gameplay, "levelIndex"));
            game.Hold(gameplay, 600, Keys.Right);
            Assert.True(LevelOf(gameplay).ReachedExit);

            // Down there ends the game rather than loading a level. The tally adds one level, and
            // with no Tab the mode is Medium.
            game.Hold(gameplay, 3, Keys.Down);
            Assert.True(GameFixture.Get<bool>(gameplay, "isFinished"));
            Draw(gameplay, 300);
            Assert.Equal(1, GameFixture.Get<int>(gameplay, "addingLevels"));
            Assert.Equal("Medium", GameFixture.Get<string>(gameplay, "Dmode"));

            // Down alone stays on the tally; the first Ctrl+Down starts again from level 1.
            game.Hold(gameplay, 1);
            game.Hold(gameplay, 1, Keys.Down);
            Assert.True(GameFixture.Get<bool>(gameplay, "isFinished"));
            Assert.Equal(9, gameplay.lives);
            game.Hold(gameplay, 1);
            game.Hold(gameplay, 1, Keys.LeftControl, Keys.Down);
            Assert.False(GameFixture.Get<bool>(gameplay, "isFinished"));
            Assert.Equal(0, GameFixture.Get<int>(gameplay, "levelIndex"));
            Assert.Equal(9, gameplay.lives);
            Assert.Equal(0, GameFixture.Get<int>(gameplay, "score"));
        }

        [Fact]
        public void HoldingHShowsTheHelp()
        {
            GameplayScreen gameplay = Start(0);
            // needhelp is true while H is held and false after one frame without it.
            game.Hold(gameplay, 2, Keys.H);
            Assert.True(GameFixture.Get<bool>(gameplay, "needhelp"));
            game.Hold(gameplay, 1);
            Assert.False(GameFixture.Get<bool>(gameplay, "needhelp"));
        }

        [Fact]
        public void EveryElevenSecondsAFreeEventStartsAndTheNukeFallsAndKills()
        {
            Level level = game.Level(
                "..........\n" +
                "..........\n" +
                "....1....X\n" +
                "SSSSSSSSSS\n");
            // Every index listed here except 5.
            foreach (int index in new[] { 0, 1, 2, 3, 4, 6, 7, 8 })
                level.Events.Add(new Event(100, index));

            // At 16.67 ms a frame, 650 frames are about 10.8 s and add nothing. 20 more, about
            // 11.2 s, append index 5, the one left out.
            game.Run(level, 650);
            Assert.Equal(8, level.Events.Count);
            game.Run(level, 20);
            Assert.Equal(5, level.Events.Last().Index);

            // One frame later the nuke is on and falling; within 300 more frames it has landed and
            // killed the player.
            game.Run(level, 1);
            Assert.True(level.nuke.isOn);
            Assert.True(level.nuke.isFalling);
            game.Run(level, 300);
            Assert.False(level.nuke.isFalling);
            Assert.False(level.Player.IsAlive);
        }

        [Fact]
        public void FHoldsFireOneStarEveryHalfSecond()
        {
            Level level = game.Level(
                "..........\n" +
                ".1.......X\n" +
                "SSSSSSSSSS\n");
            List<Projectile> stars = GameFixture.Get<List<Projectile>>(level.Player, "projectiles");

            game.Run(level, 1, Keys.F);
            Projectile first = Assert.Single(stars);
            // After 20 more frames, about 0.33 s, the one star is still the same and is over 300
            // px ahead of the player.
            game.Run(level, 20, Keys.F);
            Assert.Same(first, Assert.Single(stars));
            Assert.True(first.Position.X > level.Player.Position.X + 300);

            // At 35 frames, about 0.58 s, a new star has replaced the first.
            game.Run(level, 15, Keys.F);
            Assert.NotSame(first, Assert.Single(stars));
        }
    }
}
