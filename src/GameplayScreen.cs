/*
 * Runs a level-select menu and then a run through twenty levels, with scoring, medals and lives.
 * HandleInput caches the keyboard and gamepad state and settles each Down/S press after a death or
 * an exit. Update then drives either the menu or the current Level. Picking a tile sets levelIndex
 * one below the choice and lives from the difficulty. LoadNextLevel then increments it, changes
 * stage music every five levels, reads the level's text file and builds its MedalTimes. Draw
 * renders the menu, or the level plus a HUD whose results and end-of-run panel count totals up a
 * step per frame through the shared adding* counters.
 */
#region Using Statements
using System;
using System.IO;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;
#endregion

namespace Hook
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    internal class GameplayScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Created once in LoadContent from the game's services with "Content" as root;
        /// UnloadContent releases everything loaded through it.
        /// </summary>
        ContentManager content;
        SpriteFont gameFont;
        SpriteFont hudFont;
        SpriteFont hudFont2;
        /// <summary>
        /// Tint for both title images in DrawMenu; Updatemenu picks it from the band of five levels
        /// that holds the selected tile.
        /// </summary>
        Color backColor=Color.White;
        /// <summary>
        /// Viewport width over 1440, recomputed every Draw and passed to level.Draw; a
        /// 1920-pixel-wide viewport gives about 1.333.
        /// </summary>
        float ScreenScale = 1;

        /// <summary>
        /// Banked points: each exited level adds its coins plus its time bonus; DrawHud shows this
        /// plus the running level.Score.
        /// </summary>
        int score = 0;

        /// <summary>
        /// True until Enter or A picks a level; chooses between the menu path and the gameplay path
        /// in Update, HandleInput and Draw.
        /// </summary>
        bool inMenus = true;

        public bool UsingRandomEvents = true;
        bool needhelp = false;
        /// <summary>
        /// Set together with isFinished when the run ends on lives; either flag makes DrawHud show
        /// the summary panel.
        /// </summary>
        bool GameisOver = false;
        public int Deaths = 0;
        //If we don't have any lives left, we lose
        public int lives = 9;
        /// <summary>
        /// Bounds menu wrap-around, the tile count, the medal table rows and the end-of-run check
        /// in LoadNextLevel.
        /// </summary>
        private const int numberOfLevels = 20;

        /// <summary>
        /// DrawHud subtracts it from levelIndex + 1 to get how many levels this run has reached,
        /// which gates the medal tally.
        /// </summary>
        private int  startingLevel=0;//used for endgame display

        /// <summary>
        /// One row per level, indexed by levelIndex, holding ascending second limits for gold,
        /// silver and bronze; LoadNextLevel hands the row to MedalTimes and DrawHud compares
        /// elapsed seconds against it.
        /// </summary>
        private int[][] medalTimes = new int[][] {
          //Gold, Silver, Bronze
  	       new int[] {10, 16, 25},
	       new int[] {13 ,20, 30},
	       new int[] {13, 20, 30},
	       new int[] {13, 18, 28},
	       new int[] {15, 20, 30},
	       new int[] {12, 22, 30},
	       new int[] {12, 17, 26},
	       new int[] {12, 16, 24},
	       new int[] {17, 22, 30},
	       new int[] {21, 27, 37},
	       new int[] {21, 30, 40},
	       new int[] {14, 21, 29},
	       new int[] {11, 15, 24},
	       new int[] {15, 20, 30},
	       new int[] {12, 20, 30},
	       new int[] {22, 26, 36},
	       new int[] {23, 33, 45},
	       new int[] {15, 20, 30},
	       new int[] {18, 25, 35},
	       new int[] {25, 32, 43}
        };

        /// <summary>
        /// DrawHud files a medalScore of 200 under [3], 100 under [2], 60 under [1] and anything
        /// else under [0]; the summary reads [3], [2], [1] as gold, silver, bronze.
        /// </summary>
        int[] medalsEarned=new int[4];

        /// <summary>
        /// Set when levelIndex passes the last level or the run ends on lives; while set,
        /// LoadNextLevel loads nothing and GameOver does nothing.
        /// </summary>
        private bool isFinished=false;
        private bool isOver = false;

        /// <summary>
        /// Filled by SetDifficulty; GameOver restores lives from it.
        /// </summary>
        int TotalLives;
        /// <summary>
        /// Rebuilt by LoadNextLevel from the medal row of the level just loaded.
        /// </summary>
        MedalTimes medals;

        private Texture2D winOverlay;
        private Texture2D diedOverlay;
        Texture2D HudBG;
        Texture2D titleScreen;
        Texture2D titleScreen2;

        Texture2D help;
        Texture2D GameOverOverLay;
        Texture2D turbobar;
        Texture2D realTurbobar;
        Texture2D medalTex;
        Texture2D timeBar;
        Texture2D heart;

        Song Stage_0;
        Song Stage_1;
        Song Stage_2;
        Song Stage_3;
        Song Stage_4;
        SoundEffect gameOverSound;
        /// <summary>
        /// Stage number whose song was last started (levelIndex / 5 + 1); 0 at start, so the first
        /// load always starts a song.
        /// </summary>
        int songIndex=0;
        /// <summary>
        /// Zero-based index of the current level. -1 means none yet, because LoadNextLevel
        /// increments before loading; a retry decrements first so the same file loads again.
        /// </summary>
        int levelIndex = -1;
        Level level;

        /// <summary>
        /// One tile texture per level, all the same asset; DrawMenu draws one tile per entry.
        /// </summary>
        List<Texture2D> menublocks = new List<Texture2D>();
        int Stageindex=0;
        private int selectedLevel=0;
        private int selectedStage=0;
        /// <summary>
        /// Pause fade amount from 0 to 1, stepped by 1/32 per update, so a full fade takes 32
        /// updates.
        /// </summary>
        float pauseAlpha;
        /// <summary>
        /// The adding* counters are what the HUD displays while it counts toward real totals a step
        /// per frame; addingScore serves both the per-level time bonus and the final total, and
        /// addingReset zeroes them all.
        /// </summary>
        int addingScore = 0;
        int addingLevels = 0;
        int addingG = 0;
        int addingS = 0;
        int addingB = 0;
        int addingMedalSc = 0;
        int addingOther = 0;
        int addingLivesSc = 0;
        int addingCoins = 0;

        private static readonly TimeSpan WarningTime = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Raw counter bumped by Tab or RightTrigger; only difficulty % 3 is read (0 Easy, 1
        /// Medium, 2 Hard), so the starting value 1 means Medium.
        /// </summary>
        int difficulty = 1;
        /// <summary>
        /// 0, 1 or 2 from SetDifficulty; it multiplies the lives bonus in the summary, so Easy
        /// earns no lives bonus.
        /// </summary>
        int difficultyChosen = 0;
        /// <summary>
        /// Counted on each exit continue; GameOver resets it; the summary counts up to it.
        /// </summary>
        int levelsCompleted = 0;
        string Dmode="";
        /// <summary>
        /// Stays 0 until the summary panel reaches its multiplier step, which then fills mult and
        /// Dmode once.
        /// </summary>
        float mult = 0;

        #endregion

        #region Initialization

        bool isPlayingMenuMusic = false;
        /// <summary>
        /// Sets 0.2-second fade-in and fade-out times used by the screen manager's transitions.
        /// </summary>
        public GameplayScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);

        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {

            // Only created when absent, so a repeated LoadContent reuses the same manager.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            hudFont = content.Load<SpriteFont>("Fonts/Hud");
            hudFont2 = content.Load<SpriteFont>("Fonts/hudFont2");
            
            // Adds one tile texture per level, so the menu grid has exactly numberOfLevels tiles.
            for(int i=0; i<numberOfLevels; i++)
            {
            menublocks.Add(content.Load<Texture2D>("MenuBlock_1"));

            }
            font = content.Load<SpriteFont>("Fonts/hudFont_3");
            helpTex = content.Load<Texture2D>("button_1");
            winOverlay = content.Load<Texture2D>("Overlays/you_win");
            diedOverlay = content.Load<Texture2D>("Overlays/you_died");
            GameOverOverLay = content.Load<Texture2D>("Overlays/GameOver");
            HudBG = content.Load<Texture2D>("Backgrounds/HudBG");
            help = content.Load<Texture2D>("Overlays/help2");
            titleScreen = content.Load<Texture2D>("titleScreenBAW");
            titleScreen2 = content.Load<Texture2D>("titleScreen_2");
            turbobar = content.Load<Texture2D>("health");
            medalTex = content.Load<Texture2D>("medal");
            timeBar = content.Load<Texture2D>("timebar");
            heart = content.Load<Texture2D>("heart");
            realTurbobar = content.Load<Texture2D>("realTurboBar");
            gameOverSound = content.Load<SoundEffect>("Sounds/GameOver");
            // Song load failures are swallowed, leaving those song fields null; IsRepeating is set
            // first so a playing song repeats.
            try{
                MediaPlayer.IsRepeating=true;
                Stage_1 = content.Load<Song>("Sounds/Stage_1");
                Stage_2 = content.Load<Song>("Sounds/Stage_2");
                Stage_3 = content.Load<Song>("Sounds/Stage_3");
                Stage_4 = content.Load<Song>("Sounds/Stage_4");

            }catch{}

            LoadMenu();

            // once the load has finished, we use ResetElapsedTime to tell the game's
            // timing mechanism that we have just finished a very long frame, and that
            // it should not try to catch up.
            ScreenManager.Game.ResetElapsedTime();
        }
        private void LoadMenu()
        {

        }
        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Releases every asset this screen's ContentManager loaded.
            content.Unload();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Passes false for coveredByOtherScreen so the base screen is not transitioned off
            // under the pause menu; the dimming is done here with pauseAlpha instead.
            base.Update(gameTime, otherScreenHasFocus, false);

            // Gradually fade in or out depending on whether we are covered by the pause screen.
            if (coveredByOtherScreen)
                pauseAlpha = Math.Min(pauseAlpha + 1f / 32, 1);
            else
                pauseAlpha = Math.Max(pauseAlpha - 1f / 32, 0);



            // Both paths use the input states cached by HandleInput, not fresh reads.
            if (inMenus)
            {
                Updatemenu(keyboardState, gamePadState);

            }
            else 
            {
                // IsActive is false while another screen has focus, so the level is frozen during
                // the pause menu.
                if (IsActive)
                {
                    level.Update(gameTime, keyboardState, gamePadState);
                    
                }

            }
        }



        /// <summary>
        /// Continue state from the previous HandleInput, so holding Down/S acts once per press.
        /// </summary>
        bool wasContinuePressed;
        GamePadState gamePadState;
        KeyboardState keyboardState;
        /// <summary>
        /// Previous frame's states, saved at the end of Updatemenu, so menu keys react only on the
        /// press edge.
        /// </summary>
        KeyboardState prevKeyb;
        GamePadState prevgamep;

        Texture2D helpTex;
        SpriteFont font;
        /// <summary>
        /// Moves the selection around a 5-column grid of 20 tiles. Right adds 1 and Down adds 5
        /// with no upper bound; every read takes selectedLevel % numberOfLevels, so 19 plus Right
        /// gives 20, which is tile 0. Left needs a value above 0 and Up one above 4, so
        /// selectedLevel never goes negative.
        /// </summary>
        private void Updatemenu(KeyboardState keyb, GamePadState gamepad)
        {
            // T, on the press edge, opens an external address through the operating system shell.
            if (keyboardState.IsKeyDown(Keys.T)&&prevKeyb.IsKeyUp(Keys.T))
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.trocaire.org/philippines") { UseShellExecute = true });
            if (keyb.IsKeyDown(Keys.Tab)&&prevKeyb.IsKeyUp(Keys.Tab) || (gamepad.IsButtonDown(Buttons.RightTrigger)&&prevgamep.IsButtonUp(Buttons.RightTrigger)))
                difficulty++;
            if (keyb.IsKeyDown(Keys.D)&&prevKeyb.IsKeyUp(Keys.D) || (keyb.IsKeyDown(Keys.Right)&&prevKeyb.IsKeyUp(Keys.Right) || gamepad.IsButtonDown(Buttons.DPadRight)&&prevgamep.IsButtonUp(Buttons.DPadRight)))
                selectedLevel++;
            else if ((keyb.IsKeyDown(Keys.A)&&prevKeyb.IsKeyUp(Keys.A)||keyb.IsKeyDown(Keys.Left)&&prevKeyb.IsKeyUp(Keys.Left)||gamepad.IsButtonDown(Buttons.DPadLeft)&&prevgamep.IsButtonUp(Buttons.DPadLeft))
                    && selectedLevel >0)
                selectedLevel--;
            else if ((keyb.IsKeyDown(Keys.W)&&prevKeyb.IsKeyUp(Keys.W)||keyb.IsKeyDown(Keys.Up)&&prevKeyb.IsKeyUp(Keys.Up)||gamepad.IsButtonDown(Buttons.DPadUp)&&prevgamep.IsButtonUp(Buttons.DPadUp))
                    && selectedLevel >4)
                selectedLevel-=5;
            else if (keyb.IsKeyDown(Keys.S)&&prevKeyb.IsKeyUp(Keys.S)|| keyb.IsKeyDown(Keys.Down)&&prevKeyb.IsKeyUp(Keys.Down)|| gamepad.IsButtonDown(Buttons.DPadDown)&&prevgamep.IsButtonUp(Buttons.DPadDown))
                selectedLevel+=5;
            
            // Band colours by tile number: selectedLevel 7 gives 8, LawnGreen. selectedLevel 19
            // gives (19 + 1) % 20 = 0, which lands in the first (Cyan) band.
            if((selectedLevel+1)%numberOfLevels <= 5)
            { backColor=Color.Cyan;}
            else if((selectedLevel+1)%numberOfLevels <= 10)
            { backColor = Color.LawnGreen;}
            else if((selectedLevel+1)%numberOfLevels <= 15)
            { backColor = Color.MediumPurple; }
            else if((selectedLevel+1)%numberOfLevels <= numberOfLevels)
            { backColor = Color.Red;}
            
            // Enter or A is checked while held, not on the press edge; one press leaves the menu
            // at once because inMenus turns false.
            if(keyb.IsKeyDown(Keys.Enter)||gamepad.IsButtonDown(Buttons.A))
            {
                inMenus=false;
                // One below the chosen index because LoadNextLevel increments first: selectedLevel
                // 27 gives 7, levelIndex 6, then file cp1_07.txt.
                levelIndex=(selectedLevel%numberOfLevels)-1;
                startingLevel=(selectedLevel)%numberOfLevels;
                SetDifficulty(difficulty%3);
                LoadNextLevel();
            }
            prevKeyb=keyb;
            prevgamep=gamepad;

        }

        /// <summary>
        /// Values other than 0, 1 or 2 leave TotalLives as it was, and lives is still reset from
        /// it.
        /// </summary>
        private void SetDifficulty(int p)
        {
            //p must equal to 0 , 1 or 2
            //0 is easy, 49 lives
            //1 is medium, 9 lives
            //2 is hard, 4 lives
            difficultyChosen=p;
            if(p==0)
                TotalLives=49;
            else if(p==1)
                TotalLives=9;
            else if(p==2)
                TotalLives=4;
            lives=TotalLives;
        }

        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // ControllingPlayer.Value throws if this screen has no controlling player, so a player
            // must be assigned when it is added.
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;
            keyboardState = input.CurrentKeyboardStates[playerIndex];
            gamePadState = input.CurrentGamePadStates[playerIndex];

            // The game pauses either if the user presses the pause button, or if
            // they unplug the active gamepad. This requires us to keep track of
            // whether a gamepad was ever plugged in, because we don't want to pause
            // on PC if they are playing with a keyboard and have no gamepad at all!
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];

            // Pausing pushes a PauseMenuScreen; until it closes, Update leaves the level alone
            // because IsActive is false.
            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                ScreenManager.AddScreen(new PauseMenuScreen(), ControllingPlayer);
            }
            else
            {
                if (inMenus)
                    Updatemenu(keyboardState, gamePadState);
                // Detect if the available continue buttons were pressed
                bool continuePressed =
                    (keyboardState.IsKeyDown(Keys.Down)
		            || gamePadState.IsButtonDown(Buttons.DPadDown) || keyboardState.IsKeyDown(Keys.S))
                            && !inMenus;
                // Acts on the press edge only; a press while the player is alive and short of the
                // exit does nothing.
                if (!wasContinuePressed && continuePressed)
                {
                    // Death and the end tally share one press of Down/S. A death spends a life
                    // first, and lives below 0 then ends the run. This means the life counter can
                    // reach -1 before the game-over path runs.
                    if (!level.Player.IsAlive || isFinished)
                    {
                        if (lives >= 0 && !isFinished)
                            lives--;

                        // On Medium, 9 lives allow nine retries; the tenth death takes lives to -1
                        // and ends the run.
                        if (lives<0 || isFinished)
                        {
                            GameisOver=true;
                            isFinished=true;
                            // Holding Ctrl or B with the press clears both flags and the score, so
                            // GameOver restarts from level 1. Otherwise isFinished stays true,
                            // GameOver does nothing and the summary stays up.
                            if (keyboardState.IsKeyDown(Keys.LeftControl) || gamePadState.IsButtonDown(Buttons.B))
                            {
                                GameisOver = isFinished = false;
                                score=0;
                                addingReset();
                            }
                            GameOver();
                        }
                        else
                        {
                            // Retry: this attempt's coins are dropped and levelIndex is stepped
                            // back so LoadNextLevel reloads the same file.
                            level.Score=0;
                            levelIndex--;
                            LoadNextLevel();
                            Deaths++;
                        }
                    }
                    else if (level.ReachedExit)
                    {
                        // Banks coins and the time bonus before advancing, because LoadNextLevel
                        // disposes and replaces level.
                        score+=level.Score;
                        score+= medals.getScoreforTime(level.CompletionTime);
                        levelsCompleted++;
                        LoadNextLevel();
                    }
                }
                wasContinuePressed = continuePressed;
                // The help overlay shows only while H or X is held.
                if (keyboardState.IsKeyDown(Keys.H)||gamePadState.IsButtonDown(Buttons.X))
                {
                    needhelp = true;
                }
              else needhelp=false;
            }
        }
        /// <summary>
        /// Zeroes every count-up counter so the HUD panels start counting from nothing.
        /// </summary>
        private void addingReset()
        {//resets the adding time
        addingScore = 0;
        addingLevels = 0;
        addingG = 0;
        addingS = 0;
        addingB = 0;
        addingMedalSc = 0;
        addingOther = 0;
        addingLivesSc = 0;
        addingCoins = 0;

        }
        /// <summary>
        /// Loads the next level.
        /// </summary>
        private void LoadNextLevel()
        {

            // Move to the next level.
            levelIndex++;

            // Past the last level, Finishedgame sets levelIndex to 0 and isFinished, so no level
            // loads and the HUD reads medal row 0. The song check below then sees stage 1 again
            // and restarts that song.
            if (levelIndex >= numberOfLevels)
            {
            Finishedgame();
            }
            // Indices 0–4 are stage 1, 5–9 stage 2 and so on; levelIndex 7 gives stage 2, and a
            // song starts only when the stage changes.
            if(levelIndex / 5 + 1 != songIndex)
            {
            songIndex=levelIndex / 5 + 1;
            if (songIndex == 1)
                MediaPlayer.Play(Stage_1);
            else if (songIndex == 2)
                MediaPlayer.Play(Stage_2);
            else if (songIndex == 3)
                MediaPlayer.Play(Stage_3);
            else if (songIndex == 4)
                MediaPlayer.Play(Stage_4);

            }
            if (!isFinished)
            {
                // Unloads the content for the current level before loading the next one.
                if (level != null)
                    level.Dispose();

                // Load the level.
                string levelPath;
                // Level files use two-digit numbers: index 7 gives cp1_07.txt, index 12 gives
                // cp1_12.txt.
                if(levelIndex >= 10)
                levelPath = string.Format("Content/Levels/cp1_{0}.txt", levelIndex);
                else
                levelPath = string.Format("Content/Levels/cp1_0{0}.txt", levelIndex);
                // The stream is disposed right after the Level constructor returns, so Level must
                // finish reading it there.
                using (Stream fileStream = TitleContainer.OpenStream(levelPath)) 
                {
                    level = new Level(ScreenManager.Game.Services, fileStream, levelIndex);
                    }
                // Indexed with the same levelIndex as the file, so each level's thresholds match
                // its row in medalTimes.
                medals = new MedalTimes(medalTimes[levelIndex]);
            }
            


        }
        /// <summary>
        /// Sets levelIndex to 0 rather than past the end, which keeps the HUD's medalTimes lookups
        /// in range.
        /// </summary>
        private void Finishedgame()
        {
            levelIndex=0;
            isFinished=true;
            
        }

        /// <summary>
        /// Steps back one so LoadNextLevel's increment lands on the same level.
        /// </summary>
        private void ReloadCurrentLevel()
        {
            --levelIndex;
            LoadNextLevel();
        }

        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // This game has a blue background. Why? Because!
            ScreenManager.GraphicsDevice.Clear(
                            ClearOptions.Target,Color.CornflowerBlue, 0, 0);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            ScreenScale=spriteBatch.GraphicsDevice.Viewport.Width/1440f;

            if (!inMenus)
            {
                level.Draw(gameTime, spriteBatch,ScreenScale);
                DrawHud(spriteBatch, gameTime);

                // If the game is transitioning between screens, it will let us
                // know how much to fade out and in. This parameter does not
                // affect the pauseAlpha value, which we use to fade to and from
                // black if the user pauses or unpauses.
                if (TransitionPosition > 0 || pauseAlpha > 0)
                {
                    // Blends the transition fade toward full black by half of pauseAlpha; with no
                    // transition and pauseAlpha at 1 this gives 0.5.
                    float alpha = MathHelper.Lerp(1f - TransitionAlpha, 1f, pauseAlpha / 2);

                    ScreenManager.FadeBackBufferToBlack(alpha);
                }
            }
            else
            {
                DrawMenu(spriteBatch);



            }
            
        }



        /// <summary>
        /// Draws the title images tinted by backColor, the charity and difficulty labels, and a
        /// 5-by-4 grid of tiles spaced 75 pixels apart. Each tile is a 54-pixel yellow border under
        /// a 50-pixel face, orange if selected, with its 1-based number centred 25 pixels in.
        /// </summary>
        private void DrawMenu(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            spriteBatch.Draw(titleScreen2, new Rectangle(0,0,spriteBatch.GraphicsDevice.Viewport.Width,spriteBatch.GraphicsDevice.Viewport.Height),backColor);
            spriteBatch.Draw(titleScreen, new Rectangle(0,0,spriteBatch.GraphicsDevice.Viewport.Width,spriteBatch.GraphicsDevice.Viewport.Height),backColor);
            spriteBatch.Draw(helpTex,new Vector2(10,10),Color.White);
            spriteBatch.Draw(helpTex, new Rectangle(298,13,294,44), Color.Orange);
            spriteBatch.Draw(helpTex, new Rectangle(300,15,290,40), Color.Black);
            spriteBatch.DrawString(font, "Press T for charity", new Vector2(305, 18), Color.Cyan);
            string Dif="";
            // Same modulo-3 mapping SetDifficulty receives when a level is chosen.
            if(difficulty%3==0)
                Dif="Easy";
            else if(difficulty%3==1)
                Dif="Medium";
            else
                Dif="Hard";
            spriteBatch.Draw(helpTex, new Rectangle(spriteBatch.GraphicsDevice.Viewport.Width/4-42,spriteBatch.GraphicsDevice.Viewport.Height/8-7,404,44), Color.Orange);
            spriteBatch.Draw(turbobar, new Rectangle(spriteBatch.GraphicsDevice.Viewport.Width/4-40,spriteBatch.GraphicsDevice.Viewport.Height/8-5,400,40), Color.Black);
            spriteBatch.DrawString(hudFont, "Difficulty (TAB): "+Dif,
                new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 4, spriteBatch.GraphicsDevice.Viewport.Height / 8), Color.Cyan);

            // Offsets the grid's top-left corner from the screen centre.
            int MenuX=spriteBatch.GraphicsDevice.Viewport.Width/2-175;
            int MenuY=spriteBatch.GraphicsDevice.Viewport.Height/2-200;

            for(int i=0; i<this.menublocks.Count; i++)
            {
                // Tile i sits in column i % 5 and row i / 5: i = 7 is column 2, row 1, at MenuX +
                // 150, MenuY + 75.
                spriteBatch.Draw(menublocks[i], new Rectangle(MenuX+(i%5)*75-2, MenuY+75*(i/5)-2, 54, 54), Color.Yellow);
                if(selectedLevel%numberOfLevels==i)
                    spriteBatch.Draw(menublocks[i], new Rectangle(MenuX+(i%5)*75, MenuY+75*(i/5), 50, 50), Color.Orange);
                else 
                    spriteBatch.Draw(menublocks[i], new Rectangle(MenuX+(i%5)*75, MenuY+75*(i/5), 50, 50), Color.Cyan);
                spriteBatch.DrawString(hudFont, ""+(i+1),new Vector2(MenuX+(i%5)*75-hudFont.MeasureString(""+(i+1)).X/2, MenuY+75*(i/5)-
                    hudFont.MeasureString(""+(i+1)).Y/2)+new Vector2(25,25), Color.White);
            }
            spriteBatch.Draw(help, new Vector2(spriteBatch.GraphicsDevice.Viewport.Width-help.Width-10, 10), Color.White);
            spriteBatch.End();


        }
        /// <summary>
        /// Draws the heads-up display.
        /// </summary>
        private void DrawHud(SpriteBatch spriteBatch, GameTime gameTime)
        {

            // Draws score, lives, timer, stage and level, medal thresholds, the turbo bar, and
            // overlays for exit, death or help. On exit it counts up the time bonus and coins and
            // records the medal; after the run it counts up the summary panel.
            Rectangle titleSafeArea = ScreenManager.GraphicsDevice.
                                            Viewport.TitleSafeArea;
            Vector2 safeAreaTopLeft = new Vector2(titleSafeArea.X, titleSafeArea.Y);
            Vector2 hudLocation = new Vector2(titleSafeArea.X + titleSafeArea.Width / 2.0f,
                                              titleSafeArea.Y + titleSafeArea.Height / 2.0f);

            spriteBatch.Begin();
            spriteBatch.Draw(HudBG, Vector2.Zero, Color.White);
            // Banked score plus the current level's coins, which are only banked on exit.
            spriteBatch.DrawString(hudFont, "Score: " + (score + level.Score).ToString(),
                safeAreaTopLeft + new Vector2(10.0f, 30), Color.Cyan);
            spriteBatch.DrawString(hudFont,"      x" +lives.ToString(),
                safeAreaTopLeft + new Vector2(10.0f, 90), Color.Cyan);
            spriteBatch.Draw(heart, new Vector2(20, 90), Color.White);
            // While playing, time runs from level.StartMillSecs; after an exit or a death it shows
            // the frozen CompletionTime. Both are in milliseconds, divided to seconds.
            if(!level.ReachedExit&&level.Player.isAlive)
                spriteBatch.DrawString(hudFont,"Time: "+   Math.Round((gameTime.TotalGameTime.TotalMilliseconds - level.StartMillSecs)/1000,2),
                safeAreaTopLeft + new Vector2(10.0f, 60), Color.Cyan);
            else spriteBatch.DrawString(hudFont,"Time: "+   Math.Round((level.CompletionTime/1000),2),
                safeAreaTopLeft + new Vector2(10.0f, 60), Color.Cyan);

            spriteBatch.DrawString(hudFont2, "Stage: " + (levelIndex / 5 + 1) + "  Level: " + ((levelIndex % 5) + 1), new Vector2(10.0f, 10), Color.Yellow);

            //Medal progress bars
            bool barDrawn=false;
            // Highlights the first medal whose limit is not yet passed, at most one. With row {10,
            // 16, 25} and 12 s elapsed, i = 1 puts the bar on the silver row at y = 200; past 25 s
            // no bar is drawn.
            for(int i=0;i<3 && !barDrawn;i++)
            {
                // CompletionTime of 0 means the level is still running, so live elapsed time is
                // used; otherwise the finished time is used.
                if(((gameTime.TotalGameTime.TotalMilliseconds-level.StartMillSecs)/1000)<medalTimes[levelIndex][i]&& (level.CompletionTime)==0)
                {
                    spriteBatch.Draw(timeBar
                        ,new Rectangle(5,150+(i*50),140,50),Color.White);
                    barDrawn=true;
                }
                else if((level.CompletionTime/1000)<medalTimes[levelIndex][i]&& (level.CompletionTime)!=0)
                {
                    spriteBatch.Draw(timeBar
                        ,new Rectangle(5,150+(i*50),140,50),Color.White);
                    barDrawn=true;
                }

            }

            spriteBatch.Draw(medalTex, new Vector2(10,150), Color.Yellow);
            spriteBatch.Draw(medalTex, new Vector2(10,200), Color.Silver);
            spriteBatch.Draw(medalTex, new Vector2(10,250), Color.Brown);
            spriteBatch.DrawString(hudFont, medalTimes[levelIndex][0]+"s", new Vector2(60,150+7), Color.Yellow);

            spriteBatch.DrawString(hudFont, medalTimes[levelIndex][1]+"s", new Vector2(60,200+9), Color.Silver);

            spriteBatch.DrawString(hudFont, medalTimes[levelIndex][2]+"s", new Vector2(60,250+11), Color.SandyBrown);



            // Stamina bar
            Color barColor = Color.Green;
            // Below 150 stamina the bar is red, below 450 orange, otherwise green.
            if (level.Player.Stamina < 150)
                barColor = Color.Red;
            else if (level.Player.Stamina < 450)
                barColor = Color.Orange;
            spriteBatch.Draw(turbobar,new Rectangle(spriteBatch.GraphicsDevice.Viewport.Width/2-55,5,100,27),Color.Black);
            spriteBatch.DrawString(hudFont,"TURBO",new Vector2(spriteBatch.GraphicsDevice.Viewport.Width/2-50,4),barColor);

            spriteBatch.Draw(turbobar, new Rectangle(spriteBatch.GraphicsDevice.Viewport.Width/2-200, 35, 400, 20), Color.Black);
            // The fill is 0.396 pixels per stamina point, so 1000 stamina fills the 396-pixel
            // inner track of the 400-pixel frame.
            spriteBatch.Draw(realTurbobar, new Rectangle(spriteBatch.GraphicsDevice.Viewport.Width/2 - 198, 37, (int)(0.396*level.Player.Stamina), 16), barColor);

            // Draw the Overlaps
            Texture2D status = null;
            // Overlay priority: exit first, then death, then help.
            if (level.ReachedExit)
            {
                status = winOverlay;
                medals.getScoreforTime(level.CompletionTime);
                // The time bonus counts up by 1 per frame; coins start at 0 and count up by 10
                // only after the bonus is fully shown.
                if (addingScore < medals.scoreForTime)
                {
                    addingScore++;
                    addingCoins = 0;
                }
                spriteBatch.DrawString(hudFont2, "Time bonus: +"+addingScore,new Vector2(250,55),Color.Cyan);
                //Coins
                if(addingScore == medals.scoreForTime && addingCoins < level.Score)
                {
                        addingCoins += 10;
                }
                spriteBatch.DrawString(hudFont2, "Coins:            +" + addingCoins, new Vector2(255, 70), Color.Cyan);
                spriteBatch.DrawString(hudFont2, medals.prize+" Medal:   +" + medals.ScoreForMedal, new Vector2(245, 40), Color.Cyan);
                int medalWon = medals.medalScore((float)(gameTime.TotalGameTime.TotalMilliseconds - level.StartMillSecs));
                // Records one medal per level: the levels reached this run (levelIndex + 1 −
                // startingLevel) against medals counted. Starting at index 3 and exiting index 5
                // gives 3, so medals are recorded until the four counters add up to 3.
                if (levelIndex + 1 - (startingLevel) > medalsEarned[0] + medalsEarned[1] + medalsEarned[2] + medalsEarned[3])//levels completed

                    if (medalWon == 200)
                        medalsEarned[3]++;
                    else if (medalWon == 100)
                        medalsEarned[2]++;
                    else if (medalWon == 60)
                        medalsEarned[1]++;
                    else
                        medalsEarned[0]++;

            }
            else if (!level.Player.IsAlive)
            {
                status = diedOverlay;
            }
            else if (needhelp)
                status = help;
            // Cleared during play so the next exit's bonus counts from 0.
            if ((level.Player.isAlive && !level.ReachedExit))
                addingScore = 0;

            if (status != null)
            {
                Vector2 overSize = new Vector2 (status.Width, status.Height);
                // Centred horizontally, with its top edge at half the safe area's centre height.
                spriteBatch.Draw(status, new Vector2(hudLocation.X - (overSize.X / 2f),
                                                    (hudLocation.Y)/2), Color.White);
            }
            //borders for final level screen
            if(isFinished || GameisOver)
            {
                //shadow
                spriteBatch.Draw(turbobar, new Rectangle(spriteBatch.GraphicsDevice.Viewport.Width/2-160,spriteBatch.GraphicsDevice.Viewport.Height/2-110,320,360), Color.Black);

                spriteBatch.Draw(turbobar, new Rectangle(spriteBatch.GraphicsDevice.Viewport.Width/2-155,spriteBatch.GraphicsDevice.Viewport.Height/2-105,310,350), Color.Yellow);

                // Bronze 60, silver 100, gold 200 each: 2 gold and 1 silver give 500. All are
                // multiples of 10, so the +10 steps hit it exactly.
                int medalScAD = medalsEarned[1]*60+medalsEarned[2]*100+ medalsEarned[3]*200;
                if (addingLevels != levelsCompleted)
                    addingLevels++;
                else if (addingG != medalsEarned[3])
                    addingG++;
                else if (addingS != medalsEarned[2])
                    addingS++;
                else if (addingB != medalsEarned[1])
                    addingB++;
                else if (addingMedalSc != medalScAD)
                    addingMedalSc += 10;
                else if (addingLivesSc < (lives * 400*difficultyChosen))
                    addingLivesSc += numberOfLevels;
                else if (addingOther != (score - addingMedalSc))
                {
                    // Steps by 50 and snaps the last step, so it stops exactly on score minus the
                    // medal score.
                    if (addingOther + 50 < score - addingMedalSc)
                        addingOther += 50;
                    else addingOther = score - addingMedalSc;
                }
                else if (mult == 0)
                {
                    // Taken from the current difficulty counter: Easy 0.75, Medium 1.25, Hard 2.
                    if (difficulty % 3 == 0)
                    {
                        Dmode = "Easy"; mult = .75f;
                    }
                    else if (difficulty % 3 == 1)
                    { Dmode = "Medium"; mult = 1.25f; }
                    else
                    {
                        Dmode = "Hard"; mult = 2;
                    }

                }
                else if (addingScore < ((score + addingLivesSc) * mult))
                {
                    // Counts to (score + lives bonus) × mult in steps of 100 with a final snap:
                    // score 5000, bonus 2400 and Hard give 14800.
                    if (addingScore + 100 < (int)((score + addingLivesSc) * mult))
                        addingScore += 100;
                    else addingScore = (int)((score + addingLivesSc) * mult);
                }
                spriteBatch.DrawString(hudFont,
                    "Levels complete:   " + addingLevels
                    +"\nGold:"+ addingG + "  Silv:" +addingS + "  Bron:" + addingB
                    +"\nTotal Medals:      "+(addingG+addingS+addingB)
                    +"\nMedal Score:      +"+addingMedalSc
                    +"\nLives left Sc:      +"+ addingLivesSc
                    +"\nOther:                +"+ addingOther
                    +"\nDifficulty: "+ Dmode
                    +"\n                          x"+ mult
                    +"\nTotal Score:        "+ addingScore
                    +"\n\n  Ctrl+Down to replay",
                    new Vector2(spriteBatch.GraphicsDevice.Viewport.Width/2-148,
                        spriteBatch.GraphicsDevice.Viewport.Height/2-100), Color.Black);



            }
            spriteBatch.End();

        }
        /// <summary>
        /// Acts only when isFinished is false, which HandleInput arranges only when Ctrl or B
        /// cleared it. It restores lives, clears the run counters and medals, then sets levelIndex
        /// to -1 so LoadNextLevel loads level index 0.
        /// </summary>
        private void GameOver()
        {
            if (!isFinished)
            {
                gameOverSound.Play();
                lives=TotalLives;
                startingLevel=0;
                levelsCompleted=0;
                for(int i=0; i<medalsEarned.Length; i++)
                    medalsEarned[i]=0;
                levelIndex = -1;
                LoadNextLevel();
            }



        }

        /// <summary>
        /// Draws the text in black one pixel down and right, then in the given colour on top,
        /// giving a drop shadow.
        /// </summary>
        private void DrawShadowedString(SpriteBatch spriteBatch, SpriteFont font,
                                string value, Vector2 position, Color color)
        {
            spriteBatch.DrawString(font, value, position + new Vector2(1.0f, 1.0f), Color.Black);
            spriteBatch.DrawString(font, value, position, color);
        }

        #endregion
    }
}
