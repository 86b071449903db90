/*
 * A launcher tile that fires when the player comes close on its left side. Once fired, the rocket
 * slides left by Speed each Update, trailing a smoke animation. Clearing isActive switches it to
 * an exploding phase: Update runs the explosion at the rocket's last position and sets isEnded
 * when that animation stops. Draw then shows the explosion instead of the rocket and smoke. origin
 * follows the centre of RocketBounds and is the point used for the detection distance.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System.Xml.Linq;

namespace Hook
{
    class RocketTile
    {
        Vector2 Position;
        public Vector2 origin;

        private float Speed;
        public bool isFired, isActive;
        public bool isEnded = false;
        private Texture2D Texture;
        private Animation explosionAni, SmokeAni;
        private Level level;

        public Rectangle RocketBounds;
        /// <summary>
        /// Per-pixel colours of the tile texture, width times height entries in row order, filled
        /// once in LoadContent.
        /// </summary>
        private Color[] TextureData;
        private SoundEffect ExplosionSound;
        /// <summary>
        /// The largest distance in pixels from origin at which the player can trigger the launch.
        /// </summary>
        private int DetectionDistance = 350;

        public RocketTile(Vector2 position, float speed, bool fired, float maxRot, Level level, string textureName)
        {
            Position = position;
            Speed = speed;
            isFired = fired;
            isActive = true;
            this.level = level;
            RocketBounds = GetBounds();
            // At Position (0, 0) the bounds are (13, 26, 60, 19), so origin starts at the centre
            // (43, 35).
            origin = new Vector2(RocketBounds.Center.X, RocketBounds.Center.Y);

            LoadContent(textureName);

        }

        public void LoadContent(string name)
        {
            Texture = level.Content.Load<Texture2D>("Tiles/"+name);
            TextureData = new Color[Texture.Width * Texture.Height];
            Texture.GetData<Color>(TextureData);

            // Both animations are placed relative to the load-time Position. The smoke is later
            // moved in step with the rocket, and the explosion's position is overwritten in
            // Update.
            explosionAni = new Animation(level.Content.Load<Texture2D>("Sprites/rocketExplosion"), Position+new Vector2(13,0),
                 84, 84, 5, 50, Color.White, 1, false,false,1,0,0);
            ExplosionSound = level.Content.Load<SoundEffect>("Sounds/Explosion");
            SmokeAni = new Animation(level.Content.Load<Texture2D>("Sprites/RocketSmoke"), Position + new Vector2(90,18),
                65, 84, 2, 50, Color.White, 1, true, false, 1, 0, 0);
        }

        public void playExplosionSoundEffect()
        {
            ExplosionSound.Play();
        }

        public void Update(GameTime gameTime,Vector2 PlayerPosition)
        {
            //start moving if the player is within the bounds and approachign the rocket launcher
            if (PlayerPosition.Y < Position.Y + 20 && PlayerPosition.Y > Position.Y - 80
                && DetectionDistance>Vector2.Distance(PlayerPosition,origin)
                && PlayerPosition.X<RocketBounds.Left)
                isFired = true;
            // Nothing in this class clears isFired, so once triggered the rocket keeps moving
            // while active.
            if(isFired&&isActive)
            {
                SmokeAni.Active = true;
                SmokeAni.Update(gameTime, 1);
                // The distance is per Update and is not scaled by elapsed time.
                Position.X -= Speed;
                // Shifting the smoke by the same amount keeps it at a fixed offset from the
                // rocket.
                SmokeAni.Position.X -= Speed;
                RocketBounds =  GetBounds();
            }
            else if (!isActive)
            {
                SmokeAni.Active = false;
                // The rocket no longer moves here, so the explosion stays 40 right of and 20 below
                // its last Position.
                explosionAni.Position = Position + new Vector2(40, 20);
                explosionAni.Update(gameTime, 1);
                if (!explosionAni.Active)
                    isEnded = true;
            }

            // Refreshing origin every Update means the detection distance is measured from the
            // rocket's current centre.
            origin = new Vector2(RocketBounds.Center.X, RocketBounds.Center.Y);
        }

        private Rectangle GetBounds()
        {
            return new Rectangle((int)Position.X+13, (int)Position.Y+26, 60, 19);
        }

        public void Draw(SpriteBatch spriteBatch,GameTime gametime)
        {
            if (isActive)
            {
                if(isFired)
                    SmokeAni.Draw(spriteBatch, gametime);
                // The texture is drawn at Position, while the hit box sits offset (13, 26) inside
                // it.
                spriteBatch.Draw(Texture, Position, Color.White);
            }
            else
            {
                explosionAni.Draw(spriteBatch, gametime);
            }
        }

       
    }
}
