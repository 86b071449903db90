/*
 * Builds small levels from map text with GameFixture.Level and runs them frame by frame with
 * GameFixture.Run. Run stops early once the player dies or reaches the exit, so later asserts see
 * the state at that moment. Each text line is a row with one character per tile: '1' places the
 * player, 'X' the exit and 'S' solid ground, and other characters add gems, enemies, platforms,
 * doors, rockets and more. Private lists and fields are read through GameFixture.Get. The last
 * test loads all twenty level files and checks that each one can be finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Hook.Tests
{
    /// <summary>
    /// Play in a level and its map elements, on small maps of the tests' own and on the level files.
    /// </summary>
    [Collection("game")]
    public class LevelTests
    {
        GameFixture game;

        public LevelTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Four rows of ten: the player at column 1, row 2, above a solid bottom row, with the exit
        /// at column 9.
        /// </summary>
        const string Flat =
            "..........\n" +
            "..........\n" +
            ".1.......X\n" +
            "SSSSSSSSSS\n";

        [Fact]
        public void ThePlayerRunsJumpsOnceMoreInTheAirAndTheCameraFollows()
        {
            Level level = game.Level(Flat);
            // Ten idle frames let the player settle on the ground before positions are taken.
            game.Run(level, 10);
            Vector2 start = level.Player.Position;

            game.Run(level, 20, Keys.D);
            Assert.True(level.Player.Position.X > start.X + 50);
            Assert.True(level.Player.IsOnGround);

            // Jump to the top, let go, and jump again in the air.
            game.Run(level, 25, Keys.Space);
            float top = level.Player.Position.Y;
            game.Run(level, 3);
            // W and Up both act as jump keys here, like Space.
            game.Run(level, 15, Keys.W);
            Assert.True(level.Player.Position.Y < top - 40);

            // No third jump.
            float second = level.Player.Position.Y;
            game.Run(level, 10);
            // Up after a pause gives no lift: Y ends lower than where the second jump left it.
            game.Run(level, 15, Keys.Up);
            Assert.True(level.Player.Position.Y > second);

            // The camera's private position tracks the player's position exactly.
            Assert.Equal(level.Player.Position, GameFixture.Get<Camera2d>(level, "camera").Pos);

            // WingMan gives the third jump, also with another event listed after it.
            Level wingMan = game.Level(Flat);
            wingMan.Events.Add(new Event(100, 6));
            wingMan.Events.Add(new Event(100, 0));
            game.Run(wingMan, 10);
            game.Run(wingMan, 25, Keys.Space);
            game.Run(wingMan, 3);
            game.Run(wingMan, 15, Keys.W);
            // The same sequence as above, but here Y ends above where the second jump left it.
            second = wingMan.Player.Position.Y;
            game.Run(wingMan, 10);
            game.Run(wingMan, 15, Keys.Up);
            Assert.True(wingMan.Player.Position.Y < second);
        }

        [Fact]
        public void ANewLifeIsTimedFromItsOwnStart()
        {
            Level level = game.Level(Flat);
            game.Run(level, 10);
            // One Update runs on the dead player before StartNewLife. start is taken right after,
            // so CompletionTime must count from the new life rather than the level's first frame.
            level.Player.OnKilled((Enemy)null);
            level.Update(game.Frame(), new KeyboardState(), new GamePadState());

            level.StartNewLife();
            TimeSpan start = game.Now;
            game.Run(level, 300, Keys.Right);
            Assert.True(level.ReachedExit);
            level.Update(game.Frame(), new KeyboardState(), new GamePadState());
            // CompletionTime is in milliseconds, read after one more Update, and must match the
            // elapsed time within 20 ms, just over one 16.67 ms frame.
            Assert.Equal((game.Now - start).TotalMilliseconds, level.CompletionTime, 20.0);
        }

        [Fact]
        public void SprintIsFasterWhileTheTurboLastsAndItRefills()
        {
            // Thirty columns give room to run, with the exit at the far end.
            const string wide =
                "..............................\n" +
                ".1...........................X\n" +
                "SSSSSSSSSSSSSSSSSSSSSSSSSSSSSS\n";
            Level walk = game.Level(wide);
            Level sprint = game.Level(wide);
            game.Run(walk, 30, Keys.Right);
            game.Run(sprint, 30, Keys.Right, Keys.LeftShift);
            Assert.True(sprint.Player.Position.X > walk.Player.Position.X + 50);
            // Half a second of sprinting takes Stamina below 600.
            Assert.True(sprint.Player.Stamina < 600);

            // Empty: no more boost, then a wait of two seconds before it refills.
            game.Run(sprint, 60, Keys.LeftShift);
            Assert.Equal(0, sprint.Player.Stamina);
            // One second without Shift leaves Stamina at 0; two more seconds, three in all, take
            // it above 500.
            game.Run(sprint, 60);
            Assert.Equal(0, sprint.Player.Stamina);
            game.Run(sprint, 120);
            Assert.True(sprint.Player.Stamina > 500);
        }

        [Fact]
        public void TheMapCharactersGiveTheirCollisions()
        {
            Level level = game.Level(
                "1..........X.....\n" +
                "-~:[]WS#KIDLF^B.R\n");
            string kinds = "PPPIIIIIDIIIIPPPP";
            for (int x = 0; x < kinds.Length; x++)
                Assert.Equal(kinds[x], level.GetCollision(x, 1).ToString()[0]);

            // Three bad maps: one with the unknown 'Z', one with no exit 'X', and one with a short
            // second row. The first two throw NotSupportedException and the last a plain
            // Exception, which Assert.Throws requires as the exact type.
            Assert.Throws<NotSupportedException>(() => game.Level("1.X\nSZS\n"));
            Assert.Throws<NotSupportedException>(() => game.Level("1..\nSSS\n"));
            Assert.Throws<Exception>(() => game.Level("1.X\nSS\n"));
        }

        [Fact]
        public void GemsAddToTheScoreAndAPowerUpKillsEnemiesByTouch()
        {
            // Running right picks up the gem 'G' and the power-up 'P' before meeting the enemy
            // 'A'. Powered up, the player runs on to the exit with 130 points; the second map,
            // with no power-up, ends with the enemy killing the player.
            Level level = game.Level(
                "...............\n" +
                ".1.G.P......A.X\n" +
                "SSSSSSSSSSSSSSS\n");
            game.Run(level, 300, Keys.Right);
            Assert.True(level.ReachedExit);
            Assert.Equal(130, level.Score);

            Level unarmed = game.Level(
                "..........\n" +
                ".1....A..X\n" +
                "SSSSSSSSSS\n");
            game.Run(unarmed, 300, Keys.Right);
            Assert.False(unarmed.Player.IsAlive);
        }

        [Fact]
        public void ThePowerUpWearsOffAfterSixSeconds()
        {
            Level level = game.Level(
                "...........\n" +
                ".1P........\n" +
                "SSSSSSSSSSX\n");
            // The power-up is taken within the first 20 frames. At 360 frames in all, six seconds,
            // it is still on; by 390, 6.5 s, it is gone.
            game.Run(level, 20, Keys.Right);
            Assert.True(level.Player.IsPoweredUp);
            game.Run(level, 340);
            Assert.True(level.Player.IsPoweredUp);
            game.Run(level, 30);
            Assert.False(level.Player.IsPoweredUp);
        }

        [Fact]
        public void EnemiesPatrolAndTurnAtTheEdge()
        {
            // The enemy at column 6 stands on ground that ends at column 4, with a gap under
            // columns 1 to 3.
            Level level = game.Level(
                "..........\n" +
                "1.........\n" +
                "S.....A..X\n" +
                "S...SSSSSS\n");
            List<Enemy> enemies = GameFixture.Get<List<Enemy>>(level, "enemies");
            float start = enemies[0].Position.X;
            // In one second it walks more than 30 px left; four seconds later it has turned back
            // past that point.
            game.Run(level, 60);
            Assert.True(enemies[0].Position.X < start - 30);
            game.Run(level, 240);
            Assert.True(enemies[0].Position.X > start - 30);
        }

        [Theory]
        [InlineData(".........\n.1..K...X\nSSSS.SSSS\nSSSSSSSSS\n", 0)]
        [InlineData("IIIIIIIII\n.........\n.1......X\nSSSSSSSSS\n", 30)]
        [InlineData(".........\n.1.....X.\nSSSS..SSS\n", 0)]
        public void SpikesAndFallingOffTheMapKill(string map, int jump)
        {
            // jump gives the frames of Space before running right: 0 for the first and third maps,
            // and 30 for the second, whose top row of 'I' lies above the player. The first map
            // puts spikes 'K' in the path and the third a two-tile gap before the exit. Each case
            // must end dead and short of the exit.
            Level level = game.Level(map);
            game.Run(level, jump, Keys.Space);
            game.Run(level, 300, Keys.Right);
            Assert.False(level.Player.IsAlive);
            Assert.False(level.ReachedExit);
        }

        [Fact]
        public void AMovingPlatformCarriesThePlayerAndTurnsAtWalls()
        {
            Level level = game.Level(
                "S.1......SX\n" +
                "S.M......SS\n" +
                "SSSSSSSSSSS\n");
            // The platform 'M' starts under the player, between walls 'S' at columns 0 and 9.
            MovableTile platform = level.movableTiles[0];
            game.Run(level, 30);
            Assert.True(platform.PlayerIsOn);
            // offset is the player's distance from the platform's centre. It must stay within 2
            // px, so the player rides along rather than being left behind.
            float offset = level.Player.Position.X - platform.BoundingRectangle.Center.X;
            game.Run(level, 150);
            Assert.True(level.Player.IsAlive);
            Assert.True(platform.PlayerIsOn);
            Assert.Equal(offset, level.Player.Position.X - platform.BoundingRectangle.Center.X, 2.0);
            // 9 * 64 = 576 px is the left edge of the wall at column 9, which the platform must
            // not enter.
            Assert.True(platform.BoundingRectangle.Right <= 9 * Tile.Width);

            // It turns back at the wall and carries the player back with it.
            game.Run(level, 120);
            // A negative X velocity means the platform now moves left.
            Assert.True(platform.Velocity.X < 0);
            Assert.Equal(offset, level.Player.Position.X - platform.BoundingRectangle.Center.X, 2.0);
        }

        [Fact]
        public void ARotatingBlockCarriesThePlayerAndADeadlyOneKills()
        {
            Level level = game.Level(
                "...........\n" +
                ".....T.....\n" +
                "...........\n" +
                "...........\n" +
                "...........\n" +
                "1.........X\n" +
                "SSSSSSSSSSS\n");
            game.Run(level, 1);
            RotatingBlock block = level.rotateTiles[0];
            // The player is put on the block's top edge, 12 px right of its centre, and the
            // animation's position is set along with the player's.
            Vector2 on = new Vector2(block.Bounds.Center.X + 12, block.Bounds.Top);
            level.Player.Position = on;
            level.Player.currentAnimation.Position = on;
            game.Run(level, 1);
            Assert.True(block.PlayerIsOn);
            // Being carried means the player's X has moved by the block's playerVelocity.X in one
            // frame, within 2 px.
            Assert.Equal(on.X + block.playerVelocity.X, level.Player.Position.X, 2.0);

            Level deadly = game.Level(
                "...........\n" +
                ".....U.....\n" +
                "...........\n" +
                "1.........X\n" +
                "SSSSSSSSSSS\n");
            game.Run(deadly, 1);
            // The deadly 'U' block: the player is put at its bottom edge and must be dead within
            // two frames.
            deadly.Player.Position = new Vector2(deadly.rotateTiles[0].Bounds.Center.X + 12, deadly.rotateTiles[0].Bounds.Bottom);
            game.Run(deadly, 2);
            Assert.False(deadly.Player.IsAlive);
        }

        [Fact]
        public void ACrushingDoorKillsAPlayerBeneathIt()
        {
            Level level = game.Level(
                "..V....\n" +
                ".......\n" +
                ".......\n" +
                "1.....X\n" +
                "SSSSSSS\n");
            // Fifteen frames of Right bring the player beneath the 'V' in column 2; two seconds
            // standing there kill.
            game.Run(level, 15, Keys.Right);
            game.Run(level, 120);
            Assert.False(level.Player.IsAlive);
        }

        [Fact]
        public void ARocketFliesAtAJumpingPlayerOnItsLeftAndBlowsUpOnHim()
        {
            Level level = game.Level(
                ".........\n" +
                ".1...R..X\n" +
                "SSSSSSSSS\n");
            // The rocket 'R' at column 5 stays unfired for a second while the player stands still
            // on its left. A 10-frame jump fires it, and within a second it has hit the player and
            // gone inactive.
            game.Run(level, 60);
            Assert.False(level.Rockets[0].isFired);

            game.Run(level, 10, Keys.Space);
            Assert.True(level.Rockets[0].isFired);
            game.Run(level, 60);
            Assert.False(level.Player.IsAlive);
            Assert.False(level.Rockets[0].isActive);
        }

        [Fact]
        public void ARocketBlowsUpOnARockAndClearsIt()
        {
            Level level = game.Level(
                "..........\n" +
                ".1..F.R..X\n" +
                "SSSSSSSSSS\n");
            // The rock 'F' at column 4 blocks until the rocket, fired by the jump, blows up on it.
            // Then the cell is passable, the player is unhurt, and running right reaches the exit.
            Assert.Equal(TileCollision.Impassable, level.GetCollision(4, 1));
            game.Run(level, 10, Keys.Space);
            game.Run(level, 60);
            Assert.Equal(TileCollision.Passable, level.GetCollision(4, 1));
            Assert.True(level.Player.IsAlive);
            game.Run(level, 120, Keys.Right);
            Assert.True(level.ReachedExit);
        }

        [Fact]
        public void AButtonOpensTheDoorsAndTheyCloseThreeSecondsAfterTheLastStep()
        {
            Level level = game.Level(
                ".....L.........\n" +
                ".1.B.L........X\n" +
                "SSSSSSSSSSSSSSS\n");
            // The door 'L' fills column 5 in rows 0 and 1; stepping on the button 'B' at column 3
            // opens both cells.
            Assert.Equal(TileCollision.Impassable, level.GetCollision(5, 1));
            game.Run(level, 20, Keys.Right);
            Assert.Equal(TileCollision.Passable, level.GetCollision(5, 1));
            Assert.Equal(TileCollision.Passable, level.GetCollision(5, 0));

            game.Run(level, 30, Keys.Right);
            // Past column 7 (448 px) the player is off the button. The door is still open 2.5 s
            // later and shut by 3.5 s.
            Assert.True(level.Player.Position.X > 7 * Tile.Width);
            game.Run(level, 150);
            Assert.Equal(TileCollision.Passable, level.GetCollision(5, 1));
            game.Run(level, 60);
            Assert.Equal(TileCollision.Impassable, level.GetCollision(5, 1));

            // With a second button further on, the first one still opens the door.
            Level two = game.Level(
                ".1.B.L..B.X\n" +
                "SSSSSSSSSSS\n");
            game.Run(two, 20, Keys.Right);
            Assert.Equal(TileCollision.Passable, two.GetCollision(5, 0));
        }

        [Fact]
        public void ABreakingTileGivesWayUnderThePlayer()
        {
            Level level = game.Level(
                ".....\n" +
                ".1..X\n" +
                "DDSSS\n");
            // The player stands on the breaking tile 'D' at column 1. After 20 frames it is
            // breaking but still solid, and 20 frames later it is passable. With nothing below the
            // bottom row, the player falls and dies.
            game.Run(level, 20);
            Assert.True(level.BreakingTiles[0].isBreaking);
            Assert.Equal(TileCollision.Impassable, level.GetCollision(1, 2));
            game.Run(level, 20);
            Assert.Equal(TileCollision.Passable, level.GetCollision(1, 2));
            game.Run(level, 60);
            Assert.False(level.Player.IsAlive);
        }

        [Fact]
        public void EveryLevelFileLoadsAndCanBeFinished()
        {
            for (int i = 0; i < 20; i++)
            {
                // Files cp1_00 to cp1_19; the "00" format pads the index to two digits.
                string map = File.ReadAllText(string.Format("Content/Levels/cp1_{0:00}.txt", i));

                // The gameplay screen draws a new level before its first Update.
                Level level = game.Level(map, i);
                level.Draw(game.Frame(), game.Screens.SpriteBatch, 1);
                // Each level must be finished either by running right alone or, on a fresh copy,
                // with jumps. The message names the level by its 1-based number.
                Assert.True(Finish(level, false) || Finish(game.Level(map, i), true), "level " + (i + 1));
            }

            // The first level by holding Right alone, inside its 10 s gold time.
            Level first = game.Level(File.ReadAllText("Content/Levels/cp1_00.txt"));
            game.Run(first, 600, Keys.Right);
            Assert.True(first.ReachedExit);
        }

        /// <summary>
        /// Runs right, jumping at walls and gaps when told to, for a minute at the most.
        /// </summary>
        bool Finish(Level level, bool jump)
        {
            // hold counts down the frames of a jump in progress.
            int hold = 0;
            for (int f = 0; f < 3600 && level.Player.IsAlive && !level.ReachedExit; f++)
            {
                // x is the column just ahead and y the row of the player's Position. Subtracting 1
                // puts a Y that lies on a row boundary, such as 168 = 3 * 56, in the row above, 2.
                int x = (int)(level.Player.Position.X / Tile.Width) + 1;
                int y = (int)((level.Player.Position.Y - 1) / Tile.Height);
                // Blocked means a wall ahead in that row or the one above, or, after the first 10
                // frames, no horizontal speed at all. A gap means the cell below the next column
                // is passable or deadly.
                bool blocked = level.GetCollision(x, y) == TileCollision.Impassable || level.GetCollision(x, y - 1) == TileCollision.Impassable ||
                               f > 10 && level.Player.Velocity.X == 0;
                bool gap = level.GetCollision(x, y + 1) == TileCollision.Passable || level.GetCollision(x, y + 1) == TileCollision.Deadly;
                // A new jump sets hold to 20 only when none is running. Space is held while hold
                // is above 2, values 20 down to 3, for 18 frames. It is then released for 2 frames
                // before the next jump can start.
                if (jump && hold == 0 && (blocked || gap))
                    hold = 20;
                bool space = hold > 2;
                if (hold > 0)
                    hold--;
                // One frame at a time, so the checks above see every position; the 3600-frame
                // limit is one minute.
                game.Run(level, 1, space ? new[] { Keys.Right, Keys.Space } : new[] { Keys.Right });
            }
            return level.ReachedExit;
        }
    }
}
