/*
 * A floor button that stays down after being touched: the constructor places it on the tile grid
 * and loads both textures, Update compares the player's bounds with a small hit box each frame,
 * and Draw shows the texture that matches isPressed.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Hook
{
    class ButtonTile
    {
        private Vector2 Position;
        public Boolean isPressed;

        private Rectangle ButtonBounds;

        Texture2D texUnpressed;
        Texture2D texPressed;

        public byte Index;

        private int timeSinceUnpressed = 0;
        
        public ButtonTile(Level level, int x, int y, int index)
        {
            Index = (byte)index;
            isPressed = false;

            Position = (new Vector2(x, y) * Tile.Size);
            // The hit box is a 40 by 22 strip offset 20 right and 50 down from the tile's top-left
            // corner, so only touching that part presses the button.
            ButtonBounds = new Rectangle((int)Position.X + 20, (int)(Position.Y)+50, 40, 22);

            loadContent(level);
        }

        

        private void loadContent(Level level)
        {
            texPressed = level.Content.Load<Texture2D>("button/Button_pressed");
            texUnpressed = level.Content.Load<Texture2D>("button/Button_Unpressed");
        }

        public void Update(GameTime gameTime, Rectangle playerBounds)
        {
            if (isPressed)
            {
                if(playerBounds.Intersects(ButtonBounds) != true)
                {
                    // Off-button time keeps adding up while the button stays pressed, even across
                    // separate visits, and is reset only on a fresh press; once it passes 3000 ms
                    // the button pops up.
                    timeSinceUnpressed += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (timeSinceUnpressed > 3000) isPressed = false;
                }
            }
            else
            {
                if (playerBounds.Intersects(ButtonBounds) == true)
                {
                    isPressed = true;
                    timeSinceUnpressed = 0;
                }
            }

           

        }

        public void Draw(SpriteBatch spritebatch, GameTime gameTime)
        {
            if(isPressed)
                spritebatch.Draw(texPressed, new Rectangle((int)Position.X, (int)Position.Y, 84, 84), Color.White);

            else
                spritebatch.Draw(texUnpressed, new Rectangle((int)Position.X, (int)Position.Y, 84, 84), Color.White);
        }
    }
}
