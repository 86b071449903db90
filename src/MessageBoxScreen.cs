/*
 * Shows a message centred over the screens beneath and waits for the player to accept or cancel.
 * HandleInput raises the matching event with the index of the player who pressed, then calls
 * ExitScreen. Because TransitionOffTime is nonzero, the box fades off over 0.2 seconds instead of
 * vanishing at once.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Hook
{
    /// <summary>
    /// A popup message box screen, used to ask the user to confirm or cancel.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        #region Fields

        string message;

        #endregion

        #region Events

        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization

        public MessageBoxScreen(string message)
        {
            // The key hints go on their own lines, so MeasureString in Draw sizes the whole block
            // and centres it as one.
            this.message = message + "\nEnter, Space or A = ok" +
                                     "\nEsc or B = cancel";

            // As a popup, the screens beneath are still drawn, which the dimming in Draw relies
            // on.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Select raises Accepted and cancel raises Cancelled; either closes the box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                // With no handler subscribed nothing is raised, but the box still closes.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Centre the message text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            // This is the top-left corner of the text: a 400x100 block in a 1280x720 viewport
            // lands at (440, 310).
            Vector2 textPosition = (viewportSize - textSize) / 2;

            spriteBatch.Begin();
            spriteBatch.DrawString(font, message, textPosition, Color.White * TransitionAlpha);
            spriteBatch.End();
        }

        #endregion
    }
}
