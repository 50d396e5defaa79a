// The tutorial track level0 (scenes.md section 7): GameHUD_tutorial narrates the lessons,
// StartRace_tutorial starts them and the parts on "TutorialTool" run them (steer, drive through
// "cat", unscramble "car"/"cow", boost). No word spawner and no lap markers: the parts spawn the
// lesson balls themselves at the spot nearest a point ahead of the car and move the shared trigger
// onto it; the car leaving the trigger has passed the ball (a miss in lesson 1, the next ball in
// lesson 2).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        private const int TutorialRoadWidth = 100;
        private const int SpotReach = 12;

        static partial void RegisterTutorial()
        {
            EngineHost.RegisterScene("level0", Tutorial);
        }

        private static void Tutorial()
        {
            GameObject car = PlayerCar();
            Ground(new Vector3(0, -0.5f, 250), new Vector3(TutorialRoadWidth, 1, 540));
            // Made before the ParentInteractionController, so the HUD takes clicks after it and
            // paints before it clears a reset mark (EngineHost): it sees the mark a tile click set.
            TutorialHud();
            TrackBasics(car, 0);
            // Made before TutorialTool so it wakes before Part1t switches it off.
            GameObject gate = TutorialTrigger();
            Obj("StartRace").AddComponent<StartRace_tutorial>();
            GameObject tool = Obj("TutorialTool");
            tool.AddComponent<Pauser2>();
            GameObject ball = WordBallPrefab();
            GameObject spots = TutorialSpots();
            Part1t part1 = tool.AddComponent<Part1t>();
            part1.wordBallPrefab = ball;
            part1.trigger = gate;
            part1.locations = spots;
            Part2t part2 = tool.AddComponent<Part2t>();
            part2.wordBallPrefab = ball;
            part2.trigger = gate;
            part2.locations = spots;
            part2.idleSound = Clip("tutorial_idle", 1);
            part2.passengerScreen = new[] { Tex("passenger_spelling"), Tex("passenger_wrong") };
            tool.AddComponent<Part3t>().trigger = gate;
        }

        // A gate across the track under the ball (trigger.cs reports the car leaving it), reaching
        // from wall to wall from any ball spot.
        private static GameObject TutorialTrigger()
        {
            GameObject gate = Obj("trigger");
            BoxCollider box = gate.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0, 1.5f, 0);
            box.size = new Vector3(TutorialRoadWidth + 2 * SpotReach, 3, 1);
            gate.AddComponent<trigger>();
            return gate;
        }

        // Ball spots on the ground, every 10 along the track and every 2 across it, so one lies on
        // the line the car heads along. The root is a spot too (Part1t.cs:35).
        private static GameObject TutorialSpots()
        {
            GameObject spots = Obj("TutorialLocations");
            spots.transform.position = new Vector3(0, 0, 15);
            for (int z = 20; z <= 500; z += 10)
                for (int x = -SpotReach; x <= SpotReach; x += 2)
                    Obj("spot", spots.transform).transform.position = new Vector3(x, 0, z);
            return spots;
        }

        private static void TutorialHud()
        {
            GameObject go = Obj("HUD");
            go.AddComponent<GUIText>().text = "";
            go.AddComponent<AudioSource>();
            GameHUD_tutorial hud = go.AddComponent<GameHUD_tutorial>();
            hud.guiSkin = HudSkin(true);
            hud.tutorialSkin = TutorialSkin();
            hud.speedGaugeImage = Tex("speed_gauge", 300, 300);
            hud.steeringWheelImage = Tex("steering_wheel", 300, 300);
            hud.rearViewMirrorImage = Tex("rear_view_mirror", 400, 100);
            hud.rearViewMirrorImageOffset = new Vector2(600, 1060);
            hud.boostGaugeImages = Texs("boost_gauge", 3);
            hud.boostButtonInactiveImage = Tex("boost_inactive", 237, 232);
            hud.speedBoostImages = Texs("speed_lines", 2);
            hud.boostGlowImage = Tex("boost_glow", 237, 232);
            hud.scorePointPopUpImage = Tex("points_100");
            hud.unscramblePointPopUpImage = Tex("points_50");
            hud.speedBoostPointPopUpImage = Tex("points_250");
            // Music and phonic buttons under the quit/screen/pause column, clear of both.
            hud.musicToggleOffset = new Vector2(1429, 900);
            hud.phonicButtonOffset = 130;
            hud.continue_po = Clip("po_continue");
            hud.skip_po = Clip("po_skip");
            hud.back_po = Clip("po_back");
            hud.missAudio = Clips("tutorial_miss", 2);
            // The lengths fix where each prompt hands back to driving (scenes.md section 7).
            TutorialPrompt("tutorial_start", out hud.startprompt, out hud.startprompt_audio, out hud.startprompt_text,
                "Let's learn to play!",
                "Welcome to the tutorial! The driver steers the car and the passenger unscrambles the words.",
                "Driver: use the left and right arrow keys to steer.",
                "Passenger: use the mouse to click the letters and the buttons.",
                "Driver: steer left and right!");
            TutorialPrompt("tutorial_drive", out hud.prompt1, out hud.prompt1_audio, out hud.prompt1_text,
                "Oops, you missed the word. Try again!",
                "Great steering! A word ball is coming.",
                "Drive through the word ball to collect the word.",
                "Drive through the word!");
            TutorialPrompt("tutorial_unscramble", out hud.prompt2, out hud.prompt2_audio, out hud.prompt2_text,
                "Not quite, try again.",
                "You collected a word! Now it is the passenger's turn.",
                "The letters of the word are mixed up.",
                "Passenger: click the letters in the right order to spell the word.",
                "Well done! Keep collecting and unscrambling words to fill the boost meter.",
                "Passenger: remember to unscramble the words!");
            TutorialPrompt("tutorial_boost", out hud.prompt3, out hud.prompt3_audio, out hud.prompt3_text,
                "The boost meter is full.",
                "Three words unscrambled! The boost meter is full.",
                "Passenger: click the boost button!",
                "Zoom!");
            TutorialPrompt("tutorial_end", out hud.prompt4, out hud.prompt4_audio, out hud.prompt4_text,
                "The end.",
                "Well done! You finished the tutorial.",
                "Now you are ready to race!");
        }

        // One prompt: a picture, a narration clip and a line of text for each slide.
        private static void TutorialPrompt(string name, out Texture2D[] images, out AudioClip[] audio, out string[] text, params string[] lines)
        {
            images = new Texture2D[lines.Length];
            audio = new AudioClip[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                images[i] = Tex(name + "_" + i, 1360, 1020);
                audio[i] = Clip(name + "_" + i, 1.5f);
            }
            text = lines;
        }

        // scenes.md section 9: the overlay frame, the back and skip buttons, the steering and mouse
        // hints, the prompt text and the continue button (the built-in button style).
        private static GUISkin TutorialSkin()
        {
            GUIStyle arrows = Style("arrows", "arrows");
            arrows.focused.background = Tex("arrows_flash");
            arrows.hover.background = Tex("arrows_left");
            arrows.active.background = Tex("arrows_right");
            arrows.onNormal.background = Tex("arrows_down");
            GUIStyle mouse = Style("mouse", "mouse");
            mouse.hover.background = Tex("mouse_click");
            GUISkin skin = new GUISkin();
            skin.name = "tutorial";
            skin.customStyles = new[] { Style("background", "tutorial_frame"), Style("back", "tutorial_back"), arrows, mouse, Style("skip", "tutorial_skip"), Style("text", null) };
            skin.button = Style("button", "tutorial_continue");
            skin.button.hover.background = Tex("tutorial_continue_glow");
            return skin;
        }
    }
}
