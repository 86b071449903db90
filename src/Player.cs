using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Hook
{
    /// <summary>
    /// Player state and per-frame logic: input, physics, tile collision, stamina-limited sprint,
    /// jumps and air jumps, death and power-up timing. Update must run exactly once per frame,
    /// because several flags are cleared at its end.
    /// </summary>
    class Player
    {
        #region Gameplay variables

        // Gameplay and performance tweaking
        //-------------
        private const float MaxPowerUpTime = 6.0f;          // collectable lasts 6 seconds 
        /// <summary>
        /// Horizontal acceleration in px/s², scaled by movement. At 60 fps on the ground, one frame
        /// adds 500 px/s and drag then multiplies by 0.48, giving 240. Speed settles near 240 /
        /// 0.52 ≈ 461 px/s.
        /// </summary>
        private const float MoveAcceleration = 30000.0f;    // how fast does the player switch directions
        /// <summary>
        /// Both drag factors multiply velocity.X once per frame, so the effective drag depends on
        /// frame rate. In the air the steady state is 290 / 0.42 ≈ 690 px/s, so there the
        /// MaxMoveSpeed clamp is what limits speed.
        /// </summary>
        private const float GroundDragFactor = 0.48f;
        private const float AirDragFactor = 0.58f;
        /// <summary>
        /// Length in seconds of the powered ascent. Once jumpTime passes it, the curve stops and
        /// gravity or the air-jump branch takes over.
        /// </summary>
        private const float MaxJumpTime = 0.30f;            // how high can you jump? (long)
        private const float maxDoubleJumpTime = 0.2f;
        /// <summary>
        /// Negative because screen Y grows downward.
        /// </summary>
        private const float JumpLaunchVelocity = -4000.0f;
        /// <summary>
        /// Exponent of the ascent curve JumpLaunchVelocity × (1 − (jumpTime / MaxJumpTime)^0.14).
        /// At 0.0167 s the factor is about 0.33, giving −1333 px/s; at 0.15 s it gives about −370
        /// px/s; at 0.30 s it gives zero.
        /// </summary>
        private const float JumpControlPower = 0.14f;       // jump maneuverability 
        /// <summary>
        /// Only the value 2 enables a second air jump; any other value allows exactly one.
        /// </summary>
        public int NumberOfExtrajumps = 1;
        private bool isOnMoving = false;
        private bool isDoubleJump = false;


        /// <summary>
        /// 1 faces right, −1 faces left. Draw sets it from the sign of Velocity.X and leaves it
        /// unchanged at zero X velocity. Animations and new projectiles take it as their facing.
        /// </summary>
        public short direction = 1;// 1 means player facing right
        
        //-------------

        // Input configuration
        //------------- 
        private const float MoveStickScale = 1.0f;
        /// <summary>
        /// Used as the sprint multiplier: key movement becomes ±1.5 and the speed cap becomes 500 ×
        /// 1.5 = 750 px/s.
        /// </summary>
        private const float TurboScale = 1.5f;
        private const Buttons JumpButton = Buttons.A;
        //-------------

        float scale = 1.0f;

        Texture2D SpriteSheet;
        public Animation currentAnimation;
        List<Animation> AnimationList = new List<Animation>();
        Animation IdleAni;                                                      
        Animation RunAni;
        public Animation deadAni;
        Animation JumpingAni;
        public bool isEgg = false;

        public Color[] AnimationData;

        Texture2D pixelImage;
        // audios 
        private SoundEffect killedSound;
        private SoundEffect jumpSound;
        private SoundEffect fallSound;
        private SoundEffect SteelBallDeath;             // audio collisions
        //

        // positions
        private Level level;

        /// <summary>
        /// Decremented only by OnKilled(Enemy); Reset leaves it unchanged.
        /// </summary>
        int lives = 3;
        public int Lives { get { return lives; } }

        public Level Level {  get { return level; } }
        
        public bool isAlive = true;
        public bool IsAlive {  get { return isAlive; } }

        #endregion

        #region Collision
        // Physics state
        public Vector2 Position
        {
            get
            {
                return position;
            }
            set 
            {
                position = value;
            }
        }
        Vector2 position;
        /// <summary>
        /// Bottom edge of the box after the previous collision pass. A tile counts as ground only
        /// if this was at or above the tile's top, so the player lands on tops but not when
        /// overlapping a tile from the side or below.
        /// </summary>
        float previousBottom;
        public Vector2 Velocity
        {
            get { return velocity; }
            set 
            {
                velocity = value;
            }
        }
        Vector2 velocity;
        #endregion

        #region player states 
        private float powerUpTime = 0.0f;
        public bool IsPoweredUp {  get { return powerUpTime > 0.0f; } }
        private readonly Color[] poweredUpColors =
        {
            Color.Red, Color.Blue, Color.Orange, Color.Yellow
        };
        private SoundEffect powerUpSound;
        private float turbo = 1.0f;
        /// <summary>
        /// Sprint budget in milliseconds: 1000 is one second of sprint, drained and refilled one
        /// unit per elapsed millisecond.
        /// </summary>
        private float stamina = 1000.0f;
        /// <summary>
        /// Time the sprint input last went down or up; drives the two-second refill lockout after
        /// stamina runs out.
        /// </summary>
        private TimeSpan staminaStartTime;
        private bool isTurbo = false;
        private bool prevIsTurbo = false;
        public float Stamina { get { return stamina; } }

        Texture2D projTex;

        // Check if the player is standing on a level thats a solid surface.
        bool isOnGround;
        public bool IsOnGround { get { return isOnGround; } }

        private float MaxMoveSpeed = 500.0f;
        public float GravityAcceleration = 6400.0f; //6400
        public float MaxFallSpeed = 650.0f;
        private int numberOfJumps = 0;

        /// <summary>
        /// Built from currentAnimation.origin, so currentAnimation must be set before this is read.
        /// The extra −12 shifts the box left of the sprite origin.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - (currentAnimation.origin.X * scale)) - 12 + localBounds.X;
                int top = (int)Math.Round(Position.Y - (currentAnimation.origin.Y * scale)) + localBounds.Y;
                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        #endregion

        #region Movements

        float movement;
        

        /// <summary>
        /// GetInput only ever sets isJumping to true, and Update clears it at the end of every
        /// frame. wasJumping keeps last frame's value, so a jump starts only on a fresh press.
        /// </summary>
        bool isJumping;
        bool wasJumping;
        /// <summary>
        /// Seconds into the current ascent; 0 means no ascent is in progress.
        /// </summary>
        float jumpTime;
        Rectangle localBounds;
        #endregion

        // projectile
        private List<Projectile> projectiles = new List<Projectile>();

        private TimeSpan LastProjectileFired = TimeSpan.FromSeconds(0);
        private TimeSpan TimeBetweenProjectiles = TimeSpan.FromSeconds(0.5);

        /// <summary>
        /// Used only by the standing-on tests for moving and rotating tiles, which take the feet as
        /// 70 px below currentAnimation.Position.
        /// </summary>
        private int PlayerHeight = 140;

        /// <summary>
        /// LoadContent must run before Reset, because Reset assigns IdleAni.
        /// </summary>
        public Player(Level level, Vector2 position)
        {
            this.level = level;

            LoadContent();
            Reset(position);
        }

        #region Load Content of player 
        public void LoadContent()
        {
            
            SpriteSheet = level.Content.Load<Texture2D>("Sprites/Player/SpriteSheet4");

            projTex = level.Content.Load<Texture2D>("Projectiles/stars");

            pixelImage = level.Content.Load<Texture2D>("Sprites/Player/PixelIntersection");
            // GetData fills exactly Width × Height elements, so the array is sized to the texture.
            AnimationData = new Color[pixelImage.Width * pixelImage.Height];
            pixelImage.GetData<Color>(AnimationData);

            

            // Idle arguments (Texture2D texture, Vector2 position, int frameWidth, int frameHeight, int frameCount, int frameTime, Color color, float scale, bool looping)
            int FrameHeight = 76;
            int FrameWidth = 60;
            IdleAni = new Animation(SpriteSheet, position, FrameWidth, FrameHeight, 2, 200, Color.White, scale, true, false, direction, 0, 0);

            AnimationList.Add(IdleAni);

            // RunAni arguments (Texture2D texture, Vector2 position, int frameWidth, int frameHeight, int frameCount, int frameTime, Color color, float scale, bool looping, int direction, int row, int column)
            RunAni = new Animation(SpriteSheet, position, FrameWidth, FrameHeight, 7, 50, Color.White, scale, true, false, direction, 0, 1);

            AnimationList.Add(RunAni);

            // Dead arguments(int frameWidth, int frameHeight, int frameCount, int frameTime, Color color, float scale, bool looping, int direction, int row, int column)
            deadAni = new Animation(SpriteSheet, position, FrameWidth, FrameHeight, 3, 50, Color.White, scale, false, false, direction, 4, 0);

            AnimationList.Add(deadAni);

            // Jumping arguments (Texture2D texture, Vector2 position, int frameWidth, int frameHeight, int frameCount, int frameTime, Color color, float scale, bool looping)
            JumpingAni = new Animation(SpriteSheet, position, FrameWidth, FrameHeight, 2, 200, Color.White, scale, true, false, direction, 2, 0);
            AnimationList.Add(JumpingAni);

            // Set here so BoundingRectangle has an origin before the first Reset or Update.
            currentAnimation = IdleAni;

            // With scale 1 and a 60×76 idle frame: width is 60, height 76, and top 76 − 76 = 0, so
            // localBounds is (0, 0, 60, 76). left (30) is not used.
            int width = (int)(IdleAni.FrameWidth * scale);
            int left = (int)(IdleAni.FrameWidth * scale) - width /2;
            int height = (int)(IdleAni.FrameHeight * scale);
            int top = (int)((IdleAni.FrameHeight * scale) - height);

            localBounds = new Rectangle(0, top, width, height);

            // Load Sound
             killedSound = this.Level.Content.Load<SoundEffect>("Sounds/PlayerKilled");
             jumpSound = this.Level.Content.Load<SoundEffect>("Sounds/PlayerJump");
             fallSound = this.Level.Content.Load<SoundEffect>("Sounds/PlayerFall");
             powerUpSound = this.Level.Content.Load<SoundEffect>("Sounds/PowerUp");
             SteelBallDeath = this.Level.Content.Load<SoundEffect>("Sounds/SteelballDeath");
        }
        #endregion

        /// <summary>
        /// Resets the player to life.
        /// </summary>
        public void Reset(Vector2 position)
        {
            // Restores only position, velocity, life, animation and power-up; lives, stamina and
            // jump counters carry over.
            Position = position;
            Velocity = Vector2.Zero;
            isAlive = true;
            currentAnimation = IdleAni;
            powerUpTime = 0;
        }

        #region Update and draw

        // Update player logic and states
        public void Update(GameTime gameTime, KeyboardState keyboardState, GamePadState gamePadState)
        {
            // Input comes first so physics sees this frame's movement and jump. The deadly check
            // comes after the move, so it tests the new position.
            GetInput(keyboardState, gamePadState, gameTime);

            ApplyPhysics(gameTime);

            CheckDeadlyBounds(gameTime);

            // Count down the power up time.
            if (IsPoweredUp)
                powerUpTime = Math.Max(0.0f, powerUpTime - (float)gameTime.ElapsedGameTime.TotalSeconds);

            #region animations and state things
            // Landing refunds air jumps and replaces the jump animation set by DoJump with run or
            // idle.
            if (IsAlive && IsOnGround == true)
            {
                numberOfJumps = 0;
                // set to idle or running
                if (Math.Abs(Velocity.X) > 0.0f)
                {
                    currentAnimation = RunAni;
                }
                else
                {
                    currentAnimation = IdleAni;
                }
            }

            bool playerIsOnRotateTile = false;
            // Forces idle while standing on a rotating block with no arrow, D-pad or A input held,
            // even when Velocity.X is nonzero.
            foreach (RotatingBlock block in level.rotateTiles)
            {
                if (keyboardState.IsKeyUp(Keys.Up) && keyboardState.IsKeyUp(Keys.Left) && keyboardState.IsKeyUp(Keys.Right) &&
                    gamePadState.IsButtonUp(Buttons.DPadUp) && gamePadState.IsButtonUp(Buttons.DPadRight) && gamePadState.IsButtonUp(Buttons.DPadLeft)
                    && gamePadState.IsButtonUp(Buttons.A) && block.PlayerIsOn) playerIsOnRotateTile = true;
            }
            if (playerIsOnRotateTile) currentAnimation = IdleAni;


            // Checked last so the dead animation wins over any choice made above this frame.
            if (!IsAlive && currentAnimation != deadAni) { currentAnimation = deadAni; }

            // Synced after physics, so during the next frame's HandleCollisions this still holds
            // this frame's final position, not the newly moved one.
            currentAnimation.Position = position;
            currentAnimation.Update(gameTime, direction);
            UpdateProjectiles(gameTime);

            // Needed for release detection: without clearing isJumping here, DoJump would never
            // see the button released.
            movement = 0.0f;
            isJumping = false;
        }
        #endregion


        #region death states 
        /// <summary>
        /// Checks if the player touches any of the level's deadly bounds
        /// </summary>
        private void CheckDeadlyBounds(GameTime gameTime)
        {


            // Sets isAlive only; lives are not changed here.
            foreach (Rectangle bound in level.DeadlyBounds)
                if (isAlive && BoundingRectangle.Intersects(bound))
                {
                    isAlive = false;
                    killedSound.Play();
                }
        }
        #endregion
        #region speed movement 

        /// <summary>
        /// Gets player horizontal movement and jump commands from input.
        /// </summary>
        private void GetInput(KeyboardState keyboardState, GamePadState gamePadState, GameTime gameTime)
        {
            // Reset every frame; it stays 1.5 only while sprint is held and stamina remains.
            turbo = 1.0f;
            
            // Get analog horizontal movement.
            movement = gamePadState.ThumbSticks.Left.X * MoveStickScale;

            // Dead zone: stick deflection under half is ignored. Stick movement is not multiplied
            // by turbo; keys and D-pad below overwrite it with ±turbo.
            if (Math.Abs(movement) < 0.5f)
                movement = 0.0f;

            // Check if player is turbo 

            if (gamePadState.IsButtonDown(Buttons.RightTrigger) || keyboardState.IsKeyDown(Keys.LeftShift))
            {
                isTurbo = true;
                turbo = TurboScale;
                // Start edge of a sprint.
                if (!prevIsTurbo && isTurbo)
                    staminaStartTime = gameTime.TotalGameTime;

                // TimeSpan.Milliseconds is the whole-millisecond part, so at 60 fps each frame
                // drains 16 and full stamina lasts about 63 frames.
                stamina -= gameTime.ElapsedGameTime.Milliseconds;
                if (stamina < 0.0f)
                    stamina = 0.0f;
            }
            else
            {
                isTurbo = false;
                // Release edge; this starts the refill lockout clock.
                if (prevIsTurbo && !isTurbo)
                    staminaStartTime = gameTime.TotalGameTime;

                // Refill waits only when stamina is exactly 0: after emptying and releasing at 10
                // s, refill resumes at 12 s. If released with stamina left, it refills at once, 16
                // per frame at 60 fps.
                if (stamina == 0 && (gameTime.TotalGameTime.TotalSeconds - staminaStartTime.TotalSeconds) < 2)
                { }
                else
                    stamina += gameTime.ElapsedGameTime.Milliseconds;

                if (stamina > 1000.0f)
                    stamina = 1000.0f;

            }

            // An empty budget cancels the speed boost even while sprint is still held.
            if (stamina == 0.0f)
                turbo = 1.0f;

            // Stored after both branches so the next frame can detect start and release edges.
            prevIsTurbo = isTurbo;

            /// Move left with controller configuration  
            if (gamePadState.IsButtonDown(Buttons.DPadLeft) || keyboardState.IsKeyDown(Keys.Left) || keyboardState.IsKeyDown(Keys.A))
            {
                // Keys and D-pad replace the stick value; left wins when both directions are held.
                movement = -1.0f * turbo;
            }

            /// Move right with controller configuration 
            else if (gamePadState.IsButtonDown(Buttons.DPadRight) || keyboardState.IsKeyDown(Keys.Right) || keyboardState.IsKeyDown(Keys.D))
            {
                movement = 1.0f * turbo;
            }

            // Check if the player wants to jump
            if (gamePadState.IsButtonDown(Buttons.A) || keyboardState.IsKeyDown(Keys.Space) ||
                keyboardState.IsKeyDown(Keys.Up) || keyboardState.IsKeyDown(Keys.W))
            {
                isJumping = true;
            }
            else if (!(isJumping) && !(IsOnGround))
            {
                if (gamePadState.IsButtonDown(Buttons.A) || keyboardState.IsKeyDown(Keys.Space) ||
                   keyboardState.IsKeyDown(Keys.Up))
                {
                    isDoubleJump = true;
                }
                else isDoubleJump = keyboardState.IsKeyDown(Keys.W);
            }

            // Fire a star with F or Y, at most one every TimeBetweenProjectiles.
            if ((keyboardState.IsKeyDown(Keys.F) || gamePadState.IsButtonDown(Buttons.Y)) &&
                gameTime.TotalGameTime - LastProjectileFired >= TimeBetweenProjectiles)
            {
                LastProjectileFired = gameTime.TotalGameTime;
                AddProjectile();
            }

        }
        #endregion

        #region shoot projectiles 
        /// <summary>
        /// The projectile takes the player's position and facing at spawn time.
        /// </summary>
        private void AddProjectile()
        {
            Projectile proj = new Projectile();

            Animation dart = new Animation(projTex, position, 32, 32, 4, 50, Color.White, 1.0f, true, false, direction, 0, 0);

            proj.Initialize(dart, position, direction);

            projectiles.Add(proj);
        }
        #endregion
        
        #region Update Projectiles
        private void UpdateProjectiles(GameTime gameTime)
        {
            for(int i = 0; i < projectiles.Count; i++)
            {
                projectiles[i].Update(gameTime);

                if (projectiles[i].Active == false)
                    projectiles.RemoveAt(i);
            }
        }
        #endregion

        /// <summary>
        /// Most controls 
        /// </summary>
        public void ApplyPhysics(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            Vector2 previousPosition = Position;

            // A dead player keeps its last velocity but does not move.
            if (IsAlive)
            {
                // Base velocity is a combination of horizontal movement control and
                // acceleration downward due to gravity.
                velocity.X += movement * MoveAcceleration * elapsed;
                // At 60 fps gravity adds 6400 × 0.0167 ≈ 107 px/s per frame, reaching the 650 px/s
                // fall cap in about six frames from rest.
                velocity.Y = MathHelper.Clamp(velocity.Y + GravityAcceleration * elapsed, -MaxFallSpeed, MaxFallSpeed);

                // Called after the clamp, so a jump value such as −1333 px/s is not limited by
                // MaxFallSpeed.
                velocity.Y = DoJump(velocity.Y, gameTime);


                // Apply pseudo-drag horizontally.
                if (IsOnGround)
                    velocity.X *= GroundDragFactor;
                else
                    velocity.X *= AirDragFactor;

                // Prevent the player from running faster than his top speed.
                velocity.X = MathHelper.Clamp(velocity.X, -MaxMoveSpeed * turbo, MaxMoveSpeed * turbo);


                // Apply velocity.
                Position += velocity * elapsed;
                // Rounded to whole pixels so the integer collision boxes match the position and
                // the stopped checks below compare exact values. A step under half a pixel, such
                // as 20 px/s × 0.0167 s = 0.33 px, rounds back and counts as stopped.
                Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));

                // If the player is now colliding with the level, separate them.
                HandleCollisions();

                // If the collision stopped us from moving, reset the velocity to zero.
                if (Position.X == previousPosition.X)
                    velocity.X = 0;

                // On the ground, gravity moves the player about 1.8 px down and collision pushes
                // it back to the same Y. velocity.Y is then zeroed, so it does not build up
                // between frames.
                if (Position.Y == previousPosition.Y)
                    velocity.Y = 0;
            }
        }
        /// <summary>
        /// Calculates the Y velocity accounting for jumping and
        /// animates accordingly.
        /// </summary>
        /// <remarks>
        /// During the accent of a jump, the Y velocity is completely
        /// overridden by a power curve. During the decent, gravity takes
        /// over. The jump velocity is controlled by the jumpTime field
        /// which measures time into the accent of the current jump.
        /// </remarks>
        /// <param name="velocityY">
        /// The player's current velocity along the Y axis.
        /// </param>
        /// <returns>
        /// A new Y velocity if beginning or continuing a jump.
        /// Otherwise, the existing Y velocity.
        /// </returns>
        private float DoJump(float velocityY, GameTime gameTime)
        {
            // If the player wants to jump
            if (isJumping)
            {
                // Begin or continue a jump
                if ((!wasJumping && (IsOnGround || isOnMoving) || jumpTime > 0.0f))
                {

                    // jump sound if the player is starting now
                    if (jumpTime == 0.0f)
                        jumpSound.Play();

                    // A jump begins only on a fresh press while on ground or a rotating block, and
                    // continues while jumpTime is above 0. The sound plays on the first frame
                    // only.
                    jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                }

                

                // Inside the ascent window the curve fully replaces the vertical velocity, gravity
                // included.
                if (0.0f < jumpTime && jumpTime <= MaxJumpTime)
                {
                    // uppgång som ej har nått sitt fulla långhopp
                    currentAnimation = JumpingAni;

                    // Fully override the vertical velocity with a power curve that gives players more control over the top of the jump
                    velocityY = JumpLaunchVelocity * (1.0f - (float)Math.Pow(jumpTime / MaxJumpTime, JumpControlPower));

                    
                }

                else
                {

                    // HOPPA DUBBELHOPP HÄR
                    if (velocityY > -MaxFallSpeed * MaxJumpTime / 1 && wasJumping == false && numberOfJumps < 1) 
                    {

                        // Air jump. jumpTime is 0 here after a release, so this gives −4000 × 0.3
                        // = −1200 px/s. It is allowed only while not rising faster than 650 × 0.3
                        // = 195 px/s. Bumping jumpTime above 0 lets later held frames continue
                        // along the normal curve.
                        velocityY = JumpLaunchVelocity * (MaxJumpTime - (float)Math.Pow(jumpTime / MaxJumpTime, JumpControlPower));
                        jumpSound.Play();
                        jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        numberOfJumps++;
                    }
                    else if (velocityY > -MaxFallSpeed * MaxJumpTime / 1 && wasJumping == false && NumberOfExtrajumps == 2 && numberOfJumps < 2)
                    {
                        // Second air jump, only with NumberOfExtrajumps == 2: −3200 × 0.3 = −960
                        // px/s.
                        velocityY = -3200 * (MaxJumpTime - (float)Math.Pow(jumpTime / MaxJumpTime, JumpControlPower));
                        jumpSound.Play();
                        jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        numberOfJumps++;
                    }
                    else
                        jumpTime = 0.0f;
                }
            }
            else
            {
                // Releasing ends the ascent. Holding past MaxJumpTime also reaches the zeroing
                // branch above. Since wasJumping stays true, no new jump starts until the button
                // is released and pressed again.
                jumpTime = 0.0f;
            }
            wasJumping = isJumping;

            return velocityY;
        }

        /// <summary>
        /// Detects and resolves all collisions between the player and his neighboring tiles.
        /// When a collision is detected, the player is pushed away along one axis to prevent overlapping.
        /// </summary>
        private void HandleCollisions()
        {
            // The tile range is computed once from the box before any resolution. Ceiling − 1
            // keeps an edge lying exactly on a tile boundary from pulling in the next tile.
            Rectangle bounds = BoundingRectangle;
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

            // Reset flag to search for ground collision.
            isOnGround = false;

            #region bounds

            // MovableTile Bound Checks
            foreach (MovableTile tile in level.movableTiles)
            {


                //Player is on?
                tile.PlayerIsOn = false;
                // On a movable tile when feet (Position.Y + 70) reach the tile top + 1 while
                // Position.Y is no lower than top + 2, and the box extends at most half its width
                // past either tile edge.
                if ((((currentAnimation.Position.Y + PlayerHeight / 2) >= (tile.BoundingRectangle.Top + 1))) && ((currentAnimation.Position.Y <= (tile.BoundingRectangle.Top + 2))) && BoundingRectangle.Left >= (tile.BoundingRectangle.Left - BoundingRectangle.Width / 2) && BoundingRectangle.Right <= (tile.BoundingRectangle.Right + BoundingRectangle.Width / 2))
                    tile.PlayerIsOn = true;

                // Each resolution returns corrected bounds that the next test must use. Order is
                // moving tiles, then rotating tiles, then grid tiles; isOnGround is rebuilt from
                // all of them.
                bounds = HandleCollision(bounds, tile.Collision, tile.BoundingRectangle, false);

            }
            //Isonflyingthing
            isOnMoving = false;
            // isOnMoving is rebuilt each pass, and only a non-deadly rotating block sets it.
            // DoJump accepts it in place of ground to start a jump. The side tolerance here is
            // twice the box width.
            for (int i = 0; i < level.rotateTiles.Count; i++)
            {


                //Player is on?
                level.rotateTiles[i].PlayerIsOn = false;
                // Deadly blocks never count as stood on.
                if (!level.rotateTiles[i].IsDeadly)
   
                    if ((((currentAnimation.Position.Y + PlayerHeight / 2) >= (level.rotateTiles[i].Bounds.Top + 1))) && ((currentAnimation.Position.Y <= (level.rotateTiles[i].Bounds.Top))) && BoundingRectangle.Left >= (level.rotateTiles[i].Bounds.Left - BoundingRectangle.Width * 2) && BoundingRectangle.Right <= (level.rotateTiles[i].Bounds.Right + BoundingRectangle.Width * 2))
                    {
                        level.rotateTiles[i].PlayerIsOn = true;
                        isOnMoving = true;
                    }


                // Deadly blocks kill on any overlap instead of pushing the player out.
                if (level.rotateTiles[i].IsDeadly)
                    bounds = HandleCollision(bounds, TileCollision.Impassable, level.rotateTiles[i].Bounds, true);
                else
                    bounds = HandleCollision(bounds, TileCollision.Impassable, level.rotateTiles[i].Bounds, false);
            }

            // For each potentially colliding tile,
            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    // If this tile is collidable,
                    TileCollision collision = Level.GetCollision(x, y);
                    // Passable and Deadly grid tiles are not resolved, so the player can overlap a
                    // Deadly tile.
                    if (collision != TileCollision.Passable && collision != TileCollision.Deadly)
                    {
                        // Determine collision depth (with direction) and magnitude.
                        Rectangle tileBounds = Level.GetBounds(x, y);
                        Vector2 depth = RectangleExtensions.GetIntersectionDepth(bounds, tileBounds);
                        // Zero depth means the rectangles do not overlap.
                        if (depth != Vector2.Zero)
                        {
                            float absDepthX = Math.Abs(depth.X);
                            float absDepthY = Math.Abs(depth.Y);

                            // Resolve the collision along the shallow axis.
                            if (absDepthY < absDepthX || collision == TileCollision.Platform)
                            {


                                // Ignore platforms, unless we are on the ground.
                                if (previousBottom <= tileBounds.Top)
                                    isOnGround = true;

                                // Resolve the collision along the Y axis.
                                if (collision == TileCollision.Impassable || IsOnGround)
                                {
                                    // Refreshed after every push so later tiles test against the
                                    // corrected box. Platforms are resolved only on Y, and only
                                    // when landing from above.
                                    Position = new Vector2(Position.X, Position.Y + depth.Y);
                                    bounds = BoundingRectangle;
                                }
                            }
                            else if (collision == TileCollision.Impassable) // Ignore platforms.
                            {
                                // Resolve the collision along the X axis.
                                Position = new Vector2(Position.X + depth.X, Position.Y);

                                // Perform further collisions with the new bounds.
                                bounds = BoundingRectangle;
                            }
                        }
                    }
                }
            }
            #endregion 
            // Save the new bounds bottom.
            previousBottom = bounds.Bottom;
        }

        /// <summary>
        /// Separates the Moving (and rotatingBlock) tiles of the map, returns bounds. Then it checks for collision and resolves.
        /// </summary>
        private Rectangle HandleCollision(Rectangle bounds, TileCollision collision, Rectangle tileBounds, bool isDeadly)
        {
            // Applies the same shallow-axis rules as the grid loop to one rectangle.
            Vector2 depth = RectangleExtensions.GetIntersectionDepth(bounds, tileBounds);
            if (depth != Vector2.Zero)
            {
                if (isDeadly)
                {
                    // Kill effects run only on the alive-to-dead transition. The box is returned
                    // unchanged with no push-out, and lives are not decremented.
                    if (isAlive)
                    {
                        OnKilled("steelball");
                        if(currentAnimation != deadAni)
                        currentAnimation = deadAni;
                    }
                    isAlive = false;
                    return bounds;
                }

                    
                float absDepthX = Math.Abs(depth.X);
                float absDepthY = Math.Abs(depth.Y);

                // Resolve the collision along the shallow axis.
                if (absDepthY < absDepthX || collision == TileCollision.Platform)
                {
                    // Ignore platforms, unless we are on the ground.
                    if (previousBottom <= tileBounds.Top)
                        isOnGround = true;

                    // Resolve the collision along the Y axis.
                    if (collision == TileCollision.Impassable || IsOnGround)
                    {
                        
                        Position = new Vector2(Position.X, Position.Y + depth.Y);
                        bounds = BoundingRectangle;

                    }
                }
                else if (collision == TileCollision.Impassable) // Ignore platforms.
                {
                    // Resolve the collision along the X axis.
                    Position = new Vector2(Position.X + depth.X, Position.Y);


                    // Perform further collisions with the new bounds.
                    bounds = BoundingRectangle;
                }


            }
            return bounds;
        }

        /// <summary>
        /// Decrements lives on every call, even when already dead.
        /// </summary>
        public void OnKilled(Enemy killedBy)
        {
            isAlive = false;

            if(!(BoundingRectangle.Top < -(Tile.Width * level.Height)))
                fallSound.Play();
            lives--;
        }

        /// <summary>
        /// Only "steelball" has an effect: it plays the sound and switches animation, but neither
        /// clears isAlive nor changes lives.
        /// </summary>
        public void OnKilled(string name)
        {
            if (name == "steelball")
            {
                SteelBallDeath.Play();
                if (currentAnimation != deadAni) { currentAnimation = deadAni; }
            }
        }

        public void OnReachedExit()
        {

        }

        /// <summary>
        /// Draws the animated player.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, float cameraZoom)
        {

            // update direction
            if (this.Velocity.X > 0.0f)
                direction = 1;
            else if (this.Velocity.X < 0.0f)
                direction = -1;

            Color color;
            if (IsPoweredUp)
            {
                float t = (float)gameTime.TotalGameTime.TotalSeconds + powerUpTime / MaxPowerUpTime;
                t *= 20.0f;
                int colorIndex = (int)t % poweredUpColors.Length;
                color = poweredUpColors[colorIndex];
            }
            else
            {
                color = Color.White;
            }


            // Draw player
            currentAnimation.color = color;
            currentAnimation.Draw(spriteBatch, gameTime);

            // Projectiles are drawn after the player, so they appear on top.
            foreach (Projectile proj in projectiles)
                proj.Draw(spriteBatch, gameTime, cameraZoom);
        }
        #endregion

        #region Powerups
        /// <summary>
        /// Called when the player has been powered up.
        /// </summary>
        public void PowerUp()
        {
            // Restarts at the full 6 s; a second pickup does not add to the time left.
            powerUpTime = MaxPowerUpTime;
            powerUpSound.Play();
        }


        #endregion
    }
}
