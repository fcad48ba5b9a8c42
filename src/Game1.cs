/*
 * Runs a side-scrolling flying game on the XNA game loop. Update drives a state machine of title,
 * menus, play, pause, commercial break, score and trial screens, and Draw renders whatever the
 * current state needs. LoadContent builds the textures, per-pixel collision arrays, scrolling
 * object lists and sounds, and Reset reruns it to start a fresh round. During play, each frame
 * reads input into the boy's velocity, moves the clouds, ceiling, obstacles and floor, tests pixel
 * collisions and advances the score-driven day/night and countryside/city switches. State changes
 * are followed by CheckMenu, so Menu, which Controls indexes by menuNum, matches the screen being
 * shown.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Balloon_Boy
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Declarations/Constructor
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Texture stretched across the whole viewport at the start of every Draw. DaytoNight swaps
        /// it among bg1–bg4, and LoadContent, through Reset, puts it back to the day countryside
        /// image.
        /// </summary>
        Texture2D backgroundTexture;

        /// <summary>
        /// The single generator behind spawn positions, sprite picks, the headline shuffle, flash
        /// and report scheduling, and the camera-flash flicker in Draw.
        /// </summary>
        Random random = new Random();
        /// <summary>
        /// Per-frame velocity change that Updateboy applies to each axis after clamping. At 0.1, an
        /// axis needs ten frames to change by 1 px/frame of speed.
        /// </summary>
        const float RESIST = .1f;
        /// <summary>
        /// Speed limit, in pixels per frame, for each axis of the boy's velocity. Updateboy
        /// enforces it before resistance and movement.
        /// </summary>
        const int MAXVEL = 3;

        /// <summary>
        /// Left edge of the news crawler text in pixels. Update moves it left one pixel per Game
        /// frame and puts it back at 1300 once the whole string has passed the left edge, so only
        /// the first pass starts at 25.
        /// </summary>
        int scrollX = 25;

        Texture2D trial;
        Texture2D title;
        Texture2D scoreScreen;
        Texture2D pause;
        Texture2D credits;
        Texture2D arrowUp;
        Texture2D arrowDown;
        Texture2D colorBars;
        Texture2D staticScreen;
        Texture2D instructions;

        /// <summary>
        /// Overlay drawn over play. Its sprite is one of hud1–hud4: LoadContent recreates it with
        /// hud1, and it may change at random when a commercial break ends.
        /// </summary>
        GameObject hud;
        Texture2D hud1;
        Texture2D hud2;
        Texture2D hud3;
        Texture2D hud4;

        //bg textures
        Texture2D bg1;
        Texture2D bg2;
        Texture2D bg3;
        Texture2D bg4;
        
        //boy textures
        Texture2D boy1;
        Texture2D boy1a;
        Texture2D boy2;
        Texture2D boy3;
        Texture2D boy3a;
        /// <summary>
        /// Pixel colors of each boy texture, read once at load for IntersectPixels. Each array
        /// holds Width*Height entries in row order, and boy.data has to be switched together with
        /// boy.sprite, or collisions test a shape other than the one on screen.
        /// </summary>
        Color[] boy1Data;
        Color[] boy1aData;
        Color[] boy2Data;
        Color[] boy3Data;
        Color[] boy3aData;

        Texture2D heli;
        Texture2D bird;
        Texture2D bird2;


        //wall textures
        Texture2D stormCloud;

        Texture2D hill;
        Texture2D hill2;
        Texture2D hill3;

        Texture2D cloud1;
        Texture2D cloud2;
        Texture2D cloud3;
        Texture2D cloud4;
        Texture2D cloud5;
        Texture2D cloud6;

        Texture2D building1;
        Texture2D building2;
        Texture2D building3;
        Texture2D building4;
        Texture2D building5;
        Texture2D building6;

        //obstacle data
        Color[] heliData;
        Color[] birdData;
        Color[] bird2Data;
        //ceiling data
        Color[] stormCloudData;
        //floor data
        Color[] hillData;
        Color[] hill2Data;
        Color[] hill3Data;
        
        Color[] building1Data;
        Color[] building2Data;
        Color[] building3Data;
        Color[] building4Data;
        Color[] building5Data;
        Color[] building6Data;

        //cam flash
        Texture2D camera1;
        Texture2D camera2;
        //report
        Texture2D reporter1;
        Texture2D reporter2;
        Texture2D reporter3;
        Texture2D reporter4;
        Texture2D reporterPic;
        
        /// <summary>
        /// Full back-buffer area, set in LoadContent from the viewport. The background and
        /// full-screen images are stretched to it, and Updateboy uses its Width as the right bound.
        /// </summary>
        Rectangle viewportRect;

        //sound effects
        SoundEffect Music;
        SoundEffect Music2;
        SoundEffect explode;
        SoundEffect heliSound;
        SoundEffect Camera;
        SoundEffect Static;
        SoundEffect NewsIntro;

        SoundEffect Reporter1;
        SoundEffect Reporter2;
        SoundEffect Reporter3;
        SoundEffect Reporter4;
        SoundEffect Reporter5;
        SoundEffect Reporter6;
        SoundEffect Reporter7;
        SoundEffect Reporter8;
        SoundEffect Reporter9;
        SoundEffect Reporter10;
        SoundEffect fall;
        SoundEffect login;

        /// <summary>
        /// The looping background music is created only once, guarded by musicLoaded. Its Volume
        /// drops to 0.3 around news reports and goes back to 1 afterwards, and it is paused during
        /// commercials.
        /// </summary>
        SoundEffectInstance music;
        SoundEffectInstance music2;
        SoundEffectInstance camera;
        SoundEffectInstance staticSound;
        SoundEffectInstance newsintro;
        /// <summary>
        /// Current report clip. When a report starts, Update replaces it with a new instance of one
        /// of ten clips, and it is stopped in every state other than Game.
        /// </summary>
        SoundEffectInstance reporter;

        /// <summary>
        /// Scrolling objects are reused rather than replaced. UpdateWalls marks one as not alive
        /// once it leaves the left edge, and on the next frame respawns it off-screen to the right.
        /// The lists therefore keep the sizes LoadContent gives them: 8 ceiling tiles, 4 obstacles,
        /// 12 floor tiles and 10 clouds.
        /// </summary>
        List<GameObject> ceiling;
        List<GameObject> floor;
        List<GameObject> obstacles;
        List<GameObject> clouds;
        
        GameObject boy;

        SpriteFont font;
        SpriteFont font2;
        
        Vector2 score1DrawPoint = new Vector2(0.1f, 0.05f);

        /// <summary>
        /// Frames survived in Game state, one point per Update. It also adds score*0.0001 px per
        /// frame to every scroll speed and triggers a commercial at each multiple of 2000.
        /// </summary>
        int score;
        /// <summary>
        /// Best score shown during play. Play reads it from the first high-score entry, and it is
        /// raised to score whenever score passes it.
        /// </summary>
        int highScore;
        /// <summary>
        /// Set once a pad's Start or the Enter key has been seen. Until then Update only polls for
        /// it, and Controls never runs.
        /// </summary>
        bool assigned;

        /// <summary>
        /// flash means the camera overlay is showing. flashTime is the game-time second after which
        /// the next flash starts, and it is 0 until Flash first schedules one.
        /// </summary>
        bool flash;
        int flashTime;
        /// <summary>
        /// report means a reporter image and clip are active. reportTime is the game-time second
        /// when the next report starts, with its intro beginning 4 seconds earlier.
        /// </summary>
        bool report;
        int reportTime;

        /// <summary>
        /// Screens the game moves between. Update and Draw branch on State every frame, and
        /// CheckMenu builds the menu items for it.
        /// </summary>
        enum GameState
        {
            Title,
            Game,
            Gameover,
            Scores,
            MainMenu,
            Trial,
            Credits,
            Pause,
            Commercial,
            Instructions
        }
        GameState State;

        /// <summary>
        /// Inner area starting 10% in from the top-left. With a 1280x720 viewport it is (128, 72,
        /// 1152, 648), so its Right and Bottom reach 1280 and 720. Its Height of 648 is used as a
        /// screen Y for both the floor line and the line the boy must not sink below.
        /// </summary>
        Rectangle safeRect;

        /// <summary>
        /// Scenery flags. city picks buildings over hills for floor tiles and the city backgrounds,
        /// and Day picks the day or night variants. Update toggles both by score, and Reset sets
        /// them back to countryside by day.
        /// </summary>
        bool city;
        bool Day = true;

        //scrolling text
        string scroll;
        /// <summary>
        /// Headline pool used only outside trial mode. MakeCrawler shuffles it in place and joins
        /// it into scroll.
        /// </summary>
        string[] crawler;
        //high score variables
        GameObject arrow;
        /// <summary>
        /// Ten-slot buffer filled by the high-score component. LoadContent recreates it empty, so
        /// entries stay null until Play or the score screen fetches them.
        /// </summary>
        Highscore[] scores;
        /// <summary>
        /// Pad whose input Controls reads, chosen by assignCont. It keeps its default, the first
        /// player index, when the game was started with Enter.
        /// </summary>
        PlayerIndex CurrentPlayer;
        /// <summary>
        /// Input from the previous Controls call. Comparing against it makes a button or key act
        /// only on the frame it goes from up to down.
        /// </summary>
        GamePadState previousGamePadState;
        KeyboardState previousKeystate;
        /// <summary>
        /// Items of the current screen's menu, rebuilt by CheckMenu. menuNum is the index of the
        /// highlighted item, and Controls wraps it to Menu's length.
        /// </summary>
        MenuItem[] Menu = new MenuItem[1];
        int menuNum;

        /// <summary>
        /// Trial-mode flag for this frame and the previous one. When the two differ, Update resets
        /// the round and rebuilds the menu.
        /// </summary>
        bool check;
        bool previousCheck;

        /// <summary>
        /// Game time at which the current commercial began. Update ends the commercial 3 seconds
        /// later, and Draw times the static overlay against it.
        /// </summary>
        TimeSpan comercialTime;

        /// <summary>
        /// Keeps repeated LoadContent calls from Reset from creating and starting another looping
        /// music instance each round.
        /// </summary>
        bool musicLoaded;

        /// <summary>
        /// Requests a full-screen 1280x720 back buffer and registers the gamer-services component,
        /// which the Guide and Gamer calls below rely on. It also adds the high-score component to
        /// the component list, so it is updated along with the game.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferredBackBufferWidth = 1280;
            graphics.IsFullScreen = true;
            Content.RootDirectory = "Content";

            Components.Add(new GamerServicesComponent(this));

            HighscoreComponent highscoreComponent = new HighscoreComponent(this, null, "Balloon Boy");
            Components.Add(highscoreComponent);
        }
        #endregion
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Builds or rebuilds every asset, object list and sound. Reset calls this again to
            // begin a new round, so the positions, hud, arrow, boy, headline order and score
            // buffer all start over here. The viewport size read here sets every screen-relative
            // position.
            viewportRect = new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);
            // At 1280x720 this gives x=128, y=72, width 1152 and height 648. The width and height
            // are 90% of the screen, not 80%, so Right and Bottom land on the screen edge.
            safeRect = new Rectangle((int)(viewportRect.Width * .1), (int)(viewportRect.Height * .1),
                                    (int)(viewportRect.Width * .9), (int)(viewportRect.Height * .9));

            // Rerunning this on each Reset puts the scene back to the day countryside image, which
            // matches the Day=true and city=false that Reset sets afterwards.
            backgroundTexture = Content.Load<Texture2D>("Sprites\\background");
            //bg1 = background
            bg1 = Content.Load<Texture2D>("Sprites\\background");
            bg2 = Content.Load<Texture2D>("Sprites\\backgroundnight");
            bg3 = Content.Load<Texture2D>("Sprites\\backgroundcity");
            bg4 = Content.Load<Texture2D>("Sprites\\backgroundcitynight");

            title = Content.Load<Texture2D>("Sprites\\title");

            hud1 = Content.Load<Texture2D>("Sprites\\hud");
            hud2 = Content.Load<Texture2D>("Sprites\\hud2");
            hud3 = Content.Load<Texture2D>("Sprites\\hud3");
            hud4 = Content.Load<Texture2D>("Sprites\\hud4");
            hud = new GameObject(hud1);
            scoreScreen = Content.Load<Texture2D>("Sprites\\scores");
            pause = Content.Load<Texture2D>("Sprites\\pause");
            credits = Content.Load<Texture2D>("Sprites\\credits");
            instructions = Content.Load<Texture2D>("Sprites\\instructions");
            colorBars = Content.Load<Texture2D>("Sprites\\colorbars");
            staticScreen = Content.Load<Texture2D>("Sprites\\static");

            arrowDown = Content.Load<Texture2D>("Sprites\\arrowDown");
            arrowUp = Content.Load<Texture2D>("Sprites\\arrowUp");
            arrow = new GameObject(arrowDown);

            trial = Content.Load<Texture2D>("Sprites\\trial");

            camera1 = Content.Load<Texture2D>("Sprites\\camera1");
            camera2 = Content.Load<Texture2D>("Sprites\\camera2");
            reporter1 = Content.Load<Texture2D>("Sprites\\reporter1");
            reporter2 = Content.Load<Texture2D>("Sprites\\reporter2");
            reporter3 = Content.Load<Texture2D>("Sprites\\reporter3");
            reporter4 = Content.Load<Texture2D>("Sprites\\reporter4");

            // Each texture that takes part in collisions has its pixels copied into a Color array
            // sized Width*Height. That is the layout IntersectPixels indexes as column plus row
            // times Width.
            boy1 = Content.Load<Texture2D>("Sprites\\boy1");
            boy1Data = new Color[boy1.Width * boy1.Height];
            boy1.GetData(boy1Data);
            boy1a = Content.Load<Texture2D>("Sprites\\boy1a");
            boy1aData = new Color[boy1a.Width * boy1a.Height];
            boy1a.GetData(boy1aData);

            boy2 = Content.Load<Texture2D>("Sprites\\boy2");
            boy2Data = new Color[boy2.Width * boy2.Height];
            boy2.GetData(boy2Data);
            boy3 = Content.Load<Texture2D>("Sprites\\boy3");
            boy3Data = new Color[boy3.Width * boy3.Height];
            boy3.GetData(boy3Data);
            boy3a = Content.Load<Texture2D>("Sprites\\boy3a");
            boy3aData = new Color[boy3a.Width * boy3a.Height];
            boy3a.GetData(boy3aData);

            // The boy starts in the upright pose, boy2 with its matching data, at x=250 and a
            // third of the way down the screen. A new object is made on every load.
            boy = new GameObject(boy2);
            boy.position = new Vector2(250, GraphicsDevice.Viewport.Height / 3);
            boy.alive = true;
            boy.data = boy2Data;

            cloud1 = Content.Load<Texture2D>("Sprites\\cloud1");
            cloud2 = Content.Load<Texture2D>("Sprites\\cloud2");
            cloud3 = Content.Load<Texture2D>("Sprites\\cloud3");
            cloud4 = Content.Load<Texture2D>("Sprites\\cloud4");
            cloud5 = Content.Load<Texture2D>("Sprites\\cloud5");
            cloud6 = Content.Load<Texture2D>("Sprites\\cloud6");

            bird = Content.Load<Texture2D>("Sprites\\bird");
            birdData = new Color[bird.Width * bird.Height];
            bird.GetData(birdData);
            bird2 = Content.Load<Texture2D>("Sprites\\bird2");
            bird2Data = new Color[bird2.Width * bird2.Height];
            bird2.GetData(bird2Data);

            heli = Content.Load<Texture2D>("Sprites\\heli");
            heliData = new Color[heli.Width * heli.Height];
            heli.GetData(heliData);

            stormCloud = Content.Load<Texture2D>("Sprites\\stormCloud");
            stormCloudData = new Color[stormCloud.Width * stormCloud.Height];
            stormCloud.GetData(stormCloudData);

            hill = Content.Load<Texture2D>("Sprites\\hill");
            hillData = new Color[hill.Width * hill.Height];
            hill.GetData(hillData);
            hill2 = Content.Load<Texture2D>("Sprites\\hill2");
            hill2Data = new Color[hill2.Width * hill2.Height];
            hill2.GetData(hill2Data);
            hill3 = Content.Load<Texture2D>("Sprites\\hill3");
            hill3Data = new Color[hill3.Width * hill3.Height];
            hill3.GetData(hill3Data);

            //populate building data
            building1 = Content.Load<Texture2D>("Sprites\\building1");
            building1Data = new Color[building1.Width * building1.Height];
            building1.GetData(building1Data);
            building2 = Content.Load<Texture2D>("Sprites\\building2");
            building2Data = new Color[building2.Width * building2.Height];
            building2.GetData(building2Data);
            building3 = Content.Load<Texture2D>("Sprites\\building3");
            building3Data = new Color[building3.Width * building3.Height];
            building3.GetData(building3Data);
            building4 = Content.Load<Texture2D>("Sprites\\building4");
            building4Data = new Color[building4.Width * building4.Height];
            building4.GetData(building4Data);
            building5 = Content.Load<Texture2D>("Sprites\\building5");
            building5Data = new Color[building5.Width * building5.Height];
            building5.GetData(building5Data);
            building6 = Content.Load<Texture2D>("Sprites\\building6");
            building6Data = new Color[building6.Width * building6.Height];
            building6.GetData(building6Data);

            //font
            font = Content.Load<SpriteFont>("Fonts\\GameFont");
            font2 = Content.Load<SpriteFont>("Fonts\\MenuFont");

            //ceiling
            ceiling = new List<GameObject>();
            // Eight storm clouds start at x from 100 up to 2779 (i*40 plus 100..2499) and y from
            // -30 to 4, so most begin off-screen to the right and drift in.
            for (int i = 0; i < 8; i++)
            {
                GameObject ceilingTile = new GameObject(stormCloud);
                ceilingTile.position.Y = random.Next(-30, 5);
                ceilingTile.position.X = (i * 40) + random.Next(100, 2500);
                ceilingTile.alive = true;
                ceilingTile.data = stormCloudData;
                ceiling.Add(ceilingTile);
            }
            //obstacles
            obstacles = new List<GameObject>();
            for (int i = 0; i < 4; i++)
            {
                GameObject obstacle;
                // About one obstacle in three is a helicopter moving 3–4 px/frame, and the rest
                // are birds at 2–3 px/frame, because Next excludes its upper bound. Starting Y is
                // 200–449 and X is at most 3119.
                if (random.Next(0, 3) == 0)
                {
                    obstacle = new GameObject(heli);
                    obstacle.velocity.X = random.Next(3, 5);
                    obstacle.data = heliData;
                }
                else
                {
                    obstacle = new GameObject(bird);
                    obstacle.velocity.X = random.Next(2, 4);
                    obstacle.data = birdData;
                }
                obstacle.position.Y = random.Next(200, 450);
                obstacle.position.X = (i * 40) + random.Next(700, 3000);
                obstacle.alive = true;
                obstacles.Add(obstacle);
            }
            //floor
            floor = new List<GameObject>();
            for (int i = 0; i < 12; i++)
            {
                GameObject floorTile;
                // Each branch draws a fresh random number. The odds are hill 1/3, hill2 2/9 (2/3 ×
                // 1/3) and hill3 4/9, and UpdateWalls uses the same pattern when it respawns a
                // tile in the country.
                if (random.Next(0, 3) == 0)
                {
                    floorTile = new GameObject(hill);
                    floorTile.data = hillData;
                }
                else if (random.Next(0, 3) == 1)
                {
                    floorTile = new GameObject(hill2);
                    floorTile.data = hill2Data;
                }
                else
                {
                    floorTile = new GameObject(hill3);
                    floorTile.data = hill3Data;
                }
                // Places the tile's bottom edge between a quarter of its height above the
                // y=safeRect.Height line and that line. For example, a 200 px tall hill with a 648
                // safe height gets Y in 398..447, so its bottom lands at 598..647.
                floorTile.position.Y = random.Next(safeRect.Height - floorTile.sprite.Height - (floorTile.sprite.Height / 4),
                    safeRect.Height - floorTile.sprite.Height);
                floorTile.position.X = (i * 40) + random.Next(100, 3000);
                floorTile.alive = true;
                floor.Add(floorTile);
            }
            //clouds
            clouds = new List<GameObject>();
            for (int i = 0; i < 10; i++)
            {
                GameObject cloud = new GameObject(cloud1);
                // cloud1 is the default. The fresh draws then pick cloud1 with 1/3, cloud2 with
                // 2/9 and cloud3 with 4/27, and the remaining 8/27 keep cloud1, so cloud1 ends up
                // with 17/27 overall. Clouds get no pixel data because they never take part in
                // collisions.
                if (random.Next(0, 3) == 0)
                {
                    cloud = new GameObject(cloud1);
                }
                else if (random.Next(0, 3) == 1)
                {
                    cloud = new GameObject(cloud2);
                }
                else if (random.Next(0, 3) == 2)
                {
                    cloud = new GameObject(cloud3);
                }
                cloud.position.Y = random.Next(0, 20);
                cloud.position.X = (i * 40) + random.Next(0, 2500);
                cloud.alive = true;
                clouds.Add(cloud);
            }

            explode = Content.Load<SoundEffect>("Sounds\\explode");
            heliSound = Content.Load<SoundEffect>("Sounds\\heli");
            fall = Content.Load<SoundEffect>("Sounds\\fall");
            login = Content.Load<SoundEffect>("Sounds\\login");
            // The guard means only the first load starts the music. Later Resets keep the same
            // playing instance.
            if (!musicLoaded)
            {
                Music = Content.Load<SoundEffect>("Sounds\\music");
                music = Music.CreateInstance();
                music.IsLooped = true;
                music.Volume = .75f;
                music.Play();
                musicLoaded = true;
            }
            // These instances are created stopped and are started by Update at the matching
            // moments. Update reads their State to know when a report has finished.
            Camera = Content.Load<SoundEffect>("Sounds\\camera");
            camera = Camera.CreateInstance();
            camera.Stop();

            Static = Content.Load<SoundEffect>("Sounds\\static");
            staticSound = Static.CreateInstance();
            staticSound.Stop();

            Music2 = Content.Load<SoundEffect>("Sounds\\music2");
            music2 = Music2.CreateInstance();
            music2.Stop();

            NewsIntro = Content.Load<SoundEffect>("Sounds\\newsintro");
            newsintro = NewsIntro.CreateInstance();
            newsintro.IsLooped = false;
            newsintro.Stop();

            Reporter1 = Content.Load<SoundEffect>("Sounds\\reporter\\reporter1");
            Reporter2 = Content.Load<SoundEffect>("Sounds\\reporter\\reporter2");
            Reporter3 = Content.Load<SoundEffect>("Sounds\\reporter\\reporter3");
            Reporter4 = Content.Load<SoundEffect>("Sounds\\reporter\\reporter4");
            Reporter5 = Content.Load<SoundEffect>("Sounds\\reporter\\reporter5");
            Reporter6 = Content.Load<SoundEffect>("Sounds\\reporter\\reporter6");
            Reporter7 = Content.Load<SoundEffect>("Sounds\\reporter\\reporter7");
            Reporter8 = Content.Load<SoundEffect>("Sounds\\reporter\\reporter8");
            Reporter9 = Content.Load<SoundEffect>("Sounds\\reporter\\reporter9");
            Reporter10 = Content.Load<SoundEffect>("Sounds\\reporter\\reporter10");
            // An initial instance exists so that Update can call Stop and read its State before
            // any report has played.
            reporter = Reporter1.CreateInstance();
            reporter.Stop();

            // Outside trial mode the shuffled headline pool is used and reshuffled each time the
            // crawler finishes. Trial mode uses one fixed string that Update never replaces.
            if (!Guide.IsTrialMode)
            {
                crawler = new string[] {"A little boy is flying across America in a balloon...     ",
                                        "Boy's parents concerned there is not enough news coverage...     ",
                                        "Earthquake kills thousands, but first this little boy...     ",
                                        "Science proves that 85% of people don't read these headlines...     ",
                                        "Musicians are banding together to 'Sing the boy down'...     ",
                                        "Oil spill slows production of second balloon to catch boy...     ",
                                        "Dr. Ludacki invents Facon, people prefer real bacon...     ",
                                        "President Lincoln spotted today at local rock concert...     ",
                                        "Little boy still flying with balloon, National Guard considers popping...     ",
                                        "Parents refuse to leave TV station until their boy is safe...     ",
                                        "Boy still floating, people still caring...     ",
                                        "Zombie uprising slows, turns to game show tonight at 8/7c...     ",
                                        "News channel runs out of headlines...please wait while we make up more news...     ",
                                        "Designer eye patches seen as newest fashion trend in New York...     ",
                                        "Scientist claims that a coating the earth in sunscreen will prevent global warming...     ",
                                        "Robots invade South Jersey Karate studio...     ",
                                        "11 year World Champion Rock, Paper, Scissors player cannot compete due to paper cut...     ",
                                        "Lion Mutilates 42 Midgets in Cambodian Ring-Fight...     ",
                                        "Local man pledges to build escalator to the moon...     ",
                                        "Benefit for Thumbless Hitch Hikers Union this Saturday...     ",
                                        "Get all the latest Balloon Boy themed fashion at: www.gameshop.example/merch...     ",
                                        "Archeologists discover that Rome was built in a day...     ",
                                        "One-legged man tackles NYC Marathon; runs 26 miles around same block...     ",
                                        "Planet-killing asteroid hours away: More coverage tomorrow...     ",
                                        "UFO seen on White House lawn; officials claim weather balloon...     ",
                                        "University study finds being alive to be a leading cause of death...     ",
                                        "Pope visits foreign country, forgets hat...     ",
                                        "A politician lied...     ",
                                        "Merchandise now available at: www.gameshop.example/merch. Proceeds benefit the sellers...     ",
                                        "The robot uprising ended after their batteries ran out...     ",
                                        "Famous actress in bid to adopt Balloon Boy...     ",
                                        "Celebrity's dog dies of purse suffocation. Owner considers crocodile for next pet...     ",
                                        "News Anchor considers shaving mustache and running away to Santa Monica...     ",
                                        "Worthless intern writes something funny to be placed in the scrolling bar...     ",
                                        "Something in your home could kill you. Find out what at 11...     ",
                                        "Balloon Boy invited to White House medal ceremony. The event will take place when he lands...     ",
                                        "Mayan calendar used to form end of world predictions found to be a misprint...     ",
                                        "Faux Robo News...Unfair and completely biased...     ",
                                        "Balloon Boy sails over America; religious groups blame video games...     ",
                                        "Balloon Boy coverage grips nation, TV news ratings up over 300%...     ",
                                        "Queen of England found to be a werewolf...     ",
                                        "Time machine exists, says man claiming to be from the future...     ",
                                        "Wrestler finds lobster in singlet. Quickly disqualified for pinching...     ",
                                        "Yeti society found living in Pennsylvania, refuses to pay taxes...     ",
                                        "Comedian 'booed' off stage for mocking the courageous Balloon Boy...     ",
                                        "After heated debate, historians concluded that King Arthur sat at the wrong table...     ",
                                        "Balloon Boy merchandise now available at: www.gameshop.example/merch...     ",
                                        "Swiss scientist theorizes that popping the balloon could alter time and space...     ",
                                        "Fast food tycoon Harold Bergorsson branches into hotel industry with Valhalladay Inn...     ",
                                        "Supreme Court justices quit in order to form a doo wop group...     ",
                                        "'New things are bad' says crotchety old man...     ",
                                        "Quick thinking bank teller foils robbery by telling crooks the bank's money delivery hasn't come yet...     ",
                                        "Is Balloon Boy really a boy? Shocking footage reveals he may be a girl...     ",
                                        "Balloon Boy musical opens on Broadway to high expectations, but pops in the first act...     ",
                                        "Balloon Boy merchandise now available at: www.gameshop.example/merch...     ",
                                        "Did early man evolve into dogs? Scientists say no, but a mental patient says yes...     ",
                                        "Beloved TV show ends after 6 years of confusion and nonsensical plots...     ",
                                        "Environmental activists demand Balloon Boy switches balloon's fuel source to a renewable source...     ",
                                        "Handlebar mustaches in style again...     ",
                                        "Is '23 skidoo' coming back in style with today's youth?...     ",
                                        "Authorities say Balloon Boy may be a member of a secret society of balloonists dating back to the pharaohs...     "};
                scroll = MakeCrawler();
            }
            else
            {
                scroll = "A little boy is stuck hanging on a balloon floating across the country...     " +
                        "Boys parents concerned there is not enough news coverage...     " +
                        "You should totally buy this game...     " +
                        "Earthquake kills thousands, but first this little boy...     " +
                        "Science proves that 85% of people don't read these headlines...     " +
                        "You want to buy Balloon Boy...     " +
                        "Find these self promotional ads annoying? Buy the game to get rid of them...     " +
                        "Musicians are banding together to 'Sing the boy down'...     " +
                        "Buy full game to unlock dozens of hilarious headlines...     " +
                        "Oil spill slows production of second balloon to catch boy...     " +
                        "Best game ever announced, and you're already playing it...     " +
                        "BALLOON BOY IS THE BEST GAME EVER! BUY! BUY! BUY!...     " +
                        "11 year World Champion Rock, Paper, Scissors player cannot compete due to paper cut...     " +
                        "Tonight after you buy, no more ads ands lot of funny content...     " +
                        "More and funnier news after you buy the full game...     " +
                        "News channel runs out of head lines...Please wait while we make up more news...     ";
            }
            // A fresh empty buffer on each load. Play then reads scores[0] as the top entry and
            // falls back to 0 when nothing was filled in.
            scores = new Highscore[10];
        }

        /// <summary>
        /// Shuffles crawler in place by swapping each position with a random position anywhere in
        /// the array, then joins all headlines in their new order into one string. It changes the
        /// shared array, so each call starts from the previous call's order. An empty array yields
        /// an empty string.
        /// </summary>
        public string MakeCrawler()
        {
            String endCrawler = "";
            for (int sorting = 0; sorting < crawler.Length; sorting++)
            {
                string temp;
                int rand = random.Next(0, crawler.Length);
                temp = crawler[rand];
                crawler[rand] = crawler[sorting];
                crawler[sorting] = temp;
            }
            foreach (string news in crawler)
            {
                endCrawler += news;
            }
            return endCrawler;
        }

        /// <summary>
        /// Moves every scrolling group by one frame, respawns objects that have left the screen and
        /// ends the game on the first pixel collision with the boy. It runs before Updateboy, and
        /// boyRec is taken once before anything moves, so collisions use the boy's position from
        /// the end of the previous frame.
        /// </summary>
        public void UpdateWalls()
        {
            Rectangle boyRec = new Rectangle((int)boy.position.X, (int)boy.position.Y, boy.sprite.Width, boy.sprite.Height);
            // Clouds only scroll, at 1 px/frame plus the score bonus, which makes them a slower
            // layer than the ceiling and floor. A cloud that passed the left edge gets a new X of
            // 1300..2999 on the next frame.
            foreach (GameObject cloud in clouds)
            {
                if (!cloud.alive)
                {
                    cloud.position.X = random.Next(1300, 3000);
                    cloud.alive = true;
                }
                cloud.position.X -= 1 + (score * .0001f);
                // An object is retired once its right edge is more than 5 px past the screen's
                // left edge. For a 100 px wide sprite, that happens when X drops below -105.
                if (cloud.position.X < 0 - (cloud.sprite.Width + 5))
                {
                    cloud.alive = false;
                }
            }

            foreach (GameObject ceilingTile in ceiling)
            {
                // If this tile's left edge lies strictly inside another tile's horizontal span,
                // the tile is thrown back to x 1400..2999 so storm clouds do not stack. Equals
                // keeps a tile from being compared with itself, and vertical position is ignored.
                foreach (GameObject ceilingTile2 in ceiling)
                {
                    if (ceilingTile.position.X > ceilingTile2.position.X &&
                        ceilingTile.position.X < ceilingTile2.position.X + ceilingTile2.sprite.Width
                        && !ceilingTile2.Equals(ceilingTile))
                    {
                        ceilingTile.position.X = random.Next(1400, 3000);
                    }
                }
                // A retired storm cloud comes back off-screen right at a new height between -20
                // and 4.
                if (!ceilingTile.alive)
                {
                    ceilingTile.position.X = random.Next(1300, 3000);
                    ceilingTile.position.Y = random.Next(-20, 5);
                    ceilingTile.alive = true;
                }
                // Ceiling and floor scroll at 1.5 px/frame plus score*0.0001. For example, the
                // speed is 2.5 at score 10000.
                ceilingTile.position.X -= 1.5f + (score * .0001f);
                // Shifts Y by sin(X·π/360)·0.15 each frame, one full cycle per 720 px of travel.
                // The shift is added to Y rather than assigned, so the bob builds up from the
                // spawn height.
                ceilingTile.position.Y += (float)(Math.Sin((ceilingTile.position.X * Math.PI) / 360) * .15f);
                if (ceilingTile.position.X < 0 - (ceilingTile.sprite.Width + 5))
                {
                    ceilingTile.alive = false;
                }
                Rectangle tileRec = new Rectangle((int)ceilingTile.position.X, (int)ceilingTile.position.Y, ceilingTile.sprite.Width, ceilingTile.sprite.Height);
                // Checking boy.alive keeps the explosion and gameOver from firing again when
                // several objects overlap the boy in the same frame.
                if (boy.alive && IntersectPixels(boyRec, boy.data, tileRec, ceilingTile.data))
                {
                    explode.Play();
                    gameOver();
                }
            }

            foreach (GameObject obs in obstacles)
            {
                // A respawned obstacle rerolls its type with the same 1-in-3 helicopter odds and
                // speeds as LoadContent. It comes back at Y 200..349 rather than the 200..449 used
                // at load.
                if (!obs.alive)
                {
                    if (random.Next(0, 3) == 0)
                    {
                        obs.sprite = heli;
                        obs.velocity.X = random.Next(3, 5);
                        obs.data = heliData;
                    }
                    else
                    {
                        obs.sprite = bird;
                        obs.velocity.X = random.Next(2, 4);
                        obs.data = birdData;
                    }
                    obs.position.Y = random.Next(200, 350);
                    obs.position.X = random.Next(1300, 3000);
                    obs.alive = true;
                }

                // Each obstacle moves by its own velocity.X plus the score bonus. Helicopters are
                // recognised by sprite reference and also bob, with the sine term scaled by 1.5
                // per frame.
                obs.position.X -= obs.velocity.X + (score * .0001f);
                if (obs.sprite == heli)
                {
                    obs.position.Y += (float)(Math.Sin((obs.position.X * Math.PI) / 360) * 1.5f);
                }
                if (obs.position.X < 0 - (obs.sprite.Width + 5))
                {
                    obs.alive = false;
                }
                Rectangle obsRec = new Rectangle((int)obs.position.X, (int)obs.position.Y, obs.sprite.Width, obs.sprite.Height);
                if (boy.alive && IntersectPixels(boyRec, boy.data, obsRec, obs.data))
                {
                    explode.Play();
                    gameOver();
                }
            }

            foreach (GameObject floorTile in floor)
            {
                foreach (GameObject floorTile2 in floor)
                {
                    // Uses the same overlap rule as the ceiling, so floor tiles that would start
                    // inside another tile's span are pushed further right.
                    if (floorTile.position.X > floorTile2.position.X &&
                        floorTile.position.X < floorTile2.position.X + floorTile2.sprite.Width
                        && !floorTile2.Equals(floorTile))
                    {
                        floorTile.position.X = random.Next(1400, 3000);
                    }
                }
                if (!floorTile.alive)
                {
                    // A respawned floor tile follows the current scenery: hills in the country, or
                    // buildings in the city, with day textures (1–3) or night textures (4–6). It
                    // uses the same chained draws and odds as LoadContent.
                    if (!city)
                    {
                        if (random.Next(0, 3) == 0)
                        {
                            floorTile.sprite = hill;
                            floorTile.data = hillData;
                        }
                        else if (random.Next(0, 3) == 1)
                        {
                            floorTile.sprite = hill2;
                            floorTile.data = hill2Data;
                        }
                        else
                        {
                            floorTile.sprite = hill3;
                            floorTile.data = hill3Data;
                        }
                    }
                    else
                    {
                        if (random.Next(0, 3) == 0)
                        {
                            if (Day)
                            {
                                floorTile.sprite = building1;
                                floorTile.data = building1Data;
                            }
                            else
                            {
                                floorTile.sprite = building4;
                                floorTile.data = building4Data;
                            }
                        }
                        else if (random.Next(0, 3) == 1)
                        {
                            if (Day)
                            {
                                floorTile.sprite = building2;
                                floorTile.data = building2Data;
                            }
                            else
                            {
                                floorTile.sprite = building5;
                                floorTile.data = building5Data;
                            }
                        }
                        else
                        {
                            if (Day)
                            {
                                floorTile.sprite = building3;
                                floorTile.data = building3Data;
                            }
                            else
                            {
                                floorTile.sprite = building6;
                                floorTile.data = building6Data;
                            }
                        }
                    }
                    // Y is recomputed from the newly chosen sprite's height, since hills and
                    // buildings differ in height. This keeps the tile's bottom near the floor
                    // line.
                    floorTile.position.Y = random.Next(safeRect.Height - floorTile.sprite.Height - (floorTile.sprite.Height / 4),
                            safeRect.Height - floorTile.sprite.Height);
                    floorTile.position.X = random.Next(1300, 3000);
                    floorTile.alive = true;
                }
                floorTile.position.X -= 1.5f + (score * .0001f);
                if (floorTile.position.X < 0 - (floorTile.sprite.Width + 5))
                {
                    floorTile.alive = false;
                }
                Rectangle tileRec = new Rectangle((int)floorTile.position.X, (int)floorTile.position.Y, floorTile.sprite.Width, floorTile.sprite.Height);
                if (boy.alive && IntersectPixels(boyRec, boy.data, tileRec, floorTile.data))
                {
                    explode.Play();
                    gameOver();
                }
            }
        }
        /// <summary>
        /// Advances the boy by one frame. It clamps each velocity axis to ±MAXVEL, applies RESIST,
        /// moves him and picks a sprite for his horizontal speed. It then keeps him within the
        /// screen edges, or ends the game if he sinks below the floor line.
        /// </summary>
        public void Updateboy()
        {
            if (boy.velocity.X > MAXVEL) { boy.velocity.X = MAXVEL; }
            if (boy.velocity.Y > MAXVEL) { boy.velocity.Y = MAXVEL; }
            if (boy.velocity.X < -MAXVEL) { boy.velocity.X = -MAXVEL; }
            if (boy.velocity.Y < -MAXVEL) { boy.velocity.Y = -MAXVEL; }

            // Values above 1 lose 0.1 and values at or below 1 gain 0.1, so with no input each
            // axis settles around 1 px/frame. Starting from 0, an axis reaches about 1 after ten
            // frames and then alternates near 1.0 and 1.1. Without input, the boy therefore drifts
            // right and down.
            if (boy.velocity.X > 1) { boy.velocity.X -= RESIST; }
            else { boy.velocity.X += RESIST; }
            if (boy.velocity.Y > 1) { boy.velocity.Y -= RESIST; }
            else { boy.velocity.Y += RESIST; }



            boy.position += boy.velocity;
            // Sprite by horizontal speed: above 0.6 gives boy1, 0.3..0.6 gives boy1a, -0.6..-0.3
            // gives boy3a, below -0.6 gives boy3, and anything else gives boy2. The data is
            // switched along with the sprite so IntersectPixels tests the pose on screen. At the
            // resting speed of about 1, boy1 shows.
            if (boy.velocity.X > .3 && boy.velocity.X <= .6)
            {
                boy.sprite = boy1a;
                boy.data = boy1aData;
            }
            else if (boy.velocity.X > .6)
            {
                boy.sprite = boy1;
                boy.data = boy1Data;
            }
            else if (boy.velocity.X < -.3 && boy.velocity.X >= -.6)
            {
                boy.sprite = boy3a;
                boy.data = boy3aData;
            }
            else if (boy.velocity.X < -.6)
            {
                boy.sprite = boy3;
                boy.data = boy3Data;
            }
            else
            {
                boy.sprite = boy2;
                boy.data = boy2Data;
            }

            // The boy can rise until a quarter of his height is above the top edge and is held
            // there. Once his top passes y=safeRect.Height (648 at 720p), the game ends, guarded
            // by alive so it happens only once.
            if (boy.position.Y < 0 - (boy.sprite.Height / 4))
            {
                boy.position.Y = 0 - (boy.sprite.Height / 4);
            }
            else if (boy.alive && boy.position.Y > safeRect.Height)
            {
                explode.Play();
                gameOver();
            }
            // Horizontally, his left edge stays between a quarter of his width off the left side
            // and the viewport width minus a quarter of his width. Most of the sprite can
            // therefore pass the right edge.
            if (boy.position.X < 0 - (boy.sprite.Width / 4))
            {
                boy.position.X = 0 - (boy.sprite.Width / 4);
            }
            else if (boy.position.X > viewportRect.Width - (boy.sprite.Width / 4))
            {
                boy.position.X = viewportRect.Width - (boy.sprite.Width / 4);
            }
        }
        /// <summary>
        /// Starts a new round. LoadContent rebuilds the objects, hud, arrow and headline order,
        /// then score, the overlay flags and the scenery flags are cleared. Day and city are set
        /// after LoadContent to match the freshly built clouds and hills, which are the day
        /// countryside textures.
        /// </summary>
        public void Reset()
        {
            LoadContent();
            score = 0;
            flash = false;
            report = false;
            Day = true;
            city = false;
        }
        /// <summary>
        /// Enters Game state. Outside trial mode it first refreshes the score buffer from the
        /// high-score component, and it takes the first entry as highScore, or 0 when that slot is
        /// null. Pause's Resume also comes through here, so resuming re-reads highScore but keeps
        /// the running score.
        /// </summary>
        public void Play()
        {
            if (!Guide.IsTrialMode)
            {
                HighscoreComponent.Global.GetHighscores(scores);
            }
            if (scores[0] != null)
            {
                highScore = (int)scores[0].Score;
            }
            else
            {
                highScore = 0;
            }
            State = GameState.Game;
        }
        /// <summary>
        /// Switches to the score screen and builds its menu, then marks the boy dead so further
        /// collisions in the frame do nothing. Outside trial mode it submits score for
        /// CurrentPlayer along with an empty string.
        /// </summary>
        public void gameOver()
        {
            State = GameState.Scores;
            CheckMenu();
            boy.alive = false;
            if (!Guide.IsTrialMode)
            {
                HighscoreComponent.Global.SetNewScore(CurrentPlayer, score, "");
            }
        }
        /// <summary>
        /// Picks the controlling pad. Any of the four pads holding Start becomes CurrentPlayer, and
        /// the loop does not stop at the first match, so the highest index wins when several are
        /// held. Enter sets assigned without changing CurrentPlayer.
        /// </summary>
        public void assignCont()
        {
            for (int Index = 0; Index < 4; Index++)
            {
                // This local has the same name as the field, which is why the assignment below
                // writes through this.CurrentPlayer.
                PlayerIndex CurrentPlayer = (PlayerIndex)Index;
                if (GamePad.GetState(CurrentPlayer).IsButtonDown(Buttons.Start))
                {
                    this.CurrentPlayer = CurrentPlayer;
                    assigned = true;
                }
            }
            if (Keyboard.GetState().IsKeyDown(Keys.Enter))
            {
                assigned = true;
            }
        }
        
        /// <summary>
        /// Schedules the next camera flash 8 to 26 whole seconds of game time after time. For
        /// example, time 100 gives a flashTime of 108..126.
        /// </summary>
        public void Flash(int time)
        {
            flashTime = random.Next(time + 8, time + 27);
        }
        /// <summary>
        /// Schedules the next news report 15 to 37 seconds after time. Update starts the intro
        /// sound 4 seconds before it.
        /// </summary>
        public void Report(int time)
        {
            reportTime = random.Next(time + 15, time + 38);
        }
        /// <summary>
        /// Per-pixel collision. It scans only the overlap of the two rectangles and reports a hit
        /// at the first point where both textures have non-zero alpha. Each Color array must hold
        /// the pixels of the texture whose Width and Height built its rectangle. Rectangles that do
        /// not overlap give top &gt;= bottom or left &gt;= right, so the scan is empty and the
        /// result is false.
        /// </summary>
        private static bool IntersectPixels(Rectangle rectangleA, Color[] dataA,
                                     Rectangle rectangleB, Color[] dataB)
        {
            // Find the bounds of the rectangle intersection
            int top = Math.Max(rectangleA.Top, rectangleB.Top);
            int bottom = Math.Min(rectangleA.Bottom, rectangleB.Bottom);
            int left = Math.Max(rectangleA.Left, rectangleB.Left);
            int right = Math.Min(rectangleA.Right, rectangleB.Right);

            // Check every point within the intersection bounds
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    // Get the color of both pixels at this point
                    Color colorA = dataA[(x - rectangleA.Left) +
                                            (y - rectangleA.Top) * rectangleA.Width];
                    // Each texture is indexed relative to its own rectangle. For example, with the
                    // boy's 60 px wide rectangle at (250,240), screen point (295,305) reads his
                    // pixel at index 45 + 65*60 = 3945.
                    Color colorB = dataB[(x - rectangleB.Left) +
                                            (y - rectangleB.Top) * rectangleB.Width];

                    // If both pixels are not completely transparent,
                    if (colorA.A != 0 && colorB.A != 0)
                    {
                        // then an intersection has been found
                        return true;
                    }
                }
            }

            // No intersection found
            return false;
        }
        /// <summary>
        /// Reads the keyboard and CurrentPlayer's pad once, then acts according to State. Most
        /// actions fire only on the frame a button or key goes down, while in Game the stick and
        /// arrow keys feed velocity every frame. Shared menu navigation runs afterwards, and both
        /// input states are stored at the end so the next call can detect presses.
        /// </summary>
        public void Controls()
        {
            KeyboardState ks = Keyboard.GetState();
            GamePadState gs = GamePad.GetState(CurrentPlayer);

            if (State == GameState.Title)
            {
                // Start or Enter on the title screen resets the round and opens the main menu.
                if (gs.Buttons.Start == ButtonState.Pressed && previousGamePadState.Buttons.Start == ButtonState.Released)
                {
                    Reset();
                    State = GameState.MainMenu;
                    CheckMenu();
                }
                if(ks.IsKeyDown(Keys.Enter) && previousKeystate.IsKeyUp(Keys.Enter))
                {
                    Reset();
                    State = GameState.MainMenu;
                    CheckMenu();
                }
            }
            else if (State == GameState.Scores)
            {
                if (gs.Buttons.Start == ButtonState.Pressed && previousGamePadState.Buttons.Start == ButtonState.Released)
                {
                    Reset();
                    State = GameState.MainMenu;
                    CheckMenu();
                }
                if (ks.IsKeyDown(Keys.Enter) && previousKeystate.IsKeyUp(Keys.Enter))
                {
                    Reset();
                    State = GameState.MainMenu;
                    CheckMenu();
                }
            }
            else
            {
                if (State == GameState.MainMenu)
                {
                    if (gs.Buttons.A == ButtonState.Pressed && previousGamePadState.Buttons.A == ButtonState.Released)
                    {
                        // The menuNum cases follow the item order CheckMenu builds: 0 plays, 1
                        // shows high scores, 2 instructions and 3 credits. Case 4 is Exit in the
                        // full version but Buy Full Game in trial mode, where case 5 is Exit.
                        switch (menuNum)
                        {
                            case 0:
                                // Play does not rebuild the menu itself, so CheckMenu is called
                                // here to replace the main menu items with the play-state entry.
                                Play();
                                CheckMenu();
                                break;
                            case 1:
                                State = GameState.Scores;
                                CheckMenu();
                                break;
                            case 2:
                                State = GameState.Instructions;
                                CheckMenu();
                                break;
                            case 3:
                                State = GameState.Credits;
                                CheckMenu();
                                break;
                            case 4:
                                if (!Guide.IsTrialMode)
                                {
                                    Exit();
                                }
                                else
                                {
                                    State = GameState.Trial;
                                    CheckMenu();
                                }
                                break;
                            case 5:
                                Exit();
                                break;
                            default:
                                break;
                        }
                    }
                    if (ks.IsKeyDown(Keys.Enter) && previousKeystate.IsKeyUp(Keys.Enter))
                    {
                        // Enter selects the same entries as the pad's A button.
                        switch (menuNum)
                        {
                            case 0:
                                Play();
                                CheckMenu();
                                break;
                            case 1:
                                State = GameState.Scores;
                                CheckMenu();
                                break;
                            case 2:
                                State = GameState.Instructions;
                                CheckMenu();
                                break;
                            case 3:
                                State = GameState.Credits;
                                CheckMenu();
                                break;
                            case 4:
                                if (!Guide.IsTrialMode)
                                {
                                    Exit();
                                }
                                else
                                {
                                    State = GameState.Trial;
                                    CheckMenu();
                                }
                                break;
                            case 5:
                                Exit();
                                break;
                            default:
                                break;
                        }
                    }
                }
                else if (State == GameState.Credits || State == GameState.Instructions)
                {
                    // Any face button, Start or Back returns to the main menu. Enter does too, but
                    // also resets the round first.
                    if (gs.Buttons.A == ButtonState.Pressed && previousGamePadState.Buttons.A == ButtonState.Released
                        || gs.Buttons.B == ButtonState.Pressed && previousGamePadState.Buttons.B == ButtonState.Released
                        || gs.Buttons.X == ButtonState.Pressed && previousGamePadState.Buttons.X == ButtonState.Released
                        || gs.Buttons.Y == ButtonState.Pressed && previousGamePadState.Buttons.Y == ButtonState.Released
                        || gs.Buttons.Start == ButtonState.Pressed && previousGamePadState.Buttons.Start == ButtonState.Released
                        || gs.Buttons.Back == ButtonState.Pressed && previousGamePadState.Buttons.Back == ButtonState.Released)
                    {
                        State = GameState.MainMenu;
                        CheckMenu();
                    }
                    if (ks.IsKeyDown(Keys.Enter) && previousKeystate.IsKeyUp(Keys.Enter))
                    {
                        Reset();
                        State = GameState.MainMenu;
                        CheckMenu();
                    }
                }
                else if (State == GameState.Pause)
                {
                    if (gs.Buttons.A == ButtonState.Pressed && previousGamePadState.Buttons.A == ButtonState.Released)
                    {
                        // Resume (0) re-enters play without resetting, Restart (1) rebuilds
                        // everything through Reset before playing, and Exit (2) resets and returns
                        // to the main menu.
                        switch (menuNum)
                        {
                            case 0:
                                Play();
                                CheckMenu();
                                break;
                            case 1:
                                Reset();
                                Play();
                                CheckMenu();
                                break;
                            case 2:
                                Reset();
                                State = GameState.MainMenu;
                                CheckMenu();
                                break;
                        }
                    }
                    if (ks.IsKeyDown(Keys.Enter) && previousKeystate.IsKeyUp(Keys.Enter))
                    {
                        switch (menuNum)
                        {
                            case 0:
                                Play();
                                CheckMenu();
                                break;
                            case 1:
                                Reset();
                                Play();
                                CheckMenu();
                                break;
                            case 2:
                                Reset();
                                State = GameState.MainMenu;
                                CheckMenu();
                                break;
                        }
                    }
                    // Escape leaves the pause screen straight back into play, without going
                    // through Play.
                    if (ks.IsKeyDown(Keys.Escape) && previousKeystate.IsKeyUp(Keys.Escape))
                    {
                        State = GameState.Game;
                        CheckMenu();
                    }
                }
                else if (State == GameState.Trial)
                {
                    // Buy opens the marketplace only for a profile signed in on CurrentPlayer
                    // whose privileges allow purchases. Otherwise it opens the sign-in guide with
                    // one pane for online profiles, and plays the login sound when a profile is
                    // signed in but cannot buy. Maybe Later resets and returns to the main menu.
                    if (gs.Buttons.A == ButtonState.Pressed && previousGamePadState.Buttons.A == ButtonState.Released || ks.IsKeyDown(Keys.Enter) && previousKeystate.IsKeyUp(Keys.Enter))
                    {
                        switch (menuNum)
                        {
                            case 0:
                                if (Gamer.SignedInGamers[CurrentPlayer] != null)
                                {
                                    if (Gamer.SignedInGamers[CurrentPlayer].Privileges.AllowPurchaseContent)
                                    {
                                        Guide.ShowMarketplace(CurrentPlayer);
                                    }
                                    else
                                    {
                                        login.Play();
                                        Guide.ShowSignIn(1, true);
                                    }
                                }
                                else
                                {
                                    Guide.ShowSignIn(1, true);
                                }
                                break;
                            case 1:
                                Reset();
                                State = GameState.MainMenu;
                                CheckMenu();
                                break;
                        }
                    }
                }
                else if (State == GameState.Game)
                {
                    // Start or Escape pauses on the frame it is pressed, and CheckMenu then builds
                    // the Resume, Restart and Exit items.
                    if (gs.Buttons.Start == ButtonState.Pressed)
                    {
                        if (previousGamePadState.Buttons.Start == ButtonState.Released && State != GameState.Pause)
                        {
                            State = GameState.Pause;
                            CheckMenu();
                        }
                    }
                    if (ks.IsKeyDown(Keys.Escape) && previousKeystate.IsKeyUp(Keys.Escape))
                    {
                        State = GameState.Pause;
                        CheckMenu();
                    }

                    
                    // Stick input is added every frame, with Y negated because the stick's up is
                    // positive while screen Y grows downward. A fully right stick adds 1 to
                    // velocity every frame until Updateboy clamps it at 3. Each held arrow key
                    // adds 0.25 per frame on top.
                    boy.velocity.X += gs.ThumbSticks.Left.X;
                    boy.velocity.Y -= gs.ThumbSticks.Left.Y;
                    if (ks.IsKeyDown(Keys.Up))
                    {
                        boy.velocity.Y += -.25f;
                    }
                    if (ks.IsKeyDown(Keys.Down))
                    {
                        boy.velocity.Y += .25f;
                    }
                    if (ks.IsKeyDown(Keys.Left))
                    {
                        boy.velocity.X += -.25f;
                    }
                    if (ks.IsKeyDown(Keys.Right))
                    {
                        boy.velocity.X += .25f;
                    }
                }
            }


            //other menu controls
            if (State != GameState.Scores && State != GameState.Title && State != GameState.Game)
            {
                // Menu navigation works on every screen except the score, title and play screens.
                // Down on the DPad or keyboard moves the highlight to the next item, and Up moves
                // it to the previous one.
                if (gs.IsButtonDown(Buttons.DPadDown) && previousGamePadState.IsButtonUp(Buttons.DPadDown) || 
                    (gs.DPad.Down == ButtonState.Pressed && previousGamePadState.DPad.Down == ButtonState.Released))
                {
                    menuNum++;
                }
                if (ks.IsKeyDown(Keys.Down) && previousKeystate.IsKeyUp(Keys.Down))
                {
                    menuNum++;
                }
                if(gs.IsButtonDown(Buttons.DPadUp) && previousGamePadState.IsButtonUp(Buttons.DPadUp) ||
                    (gs.DPad.Up == ButtonState.Pressed && previousGamePadState.DPad.Up == ButtonState.Released))
                {
                    menuNum--;
                }
                if (ks.IsKeyDown(Keys.Up) && previousKeystate.IsKeyUp(Keys.Up))
                {
                    menuNum--;
                }
                // Wraps the highlight. With the five-item full main menu, Down from 4 gives 5,
                // which wraps to 0, and Up from 0 gives -1, which wraps to 4. On one-item screens
                // menuNum stays at 0.
                if (menuNum > Menu.Length - 1)
                {
                    menuNum = 0;
                }
                if (menuNum < 0)
                {
                    menuNum = Menu.Length - 1;
                }
                // Only the item at menuNum is marked selected, and Draw colors that item red and
                // pulses it.
                for (int menu = 0; menu < Menu.Length; menu++)
                {
                    if (menu == menuNum)
                    {
                        Menu[menu].Selected = true;
                    }
                    else
                    {
                        Menu[menu].Selected = false;
                    }
                }
            }
            // Saved after all handling, including any state change made above, so the next frame's
            // press tests compare against this frame.
            previousGamePadState = gs;
            previousKeystate = ks;
        }
        /// <summary>
        /// Rebuilds Menu for the current State and puts the highlight back on the first item.
        /// Positions are fractions of safeRect, and each origin is the text's center, so text is
        /// centered on its position. At 1152x648 the main menu column is at x=633, with rows at
        /// y=324, 375, 427 and 479, then 531 (full) or 544 and 596 (trial).
        /// </summary>
        public void CheckMenu()
        {
            menuNum = 0;
            if (State == GameState.Title || State == GameState.Scores)
            {
                Menu = new MenuItem[1];
                Menu[0] = new MenuItem();
                Menu[0].Text = "Press Start";
                // Centered at x = half the safe width plus a quarter of the text's width, and at
                // 90% of the safe height, which is y=583 with a 648 height.
                Menu[0].position = new Vector2((int)((safeRect.Width * .5) + (font2.MeasureString(Menu[0].Text).X / 4)), (int)(safeRect.Height * .9));
                Menu[0].Origin = new Vector2(font2.MeasureString(Menu[0].Text).X / 2, font2.MeasureString(Menu[0].Text).Y / 2);
                Menu[0].Selected = true;
                Menu[0].font = font2;
            }
            else if (State == GameState.MainMenu && Guide.IsTrialMode)
            {
                // The trial main menu has six items. It adds Buy Full Game at index 4 and moves
                // Exit to index 5, matching the case numbers in Controls.
                Menu = new MenuItem[6];
                Menu[0] = new MenuItem();
                Menu[0].font = font2;
                Menu[0].Text = "Fly Away";
                Menu[0].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .5));
                Menu[0].Origin = new Vector2(Menu[0].font.MeasureString(Menu[0].Text).X / 2, 
                    Menu[0].font.MeasureString(Menu[0].Text).Y / 2);

                Menu[1] = new MenuItem();
                Menu[1].font = font2;
                Menu[1].Text = "High Scores";
                Menu[1].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .58));
                Menu[1].Origin = new Vector2(Menu[1].font.MeasureString(Menu[1].Text).X / 2,
                    Menu[1].font.MeasureString(Menu[1].Text).Y / 2);

                Menu[2] = new MenuItem();
                Menu[2].font = font2;
                Menu[2].Text = "Instructions";
                Menu[2].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .66));
                Menu[2].Origin = new Vector2(Menu[2].font.MeasureString(Menu[2].Text).X / 2,
                    Menu[2].font.MeasureString(Menu[2].Text).Y / 2);

                Menu[3] = new MenuItem();
                Menu[3].font = font2;
                Menu[3].Text = "Credits";
                Menu[3].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .74));
                Menu[3].Origin = new Vector2(Menu[3].font.MeasureString(Menu[3].Text).X / 2,
                    Menu[3].font.MeasureString(Menu[3].Text).Y / 2);

                Menu[4] = new MenuItem();
                Menu[4].font = font2;
                Menu[4].Text = "Buy Full Game";
                Menu[4].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .84));
                Menu[4].Origin = new Vector2(Menu[4].font.MeasureString(Menu[4].Text).X / 2,
                    Menu[4].font.MeasureString(Menu[4].Text).Y / 2);

                Menu[5] = new MenuItem();
                Menu[5].font = font2;
                Menu[5].Text = "Exit";
                Menu[5].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .92));
                Menu[5].Origin = new Vector2(Menu[5].font.MeasureString(Menu[5].Text).X / 2,
                    Menu[5].font.MeasureString(Menu[5].Text).Y / 2);
            }
            else if (State == GameState.MainMenu)
            {
                // The full-version main menu has five items, with Exit at index 4.
                Menu = new MenuItem[5];
                Menu[0] = new MenuItem();
                Menu[0].font = font2;
                Menu[0].Text = "Fly Away";
                Menu[0].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .5));
                Menu[0].Origin = new Vector2(Menu[0].font.MeasureString(Menu[0].Text).X / 2, 
                    Menu[0].font.MeasureString(Menu[0].Text).Y / 2);

                Menu[1] = new MenuItem();
                Menu[1].font = font2;
                Menu[1].Text = "High Scores";
                Menu[1].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .58));
                Menu[1].Origin = new Vector2(Menu[1].font.MeasureString(Menu[1].Text).X / 2,
                    Menu[1].font.MeasureString(Menu[1].Text).Y / 2);

                Menu[2] = new MenuItem();
                Menu[2].font = font2;
                Menu[2].Text = "Instructions";
                Menu[2].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .66));
                Menu[2].Origin = new Vector2(Menu[2].font.MeasureString(Menu[2].Text).X / 2,
                    Menu[2].font.MeasureString(Menu[2].Text).Y / 2);

                Menu[3] = new MenuItem();
                Menu[3].font = font2;
                Menu[3].Text = "Credits";
                Menu[3].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .74));
                Menu[3].Origin = new Vector2(Menu[3].font.MeasureString(Menu[3].Text).X / 2,
                    Menu[3].font.MeasureString(Menu[3].Text).Y / 2);

                Menu[4] = new MenuItem();
                Menu[4].font = font2;
                Menu[4].Text = "Exit";
                Menu[4].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .82));
                Menu[4].Origin = new Vector2(Menu[4].font.MeasureString(Menu[4].Text).X / 2,
                    Menu[4].font.MeasureString(Menu[4].Text).Y / 2);
            }
            else if (State == GameState.Pause)
            {
                // Three items spaced 15% of the safe height apart, at y=324, 421 and 518 with a
                // 648 height, in the order Controls' pause cases expect.
                Menu = new MenuItem[3];
                Menu[0] = new MenuItem();
                Menu[0].Text = "Resume";
                Menu[0].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .5));
                Menu[0].Origin = new Vector2(font2.MeasureString(Menu[0].Text).X / 2, font2.MeasureString(Menu[0].Text).Y / 2);
                Menu[0].font = font2;
                Menu[1] = new MenuItem();
                Menu[1].Text = "Restart";
                Menu[1].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .65));
                Menu[1].Origin = new Vector2(font2.MeasureString(Menu[1].Text).X / 2, font2.MeasureString(Menu[1].Text).Y / 2);
                Menu[1].font = font2;
                Menu[2] = new MenuItem();
                Menu[2].Text = "Exit";
                Menu[2].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .8));
                Menu[2].Origin = new Vector2(font2.MeasureString(Menu[2].Text).X / 2, font2.MeasureString(Menu[2].Text).Y / 2);
                Menu[2].font = font2;
            }
            else if (State == GameState.Trial)
            {
                // Buy and Maybe Later sit low on the trial screen, at y=518 and 583 with a 648
                // safe height, as indices 0 and 1 for Controls.
                Menu = new MenuItem[2];
                Menu[0] = new MenuItem();
                Menu[0].Text = "Buy";
                Menu[0].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .8));
                Menu[0].Origin = new Vector2(font2.MeasureString(Menu[0].Text).X / 2, font2.MeasureString(Menu[0].Text).Y / 2);
                Menu[0].font = font2;
                Menu[1] = new MenuItem();
                Menu[1].Text = "Maybe Later";
                Menu[1].position = new Vector2((int)(safeRect.Width * .55), (int)(safeRect.Height * .9));
                Menu[1].Origin = new Vector2(font2.MeasureString(Menu[1].Text).X / 2, font2.MeasureString(Menu[1].Text).Y / 2);
                Menu[1].font = font2;
            }
            else
            {
                // Every other state gets a single item with only a font set, so the navigation
                // loop and Draw's menu loop still have one entry to work on.
                Menu = new MenuItem[1];
                Menu[0] = new MenuItem();
                Menu[0].font = font2;
            }
        }
        /// <summary>
        /// Toggles Day and converts the scenery already on screen to match. Each cloud swaps
        /// between its day texture (1–3) and its night partner (4–6), and in the city each building
        /// swaps with its partner, collision data included. It also clears the flash and report
        /// overlays.
        /// </summary>
        public void DaytoNight()
        {
            Day = (Day) ? false : true;
            foreach (GameObject cloud in clouds)
            {
                if (cloud.sprite == cloud1)
                {
                    cloud.sprite = cloud4;
                }
                else if (cloud.sprite == cloud2)
                {
                    cloud.sprite = cloud5;
                }
                else if (cloud.sprite == cloud3)
                {
                    cloud.sprite = cloud6;
                }
                else if (cloud.sprite == cloud4)
                {
                    cloud.sprite = cloud1;
                }
                else if (cloud.sprite == cloud5)
                {
                    cloud.sprite = cloud2;
                }
                else if (cloud.sprite == cloud6)
                {
                    cloud.sprite = cloud3;
                }
            }
            if (city)
            {
                // Chooses bg3 unless bg3 is already showing, in which case bg4. Starting from a
                // new round: at score 2000 the country branch swaps bg1 for bg2; at 4000 city
                // turns on and bg2 gives way to bg3; at 6000 bg3 is showing, so bg4 is chosen.
                backgroundTexture = (backgroundTexture != bg3 ? backgroundTexture = bg3 : backgroundTexture = bg4);
                foreach (GameObject floorTile in floor)
                {
                    if (floorTile.sprite == building1)
                    {
                        floorTile.sprite = building4;
                        floorTile.data = building4Data;
                    }
                    else if (floorTile.sprite == building2)
                    {
                        floorTile.sprite = building5;
                        floorTile.data = building5Data;
                    }
                    else if (floorTile.sprite == building3)
                    {
                        floorTile.sprite = building6;
                        floorTile.data = building6Data;
                    }
                    else if (floorTile.sprite == building4)
                    {
                        floorTile.sprite = building1;
                        floorTile.data = building1Data;
                    }
                    else if (floorTile.sprite == building5)
                    {
                        floorTile.sprite = building2;
                        floorTile.data = building2Data;
                    }
                    else if (floorTile.sprite == building6)
                    {
                        floorTile.sprite = building3;
                        floorTile.data = building3Data;
                    }
                }
            }
            else
            {
                // In the country the choice is bg1 unless bg1 is already showing, which alternates
                // bg1 and bg2 across successive calls.
                backgroundTexture = (backgroundTexture != bg1 ? backgroundTexture = bg1 : backgroundTexture = bg2);
            }
            flash = false;
            report = false;
        }
        /// <summary>
        /// Converts existing floor tiles after city has been toggled. Entering the city maps hill,
        /// hill2 and hill3 to buildings 1–3 by day or 4–6 by night. Leaving it maps those buildings
        /// back to the matching hills. Collision data is updated with each sprite.
        /// </summary>
        public void SwitchCity()
        {
            if (city)
            {
                foreach (GameObject floorTile in floor)
                {
                    if (Day)
                    {
                        if (floorTile.sprite == hill)
                        {
                            floorTile.sprite = building1;
                            floorTile.data = building1Data;
                        }
                        else if (floorTile.sprite == hill2)
                        {
                            floorTile.sprite = building2;
                            floorTile.data = building2Data;
                        }
                        else if (floorTile.sprite == hill3)
                        {
                            floorTile.sprite = building3;
                            floorTile.data = building3Data;
                        }
                    }
                    else
                    {
                        if (floorTile.sprite == hill)
                        {
                            floorTile.sprite = building4;
                            floorTile.data = building4Data;
                        }
                        else if (floorTile.sprite == hill2)
                        {
                            floorTile.sprite = building5;
                            floorTile.data = building5Data;
                        }
                        else if (floorTile.sprite == hill3)
                        {
                            floorTile.sprite = building6;
                            floorTile.data = building6Data;
                        }
                    }
                }

            }
            else
            {
                foreach (GameObject floorTile in floor)
                {
                    if (Day)
                    {
                        if (floorTile.sprite == building1)
                        {
                            floorTile.sprite = hill;
                            floorTile.data = hillData;
                        }
                        else if (floorTile.sprite == building2)
                        {
                            floorTile.sprite = hill2;
                            floorTile.data = hill2Data;
                        }
                        else if (floorTile.sprite == building3)
                        {
                            floorTile.sprite = hill3;
                            floorTile.data = hill3Data;
                        }
                    }
                    else
                    {
                        if (floorTile.sprite == building4)
                        {
                            floorTile.sprite = hill;
                            floorTile.data = hillData;
                        }
                        else if (floorTile.sprite == building5)
                        {
                            floorTile.sprite = hill2;
                            floorTile.data = hill2Data;
                        }
                        else if (floorTile.sprite == building6)
                        {
                            floorTile.sprite = hill3;
                            floorTile.data = hill3Data;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Whenever the trial flag differs from the previous frame's, the round is reset and
            // the menu rebuilt for the new mode.
            check = Guide.IsTrialMode;
            if (check != previousCheck)
            {
                Reset();
                CheckMenu();
            }
            // Leaves the purchase screen once the full version is detected.
            if (!Guide.IsTrialMode && State == GameState.Trial)
            {
                State = GameState.MainMenu;
                CheckMenu();
            }

            // The title menu is rebuilt every frame, which keeps menuNum at 0 there.
            if (State == GameState.Title)
            {
                CheckMenu();
            }

            // Input handling waits until a pad or the keyboard has claimed the game.
            if (assigned)
            {
                Controls();
            }
            else
            {
                assignCont();
            }
            // Play advances only while the window is active, so losing focus freezes movement and
            // score.
            if (State == GameState.Game && IsActive)
            {
                UpdateWalls();
                Updateboy();
                // A collision in UpdateWalls or Updateboy has already switched to the score
                // screen. Returning here keeps this frame from adding to score or starting a
                // commercial.
                if (State != GameState.Game)
                {
                    return;
                }
                scrollX -= 1;
                // The string is measured with the same font Draw uses, so the wrap happens just as
                // the last character leaves the left edge. Restarting at 1300 places the text just
                // past the right edge of a 1280 px screen.
                if (scrollX < -font.MeasureString(scroll).X)
                {
                    if (!Guide.IsTrialMode)
                        scroll = MakeCrawler();
                    scrollX = 1300;
                }
                // The camera overlay starts once game time passes flashTime and is cleared one
                // second later, when the next flash is scheduled from the current second. With
                // flashTime at 0, the second test schedules one as soon as a second of game time
                // has passed.
                if (gameTime.TotalGameTime.TotalSeconds > flashTime && flashTime != 0)
                {
                    camera.Play();
                    flash = true;
                }
                if (gameTime.TotalGameTime.TotalSeconds > flashTime + 1)
                {
                    flash = false;
                    Flash((int)gameTime.TotalGameTime.TotalSeconds);
                }
                // From 4 seconds before reportTime, the music is lowered to 0.3 and the news intro
                // is started. report stays false until reportTime, so this runs on every frame in
                // that window.
                if (gameTime.TotalGameTime.TotalSeconds > (reportTime - 4) && reportTime != 0 && !report)
                {
                    music.Volume = .3f;
                    newsintro.Play();
                }
                // At reportTime, one of four reporter images (Next(1,5) gives 1–4) and one of ten
                // clips (1–10) are chosen. The clip plays once, and report turns true so these
                // blocks stop repeating.
                if (gameTime.TotalGameTime.TotalSeconds > reportTime && reportTime != 0 && !report)
                {
                    int temp = random.Next(1, 5);
                    switch (temp)
                    {
                        case 1: reporterPic = reporter1;
                            break;
                        case 2: reporterPic = reporter2;
                            break;
                        case 3: reporterPic = reporter3;
                            break;
                        case 4: reporterPic = reporter4;
                            break;
                    }
                    temp = random.Next(1, 11);
                    switch (temp)
                    {
                        // Each case creates a new instance of the chosen clip, so the reporter
                        // field always refers to the clip for the current report.
                        case 1: reporter = Reporter1.CreateInstance();
                            reporter.Stop();
                            break;
                        case 2: reporter = Reporter2.CreateInstance();
                            reporter.Stop();
                            break;
                        case 3: reporter = Reporter3.CreateInstance();
                            reporter.Stop();
                            break;
                        case 4: reporter = Reporter4.CreateInstance();
                            reporter.Stop();
                            break;
                        case 5: reporter = Reporter5.CreateInstance();
                            reporter.Stop();
                            break;
                        case 6: reporter = Reporter6.CreateInstance();
                            reporter.Stop();
                            break;
                        case 7: reporter = Reporter7.CreateInstance();
                            reporter.Stop();
                            break;
                        case 8: reporter = Reporter8.CreateInstance();
                            reporter.Stop();
                            break;
                        case 9: reporter = Reporter9.CreateInstance();
                            reporter.Stop();
                            break;
                        case 10: reporter = Reporter10.CreateInstance();
                            reporter.Stop();
                            break;
                    }
                    reporter.IsLooped = false;
                    reporter.Play();
                    report = true;
                }
                // The report ends when both the clip and the intro have stopped. The next one is
                // then scheduled 15–37 seconds ahead, and the music returns to full volume.
                if (report && reporter.State == SoundState.Stopped && newsintro.State == SoundState.Stopped)
                {
                    report = false;
                    Report((int)gameTime.TotalGameTime.TotalSeconds);
                    music.Volume = 1;
                }
                score += 1;
                if (score > highScore)
                {
                    highScore = score;
                    arrow.sprite = arrowUp;
                }
                // Every 2000 points, play breaks for a commercial. Every second break (multiples
                // of 4000) also toggles city and converts the floor before DaytoNight flips the
                // time of day. SwitchCity therefore sees the old Day value, and DaytoNight then
                // converts the new buildings. The music pauses and static plays during the break.
                if (score % 2000 == 0)
                {
                    if (score % 4000 == 0)
                    {
                        city = (city) ? false : true;
                        SwitchCity();
                    }
                    comercialTime = gameTime.TotalGameTime;
                    
                    State = GameState.Commercial;
                    DaytoNight();
                    music.Pause();
                    staticSound.Play();
                }
            }
            else if (State == GameState.Commercial)
            {
                // After 3 seconds the commercial ends. Each else-if draws a new number from 0..4,
                // so the HUD may change to a different one of hud1–hud4 or stay as it is. Play and
                // the music then resume.
                if (gameTime.TotalGameTime.TotalSeconds - comercialTime.TotalSeconds > 3)
                {
                    if (random.Next(0, 5) == 1 && hud.sprite != hud1)
                    {
                        hud.sprite = hud1;
                    }
                    else if (random.Next(0, 5) == 2 && hud.sprite != hud2)
                    {
                        hud.sprite = hud2;
                    }
                    else if (random.Next(0, 5) == 3 && hud.sprite != hud3)
                    {
                        hud.sprite = hud3;
                    }
                    else if (random.Next(0, 5) == 4 && hud.sprite != hud4)
                    {
                        hud.sprite = hud4;
                    }
                    State = GameState.Game;
                    music.Resume();
                }
            }
            else if (State == GameState.Pause || State == GameState.MainMenu)
            {
                // On the pause and main-menu screens, any playing report is cut off and the
                // overlays are cleared.
                flash = false;
                report = false;
                reporter.Stop();
            }
            // In every state but Game, both timers are rescheduled from the current second on each
            // frame. After a pause or commercial, the next flash and report are therefore at least
            // 8 and 15 seconds away. Report and camera sounds are stopped and the music volume
            // restored.
            if (State != GameState.Game)
            {

                Report((int)gameTime.TotalGameTime.TotalSeconds);
                Flash((int)gameTime.TotalGameTime.TotalSeconds);
                reporter.Stop();
                camera.Stop();
                music.Volume = 1;
            }

            previousCheck = check;
            // Updates the registered components, including the gamer-services and high-score
            // components.
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Draws everything in one deferred, alpha-blended batch, so later calls appear on top.
            // The background goes first, then the play scene for Game and Pause or the score list,
            // and finally the full-screen state images and the menu.
            GraphicsDevice.Clear(Color.CornflowerBlue);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            spriteBatch.Draw(backgroundTexture, viewportRect, Color.White);
            
            // Pause still shows the frozen play scene under its own overlay. Layers go clouds,
            // ceiling, floor, obstacles and boy, then the camera flash, reporter image, HUD and
            // text.
            if (State == GameState.Game || State == GameState.Pause)
            {
                foreach (GameObject cloud in clouds)
                {
                    spriteBatch.Draw(cloud.sprite, cloud.position, Color.White);
                }
                foreach (GameObject ceilingTile in ceiling)
                {
                    spriteBatch.Draw(ceilingTile.sprite, ceilingTile.position, Color.White);
                }
                foreach (GameObject floorTile in floor)
                {
                    spriteBatch.Draw(floorTile.sprite, floorTile.position, Color.White);
                }
                foreach (GameObject obs in obstacles)
                {
                    spriteBatch.Draw(obs.sprite, obs.position, Color.White);
                }
                spriteBatch.Draw(boy.sprite, boy.position, Color.White);

                if (flash)
                {
                    // Picking one of two camera images at random on each frame makes the flash
                    // flicker.
                    if (random.Next(0, 2) == 0)
                    {
                        spriteBatch.Draw(camera1, new Vector2(0, -40), Color.White);
                    }
                    else
                    {
                        spriteBatch.Draw(camera2, new Vector2(0, -40), Color.White);
                    }
                }
                if (report)
                {
                    spriteBatch.Draw(reporterPic, new Vector2(0, 0), Color.White);
                }

                spriteBatch.Draw(hud.sprite, new Vector2(0, -10), Color.White);

                // With safeRect reaching 1280x720, the crawler runs at y=637, the score reads at
                // (1095, 555), the arrow sits at (1210, 555) and the high score at (1095, 595).
                spriteBatch.DrawString(font, scroll, new Vector2(scrollX, 637), Color.White);
                spriteBatch.DrawString(font, "You: " + score.ToString(), new Vector2(safeRect.Right - 185, safeRect.Bottom - 165), Color.White);
                spriteBatch.Draw(arrow.sprite, new Vector2(safeRect.Right - 70, safeRect.Bottom - 165), Color.White);
                spriteBatch.DrawString(font, "High: " + highScore.ToString(), new Vector2(safeRect.Right - 185, safeRect.Bottom - 125), Color.White);
            }
            else if (State == GameState.Scores)
            {
                spriteBatch.Draw(scoreScreen, viewportRect, Color.White);

                string text;
                Color color;
                color = Color.White;
                
                spriteBatch.DrawString(font, "High Scores", new Vector2((viewportRect.Width / 2) - (font.MeasureString("High Scores").X / 2),
                     (viewportRect.Height / 3) - 50), Color.White);

                if (Guide.IsTrialMode)
                {
                    // Centering on the width of "You scored: 99999" rather than the actual text
                    // keeps the line from shifting as the number of digits changes.
                    spriteBatch.DrawString(font, "You scored: " + score, new Vector2((viewportRect.Width / 2) - (font.MeasureString("You scored: 99999").X / 2),
                    (viewportRect.Height / 3)), Color.White);
                    spriteBatch.DrawString(font, "Thanks for playing Balloon Boy!", new Vector2((viewportRect.Width / 2) - (font.MeasureString("Thanks for playing Balloon Boy!").X / 2),
                    (viewportRect.Height / 3) + 20), Color.White);
                    spriteBatch.DrawString(font, "Buy the full version to access Global High Scores", new Vector2((viewportRect.Width / 2) - (font.MeasureString("Buy the full version to access Global High Scores").X / 2),
                    (viewportRect.Height / 3) + 40), Color.White);
                }

                if (!Guide.IsTrialMode)
                {
                    // GetHighscores refills scores on each drawn frame, and its return value
                    // bounds the loop. An entry equal to this round's score is shown in red.
                    for (int Index = 0; Index < HighscoreComponent.Global.GetHighscores(scores); Index++)
                    {
                        if (scores[Index].Score == score)
                        {
                            color = Color.Red;
                        }
                        else
                        {
                            color = Color.White;
                        }
                        // Rows are 20 px apart, starting at a third of the screen height (240 at
                        // 720), below the heading 50 px higher.
                        text = (Index + 1) + ") " + scores[Index].Gamer + " scored " + scores[Index].Score.ToString();
                        spriteBatch.DrawString(font, text, new Vector2((viewportRect.Width / 2) - (font.MeasureString(text).X / 2),
                            (viewportRect.Height / 3) + (Index * 20)), color);
                    }
                }
            }

            if (State == GameState.Pause)
            {
                spriteBatch.Draw(pause, new Vector2(0, 0), Color.White);
                // speed is frame time ×4, about 0.067 at 60 frames per second, and size swings
                // between 0 and 2 with sin(6t). fade starts at 0 each frame and only the selected
                // item raises it, to speed. So the selected item's scale peaks near 1 +
                // 2×0.5×0.067 ≈ 1.07, while unselected items stay at 1.
                float speed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;
                float fade = 0;

                double pulsate = gameTime.TotalGameTime.TotalSeconds;
                float size = (float)Math.Sin(pulsate * 6) + 1;
                for (int Index = 0; Index < Menu.Length; Index++)
                {
                    if (Menu[Index].Selected == true)
                    {
                        fade = Math.Min(fade + speed, 1);
                        Menu[Index].Color = Color.Red;
                    }
                    else
                    {
                        fade = Math.Max(fade - speed, 0);
                        Menu[Index].Color = Color.Yellow;
                    }

                    float scale = 1 + size * .5f * fade;

                    spriteBatch.DrawString(Menu[Index].font, Menu[Index].Text, Menu[Index].position, Menu[Index].Color, 0, Menu[Index].Origin, scale, SpriteEffects.None, 0);
                }
            }
            
            // Full-screen images cover the background for the title, main menu, trial, credits,
            // instructions and commercial screens. Game and Scores have no image here, so what was
            // drawn earlier stays visible.
            if (State != GameState.Pause)
            {
                if (State == GameState.Title)
                {
                    spriteBatch.Draw(title, viewportRect, Color.White);
                }
                else if (State == GameState.Trial)
                {
                    spriteBatch.Draw(trial, viewportRect, Color.White);
                }
                else if (State == GameState.Commercial)
                {
                    spriteBatch.Draw(colorBars, viewportRect, Color.White);
                }
                else if (State == GameState.MainMenu)
                {
                    spriteBatch.Draw(title, viewportRect, Color.White);
                }
                else if (State == GameState.Credits)
                {
                    spriteBatch.Draw(credits, viewportRect, Color.White);
                }
                 else if (State == GameState.Instructions)
                {
                    spriteBatch.Draw(instructions, viewportRect, Color.White);
                }
                if (State == GameState.Commercial)
                {
                    // Static covers the color bars from 0.25 to 2.75 seconds into the 3-second
                    // commercial, leaving the bars visible at the start and end.
                    if (!(gameTime.TotalGameTime.TotalSeconds - comercialTime.TotalSeconds < .25 ||
                        gameTime.TotalGameTime.TotalSeconds - comercialTime.TotalSeconds > 2.75))
                    {
                        spriteBatch.Draw(staticScreen, viewportRect, Color.White);
                    }
                }
                // Uses the same pulse as the pause menu at half the amplitude, about 1.03 at most.
                // It runs for every non-pause state, including the single item built for play and
                // other screens.
                float speed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;
                float fade = 0;

                double pulsate = gameTime.TotalGameTime.TotalSeconds;
                float size = (float)Math.Sin(pulsate * 6) + 1;
                for (int Index = 0; Index < Menu.Length; Index++)
                {
                    if (Menu[Index].Selected == true)
                    {
                        fade = Math.Min(fade + speed, 1);
                        Menu[Index].Color = Color.Red;
                    }
                    else
                    {
                        fade = Math.Max(fade - speed, 0);
                        Menu[Index].Color = Color.Yellow;
                    }

                    float scale = 1 + size * .25f * fade;

                    spriteBatch.DrawString(Menu[Index].font, Menu[Index].Text, Menu[Index].position, Menu[Index].Color, 0, Menu[Index].Origin, scale, SpriteEffects.None, 0);
                }
            }
            // Submits all queued sprites and text in the deferred order they were added.
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
