/*
 * Steers a homing projectile toward the player. Update measures the angle from the missile's
 * centre to the player, turns the stored heading toward it by a limited step, and converts the
 * heading into a velocity of Speed pixels per update. The heading and velocity persist between
 * calls, so the turn builds up over successive updates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace Hook
{
    class HomingMissile
    {
        private Texture2D tex;
        private Vector2 Position;
        private Vector2 Origin;
        private Vector2 Movement;
        private float Rotation = 0f;
        private int Speed = 8;
        private bool isFired;
        private bool isActive;
        float maxRotate = 0.2f;
        private Rectangle bounds;
        private int width;
        bool isAbovePlayer = false;
        bool isLeftOfplayer = false;
        bool ySame = false;
        bool xSame = false;
        private bool isGreaterMaxRot = false;

        public HomingMissile(Level level, int x, int y, string name)
        {
            this.Position = new Vector2(x, y) * Tile.Size;
            tex = level.Content.Load<Texture2D>("HomingMissiles/" + name);
            width = tex.Width;
            Origin = new Vector2(tex.Width / 2, tex.Height / 2);
            // The collision box is inset by a sixth of the texture width on each side, leaving the
            // middle two thirds, and uses the width for both sides, so it is square. For a
            // 60-pixel texture it starts 10 pixels in and is 40 by 40.
            bounds = new Rectangle((int)Position.X + width / 6, (int)Position.Y + width / 6, (width / 6) * 4, (width / 6) * 4);
            isFired = false;
            isActive = true;
        }

        public void Update(Vector2 playerPosition)
        {
            xSame = false;
            ySame = false;
            // Angles come from Atan2 on screen coordinates, where y grows downward, and are
            // measured from the texture centre, Position + Origin.
            if ((float)Math.Atan2(playerPosition.Y - (Position.Y + Origin.Y), playerPosition.X - (Position.X + Origin.X)) == this.Rotation)
            {
            }
            else
            {
                if ((float)Math.Atan2(playerPosition.Y - (Position.Y + Origin.Y), playerPosition.X - (Position.X + Origin.X)) > maxRotate)
                {
                    isGreaterMaxRot = true;
                }
                else
                {
                    isGreaterMaxRot = false;
                }

                if (playerPosition.Y < Position.Y + Origin.Y)
                {
                    isAbovePlayer = true;
                }
                else if (playerPosition.Y > Position.Y + Origin.Y)
                {
                    isAbovePlayer = false;
                }
                else
                {
                    ySame = true;
                }

                if (playerPosition.X < Position.X + Origin.X)
                {
                    isLeftOfplayer = true;
                }
                else if (playerPosition.X > Position.X + Origin.X)
                {
                    isLeftOfplayer = false;
                }
                else
                {
                    xSame = true;
                }


                // Turning is skipped whenever the player shares the missile centre's exact x or y,
                // so the previous heading is kept.
                if (!ySame && !xSame)
                {
                    // The heading turns the short way toward the angle to the player, by at most
                    // maxRotate (0.2 rad) per update, which limits how sharply the missile can steer.
                    float gap = MathHelper.WrapAngle((float)Math.Atan2(playerPosition.Y - (Position.Y + Origin.Y), playerPosition.X - (Position.X + Origin.X)) - this.Rotation);
                    this.Rotation = this.Rotation + MathHelper.Clamp(gap, -maxRotate, maxRotate);
                }
            }
            // With heading 0 and the player directly below, the gap is about 1.57 and is clamped
            // to 0.2, so Movement is about (7.84, 1.59).
            Movement = new Vector2((float)Math.Cos(this.Rotation), (float)Math.Sin(this.Rotation)) * Speed;
        }
    }
}
