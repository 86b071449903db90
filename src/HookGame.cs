#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace Hook
{
    /// <summary>
    /// The game class only starts the screen manager; all the game logic lives in the screens.
    /// </summary>
    class HookGame : Game
    {
        #region Fields

        GraphicsDeviceManager graphics;
        ScreenManager screenManager;

        #endregion

        #region Initialization

        public HookGame()
        {
            Content.RootDirectory = "Content";

            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            // Create the screen manager component.
            screenManager = new ScreenManager(this);
            Components.Add(screenManager);

            // The main menu screen is the first thing displayed when the game starts up.
            screenManager.AddScreen(new MainMenuScreen(), null);
        }

        #endregion

        #region Draw

        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);

            // The real drawing happens inside the screen manager component.
            base.Draw(gameTime);
        }

        #endregion
    }
}
