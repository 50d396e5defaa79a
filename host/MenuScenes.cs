// The menu scenes (scenes.md sections 3-5): main_menu, team_description, select_team,
// select_passenger, welcome, driver_stats, choose_challenge, choose_track, choose_car and score.
// Each follows the common skeleton: a camera with GUILayer, the screen's own object (the receiver
// of its buttons), "Background", and "Buttons" (whose textures the screen rescales), with button
// objects named after their buttonName. Insets are 1024x768 design pixels, y up from the bottom;
// a higher depth covers a lower one and absorbs its clicks.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// These are the z depths of the GUI elements. Front buttons sit at 1 and Cover (2) lies
        /// over them to grey them out. Pop-ups sit at 4 with their buttons at 5, the quit dialog at
        /// 6 and 7, and the loading screen at 8 above everything. Below (0.5) puts highlights and
        /// alternate button art behind a Front button.
        /// </summary>
        private const float Below = 0.5f, Front = 1, Cover = 2, Popup = 4, PopupButton = 5, Dialog = 6, DialogButton = 7, Loading = 8;
        /// <summary>
        /// These are the championship button names, in layout order: indexes 0–2 form the upper row
        /// and 3–5 the lower one.
        /// </summary>
        private static readonly string[] Championships = { "Keith", "Hector", "Jess", "Lisa", "Shock", "Pranksters" };

        /// <summary>
        /// Each scene builder overwrites this shared state through Menu&lt;T&gt;. Btn falls back to
        /// it as the receiver, so Menu&lt;T&gt; must run before any button of a scene is made.
        /// </summary>
        private static GameObject menuRoot;
        /// <summary>
        /// This is the default parent for Art, Btn and the loading screen; Menu&lt;T&gt; sets it
        /// for the current scene.
        /// </summary>
        private static Transform menuButtons;

        /// <summary>
        /// Each builder is registered under the scene name EngineHost loads it by.
        /// </summary>
        static partial void RegisterMenus()
        {
            EngineHost.RegisterScene("main_menu", MainMenu);
            EngineHost.RegisterScene("team_description", TeamDescription);
            EngineHost.RegisterScene("select_team", SelectTeam);
            EngineHost.RegisterScene("select_passenger", SelectPassenger);
            EngineHost.RegisterScene("welcome", Welcome);
            EngineHost.RegisterScene("driver_stats", DriverStats);
            EngineHost.RegisterScene("choose_challenge", ChooseChallenge);
            EngineHost.RegisterScene("choose_track", ChooseTrack);
            EngineHost.RegisterScene("choose_car", ChooseCar);
            EngineHost.RegisterScene("score", Score);
        }

        private static void MainMenu()
        {
            MainMenuScreen menu = Menu<MainMenuScreen>("title");
            Btn("play", 387, 330, 250, 100);
            Btn("level0", 387, 200, 250, 100);
            // The loading movie starts hidden at the top depth, so the screen can show it over
            // everything.
            menu.loadingScreen = LoadingScreen();
            menu.textStyle = new GUIStyle();
            menu.textOffset = new Vector2(0, 600);
            Obj("TitleSound").AddComponent<TitleSound>().titleClip = Clip("title", 1);
            QuitDialog();
        }

        private static void TeamDescription()
        {
            TeamDescriptionScreen team = Menu<TeamDescriptionScreen>("team_description");
            Btn("Back", 30, 30, 220, 70);
            Btn("Continue", 774, 30, 220, 70);
            // Both name-entry pop-ups share one inset and start hidden. OK and the close button
            // sit one depth above them, also hidden.
            team.enterNewDriver = Art("EnterNewDriver", 212, 234, 600, 300, Popup, false);
            team.enterNewPassenger = Art("EnterNewPassenger", 212, 234, 600, 300, Popup, false);
            team.okButton = Btn("popupOK", 437, 250, 150, 60, PopupButton, false);
            // The close button falls in the pop-up's top-right corner. The pop-up spans 212–812 by
            // 234–534, and 762+40 = 802 and 484+40 = 524 keep the button inside it.
            team.popUpQuitButton = Btn("PopUpQuit", 762, 484, 40, 40, PopupButton, false);
            team.nameEntered = "";
            team.nameEnteredPos = new Vector2(337, 330);
            team.titleAudio = Clip("team_title", 1);
            team.descriptionAudio = Clip("team_description", 1);
            team.driverAudio = Clip("enter_driver_name");
            team.passengerAudio = Clip("enter_passenger_name");
            team.quitMessage = QuitDialog();
        }

        private static void SelectTeam()
        {
            SelectTeamScreen team = Menu<SelectTeamScreen>("select_team");
            // Roster(false) builds the eight rows without grey covers. The screen receives the row
            // arrays themselves, not copies, so it moves the very objects built here.
            Roster roster = new Roster(false);
            team.drivers = roster.drivers;
            // There is one entry per row, all left null here.
            team.driverNames = new string[8];
            team.driverNameOffsets = roster.offsets;
            team.driverNameSelected = roster.selected;
            team.continueInactive = roster.continueInactive;
            team.newDriverInactive = roster.newDriverInactive;
            team.enterNewDriver = roster.enterNewDriver;
            team.okButton = roster.okButton;
            team.popUpQuitButton = roster.popUpQuitButton;
            team.deleteWarning = roster.deleteWarning;
            team.yesButton = roster.yesButton;
            team.noButton = roster.noButton;
            team.nameEntered = "";
            team.nameEnteredPos = new Vector2(337, 330);
            team.addDriverSound = Clip("add_driver");
            team.quitMessage = QuitDialog();
        }

        private static void SelectPassenger()
        {
            SelectPassengerScreen team = Menu<SelectPassengerScreen>("select_passenger");
            // Roster(true) also builds a hidden grey cover per row, which only this screen
            // receives, through driverNameDisabled.
            Roster roster = new Roster(true);
            team.drivers = roster.drivers;
            team.driverNames = new string[8];
            team.driverNameOffsets = roster.offsets;
            team.driverNameSelected = roster.selected;
            team.driverNameDisabled = roster.disabled;
            team.continueInactive = roster.continueInactive;
            team.newDriverInactive = roster.newDriverInactive;
            team.enterNewDriver = roster.enterNewDriver;
            team.okButton = roster.okButton;
            team.popUpQuitButton = roster.popUpQuitButton;
            team.deleteWarning = roster.deleteWarning;
            team.yesButton = roster.yesButton;
            team.noButton = roster.noButton;
            team.nameEntered = "";
            team.nameEnteredPos = new Vector2(337, 330);
            team.addDriverSound = Clip("add_passenger");
            team.quitMessage = QuitDialog();
        }

        /// <summary>
        /// The four buttons stack down one column 90 apart (y 330, 240, 150, 60). They start at x
        /// 402 and are 220 wide, so their centre is 402+110 = 512, the middle of the 1024-wide
        /// design.
        /// </summary>
        private static void Welcome()
        {
            WelcomeScreen welcome = Menu<WelcomeScreen>("welcome");
            Btn("Play", 402, 330, 220, 70);
            Btn("DriverStats", 402, 240, 220, 70);
            Btn("Tutorial", 402, 150, 220, 70);
            Btn("ChangePlayers", 402, 60, 220, 70);
            welcome.loadingScreen = LoadingScreen();
            welcome.loadingTextStyle = new GUIStyle();
            welcome.textOffset = new Vector2(0, 120);
        }

        private static void DriverStats()
        {
            DriverStatsScreen stats = Menu<DriverStatsScreen>("driver_stats");
            // Back is a Button2: its hover and pressed pictures are textures of their own beneath it.
            GUITexture back = Art("Back", 30, 30, 220, 70, Front);
            back.gameObject.tag = "Button";
            Button2 button = back.gameObject.AddComponent<Button2>();
            button.buttonName = "Back";
            // This button skips Btn, so the tag, receiver and hint are set here by hand.
            button.receiver = menuRoot;
            button.hoverTexture = Art("Back_hover", 30, 30, 220, 70, Below);
            button.activeTexture = Art("Back_pressed", 30, 30, 220, 70, Below);
            Hint(back.gameObject, "Back");
            // The stars start at x 312, 80 apart (312, 392, 472, 552, 632). Each is 64 wide, which
            // leaves 16-pixel gaps. The lit texture is passed separately in star_on.
            stats.stars = StarRow("Star_", menuButtons, Tex("star_off", 64, 64), 312, 300, 80);
            stats.star_on = Tex("star_on", 64, 64);
            stats.cars = new GUITexture[6];
            // The car pictures lie in one row at x = 87 + 150·i, from 87 to 837; the last ends at
            // 937.
            for (int i = 0; i < 6; i++) stats.cars[i] = Art("Car_" + (i + 1), 87 + i * 150, 150, 100, 60, Front);
            stats.titleOffset = new Vector2(0, 60);
            stats.totalScoreOffset = new Vector2(420, 260);
            stats.bestScoreOffset = new Vector2(420, 340);
            stats.quitMessage = QuitDialog();
        }

        private static void ChooseChallenge()
        {
            // The six championship buttons get a zero inset and are placed by transform position
            // instead, in screen fractions. x = 0.1 + 0.3·(i mod 3) gives 0.1, 0.4 and 0.7, and y
            // is 0.5 for i < 3 and 0.17 otherwise.
            ChampionshipScreen championships = Menu<ChampionshipScreen>("choose_challenge");
            // Exactly these six carry the "Button" tag: their positions also place the status labels.
            for (int i = 0; i < 6; i++)
                Btn(Championships[i], 0, 0, 256, 231).transform.position = new Vector3(0.1f + (i % 3) * 0.3f, i < 3 ? 0.5f : 0.17f, Front);
            // Back is untagged but still gets the Button component, its receiver and its hint.
            Btn("Back", 30, 30, 220, 70, tag: null);
            championships.textOffset = new Vector2(12, -12);
            championships.quitMessage = QuitDialog();
        }

        private static void ChooseTrack()
        {
            // On this screen the button parent is named "TrackButtons" instead of "Buttons".
            ChooseTrackScreen tracks = Menu<ChooseTrackScreen>("choose_track", "TrackButtons");
            Btn("Back", 30, 30, 220, 70);
            tracks.trackButtons = new TrackButton[8];
            // The tracks form a grid of four columns 240 apart (x 62, 302, 542, 782; the last ends
            // at 982). Tracks 1–4 sit on the row at y 400 and tracks 5–8 at y 150.
            for (int i = 0; i < 8; i++) tracks.trackButtons[i] = Track(i + 1, 62 + (i % 4) * 240, i < 4 ? 400 : 150);
            tracks.textOffset = new Vector2(0, 40);
        }

        // A track: its picture is the Button, the overlay on it forwards the mouse to it, the stars
        // sit below it, and a locked track gets the lock icon and a box that absorbs its clicks.
        private static TrackButton Track(int number, float x, float y)
        {
            // The picture is named with the bare track number. Its hover and pressed textures are
            // therefore "1_hover", "1_pressed" and so on, and its clicks report "1" to "8".
            GUITexture picture = Btn(number.ToString(), x, y, 200, 150);
            Transform parent = picture.transform;
            TrackButton track = picture.gameObject.AddComponent<TrackButton>();
            track.overlay = Art("Overlay_" + number, x, y, 200, 150, Cover, true, parent);
            track.overlay.gameObject.AddComponent<ButtonOverlay>().parentButton = picture;
            // The locked box starts hidden at Popup depth, over both the picture and its
            // Cover-depth overlay.
            track.lockedBox = Art("Locked_" + number, x, y, 200, 150, Popup, false, parent);
            // A 64-pixel icon offset by (68, 43) is centred on the 200×150 picture: 68+32 = 100
            // and 43+32 = 75.
            track.trackIcon = Art("Lock_" + number, x + 68, y + 43, 64, 64, PopupButton, false, parent);
            track.starControl = Obj("Stars_" + number, parent).AddComponent<Stars>();
            track.starControl.star_on = Tex("star_on", 32, 32);
            track.starControl.star_off = Tex("star_off", 32, 32);
            // The stars sit 40 pixels below the picture, 40 apart, from x to x+160, each 32 pixels
            // wide.
            track.starControl.stars = StarRow("Star_" + number + "_", track.starControl.transform, track.starControl.star_off, x, y - 40, 40);
            return track;
        }

        private static void ChooseCar()
        {
            ChooseCarScreen cars = Menu<ChooseCarScreen>("choose_car");
            Btn("Back", 30, 30, 220, 70);
            Btn("Continue", 774, 30, 220, 70);
            // The cover starts enabled, so Continue is blocked until the screen hides it.
            cars.continueInactive = Art("ContinueInactive", 774, 30, 220, 70, Cover);
            cars.carMovies = new GUITexture[8];
            cars.selected = new GUITexture[8];
            cars.locked = new GUITexture[6];
            for (int i = 0; i < 8; i++)
            {
                string name = (i + 1).ToString();
                // x runs 40, 170, 300, 430. Cars 1–4 sit on the row at y 450 and cars 5–8 at y
                // 300.
                float x = 40 + (i % 4) * 130, y = i < 4 ? 450 : 300;
                // Cars 3..8 are the prizes of championships 1..6: locked until it is complete.
                bool locked = i >= 2 && Global.DriverInfo.GetUnlockedTracks(i - 1) != 8;
                // Car buttons skip Btn because they need a LockedButton with a locked texture, so
                // the tag, receiver, textures and hint are set by hand.
                GUITexture car = Art(name, x, y, 120, 100, Front);
                car.gameObject.tag = "Button";
                LockedButton button = car.gameObject.AddComponent<LockedButton>();
                button.buttonName = name;
                button.receiver = menuRoot;
                button.hoverTexture = Tex(name + "_hover");
                button.pressedTexture = Tex(name + "_pressed");
                button.lockedTexture = Tex("car_locked");
                // The flag is fixed when the scene is built. For example car 4 (i = 3) asks
                // GetUnlockedTracks(2) and is unlocked only when that returns exactly 8.
                button.locked = locked;
                Hint(car.gameObject, "car" + name);
                // The selection frame is 5 pixels larger on each side (130×110 around 120×100),
                // sits behind the car at Below depth and starts hidden.
                cars.selected[i] = Art("Selected_" + name, x - 5, y - 5, 130, 110, Below, false);
                // All eight movies share one hidden rect on the right, at (580, 300) and 400×300.
                cars.carMovies[i] = Gui("CarMovie_" + name, menuButtons, Movie("car_movie" + name), 0, 0, Front, new Rect(580, 300, 400, 300), false);
                // Only cars 3–8 get a lock cover, so locked[0..5] holds cars 3..8.
                if (i >= 2) cars.locked[i - 2] = Art("CarLocked_" + name, x, y, 120, 100, Cover, false);
            }
            cars.loadingScreen = LoadingScreen();
            cars.textStyle = new GUIStyle();
            cars.textOffset = new Vector2(0, 600);
        }

        private static void Score()
        {
            ScoreScreen score = Menu<ScoreScreen>("score");
            Btn("PlayAgain", 30, 30, 220, 70);
            Btn("MainMenu", 280, 30, 220, 70);
            // Continue after a championship's last track: the older NextTrack button, unmuted.
            score.continueButton = Art("Continue", 774, 30, 220, 70, Front, false);
            score.continueButton.gameObject.tag = "Button";
            // The Continue and NextTrack buttons share the inset (774, 30), and both start hidden.
            NextTrack older = score.continueButton.gameObject.AddComponent<NextTrack>();
            older.buttonName = "Continue";
            older.receiver = menuRoot;
            older.hoverTexture = Tex("Continue_hover");
            older.pressedTexture = Tex("Continue_pressed");
            Hint(score.continueButton.gameObject, "Continue");
            GUITexture next = Art("NextTrack", 774, 30, 220, 70, Front, false);
            next.gameObject.tag = "Button";
            NextTrackButton nextTrack = next.gameObject.AddComponent<NextTrackButton>();
            nextTrack.buttonName = "NextTrack";
            nextTrack.receiver = menuRoot;
            nextTrack.hoverTexture = Tex("NextTrack_hover");
            nextTrack.pressedTexture = Tex("NextTrack_pressed");
            nextTrack.hoverClip = Clip("say_next_track", 1);
            nextTrack.trackClip = Clips("say_track", 8);
            next.gameObject.AddComponent<AudioSource>();
            score.nextTrackButton = next;
            // The 600×400 pop-up at (212, 184) is centred on the design: 212+300 = 512 and 184+200
            // = 384. Its movie and OK button sit one depth above it.
            score.unlockedCarPopup = Art("UnlockedCarPopup", 212, 184, 600, 400, Popup, false);
            score.unlockedCarMovie = Gui("UnlockedCarMovie", menuButtons, Movie("unlocked_car"), 0, 0, PopupButton, new Rect(312, 284, 400, 250), false);
            score.unlockedOkButton = Btn("Ok", 437, 200, 150, 60, PopupButton, false);
            score.trackTexture = Art("TrackPicture", 40, 480, 240, 180, Front);
            score.trackPics = Texs("track", 8);
            // Five 50-pixel stars start at x 330, 60 apart, at y 600.
            score.starsTexture = StarRow("Star_", menuButtons, Tex("star_off", 50, 50), 330, 600, 60);
            score.star_on = Tex("star_on", 50, 50);
            score.carMovies = new MovieTexture[6];
            // Index i holds unlocked_car(i+3), so indexes 0–5 are cars 3–8.
            for (int i = 0; i < 6; i++) score.carMovies[i] = Movie("unlocked_car" + (i + 3));
            score.winSound = Clips("win", 3);
            score.loseSound = Clips("lose", 3);
            score.unlockedTrackSound = Clip("track_unlocked");
            score.speedScoreStyle = new GUIStyle();
            score.driverScoreStyle = new GUIStyle();
            score.passengerScoreStyle = new GUIStyle();
            score.driverPointsTopOffset = new Vector2(700, 110);
            score.passengerPointsTopOffset = new Vector2(850, 110);
            score.driverBreakdownOffset = new Vector2(600, 200);
            score.driverPointsOffset = new Vector2(800, 200);
            score.passengerBreakdownOffset = new Vector2(600, 250);
            score.passengerPointsOffset = new Vector2(800, 250);
            score.speedboostBreakdownOffset = new Vector2(600, 300);
            score.speedboostScoreOffset = new Vector2(800, 300);
            score.totalScoreOffset = new Vector2(750, 370);
            score.trackOffset = new Vector2(60, 300);
            score.wordsX = new[] { 40, 160, 280, 400, 540, 660, 780, 900 };
            score.wordsY = 440;
            // Collected words fill columns 0-3, unscrambled words 4-7, five a column.
            score.words = new string[8];
            // Every word starts as an empty string, not null.
            for (int i = 0; i < 8; i++) score.words[i] = "";
            score.quitMessage = QuitDialog();
        }

        // The common skeleton; the screen's object comes first so buttons can name it receiver.
        private static T Menu<T>(string art, string buttons = "Buttons") where T : MonoBehaviour
        {
            // Builds in a fixed order: the camera, then the screen's object as menuRoot, then the
            // background, then the button parent. Background runs before menuButtons is set, which
            // is why it passes an explicit null parent.
            MainCamera();
            menuRoot = Obj(typeof(T).Name);
            // The background is a full 1024×768 inset at depth 0, under everything, with the
            // texture art + "_background", for example "title_background".
            Gui("Background", null, Tex(art + "_background", 1024, 768), 0, 0, 0, new Rect(0, 0, 1024, 768));
            menuButtons = Obj(buttons).transform;
            // The screen component is added only after Background and the button parent exist.
            return menuRoot.AddComponent<T>();
        }

        // A picture (or cover) without a script, at a design-pixel inset.
        private static GUITexture Art(string name, float x, float y, float w, float h, float z, bool enabled = true, Transform parent = null)
        {
            // The texture takes the object's own name and the inset's size, with fractions
            // truncated by the casts. The element goes under menuButtons unless a parent is given.
            // All placement is in the pixel inset; the transform position is left as the helper
            // sets it.
            return Gui(name, parent ?? menuButtons, Tex(name, (int)w, (int)h), 0, 0, z, new Rect(x, y, w, h), enabled);
        }

        // A Button named after its buttonName, with hover and pressed images and a spoken hint.
        private static GUITexture Btn(string name, float x, float y, float w, float h, float z = Front, bool enabled = true,
            string tag = "Button", Transform parent = null, GameObject receiver = null)
        {
            GUITexture gui = Art(name, x, y, w, h, z, enabled, parent);
            // A null tag leaves the object untagged.
            if (tag != null) gui.gameObject.tag = tag;
            Button button = gui.gameObject.AddComponent<Button>();
            button.buttonName = name;
            // An explicit receiver, as the quit dialog passes, keeps clicks away from the screen's
            // object.
            button.receiver = receiver ?? menuRoot;
            // The textures are looked up as name + "_hover" and name + "_pressed", for example
            // "Back_hover", at the button's size.
            button.hoverTexture = Tex(name + "_hover", (int)w, (int)h);
            button.pressedTexture = Tex(name + "_pressed", (int)w, (int)h);
            // Hint gives the button an AudioSource with the clip "say_" + name, for example
            // "say_Back".
            Hint(gui.gameObject, name);
            return gui;
        }

        // Five stars in a row, each showing star_off at its size; the screen lights the first ones.
        private static GUITexture[] StarRow(string name, Transform parent, Texture2D off, float x, float y, float step)
        {
            GUITexture[] stars = new GUITexture[5];
            // Each inset takes the off texture's own width and height. With 64-pixel stars and a
            // step of 80 that leaves 16-pixel gaps.
            for (int i = 0; i < 5; i++) stars[i] = Gui(name + (i + 1), parent, off, 0, 0, Front, new Rect(x + i * step, y, off.width, off.height));
            return stars;
        }

        private static void Hint(GameObject button, string name)
        {
            // Each button gets one AudioSource holding its spoken clip.
            button.AddComponent<AudioSource>().clip = Clip("say_" + name);
        }

        private static GUITexture LoadingScreen()
        {
            return Gui("LoadingScreen", menuButtons, Movie("loading"), 0, 0, Loading, new Rect(0, 0, 1024, 768), false);
        }

        // The Quit dialog (scenes.md section 5), its own receiver; returns the full-screen message
        // the screen hides its labels behind. None of its buttons is tagged.
        private static GUITexture QuitDialog()
        {
            // Every call builds a fresh "Quit" object. Its Quit, Yes, No and Screen buttons all
            // report to this object, never to menuRoot.
            GameObject root = Obj("Quit");
            Quit quit = root.AddComponent<Quit>();
            // The Quit button sits in the top-right corner with a 16-pixel margin: 944+64 = 1008
            // and 688+64 = 752.
            quit.quitButton = Btn("Quit", 944, 688, 64, 64, tag: null, parent: root.transform, receiver: root);
            // The Screen button sits 80 pixels left of Quit. A WindowButton swaps between the
            // window and fullscreen texture sets.
            GUITexture screen = Art("Screen", 864, 688, 64, 64, Front, true, root.transform);
            WindowButton window = screen.gameObject.AddComponent<WindowButton>();
            window.buttonName = "Screen";
            window.receiver = root;
            window.normalTextureWindow = Tex("window");
            window.hoverTextureWindow = Tex("window_hover");
            window.pressedTextureWindow = Tex("window_pressed");
            window.normalTextureFull = Tex("fullscreen");
            window.hoverTextureFull = Tex("fullscreen_hover");
            window.pressedTextureFull = Tex("fullscreen_pressed");
            window.windowPO = Clip("say_window");
            window.fullPO = Clip("say_fullscreen");
            // This AudioSource gets no clip; the window and fullscreen clips are held on the
            // WindowButton.
            screen.gameObject.AddComponent<AudioSource>();
            quit.screenButton = screen;
            // The full-screen message starts hidden at Dialog depth, and Yes and No sit above it
            // at DialogButton.
            quit.quitMessage = Art("QuitMessage", 0, 0, 1024, 768, Dialog, false, root.transform);
            // Yes spans 312–492 and No spans 532–712, symmetric about 512 because 312+712 = 1024.
            quit.yesButton = Btn("Yes", 312, 200, 180, 80, DialogButton, false, null, root.transform, root);
            quit.noButton = Btn("No", 532, 200, 180, 80, DialogButton, false, null, root.transform, root);
            quit.quitMessageSound = Clip("quit_message", 0.5f);
            return quit.quitMessage;
        }

        // The driver rows and pop-ups select_team and select_passenger share: one row a slot,
        // holding its name button, its delete button and its highlight (and on the passenger
        // screen the grey cover of the driver's own row). The screen repacks the rows.
        private sealed class Roster
        {
            /// <summary>
            /// Each array has one slot per row. disabled stays all null unless the rows are built
            /// for the passenger screen.
            /// </summary>
            public readonly GameObject[] drivers = new GameObject[8];
            public readonly Vector2[] offsets = new Vector2[8];
            public readonly GUITexture[] selected = new GUITexture[8];
            public readonly GUITexture[] disabled = new GUITexture[8];
            /// <summary>
            /// These are set once in the constructor and handed to the screen.
            /// </summary>
            public readonly GUITexture continueInactive, newDriverInactive, enterNewDriver, okButton, popUpQuitButton, deleteWarning, yesButton, noButton;

            /// <summary>
            /// Must run after Menu&lt;T&gt;, because Art uses menuButtons and each SelectButton's
            /// receiver is menuRoot.
            /// </summary>
            public Roster(bool passenger)
            {
                for (int i = 0; i < 8; i++)
                {
                    string slot = (i + 1).ToString();
                    // Slots 1–4 fill a left column at x 0.1 and slots 5–8 a right column at 0.55.
                    // y steps down as 0.8, 0.7, 0.6, 0.5, in screen fractions with y up.
                    Vector3 at = new Vector3(i < 4 ? 0.1f : 0.55f, 0.8f - (i % 4) * 0.1f, Front);
                    Transform row = Obj("Driver_" + slot, menuButtons).transform;
                    row.position = at;
                    drivers[i] = row.gameObject;
                    // The name label lies on the row's name button (SelectTeamScreen lowers both by buttonLead).
                    offsets[i] = new Vector2(at.x * 1024 + 10, (1 - at.y) * 768 - 61);
                    GUITexture name = RowPart("DriverName_" + slot, row, 0, 0, 212, 61, Front);
                    SelectButton select = name.gameObject.AddComponent<SelectButton>();
                    // buttonName is the object name, for example "DriverName_3", so a click names
                    // its slot.
                    select.buttonName = name.name;
                    select.receiver = menuRoot;
                    select.offHoverTexture = Tex("driver_name_hover");
                    select.offActiveTexture = Tex("driver_name_pressed");
                    select.onNormalTexture = Tex("driver_name_on");
                    select.onHoverTexture = Tex("driver_name_on_hover");
                    select.onActiveTexture = Tex("driver_name_on_pressed");
                    // Delete sits right of the 212-wide name button with a 10-pixel gap (inset x
                    // 222), and 8+45 = 53 keeps it within the 61-pixel row. It is untagged and
                    // moved onto the row like the other row parts.
                    Btn("Delete_" + slot, 222, 8, 45, 45, tag: null, parent: row).transform.position = at;
                    // The highlight is 6 pixels larger on each side (224 = 212+12, 73 = 61+12) and
                    // sits behind the name at Below depth.
                    selected[i] = RowPart("DriverNameSelected_" + slot, row, -6, -6, 224, 73, Below, false);
                    // The 267-pixel cover spans both the name and the delete button: 222+45 = 267.
                    if (passenger) disabled[i] = RowPart("DriverNameDisabled_" + slot, row, 0, 0, 267, 61, Cover, false);
                }
                Btn("Back", 30, 30, 220, 70);
                Btn("NewDriver", 402, 30, 220, 70);
                Btn("Continue", 774, 30, 220, 70);
                // NewDriverInactive starts hidden, while ContinueInactive starts shown, so
                // Continue begins blocked.
                newDriverInactive = Art("NewDriverInactive", 402, 30, 220, 70, Cover, false);
                continueInactive = Art("ContinueInactive", 774, 30, 220, 70, Cover);
                enterNewDriver = Art("EnterNewDriver", 212, 234, 600, 300, Popup, false);
                okButton = Btn("Ok", 437, 250, 150, 60, PopupButton, false);
                popUpQuitButton = Btn("PopUpQuit", 762, 484, 40, 40, PopupButton, false);
                deleteWarning = Art("DeleteWarning", 212, 234, 600, 300, Popup, false);
                // Yes spans 302–482 and No spans 542–722, symmetric about 512.
                yesButton = Btn("Yes", 302, 260, 180, 80, PopupButton, false);
                noButton = Btn("No", 542, 260, 180, 80, PopupButton, false);
            }

            /// <summary>
            /// Works like Art, but the part is also moved onto its row.
            /// </summary>
            private static GUITexture RowPart(string name, Transform row, float x, float y, float w, float h, float z, bool enabled = true)
            {
                GUITexture part = Art(name, x, y, w, h, z, enabled, row);
                // Copies the row's x and y and uses z as the part's depth, so insets count from
                // the row's position.
                part.transform.position = new Vector3(row.position.x, row.position.y, z);
                return part;
            }
        }
    }
}
