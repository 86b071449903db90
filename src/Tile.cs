using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hook
{
    /// <summary>
    /// Controls the collision detection and response behavior of a tile.
    /// </summary>
    enum TileCollision
    {
        /// <summary>
        /// A passable tile is one which does not hinder player motion at all.
        /// </summary>
        Passable = 0,

        /// <summary>
        /// An impassable tile is one which does not allow the player to move through it at all.
        /// </summary>
        Impassable = 1,

        /// <summary>
        /// A platform tile behaves like a passable tile except when the player is above it: a
        /// player can jump up through it and land on top of it.
        /// </summary>
        Platform = 2,

        /// <summary>
        /// A deadly tile is passed through; the kill comes from the level's deadly bounds.
        /// </summary>
        Deadly = 3,
    }

    /// <summary>
    /// Stores the appearance and collision behavior of a tile.
    /// </summary>
    struct Tile
    {
        public Texture2D Texture;
        public TileCollision Collision;

        public const int Width = 64;
        public const int Height = 56;

        public static readonly Vector2 Size = new Vector2(Width, Height);

        public Tile(Texture2D texture, TileCollision collision)
        {
            Texture = texture;
            Collision = collision;
        }
    }
}
