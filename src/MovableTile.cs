using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hook
{
    /// <summary>
    /// A platform ('M', 'N') that travels sideways along its row and turns back at a cell that is
    /// not passable, or at the edge of the map.
    /// </summary>
    class MovableTile
    {
        Level level;
        Texture2D texture;
        Vector2 position;
        float speed;
        int direction = 1;

        public TileCollision Collision;
        public bool PlayerIsOn;
        public bool AtFront = false;

        /// <summary>
        /// How far the platform moved in its last Update.
        /// </summary>
        public Vector2 Velocity;

        public Rectangle BoundingRectangle
        {
            get { return new Rectangle((int)position.X - Tile.Width / 2, (int)position.Y - Tile.Height / 2, Tile.Width, Tile.Height); }
        }

        /// <summary>
        /// position is the centre of the platform; speed is in pixels per second.
        /// </summary>
        public MovableTile(Level level, Vector2 position, TileCollision collision, int speed)
        {
            this.level = level;
            this.position = position;
            this.Collision = collision;
            this.speed = speed;
            texture = level.Content.Load<Texture2D>("Tiles/Platform");
        }

        public void Update(GameTime gameTime)
        {
            Vector2 previous = position;
            position.X += direction * speed * (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The cell under the leading edge.
            float edge = position.X + direction * Tile.Width / 2;
            int cellX = (int)System.Math.Floor(edge / Tile.Width);
            int cellY = (int)(position.Y / Tile.Height);
            if (cellX < 0 || cellX >= level.Width || level.GetCollision(cellX, cellY) != TileCollision.Passable)
            {
                // Stop at the cell's edge and turn back.
                position.X = (direction > 0 ? cellX * Tile.Width : (cellX + 1) * Tile.Width) - direction * Tile.Width / 2;
                direction = -direction;
            }
            Velocity = position - previous;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, BoundingRectangle, Color.White);
        }
    }
}
