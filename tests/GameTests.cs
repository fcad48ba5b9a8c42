/*
 * Drives a real Game1 under xUnit without its own game loop. Start builds the game, hooks
 * MonoGame's keyboard to the shared keys list by reflection and runs one frame; Frame then calls
 * Game's protected Update and Draw with a clock moved on by a sixtieth of a second. Press, Claim
 * and Fly build on Frame to walk the menus, while Get and Set reach Game1's private fields by
 * name. Tests run one at a time, as the assembly attribute sets, because Guide.IsTrialMode,
 * HighscoreComponent.Global and the sound state are statics shared by every game in the process.
 * The last test instead launches the built program and types into its window with xdotool.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Balloon_Boy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    //a real Game1 with its content, driven frame by frame through its keyboard input
    public class GameTests : IDisposable
    {
        /// <summary>
        /// Binding flags for the private instance members of Game and Game1 that are reached by
        /// reflection.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        Game1 game;
        /// <summary>
        /// Keys held in the current frame. Start hands this list to Keyboard, and Frame refills
        /// this same list rather than replacing it, so the game reads whatever Frame puts here.
        /// </summary>
        List<Keys> keys = new List<Keys>();
        /// <summary>
        /// Total game time. Each Frame adds 1/60 s, and tests jump it forward to reach timed
        /// events.
        /// </summary>
        TimeSpan now;

        void Start(bool paid = false)
        {
            // Set before the game is built and run, so Game1 sees the wanted mode from its first
            // frame.
            Guide.IsTrialMode = !paid;
            game = new Game1();
            // Points MonoGame's internal keyboard state at the keys list.
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { keys });
            // The first frame runs the game's initialisation and content loading before any test
            // frame.
            game.RunOneFrame();
            object platform = typeof(Game).GetField("Platform", Private).GetValue(game);
            // Marks the platform active, so code that checks Game.IsActive sees a focused window
            // even when none has focus under test.
            platform.GetType().GetProperty("IsActive").SetValue(platform, true);
        }

        public void Dispose()
        {
            game?.Dispose();
            //disposing a game shuts the sound down for good; the next game of this process starts it again
            FieldInfo sound = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            sound.SetValue(null, Enum.Parse(sound.FieldType, "NotInitialized"));
            // Resets the default trial mode for the next test, whatever this test set.
            Guide.IsTrialMode = true;
        }

        //one frame of the game, as its loop runs it, with these keys held
        void Frame(params Keys[] held)
        {
            keys.Clear();
            keys.AddRange(held);
            // The clock moves on before the GameTime is built, so the first Frame after Start
            // reports 1/60 s of total time, not zero.
            now += TimeSpan.FromSeconds(1 / 60.0);
            GameTime time = new GameTime(now, TimeSpan.FromSeconds(1 / 60.0));
            // Calling Update and Draw directly runs the game's overrides once each, without the
            // platform's timing loop.
            typeof(Game).GetMethod("Update", Private).Invoke(game, new object[] { time });
            typeof(Game).GetMethod("Draw", Private).Invoke(game, new object[] { time });
        }

        /// <summary>
        /// Each key is held for one frame and released in the next, so the game sees it go down and
        /// up again before the next key.
        /// </summary>
        void Press(params Keys[] presses)
        {
            foreach (Keys key in presses)
            {
                Frame(key);
                Frame();
            }
        }

        /// <summary>
        /// A misspelled field name makes GetField return null, so the call throws.
        /// </summary>
        T Get<T>(string field) => (T)typeof(Game1).GetField(field, Private).GetValue(game);
        void Set(string field, object value) => typeof(Game1).GetField(field, Private).SetValue(game, value);
        /// <summary>
        /// The State enum value as its name, such as "Title" or "MainMenu".
        /// </summary>
        string State => Get<object>("State").ToString();
        string[] Menu => Get<MenuItem[]>("Menu").Select(item => item.Text).ToArray();
        GameObject Boy => Get<GameObject>("boy");

        /// <summary>
        /// Enter stays held across two frames. Per the claim test, the first frame only takes the
        /// controls and the second opens the main menu. The empty frame releases Enter, so the next
        /// Press reads as a new press.
        /// </summary>
        void Claim()
        {
            Frame(Keys.Enter);
            Frame(Keys.Enter);
            Frame();
        }

        /// <summary>
        /// The main menu opens with Fly Away, its first item, selected, so one Enter starts the
        /// flight.
        /// </summary>
        void Fly()
        {
            Claim();
            Press(Keys.Enter);
        }

        /// <summary>
        /// Counts strongly red pixels (red above 200, green below 60) in the 1280×720 back buffer
        /// after drawing one frame. This is the size the title test checks.
        /// </summary>
        int RedPixels()
        {
            Frame();
            Color[] pixels = new Color[1280 * 720];
            game.GraphicsDevice.GetBackBufferData(pixels);
            return pixels.Count(pixel => pixel.R > 200 && pixel.G < 60);
        }

        [Fact]
        public void Start_OpensTheTitleFullScreenWithPressStartAndMusic()
        {
            Start();
            GraphicsDeviceManager graphics = Get<GraphicsDeviceManager>("graphics");
            // Comparing tuples checks all three settings in one assertion and shows all three on
            // failure.
            Assert.Equal((1280, 720, true), (graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight, graphics.IsFullScreen));
            Frame();
            Assert.Equal("Title", State);
            MenuItem item = Get<MenuItem[]>("Menu").Single();
            Assert.Equal(("Press Start", true, Color.Red), (item.Text, item.Selected, item.Color));
            Assert.Same(Get<SpriteFont>("font2"), item.font);
            Assert.Equal(SoundState.Playing, Get<SoundEffectInstance>("music").State);
        }

        [Fact]
        public void Claim_EnterTakesTheControlsAndOpensTheMainMenu()
        {
            Start();
            // Down comes first to show that only Enter claims the controls.
            Frame(Keys.Down);
            Assert.False(Get<bool>("assigned"));
            Frame(Keys.Enter);
            Assert.True(Get<bool>("assigned"));
            Assert.Equal("Title", State);
            Frame(Keys.Enter);
            Assert.Equal("MainMenu", State);
            Assert.Equal(PlayerIndex.One, Get<PlayerIndex>("CurrentPlayer"));
        }

        [Fact]
        public void MainMenu_TrialItemsAndTheRedSelectionWrapRound()
        {
            Start();
            Claim();
            Assert.Equal(new[] { "Fly Away", "High Scores", "Instructions", "Credits", "Buy Full Game", "Exit" }, Menu);
            // Up from the first item wraps round to the last, Exit, at index 5. The selected item
            // turns red and the rest are yellow.
            Press(Keys.Up);
            MenuItem[] items = Get<MenuItem[]>("Menu");
            Assert.Equal(new[] { false, false, false, false, false, true }, items.Select(item => item.Selected));
            Assert.Equal(Color.Red, items[5].Color);
            Assert.Equal(Color.Yellow, items[0].Color);
            // Down from the last item wraps back to the first. Items is the array read before this
            // press, so Game1 must update the selections in place.
            Press(Keys.Down);
            Assert.True(items[0].Selected);
        }

        [Fact]
        public void Fly_TheBoyIsSteeredWithInertiaAndTheWallsScroll()
        {
            Start();
            Fly();
            Assert.Equal("Game", State);
            Vector2 start = Boy.position;
            List<GameObject> obstacles = Get<List<GameObject>>("obstacles");
            float[] obstacleX = obstacles.Select(obstacle => obstacle.position.X).ToArray();
            // Thirty frames with Right and Up held. The 20-pixel checks below only require
            // movement in those two directions.
            for (int i = 0; i < 30; i++)
            {
                Frame(Keys.Right, Keys.Up);
            }
            Assert.True(Boy.position.X > start.X + 20 && Boy.position.Y < start.Y - 20);
            Assert.Equal(3 - .1f, Boy.velocity.X, 3);
            // Each obstacle must have moved left by over 50 pixels. It is matched to its own start
            // by list index.
            Assert.All(obstacles, obstacle => Assert.True(obstacle.position.X < obstacleX[obstacles.IndexOf(obstacle)] - 50));
            Frame();
            // With Right held the X speed ends at 2.9, and one frame without keys lowers it to
            // 2.8, a drop of 0.1. The third argument compares to three decimals.
            Assert.Equal(3 - .2f, Boy.velocity.X, 3);
        }

        [Fact]
        public void Updateboy_KeepsTheBoyInsideTheTopAndSidesAndSinkingEndsTheFlight()
        {
            Start();
            Fly();
            GameObject boy = Boy;
            boy.position = new Vector2(-100, -100);
            // Updateboy is public and called directly with no frame in between, so only its bounds
            // logic acts. Off the top-left corner the boy is put back at minus a quarter of the
            // sprite's size, so a quarter of him may leave the screen.
            game.Updateboy();
            Assert.Equal(new Vector2(-boy.sprite.Width / 4, -boy.sprite.Height / 4), boy.position);
            boy.position.X = 2000;
            game.Updateboy();
            // Past the right edge, X is clamped to 1280 less a quarter of the width.
            Assert.Equal(1280 - boy.sprite.Width / 4, boy.position.X);
            Assert.Equal("Game", State);
            // A Y of 700 is near the foot of the 720-high screen, and reaching it ends the flight
            // on the score screen.
            boy.position.Y = 700;
            game.Updateboy();
            Assert.Equal("Scores", State);
        }

        [Fact]
        public void Crash_TouchingAnObstacleEndsTheFlightOnTheScoreScreen()
        {
            Start(paid: true);
            Fly();
            //two obstacles touched in one frame end one flight, recorded once
            foreach (GameObject obstacle in Get<List<GameObject>>("obstacles").Take(2))
            {
                // Both obstacles are put 10 pixels right of and below the boy, so they overlap him
                // in the same frame.
                obstacle.position = Boy.position + new Vector2(10, 10);
            }
            Frame();
            Assert.Equal("Scores", State);
            Assert.False(Boy.alive);
            Assert.Equal(new[] { "Press Start" }, Menu);
            // Exactly one entry: the two touches in one frame must not each add a score. Global is
            // the component of the game most recently built.
            Assert.Equal(1, HighscoreComponent.Global.GetHighscores(new Highscore[10]));
        }

        [Fact]
        public void IntersectPixels_OnlyOpaquePixelsOnBothSidesCollide()
        {
            // A private static method that takes a rectangle and colour array for each of two
            // sprites.
            MethodInfo intersect = typeof(Game1).GetMethod("IntersectPixels", BindingFlags.NonPublic | BindingFlags.Static);
            Color[] opaque = Enumerable.Repeat(Color.White, 100).ToArray();
            Color[] clear = Enumerable.Repeat(Color.Transparent, 100).ToArray();
            // Each 10-pixel row of rightHalf is transparent in its first five columns and white in
            // its last five.
            Color[] rightHalf = Enumerable.Range(0, 100).Select(i => i % 10 < 5 ? Color.Transparent : Color.White).ToArray();
            // The first sprite is always the opaque 10×10 square at the origin; only the second
            // sprite's place and pixels vary.
            bool Hit(Rectangle b, Color[] data) => (bool)intersect.Invoke(null, new object[] { new Rectangle(0, 0, 10, 10), opaque, b, data });
            Assert.True(Hit(new Rectangle(5, 5, 10, 10), opaque));
            Assert.False(Hit(new Rectangle(5, 5, 10, 10), clear));
            // At X 10 the boxes only meet at an edge, because the first sprite covers columns 0 to
            // 9, so they don't overlap.
            Assert.False(Hit(new Rectangle(10, 0, 10, 10), opaque));
            // At X 6, the first sprite's columns 6 to 9 meet the second's columns 0 to 3, which
            // are all clear. At X 4, its columns 4 to 9 meet columns 0 to 5, and column 5 is
            // white, so they collide.
            Assert.False(Hit(new Rectangle(6, 0, 10, 10), rightHalf));
            Assert.True(Hit(new Rectangle(4, 0, 10, 10), rightHalf));
        }

        [Fact]
        public void Score_RisesEveryFrameAndPassingTheHighScoreTurnsTheArrowUp()
        {
            Start();
            Fly();
            // The score rises by one per frame and is 5 after the three frames below. At 5 it only
            // equals the high score, so the arrow stays down. The fourth frame takes it to 6, and
            // the high score follows it and turns the arrow up.
            Set("highScore", 5);
            Get<GameObject>("arrow").sprite = Get<Texture2D>("arrowDown");
            for (int i = 0; i < 3; i++)
            {
                Frame();
            }
            Assert.Equal(5, Get<int>("score"));
            Assert.Same(Get<Texture2D>("arrowDown"), Get<GameObject>("arrow").sprite);
            Frame();
            Assert.Equal(6, Get<int>("highScore"));
            Assert.Same(Get<Texture2D>("arrowUp"), Get<GameObject>("arrow").sprite);
        }

        [Fact]
        public void News_TrialTickerCrawlsAndFlashesAndReportsComeWhenDue()
        {
            Start();
            Fly();
            Assert.StartsWith("A little boy is stuck hanging on a balloon", Get<string>("scroll"));
            int x = Get<int>("scrollX");
            Frame();
            // The ticker crawls one pixel left per frame.
            Assert.Equal(x - 1, Get<int>("scrollX"));
            Set("scrollX", -100000);
            Frame();
            // Far past its left end it restarts at X 1300, just right of the 1280-wide screen.
            Assert.Equal(1300, Get<int>("scrollX"));

            // With the clock at 100 s and flashTime at 100, the flash is due on the next frame and
            // the music volume drops to 0.3. The report at 102 comes once the clock passes 102.5.
            now = TimeSpan.FromSeconds(100);
            Set("flashTime", 100);
            Set("reportTime", 102);
            Frame();
            Assert.True(Get<bool>("flash"));
            Assert.Equal(.3f, Get<SoundEffectInstance>("music").Volume, 3);
            now = TimeSpan.FromSeconds(102.5);
            Frame();
            Assert.True(Get<bool>("report"));
            // The reporter picture is any one of the four loaded reporter textures.
            Assert.Contains(Get<Texture2D>("reporterPic"), new[] { "reporter1", "reporter2", "reporter3", "reporter4" }.Select(Get<Texture2D>));
        }

        [Fact]
        public void MakeCrawler_ShufflesAll61HeadlinesOnceEachAndTheTickerReshufflesOnCrossing()
        {
            Start(paid: true);
            string[] crawler = Get<string[]>("crawler");
            // A sorted copy shows later that the reshuffle keeps the same headlines, each once.
            string[] before = crawler.OrderBy(news => news).ToArray();
            Assert.Equal(61, crawler.Length);
            // The ticker text is every headline joined in crawler order, with no separator.
            Assert.Equal(string.Concat(crawler), Get<string>("scroll"));
            Fly();
            string scroll = Get<string>("scroll");
            Set("scrollX", -100000);
            Frame();
            crawler = Get<string[]>("crawler");
            Assert.NotEqual(scroll, Get<string>("scroll"));
            Assert.Equal(string.Concat(crawler), Get<string>("scroll"));
            Assert.Equal(before, crawler.OrderBy(news => news));
        }

        [Fact]
        public void Commercial_Every2000PointsNightFallsAndEvery4000TheHillsBecomeACity()
        {
            Start();
            Fly();
            // 1999 plus this frame's point reaches 2000, which starts a commercial, brings night
            // and switches to the second background.
            Set("score", 1999);
            Frame();
            Assert.Equal("Commercial", State);
            Assert.False(Get<bool>("Day"));
            Assert.Same(Get<Texture2D>("bg2"), Get<Texture2D>("backgroundTexture"));
            // With 1/60 s added per frame, the commercial is still on about 2.92 s in and over by
            // about 3.13 s.
            now += TimeSpan.FromSeconds(2.9);
            Frame();
            Assert.Equal("Commercial", State);
            now += TimeSpan.FromSeconds(.2);
            Frame();
            Assert.Equal("Game", State);

            // 3999 reaches 4000, where day returns and the floor tiles become buildings on the
            // third background.
            Set("score", 3999);
            Frame();
            Assert.True(Get<bool>("city") && Get<bool>("Day"));
            Assert.Same(Get<Texture2D>("bg3"), Get<Texture2D>("backgroundTexture"));
            Texture2D[] buildings = { Get<Texture2D>("building1"), Get<Texture2D>("building2"), Get<Texture2D>("building3") };
            Assert.All(Get<List<GameObject>>("floor"), tile => Assert.Contains(tile.sprite, buildings));
        }

        [Fact]
        public void Pause_EscapePausesAndTheMenuResumesOrExits()
        {
            Start();
            Fly();
            Press(Keys.Escape);
            Assert.Equal("Pause", State);
            Assert.Equal(new[] { "Resume", "Restart", "Exit" }, Menu);
            // A frame spent in the pause leaves the score unchanged.
            int score = Get<int>("score");
            Frame();
            Assert.Equal(score, Get<int>("score"));
            Press(Keys.Enter);
            Assert.Equal("Game", State);
            // Restart is the second item. The score starts over and is 2 after the two frames of
            // the Enter press.
            Press(Keys.Escape, Keys.Down, Keys.Enter);
            Assert.Equal(("Game", 2), (State, Get<int>("score")));
            // Up from Resume wraps round to Exit, which leads to the main menu and does not close
            // the game.
            Press(Keys.Escape, Keys.Up, Keys.Enter);
            Assert.Equal("MainMenu", State);
        }

        [Fact]
        public void HighScores_TrialShowsTheScoreScreenFromTheMainMenu()
        {
            Start();
            Claim();
            // Down selects High Scores. In trial mode it opens the score screen, and Enter returns
            // to the main menu.
            Press(Keys.Down, Keys.Enter);
            Assert.Equal("Scores", State);
            Press(Keys.Enter);
            Assert.Equal("MainMenu", State);
        }

        [Fact]
        public void HighScores_PaidRecordsEachFlightBestFirstWithTheCurrentInRed()
        {
            Start(paid: true);
            Fly();
            Set("score", 300);
            // gameOver is public and called directly with a chosen score.
            game.gameOver();
            Press(Keys.Enter, Keys.Enter);
            Assert.Equal(300, Get<int>("highScore"));
            Set("score", 500);
            game.gameOver();
            Highscore[] scores = new Highscore[10];
            Assert.Equal(2, HighscoreComponent.Global.GetHighscores(scores));
            // Entries come back best first, with the player index's name as the gamer.
            Assert.Equal(("One", 500L, 300L), (scores[0].Gamer, scores[0].Score, scores[1].Score));

            int currentRed = RedPixels();
            Set("score", 400);
            // With 400, which matches no entry, fewer red pixels must be drawn than when the
            // current 500 was shown in red.
            Assert.True(currentRed > RedPixels());
        }

        [Fact]
        public void InstructionsAndCredits_OpenFromTheMainMenuAndLeadBack()
        {
            Start();
            Claim();
            Press(Keys.Down, Keys.Down, Keys.Enter);
            Assert.Equal("Instructions", State);
            Press(Keys.Enter);
            Assert.Equal("MainMenu", State);
            // Three Downs reach Credits, so coming back from Instructions resets the selection to
            // the first item.
            Press(Keys.Down, Keys.Down, Keys.Down, Keys.Enter);
            Assert.Equal("Credits", State);
            Press(Keys.Enter);
            Assert.Equal("MainMenu", State);
        }

        [Fact]
        public void Buy_TrialScreenSignsInOrReturnsAndBuyingResetsToThePaidMenu()
        {
            Start();
            Claim();
            // Four Downs reach Buy Full Game, the trial-only fifth item.
            Press(Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Enter);
            Assert.Equal("Trial", State);
            Assert.Equal(new[] { "Buy", "Maybe Later" }, Menu);
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Console output is captured to see that Buy calls Guide.ShowSignIn, which prints its
            // name. Nobody is signed in, so the game stays on the trial screen.
            Console.SetOut(output);
            Press(Keys.Enter);
            Console.SetOut(console);
            Assert.Contains("ShowSignIn", output.ToString());
            Assert.Equal("Trial", State);
            // Maybe Later returns to the main menu.
            Press(Keys.Down, Keys.Enter);
            Assert.Equal("MainMenu", State);

            // From the first item, two Ups wrap to Exit and then Buy Full Game, and Enter reopens
            // the trial screen. Clearing the trial flag then acts as the purchase. One frame
            // brings back the main menu without the Buy item and with the full headline ticker.
            Press(Keys.Up, Keys.Up, Keys.Enter);
            Guide.IsTrialMode = false;
            Frame();
            Assert.Equal(string.Concat(Get<string[]>("crawler")), Get<string>("scroll"));
            Assert.Equal("MainMenu", State);
            Assert.Equal(new[] { "Fly Away", "High Scores", "Instructions", "Credits", "Exit" }, Menu);
        }

        //the README's start command: the program starts, Enter claims the keyboard, and Exit closes it
        [Fact]
        public void Exit_TheStartedProgramClosesFromTheMainMenu()
        {
            // Runs the built Program.dll from the test output folder as its own process, through
            // the dotnet host.
            Process program = Process.Start(new ProcessStartInfo("dotnet", "Program.dll") { WorkingDirectory = AppContext.BaseDirectory });
            try
            {
                // Waits up to 30 s for the program's window and focuses it, so the keys below
                // reach it.
                Process.Start("xdotool", "search --sync --pid " + program.Id + " windowactivate --sync").WaitForExit(30000);
                Thread.Sleep(1000);
                // Return claims the keyboard and opens the main menu, Up wraps the selection to
                // Exit, and Return chooses it.
                foreach (string key in new[] { "Return", "Up", "Return" })
                {
                    Process.Start("xdotool", "keydown " + key).WaitForExit();
                    // Each key is held for 150 ms, which spans several frames at 60 per second,
                    // and is then released with a gap before the next key.
                    Thread.Sleep(150);
                    Process.Start("xdotool", "keyup " + key).WaitForExit();
                    Thread.Sleep(300);
                }
                // The process must end on its own within 10 s with exit code 0.
                Assert.True(program.WaitForExit(10000));
                Assert.Equal(0, program.ExitCode);
            }
            finally
            {
                // Kills the program if an assertion failed, so it doesn't outlive the test run.
                if (!program.HasExited)
                {
                    program.Kill();
                }
            }
        }
    }
}
