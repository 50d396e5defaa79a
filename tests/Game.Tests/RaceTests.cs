// The races level1..level8 (jobs 11-20 and 24): started from the menus or loaded as choose_car
// loads them, driven through the host, asserting on what the HUD shows, the log, the saves and
// the loads. The car drives itself along the straight; the words ride in on its line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Drives whole races through the TestGame host and checks what the host reports: the HUD dump
    /// from "show", the output log of sounds and messages, PlayerPrefs saves, and the current scene
    /// name. Race sets the static GameState and DriverLibrary fields that a level reads, then loads
    /// that level directly. The first job reaches the race through the menus instead. Most tests
    /// call Go to wait out the countdown, then poll with Until on the car's z position, because the
    /// car moves along +z by itself. Balls, DriveThroughGoodWord, NextWord and Click read the scene
    /// or the HUD dump, so the tests can react to whatever words are dealt on that run.
    /// </summary>
    public class RaceTests
    {
        // A race of the Keith championship for team Ann + Bob, loaded as choose_car loads it.
        private static TestGame Race(int level, string ints = "")
        {
            // The statics are written after the host is built and before LoadLevel, so the level's
            // scripts see driver 1, passenger 2, bucket 1, car 1 and the given track when they
            // start.
            TestGame game = new TestGame("Ann,Bob", ints);
            DriverLibrary.DriverID = 1;
            DriverLibrary.PassengerID = 2;
            GameState.bucket = 1;
            GameState.track = level;
            GameState.car = 1;
            GameState.championshipName = "Keith";
            Application.LoadLevel("level" + level);
            // A tenth of a second of play lets the loaded level's objects start before any test
            // looks them up.
            game.Run("wait 0.1");
            return game;
        }

        // The countdown of a level other than 1 ends 8.7 s after the load.
        private static string Go(TestGame game) { return game.Run("wait 8.8"); }

        /// <summary>
        /// Returns the first live object of the type, cast to T; the cast of a null result is null.
        /// </summary>
        private static T Find<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }

        /// <summary>
        /// The car is looked up by its full scene path on every access, so callers read its current
        /// transform even after a test moves it.
        /// </summary>
        private static Transform Car { get { return GameObject.Find("/AllLevelItems/playerControlledCar").transform; } }

        private static PlayerCar_FourWheelDrive Driver { get { return Find<PlayerCar_FourWheelDrive>(); } }

        // The word balls on the road, nearest first.
        private static List<Pickup> Balls()
        {
            // Ordering by z matches the direction the car drives, so index 0 is the ball nearest
            // the start.
            return Object.FindObjectsOfType(typeof(Pickup)).Cast<Pickup>().OrderBy(p => p.transform.position.z).ToList();
        }

        // Drives through the next good word's ball; returns its word.
        private static string DriveThroughGoodWord()
        {
            // A positive amount marks a good word. The 1-unit margin skips a ball the car is just
            // passing, and First throws if no good ball is left ahead.
            Pickup ball = Balls().First(b => b.amount > 0 && b.transform.position.z > Car.position.z + 1);
            float z = ball.transform.position.z;
            string word = ball.word;
            // The ball's z and word are copied before waiting, so nothing is read from the ball
            // after the car has gone through it. The wait ends 1 unit past the ball.
            Until(() => Car.position.z > z + 1);
            return word;
        }

        private static Match Control(string shown, string style, string text = "")
        {
            // Matches one control line of the dump and captures its four rectangle numbers as
            // groups 1 to 4. The text and style are spliced in as regex, so callers can pass
            // patterns such as "\\d". A line ending in " disabled" cannot match, because only an
            // optional background and on/off may come before the newline.
            return Regex.Match(shown, "(?:Button|Toggle) \"" + text + "\" \\((\\d+), (\\d+), (\\d+), (\\d+)\\) style " + style + "( background \\S+)?( on| off)?\\r?\\n");
        }

        // Clicks the live HUD control of that style.
        private static string Click(TestGame game, string style, string text = "")
        {
            Match m = Control(game.Run("show"), style, text);
            // Fails with the style in the message when no matching control is drawn, for example a
            // disabled or hidden one.
            Assert.True(m.Success, style + " is not live");
            // Clicks the centre of the matched rectangle and returns the log that the click
            // produced.
            return game.Run("click " + Center(m));
        }

        // Waits for the passenger's next word to be dealt onto the tiles.
        private static string NextWord()
        {
            ParentInteractionController parent = Find<ParentInteractionController>();
            // No mark showing and a non-empty scrambled word together mean a fresh word is on the
            // tiles, not the result of the last attempt.
            Until(() => parent.mark == ParentInteractionController.MarkType.None && parent.GetCurrentWordScrambled() != "");
            return parent.GetCurrentWord();
        }

        /// <summary>
        /// Takes the digits of the pointsText label; if that label is absent, the group is empty
        /// and int.Parse throws.
        /// </summary>
        private static int Score(string shown) { return int.Parse(Regex.Match(shown, "Label \"(\\d+)\" \\([^)]*\\) style pointsText").Groups[1].Value); }

        // Plays a race of `level` to its end with `score` points (the clock set to 1 s, so no word
        // is reached) and returns the score screen.
        private static string Finish(TestGame game, int score)
        {
            // With one second left, the race ends before any ball is reached. The statics are then
            // overwritten, so the score screen shows exactly the given score, all of it counted as
            // the driver's.
            Find<LevelStatus>().timeToFinish = 1;
            PhonicsTracker.score = PhonicsTracker.driverScore = score;
            Until(() => game.Scene == "score");
            // The short wait lets the score screen draw before the dump is taken.
            return game.Run("wait 0.1", "show");
        }

        // ---- one test a job ----

        [Fact]
        public void Job11_FromSavedTeamTrack1_ChosenCarSwappedIn_LongIntroCountdownThenRelease()
        {
            // Saved totals of 600 and 400 let the team be picked from the saved drivers.
            using (TestGame game = TestGame.Team("1total=600 2total=400"))
            {
                // The race is reached through the menus rather than Race, so the choice made on
                // the car screen is what the level must apply.
                string log = game.Run("click Play", "click Keith", "click 1", "click 2", "click Continue", "wait 0.1");
                Assert.Equal("level1", game.Scene);
                Assert.Contains("choice: 1", log);
                // The chosen car's body and wheel meshes must replace those of the car placed in
                // the level.
                Assert.Equal("car2_body", GameObject.Find("/AllLevelItems/playerControlledCar/Car/body").GetComponent<MeshFilter>().mesh.name);
                Assert.Equal("car2_wheel", GameObject.Find("/AllLevelItems/playerControlledCar/Car/wheels/car_g_wheel_back_right").GetComponent<MeshFilter>().mesh.name);
                Assert.Contains("Label \"Track 1\"", game.Run("show"));
                log = game.Run("wait 4");
                string[] intro = { "sound: intro_welcome", "sound: intro_bucket2", "sound: intro_championship1", "sound: intro_driver", "sound: snd_buc01_lev01", "sound: intro_end", "sound: start_up" };
                // Each clip's position in the log is taken; a missing clip gives -1.
                int[] at = intro.Select(s => log.IndexOf(s)).ToArray();
                // All clips must be present and in ascending log order, meaning they played in
                // that sequence; the log is the failure message.
                Assert.True(at.All(i => i >= 0) && at.SequenceEqual(at.OrderBy(i => i)), log);
                string shown = game.Run("show");
                Assert.Contains("image countdown1", shown);
                // The car is held kinematic during the countdown so it cannot move early.
                Assert.True(Car.rigidbody.isKinematic);
                // About ten seconds after the load, the race music has started, the track label is
                // gone, and the car is released and has moved beyond z 5.
                log = game.Run("wait 6");
                Assert.Contains("sound: race_music", log);
                Assert.DoesNotContain("Track 1", game.Run("show"));
                Assert.False(Car.rigidbody.isKinematic);
                Assert.True(Car.position.z > 5);
            }
        }

        [Fact]
        public void Job12_CarDrivesItselfAndSteers_AiFollowsItsLane_BallNearTheCarBurstsIntoLetters()
        {
            using (TestGame game = Race(2))
            {
                List<Pickup> balls = Balls();
                // Level 2 lays out eight balls, mixing good words (positive amount) and bad ones
                // (amount 0).
                Assert.Equal(8, balls.Count);
                Assert.Contains(balls, b => b.amount > 0);
                Assert.Contains(balls, b => b.amount == 0);
                Transform ai = GameObject.FindWithTag("AICar").transform;
                Go(game);
                float z = Car.position.z, aiZ = ai.position.z;
                game.Run("wait 1");
                Assert.True(Car.position.z > z + 5);
                // The AI car must have moved at least 3 units and kept within 0.5 of x = 6, its
                // lane.
                Assert.True(ai.position.z > aiZ + 3 && Mathf.Abs(ai.position.x - 6) < 0.5f);
                Transform word = balls[0].transform.Find("word");
                Assert.Equal(0, word.childCount);
                // Letters appear as one child of "word" per letter once the car comes near the
                // ball.
                Until(() => word.childCount == balls[0].word.Length);
                game.Run("axis Horizontal 1", "wait 0.5");
                // Full right steer for half a second takes the car off the centre line toward
                // positive x.
                Assert.True(Car.position.x > 0.2f);
            }
        }

        // A car under the player's control: the throttle let go brakes it; pressed again, even
        // lightly, it drives on.
        [Fact]
        public void UnderControl_ThrottleReleasedThenPressed_TheCarDrivesOnAgain()
        {
            using (TestGame game = Race(2))
            {
                // Control is handed over before the countdown ends, so from the start the Vertical
                // axis drives the car.
                Driver.control = true;
                Go(game);
                // The sequence is full throttle, then release (which brakes), then only a quarter
                // throttle.
                game.Run("axis Vertical 1", "wait 1", "axis Vertical 0", "wait 1", "axis Vertical 0.25");
                float z = Car.position.z;
                game.Run("wait 1");
                // More than 3 units in the next second shows the light throttle drives the car on.
                Assert.True(Car.position.z > z + 3);
            }
        }

        [Fact]
        public void Job12_CarLeavesAndComesBackBeforeTheLettersShow_OneSetOfLetters()
        {
            using (TestGame game = Race(2))
            {
                Pickup ball = Balls()[0];
                Transform word = ball.transform.Find("word");
                // The car is placed 8 units short of the first ball, keeping its own x and y.
                Vector3 start = Car.position, near = new Vector3(start.x, start.y, ball.transform.position.z - 8);
                Car.position = near;
                game.Run("wait 0.1");
                Car.position = start;
                game.Run("wait 0.1");
                // Moving near, away and near again within 0.2 s starts the letter reveal twice
                // before it finishes.
                Car.position = near;
                game.Run("wait 1");
                // There must be exactly one child per letter, not a doubled set, and the word
                // group must settle at local y -1.5 to three decimals.
                Assert.Equal(ball.word.Length, word.childCount);
                Assert.Equal(-1.5f, word.localPosition.y, 3);
            }
        }

        [Fact]
        public void Job13_GoodWord_Adds100_ShowsTheWord_StrikesLightning_DealsItToThePassenger()
        {
            using (TestGame game = Race(2))
            {
                Go(game);
                string word = DriveThroughGoodWord();
                string shown = game.Run("wait 0.2", "show");
                // Searches the whole output: word_good must come first and the word's own clip
                // somewhere after it.
                Assert.Matches("sound: word_good\n(.*\n)*sound: " + word + "\n", game.Output.ToString());
                // The first good word of a fresh race gives exactly 100 points.
                Assert.Equal(100, Score(shown));
                Assert.Contains("Label \"" + word.ToUpper() + "\" (0, 0, 128, 128) style driveThrough", shown);
                // Particles on the "source" emitter are the lightning strike.
                Assert.True(GameObject.Find("source").particleEmitter.particleCount > 0);
                // Group 5 of each tile match holds the tile's text; its first character is the
                // letter.
                List<char> tiles = game.Tiles().Select(t => t.Groups[5].Value[0]).ToList();
                // Every letter of the word, in upper case, must be among the tiles dealt to the
                // passenger.
                Assert.All(word.ToUpper(), c => Assert.Contains(c, tiles));
            }
        }

        // Bolts of tier1 fork to two targets of tier2, one of which strikes on: every bolt stops.
        [Fact]
        public void Lightning_ForkingBolts_AllStopWithTheStrike()
        {
            using (TestGame game = Race(2))
            {
                // obj creates an empty named object under an optional parent; bolt gives an object
                // an emitter and a lightning component.
                Func<string, Transform, GameObject> obj = (name, parent) => { GameObject go = new GameObject(name); go.transform.parent = parent; return go; };
                Action<GameObject> bolt = go => { go.AddComponent<ParticleEmitter>(); go.AddComponent<lightning>(); };
                // Every child of tier1 becomes a bolt. tier2 is a new root holding an "end" and a
                // "fork" bolt, and tier3 holds only an "end".
                Transform tier1 = GameObject.Find("tier1").transform, tier2 = obj("tier2", null).transform;
                for (int i = 0; i < tier1.childCount; i++) bolt(tier1.GetChild(i).gameObject);
                obj("end", tier2);
                bolt(obj("fork", tier2));
                obj("end", obj("tier3", null).transform);
                lightning source = GameObject.Find("source").GetComponent<lightning>();
                // Ten start/stop cycles. After each stop, every emitter in the scene, forks
                // included, must have no particles left.
                for (int i = 0; i < 10; i++)
                {
                    source.StartLightning();
                    source.StopLightning();
                    Assert.All(Object.FindObjectsOfType(typeof(ParticleEmitter)), e => Assert.Equal(0, ((ParticleEmitter)e).particleCount));
                }
            }
        }

        [Fact]
        public void Job14_BadWord_SpinsTheCarOut_RecordsTheWordAsWrong_NoPoints()
        {
            using (TestGame game = Race(2))
            {
                Go(game);
                // Balls are sorted by z, so this is the nearest bad word.
                Pickup bad = Balls().First(b => b.amount == 0);
                string word = bad.word;
                float z = bad.transform.position.z;
                // The score and log length are recorded once the car is within 3 units, so later
                // checks see only what the hit causes.
                Until(() => Car.position.z > z - 3);
                int score = PhonicsTracker.score, mark = game.Output.GetStringBuilder().Length;
                Until(() => Driver.IsSpinning());
                Assert.Contains(word, PhonicsTracker.wrongWordsHit.Cast<string>());
                Assert.Equal(score, PhonicsTracker.score);
                Assert.Contains("Spinning Out", game.Output.ToString());
                float start = Time.time;
                // The spin must end within the limit of 3 and last between 2 and 2.3 s of game
                // time.
                Until(() => !Driver.IsSpinning(), 3);
                Assert.InRange(Time.time - start, 2, 2.3f);
                // In the log after the mark, the word's clip plays first, then one numbered
                // incorrect clip, then the phonic hint.
                Assert.Matches("sound: " + word + "\n(.*\n)*sound: incorrect\\d\n(.*\n)*sound: short_snd_buc01_2\n", game.Output.ToString().Substring(mark));
                z = Car.position.z;
                game.Run("wait 1");
                // After the spin, the car drives on unaided by more than 3 units a second.
                Assert.True(Car.position.z > z + 3);
            }
        }

        [Fact]
        public void Job15_PassengerSpellsTheWord_Adds50AndRaisesTheMeter()
        {
            using (TestGame game = Race(2))
            {
                Go(game);
                DriveThroughGoodWord();
                // Spell enters the passenger's word on the tiles and returns the log.
                string log = game.Spell(NextWord());
                Assert.Contains("sound: unscramble_good", log);
                string shown = game.Run("show");
                // 100 for the driven word plus 50 for the spelled one gives 150. One word moves
                // the meter to gauge image 2.
                Assert.Equal(150, Score(shown));
                Assert.Equal(50, PhonicsTracker.passengerScore);
                Assert.Contains("image boost_gauge2", shown);
            }
        }

        [Fact]
        public void Job16_ThreeWordsMakeTheBoostLive_ClickAdds250_PushesTheCarAndWidensTheView()
        {
            using (TestGame game = Race(2))
            {
                Go(game);
                // Each NextWord waits for the self-driving car to collect the next good word
                // before it is spelled.
                for (int i = 0; i < 3; i++) game.Spell(NextWord());
                // Waiting out any spin keeps the speed baseline from being taken mid-spin.
                Until(() => !Driver.IsSpinning());
                float speed = Car.rigidbody.velocity.magnitude;
                // After three words, the boost button is drawn with the text "3".
                Click(game, "boostButton", "3");
                // The boost must add more than 5 to the speed at once.
                Assert.True(Car.rigidbody.velocity.magnitude > speed + 5);
                string shown = game.Run("wait 0.5", "show");
                Assert.Equal(PhonicsTracker.score, Score(shown));
                // Whatever is neither driver nor passenger score must be the boost's 250.
                Assert.Equal(250, PhonicsTracker.score - PhonicsTracker.driverScore - PhonicsTracker.passengerScore);
                Assert.True(Camera.main.fieldOfView > 62);
                Assert.Contains("image boost_gauge1", shown);
                // Once used, no boost button with a digit remains drawn.
                Assert.False(Control(shown, "boostButton", "\\d").Success);
            }
        }

        [Fact]
        public void Job17_HalfwayThenFinish_CountALapAndRespawnTheWordsAhead()
        {
            using (TestGame game = Race(2))
            {
                ThirdPersonStatus status = Find<ThirdPersonStatus>();
                List<Pickup> first = Balls();
                Go(game);
                // Crossing z 126 after the halfway point makes the current lap 2.
                Until(() => Car.position.z > 126);
                Assert.Equal(2, status.GetCurrentLap());
                game.Run("wait 0.1");
                // Destroyed Unity objects compare equal to null, so every ball of the first lap
                // must be gone.
                Assert.All(first, b => Assert.True(b == null));
                List<Pickup> next = Balls();
                Assert.Equal(8, next.Count);
                // Eight fresh balls are laid out, all beyond z 130, ahead of the car.
                Assert.All(next, b => Assert.True(b.transform.position.z > 130));
            }
        }

        // Steered right into the wall, the car stays on the road and slides along it; steered back
        // to head down the road, it counts laps and hits the words of the next lap again.
        [Fact]
        public void TheWallsHoldTheCarOnTheRoad_SteeredBackItHitsWordsAgain()
        {
            using (TestGame game = Race(2))
            {
                ThirdPersonStatus status = Find<ThirdPersonStatus>();
                Go(game);
                // Five seconds straight, one second of full right steer, then four straight; the
                // wall must hold x between 13 and 15.
                game.Run("wait 5", "axis Horizontal 1", "wait 1", "axis Horizontal 0", "wait 4");
                Assert.InRange(Car.position.x, 13, 15);
                game.Run("axis Horizontal -1");
                // Left steer is held until the heading lies between 340 and 355 degrees, just left
                // of straight down the road, within the limit of 3.
                Until(() => Car.eulerAngles.y > 340 && Car.eulerAngles.y < 355, 3);
                int score = PhonicsTracker.score, lap = status.GetCurrentLap();
                game.Run("axis Horizontal 0", "wait 20");
                // Within 20 s the score and the lap must both rise, showing balls are hit again.
                Assert.True(PhonicsTracker.score > score && status.GetCurrentLap() > lap);
            }
        }

        [Fact]
        public void Job18_ClockCountsDown_TimerUnder31s_FasterLast20s_AtZeroControlsStopFadeAndScore()
        {
            using (TestGame game = Race(2))
            {
                LevelStatus level = Find<LevelStatus>();
                // A 21 s clock makes the countdown reach the last stretch quickly.
                level.timeToFinish = 21;
                // The clock label already shows 00:21 before the countdown ends, and the timer
                // sound plays within the countdown wait.
                Assert.Contains("Label \"00:21\"", game.Run("wait 0.1", "show"));
                Assert.Contains("sound: timer", Go(game));
                game.Run("wait 2");
                // After two seconds of racing, the recorded average speed exceeds 9.
                Assert.True(level.averageSpeed > 9);
                // 21.5 s after the start the clock reads 00:00 and the pause button is disabled,
                // but the fade has not begun.
                string shown = game.Run("wait 19.5", "show");
                Assert.Contains("Label \"00:00\"", shown);
                Assert.Contains("style pauseButton background pauseButton disabled", shown);
                Assert.DoesNotContain("image fade_black", shown);
                // Three seconds later the screen is fading, the car has nearly stopped, and the
                // scene is still level2. Two more seconds bring the score scene.
                Assert.Contains("image fade_black", game.Run("wait 3", "show"));
                Assert.True(Car.rigidbody.velocity.magnitude < 1);
                Assert.Equal("level2", game.Scene);
                game.Run("wait 2");
                Assert.Equal("score", game.Scene);
            }
        }

        [Fact]
        public void Job19_PauseQuitScreenMusicPhonicAndSpokenHints()
        {
            using (TestGame game = Race(2))
            {
                Go(game);
                Match quit = Control(game.Run("show"), "quitButton");
                // Hovering over the quit button speaks its hint.
                Assert.Contains("sound: po_quit", game.Run("move " + Center(quit)));
                Click(game, "pauseButton");
                // Pause sets timeScale to 0, so a one-second wait leaves the car's z unchanged.
                Assert.Equal(0, Time.timeScale);
                float z = Car.position.z;
                game.Run("wait 1");
                Assert.Equal(z, Car.position.z);
                // While paused, the button is drawn with the pauseButtonLocked style; clicking it
                // resumes.
                Click(game, "pauseButtonLocked");
                Assert.Equal(1, Time.timeScale);
                Click(game, "quitButton");
                Assert.Contains("style quitMessage", game.Run("show"));
                // Answering no closes the quit message and leaves time running.
                Click(game, "quitNoButton");
                Assert.Equal(1, Time.timeScale);
                Assert.DoesNotContain("style quitMessage", game.Run("show"));
                // Leaving full screen sets the camera's culling mask to 0, hiding everything. A
                // second later it is back to -1, showing every layer.
                Click(game, "windowButton");
                Assert.False(Screen.fullScreen);
                Assert.Equal(0, Camera.main.cullingMask);
                game.Run("wait 1");
                Assert.Equal(-1, Camera.main.cullingMask);
                Click(game, "screenButton");
                Assert.True(Screen.fullScreen);
                // The music toggle stops and then restarts the music player.
                Click(game, "musicToggle");
                Assert.False(SoundPlayers.musicPlayer.isPlaying);
                Click(game, "musicToggle");
                Assert.True(SoundPlayers.musicPlayer.isPlaying);
                Assert.Contains("sound: short_snd_buc01_2", Click(game, "phonicButton"));
                Click(game, "quitButton");
                // Quitting with yes returns to the welcome scene with menu music and timeScale
                // restored to 1.
                string log = Click(game, "quitYesButton");
                Assert.Equal("welcome", game.Scene);
                Assert.Contains("sound: menu_music", log);
                Assert.Equal(1, Time.timeScale);
            }
        }

        // A letter tile clicked while the music plays leaves the music running where it was.
        [Fact]
        public void ATileClickDoesNotRestartTheMusic()
        {
            using (TestGame game = Race(2))
            {
                Go(game);
                string word = NextWord();
                // Only the first letter is clicked; the race music clip must not be played again,
                // and the player must still be playing.
                Assert.DoesNotContain("sound: race_music", game.Spell(word.Substring(0, 1)));
                Assert.True(SoundPlayers.musicPlayer.isPlaying);
            }
        }

        [Fact]
        public void Job20_RaceEnd_ScoreSavedAndShown_DriverStatsShowBestAndTotal()
        {
            // Driver 1 starts with a saved total of 100.
            using (TestGame game = Race(2, "1total=100"))
            {
                // A 12 s clock lets the self-driving car hit some words before the race ends; the
                // wait is limited to 40.
                Find<LevelStatus>().timeToFinish = 12;
                Until(() => game.Scene == "score", 40);
                // Each good word is worth 100 to the driver, so driverScore / 100 is the count
                // shown as "N x 100".
                int score = PhonicsTracker.score, good = PhonicsTracker.driverScore / 100;
                Assert.True(good > 0);
                string shown = game.Run("wait 0.1", "show");
                Assert.Contains("Label \"" + good + " x 100\"", shown);
                // The score is shown with group separators; for example, 1250 is shown as "1,250".
                Assert.Contains("Label \"" + score.ToString("#,0") + "\"", shown);
                int stars = Regex.Matches(shown, "GUITexture Star_\\d .* star_on").Count;
                // Stars follow the score: above 1000 gives three, above 500 two, otherwise one.
                // For example, 700 gives two.
                Assert.Equal(score > 1000 ? 3 : score > 500 ? 2 : 1, stars);
                // Both players' keys for this race hold the score, and driver 1's total becomes
                // 100 + score.
                Assert.Equal(score, PlayerPrefs.GetInt("1_1_2"));
                Assert.Equal(score, PlayerPrefs.GetInt("2_1_2"));
                Assert.Equal(100 + score, PlayerPrefs.GetInt("1total"));
                game.Run("click MainMenu", "click DriverStats");
                shown = game.Run("show");
                // Driver stats show the two totals added together, 100 + score + score, and the
                // race's best score.
                Assert.Contains("Label \"" + (100 + 2 * score).ToString("#,0") + "\"", shown);
                Assert.Contains("Label \"" + score.ToString("#,0") + "\"", shown);
            }
        }

        [Fact]
        public void Job24_BoosterPushesTheCar_Fire1Boosts_BillboardsFaceTheCamera_TvCameraFollows_MaterialsReassigned_WaypointsNumbered()
        {
            using (TestGame game = Race(2))
            {
                // The log from the load must already contain the Scenery message.
                string log = game.Output.ToString();
                Assert.Contains("Scenery", log);
                Transform waypoints = GameObject.Find("0").transform;
                // The five children of waypoint root "0" must be named 1 to 5, in order.
                Assert.Equal(new[] { "1", "2", "3", "4", "5" }, Enumerable.Range(0, 5).Select(i => waypoints.GetChild(i).name));
                Go(game);
                Transform sign = GameObject.Find("Scenery/sign").transform, fan = GameObject.Find("crowd/fan1").transform;
                Transform tv = GameObject.Find("TVCamera").transform;
                // A width of 16 shows the sign's texture was swapped for the loaded material's.
                Assert.Equal(16, sign.renderer.sharedMaterial.mainTexture.width);
                Vector3 toCamera = Camera.main.transform.position - sign.position;
                // The sign must face the camera within 5 degrees in the horizontal plane; the fan
                // must face it within 10 degrees in full 3D.
                Assert.True(Vector3.Angle(sign.forward, new Vector3(toCamera.x, 0, toCamera.z)) < 5);
                Assert.True(Vector3.Angle(fan.forward, Camera.main.transform.position - fan.position) < 10);
                // Fire1 plays the boost sound and puts the car in its boosted state.
                Assert.Contains("sound: speed_boost", game.Run("button Fire1"));
                Assert.True(Driver.IsBoosted());
                Until(() => Car.position.z > 114);
                float speed = Car.rigidbody.velocity.magnitude;
                Until(() => Car.position.z > 116);
                // Between z 114 and 116, the booster adds more than 8 to the speed.
                Assert.True(Car.rigidbody.velocity.magnitude > speed + 8);
                game.Run("wait 1");
                // A second later, the TV camera must point at the car within 10 degrees.
                Assert.True(Vector3.Angle(tv.forward, Car.position - tv.position) < 10);
            }
        }

        // Art whose material is named after its texture but has no loaded namesake keeps it; the
        // renderers after it are still reassigned.
        [Fact]
        public void ReassignMats_MaterialWithoutALoadedNamesake_IsKept_TheRestReassigned()
        {
            using (TestGame game = Race(2))
            {
                GameObject art = new GameObject("art");
                // paint makes a child of art whose material and 64-pixel texture both carry the
                // given name.
                Func<string, Renderer> paint = name =>
                {
                    GameObject go = new GameObject(name);
                    go.transform.parent = art.transform;
                    Renderer renderer = go.AddComponent<Renderer>();
                    renderer.sharedMaterial = new Material();
                    renderer.sharedMaterial.name = name;
                    renderer.sharedMaterial.mainTexture = new Texture2D(64, 64);
                    renderer.sharedMaterial.mainTexture.name = name;
                    return renderer;
                };
                // "plain" has no loaded material of that name; "sign" comes after it and does.
                Renderer plain = paint("plain"), sign = paint("sign");
                // Adding the component runs the reassignment over art's renderers.
                art.AddComponent<ReassignMats>();
                Assert.Equal("plain", plain.sharedMaterial.name);
                // The 16-pixel texture shows "sign" was reassigned even after "plain" was kept.
                Assert.Equal(16, sign.sharedMaterial.mainTexture.width);
            }
        }

        // ---- the rules the jobs rest on ----

        [Fact]
        public void Words_LapsMixGoodAndBadFromTheLevelLists_NoRepeatWithinALap()
        {
            using (TestGame game = Race(3))
            {
                // Index 0 holds level 3's good words and index 1 its bad ones.
                UnityScript.Lang.Array lists = Global.WordList.GetLevelWords(3);
                List<string> good = ((IEnumerable<string>)lists[0]).ToList(), bad = ((IEnumerable<string>)lists[1]).ToList();
                WordSpawner spawner = Find<WordSpawner>();
                // Until a reshuffled list deals a word already out this lap, and it is skipped.
                for (int lap = 0; lap < 40 && !game.Output.ToString().Contains("is a repeat word, moving on"); lap++)
                {
                    // A respawn is forced on each pass, up to 40 times, until the log reports a
                    // skipped repeat.
                    spawner.WordRespawnAtLapComplete();
                    game.Run("wait 0.02");
                    List<Pickup> balls = Balls();
                    Assert.Equal(8, balls.Count);
                    // The eight balls of one lap carry eight distinct words. Each good ball's word
                    // comes from the good list and each bad ball's from the bad list.
                    Assert.Equal(8, balls.Select(b => b.word).Distinct().Count());
                    Assert.All(balls, b => Assert.Contains(b.word, b.amount > 0 ? good : bad));
                }
                Assert.Contains("is a repeat word, moving on", game.Output.ToString());
            }
        }

        [Fact]
        public void Unscramble_WrongAttemptResets_BackRemovesTheLastLetter_SkipNeedsAWaitingWord()
        {
            using (TestGame game = Race(2))
            {
                Go(game);
                ParentInteractionController parent = Find<ParentInteractionController>();
                string word = NextWord();
                // The skip button is not drawn while the skip is not yet enabled.
                Assert.False(Control(game.Run("show"), "skipOverButton").Success);
                // The word spelled backwards is a wrong attempt and plays unscramble_bad.
                Assert.Contains("sound: unscramble_bad", game.Spell(new string(word.Reverse().ToArray())));
                game.Run("wait 0.6");
                // After 0.6 s the attempt is cleared and the passenger has earned nothing.
                Assert.Equal("", parent.GetCurrentUnscrambleAttempt());
                Assert.Equal(0, PhonicsTracker.passengerScore);
                game.Spell(word.Substring(0, 2));
                Assert.Contains("sound: tile_back", Click(game, "backButton"));
                // Two letters entered, then back pressed, leaves only the first letter.
                Assert.Equal(word.Substring(0, 1), parent.GetCurrentUnscrambleAttempt());
                Until(() => parent.IsSkipEnabled());
                Assert.Contains("sound: tile_skip", Click(game, "skipOverButton"));
                game.Run("wait 0.2");
                // After a skip, a different word is dealt and the attempt starts empty.
                Assert.NotEqual(word, parent.GetCurrentWord());
                Assert.Equal("", parent.GetCurrentUnscrambleAttempt());
            }
        }

        [Fact]
        public void LapCountsOnlyAfterTheHalfwayMarker()
        {
            using (TestGame game = Race(2))
            {
                ThirdPersonStatus status = Find<ThirdPersonStatus>();
                // Placed at z 110 before the start, the car begins its first lap beyond the
                // halfway marker.
                Car.position = new Vector3(0, 0, 110);
                Go(game);
                Until(() => Car.position.z > 126);
                // Crossing z 126 without having passed the marker keeps the lap at 1. Crossing z
                // 251 makes it 2.
                Assert.Equal(1, status.GetCurrentLap());
                Until(() => Car.position.z > 251);
                Assert.Equal(2, status.GetCurrentLap());
            }
        }

        [Fact]
        public void Score_BestKeptPerPlayer_TotalsAdded_ThreeStarsOfferTheNextTrackWithTheJingle()
        {
            // Driver 1 has a best of 5000 on this race and totals of 7000 and 300.
            using (TestGame game = Race(2, "1_1_2=5000 1total=7000 2total=300"))
            {
                string shown = Finish(game, 1200);
                // 1200 is below driver 1's saved best of 5000, so that best stays. The passenger
                // key takes 1200, and both totals grow by 1200: 7000 to 8200 and 300 to 1500.
                Assert.Equal(5000, PlayerPrefs.GetInt("1_1_2"));
                Assert.Equal(1200, PlayerPrefs.GetInt("2_1_2"));
                Assert.Equal(8200, PlayerPrefs.GetInt("1total"));
                Assert.Equal(1500, PlayerPrefs.GetInt("2total"));
                // 1200 is above 1000, which gives three stars.
                Assert.Equal(3, Regex.Matches(shown, "GUITexture Star_\\d .* star_on").Count);
                game.Run("wait 1");
                Assert.Contains("sound: track_unlocked", game.Output.ToString());
                game.Run("click NextTrack", "wait 0.1");
                // NextTrack loads level3 and moves GameState.track on to 3.
                Assert.Equal("level3", game.Scene);
                Assert.Equal(3, GameState.track);
            }
        }

        // MainMenu clicked during the feedback clip: leaving the score screen ends its mute.
        [Fact]
        public void Score_LeftDuringTheFeedbackClip_TheNextScreensHintsSpeak()
        {
            using (TestGame game = Race(2))
            {
                Find<LevelStatus>().timeToFinish = 1;
                Until(() => game.Scene == "score");
                // MainMenu is clicked while the score screen's feedback clip is still playing.
                game.Run("click MainMenu", "wait 0.1");
                Assert.Equal("welcome", game.Scene);
                // Hovering at that point of the welcome screen speaks the Play hint, showing the
                // mute did not carry over.
                Assert.Contains("sound: say_Play", game.Run("move 512 403", "wait 0.6"));
            }
        }

        [Fact]
        public void Score_TwoStarsOfferNoNextTrack_Track8WinUnlocksTheCar()
        {
            using (TestGame game = Race(2))
            {
                // 1000 is not above 1000, so it earns two stars and no NextTrack button.
                Assert.DoesNotContain("GUITexture NextTrack", Finish(game, 1000));
            }
            using (TestGame game = Race(8))
            {
                // Track 8 at 1500 has no next track. It offers Continue and shows the unlocked-car
                // popup, which Ok closes; Continue then leads to choose_challenge.
                string shown = Finish(game, 1500);
                Assert.DoesNotContain("GUITexture NextTrack", shown);
                Assert.Contains("GUITexture Continue", shown);
                Assert.Contains("GUITexture UnlockedCarPopup", shown);
                game.Run("click Ok");
                Assert.DoesNotContain("GUITexture UnlockedCarPopup", game.Run("show"));
                game.Run("click Continue");
                Assert.Equal("choose_challenge", game.Scene);
            }
        }
    }
}
