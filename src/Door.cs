using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hook
{
    /// <summary>
    /// A door ('L') that stands open while a button of the same Index is pressed.
    /// </summary>
    class Door
    {
        Texture2D texture;
        public int Index;
        public int x, y;
        public bool isOpen;

        public Door(Level level, int x, int y, int index)
        {
            this.x = x;
            this.y = y;
            Index = index;
            texture = level.Content.Load<Texture2D>("Tiles/door");
        }

        public void Update(GameTime gameTime, bool pressed)
        {
            isOpen = pressed;
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (!isOpen)
                spriteBatch.Draw(texture, new Vector2(x, y) * Tile.Size, Color.White);
        }
    }
}
