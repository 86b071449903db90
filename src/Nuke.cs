/*
 * Drives one falling bomb effect. Once isOn is set, Update plays the falling sound and then moves
 * and spins the bomb each frame. After DukeNukem stops the fall, Update runs the explosion
 * animation and resets when it ends. Draw shows the bomb while it falls and the explosion
 * afterwards. When the explosion reaches frame 3, Draw starts a radiation sprite that grows, then
 * shrinks in endRadiation, and finally returns Position to its start. Radiation is advanced in
 * Draw rather than Update, so it moves on per drawn frame.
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
    class Nuke
    {
        Texture2D Tex;
        public Vector2 Position, Origin;
        private float rotation = 0f,scale = 2;
        public bool isFalling = true,isOn = false,isOver = false;
        private Animation ExplosionAni;
        /// <summary>
        /// isReset marks that the next active Update is the first of a new drop, which triggers the
        /// sound and rewinds the animation once.
        /// </summary>
        private bool isRadiation= false,isReset = true,isEndingRad=false;
        private SoundEffect fallingSound,ExplosionSound;

        public Rectangle Bounds;
        public Rectangle ExplosionBounds;

        private Texture2D Radiation;
        private float radScale = 1;

        public Nuke(Level level)
        {
            reset();
            LoadContent(level);
        }

        private void LoadContent(Level level)
        {
            Position = new Vector2(500,100);
            Tex = level.Content.Load<Texture2D>("Sprites/Nuke");
            Radiation = level.Content.Load<Texture2D>("Sprites/Radiation");
            Origin = new Vector2( Tex.Width / 2, Tex.Height / 2);
            ExplosionAni = new Animation(level.Content.Load<Texture2D>("Sprites/NukeExplode"), Position, 200, 150, 6, 200, Color.White, 2, false,false,1,0,0);
            Bounds = new Rectangle((int)Position.X + 16, (int)Position.Y + 14, Tex.Width / 2, Tex.Height / 2);
            fallingSound = level.Content.Load<SoundEffect>("Sounds/NukeFalling");
            ExplosionSound = level.Content.Load<SoundEffect>("Sounds/NukeExplosion");
        }

        public void Update(GameTime gameTime)
        {
            // This is read before this frame's animation update, so it reflects the previous
            // frame's state.
            isOver = ExplosionAni.Active;
            if (isOn)
            {
                // Only the first Update after reset plays the falling sound and rewinds the
                // explosion to frame 0. Clearing isReset straight after keeps this to once per
                // drop.
                if (isReset)
                {
                    fallingSound.Play();
                    ExplosionAni.currentFrame = 0;
                    ExplosionAni.Active = true;
                }
                isReset = false;
                if (isFalling)
                {
                    // Movement scales with elapsed milliseconds. A 16 ms frame moves the bomb
                    // (1.28, 5.6) pixels and turns it 0.16 degrees.
                    Position += new Vector2(.08f, .35f) * gameTime.ElapsedGameTime.Milliseconds;
                    rotation += MathHelper.ToRadians((float)(gameTime.ElapsedGameTime.Milliseconds) / 100);
                    // The hit box is half the texture's size, offset (16, 14) from Position.
                    Bounds = new Rectangle((int)Position.X+16, (int)Position.Y+14, Tex.Width / 2, Tex.Height / 2);
                }
                else if (!isFalling)
                {
                    ExplosionAni.Update(gameTime,1);
                    // This is a 150 by 150 square whose left edge is 75 left of Position and whose
                    // bottom edge is at Position.Y.
                    ExplosionBounds = new Rectangle((int)Position.X - 75, (int)Position.Y -150, 150, 150);
                    if (!ExplosionAni.Active)
                    {
                        // reset clears isOn, so Update stops moving the bomb. Radiation keeps
                        // drawing because it depends only on isRadiation.
                        reset();
                    }
                }

            }
            
        }

        private void reset()
        {
            rotation = 0f;
            isFalling = true;
            isReset = true;
            isOn = false;
        }

        public void Draw(SpriteBatch spritebatch,GameTime gameTime)
        {
            if (isRadiation)
            {
                if (isEndingRad)
                    endRadiation(spritebatch, gameTime);
                else
                {
                    // Growth slows from 0.4 to 0.06 per frame after radScale passes 25, and
                    // shrinking begins above 28. Starting from 1, it takes about 60 frames at 0.4
                    // to pass 25.
                    if (radScale > 25)
                        radScale += 0.06f;
                    else
                        radScale += 0.4f;
                    if (radScale > 28)
                    {
                        isEndingRad = true;
                    }
                }
                // The sprite is centred on pixel (25, 25) of its texture at Position, which stays
                // at the blast point until endRadiation moves it.
                spritebatch.Draw(Radiation, Position, null, Color.White, 0,new Vector2(25, 25), radScale, SpriteEffects.None, 0);
            }
            if (isFalling && isOn)
                spritebatch.Draw(Tex, Position, null, Color.White, rotation, Origin, 1, SpriteEffects.None, 0f);
            else if (isOn)
            {
                // This is checked on every draw, so radScale restarts at 1 on each frame that the
                // explosion stays on frame 3.
                if (ExplosionAni.currentFrame == 3)
                {
                    radScale = 1;
                    isRadiation = true;
                }
                ExplosionAni.Draw(spritebatch, gameTime);

            }
        }

        private void endRadiation(SpriteBatch spritebatch, GameTime gameTime)
        {
            // At 0.9 per drawn frame, a scale of about 28 takes roughly 31 frames to fall below
            // 0.2.
            radScale -= 0.9f;
            if(radScale<0.2)
            {
                isEndingRad = false;
                isRadiation = false;
                // Restores the same start point that LoadContent sets.
                Position = new Vector2(500, 100);
            }
        }

        public void DukeNukem()
        {
            isFalling = false;
            // With scale 2 the subtracted vector is (-200, -50), so the explosion is drawn at
            // Position + (200, 50).
            ExplosionAni.Position = Position - new Vector2(-100 * scale, 100 - 75 * scale);
            ExplosionSound.Play();
        }

        internal void NewPosition(Vector2 playerPosition)
        {
            // Places the bomb 30 pixels left of and 500 pixels above the given player position.
            Position = playerPosition - new Vector2(30, 500);
        }
    }
}
