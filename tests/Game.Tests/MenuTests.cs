// The menus (jobs 1-10, 22, 23): the game booted on a fresh PlayerPrefs file and played through
// the host's commands, asserting on what the screens show, the sounds, the saves and the loads.
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test builds its own TestGame inside a using block, drives it with text commands through
    /// Run, and reads the static state (GameState, DriverLibrary, PlayerPrefs) straight after those
    /// commands.
    /// </summary>
    public class MenuTests
    {
        // The texture an object shows in `show` output; null when no enabled GUITexture of it shows.
        private static string Shown(string show, string name)
        {
            // The escaped name must sit between "GUITexture " and " (", so "3" matches only an
            // object named exactly 3, not Star_3 or Car_3; group 1 takes the texture token after
            // the parenthesised part, and only the first matching line counts.
            Match m = Regex.Match(show, "GUITexture " + Regex.Escape(name) + @" \([^)]*\) (\S+)");
            return m.Success ? m.Groups[1].Value : null;
        }

        // ---- one test a job ----

        [Fact]
        public void Job1_Start_MainMenuWithMusic_TitleJingleMutesHints()
        {
            // A TestGame built with no arguments starts at main_menu with no saved drivers, and
            // its Output already holds the boot sounds, so the music and the title jingle are
            // checked before any command.
            using (TestGame game = new TestGame())
            {
                Assert.Equal("main_menu", game.Scene);
                Assert.Contains("sound: menu_music", game.Output.ToString());
                Assert.Contains("sound: title", game.Output.ToString());
                // Hovering play at 512, 388 during the jingle gives no hint, even over 0.6 s,
                // which Job23 shows is long enough for one.
                Assert.DoesNotContain("say_play", game.Run("move 512 388", "wait 0.6"));
                // By now 1.1 s have passed; the pointer leaves and comes back to start a fresh
                // hover, and this one's hint sounds.
                Assert.Contains("sound: say_play", game.Run("wait 0.5", "move 0 0", "move 512 388", "wait 0.6"));
            }
        }

        // Play clicked during the title jingle: leaving the menu ends the jingle's mute too.
        [Fact]
        public void LeavingTheMenuDuringTheJingle_TheNextScreensHintsSpeak()
        {
            // Team() opens at the welcome screen with Ann and Bob (see Job6); the hint checked is
            // welcome's say_Play with a capital P, not the main menu's say_play.
            using (TestGame game = TestGame.Team())
            {
                Assert.Contains("sound: say_Play", game.Run("move 512 403", "wait 0.6"));
            }
        }

        [Fact]
        public void Job2_MainMenu_PlayToFirstTeamOrDriverPick_Level0IsTheTutorial()
        {
            using (TestGame game = new TestGame())
            {
                // With no saved drivers, Play goes to the team description rather than to a
                // roster.
                game.Run("click play");
                Assert.Equal("team_description", game.Scene);
            }
            // One name in the argument fills slot 1, so Play opens select_team instead.
            using (TestGame game = new TestGame("Ann"))
            {
                game.Run("click play");
                Assert.Equal("select_team", game.Scene);
            }
            using (TestGame game = new TestGame())
            {
                // The main menu's level0 button loads level0 with bucket -1; welcome's Tutorial
                // (Job6) loads the same level with -2, so bucket tells the two entries apart.
                Assert.Contains("level0", game.Run("click level0"));
                Assert.Equal(-1, GameState.bucket);
            }
        }

        [Fact]
        public void Job3_FirstTeam_NarrationThenBothNamesSaved_Welcome()
        {
            using (TestGame game = new TestGame())
            {
                // Both narration clips must have started within 1.1 s of Play.
                string narration = game.Run("click play", "wait 1.1");
                Assert.Contains("sound: team_title", narration);
                Assert.Contains("sound: team_description", narration);
                // Continue moves on to the driver-name prompt, which speaks its own clip.
                Assert.Contains("sound: enter_driver_name", game.Run("click Continue"));
                Assert.Contains("sound: enter_passenger_name", game.Run("type Ann", "click popupOK"));
                // The passenger prompt accepts the Return key as well as a button.
                string shown = game.Run("type Bob", "key return", "show");
                Assert.Equal("welcome", game.Scene);
                // The verbatim string looks for a literal backslash-n between the two lines in the
                // show text.
                Assert.Contains(@"Welcome\nAnn and Bob", shown);
                // Names are saved under their slot number as the PlayerPrefs key: the driver in
                // "1", the passenger in "2".
                Assert.Equal("Ann", PlayerPrefs.GetString("1"));
                Assert.Equal("Bob", PlayerPrefs.GetString("2"));
            }
        }

        // Continue during the title narration cuts it off; the description does not follow it over
        // the name prompt.
        [Fact]
        public void ContinueDuringTheTitle_TheDescriptionDoesNotFollow()
        {
            using (TestGame game = new TestGame())
            {
                // Continue comes straight after Play, before the title clip ends; 2 s later the
                // log holds the name prompt but no description.
                string log = game.Run("click play", "click Continue", "wait 2");
                Assert.Contains("sound: enter_driver_name", log);
                Assert.DoesNotContain("sound: team_description", log);
            }
        }

        [Fact]
        public void Job4_SelectTeam_PickDeleteAndAddDrivers()
        {
            // The first argument is a comma list of names for slots 1, 2 and on; the second seeds
            // PlayerPrefs as space-separated key=value pairs, here 700 for driver 1 on
            // championship 1, track 1.
            using (TestGame game = new TestGame("Ann,Bob", "1_1_1=700"))
            {
                string rows = game.Run("click play", "show");
                Assert.Contains("Label \"Ann\"", rows);
                Assert.Contains("Label \"Bob\"", rows);
                // Continue shows inactive until a driver row is picked.
                Assert.NotNull(Shown(rows, "ContinueInactive"));
                string picked = game.Run("click DriverName_2", "show");
                Assert.NotNull(Shown(picked, "DriverNameSelected_2"));
                Assert.Null(Shown(picked, "ContinueInactive"));
                // Picking row 2 puts the name in slot 2 into DriverLibrary.DriverName.
                Assert.Equal("Bob", DriverLibrary.DriverName);
                game.Run("click Delete_1", "click No");
                Assert.Equal("Ann", PlayerPrefs.GetString("1"));
                game.Run("click Delete_1", "click Yes");
                // Yes blanks the name in slot 1 but leaves that driver's score key, 700, in place.
                Assert.Equal("", PlayerPrefs.GetString("1"));
                Assert.Equal(700, PlayerPrefs.GetInt("1_1_1"));
                // PopUpQuit closes the new-driver prompt without adding anyone.
                Assert.Null(Shown(game.Run("click NewDriver", "click PopUpQuit", "show"), "EnterNewDriver"));
                // The freed first slot takes the new driver, who is selected and goes on.
                game.Run("click NewDriver", "type Cy", "key return");
                Assert.Equal("Cy", PlayerPrefs.GetString("1"));
                // Adding a driver also selects them, so DriverID is the slot just filled, and the
                // screen moves on as if Continue had been clicked.
                Assert.Equal(1, DriverLibrary.DriverID);
                Assert.Equal("select_passenger", game.Scene);
            }
        }

        [Fact]
        public void Job5_SelectPassenger_DriverRowHiddenAndGreyed_OkAddsThePassenger()
        {
            using (TestGame game = new TestGame("Ann,Bob"))
            {
                // Ann in slot 1 is the driver, so the passenger list greys her row.
                string shown = game.Run("click play", "click DriverName_1", "click Continue", "show");
                Assert.Equal("select_passenger", game.Scene);
                Assert.NotNull(Shown(shown, "DriverNameDisabled_1"));
                Assert.Null(Shown(shown, "DriverName_1"));
                // Only the disabled texture shows for row 1, and a click there finds no target.
                Assert.Contains("nothing to click: DriverName_1", game.Run("click DriverName_1"));
                Assert.NotNull(Shown(game.Run("click DriverName_2", "show"), "DriverNameSelected_2"));
                game.Run("click NewDriver", "type Dee", "click Ok");
                Assert.Equal("welcome", game.Scene);
                // Slots 1 and 2 are taken, so Dee lands in slot 3, becomes the passenger, and the
                // team goes straight to welcome.
                Assert.Equal("Dee", PlayerPrefs.GetString("3"));
                Assert.Equal(3, DriverLibrary.PassengerID);
                Assert.Contains(@"Welcome\nAnn and Dee", game.Run("show"));
            }
        }

        [Fact]
        public void Job6_Welcome_PlayStatsChangePlayersTutorial()
        {
            using (TestGame game = TestGame.Team())
            {
                Assert.Contains(@"Welcome\nAnn and Bob", game.Run("show"));
                // Each step reads "button:scene expected after the click", split at the colon.
                foreach (string step in new[] { "Play:choose_challenge", "Back:welcome", "DriverStats:driver_stats", "Back:welcome", "ChangePlayers:select_team" })
                {
                    game.Run("click " + step.Split(':')[0]);
                    Assert.Equal(step.Split(':')[1], game.Scene);
                }
            }
            using (TestGame game = TestGame.Team())
            {
                Assert.Contains("level0", game.Run("click Tutorial"));
                // Tutorial loads level0 with bucket -2, unlike the main menu's level0 button,
                // which sets -1 (Job2).
                Assert.Equal(-2, GameState.bucket);
            }
        }

        [Fact]
        public void Job7_DriverStats_NamesTotalsBestAverageStarsAndCompletedCars()
        {
            // Ann: 4 stars on Keith 1 and 5 on Hector 1-7 (Hector complete); Bob: 5 on Keith 2.
            string hector = "1_2_1=2600 1_2_2=2600 1_2_3=2600 1_2_4=2600 1_2_5=2600 1_2_6=2600 1_2_7=2600";
            // The keys 1total and 2total hold each driver's total, and the stats add them: 12345 +
            // 1000 shows as 13,345 with a thousands separator; the best single score is 2,600.
            using (TestGame game = TestGame.Team("1_1_1=1600 2_1_2=2600 1total=12345 2total=1000 " + hector))
            {
                string shown = game.Run("click DriverStats", "show");
                Assert.Contains(@"Ann's and\nBob's Stats", shown);
                Assert.Contains("Label \"13,345\"", shown);
                Assert.Contains("Label \"2,600\"", shown);
                // Eight results earn 5 stars and one earns 4, so the average stays below 5: four
                // stars light and the fifth stays off.
                Assert.Equal("star_on", Shown(shown, "Star_4"));
                Assert.Equal("star_off", Shown(shown, "Star_5"));
                // The one completed championship shows a single car image, Car_1, and Car_2 stays
                // hidden.
                Assert.NotNull(Shown(shown, "Car_1"));
                Assert.Null(Shown(shown, "Car_2"));
                // Hovering at 140, 700 swaps Back to its hover texture.
                Assert.NotNull(Shown(game.Run("move 140 700", "show"), "Back_hover"));
                game.Run("click Back");
                Assert.Equal("welcome", game.Scene);
            }
        }

        [Fact]
        public void Job8_Championships_UnlockedCountsAndPick()
        {
            using (TestGame game = TestGame.Team("1_1_1=1600 2_1_2=1200"))
            {
                string shown = game.Run("click Play", "show");
                // Six labels match, one per championship; Keith's comes first and reads 3, because
                // tracks 1 and 2 have results and track 2's result opens track 3 (Job9). The other
                // five read 1.
                MatchCollection counts = Regex.Matches(shown, "Label \"(\\d) of 8 tracks unlocked.\"");
                Assert.Equal(6, counts.Count);
                Assert.Equal("3", counts[0].Groups[1].Value);
                Assert.Equal(5, Regex.Matches(shown, "1 of 8 tracks unlocked").Count);
                Assert.Contains(@"Hector's Highway Hijinks\nChoose Track", game.Run("click Hector", "show"));
                // Picking Hector sets bucket to 2, the championship number that also sits in the
                // middle of Job7's 1_2_n keys.
                Assert.Equal(2, GameState.bucket);
            }
        }

        [Fact]
        public void Job9_ChooseTrack_StarsFromBestScores_LockedTracksAbsorbClicks()
        {
            // Track 1: Ann's 1600 (4 stars); track 2: Bob's 1200 (3 stars) opens track 3 too.
            using (TestGame game = TestGame.Team("1_1_1=1600 2_1_2=1200"))
            {
                string shown = game.Run("click Play", "click Keith", "show");
                Assert.Contains(@"Crush It! With Keith\nChoose Track", shown);
                // Star textures are named Star_track_star: track 1 at 1600 lights four stars, and
                // track 2 at 1200 lights three.
                Assert.Equal("star_on", Shown(shown, "Star_1_4"));
                Assert.Equal("star_off", Shown(shown, "Star_1_5"));
                Assert.Equal("star_on", Shown(shown, "Star_2_3"));
                Assert.Equal("star_off", Shown(shown, "Star_2_4"));
                // Track 3 is open because track 2 has a result; track 4 shows Locked_4, and track
                // 8 carries a Lock_8 image.
                Assert.Null(Shown(shown, "Locked_3"));
                Assert.NotNull(Shown(shown, "Locked_4"));
                Assert.NotNull(Shown(shown, "Lock_8"));
                // A click on locked track 4 is absorbed and the screen stays.
                game.Run("click 4");
                Assert.Equal("choose_track", game.Scene);
                game.Run("click 3");
                Assert.Equal("choose_car", game.Scene);
                Assert.Equal(3, GameState.track);
            }
        }

        [Fact]
        public void Job10_ChooseCar_PickShowsFrameAndMovie_CarsOfIncompleteChampionshipsLocked_ContinueStopsMusic()
        {
            // Keith complete (three stars on tracks 1-7) wins car 3; the cars of the others stay locked.
            using (TestGame game = TestGame.Team("1_1_1=1600 1_1_2=1600 1_1_3=1600 1_1_4=1600 1_1_5=1600 1_1_6=1600 1_1_7=1600"))
            {
                string shown = game.Run("click Play", "click Keith", "click 1", "show");
                // Unlocked car 3 shows its own texture, "3"; locked car 4 shows car_locked plus a
                // CarLocked_4 overlay.
                Assert.Equal("3", Shown(shown, "3"));
                Assert.Null(Shown(shown, "CarLocked_3"));
                Assert.Equal("car_locked", Shown(shown, "4"));
                Assert.NotNull(Shown(shown, "CarLocked_4"));
                game.Run("click 4");
                // A click on a locked car leaves GameState.car at 0.
                Assert.Equal(0, GameState.car);
                string picked = game.Run("click 3", "show");
                Assert.Equal(3, GameState.car);
                // Picking a car plays its movie texture, frames it, and makes Continue active.
                Assert.Equal("car_movie3", Shown(picked, "CarMovie_3"));
                Assert.NotNull(Shown(picked, "Selected_3"));
                Assert.Null(Shown(picked, "ContinueInactive"));
                Assert.Contains("level0", game.Run("click Continue"));
                // The menu background music has stopped once the level loads.
                Assert.False(Global.SoundLib.menuBackground.isPlaying);
            }
        }

        [Fact]
        public void Job22_QuitDialog_NoCloses_ScreenSwitchesMode_YesEnds()
        {
            using (TestGame game = TestGame.Team())
            {
                game.Run("click Play");
                string open = game.Run("click Quit", "show");
                // Opening Quit plays its message and hides the championship labels behind the
                // dialog.
                Assert.Contains("sound: quit_message", open);
                Assert.NotNull(Shown(open, "QuitMessage"));
                Assert.DoesNotContain("tracks unlocked", open);
                // While the dialog is open, a click on Keith does not reach the screen underneath.
                game.Run("click Keith");
                Assert.Equal("choose_challenge", game.Scene);
                string closed = game.Run("click No", "show");
                Assert.Null(Shown(closed, "QuitMessage"));
                Assert.Contains("tracks unlocked", closed);
                Assert.Equal("window", Shown(closed, "Screen"));
                // After the click, Screen.fullScreen is false and the button shows fullscreen; the
                // pointer moves to 0, 0 first so show reports the plain texture rather than a
                // hover one.
                Assert.Equal("fullscreen", Shown(game.Run("click Screen", "move 0 0", "show"), "Screen"));
                Assert.False(Screen.fullScreen);
                game.Run("click Quit", "click Yes");
                // Yes asks the host to quit, which is recorded in EngineHost.QuitRequested.
                Assert.True(EngineHost.QuitRequested);
            }
        }

        [Fact]
        public void Job23_Buttons_HoverImageDelayedHint_PressedImageAndClick_ReleaseOverSends()
        {
            using (TestGame game = new TestGame())
            {
                game.Run("wait 1");
                // The hint waits for the pointer to rest: none after 0.3 s of hover, although the
                // hover texture already shows.
                Assert.DoesNotContain("say_play", game.Run("move 512 388", "wait 0.3"));
                Assert.Equal("play_hover", Shown(game.Run("show"), "play"));
                // The hint has sounded by 0.5 s of hover.
                Assert.Contains("sound: say_play", game.Run("wait 0.2"));
                // Leaving level0 at 512, 518 before the delay ends means its hint never sounds.
                Assert.DoesNotContain("say_level0", game.Run("move 512 518", "move 0 0", "wait 0.6"));
                // Pressed over play, released off it: the click sounds, nothing is sent.
                game.Run("move 512 388");
                // Press and release are queued on GUIHost one by one, so the pointer can leave the
                // button between them.
                GUIHost.QueueMousePress();
                // The click sound comes on the press, within 0.04 s, and the button shows its
                // pressed texture while it is held.
                Assert.Contains("sound: click", game.Run("wait 0.04"));
                Assert.Equal("play_pressed", Shown(game.Run("show"), "play"));
                GUIHost.QueueMouseMove(0, 0);
                GUIHost.QueueMouseRelease();
                game.Run("wait 0.1");
                // A release away from play sends nothing, so the scene stays.
                Assert.Equal("main_menu", game.Scene);
                game.Run("click play");
                Assert.Equal("team_description", game.Scene);
            }
        }

        [Fact]
        public void Job23_NextTrackButton_MutedDuringFeedback_ThenSaysNextTrack()
        {
            using (TestGame game = TestGame.Team())
            {
                game.Run("click Play", "click Keith", "click 1");
                // The race tracker is reset first, then given 1600 as both the team and the driver
                // score, and the score screen is loaded directly.
                PhonicsTracker.ResetForNewRace();
                PhonicsTracker.score = PhonicsTracker.driverScore = 1600;
                Application.LoadLevel("score");
                // Hovering NextTrack at 884, 703 just after the score screen opens shows the hover
                // texture but stays silent for 0.5 s.
                string muted = game.Run("wait 0.02", "move 884 703", "wait 0.5");
                Assert.DoesNotContain("say_next_track", muted);
                Assert.Equal("NextTrack_hover", Shown(game.Run("show"), "NextTrack"));
                // A fresh hover now speaks the button hint and then say_track2, the track after
                // the chosen track 1.
                string said = game.Run("move 0 0", "move 884 703", "wait 2");
                Assert.Contains("sound: say_next_track", said);
                Assert.Contains("sound: say_track2", said);
            }
        }

        // ---- the rules the jobs rest on ----

        [Fact]
        public void Names_EmptyOrWithoutALetterAreRefused_PromptStays()
        {
            using (TestGame game = new TestGame())
            {
                // "123" has no letter, so Return leaves the prompt open and no profile is counted.
                string shown = game.Run("click play", "click Continue", "click popupOK", "type 123", "key return", "show");
                Assert.NotNull(Shown(shown, "EnterNewDriver"));
                Assert.Equal(0, Global.DriverInfo.GetPlayerCount());
            }
            using (TestGame game = new TestGame("Ann,Bob"))
            {
                // Ok on an empty name, and again on "123", both leave the prompt open on
                // select_team.
                Assert.NotNull(Shown(game.Run("click play", "click NewDriver", "click Ok", "type 123", "click Ok", "show"), "EnterNewDriver"));
                Assert.Equal("select_team", game.Scene);
                // PopUpQuit closes that prompt, and the passenger screen's prompt is tried next
                // with "42".
                game.Run("click PopUpQuit", "click DriverName_1", "click Continue");
                Assert.NotNull(Shown(game.Run("click NewDriver", "type 42", "key return", "show"), "EnterNewDriver"));
                Assert.Equal("select_passenger", game.Scene);
                // The roster still holds only Ann and Bob.
                Assert.Equal(2, Global.DriverInfo.GetPlayerCount());
            }
        }

        [Fact]
        public void Roster_EightProfilesCoverNewDriver_ADeleteFreesTheSlot()
        {
            using (TestGame game = new TestGame("A,B,C,D,E,F,G,H"))
            {
                // With all eight slots filled, NewDriver shows inactive and a click on it opens no
                // prompt.
                Assert.NotNull(Shown(game.Run("click play", "show"), "NewDriverInactive"));
                game.Run("click NewDriver");
                Assert.Null(Shown(game.Run("show"), "EnterNewDriver"));
                // Deleting slot 5 makes NewDriver active again, and the next new driver fills that
                // freed slot.
                Assert.Null(Shown(game.Run("click Delete_5", "click Yes", "show"), "NewDriverInactive"));
                game.Run("click NewDriver", "type Eve", "click Ok");
                Assert.Equal("Eve", PlayerPrefs.GetString("5"));
            }
        }

        [Fact]
        public void Back_LeadsToThePreviousScreen()
        {
            using (TestGame game = new TestGame())
            {
                // From team_description, Back returns to main_menu.
                game.Run("click play", "click Back");
                Assert.Equal("main_menu", game.Scene);
            }
            using (TestGame game = new TestGame("Ann,Bob"))
            {
                // Each step reads "button:scene"; picking a row keeps the screen, and each Back
                // undoes one forward step.
                string[] steps = { "play:select_team", "Back:main_menu", "play:select_team", "DriverName_1:select_team", "Continue:select_passenger",
                    "Back:select_team", "DriverName_1:select_team", "Continue:select_passenger", "DriverName_2:select_passenger", "Continue:welcome",
                    "Play:choose_challenge", "Keith:choose_track", "Back:choose_challenge", "Keith:choose_track", "1:choose_car", "Back:choose_track" };
                foreach (string step in steps)
                {
                    game.Run("click " + step.Split(':')[0]);
                    Assert.Equal(step.Split(':')[1], game.Scene);
                }
            }
        }

        // Track 1 leads a new team to the tutorial (job 10), any other team to level1 (job 11);
        // the other tracks load their own level.
        [Fact]
        public void ChooseCar_Continue_OtherTracksLoadTheirOwnLevel()
        {
            using (TestGame game = TestGame.Team("1_1_1=1600 1_1_2=1600"))
            {
                // Results on tracks 1 and 2 open track 3; Continue with car 1 then loads level3,
                // the level named after the track.
                Assert.Contains("level3", game.Run("click Play", "click Keith", "click 3", "click 1", "click Continue"));
            }
        }
    }
}
