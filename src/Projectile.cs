/*
 * Moves an animated shot horizontally by a fixed 20 pixels per Update in the player's facing
 * direction. The shot is deactivated once it is more than 500 pixels from where it started in
 * either direction. Initialize must run before Update or Draw, because it supplies the animation
 * that Width, Height and the collision box read.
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
    class Projectile
    {
        #region fields
        private float scale = 1.0f;
        public Vector2 Position;
        private Vector2 StartPosition;
        public bool Active;
        public int Damage;
        public int Width
        {
            // Width is a quarter of the frame width, and Height below is the full frame width. A
            // 64-wide frame gives a 16 by 64 box.
            get { return animation.FrameWidth/4; }
        }
        public int Height
        {
            get { return animation.FrameWidth; }
        }
        public Animation animation;
        private short direction =1;
        private float projectileMoveSpeed;
        public Rectangle CollisionBox;
        #endregion
        public void Initialize(Animation animation, Vector2 position, short playerDirection)
        {
            this.animation = animation;
            this.Position = position;
            this.StartPosition = position;
            this.Active = true;
            this.Damage = 8;
            this.direction = playerDirection;
            this.CollisionBoxUpdate();
            
            // The speed is per Update, not per unit of time. A direction of -1 gives -20, which
            // moves the shot left.
            projectileMoveSpeed = 20.0f * playerDirection;

        }
        public void Update(GameTime gameTime)
        {
            Position.X += projectileMoveSpeed;
            animation.Position = this.Position;
            
            animation.Update(gameTime, direction);
            // At 20 per Update, 25 steps reach exactly 500, which still passes, so the shot ends
            // on the 26th step (520).
            if (Position.X - StartPosition.X > 500|| Position.X - StartPosition.X <-500)
                Active = false;
            this.CollisionBoxUpdate();
        }
        private void CollisionBoxUpdate()
        {
           
            // Centres the box on Position. With scale 1 and a 16 by 64 box, Position (100, 200)
            // gives Rectangle(92, 168, 16, 64).
            this.CollisionBox = new Rectangle((int)Position.X - (int)(Width * scale) / 2,(int)Position.Y - (int)(Height * scale) / 2,(int)(Width * scale),(int)(Height * scale)); 
        }
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime, float cameraZoom)
        {
            animation.Draw(spriteBatch,gameTime);
           
        }
    }
}
