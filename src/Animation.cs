using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hook
{
    /// <summary>
    /// Plays a row of equally sized frames from a sprite sheet. The sprite is drawn with the
    /// bottom centre of its frame at Position, so a character's feet stand there.
    /// </summary>
    class Animation
    {
        Texture2D spriteStrip;
        float scale;
        int elapsedTime;
        int frameTime;
        int frameCount;
        public Color color;
        bool looping;
        int row;
        int column;
        int direction;

        public int currentFrame;
        public int FrameWidth;
        public int FrameHeight;
        public bool Active;
        public Vector2 Position;
        public Vector2 origin;

        /// <summary>
        /// frameTime is in milliseconds. The frames stand side by side in the given row, starting
        /// at the given column. The flag before direction is kept for the callers and not used.
        /// </summary>
        public Animation(Texture2D texture, Vector2 position, int frameWidth, int frameHeight,
            int frameCount, int frameTime, Color color, float scale, bool looping, bool flag,
            int direction, int row, int column)
        {
            this.spriteStrip = texture;
            this.Position = position;
            this.FrameWidth = frameWidth;
            this.FrameHeight = frameHeight;
            this.frameCount = frameCount;
            this.frameTime = frameTime;
            this.color = color;
            this.scale = scale;
            this.looping = looping;
            this.direction = direction;
            this.row = row;
            this.column = column;
            origin = new Vector2(frameWidth / 2, frameHeight);
            Active = true;
        }

        /// <summary>
        /// Steps the frame; a negative direction mirrors the sprite. A non-looping animation goes
        /// inactive after its last frame.
        /// </summary>
        public void Update(GameTime gameTime, int direction)
        {
            if (!Active)
                return;

            this.direction = direction;
            elapsedTime += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            if (elapsedTime > frameTime)
            {
                currentFrame++;
                if (currentFrame == frameCount)
                {
                    currentFrame = 0;
                    if (!looping)
                        Active = false;
                }
                elapsedTime = 0;
            }
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (!Active)
                return;

            Rectangle source = new Rectangle((column + currentFrame) * FrameWidth, row * FrameHeight, FrameWidth, FrameHeight);
            SpriteEffects effects = direction < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            spriteBatch.Draw(spriteStrip, Position, source, color, 0f, origin, scale, effects, 0f);
        }
    }
}
