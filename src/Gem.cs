using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hook
{
    /// <summary>
    /// A collectable that bobs in place: a gem ('G') adds to the score, and a power-up ('P') also
    /// powers the player up.
    /// </summary>
    class Gem
    {
        Texture2D texture;
        Vector2 origin;
        Vector2 basePosition;
        float bounce;
        bool isPowerUp;

        /// <summary>
        /// Multiples of 10, because the win tally counts the coins up by 10.
        /// </summary>
        public int PointValue;

        public Rectangle bounds;

        public Gem(Level level, Vector2 position, bool isPowerUp)
        {
            this.basePosition = position;
            this.isPowerUp = isPowerUp;
            PointValue = isPowerUp ? 100 : 30;

            texture = level.Content.Load<Texture2D>("Sprites/Gem");
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
            bounds = new Rectangle((int)(position.X - origin.X), (int)(position.Y - origin.Y), texture.Width, texture.Height);
        }

        /// <summary>
        /// Bounces up and down in the air, a few pixels, about twice a second.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            double t = gameTime.TotalGameTime.TotalSeconds * 3.0 + basePosition.X * -0.75;
            bounce = (float)Math.Sin(t) * 0.18f * texture.Height;
        }

        public void OnCollected(Player collectedBy)
        {
            if (isPowerUp)
                collectedBy.PowerUp();
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            Color color = isPowerUp ? Color.Red : Color.Yellow;
            spriteBatch.Draw(texture, basePosition + new Vector2(0.0f, bounce), null, color, 0.0f, origin, 1.0f, SpriteEffects.None, 0.0f);
        }
    }
}
