// The tutorial level0 (job 21): started from the menus as a new user starts it, driven through
// the host (continue, back and skip are IMGUI buttons clicked at their screen points), asserting
// on the prompts and pictures the HUD shows, the narration, the exits and Global.tutorialComplete.
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class TutorialTests
    {
        private const string Continue = "click 961 676", Back = "click 65 676", Skip = "click 960 744", Boost = "click 522 580";

        private static TestGame FromMainMenu()
        {
            TestGame game = new TestGame();
            game.Run("click level0", "wait 1.5");
            return game;
        }

        // From the main menu through the steering lesson, on to the ball.
        private static TestGame AtTheBallLesson()
        {
            TestGame game = FromMainMenu();
            game.Run(Continue, "wait 2", Continue);
            Steer(game);
            game.Run(Continue);
            return game;
        }

        // Steers left, then right until the car heads straight on; it drives on to the ball prompt.
        private static string Steer(TestGame game)
        {
            return game.Run("axis Horizontal -1", "wait 0.5", "axis Horizontal 1", "wait 0.3", "axis Horizontal 0", "wait 4", "show");
        }

        // Runs until the screen shows the text; returns that screen.
        private static string WaitFor(TestGame game, string text, float seconds = 20)
        {
            Until(() => GUIHost.Show().Exists(line => line.Contains(text)), seconds);
            return game.Run("show");
        }

        [Fact]
        public void Job21_Tutorial_FromWelcomeTheLessonsLeadToTheEnd()
        {
            using (TestGame game = TestGame.Team())
            {
                game.Run("click Tutorial", "wait 1.5");
                Assert.Equal("level0", game.Scene);
                Assert.Contains("\"Welcome to the tutorial!", game.Run("show"));
                string log = game.Run(Continue, "wait 2", Continue, "show");
                Assert.Contains("sound: tutorial_start_3", log);
                Assert.Contains("\"Driver: steer left and right!\"", log);
                Assert.Contains("\"Great steering! A word ball is coming.\"", Steer(game));
                game.Run(Continue);
                string shown = WaitFor(game, "\"You collected a word! Now it is the passenger's turn.\"");
                Assert.Contains("sound: word_good", game.Output.ToString());
                Assert.Contains("Label \"CAT\"", shown);
                shown = game.Run(Continue, Continue, "show");
                Assert.Contains("\"Passenger: click the letters in the right order to spell the word.\"", shown);
                game.Spell("cat");
                Assert.Contains("\"Well done! Keep collecting", game.Run("show"));
                WaitFor(game, "Label \"CAR\"");
                WaitFor(game, "Label \"R\""); // its tiles, a frame later
                game.Spell("car");
                WaitFor(game, "Label \"COW\"");
                WaitFor(game, "Label \"W\"");
                game.Spell("cow");
                WaitFor(game, "\"Three words unscrambled! The boost meter is full.\"");
                WaitFor(game, "\"Passenger: click the boost button!\"");
                Assert.Contains("sound: speed_boost", game.Run(Boost));
                Assert.Contains("\"Zoom!\"", game.Run("show"));
                Assert.False(Global.tutorialComplete);
                log = game.Run("wait 10");
                Assert.Contains("sound: tutorial_end_1", log);
                Assert.Equal("welcome", game.Scene);
                Assert.True(Global.tutorialComplete);
            }
        }

        // A wrong spelling is met with the buzz, then the lesson's spoken prompt.
        [Fact]
        public void AWrongSpellingSaysTheUnscramblePrompt()
        {
            using (TestGame game = AtTheBallLesson())
            {
                WaitFor(game, "\"You collected a word!");
                game.Run(Continue, Continue);
                Assert.Matches("sound: unscramble_bad[\\s\\S]*sound: tutorial_unscramble_0", game.Spell("tca"));
            }
        }

        // Skip leaves at once, to where the tutorial was started from, and does not count as done.
        [Theory]
        [InlineData(false, "click level0", "main_menu")]
        [InlineData(true, "click Play|click Keith|click 1|click 1|click Continue", "level1")]
        public void SkipLeavesToWhereItWasStarted(bool team, string route, string exit)
        {
            using (TestGame game = team ? TestGame.Team() : new TestGame())
            {
                game.Run(route.Split('|'));
                game.Run("wait 1.5");
                Assert.Equal("level0", game.Scene);
                game.Run(Skip, "wait 2.2");
                Assert.Equal(exit, game.Scene);
                Assert.False(Global.tutorialComplete);
            }
        }

        // Back is offered from slide 2 on and replays the slide before; continue moves on until the
        // stop slide of the prompt (length - 2), which hands the car back to the driver.
        [Fact]
        public void ContinueAndBackStepThroughTheSlides()
        {
            using (TestGame game = FromMainMenu())
            {
                string shown = game.Run("show");
                Assert.Contains("\"Welcome to the tutorial!", shown);
                Assert.DoesNotContain("style back ", shown);
                shown = game.Run(Continue, "show");
                Assert.Contains("\"Driver: use the left and right arrow keys to steer.\"", shown);
                Assert.Contains("style back ", shown);
                Assert.Contains("\"Passenger: use the mouse", WaitFor(game, "Passenger: use the mouse"));
                string log = game.Run(Back, "show");
                Assert.Contains("sound: tutorial_start_2", log);
                Assert.Contains("\"Driver: use the left and right arrow keys to steer.\"", log);
                WaitFor(game, "Passenger: use the mouse");
                shown = game.Run(Continue, "show");
                Assert.Contains("\"Driver: steer left and right!\"", shown);
                Assert.DoesNotContain("Button \"\" (896, 655, 130, 43)", shown);
                Assert.DoesNotContain("style back ", shown);
            }
        }

        // Paused with the pause button, then quit with yes: the menu loads with time running.
        [Fact]
        public void QuitWhilePausedLeavesWithTimeRunning()
        {
            using (TestGame game = FromMainMenu())
            {
                game.Run(Continue, "wait 2", Continue);
                game.Run("click 891 98");
                Assert.Equal(0, Time.timeScale);
                game.Run("click 891 20", "click 424 488", "wait 0.1");
                Assert.Equal("main_menu", game.Scene);
                Assert.Equal(1, Time.timeScale);
            }
        }

        // Steered away from the ball, the car stays between the walls and crosses the gate: the miss
        // prompt and a new ball. Steered to the ball (continuing after each miss), the lesson goes on.
        [Fact]
        public void AMissedBallIsPromptedAndReplaced_DrivenThroughTheLessonGoesOn()
        {
            using (TestGame game = AtTheBallLesson())
            {
                WaitFor(game, "\"Drive through the word!\"");
                GameObject ball = GameObject.Find("wordBall(Clone)");
                game.Run("axis Horizontal 1", "wait 1", "axis Horizontal 0");
                Until(() => game.Output.ToString().Contains("sound: tutorial_drive_0"));
                Assert.True(ball == null && GameObject.Find("wordBall(Clone)") != null);
                Transform car = GameObject.Find("/AllLevelItems/playerControlledCar").transform;
                for (int i = 0; i < 600 && !GUIHost.Show().Exists(line => line.Contains("You collected a word!")); i++)
                {
                    if (GUIHost.Show().Exists(line => line.Contains("Oops")) && !SoundPlayers.speachPlayer.isPlaying) game.Run(Continue);
                    ball = GameObject.Find("wordBall(Clone)");
                    float right = ball ? car.InverseTransformPoint(ball.transform.position).x : 0;
                    game.Run("axis Horizontal " + Mathf.Clamp(right / 3, -1, 1), "wait 0.1");
                }
                Assert.Contains("You collected a word!", game.Run("show"));
            }
        }

        // In the unscramble lesson the passenger's picture turns to the wrong one while the letters
        // clicked do not begin the word, and back again when the unscramble back button undoes them.
        [Fact]
        public void TheUnscrambleLessonShowsThePassengerWhetherTheSpellingIsRight()
        {
            using (TestGame game = AtTheBallLesson())
            {
                WaitFor(game, "You collected a word!");
                string shown = game.Run(Continue, Continue, "show");
                Assert.Contains("background passenger_spelling", shown);
                game.Spell("a");
                shown = game.Run("show");
                Assert.Contains("background passenger_wrong", shown);
                Assert.Contains("Label \"A\" (606, 510, 54, 54) style ButtonAnswer", shown);
                shown = game.Run("click 663 632", "show");
                Assert.Contains("sound: tile_back", shown);
                Assert.Contains("background passenger_spelling", shown);
                game.Spell("c");
                Assert.Contains("background passenger_spelling", game.Run("show"));
            }
        }
    }
}
