// The race scenes level1..level8 (scenes.md section 6) and the builders the tutorial shares: the
// word-ball prefab, the player car, the race camera, the sound players, the HUD skin, lightning,
// ground, the passenger controller and the phonics tracker. The track is one long straight along
// +z: the car drives itself forward on x = 0 through the words, the lap markers and the booster;
// an AI car races in its own lane at x = 6. The spawn markers ride 20..90 ahead of the car, so
// each lap's words (spawned as the car crosses a lapEnd) lie on the road before the next lapMiddle.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        private const float AiLane = 6f;
        private const float LapLength = 125f;
        private const float RoadWidth = 30f;

        static partial void RegisterRaces()
        {
            for (int n = 1; n <= 8; n++)
            {
                int level = n;
                EngineHost.RegisterScene("level" + level, () => Race(level));
            }
        }

        private static void Race(int level)
        {
            GameObject car = PlayerCar();
            Ground(new Vector3(0, -0.5f, 750), new Vector3(RoadWidth, 1, 1600));
            // The tracker wakes before the spawner: its Awake makes the word lists the spawner fills.
            TrackBasics(car, level);
            Hud();
            Starter();
            Words(car.transform);
            for (int lap = 0; lap < 12; lap++)
            {
                Lap("lapMiddle" + (lap + 1), LapType.lapMiddle, LapLength * lap + 105);
                Lap("lapEnd" + (lap + 1), LapType.lapEnd, LapLength * (lap + 1));
            }
            AiCar(new Vector3(AiLane, 0, 0));
            Extras(car);
        }

        // ---- shared builders (the tutorial uses them too) ----

        // scenes.md section 8: ballExplode + Pickup + trigger box on the root, the bobbing "ball"
        // child, the "word" child whose clip is replayed as "go", and a burst of particles.
        public static GameObject WordBallPrefab()
        {
            return EngineHost.Asset(() =>
            {
                GameObject letters = Obj("letters");
                for (char c = 'A'; c <= 'Z'; c++) MeshObj(c.ToString(), letters.transform, new Vector3(0.8f, 1, 0.2f));
                GameObject root = Obj("wordBall");
                BoxCollider box = root.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.size = new Vector3(2, 1.7f, 2);
                ballExplode explode = root.AddComponent<ballExplode>();
                explode.newMesh = letters;
                explode.dist = 10;
                explode.spacing = 0.3f;
                explode.y_axis_position = 1.5f;
                explode.animationSpeed = 1;
                Pickup pickup = root.AddComponent<Pickup>();
                pickup.soundGood = Clip("word_good");
                pickup.soundBad = Clip("word_bad");
                pickup.incorrectSound = Clips("incorrect", 2);
                root.AddComponent<ParticleEmitter>();
                GameObject ball = MeshObj("ball", root.transform, Vector3.one * 1.5f);
                ball.AddComponent<ObjectBobber>();
                Animation spin = ball.AddComponent<Animation>();
                spin.AddClip(new AnimationClip("ball_spin1", 1), "FlatWordBallSpin_Layer1");
                spin.AddClip(new AnimationClip("ball_spin2", 1), "FlatWordBallSpin_Layer2");
                Obj("word", root.transform).AddComponent<Animation>().clip = new AnimationClip("word_rise", 0.5f);
                return root;
            });
        }

        // What every track holds, the tutorial's too: the tracker, the level's status (laps, speed
        // and time keep their defaults: 3, 9 and 90 s), the passenger's controller, the sound
        // players, the camera on the car and the lightning.
        public static void TrackBasics(GameObject car, int level)
        {
            Tracker();
            Obj("LevelStatus").AddComponent<LevelStatus>().levelNumber = level;
            ParentController();
            SoundPlayerObjects();
            RaceCamera(car.transform.Find("cameraLookAt"));
            Lightning();
        }

        // scenes.md section 6: /AllLevelItems/playerControlledCar at the start, with the parts
        // PlayerSpawn swaps for those of the chosen car. It drives itself (control stays false).
        public static GameObject PlayerCar()
        {
            GameObject car = Obj("playerControlledCar", Obj("AllLevelItems").transform, "Player");
            car.AddComponent<Rigidbody>();
            Capsule(car);
            WheelCollider[] wheels = CarParts(car.transform, Obj("Car", car.transform).transform, "level_car");
            PlayerCar_FourWheelDrive drive = car.AddComponent<PlayerCar_FourWheelDrive>();
            drive.FrontLeftWheel = wheels[0];
            drive.FrontRightWheel = wheels[1];
            drive.BackLeftWheel = wheels[2];
            drive.BackRightWheel = wheels[3];
            drive.GearRatio = Gears();
            drive.idleSound = Clips("idle_prompt", 2);
            drive.speedBoostSound = Clip("speed_boost");
            car.AddComponent<ThirdPersonStatus>();
            PlayerSpawn spawn = car.AddComponent<PlayerSpawn>();
            spawn.cars = new GameObject[8];
            for (int i = 0; i < 8; i++) spawn.cars[i] = CarPrefab(i + 1);
            return car;
        }

        // scenes.md section 6: tag MainCamera, Camera + GUILayer, the follow script (its distance
        // and height keep their defaults, 3 and 0.4) and the fade.
        public static void RaceCamera(Transform target)
        {
            Camera camera = MainCamera();
            camera.transform.position = target.position + new Vector3(0, 0.4f, -3);
            camera.gameObject.AddComponent<CustomSmoothFollow>().target = target;
            camera.gameObject.AddComponent<FadeOut>().fadeTexture = Tex("fade_black");
        }

        // The six players SoundPlayers finds by name (SoundPlayers.cs:22-27).
        public static void SoundPlayerObjects()
        {
            GameObject root = Obj("SoundPlayers");
            Player("musicPlayer", root, Clip("race_music", 120), true);
            Player("speachPlayer", root, null, false);
            Player("timerPlayer", root, Clip("timer", 31), false);
            Player("carSounds", root, Clip("engine", 1), true);
            Player("effectSounds", root, null, false);
            Player("POPlayer", root, null, false);
            root.AddComponent<SoundPlayers>();
        }

        // scenes.md section 9. The tutorial's guiSkin has no Cloud or passengerHighlight.
        public static GUISkin HudSkin(bool tutorial)
        {
            List<GUIStyle> styles = new List<GUIStyle>();
            if (!tutorial)
            {
                styles.Add(Style("Cloud", "cloud"));
                GUIStyle highlight = Style("passengerHighlight", "passenger_highlight");
                highlight.hover.background = Tex("passenger_highlight_glow", 571, 134);
                styles.Add(highlight);
            }
            GUIStyle tile = Style("Button", "tile");
            tile.onFocused.background = Tex("tile_empty", 100, 100);
            tile.normal.textColor = Color.white;
            styles.Add(tile);
            styles.Add(Style("ButtonAnswer", null));
            GUIStyle skip = Style("skipOverButton", "skip");
            skip.onNormal.background = Tex("skip_off", 117, 34);
            styles.Add(skip);
            GUIStyle back = Style("backButton", "back");
            back.onNormal.background = Tex("back_off", 117, 34);
            styles.Add(back);
            styles.Add(Style("pointsText", null));
            styles.Add(Style("timeText", null));
            styles.Add(Style("bigText", null));
            GUIStyle drive = Style("driveThrough", null);
            drive.normal.textColor = new Color(1, 0.95f, 0, 0);
            styles.Add(drive);
            styles.Add(Style("boostButton", "boost"));
            styles.Add(Style("musicToggle", "music"));
            foreach (string name in new[] { "phonicButton", "quitButton", "windowButton", "screenButton", "pauseButton", "pauseButtonLocked", "quitMessage", "quitYesButton", "quitNoButton" })
                styles.Add(Style(name, name));
            styles.Add(Style("trackNumber", null));
            GUISkin skin = new GUISkin();
            skin.name = tutorial ? "tutorial_hud" : "race_hud";
            skin.customStyles = styles.ToArray();
            return skin;
        }

        // "source" strikes toward a child of "tier1" on every good word (lightning.cs:86-90).
        public static void Lightning()
        {
            GameObject source = Obj("source");
            source.transform.position = new Vector3(0, 6, 20);
            source.AddComponent<ParticleEmitter>();
            source.AddComponent<lightning>();
            GameObject tier = Obj("tier1");
            for (int i = 0; i < 3; i++) Obj("bolt" + (i + 1), tier.transform).transform.position = new Vector3(i - 1, 0, 20);
        }

        // Ground the wheels stand on and the word balls settle on (tag "track"), with a solid wall
        // (tag "Wall") along each edge that keeps the car on it.
        public static void Ground(Vector3 center, Vector3 size)
        {
            GameObject ground = Obj("ground", null, "track");
            ground.transform.position = center;
            ground.AddComponent<BoxCollider>().size = size;
            for (int side = -1; side <= 1; side += 2)
            {
                GameObject wall = Obj("wall", null, "Wall");
                wall.transform.position = center + new Vector3(side * (size.x + 1) / 2, (size.y + 3) / 2, 0);
                wall.AddComponent<BoxCollider>().size = new Vector3(1, 3, size.z);
            }
        }

        // Boost after 3 words, words up to 5 letters and 2 red herrings: the controller's defaults.
        public static void ParentController()
        {
            ParentInteractionController parent = Obj("ParentInteraction").AddComponent<ParentInteractionController>();
            parent.buttonClick = Clip("tile_click");
            parent.goodSound = Clip("unscramble_good");
            parent.badSound = Clip("unscramble_bad");
            parent.backSound = Clip("tile_back");
            parent.skipSound = Clip("tile_skip");
            parent.speedBoostAudio = Clip("boost_ready");
            // A word collected while the passenger works on one waits, so Skip has one to go to.
            parent.queueUpWords = true;
        }

        // On its own object: PhonicsTracker keeps its object across loads for the score scene.
        // Its phonics files feed nothing the game uses, so it gets none.
        public static void Tracker()
        {
            Obj("PhonicsTracker").AddComponent<PhonicsTracker>().phonicsTextFiles = new TextAsset[0];
        }

        // ---- race parts ----

        private static void Hud()
        {
            GameObject go = Obj("HUD");
            go.AddComponent<GUIText>().text = "";
            GameHUD hud = go.AddComponent<GameHUD>();
            hud.guiSkin = HudSkin(false);
            hud.speedGaugeImages = Texs("speed_gauge", 6);
            hud.steeringWheelImages = Texs("steering_wheel", 6);
            hud.rearViewMirrorImage = Tex("rear_view_mirror", 400, 100);
            hud.rearViewMirrorImageOffset = new Vector2(600, 1060);
            hud.boostGaugeImages = Texs("boost_gauge", 3);
            hud.boostButtonInactiveImage = Tex("boost_inactive", 237, 232);
            hud.speedBoostImages = Texs("speed_lines", 2);
            hud.boostGlowImage = Tex("boost_glow", 237, 232);
            hud.scorePointPopUpImage = Tex("points_100");
            hud.unscramblePointPopUpImage = Tex("points_50");
            hud.speedBoostPointPopUpImage = Tex("points_250");
            // In GameHUD's 1600x1200 layout: music and phonic buttons under the quit/screen/pause
            // column, clear of skip and back; the passenger glow around the letter tiles; the point
            // pop-ups rising over the driver's view, the tiles and the boost button.
            hud.musicToggleOffset = new Vector2(1429, 966);
            hud.phonicButtonOffset = 130;
            hud.highlightOffset = new Vector2(972, 1017);
            hud.scorePointPopUpImageOffset = new Vector2(400, 700);
            hud.unscramblePointPopUpImageOffset = new Vector2(1150, 950);
            hud.speedBoostPointPopUpImageOffset = new Vector2(760, 900);
            hud.boostFullNoise = Clip("boost_full");
            hud.inactivePassengerNoise = Clip("passenger_wake");
            hud.quitPO = Clip("po_quit");
            hud.quitYesPO = Clip("po_yes");
            hud.quitNoPO = Clip("po_no");
            hud.pausePO = Clip("po_pause");
            hud.playPO = Clip("po_play");
            hud.windowPO = Clip("po_window");
            hud.fullPO = Clip("po_full");
        }

        private static void Starter()
        {
            StartRace start = Obj("StartRace").AddComponent<StartRace>();
            start.raceStartOverlays = Texs("countdown", 4);
            start.greet = Clips("greet", 2);
            start.startUpSound = Clip("start_up");
            start.welcome = Clips("intro_welcome", 2);
            start.bucketIntro = Clips("intro_bucket", 2);
            start.bucketChoice = Clips("intro_championship", 6);
            start.driverInstruction = Clip("intro_driver");
            start.introEnd = Clip("intro_end");
        }

        // Eight spawn markers 3 above the road on the car's line; the balls drop onto the ground.
        // The spawner's 15 words a lap are capped to the 8 markers.
        private static void Words(Transform car)
        {
            WordSpawner spawner = Obj("WordSpawner").AddComponent<WordSpawner>();
            spawner.batteryParent = Obj("Words");
            spawner.batteryWord = WordBallPrefab();
            spawner.batteryLocationParent = Obj("WordLocations", car);
            for (int i = 0; i < 8; i++)
                Obj("marker" + (i + 1), spawner.batteryLocationParent.transform).transform.localPosition = new Vector3(0, 3, 20 + 10 * i);
        }

        // A trigger across the road, from wall to wall.
        private static void Lap(string name, LapType type, float z)
        {
            GameObject lap = Obj(name);
            lap.transform.position = new Vector3(0, 1, z);
            BoxCollider box = lap.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(RoadWidth, 3, 2);
            lap.AddComponent<LapCounter>().lapType = type;
        }

        private static void AiCar(Vector3 position)
        {
            GameObject waypoints = Obj("AIWaypoints");
            for (int i = 1; i <= 5; i++) Obj("waypoint", waypoints.transform).transform.position = new Vector3(position.x, 0, 400 * i);
            // t names the waypoints by their order, as the editor helper did.
            waypoints.AddComponent<t>();
            GameObject car = Obj("AICar", null, "AICar");
            car.transform.position = position;
            car.AddComponent<Rigidbody>();
            car.AddComponent<BoxCollider>().center = new Vector3(0, 0.6f, 0);
            WheelCollider[] wheels = CarParts(car.transform, car.transform, null);
            AICar_Script ai = car.AddComponent<AICar_Script>();
            ai.FrontLeftWheel = wheels[0];
            ai.FrontRightWheel = wheels[1];
            ai.BackLeftWheel = wheels[2];
            ai.BackRightWheel = wheels[3];
            ai.GearRatio = Gears();
            ai.waypointContainer = waypoints;
            ai.isRacing = true;
            ai.collisionSound = Clip("crash");
        }

        // Job 24: a booster pad on the car's line before the first lapEnd, billboards turned to the
        // camera, a TV camera following the car, the art root whose materials get reassigned and
        // Test, the debug boost on the host's virtual button Fire1.
        private static void Extras(GameObject car)
        {
            GameObject booster = Obj("Booster");
            booster.transform.position = new Vector3(0, 0.5f, 115);
            BoxCollider pad = booster.AddComponent<BoxCollider>();
            pad.isTrigger = true;
            pad.size = new Vector3(4, 1, 1);
            booster.AddComponent<Booster>();
            GameObject scenery = Obj("Scenery");
            GameObject sign = MeshObj("sign", scenery.transform, new Vector3(4, 2, 0.1f));
            sign.transform.position = new Vector3(-8, 2, 60);
            Material paint = new Material();
            paint.name = "sign";
            paint.mainTexture = Tex("sign");
            sign.renderer.sharedMaterial = paint;
            sign.AddComponent<FaceCam>();
            GameObject crowd = Obj("crowd", scenery.transform);
            crowd.transform.position = new Vector3(12, 0, 100);
            for (int i = 0; i < 3; i++) MeshObj("fan" + (i + 1), crowd.transform, Vector3.one).transform.position = new Vector3(12, 1, 95 + 5 * i);
            crowd.AddComponent<FaceCamChildren>();
            scenery.AddComponent<ReassignMats>();
            GameObject tv = Obj("TVCamera", scenery.transform);
            tv.transform.position = new Vector3(-10, 8, 50);
            tv.AddComponent<SmoothLookAt>().target = car.transform;
            Obj("Debug").AddComponent<Test>();
        }

        // ---- pieces ----

        private static GameObject CarPrefab(int number)
        {
            return EngineHost.Asset(() =>
            {
                GameObject car = Obj("car" + number);
                car.transform.position = new Vector3(1000, 0, 0);
                Capsule(car);
                CarParts(car.transform, car.transform, "car" + number);
                Animation anim = car.AddComponent<Animation>();
                anim.clip = new AnimationClip("idle", 1);
                foreach (string state in new[] { "idle", "left", "right", "straight" }) anim.AddClip(new AnimationClip(state, 1), state);
                return car;
            });
        }

        // wheels/*, wheelColliders/*_Col and, for a player car or car prefab (look: its meshes' name),
        // colliders/collider1..3, body and cameraLookAt, as PlayerSpawn finds them. Returns the wheel
        // colliders front left, front right, back left, back right.
        private static WheelCollider[] CarParts(Transform root, Transform parts, string look)
        {
            string[] wheelNames = { "front_left", "front_right", "back_left", "back_right" };
            string[] colliderNames = { "Front_Wheel_Left_Col", "Front_Wheel_Right_Col", "Back_Wheel_Left_Col", "Back_Wheel_Right_Col" };
            Vector3[] spots = { new Vector3(-0.6f, 0.3f, 0.8f), new Vector3(0.6f, 0.3f, 0.8f), new Vector3(-0.6f, 0.3f, -0.8f), new Vector3(0.6f, 0.3f, -0.8f) };
            Transform wheels = Obj("wheels", parts).transform;
            Transform colliders = Obj("wheelColliders", parts).transform;
            WheelCollider[] result = new WheelCollider[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject wheel = MeshObj("car_g_wheel_" + wheelNames[i], wheels, new Vector3(0.2f, 0.6f, 0.6f), (look ?? "ai_car") + "_wheel");
                wheel.transform.localPosition = spots[i];
                wheel.AddComponent<WheelAlignment_Script>();
                GameObject col = Obj(colliderNames[i], colliders);
                col.transform.localPosition = spots[i];
                result[i] = col.AddComponent<WheelCollider>();
                result[i].radius = 0.3f;
            }
            if (look != null)
            {
                // Markers of the car's shape only: the capsule on the root is the car's one collider.
                Transform shape = Obj("colliders", parts).transform;
                for (int i = 1; i <= 3; i++) Obj("collider" + i, shape, "playerCollider").transform.localPosition = new Vector3(0, 0.6f, 0.8f * (i - 2));
                MeshObj("body", parts, new Vector3(1.2f, 0.6f, 2.4f), look + "_body").transform.localPosition = new Vector3(0, 0.6f, 0);
                // Its scale is read as the camera's follow distance and height (PlayerSpawn.cs:103).
                Transform lookAt = Obj("cameraLookAt", root).transform;
                lookAt.localPosition = new Vector3(0, 0.8f, 0);
                lookAt.localScale = new Vector3(3, 0.4f, 1);
            }
            return result;
        }

        private static void Capsule(GameObject car)
        {
            CapsuleCollider capsule = car.AddComponent<CapsuleCollider>();
            capsule.center = new Vector3(0, 0.6f, 0);
            capsule.radius = 0.5f;
            capsule.height = 1.2f;
        }

        private static float[] Gears() { return new float[] { 4.3f, 2.7f, 1.9f, 1.4f, 1.1f }; }

        // An object with a mesh of that size, a MeshFilter and the Renderer ballExplode hides.
        private static GameObject MeshObj(string name, Transform parent, Vector3 size, string mesh = null)
        {
            GameObject go = Obj(name, parent);
            Mesh shape = new Mesh();
            shape.name = mesh ?? name;
            shape.bounds = new Bounds(Vector3.zero, size);
            go.AddComponent<MeshFilter>().mesh = shape;
            go.AddComponent<Renderer>();
            return go;
        }

        private static void Player(string name, GameObject parent, AudioClip clip, bool loop)
        {
            AudioSource source = Obj(name, parent.transform).AddComponent<AudioSource>();
            source.clip = clip;
            source.loop = loop;
        }

        private static GUIStyle Style(string name, string background)
        {
            GUIStyle style = new GUIStyle();
            style.name = name;
            if (background != null) style.normal.background = Tex(background);
            return style;
        }
    }
}
