using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hook
{
    /// <summary>
    /// A camera that looks at Pos at a zoom, for SpriteBatch.Begin's transform.
    /// </summary>
    class Camera2d
    {
        public Vector2 Pos;
        public float Zoom = 1.0f;

        /// <summary>
        /// Moves Pos to the origin, scales by Zoom, then moves the origin to the viewport's
        /// centre, so Pos is drawn in the middle of the screen.
        /// </summary>
        public Matrix get_transformation(GraphicsDevice graphicsDevice, Viewport viewport)
        {
            return Matrix.CreateTranslation(-Pos.X, -Pos.Y, 0) *
                   Matrix.CreateScale(Zoom, Zoom, 1) *
                   Matrix.CreateTranslation(viewport.Width * 0.5f, viewport.Height * 0.5f, 0);
        }
    }
}
