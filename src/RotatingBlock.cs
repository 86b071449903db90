/*
 * A block that circles a pivot at a fixed radius, turning 0.02 radians per Update in the given
 * direction. It is drawn as a plain cube, or with isDeadly as a spinning hazard on a chain. Each
 * Update recomputes the block's position from the angle and stores the displacement since the
 * previous Update in playerVelocity. Positions come from tile coordinates multiplied by Tile.Size
 * plus a (32, 28) offset.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System.Xml.Linq;

namespace Hook
{
    class RotatingBlock
    {
        Vector2 RotationPoint, BlockPosition, Origin;
        Texture2D tex;
        public Rectangle Bounds;
        public bool PlayerIsOn = false;
        private float angle;

        private int Radius = 150;

        private Vector2 Velocity;
        private Vector2 prevPos;

        public Vector2 playerVelocity;
        public bool IsDeadly;
        private Texture2D Chain;
        private short Direction;

        public RotatingBlock(Level level, int x, int y, int radius, bool isDeadly, short direction)
        {
            Direction = direction;
            IsDeadly = isDeadly;
            Radius = radius;
            // x and y are tile coordinates. Tile (2, 3) puts the pivot at (2, 3) * Tile.Size +
            // (32, 28).
            RotationPoint = new Vector2(x, y) * Tile.Size + new Vector2(32, 28);
            Origin = new Vector2(32, 28);
            // The block starts Radius to the left of the pivot. With radius 150, Origin -
            // RotationPoint is (-150, 0), so the start angle is atan2(0, -150) = π.
            BlockPosition = new Vector2(RotationPoint.X - Radius, RotationPoint.Y);
            Origin += BlockPosition;
            Bounds = new Rectangle((int)BlockPosition.X, (int)BlockPosition.Y, Tile.Width, Tile.Height);
            // The start angle, in radians as Update and Draw use it, points from the pivot to the
            // block's centre.
            angle = (float)Math.Atan2(Origin.Y - RotationPoint.Y, Origin.X - RotationPoint.X);

            if (!isDeadly)
                this.tex = level.Content.Load<Texture2D>("Tiles/cube_8");
            else
            {
                this.tex = level.Content.Load<Texture2D>("Tiles/deadlyrotate_1");
                Chain = level.Content.Load<Texture2D>("chain");
            }
        }

        public void Update(GameTime gameTime)
        {
            prevPos = BlockPosition;

            // At 0.02 radians per Update, a full circle takes about 314 updates.
            angle += Direction*0.02f;
            // Velocity holds the block centre's offset from the pivot on the circle, not a speed.
            Velocity = new Vector2(Radius * (float)Math.Cos(angle), Radius * (float)Math.Sin(angle));
            Origin = RotationPoint + Velocity;
            BlockPosition = Origin - new Vector2(32, 28);
            // The box is 56 by 56, shifted left by half the texture width and up by 28 from
            // BlockPosition.
            Bounds = new Rectangle((int)BlockPosition.X-tex.Width/2, (int)BlockPosition.Y-28, 56, 56);

            // This is the movement since the last Update. At radius 150 its length is about 150 ×
            // 0.02 = 3 pixels.
            playerVelocity = this.BlockPosition - prevPos;
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (IsDeadly)
            {
                // The chain turns with angle about its own (10, 10) point, and is drawn 20 pixels
                // up and left of the pivot.
                spriteBatch.Draw(Chain, RotationPoint - new Vector2(20, 20), null, Color.White, angle, new Vector2(10, 10), 1, SpriteEffects.None, 0);
                // The deadly block spins at half the orbit angle in the opposite sense, about
                // pixel (42, 42) of its texture.
                spriteBatch.Draw(tex, BlockPosition, null, Color.White, -angle/2, new Vector2(42, 42), 1, SpriteEffects.None, 0);
            }
            else
                spriteBatch.Draw(tex, BlockPosition, null, Color.White, 0, new Vector2(32, 28), 1, SpriteEffects.None, 0);

        }
    }
}
