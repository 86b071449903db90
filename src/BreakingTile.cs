using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hook
{
    /// <summary>
    /// A block ('D') that starts to break when the player stands on it and is gone BreakTime
    /// later.
    /// </summary>
    class BreakingTile
    {
        const float BreakTime = 0.5f;

        Texture2D texture;
        float breakingTime;
        public int x, y;
        public bool isBreaking = false;
        public bool isVisible = true;

        public BreakingTile(int index, int x, int y, Level level)
        {
            this.x = x;
            this.y = y;
            texture = level.Content.Load<Texture2D>("Tiles/cube_" + index);
        }

        /// <summary>
        /// A player standing on the block has his feet on its top edge, so the test area reaches
        /// a few pixels above the block.
        /// </summary>
        public void checkBounds(Rectangle playerBounds)
        {
            if (isVisible && playerBounds.Intersects(new Rectangle(x * Tile.Width, y * Tile.Height - 4, Tile.Width, 4)))
                isBreaking = true;
        }

        public void Update(GameTime gameTime)
        {
            if (isBreaking && isVisible)
            {
                breakingTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (breakingTime >= BreakTime)
                    isVisible = false;
            }
        }

        /// <summary>
        /// Fades out while it breaks.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (isVisible)
                spriteBatch.Draw(texture, new Vector2(x, y) * Tile.Size, Color.White * (1 - breakingTime / BreakTime));
        }
    }
}
