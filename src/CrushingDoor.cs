/*
 * Drops a door on a chain from its spawn tile, holds it at the bottom, winds it back up and
 * repeats. Update moves the drop offset and the hit rectangle, and Draw renders the chain and door
 * at that same offset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Hook
{
    class CrushingDoor
    {

        Texture2D Door;
        Texture2D chain;
        /// <summary>
        /// One-tile hit area that moves down with the door so collisions follow it.
        /// </summary>
        public Rectangle Deadlybounds;

        Vector2 StartPosition;
        /// <summary>
        /// How far the door hangs below StartPosition, in pixels.
        /// </summary>
        float BallPosition;
        bool isGoingUp;
        float maxFall = 148;

        int WaitTime = 0;
        bool isWaiting = false;

        

        public CrushingDoor(Level level, int x, int y)
        {
            StartPosition = new Vector2(x, y) * Tile.Size;
            Deadlybounds = new Rectangle((int)StartPosition.X, (int)StartPosition.Y, Tile.Width, Tile.Height);
            BallPosition = 0;
            chain = level.Content.Load<Texture2D>("chain");
            Door = level.Content.Load<Texture2D>("Tiles/deadlyrotate_1");
        }

        public void Update(GameTime gameTime)
        {
            // Falling in steps of 15 gives 0, 15 ... 150, so the door overshoots maxFall to 150,
            // then holds for 1000 ms of game time before it rises.
            if (BallPosition >= maxFall)
            {
                WaitTime += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (WaitTime >= 1000)
                {
                    isGoingUp = true;
                    isWaiting = false;
                }
                else
                {
                    isWaiting = true;
                }                
            }
            else if (BallPosition <= 0)
            {
                WaitTime = 0;                
                isGoingUp = false;
            }
            if(isGoingUp)
            {
                // Rising 2.5 per update from 150 takes 60 updates to reach 0, where the branch
                // above resets the timer and starts the next fall.
                BallPosition -= 2.5f;
            }
            else if(!isGoingUp && !isWaiting)
            {
                BallPosition += 15f;
            }
            Deadlybounds = new Rectangle((int)StartPosition.X, (int)StartPosition.Y + (int)BallPosition, Tile.Width, Tile.Height);
        }
      
        public void Draw(SpriteBatch spritebatch, GameTime gameTime)
        {
            // The 90-degree turn makes the chain's source strip, BallPosition + 15 pixels long,
            // hang downward to reach the door.
            spritebatch.Draw(chain, StartPosition + new Vector2(48, 0), new Rectangle(0, 0, (int)BallPosition + 15, 20), Color.White, MathHelper.ToRadians(90), Vector2.Zero, 1, SpriteEffects.None, 0);
            spritebatch.Draw(Door, new Rectangle((int)StartPosition.X, (int)StartPosition.Y + (int)BallPosition, Door.Width, Door.Height), Color.White);

        }
    }
}
