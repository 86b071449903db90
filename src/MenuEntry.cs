using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hook
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. This also provides an event that will be raised
    /// when the menu entry is selected.
    /// </summary>
    class MenuEntry
    {
        string text;

        /// <summary>
        /// Ranges from 0, fully deselected, to 1, fully selected. Update moves it and Draw uses it
        /// to scale the pulse.
        /// </summary>
        float selectionFade;

        Vector2 position;

        /// <summary>
        /// Provides an easy way to get or set the menu entry position.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        /// <summary>
        /// Gets the text of this menu entry.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        /// <summary>
        /// An event that is raised when the entry is selected.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Selected;

        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            // The event is raised only when there are subscribers.
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }
        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public MenuEntry(string text)
        {
            this.text = text;
        }
        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(MenuScreen screen, bool isSelected,
                                            GameTime gameTime)
        {
            // When the menu selection changes, entries gradually fade between
            // their selected and deselected appearance, rather than abruptly
            // snapping. To achieve this, we track a fade amount, 
            // which is increased or decreased over time while the entry is updated.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            // Fade the entry in or out depending on whether it is selected.
            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }
        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public virtual void Draw(MenuScreen screen, bool isSelected,
                                            GameTime gameTime)
        {
            // Pulsate the size of the selected menu entry.
            double time = gameTime.TotalGameTime.TotalSeconds;

            // Ranges from 0 to 2. sin(time * 6) repeats about every 1.05 seconds.
            float pulsate = (float)Math.Sin(time * 6) + 1;

            // Scale swings between 1.0 and 1.1 when fully selected, and stays at 1.0 when
            // selectionFade is 0.
            float scale = 1 + pulsate * 0.05f * selectionFade;

            // Bright Yellow for selected menu entry, Light Blue for default menu entry.
            Color color = isSelected ? Color.Yellow : Color.PowderBlue;

            // Modify the alpha to fade text out during transitions.
            color *= screen.TransitionAlpha;

            // Draw text, centered on the middle of each line.
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;


            // The origin sits on the left edge at half the line height, so the text is
            // left-aligned at the position and centred vertically on it.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            // The text is drawn 100 pixels below Position. GetHeight and GetWidth do not include
            // that offset.
            spriteBatch.DrawString(font, text, position + new Vector2(0,100), color, 0,
                                   origin, scale, SpriteEffects.None, 0);
        }
        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            return screen.ScreenManager.Font.LineSpacing;
        }
        /// <summary>
        /// Queriest how wide the entry is, used for centering on the screen.
        /// </summary>
        public virtual int GetWidth(MenuScreen screen)
        {
            // Measured at scale 1, so the pulse does not change the reported width.
            return (int)screen.ScreenManager.Font.MeasureString(Text).X;
        }
    }
}
