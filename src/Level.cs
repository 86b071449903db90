using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System.Threading;
namespace Hook
{
    /// <summary>
    /// A uniform grid of tiles with collections of gems and enemies.
    /// The level owns the player and controls the game's win and lose
    /// conditions as well as scoring.
    /// </summary>
    class Level : IDisposable
    {
        // Physical structure of the level.
        private Tile[,] tiles;
        /// <summary>
        /// Milliseconds from the first Update of the current life until death or the exit. Update
        /// recomputes it every frame in both of those states.
        /// </summary>
        public float CompletionTime = 0;
        private List<List<Layer>> layers = new List<List<Layer>>();

        public List<Event> Events = new List<Event>();
        public Nuke nuke;


        // Entities in the level.
        public Player Player
        {
            get { return player; }
        }
        Player player;

        // Entities used for events:

        public List<Rectangle> DeadlyBounds = new List<Rectangle>();


        /// <summary>
        /// Ring of the indices of the last three events that went inactive. IndexaddCount % 3 picks
        /// the slot to overwrite.
        /// </summary>
        byte IndexaddCount =0;
        byte[] lastThreeIndices = new byte[3] {120,120,120};


        /// <summary>
        /// False until the first Update after construction or StartNewLife, so timing starts when
        /// play starts rather than when loading ends.
        /// </summary>
        bool isStarted =false;
        public float StartMillSecs =0;
        /// <summary>
        /// Zero means the clock is still running. The first frame of death or of reaching the exit
        /// stores the end time, and later frames keep it.
        /// </summary>
        float EndMillSecs =0;

        List<ButtonTile>  buttonTiles = new List<ButtonTile>();
   
        public List<Door> Doors = new List<Door>();
        public List<RocketTile> Rockets = new List<RocketTile>();
        public List<BreakingTile> BreakingTiles = new List<BreakingTile>();
        public List<RockTile> rockTiles = new List<RockTile>();
        public List<RotatingBlock> rotateTiles = new List<RotatingBlock>();
        public List<CrushingDoor> deadlydoors = new List<CrushingDoor>();

        const int EntityLayer = 2;
        Vector2 tileDisplacement = new Vector2(0, 10);

        // Key locations in the level.        
        private Vector2 start;
        /// <summary>
        /// Tile centres are never negative, so (-1, -1) can only mean no 'X' has been read yet.
        /// LoadTiles relies on this to reject maps without an exit.
        /// </summary>
        private static readonly Point InvalidPosition = new Point(-1, -1);
        Point exit = InvalidPosition;
        List<Gem> gems = new List<Gem>();

        /// <summary>
        /// Only LoadVarietyTile draws from this generator, so the same map text picks the same
        /// block variations on every load.
        /// </summary>
        Random random = new Random(354668); // Arbitrary, but constant seed

        // Level game state.
        public int Score
        {
            get { return score; }
            set { score = value; }
        }
        int score;

        public bool ReachedExit
        {
            get { return reachedExit; }
        }
        bool reachedExit;

        public TimeSpan TimeRemaining
        {
            get { return timeRemaining; }
        }
        TimeSpan timeRemaining;

        const int PointsPerSecond = 0;

        // Level content.        
        public ContentManager Content
        {
            get { return content; }
        }
        ContentManager content;

        SoundEffect exitReachedSound;

        List<Enemy> enemies = new List<Enemy>();
        // Level movable tiles
        public List<MovableTile> movableTiles = new List<MovableTile>();

        /// <summary>
        /// Countdown between event passes. updateTimer resets it to 11000 ms, which is 11 seconds,
        /// after each pass.
        /// </summary>
        public TimeSpan Timer = TimeSpan.FromMilliseconds(11000);
        /// <summary>
        /// Unseeded, unlike random, so the numbers it produces differ from run to run.
        /// </summary>
        Random eventRandom = new Random();

        // The camera.
        Camera2d camera = new Camera2d();

        // Add addtional camera value

        float addedCameraZoom = 0.2f;


        #region Loading

        /// <summary>
        /// Constructs a new level.
        /// </summary>
        /// <param name="serviceProvider">
        /// The service provider that will be used to construct a ContentManager.
        /// </param>
        /// <param name="fileStream">
        /// A stream containing the tile data.
        /// </param>
        public Level(IServiceProvider serviceProvider, Stream fileStream, int levelIndex)
        {
            // Create a new content manager to load content used just by this level.
            content = new ContentManager(serviceProvider, "Content");

            timeRemaining = TimeSpan.FromMinutes(2.0);

            nuke = new Nuke(this);
            // Load the level and ensure all of the lines are the same length.
            LoadTiles(fileStream);

            int backgroundIndex = 1;

            // Load background layers and backdrops according to level index.

            int layerGroupCount = Width * Tile.Width / 500 + 1;
            // One group per 500 pixels of level width, plus one, and the loop adds four more. A
            // level 2000 pixels wide gives 2000 / 500 + 1 = 5, so 9 groups are made.
            for (int i = 0; i < layerGroupCount + 4; ++i)
            {
                var layerGroup = new List<Layer>();
                // Every group must hold the same number of layers, in the same order. Draw indexes
                // layers[j][i] using the count of layers[0].
                layerGroup.Add(new Layer(Content, "Backgrounds/Sky_" + backgroundIndex, 0.1f, levelIndex));
                layerGroup.Add(new Layer(Content, "Backgrounds/Mountain_" + backgroundIndex, 0.5f, 3, levelIndex));
                layerGroup.Add(new Layer(Content, "Backgrounds/Horizon_" + 2, 0.3f, 0, levelIndex));
                layers.Add(layerGroup);
            }

            // Load sounds.
            exitReachedSound = Content.Load<SoundEffect>("Sounds/ExitReached");

        }
        /// <summary>
        /// Iterates over every tile in the structure file and loads its
        /// appearance and behavior. This method also validates that the
        /// file is well-formed with a player start point, exit, etc.
        /// </summary>
        /// <param name="fileStream">
        /// A stream containing the tile data.
        /// </param>
        private void LoadTiles(Stream fileStream)
        {
            // Load the level and ensure all of the lines are the same length.
            int width;
            List<string> lines = new List<string>();
            using (StreamReader reader = new StreamReader(fileStream))
            {
                // The first line fixes the width. An empty stream makes ReadLine return null, so
                // line.Length throws before any tile is created.
                string line = reader.ReadLine();
                width = line.Length;
                while (line != null)
                {
                    lines.Add(line);
                    // The line is added before the check, so lines.Count in the message is the
                    // 1-based number of the offending line.
                    if (line.Length != width)
                        throw new Exception(String.Format("The length of line {0} is different from all preceeding lines.", lines.Count));
                    line = reader.ReadLine();
                }
            }

            // Allocate the tile grid.
            tiles = new Tile[width, lines.Count];

            // Loop over every tile position,
            for (int y = 0; y < Height; ++y)
            {
                for (int x = 0; x < Width; ++x)
                {
                    // to load each tile.
                    char tileType = lines[y][x];
                    tiles[x, y] = LoadTile(tileType, x, y);
                }
            }
            // Verify that the level has a beginning and an end.
            if (this.Player == null)
                throw new NotSupportedException("A level must have a starting point.");
            if (exit == InvalidPosition)
                throw new NotSupportedException("A level must have an exit.");

        }
        /// <summary>
        /// Loads an individual tile's appearance and behavior.
        /// </summary>
        /// <param name="tileType">
        /// The character loaded from the structure file which
        /// indicates what should be loaded.
        /// </param>
        /// <param name="x">
        /// The X location of this tile in tile space.
        /// </param>
        /// <param name="y">
        /// The Y location of this tile in tile space.
        /// </param>
        /// <returns>The loaded tile.</returns>
        private Tile LoadTile(char tileType, int x, int y)
        {
            // Characters that mark entities return an empty tile of their own. The entity is kept
            // in a list and draws itself. Any character not listed throws, reporting its tile
            // coordinates.
            switch (tileType)
            {
                // Blank space
                case '.':
                    return new Tile(null, TileCollision.Passable);

                // Exit
                case 'X':
                    return LoadExitTile(x, y);

                // Teleportter
                case '^':
                    return LoadTile("teleporter_top", TileCollision.Passable);

                // Gem
                case 'G':
                    return LoadGemTile(x, y, false);

                // PowerUp
                case 'P':
                    return LoadGemTile(x, y, true);


                //Platform block
                case '-':
                    return LoadTile("Platform", TileCollision.Platform);

                // Enemy
                case 'A':
                    return LoadEnemyTile(x, y, "MonsterA");

                // Platform block
                case '~':
                    return LoadVarietyTile("BlockB", 2, TileCollision.Platform);

                // Passable block
                case ':':
                    return LoadVarietyTile("BlockB", 2, TileCollision.Passable);

                // Player 1 start point
                case '1':
                    return LoadStartTile(x, y);

                case '[':
                    return LoadTile("Brown_1", TileCollision.Impassable);

                case ']':
                    return LoadTile("Brown_2", TileCollision.Impassable);
                case 'W':
                    return LoadTile("woodplanks", TileCollision.Impassable);
                case 'S':
                    return LoadTile("stone", TileCollision.Impassable);
                case '#':
                    return LoadTile("beam", TileCollision.Impassable);
                case 'K':
                    // Spikes use Deadly collision and add a kill strip. 'I' stays Impassable and
                    // adds its strip just below the tile instead.
                    return LoadDeadlyTile("Spikes_2", TileCollision.Deadly, x, y, 0);
                case 'I':
                    return LoadDeadlyTile("Deadly_bottom", TileCollision.Impassable, x, y, 1);

                case 'M':
                    // 'M' and 'N' differ only in the speed passed to the platform.
                    return LoadMovableTile(x, y, TileCollision.Platform, 120);

                case 'N':
                    return LoadMovableTile(x, y, TileCollision.Platform, 300);

                case 'R':
                    return LoadRocketTile("rocket", x, y);

                case 'D':
                    // The tile starts Impassable. Update rewrites its collision every frame from
                    // the breaking tile's isVisible.
                    return LoadBreakingTile("cube_", TileCollision.Impassable, x, y, 1);

                case 'B':
                    // Every button is created with index 0 and every door with index 0, so any
                    // pressed button matches every door.
                    return LoadButtonTile(x, y, 0);

                case 'L':
                    return LoadDoorTile(x, y);
                case 'F':
                    return LoadRockTile(x, y);

                case 'T':
                    return LoadRotationBlock(x, y, 150, false,1);

                case 'Y':
                    return LoadRotationBlock(x, y, 300, false, 1);

                // Same radius as 'Y', but the direction is -1.
                case '!':
                    return LoadRotationBlock(x, y, 300, false, -1);

                case 'U':
                    return LoadRotationBlock(x, y, 200, true, 1);

                case 'V':
                    return LoadCrushingDoor(x, y);
                //Unknown tile type character
                default:
                    throw new NotSupportedException(String.Format("Unsupported tile type character '{0}' at position {1}, {2}.", tileType, x, y));
            }
        }

        /// <summary>
        /// The grid cell stays Passable. The crushing door kills through its Deadlybounds, which
        /// Update checks against the player.
        /// </summary>
        private Tile LoadCrushingDoor(int x, int y)
        {
            deadlydoors.Add(new CrushingDoor(this, x, y));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadRotationBlock(int x,int y,int radius, bool isDeadly, short direction)
        {
            rotateTiles.Add(new RotatingBlock(this, x, y, radius, isDeadly,direction));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadRockTile(int x, int y)
        {
            rockTiles.Add(new RockTile(this, x, y));
            // Stays Impassable until a rocket hitting this cell makes it Passable in
            // UpdateRockets.
            return new Tile(null, TileCollision.Impassable);
        }
        private Tile LoadDoorTile(int x, int y)
        {
            Doors.Add(new Door(this, x, y, 0));
            // Update switches this cell between Passable and Impassable from the door's isOpen.
            return new Tile(null, TileCollision.Impassable);
        }

        private Tile LoadButtonTile(int x, int y, int index)
        {
            buttonTiles.Add(new ButtonTile(this, x, y, index));
            return new Tile(null, TileCollision.Passable);
        }

        private Tile LoadBreakingTile(string name, TileCollision collision, int x, int y, int index)
        {
            BreakingTiles.Add(new BreakingTile(index, x, y, this));
            return new Tile(null, collision);
        }
        private Tile LoadRocketTile(string name, int x, int y)
        {
            // The rocket is placed at the top-left corner of its tile.
            Rockets.Add(new RocketTile(new Vector2(GetBounds(x,y).Left,GetBounds(x,y).Top), 10.0f, false, MathHelper.Pi / 10f, this,name));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadDeadlyTile(string name, TileCollision collision,int x,int y,byte Index)
        {
            // Both strips are 32 by 5 pixels and start 16 pixels in from the tile's left edge.
            // Index 0 lies on the inner bottom edge of the tile. Index 1 starts 5 pixels below the
            // tile, inside the row underneath. Any other index adds no strip.
            if(Index ==0 )
            DeadlyBounds.Add(new Rectangle(x * Tile.Width+16, (y+1) * Tile.Height-5, 32, 5));
            else if(Index ==1)
            DeadlyBounds.Add(new Rectangle(x * Tile.Width + 16, (y + 1) * Tile.Height + 5, 32, 5));
            return new Tile(Content.Load<Texture2D>("Tiles/" + name), collision);
        }
        private Tile LoadMovableTile(int x ,int y,TileCollision collision, int speed)
        {
           Point point = GetBounds(x, y).Center;
           movableTiles.Add(new MovableTile(this, new Vector2(point.X, point.Y), collision, speed));
           return new Tile(null, TileCollision.Passable);
        }
        
        /// <summary>
        /// Loads a tile with the given texture name.
        /// </summary>
        /// <param name="name">
        /// The content name of the tile texture.
        /// </param>
        /// <param name="collision">
        /// The collision mode of the tile.
        /// </param>
        private Tile LoadTile(string name, TileCollision collision)
        {
            return new Tile(Content.Load<Texture2D>("Tiles/" + name), collision);
        }

        /// <summary>
        /// Loads a tile with a random appearance.
        /// </summary>
        /// <param name="baseName">
        /// The content name prefix for this group of tile variations. Tile groups are
        /// name LikeThis0.png and LikeThis1.png and LikeThis2.png.
        /// </param>
        /// <param name="variationCount">
        /// The number of variations in this group.
        /// </param>
        private Tile LoadVarietyTile(string baseName, int variationCount, TileCollision collision)
        {
            // Next(n) returns 0 to n - 1, so "BlockB" with 2 variations loads BlockB0 or BlockB1.
            int index = random.Next(variationCount);
            return LoadTile(baseName + index, collision);
        }

        /// <summary>
        /// Instantiates a player, puts him in the level, and remembers where to put him when he is resurrected.
        /// </summary>
        private Tile LoadStartTile(int x, int y)
        {
            if (this.Player != null)
                throw new NotSupportedException("A level may only have one starting point.");

            // The bottom centre of the tile is kept so that StartNewLife can put the player back
            // at the same spot.
            start = RectangleExtensions.GetBottomCenter(GetBounds(x, y));
            player = new Player(this, start);

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Remembers the location of the level's exit.
        /// </summary>
        private Tile LoadExitTile(int x, int y)
        {
            if (exit != InvalidPosition)
                throw new NotSupportedException("A level may only have one exit.");

            // The exit is stored as a pixel point. Update tests it with
            // BoundingRectangle.Contains.
            exit = GetBounds(x, y).Center;

            return LoadTile("teleporter_bottom", TileCollision.Passable);
        }

        /// <summary>
        /// Instantiates an enemy and puts him in the level.
        /// </summary>
        private Tile LoadEnemyTile(int x, int y, string spriteSet)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));
            enemies.Add(new Enemy(this, position, spriteSet));

            return new Tile(null, TileCollision.Passable);
        }
        /// <summary>
        /// Instantiates a gem and puts it in the level.
        /// </summary>
        private Tile LoadGemTile(int x, int y, bool isPowerUp)
        {
            Point position = GetBounds(x, y).Center;
            gems.Add(new Gem(this, new Vector2(position.X, position.Y), isPowerUp));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Unloads the level content.
        /// </summary>
        public void Dispose()
        {
            // Unloading this level's ContentManager also releases the layer textures, because the
            // layers were given the same Content.
            Content.Unload();
        }
        #endregion

        #region Bounds and collision

        /// <summary>
        /// Gets the collision mode of the tile at a particular location.
        /// Locations outside of the level's boundaries are treated as passable.
        /// </summary>
        public TileCollision GetCollision(int x, int y)
        {
            // Out-of-range cells are Passable, so the player can drop below the map. Update kills
            // the player once his top edge passes Height * Tile.Height.
            if (x < 0 || x >= Width)
                return TileCollision.Passable;
            if (y < 0 || y >= Height)
                return TileCollision.Passable;

            return tiles[x, y].Collision;
        }
        
        /// <summary>
        /// Gets the bounding rectangle of a tile in world space.
        /// </summary>        
        public Rectangle GetBounds(int x, int y)
        {
            return new Rectangle(x * Tile.Width, y * Tile.Height, Tile.Width, Tile.Height);
        }

        /// <summary>
        /// Width of level measured in tiles.
        /// </summary>
        public int Width
        {
            get { return tiles.GetLength(0); }
        }

        /// <summary>
        /// Height of the level measured in tiles.
        /// </summary>
        public int Height
        {
            get { return tiles.GetLength(1); }
        }
        #endregion

        #region Update
        /// <summary>
        /// Updates all objects in the world, performs collision between them,
        /// and handles the time limit with scoring.
        /// </summary>
        public void Update(GameTime gameTime, KeyboardState keyboardState, GamePadState gamePadState)
        {
           
            if(!isStarted)
            {
                isStarted = true;
                StartMillSecs = (float)gameTime.TotalGameTime.TotalMilliseconds;
            }

            // While dead, physics still runs so the body keeps falling, and the death animation is
            // forced on.
            if (!Player.IsAlive)
            {
                this.Player.ApplyPhysics(gameTime);

                if(player.currentAnimation != player.deadAni)
                player.currentAnimation = player.deadAni;
                player.currentAnimation.Update(gameTime, player.direction);

                if (EndMillSecs == 0)
                    EndMillSecs = (float)gameTime.TotalGameTime.TotalMilliseconds;

                CompletionTime = EndMillSecs - StartMillSecs; 
            }

           
            else if (ReachedExit)
            {
                if (EndMillSecs == 0)
                    EndMillSecs = (float)gameTime.TotalGameTime.TotalMilliseconds;
                CompletionTime = EndMillSecs - StartMillSecs;
            }
            else
            {
                // player position at the beginning of this update.
                var prevPlayerPos = player.Position.X;

                // Animates the layers.
                this.Player.Update(gameTime, keyboardState, gamePadState);

                UpdateMovableTiles(gameTime);

                UpdateRotatingBlocks(gameTime);

                UpdateGems(gameTime);
                for (int i = 0; i < layers.Count; i++)
                {
                    for (int j = 0; j < layers[i].Count; j++)
                        layers[i][j].Update(gameTime, player.Position.X - prevPlayerPos);
                }


                // Falling off the bottom of the level kills the player.
                if (this.Player.BoundingRectangle.Top >= Height * Tile.Height)
                    OnPlayerKilled(null);

                UpdateEnemies(gameTime);

                // The player has reached the exit if they are standing on the ground and
                // his bounding rectangle contains the center of the exit tile.
                if (this.Player.IsAlive &&
                    this.Player.IsOnGround &&
                    this.Player.BoundingRectangle.Contains(exit))
                {
                    OnExitReached();
                }
            }
            // Everything from here on runs every frame, whether the player is alive, dead or at
            // the exit.
            for (int i = 0; i < Rockets.Count; i++)
            {
                Rockets[i].Update(gameTime, player.Position); // Update every rockets.

                // And check, if the rocket is done exploding, delete it.
                if (Rockets[i].isEnded)
                    Rockets.RemoveAt(i--);
            }

            UpdateRockets(gameTime);

            foreach (BreakingTile i in BreakingTiles)
            {
                i.Update(gameTime);

                // A tile that is already breaking is no longer tested against the player.
                if (!i.isBreaking)
                    i.checkBounds(player.BoundingRectangle);

                if (i.isVisible)
                    tiles[i.x, i.y].Collision = TileCollision.Impassable;

                else
                    tiles[i.x, i.y].Collision = TileCollision.Passable;
            }
            // Event index 6 is WingMan
            // Event index 7 is Egg
            // Resetting each event to its default value.
 
                player.isEgg = false;
                player.NumberOfExtrajumps = 1; // If WingMan is not active, initialized to 1.

            foreach (Event bi in Events)
            {

                // If event index is 5, which is Nuke,
                // Make ana Nuke which can only has Index 5.
                if (bi.Index == 5)
                {
                    // The nuke is positioned only when it turns on, not on every frame it stays
                    // on.
                    if (!nuke.isOn)
                        nuke.NewPosition(player.Position);
                    nuke.isOn = true;
                }
                // If event is WingMan;
                if (bi.Index == 6) // if Activated, initialized to 2.
                    player.NumberOfExtrajumps = 2;// if the player performs jump while falling(cannot jump after falling), he can perform second jump 

                // If event is Egg,
                if (bi.Index == 7)
                    player.isEgg = true;
            }
     
            nuke.Update(gameTime);
            // Tile hits are tested only while the nuke falls.
            if (nuke.isOn && nuke.isFalling)
                    NukeCollision(gameTime);
            else if(nuke.isOver)
            {
                for(int i =0; i< Events.Count; i++)
                    if(Events[i].Index ==5)
                    {
                        Events.RemoveAt(i);
                    }
            }
            // If the nuke isn't falling, but exploding, which means actually nuking, if player is touched, kill the player.
            if (!nuke.isFalling)
                if (player.BoundingRectangle.Intersects(nuke.ExplosionBounds))
                    player.isAlive = false;




                    // The buttons are updated first; then each door is updated once per frame, and
                    // stands open while any button of its index is pressed.
                    foreach (ButtonTile bi in buttonTiles)
                        bi.Update(gameTime, player.BoundingRectangle);

                    for (int i =0; i < Doors.Count; i ++)
                    {
                        if (buttonTiles.Exists(b => b.Index == Doors[i].Index && b.isPressed))
                            Doors[i].Update(gameTime, true);

                        else
                            Doors[i].Update(gameTime, false);

                        if (Doors[i].isOpen)
                            tiles[Doors[i].x, Doors[i].y].Collision = TileCollision.Passable;

                        else
                            tiles[Doors[i].x, Doors[i].y].Collision = TileCollision.Impassable;
                    }

                    foreach (CrushingDoor bi in deadlydoors)
                    {
                        bi.Update(gameTime);
                        // if the deadly bounds intersects with the player, make the player dead.
                        if(player.BoundingRectangle.Intersects(bi.Deadlybounds))
                        {
                            // The death animation is forced on every frame of contact. OnKilled
                            // runs only once, while isAlive is still true.
                            if (player.currentAnimation != player.deadAni)
                                player.currentAnimation = player.deadAni;
                            if (player.isAlive)
                            {
                                player.OnKilled("steelball");
                                player.isAlive = false;
                            }

                        }
                    }

            // The camera follows the player, also when the player is dead or the exit is reached.
            camera.Pos = player.Position;
                
            // Runs last, after every object has been updated for this frame.
            updateTimer(gameTime);
        }

        private void UpdateRotatingBlocks(GameTime gameTime)
        {
            foreach (RotatingBlock i in rotateTiles)
            {
                i.Update(gameTime);

                if (i.PlayerIsOn)
                    player.Position = player.Position + i.playerVelocity;

            }
        }

        private void NukeCollision(GameTime gameTime)
        {
            // The +1 makes the exclusive loop bound cover a partly overlapped last tile. With
            // 64-pixel tiles, Left 130 and Right 200 give columns 2 and 3. GetCollision treats
            // cells off the map as Passable, so the range may run past the edges.
            int leftTile = nuke.Bounds.Left / Tile.Width;
            int rightTile = nuke.Bounds.Right / Tile.Width + 1;
            int topTile = nuke.Bounds.Top / Tile.Height;
            int bottomTile = nuke.Bounds.Bottom / Tile.Height + 1;

            for (int x = leftTile; x < rightTile; ++x)
            {
                for (int y = topTile; y < bottomTile; ++y)
                {
                    // DukeNukem can be called once for each impassable tile touched in the same
                    // frame.
                    if (nuke.Bounds.Intersects(GetBounds(x, y)))
                        if (GetCollision(x, y) == TileCollision.Impassable)
                        { nuke.DukeNukem(); }


                }

            }
        }
        /// <summary>
        /// Randomly generates an event number that is not already in use.
        /// </summary>
        /// <param name="gameTime"></param>
        private void NewEvent(GameTime gameTime)
        {
            int index = 0;    // temporarily saving randomly generated number.
            bool repeat = true;

            // Following while loop  will repeat until it finds unique number.

            while (repeat)
            {
                index = eventRandom.Next(9); // This will randomly generate a number, total num of events + 1, Available number 0 to 8.
                repeat = false;


                foreach (Event i in Events)
                {                                              // Check previosly generated,
                    for (byte j = 0; j < 3; j++)              // current number has to be different from the active events.
                        if (i.Index == index)
                            repeat = true;
                }

                

            }
            int rocketDirection = eventRandom.Next(10) % 2 + 1;
            // Lasts two timer passes, so at most two events are active at once.
            Events.Add(new Event(2, index));

        }

        private void UpdateMovableTiles(GameTime gameTime)
        {
            for (int i = 0; i < movableTiles.Count; i++)
            {
                MovableTile tile = movableTiles[i];
                tile.Update(gameTime);


                // if player is on moving tile, update the player position,
                // Just by adding up velocity of the platform on Player position.
                if (tile.PlayerIsOn)
                {
                    // The platform carries the player by its own velocity for this frame.
                    player.Position += tile.Velocity;
                }
            }
        }
        /// <summary>
        /// Animates each gem and checks to allows the player to collect them.
        /// </summary>
        private void UpdateGems(GameTime gameTime)
        {
            for (int i = 0; i < gems.Count; ++i)
            {
                Gem gem = gems[i];

                gem.Update(gameTime);

                if (gem.bounds.Intersects(player.BoundingRectangle))
                {
                    // The decrement keeps i pointing at the element that slid into the freed slot,
                    // so no gem is skipped.
                    gems.RemoveAt(i--);
                    OnGemCollected(gem, this.Player);

                }
            }
        }

        /// <summary>
        /// Marks a rocket as exploded by changing isActive from true to false,
        /// and plays the explosion sound effect.
        /// </summary>
        private void ChangeToExplosion(int index)
        {

            Rockets[index].isActive = false;
            Rockets[index].playExplosionSoundEffect();
        }

        public void UpdateRockets(GameTime gameTime)
        {
            for (int i = 0; i < Rockets.Count; i++)
            {
                // If player intersects with any rockets which is still active,
                // then player is dead, and perform animation.
                if (player.BoundingRectangle.Intersects(Rockets[i].RocketBounds) && Rockets[i].isActive)
                {
                    // Touching an active rocket sets isAlive directly, without Player.OnKilled.
                    // The player hit takes precedence over the tile scan.
                    player.isAlive = false;
                    ChangeToExplosion(i);
                }
                else if (Rockets[i].isFired && Rockets[i].isActive) // if rocket isFired set to Ture by this time, and isActive is ture(not destroyed)
                {
                    // Check if the rocket touches any impassable tiles, and make the rocket that touches the tile explode.
                    for (int j = (int)Rockets[i].origin.X / Tile.Width - 2; j < (int)Rockets[i].origin.X / Tile.Width + 4 && Rockets[i].isActive; j++)
                        for (int k = (int)Rockets[i].origin.Y / Tile.Height - 1; k < (int)Rockets[i].origin.Y / Tile.Height + 4 && Rockets[i].isActive; k++)
                            if ((Rockets[i].RocketBounds.Intersects(new Rectangle(j * Tile.Width, k * Tile.Height, Tile.Width + 20, Tile.Height))
                                && GetCollision(j, k) == TileCollision.Impassable))

                            {
                                // When the rocket touches a rock, destroy the rock by making its tile passable.
                                foreach (RockTile b in rockTiles)
                                    if (b.isActive && b.isSamePosition(j, k))
                                    {
                                        // Making the cell Passable clears the rock for collision.
                                        // isActive then stops it matching again.
                                        tiles[j, k].Collision = TileCollision.Passable;
                                        b.isActive = false;
                                    }
                                ChangeToExplosion(i);
                            }


                }

            }

        }


          private void updateTimer(GameTime gameTime)
        {
            Timer -= TimeSpan.FromMilliseconds(gameTime.ElapsedGameTime.TotalMilliseconds);
            if (Timer.Milliseconds < -10)
            {
                // Updating each event and remove events which are not active
                for (int i = 0; i < Events.Count; i++)
                {
                    Events[i].Update(gameTime);
                    
                    if (!Events[i].Active)
                    {
                        // The index is recorded before RemoveAt, while Events[i] still refers to
                        // this event.
                        lastThreeIndices[IndexaddCount % 3] = (byte)Events[i].Index;
                        IndexaddCount++;

                        Events.RemoveAt(i--);
                    }
                }
                NewEvent(gameTime);
                Timer = TimeSpan.FromMilliseconds(11000);
            }
        }
        /// <summary>
        /// Animates each enemy and allow them to kill the player.
        /// </summary>
        private void UpdateEnemies(GameTime gameTime)
        {
            foreach (Enemy enemy in enemies)
            {
                enemy.Update(gameTime);

                // Touching an enemy
                if (enemy.IsAlive &&
                    enemy.BoundingRectangle.Intersects(this.Player.BoundingRectangle))
                {
                    if (this.Player.IsPoweredUp) // If the player is powered up
                    {
                        OnEnemyKilled(enemy, this.Player);
                    }
                    else
                    {
                        OnPlayerKilled(enemy);
                        player.currentAnimation = player.deadAni;
                    }
                }
            }
        }
        /// <summary>
        /// Called when an enemy is killed.
        /// </summary>
        /// <param name="enemy">
        /// The enemy that was killed.
        /// </param>
        /// <param name="killedBy">
        /// The player that killed the enemy.
        /// </param>
        private void OnEnemyKilled(Enemy enemy, Player killedBy)
        {
            enemy.OnKilled(killedBy);
        }
        /// <summary>
        /// Called when a gem is collected.
        /// </summary>
        /// <param name="gem">The gem that was collected.</param>
        /// <param name="collectedBy">The player who collected this gem.</param>
        private void OnGemCollected(Gem gem, Player collectedBy)
        {
            score += gem.PointValue;

            gem.OnCollected(collectedBy);
        }
        /// <summary>
        /// Called when the player is killed.
        /// </summary>
        /// <param name="killedBy">
        /// The enemy who killed the player. This is null if the player was not killed by an
        /// enemy, such as when a player falls into a hole.
        /// </param>
        private void OnPlayerKilled(Enemy killedBy)
        {
            this.Player.OnKilled(killedBy);
        }
        /// <summary>
        /// Called when the player reaches the level's exit.
        /// </summary>
        private void OnExitReached()
        {
            this.Player.OnReachedExit();
            exitReachedSound.Play();
            reachedExit = true;
        }
        /// <summary>
        /// Restores the player to the starting point to try the level again.
        /// </summary>
        public void StartNewLife()
        {
            // Resetting isStarted makes the next Update take a fresh StartMillSecs, and clearing
            // EndMillSecs and CompletionTime restarts the clock, so each life is timed from its own
            // start.
            this.Player.Reset(start);
            isStarted = false;
            EndMillSecs = 0;
            CompletionTime = 0;

        }
        #endregion

        #region Draw

        /// <summary>
        /// Draw everything in the level from background to foreground.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, float ScreenScale)
        {
            camera.Zoom = ScreenScale - addedCameraZoom*ScreenScale;

            // Here, It draw each layer with transformmation of camera 
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null,camera.get_transformation(spriteBatch.GraphicsDevice, spriteBatch.GraphicsDevice.Viewport));
            // The outer loop runs over the layer kind (sky, mountain, horizon) and the inner loop
            // over the groups.
            for (int i = 0; i < layers[0].Count; ++i)
            {
                // Draw each parallax layer.
                for (int j = 0; j < layers.Count; ++j)
                    layers[j][i].Draw(spriteBatch, j, i);
            }
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null,null, camera.get_transformation(spriteBatch.GraphicsDevice, spriteBatch.GraphicsDevice.Viewport));

            // Passed as false, so the time-slot test in DrawTiles never hides a tile.
            bool isActivationClose = false;

            // Platforms marked AtFront are submitted before the tiles, and the rest after them.
            foreach (MovableTile i in movableTiles)
            {
                if (i.AtFront)
                {
                    i.Draw(gameTime, spriteBatch);
                }
            }
            DrawTiles(spriteBatch, gameTime, isActivationClose);

            foreach (MovableTile i in movableTiles)
            {
                if (!i.AtFront)
                    i.Draw(gameTime, spriteBatch);
            }
            foreach (RotatingBlock i in rotateTiles)
                i.Draw(spriteBatch, gameTime);

            foreach (Gem gem in gems)
                gem.Draw(gameTime, spriteBatch);

            foreach (ButtonTile i in buttonTiles)
                i.Draw(spriteBatch, gameTime);

            foreach (CrushingDoor i in deadlydoors)
                i.Draw(spriteBatch, gameTime);

            foreach (Door i in Doors)
                i.Draw(spriteBatch, gameTime);
            
            foreach (RockTile i in rockTiles)
                i.Draw(spriteBatch, gameTime);

            
            this.Player.Draw(gameTime, spriteBatch, camera.Zoom);
            foreach (RocketTile i in Rockets)
                i.Draw(spriteBatch, gameTime);

            foreach (Enemy enemy in enemies)
                enemy.Draw(gameTime, spriteBatch);

            nuke.Draw(spriteBatch, gameTime);

            spriteBatch.End();
        }

        /// <summary>
        /// Draws each tile in the level.
        /// </summary>
        private void DrawTiles(SpriteBatch spriteBatch, GameTime gameTime,bool isActivationClose)
        {
            // For each tile position
            for (int y = Height - 1; y >= 0; --y)
            {
                for (int x = Width - 1; x >= 0; --x)
                {
                        // If there is a visible tile in that position
                        Texture2D texture = tiles[x, y].Texture;

                        // Events: Some Impassable tiles should not be drawn when They are needed to be traversable.
                        if (texture != null && (!isActivationClose || Timer.Seconds % 3 == 0 || (isActivationClose && ((x + y) % 3 != 0 || tiles[x, y].Collision != TileCollision.Impassable)))) // if currently in time slot or part of that slot
                            {
                                // Draw it in screen space.
                                Vector2 origin = new Vector2(x, y) * Tile.Size;
                                spriteBatch.Draw(texture, origin, Color.White);

                            }
                            else if (texture == null)
                                foreach (BreakingTile i in BreakingTiles)
                                    if (i.x == x && i.y == y)
                                        i.Draw(spriteBatch, gameTime);

                    }
            }
        }
        #endregion
    }
}
