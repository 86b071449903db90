using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hook
{
    /// <summary>
    /// A rock ('F') that blocks its cell until a rocket blows it up.
    /// </summary>
    class RockTile
    {
        Texture2D texture;
        int x, y;
        public bool isActive = true;

        public RockTile(Level level, int x, int y)
        {
            this.x = x;
            this.y = y;
            texture = level.Content.Load<Texture2D>("Tiles/rock");
        }

        public bool isSamePosition(int x, int y)
        {
            return this.x == x && this.y == y;
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (isActive)
                spriteBatch.Draw(texture, new Vector2(x, y) * Tile.Size, Color.White);
        }
    }
}
