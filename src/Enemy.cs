/*
 * A patrolling enemy that walks back and forth. Each Update picks the idle or run animation, then
 * probes the tile ahead: a wall or a gap starts a 0.5 s pause, after which the direction flips;
 * otherwise the enemy steps forward at MoveSpeed. Draw renders only after Update has chosen an
 * animation, and after OnKilled both Update and Draw return at once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Hook
{
    class Enemy
    {
        private Level level;

        
        private Vector2 position;

        private const float MaxWaitTime = 0.5f;
        private const float MoveSpeed = 64.0f;

            // The size of the enemy.
        private Rectangle localBounds;
        
       
        SoundEffect killedSound;

        /// <summary>
        /// Seconds left in the current pause; while it is above zero the enemy stands still and
        /// Update shows the idle animation.
        /// </summary>
        private float waitTime;

        #region Animation
        float scale = 1.0f;
        Texture2D SpriteSheet;
        Animation currentAni;
        Animation RunAni;
        Animation idleAni;
        Animation deadAni;
        #endregion

        public Level Level
        {
            get { return level; }
        }


        public Vector2 Position
        {
            get { return position; }
        }

        /// <summary>
        /// The box is shifted 50 up and 50 left from position and takes its 40 by 90 size from
        /// localBounds, which is set only in LoadContent.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // Tar bort kanterna
                return new Rectangle((int)position.X - 50, (int)position.Y - 50, localBounds.Width, localBounds.Height);
            }
        }
        bool isAlive;
        public bool IsAlive { get => isAlive; private set => isAlive = value; }

        FaceDirection direction = FaceDirection.Left;

        public Enemy(Level level, Vector2 position, string spriteSet)
        {
            this.level = level;
            this.position = position;
            this.IsAlive = true;

            LoadContent(spriteSet);
        }

        public void LoadContent(string spriteSet)
        {
            SpriteSheet = level.Content.Load<Texture2D>("Sprites/Enemy/creepyfan");

            idleAni = new Animation(SpriteSheet, Position, 40, 90, 1, 100, Color.White, scale, true, false, 1, 0, 0);
            RunAni = new Animation(SpriteSheet, Position, 40, 90, 1, 50, Color.White, scale, true, false, 1, 1, 0);

            this.killedSound = this.Level.Content.Load<SoundEffect>("Sounds/Enemydeath_1");
            this.localBounds = new Rectangle(0, 0, 40, 90);
        }



        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // A dead enemy does nothing.
            if (!IsAlive)
                return;


            // A dead player, a reached exit or an expired timer also selects idle, but these
            // change only the animation; the patrol logic below still runs.
            if (!level.Player.IsAlive || level.ReachedExit || level.TimeRemaining == TimeSpan.Zero || this.waitTime > 0.0f)
            {
                currentAni = idleAni;
            }
            else
            {
                currentAni = RunAni;
            }


            currentAni.Update(gameTime, 1);
            #region Passability and Collision map
            // Calculate tile position.
            float x = Position.X + localBounds.Width / 2 * (int)direction;
            // x is the point half the width (20 px) ahead of position; subtracting direction here
            // and adding it back in the probes below means the checked column is exactly the one
            // containing x.
            int tileX = (int)Math.Floor(x / Tile.Width) - (int)direction;
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);

            if (waitTime > 0)
            {
                // Wait for some amount of time.
                waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                if (waitTime <= 0.0f)
                {
                    // Then turn around.
                    direction = (FaceDirection)(-(int)direction);
                }
            }
            else
            {
                // If we are about to run into a wall or off a cliff, start waiting.
                if (level.GetCollision(tileX + (int)direction, tileY - 1) == TileCollision.Impassable ||
                    level.GetCollision(tileX + (int)direction, tileY) == TileCollision.Passable)
                {
                    // The pause starts without moving this frame, and because waitTime is now
                    // above zero, the next Update shows the idle animation.
                    waitTime = MaxWaitTime;
                }
                else
                {
                    // Move in the current direction.
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed * elapsed, 0.0f);
                    // At 64 px/s and a 1/60 s frame this step is about 1.07 px; position is not
                    // rounded, so fractional positions build up.
                    position = position + velocity;
                }
            }
            #endregion
        }

        /// <summary>
        /// Draws the animated enemy.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Flip the sprite to face the way we are moving.
            SpriteEffects flip = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;

            // Update picks the animation, so there is none before the first Update.
            if (!IsAlive || currentAni == null)
                return;
            currentAni.Position = position;
            currentAni.Draw(spriteBatch, gameTime);
        }

        /// <summary>
        /// Each call plays the death sound, even if the enemy is already dead.
        /// </summary>
        public void OnKilled(Player killedBy)
        {
            IsAlive = false;
            killedSound.Play();
        }
    }
}
