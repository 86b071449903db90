/*
 * Holds one background texture, tinted by level, and draws copies of it side by side in one of
 * three depth bands. A constructor loads either a fixed asset or a randomly numbered variant, and
 * setColor picks the tint from the level index. Update adds player movement scaled by ScrollRate
 * to scrollAmount. Draw places each copy by its index and its band, enlarging the stored size once
 * on the first draw of some bands.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Hook
{
    /// <summary>
    /// A class with an image used for a background layer
    /// </summary>
    class Layer
    {
        /// <summary>
        /// These start as the texture's size, and Draw may double them once.
        /// </summary>
        private int width, height;
        public Texture2D texture { get; private set; }
        public float ScrollRate { get; private set; }//the scrollig rate of background
        private float scrollAmount = 0;

        private Color stageColour;

        /// <summary>
        /// Guards the one-time doubling in Draw, so that later frames do not keep growing width and
        /// height.
        /// </summary>
        private bool once = false;

        public Layer(ContentManager content, string basePath, float scrollRate, int MaxIndex, int levelIndex)
        {
            setColor(levelIndex);
            ScrollRate = scrollRate;
            if (MaxIndex > 0)
            {
                Random r = new Random();
                // Random.Next excludes its upper bound, so MaxIndex 3 loads basePath + "_1", "_2"
                // or "_3".
                texture = content.Load<Texture2D>(basePath + "_" + r.Next(1, MaxIndex + 1));
            }
            else texture = content.Load<Texture2D>(basePath);
            width = texture.Width;
            height = texture.Height;
        }

        public Layer(ContentManager content, string basePath, float scrollRate, int levelIndex)
        {
            setColor(levelIndex);
            texture = content.Load<Texture2D>(basePath);
            width = texture.Width;
            height = texture.Height;
            ScrollRate = scrollRate;
        }

        #region misc
        /// <summary>
        /// adding color tint to the background for levels with index 5-19
        /// </summary>
        /// <param name="levelIndex"></param>
        private void setColor(int levelIndex)
        {
            // Groups levels in fives. Level 7 gives 7 / 5 + 1 = 2 and Green. Levels 0–4 give
            // White, 5–9 Green, 10–14 Brown and 15–19 Red. Level 20 and above falls to the default
            // White.
            switch (levelIndex / 5 + 1)
            {
                case 1: stageColour = Color.White; break;
                case 2: stageColour = Color.Green; break;
                case 3: stageColour = Color.Brown; break;
                case 4: stageColour = Color.Red; break;
                default:
                    stageColour = Color.White;
                    break;
            }
        }
        #endregion
        public void Update(GameTime gameTime, float AddedPlayerposition)
        {

            scrollAmount += AddedPlayerposition * ScrollRate;

        }
        /// <summary>
        /// Band 0 doubles only the width and draws at y -900. Band 1 draws at y 200 and steps by
        /// three quarters of the width (integer maths: width 400 steps 300), so neighbouring copies
        /// overlap. Any other value doubles both sizes and keeps y 700.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, int index, int foreMidback)
        {
            int amount;
            int y = 700;
            switch (foreMidback)
            {
                case 0: if (!once) { width *= 2; once = true; } y = -900; amount = width; break;
                case 1: y = 200; amount = width / 4 * 3; break;
                default: if (!once) { width *= 2; height *= 2; once = true; } amount = width; break;
            }
            // The first copy starts four widths left of zero, and each index adds amount. In band
            // 0 with an 800-wide texture, doubled to 1600, index 2 gives x = -6400 + 3200 = -3200.
            spriteBatch.Draw(texture, new Rectangle(-width * 4 + (index * amount), y, width, height), stageColour);
        }
    }
}
