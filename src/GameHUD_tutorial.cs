/*
 * Draws the heads-up display for the tutorial race and walks the player through narrated
 * instruction slides. OnGUI fits a 1600x1200 virtual canvas into the screen with black bars where
 * needed. It shrinks the 3D camera to the top 85% of that area and draws the driving widgets: the
 * letter buttons for the scrambled word held by ParentInteractionController, the boost gauge and
 * the steering wheel. It then switches to a full-canvas matrix for the tutorial overlay, the
 * prompt slide and the quit, pause and fullscreen buttons. The slide state is the pair
 * instructionPrompt (which group) and instructionSlideNumber (index inside that group).
 * ContinueButton, BackButton, the auto-advance checks and EndTutorial move it, and every move
 * plays the matching clip on the shared SoundPlayers.speachPlayer. Awake must run before OnGUI
 * because it builds the prompt tables and finds the controllers, and Time.timeScale is global
 * state that the quit, pause and reminder paths all change.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class GameHUD_tutorial : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Gates the tutorial continue button and its hover flash in FlashContinue. It is cleared while
	/// the quit dialog is open and set again when the dialog closes or the boost button is pressed.
	/// </summary>
	public bool enableTutGUI;

	/// <summary>
	/// Shared by the boost-button glow, the inactivity reminder and FlashContinue, so all three
	/// advance and reset the same counter within one frame.
	/// </summary>
	public float glowTimer;

	/// <summary>
	/// Advanced by 0.02 on each IsFlashing call rather than by elapsed time, and wrapped back to 0
	/// once it passes 2.
	/// </summary>
	public float glowFocusTimer;

	public UnityEngine.GUISkin guiSkin;

	public UnityEngine.GUISkin tutorialSkin;

	public UnityEngine.Texture2D boostGlowImage;

	private UnityEngine.GUIStyle boostButtonStyle;

	/// <summary>
	/// Height of the virtual canvas. Its width is this value times cameraAspect (1200 * 4/3 =
	/// 1600), and the bottom-aligned draw helpers measure y offsets up from it.
	/// </summary>
	public float nativeVerticalResolution;

	/// <summary>
	/// Aspect of the virtual canvas. Screens wider than this get side bars and narrower ones get
	/// top and bottom bars in OnGUI.
	/// </summary>
	private float cameraAspect;

	public float phonicButtonOffset;

	public UnityEngine.Texture2D speedGaugeImage;

	public UnityEngine.Vector2 speedGaugeImageOffset;

	public UnityEngine.Texture2D rearViewMirrorImage;

	public UnityEngine.Vector2 rearViewMirrorImageOffset;

	public UnityEngine.Vector2 parentAnswerOffset;

	public int parentButtonSize;

	public int parentButtonSpacing;

	public int parentButtonUnscrambleOffset;

	public UnityEngine.Vector2 parentButtonOffset;

	public int skipButtonWidth;

	public int skipButtonHeight;

	public UnityEngine.Vector2 skipOverButtonOffset;

	public UnityEngine.Vector2 musicToggleOffset;

	public UnityEngine.Vector2 backButtonOffset;

	private bool quiting;

	public UnityEngine.Texture2D[] speedBoostImages;

	public UnityEngine.Vector2 speedBoostImageOffset;

	public UnityEngine.Vector2 driveThroughOffset;

	private string driveThrough;

	public UnityEngine.Vector2 placeCountOffset;

	public UnityEngine.Vector2 guiTextOffset;

	public UnityEngine.Vector2 guiLapTextOffset;

	public UnityEngine.Vector2 speedBoostReadyImageOffset;

	public UnityEngine.Texture2D wrongWayImage;

	public UnityEngine.Vector2 wrongWayImageOffset;

	public UnityEngine.Texture2D[] boostGaugeImages;

	public UnityEngine.Texture2D boostButtonInactiveImage;

	public UnityEngine.Vector2 boostButtonSize;

	public UnityEngine.Vector2 boostButtonOffset;

	public UnityEngine.Vector2 boostInactiveButtonOffset;

	public UnityEngine.Vector2 boostGaugeOffset;

	public UnityEngine.Texture2D steeringWheelImage;

	public UnityEngine.Vector2 steeringWheelImageOffset;

	public UnityEngine.Texture2D scorePointPopUpImage;

	public UnityEngine.Texture2D unscramblePointPopUpImage;

	public UnityEngine.Texture2D speedBoostPointPopUpImage;

	public UnityEngine.Vector2 scorePointPopUpImageOffset;

	public UnityEngine.Vector2 unscramblePointPopUpImageOffset;

	public UnityEngine.Vector2 speedBoostPointPopUpImageOffset;

	/// <summary>
	/// The controllers below are located once in Awake with FindObjectOfType, so each must already
	/// exist in the scene when this component wakes.
	/// </summary>
	private ThirdPersonStatus playerInfo;

	private PlayerCar_FourWheelDrive playerController;

	private ParentInteractionController parentController;

	private LevelStatus levelStateMachine;

	private PhonicsTracker phonicsTracker;

	private StartRace_tutorial startRace;

	private SoundPlayers soundPlayers;

	private bool mouseActive;

	/// <summary>
	/// Cached from the parent controller in Awake.
	/// </summary>
	private int boostAvailableLevel;

	private bool isEnded;

	private int endingScore;

	private bool parentReminder;

	private UnityEngine.GUIStyle backgroundStyle;

	private UnityEngine.Texture2D raceStartImage;

	private bool musicIsOff;

	private bool enableGUI;

	public UnityEngine.Vector2 highlightOffset;

	/// <summary>
	/// Slide i of a prompt group uses element i of the matching texture, audio and text arrays, so
	/// the three arrays of one group must line up by index.
	/// </summary>
	public UnityEngine.Texture2D[] startprompt;

	public UnityEngine.Texture2D[] prompt1;

	public UnityEngine.Texture2D[] prompt2;

	public UnityEngine.Texture2D[] prompt3;

	public UnityEngine.Texture2D[] prompt4;

	public UnityEngine.AudioClip[] startprompt_audio;

	public UnityEngine.AudioClip[] prompt1_audio;

	public UnityEngine.AudioClip[] prompt2_audio;

	public UnityEngine.AudioClip[] prompt3_audio;

	public UnityEngine.AudioClip[] prompt4_audio;

	/// <summary>
	/// Round-robin clips that PlayAudio uses for prompt 1, slide 0 when not paused, with
	/// missAudioIndex as the cursor.
	/// </summary>
	public UnityEngine.AudioClip[] missAudio;

	public int missAudioIndex;

	public string[] startprompt_text;

	public string[] prompt1_text;

	public string[] prompt2_text;

	public string[] prompt3_text;

	public string[] prompt4_text;

	/// <summary>
	/// Holds the five texture groups at indices 0 to 4, and is read through dynamic runtime
	/// lookups. Prompts_audio and Prompts_text below follow the same index layout.
	/// </summary>
	private UnityScript.Lang.Array Prompts;

	private UnityScript.Lang.Array Prompts_audio;

	private UnityScript.Lang.Array Prompts_text;

	/// <summary>
	/// Index of the current slide inside the current prompt group. It is 1 at start, and the back
	/// button is only offered above 1.
	/// </summary>
	public int instructionSlideNumber;

	public int instructionPrompt;

	/// <summary>
	/// LoadNextLevel marks the tutorial complete only when instructionPrompt has reached at least
	/// this value (3 by default).
	/// </summary>
	public int instructionPromptMinForTutorialCompletion;

	private Pauser2 pauser;

	/// <summary>
	/// When true, the continue and back buttons are drawn and the slide auto-advance checks in
	/// OnGUI run.
	/// </summary>
	public bool paused;

	/// <summary>
	/// oldTime and oldEnabled hold the time scale and GUI-enabled state from the moment the quit
	/// dialog opened, so that "No" can restore them.
	/// </summary>
	private float oldTime;

	private bool oldEnabled;

	public bool ending;

	/// <summary>
	/// Smoothed steering angle that eases the drawn wheel toward the front-left wheel's steer
	/// angle.
	/// </summary>
	private float rotateAngle;

	/// <summary>
	/// AudioSource on this same GameObject that plays the spoken hover prompts for the continue,
	/// back and skip buttons.
	/// </summary>
	private UnityEngine.AudioSource poSoundPlayer;

	/// <summary>
	/// True while the pointer is off all three tutorial buttons, and false once a hover prompt has
	/// started.
	/// </summary>
	public bool skipReset;

	public UnityEngine.AudioClip continue_po;

	public UnityEngine.AudioClip skip_po;

	public UnityEngine.AudioClip back_po;

	/// <summary>
	/// True while the pause button holds the game. The locked pause button then replaces the normal
	/// one and resumes play when clicked.
	/// </summary>
	private bool pausedByButton;

	/// <summary>
	/// These rectangles are in 1600x1200 canvas units. continueRect, backRect and skipRect are
	/// hit-tested in POCheck against the mouse position mapped into that same space.
	/// </summary>
	private UnityEngine.Rect quitRect;

	private UnityEngine.Rect screenRect;

	private UnityEngine.Rect pauseRect;

	private UnityEngine.Rect continueRect;

	private UnityEngine.Rect backRect;

	private UnityEngine.Rect skipRect;

	private UnityEngine.Matrix4x4 fullScreenMatrix;

	private UnityEngine.Matrix4x4 actionScreenMatrix;

	/// <summary>
	/// Opacity of the "Tutorial" title, counted down to 0 by SetAlpha. The title is drawn only
	/// while it is above 0.
	/// </summary>
	private float trackNumberAlpha;

	/// <summary>
	/// Sets defaults for the fields. Unity overwrites the serialized public ones with their saved
	/// inspector values after construction.
	/// </summary>
	public GameHUD_tutorial()
	{
		this.nativeVerticalResolution = 1200f;
		this.speedGaugeImageOffset = new UnityEngine.Vector2(0f, 0f);
		this.rearViewMirrorImageOffset = new UnityEngine.Vector2(0f, 0f);
		this.parentAnswerOffset = new UnityEngine.Vector2(0f, 0f);
		this.parentButtonSize = 100;
		this.parentButtonSpacing = -6;
		this.parentButtonUnscrambleOffset = 197;
		this.parentButtonOffset = new UnityEngine.Vector2(972f, 66f);
		this.skipButtonWidth = 117;
		this.skipButtonHeight = 34;
		this.skipOverButtonOffset = new UnityEngine.Vector2(1168f, 20f);
		this.musicToggleOffset = new UnityEngine.Vector2(1168f, 20f);
		this.backButtonOffset = new UnityEngine.Vector2(1018f, 20f);
		this.speedBoostImageOffset = new UnityEngine.Vector2(0f, -100f);
		this.driveThroughOffset = new UnityEngine.Vector2(0f, 0f);
		this.driveThrough = string.Empty;
		this.placeCountOffset = new UnityEngine.Vector2(750f, 362f);
		this.guiTextOffset = new UnityEngine.Vector2(0f, 0f);
		this.guiLapTextOffset = new UnityEngine.Vector2(532f, 248f);
		this.speedBoostReadyImageOffset = new UnityEngine.Vector2(400f, 240f);
		this.wrongWayImageOffset = new UnityEngine.Vector2(800f, 800f);
		this.boostButtonSize = new UnityEngine.Vector2(237f, 232f);
		this.boostButtonOffset = new UnityEngine.Vector2(700f, 250f);
		this.boostInactiveButtonOffset = new UnityEngine.Vector2(632f, 180f);
		this.boostGaugeOffset = new UnityEngine.Vector2(700f, 16f);
		this.steeringWheelImageOffset = new UnityEngine.Vector2(0f, 0f);
		this.scorePointPopUpImageOffset = new UnityEngine.Vector2(0f, 0f);
		this.unscramblePointPopUpImageOffset = new UnityEngine.Vector2(0f, 0f);
		this.speedBoostPointPopUpImageOffset = new UnityEngine.Vector2(0f, 0f);
		this.mouseActive = false;
		this.isEnded = false;
		this.parentReminder = false;
		this.backgroundStyle = new UnityEngine.GUIStyle();
		this.musicIsOff = false;
		this.enableGUI = true;
		this.enableTutGUI = true;
		this.glowTimer = 0f;
		this.glowFocusTimer = 0f;
		// A 4:3 canvas, which together with the 1200 height gives the 1600-unit width used by the
		// hard-coded rectangles.
		this.cameraAspect = 4f / 3f;
		this.phonicButtonOffset = 0;
		this.quiting = false;
		this.highlightOffset = new UnityEngine.Vector2(0f, 0f);
		this.missAudioIndex = 0;
		this.instructionSlideNumber = 1;
		this.instructionPromptMinForTutorialCompletion = 3;
		this.paused = false;
		this.ending = false;
		this.rotateAngle = 0f;
		this.skipReset = true;
		this.pausedByButton = false;
		this.quitRect = new UnityEngine.Rect(1308f, 2f, 169f, 59f);
		this.screenRect = new UnityEngine.Rect(1308f, 63f, 169f, 59f);
		this.pauseRect = new UnityEngine.Rect(1308f, 124f, 169f, 59f);
		// Continue, back and skip sit along the bottom of the full 1600x1200 canvas, below the 85%
		// driving area.
		this.continueRect = new UnityEngine.Rect(1400f, 1022.8f, 202.8f, 67.2f);
		this.backRect = new UnityEngine.Rect(0f, 1022.8f, 202.8f, 67.2f);
		this.skipRect = new UnityEngine.Rect(1400f, 1127.2f, 201.5f, 72.8f);
		this.trackNumberAlpha = 1f;
	}

	/// <summary>
	/// Builds the per-group lookup tables and links to the scene controllers. This happens here
	/// rather than in the constructor because serialized arrays are only assigned after
	/// construction.
	/// </summary>
	public virtual void Awake()
	{
		this.Prompts = new UnityScript.Lang.Array();
		this.Prompts[0] = this.startprompt;
		this.Prompts[1] = this.prompt1;
		this.Prompts[2] = this.prompt2;
		this.Prompts[3] = this.prompt3;
		this.Prompts[4] = this.prompt4;
		this.Prompts_audio = new UnityScript.Lang.Array();
		this.Prompts_audio[0] = this.startprompt_audio;
		this.Prompts_audio[1] = this.prompt1_audio;
		this.Prompts_audio[2] = this.prompt2_audio;
		this.Prompts_audio[3] = this.prompt3_audio;
		this.Prompts_audio[4] = this.prompt4_audio;
		this.Prompts_text = new UnityScript.Lang.Array();
		this.Prompts_text[0] = this.startprompt_text;
		this.Prompts_text[1] = this.prompt1_text;
		this.Prompts_text[2] = this.prompt2_text;
		this.Prompts_text[3] = this.prompt3_text;
		this.Prompts_text[4] = this.prompt4_text;
		this.playerInfo = (ThirdPersonStatus)UnityEngine.Object.FindObjectOfType(typeof(ThirdPersonStatus));
		this.playerController = (PlayerCar_FourWheelDrive)UnityEngine.Object.FindObjectOfType(typeof(PlayerCar_FourWheelDrive));
		this.parentController = (ParentInteractionController)UnityEngine.Object.FindObjectOfType(typeof(ParentInteractionController));
		this.levelStateMachine = (LevelStatus)UnityEngine.Object.FindObjectOfType(typeof(LevelStatus));
		this.phonicsTracker = (PhonicsTracker)UnityEngine.Object.FindObjectOfType(typeof(PhonicsTracker));
		this.startRace = (StartRace_tutorial)UnityEngine.Object.FindObjectOfType(typeof(StartRace_tutorial));
		this.soundPlayers = (SoundPlayers)UnityEngine.Object.FindObjectOfType(typeof(SoundPlayers));
		this.boostAvailableLevel = this.parentController.BoostAvailableLevel();
		// Finds the pauser by the GameObject name "TutorialTool".
		this.pauser = (Pauser2)UnityEngine.GameObject.Find("TutorialTool").GetComponent(typeof(Pauser2));
		this.mouseActive = false;
		if (!this.playerInfo)
		{
			UnityEngine.Debug.Log("No link to player's state manager.");
		}
		// Copies the skin's boostButton style so the glow can swap this copy's background without
		// touching the shared skin.
		this.boostButtonStyle = new UnityEngine.GUIStyle(this.guiSkin.GetStyle("boostButton"));
		this.poSoundPlayer = (UnityEngine.AudioSource)this.GetComponent(typeof(UnityEngine.AudioSource));
	}

	public virtual void Start()
	{
		// Starts the fade of the "Tutorial" title drawn by DisplayTrackNumber.
		this.StartCoroutine(this.SetAlpha());
	}

	/// <summary>
	/// Lays out and draws the whole HUD for each GUI event. Button clicks here move the tutorial
	/// state, pause or quit, and change Time.timeScale.
	/// </summary>
	public virtual void OnGUI()
	{
		// Read before GUI.matrix changes, so this is the raw screen position that is mapped into
		// canvas units further down.
		UnityEngine.Vector2 mousePos = UnityEngine.Event.current.mousePosition;
		// PlayAudio stops and restarts the speech player, so this clip is started again on every
		// OnGUI call while the mark stays ResetWord.
		if (this.parentController.mark == ParentInteractionController.MarkType.ResetWord)
		{
			this.PlayAudio(2, 0);
		}
		// Letterboxing. For a 1920x1080 screen the ratio is 1.78, above 4/3, so scale_ratio is
		// 1080/1200 = 0.9, the content is 1200*4/3*0.9 = 1440 wide and gap_x = (1920-1440)/2 =
		// 240. For a 1024x1024 screen the scale is 1024/1600 = 0.64 and gap_y = (1024-768)/2 =
		// 128.
		float ratio = UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.width) / UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.height);
		float scale_ratio = UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.height) / this.nativeVerticalResolution;
		float gap_x = 0f;
		float gap_y = 0f;
		if (ratio > this.cameraAspect)
		{
			scale_ratio = UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.height) / this.nativeVerticalResolution;
			gap_x = (UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.width) - this.nativeVerticalResolution * this.cameraAspect * scale_ratio) / 2f;
			gap_y = 0f;
		}
		else if (ratio < this.cameraAspect)
		{
			scale_ratio = UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.width) / (this.nativeVerticalResolution * this.cameraAspect);
			gap_x = 0f;
			gap_y = (UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.height) - this.nativeVerticalResolution * scale_ratio) / 2f;
		}
		// Maps the mouse into 1600x1200 canvas units. With the 1920x1080 example, screen x 240
		// becomes 0 and screen x 1680 becomes 1600.
		mousePos.x = (mousePos.x - gap_x) * 1600f / (UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.width) - 2f * gap_x);
		mousePos.y = (mousePos.y - gap_y) * 1200f / (UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.height) - 2f * gap_y);
		// Camera rects start at the bottom-left. The 3D view keeps 85% of the letterboxed area,
		// centered horizontally and touching the top, which leaves a 15% strip at the bottom. For
		// 1920x1080 this gives x=348, y=162, w=1224, h=918.
		UnityEngine.Camera.main.pixelRect = new UnityEngine.Rect(gap_x + this.nativeVerticalResolution * this.cameraAspect * scale_ratio * 0.15f / 2, gap_y + this.nativeVerticalResolution * scale_ratio * 0.15f, (UnityEngine.Screen.width - gap_x * 2f) * 0.85f, (UnityEngine.Screen.height - gap_y * 2f) * 0.85f);
		UnityEngine.GUI.skin = this.guiSkin;
		// During a boost, this flags the tutorial ending and shows an overlay frame chosen from
		// the remaining boost time.
		if (this.playerController.IsBoosted())
		{
			this.ending = true;
			float sec = this.playerController.BoostTimeRemaining();
			// The frame changes every 0.1 s. For example, 1.55 s left with 4 images gives 15.5 % 4
			// = 3.5, which truncates to frame 3.
			int index = (int)(sec * 10 % UnityScript.Lang.Extensions.get_length((System.Array)this.speedBoostImages));
			UnityEngine.GUIStyleState normal = this.backgroundStyle.normal;
			normal.background = this.speedBoostImages[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex((System.Array)this.speedBoostImages, index)];
			UnityEngine.Rect newPos = new UnityEngine.Rect(UnityEngine.Camera.main.pixelRect);
			newPos.y = 0f;
			UnityEngine.GUI.Label(newPos, string.Empty, this.backgroundStyle);
		}
		else if (this.ending)
		{
			this.ending = false;
			this.StartCoroutine(this.EndTutorial());
		}
		// HUD space is the 1600x1200 canvas scaled by 0.85 and shifted to the camera rect's left
		// edge and top. This keeps the driving widgets over the shrunken 3D view.
		UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(gap_x + this.nativeVerticalResolution * this.cameraAspect * scale_ratio * 0.15f / 2, gap_y, 0f), UnityEngine.Quaternion.identity, new UnityEngine.Vector3(scale_ratio * 0.85f, scale_ratio * 0.85f, 1f));
		UnityEngine.GUI.enabled = true;
		this.DrawImageBottomAligned(this.speedGaugeImageOffset, this.speedGaugeImage);
		this.DrawPtsTextBottomAligned(this.guiLapTextOffset, this.phonicsTracker.GetScoreIncremental().ToString());
		// Six letter slots. With the defaults each slot steps 100 + (-6) = 94 units, so slot i
		// sits at x = 972 + 94*i and y = 1200 - 100 - 66 = 1034.
		string currentWord = this.parentController.GetCurrentWordScrambled();
		int i = 0;
		int limit = 6;
		for (; i < limit; i++)
		{
			// Slots past the end of the word show only the skin's empty focused button background.
			if (!(i < UnityScript.Lang.Extensions.get_length(currentWord)))
			{
				UnityEngine.GUI.Label(new UnityEngine.Rect(this.parentButtonOffset.x + i * (this.parentButtonSize + this.parentButtonSpacing), this.nativeVerticalResolution - this.parentButtonSize - this.parentButtonOffset.y, (float)this.parentButtonSize, (float)this.parentButtonSize), UnityEngine.GUI.skin.GetStyle("Button").onFocused.background);
			}
			else if (this.parentController.IsCharEnabled(i))
			{
				UnityEngine.GUI.enabled = this.enableGUI;
				// A click passes the slot index to the controller, which records that letter in
				// the unscramble attempt.
				if (UnityEngine.GUI.Button(new UnityEngine.Rect(this.parentButtonOffset.x + i * (this.parentButtonSize + this.parentButtonSpacing), this.nativeVerticalResolution - this.parentButtonSize - this.parentButtonOffset.y, (float)this.parentButtonSize, (float)this.parentButtonSize), string.Empty))
				{
					this.parentController.AddToUnscrambleAttempt(i);
				}
				// The letter is drawn twice: a black copy shifted by (2,2) as a shadow, then the
				// skin's button colour on top.
				UnityEngine.GUIStyle textStyle = new UnityEngine.GUIStyle(this.guiSkin.GetStyle("ButtonAnswer"));
				textStyle.normal.textColor = UnityEngine.Color.black;
				textStyle.alignment = UnityEngine.TextAnchor.MiddleCenter;
				textStyle.contentOffset = new UnityEngine.Vector2(0f, 0f);
				textStyle.contentOffset = textStyle.contentOffset + new UnityEngine.Vector2(2f, 2f);
				UnityEngine.GUI.Label(new UnityEngine.Rect(this.parentButtonOffset.x + i * (this.parentButtonSize + this.parentButtonSpacing), this.nativeVerticalResolution - this.parentButtonSize - this.parentButtonOffset.y, (float)this.parentButtonSize, (float)this.parentButtonSize), currentWord[i].ToString().ToUpper(), textStyle);
				textStyle.contentOffset = new UnityEngine.Vector2(0f, 0f);
				textStyle.normal.textColor = this.guiSkin.GetStyle("Button").normal.textColor;
				UnityEngine.GUI.Label(new UnityEngine.Rect(this.parentButtonOffset.x + i * (this.parentButtonSize + this.parentButtonSpacing), this.nativeVerticalResolution - this.parentButtonSize - this.parentButtonOffset.y, (float)this.parentButtonSize, (float)this.parentButtonSize), currentWord[i].ToString().ToUpper(), textStyle);
			}
			else
			{
				// An unavailable letter is drawn in blue as a button that can't be clicked.
				// GUI.enabled is restored right after, so later slots are not affected.
				UnityEngine.GUI.enabled = false;
				UnityEngine.GUIStyle disabledStyle = new UnityEngine.GUIStyle(this.guiSkin.GetStyle("Button"));
				disabledStyle.normal.textColor = UnityEngine.Color.blue;
				UnityEngine.GUI.Button(new UnityEngine.Rect(this.parentButtonOffset.x + i * (this.parentButtonSize + this.parentButtonSpacing), this.nativeVerticalResolution - this.parentButtonSize - this.parentButtonOffset.y, (float)this.parentButtonSize, (float)this.parentButtonSize), currentWord[i].ToString().ToUpper(), disabledStyle);
				UnityEngine.GUI.enabled = this.enableGUI;
			}
		}
		UnityEngine.GUI.enabled = this.enableGUI;
		// The letters picked so far are shown in a row 197 units above the letter buttons, at y =
		// 1200 - 66 - 197 = 937 with the defaults.
		string currentUnscrambleAttempt = this.parentController.GetCurrentUnscrambleAttempt();
		i = 0;
		limit = UnityScript.Lang.Extensions.get_length(currentUnscrambleAttempt);
		for (; i < limit; i++)
		{
			UnityEngine.GUI.Label(new UnityEngine.Rect(this.parentButtonOffset.x + i * (this.parentButtonSize + this.parentButtonSpacing), this.nativeVerticalResolution - this.parentButtonOffset.y - this.parentButtonUnscrambleOffset, (float)this.parentButtonSize, (float)this.parentButtonSize), currentUnscrambleAttempt[i].ToString().ToUpper(), "buttonAnswer");
		}
		// GUI.enabled is false here, so the music toggle is drawn in its inactive look and does
		// not take clicks.
		UnityEngine.GUI.enabled = false;
		if (!this.startRace.IsRaceStarted())
		{
			this.DrawImageBottomAligned(new UnityEngine.Vector2(this.musicToggleOffset.x, this.musicToggleOffset.y), UnityEngine.GUI.skin.GetStyle("musicToggle").normal.background);
		}
		else
		{
			this.musicIsOff = UnityEngine.GUI.Toggle(new UnityEngine.Rect(this.musicToggleOffset.x, this.nativeVerticalResolution - this.skipButtonHeight - this.musicToggleOffset.y, (float)this.skipButtonWidth, (float)this.skipButtonHeight), this.musicIsOff, string.Empty, "musicToggle");
		}
		UnityEngine.GUI.enabled = this.enableGUI;
		// GUI.Button is checked first, so the button is always drawn. A click only plays the
		// phonic cue once the race has started.
		if (UnityEngine.GUI.Button(new UnityEngine.Rect(this.musicToggleOffset.x - this.phonicButtonOffset, this.nativeVerticalResolution - this.skipButtonHeight - this.musicToggleOffset.y, (float)this.skipButtonWidth, (float)this.skipButtonHeight), string.Empty, "phonicButton") && this.startRace.IsRaceStarted())
		{
			this.StartCoroutine(this.PlayPhonic());
		}
		// Skip and back become real buttons only when the controller allows them. Otherwise their
		// onNormal image is drawn in place.
		if (this.parentController.IsSkipEnabled())
		{
			if (UnityEngine.GUI.Button(new UnityEngine.Rect(this.skipOverButtonOffset.x, this.nativeVerticalResolution - this.skipButtonHeight - this.skipOverButtonOffset.y, (float)this.skipButtonWidth, (float)this.skipButtonHeight), string.Empty, "skipOverButton"))
			{
				this.parentController.RequestSkip();
			}
		}
		else
		{
			this.DrawImageBottomAligned(new UnityEngine.Vector2(this.skipOverButtonOffset.x, this.skipOverButtonOffset.y), UnityEngine.GUI.skin.GetStyle("skipOverButton").onNormal.background);
		}
		if (this.parentController.IsBackEnabled())
		{
			if (UnityEngine.GUI.Button(new UnityEngine.Rect(this.backButtonOffset.x, this.nativeVerticalResolution - this.skipButtonHeight - this.backButtonOffset.y, (float)this.skipButtonWidth, (float)this.skipButtonHeight), string.Empty, "backButton"))
			{
				this.parentController.RemoveLastUnscrambleAttempt();
			}
		}
		else
		{
			this.DrawImageBottomAligned(new UnityEngine.Vector2(this.backButtonOffset.x, this.backButtonOffset.y), UnityEngine.GUI.skin.GetStyle("backButton").onNormal.background);
		}
		UnityEngine.GUI.enabled = this.enableGUI;
		this.DrawLabelMiddleAligned(this.guiTextOffset, this.guiText.text);
		// Pads minutes and seconds to two digits, so 75 seconds would give minute 1 and second 15,
		// shown as "01:15".
		float phonicsTime = 0;
		int minute = (int)(phonicsTime / 60);
		int second = (int)(phonicsTime - minute * 60);
		string phonicsTimeText;
		if (minute < 10)
		{
			phonicsTimeText = null;
			phonicsTimeText = Boo.Lang.Runtime.RuntimeServices.op_Addition(phonicsTimeText, Boo.Lang.Runtime.RuntimeServices.op_Addition("0", minute));
		}
		else
		{
			phonicsTimeText = null;
			phonicsTimeText = Boo.Lang.Runtime.RuntimeServices.op_Addition(phonicsTimeText, minute);
		}
		phonicsTimeText = Boo.Lang.Runtime.RuntimeServices.op_Addition(phonicsTimeText, ":");
		if (second < 10)
		{
			phonicsTimeText = Boo.Lang.Runtime.RuntimeServices.op_Addition(phonicsTimeText, Boo.Lang.Runtime.RuntimeServices.op_Addition("0", second));
		}
		else
		{
			phonicsTimeText = Boo.Lang.Runtime.RuntimeServices.op_Addition(phonicsTimeText, second);
		}
		this.DrawTimeTextBottomAligned(this.placeCountOffset, phonicsTimeText);
		// The first time the time is not positive, the current score is recorded once as the
		// ending score.
		if (!(phonicsTime > 0f) && !this.isEnded)
		{
			this.isEnded = true;
			this.endingScore = this.phonicsTracker.GetScore();
		}
		// A negative location hides a score pop-up. Otherwise the image rises from its offset by
		// that many units.
		float wordCollectedImageLoc = this.levelStateMachine.GetWordCollectedImageLoc();
		float wordUnscrambledImageLoc = this.levelStateMachine.GetWordUnscrambledImageLoc();
		float speedBoostPointImageLoc = this.levelStateMachine.GetSpeedBoostPointImageLoc();
		if (!(wordCollectedImageLoc < 0))
		{
			this.DrawScoreImage(this.scorePointPopUpImageOffset.x, this.scorePointPopUpImageOffset.y - wordCollectedImageLoc, this.scorePointPopUpImage);
		}
		if (!(wordUnscrambledImageLoc < 0))
		{
			this.DrawScoreImage(this.unscramblePointPopUpImageOffset.x, this.unscramblePointPopUpImageOffset.y - wordUnscrambledImageLoc, this.unscramblePointPopUpImage);
		}
		if (!(speedBoostPointImageLoc < 0))
		{
			this.DrawScoreImage(this.speedBoostPointPopUpImageOffset.x, this.speedBoostPointPopUpImageOffset.y - speedBoostPointImageLoc, this.speedBoostPointPopUpImage);
		}
		int bLevel = this.parentController.CurrentBoostLevel();
		// When the meter has reached the available level, the full gauge and a live boost button
		// are shown.
		if (!(bLevel < this.parentController.BoostAvailableLevel()))
		{
			this.DrawImageBottomAligned(this.boostGaugeOffset, this.boostGaugeImages[2]);
			if (this.playerController.IsSpinning())
			{
				UnityEngine.GUI.enabled = false;
			}
			// Swaps the copied style between the glow image and the skin's normal image about once
			// a second of repaint time.
			if (this.glowTimer > 1)
			{
				if (this.boostButtonStyle.normal.background == this.boostGlowImage)
				{
					this.boostButtonStyle.normal.background = UnityEngine.GUI.skin.GetStyle("boostButton").normal.background;
				}
				else
				{
					this.boostButtonStyle.normal.background = this.boostGlowImage;
				}
				this.glowTimer = 0f;
			}
			else if (UnityEngine.Event.current.type == UnityEngine.EventType.Repaint)
			{
				this.glowTimer += UnityEngine.Time.deltaTime;
			}
			// The boost button stays disabled until the tutorial reaches slide 2, and also while
			// the car is spinning.
			if (this.instructionSlideNumber < 2)
			{
				UnityEngine.GUI.enabled = false;
			}
			// Pressing boost also moves the tutorial on by one slide, re-enables the tutorial GUI,
			// empties the meter and starts the car's speed boost.
			if (UnityEngine.GUI.Button(new UnityEngine.Rect(this.boostButtonOffset.x, this.nativeVerticalResolution - this.boostButtonOffset.y, this.boostButtonSize.x, this.boostButtonSize.y), string.Empty + bLevel, this.boostButtonStyle))
			{
				this.ContinueButton();
				this.enableTutGUI = true;
				this.parentController.ResetBoostMeter();
				this.playerController.SpeedBoost();
			}
			UnityEngine.GUI.enabled = this.enableGUI;
		}
		else
		{
			// Clamps the level to the last gauge image. With 3 images, a level of 5 shows image 2.
			if (!(bLevel < UnityScript.Lang.Extensions.get_length((System.Array)this.boostGaugeImages)))
			{
				bLevel = UnityScript.Lang.Extensions.get_length((System.Array)this.boostGaugeImages) - 1;
			}
			this.DrawImageBottomAligned(this.boostGaugeOffset, this.boostGaugeImages[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex((System.Array)this.boostGaugeImages, bLevel)]);
			// Moving the offset down by the image height lines the inactive image's top up with
			// the active button's top. With defaults, both tops land at 1200 - 250 = 950.
			this.DrawImageBottomAligned(new UnityEngine.Vector2(this.boostButtonOffset.x, this.boostButtonOffset.y - ((UnityEngine.Texture)this.boostButtonInactiveImage).height), this.boostButtonInactiveImage);
		}
		UnityEngine.GUI.enabled = true;
		this.DrawImageBottomAligned(this.rearViewMirrorImageOffset, this.rearViewMirrorImage);
		// Drive-through text gets a black shadow shifted by (2,2) that takes the skin colour's
		// alpha, so both layers fade together.
		UnityEngine.GUIStyle driveThroughStyle = new UnityEngine.GUIStyle(this.guiSkin.GetStyle("driveThrough"));
		driveThroughStyle.normal.textColor = UnityEngine.Color.black;
		driveThroughStyle.contentOffset = new UnityEngine.Vector2(2f, 2f);
		UnityEngine.Vector2 pivot;
		UnityEngine.Color driveThroughColor = driveThroughStyle.normal.textColor;
		driveThroughColor.a = this.guiSkin.GetStyle("driveThrough").normal.textColor.a;
		driveThroughStyle.normal.textColor = driveThroughColor;
		UnityEngine.GUI.Label(new UnityEngine.Rect(this.driveThroughOffset.x, this.driveThroughOffset.y, 200f, 200f), this.driveThrough, driveThroughStyle);
		UnityEngine.GUI.Label(new UnityEngine.Rect(this.driveThroughOffset.x, this.driveThroughOffset.y, 200f, 200f), this.driveThrough, "driveThrough");
		// RotateAroundPivot takes the pivot in screen pixels, so the wheel's center is converted
		// from canvas units with the same scale and offset as the HUD matrix above.
		pivot = new UnityEngine.Vector2((this.steeringWheelImageOffset.x + ((UnityEngine.Texture)this.steeringWheelImage).width / 2f) * scale_ratio * 0.85f + gap_x + this.nativeVerticalResolution * this.cameraAspect * scale_ratio * 0.15f / 2, (this.nativeVerticalResolution - (((UnityEngine.Texture)this.steeringWheelImage).height / 2f + this.steeringWheelImageOffset.y) * 0.85f) * scale_ratio + gap_y - this.nativeVerticalResolution * scale_ratio * 0.15f);
		// Lerping by deltaTime*3 eases the wheel toward the real steer angle. The drawn rotation
		// is double that angle and stays in GUI.matrix until the matrix is replaced below.
		this.rotateAngle = UnityEngine.Mathf.Lerp(this.rotateAngle, this.playerController.FrontLeftWheel.steerAngle, UnityEngine.Time.deltaTime * 3);
		UnityEngine.GUIUtility.RotateAroundPivot(this.rotateAngle * 2f, pivot);
		this.DrawImageBottomAligned(this.steeringWheelImageOffset, this.steeringWheelImage);
		// Once the inactivity count passes 2, the reminder clip (prompt 2, slide 5) plays once and
		// the reminder stays on.
		if (this.parentController.inactiveCount > 2)
		{
			if (!this.parentReminder)
			{
				this.PlayAudio(2, 5);
			}
			this.parentReminder = true;
		}
		// While the reminder is on, time is frozen and slide 5 of prompt 2 is forced. When the
		// controller clears inactiveFullWord, the slide resets to 3, moves on through
		// ContinueButton and time resumes.
		if (this.parentReminder)
		{
			UnityEngine.Time.timeScale = 0;
			this.instructionPrompt = 2;
			this.instructionSlideNumber = 5;
			this.glowTimer += UnityEngine.Time.deltaTime;
			if (!this.parentController.inactiveFullWord)
			{
				this.instructionPrompt = 2;
				this.instructionSlideNumber = 3;
				this.ContinueButton();
				this.parentReminder = false;
				UnityEngine.Time.timeScale = 1;
			}
		}
		// The tutorial overlay uses the whole letterboxed 1600x1200 area, not the 85% HUD region.
		UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(gap_x, gap_y, 0f), UnityEngine.Quaternion.identity, new UnityEngine.Vector3(scale_ratio, scale_ratio, 1f));
		UnityEngine.GUI.enabled = true;
		UnityEngine.GUI.Label(new UnityEngine.Rect(0f, 0f, 1600f, 1200f), string.Empty, this.tutorialSkin.GetStyle("background"));
		// Drawn only when SetRaceStartImage has supplied a texture that still exists.
		if (this.raceStartImage)
		{
			this.DrawImageBottomAligned(this.wrongWayImageOffset, this.raceStartImage);
		}
		// The continue style is a fresh copy each frame. It only flashes while no narration is
		// playing.
		UnityEngine.GUIStyle continueStyle = new UnityEngine.GUIStyle(this.tutorialSkin.button);
		if (!SoundPlayers.speachPlayer.isPlaying)
		{
			this.FlashContinue(continueStyle);
		}
		this.DisplayPrompt(this.instructionPrompt, this.instructionSlideNumber);
		if (this.quiting)
		{
			UnityEngine.GUI.enabled = true;
			UnityEngine.GUI.Label(new UnityEngine.Rect(0f, 0f, 1600f, 1200f), string.Empty, "quitMessage");
			if (UnityEngine.GUI.Button(new UnityEngine.Rect(559.375f, 715.625f, 206.25f, 95.3125f), string.Empty, "quitYesButton"))
			{
				// timeScale is global and outlives a scene load, so it is set back to 1 before leaving.
				UnityEngine.Time.timeScale = 1;
				// Bucket -1 returns to the main menu. Any other bucket goes to the welcome scene.
				if (GameState.bucket == -1)
				{
					Global.SoundLib.StartMenuBG();
					UnityEngine.Application.LoadLevel("main_menu");
				}
				else
				{
					Global.SoundLib.StartMenuBG();
					UnityEngine.Application.LoadLevel("welcome");
				}
			}
			if (UnityEngine.GUI.Button(new UnityEngine.Rect(825f, 715.625f, 206.25f, 95.3125f), string.Empty, "quitNoButton"))
			{
				// Restores the time scale and GUI state saved when the dialog opened. Sounds only
				// resume if the pause button is not also holding the game.
				UnityEngine.Time.timeScale = this.oldTime;
				this.enableGUI = this.oldEnabled;
				this.enableTutGUI = true;
				if (!this.pausedByButton)
				{
					this.soundPlayers.ResumeAll();
				}
				this.quiting = false;
			}
			UnityEngine.GUI.enabled = this.enableGUI;
		}
		else if (this.pausedByButton)
		{
			UnityEngine.GUI.enabled = true;
			// The locked pause button is the only way out of a button pause. It restores normal
			// time, the GUI and all sounds.
			if (UnityEngine.GUI.Button(this.pauseRect, string.Empty, "pauseButtonLocked"))
			{
				UnityEngine.Time.timeScale = 1;
				this.enableGUI = true;
				this.soundPlayers.ResumeAll();
				this.pausedByButton = false;
			}
		}
		UnityEngine.GUI.enabled = !this.quiting;
		// Disabled while the dialog is already open. Opening it saves the current time scale and
		// GUI state first, so "No" returns to a paused state if the game was paused before.
		if (UnityEngine.GUI.Button(this.quitRect, string.Empty, "quitButton"))
		{
			this.oldTime = UnityEngine.Time.timeScale;
			this.oldEnabled = this.enableGUI;
			UnityEngine.Time.timeScale = 0;
			this.enableGUI = false;
			this.enableTutGUI = false;
			this.soundPlayers.PauseAll();
			this.quiting = true;
		}
		UnityEngine.GUI.enabled = this.enableGUI;
		// This overrides the previous line, so the fullscreen toggle is clickable whenever the
		// quit dialog is closed.
		UnityEngine.GUI.enabled = !this.quiting;
		if (UnityEngine.Screen.fullScreen)
		{
			if (UnityEngine.GUI.Button(this.screenRect, string.Empty, "windowButton"))
			{
				Global.ToggleFullScreen();
			}
		}
		else if (UnityEngine.GUI.Button(this.screenRect, string.Empty, "screenButton"))
		{
			Global.ToggleFullScreen();
		}
		UnityEngine.GUI.enabled = this.enableGUI;
		// Pause is unavailable on slide 3 of prompt 2 and throughout prompt 3.
		if (this.instructionPrompt == 2 && this.instructionSlideNumber == 3 || this.instructionPrompt == 3)
		{
			UnityEngine.GUI.enabled = false;
		}
		if (!this.pausedByButton && UnityEngine.GUI.Button(this.pauseRect, string.Empty, "pauseButton"))
		{
			UnityEngine.Time.timeScale = 0;
			this.enableGUI = false;
			this.soundPlayers.PauseAll();
			this.pausedByButton = true;
		}
		UnityEngine.GUI.enabled = this.enableGUI;
		if (this.paused)
		{
			UnityEngine.GUI.enabled = this.enableTutGUI;
			if (UnityEngine.GUI.Button(this.continueRect, string.Empty, continueStyle))
			{
				this.ContinueButton();
			}
			// Slide 2 of prompts 0 and 1 moves on by itself once its narration ends, unless the
			// quit dialog is open.
			if (this.instructionPrompt == 0 && this.instructionSlideNumber == 2 && !SoundPlayers.speachPlayer.isPlaying && !this.quiting)
			{
				this.ContinueButton();
			}
			if (this.instructionPrompt == 1 && this.instructionSlideNumber == 2 && !SoundPlayers.speachPlayer.isPlaying && !this.quiting)
			{
				this.ContinueButton();
			}
			// Back is offered above slide 1, except on slide 2 of prompt 3. This keeps
			// instructionSlideNumber at 1 or more through this path.
			if (this.instructionSlideNumber > 1 && (!(this.instructionPrompt == 3) || this.instructionSlideNumber != 2) && UnityEngine.GUI.Button(this.backRect, string.Empty, this.tutorialSkin.GetStyle("back")))
			{
				this.BackButton();
			}
		}
		// The style states act as animation frames for the arrow-key icon: focused for the
		// highlight, hover for left, active for right. Down is shown by a second label laid over
		// the first.
		UnityEngine.GUIStyle posAnim = new UnityEngine.GUIStyle(this.tutorialSkin.GetStyle("arrows"));
		if (this.instructionPrompt == 0 && this.instructionSlideNumber == 4)
		{
			posAnim.normal.background = this.tutorialSkin.GetStyle("arrows").focused.background;
		}
		if (this.instructionPrompt == 2 && this.instructionSlideNumber == 5)
		{
			posAnim.normal.background = this.tutorialSkin.GetStyle("arrows").normal.background;
		}
		else if (this.paused)
		{
			posAnim.normal.background = this.tutorialSkin.GetStyle("arrows").normal.background;
			if (this.instructionPrompt == 0 && this.instructionSlideNumber == 2)
			{
				// On slide 2 of prompt 0, the arrows flash only after 9 s of narration or once it
				// has ended.
				if (this.IsFlashing() && (SoundPlayers.speachPlayer.time > 9f || !SoundPlayers.speachPlayer.isPlaying))
				{
					posAnim.normal.background = this.tutorialSkin.GetStyle("arrows").focused.background;
				}
				else
				{
					posAnim.normal.background = this.tutorialSkin.GetStyle("arrows").normal.background;
				}
			}
			else if (this.instructionPrompt == 3 && this.instructionSlideNumber == 1 && (SoundPlayers.speachPlayer.time > 6.5f || !SoundPlayers.speachPlayer.isPlaying))
			{
				// Slide 1 of prompt 3 moves to slide 2 after 6.5 s of narration or when it ends,
				// without starting a new clip.
				this.instructionSlideNumber = 2;
			}
		}
		else if (UnityEngine.Input.GetAxis("Horizontal") < 0)
		{
			posAnim.normal.background = this.tutorialSkin.GetStyle("arrows").hover.background;
		}
		else if (UnityEngine.Input.GetAxis("Horizontal") > 0)
		{
			posAnim.normal.background = this.tutorialSkin.GetStyle("arrows").active.background;
		}
		UnityEngine.GUIStyle negAnim = new UnityEngine.GUIStyle();
		if (!this.paused && UnityEngine.Input.GetAxis("Vertical") < 0)
		{
			negAnim.normal.background = this.tutorialSkin.GetStyle("arrows").onNormal.background;
		}
		UnityEngine.GUI.Label(new UnityEngine.Rect(200f, 1065, 216 * 0.8f, 141 * 0.8f), string.Empty, posAnim);
		UnityEngine.GUI.Label(new UnityEngine.Rect(200f, 1065, 216 * 0.8f, 141 * 0.8f), string.Empty, negAnim);
		UnityEngine.GUI.enabled = true;
		UnityEngine.GUIStyle mouseAnim = new UnityEngine.GUIStyle(this.tutorialSkin.GetStyle("mouse"));
		// On slides 3 and 5 of prompt 2, the mouse icon shows its pressed frame while the button
		// is held or when the icon flashes late in the narration.
		if (this.instructionPrompt == 2 && this.instructionSlideNumber == 3)
		{
			this.mouseActive = true;
			if (UnityEngine.Input.GetMouseButton(0) || this.IsFlashing() && (SoundPlayers.speachPlayer.time > 7f || !SoundPlayers.speachPlayer.isPlaying))
			{
				UnityEngine.GUI.enabled = true;
				mouseAnim.normal.background = this.tutorialSkin.GetStyle("mouse").hover.background;
			}
		}
		else if (this.instructionPrompt == 2 && this.instructionSlideNumber == 5)
		{
			this.mouseActive = true;
			if (UnityEngine.Input.GetMouseButton(0) || this.IsFlashing() && (SoundPlayers.speachPlayer.time > 6f || !SoundPlayers.speachPlayer.isPlaying))
			{
				UnityEngine.GUI.enabled = true;
				mouseAnim.normal.background = this.tutorialSkin.GetStyle("mouse").hover.background;
			}
		}
		else if (!this.paused && this.mouseActive && !(UnityEngine.Input.GetAxis("Fire1") == 0f))
		{
			mouseAnim.normal.background = this.tutorialSkin.GetStyle("mouse").hover.background;
		}
		UnityEngine.GUI.Label(new UnityEngine.Rect(1238f, 1045, 147 * 0.5f, 274 * 0.5f), string.Empty, mouseAnim);
		UnityEngine.GUI.enabled = true;
		// Skip is always clickable and leaves the tutorial through the same path as finishing it.
		if (UnityEngine.GUI.Button(this.skipRect, string.Empty, this.tutorialSkin.GetStyle("skip")))
		{
			this.StartCoroutine(this.LoadNextLevel());
		}
		UnityEngine.GUI.enabled = this.enableGUI;
		// Gets the mouse position in canvas units, the same space as the continue, back and skip
		// rectangles.
		this.POCheck(mousePos);
		if (this.trackNumberAlpha > 0f)
		{
			this.DisplayTrackNumber();
		}
	}

	/// <summary>
	/// Moves to the next slide. On the second-to-last slide of a group it resumes play, or leaves
	/// the level if this is the final group. Here &amp;&amp; binds tighter than ||, so the second
	/// case is slide == length-3 with slide 3. With 6 textures in a group, this path triggers at
	/// slide 4, or at slide 3 because 6-3 = 3.
	/// </summary>
	public virtual void ContinueButton()
	{
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.instructionSlideNumber, Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", Boo.Lang.Runtime.RuntimeServices.GetProperty(this.Prompts[this.instructionPrompt], "length"), 2)) || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.instructionSlideNumber, Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", Boo.Lang.Runtime.RuntimeServices.GetProperty(this.Prompts[this.instructionPrompt], "length"), 3)) && this.instructionSlideNumber == 3)
		{
			this.instructionSlideNumber++;
			// The last group (index 4) has no following play phase, so it goes straight to the
			// level exit.
			if (this.instructionPrompt == this.Prompts.length - 1)
			{
				this.StartCoroutine(this.LoadNextLevel());
				return;
			}
			this.PlayAudio(this.instructionPrompt, this.instructionSlideNumber);
			UnityEngine.MonoBehaviour.print("release");
			this.pauser.UnPauseGame();
			UnityEngine.Time.timeScale = 1;
			// These are the flags the reminder block in OnGUI reads.
			this.parentController.inactiveBool = true;
			this.parentController.inactiveFullWord = true;
		}
		else
		{
			// Slide 0 jumps to slide 2 and resumes the game without touching Time.timeScale. Any
			// other slide just steps forward and plays its clip.
			if (this.instructionSlideNumber != 0)
			{
				this.instructionSlideNumber++;
				this.PlayAudio(this.instructionPrompt, this.instructionSlideNumber);
				return;
			}
			this.instructionSlideNumber = 2;
			this.pauser.UnPauseGame();
			this.PlayAudio(this.instructionPrompt, this.instructionSlideNumber);
			return;
		}
	}

	/// <summary>
	/// Steps back one slide with no lower bound. OnGUI only offers it above slide 1.
	/// </summary>
	public virtual void BackButton()
	{
		this.instructionSlideNumber--;
		this.PlayAudio(this.instructionPrompt, this.instructionSlideNumber);
	}

	/// <summary>
	/// The texture is drawn in the overlay at wrongWayImageOffset. It stays shown until it is
	/// replaced.
	/// </summary>
	public virtual void SetRaceStartImage(UnityEngine.Texture2D aImage)
	{
		this.raceStartImage = aImage;
	}

	/// <summary>
	/// pos.y measures from the canvas bottom to the image's bottom edge, and the image is drawn at
	/// its own pixel size. For example, a 100-tall image with pos.y 20 has its top at 1200 - 100 -
	/// 20 = 1080.
	/// </summary>
	public virtual void DrawImageBottomAligned(UnityEngine.Vector2 pos, UnityEngine.Texture2D image)
	{
		UnityEngine.GUI.Label(new UnityEngine.Rect(pos.x, this.nativeVerticalResolution - ((UnityEngine.Texture)image).height - pos.y, (float)((UnityEngine.Texture)image).width, (float)((UnityEngine.Texture)image).height), image);
	}

	/// <summary>
	/// Unlike the bottom-aligned helpers, posx and posy are the top-left corner in the current GUI
	/// space.
	/// </summary>
	public virtual void DrawScoreImage(float posx, float posy, UnityEngine.Texture2D image)
	{
		UnityEngine.GUI.Label(new UnityEngine.Rect(posx, posy, (float)((UnityEngine.Texture)image).width, (float)((UnityEngine.Texture)image).height), image);
	}

	/// <summary>
	/// Places a 100x100 box whose top is pos.y above the canvas bottom. The lap offset (532,248)
	/// gives y = 952.
	/// </summary>
	public virtual void DrawPtsTextBottomAligned(UnityEngine.Vector2 pos, string text)
	{
		UnityEngine.GUI.Label(new UnityEngine.Rect(pos.x, this.nativeVerticalResolution - pos.y, 100f, 100f), text, "pointsText");
	}

	public virtual void DrawTimeTextBottomAligned(UnityEngine.Vector2 pos, string text)
	{
		UnityEngine.GUI.Label(new UnityEngine.Rect(pos.x, this.nativeVerticalResolution - pos.y, 100f, 100f), text, "timeText");
	}

	/// <summary>
	/// Both axes start from half the vertical resolution, so x starts at 600 - 300 + pos.x. A zero
	/// offset gives the rect (300, 600, 1000, 100).
	/// </summary>
	public virtual void DrawLabelMiddleAligned(UnityEngine.Vector2 pos, string text)
	{
		UnityEngine.GUI.Label(new UnityEngine.Rect(this.nativeVerticalResolution / 2 + pos.x - 300, this.nativeVerticalResolution / 2 + pos.y, 1000f, 100f), text, "bigText");
	}

	public virtual void SetGUIEnable(bool enable)
	{
		this.enableGUI = enable;
	}

	/// <summary>
	/// Picks the slide texture and draws it with the caption from the matching text array. Prompt
	/// 1, slide 2 while unpaused shows texture 3. Prompt 2, slide 2 blinks between textures 2 and 1
	/// while narration is between 14 and 18 s.
	/// </summary>
	public virtual void DisplayPrompt(int prompt, int slide)
	{
		UnityEngine.GUIStyle style = new UnityEngine.GUIStyle();
		if (prompt == 1 && slide == 2 && !this.paused)
		{
			style.normal.background = (UnityEngine.Texture2D)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(this.Prompts[prompt], string.Empty, new Object[]
			{
				3
			}), typeof(UnityEngine.Texture2D));
		}
		else if (prompt == 2 && slide == 2)
		{
			// IsFlashing advances its timer on every call, so each extra call in the same frame
			// speeds up its cycle.
			if (this.IsFlashing() && SoundPlayers.speachPlayer.time > 14f && SoundPlayers.speachPlayer.time < 18f && SoundPlayers.speachPlayer.isPlaying)
			{
				style.normal.background = (UnityEngine.Texture2D)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(this.Prompts[prompt], string.Empty, new Object[]
				{
					slide
				}), typeof(UnityEngine.Texture2D));
			}
			else
			{
				style.normal.background = (UnityEngine.Texture2D)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(this.Prompts[prompt], string.Empty, new Object[]
				{
					1
				}), typeof(UnityEngine.Texture2D));
			}
		}
		else
		{
			style.normal.background = (UnityEngine.Texture2D)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(this.Prompts[prompt], string.Empty, new Object[]
			{
				slide
			}), typeof(UnityEngine.Texture2D));
		}
		UnityEngine.GUI.enabled = true;
		// The top works out to 1200 - 1200 = 0, so the slide fills 1360x1020 from (120, 0),
		// matching the 85% driving area.
		UnityEngine.GUI.Label(new UnityEngine.Rect(120f, this.nativeVerticalResolution - 1200, this.nativeVerticalResolution * this.cameraAspect * 0.85f, this.nativeVerticalResolution * 0.85f), string.Empty, style);
		// The caption is fetched with a dynamic slice and drawn with GUI.Label through a runtime
		// invoke, in an 800x180 box at (400, 1020).
		UnityScript.Lang.UnityRuntimeServices.Invoke(typeof(UnityEngine.GUI), "Label", new object[]
		{
			new UnityEngine.Rect(400f, 1020f, this.nativeVerticalResolution * this.cameraAspect * 0.5f, this.nativeVerticalResolution * 0.15f),
			Boo.Lang.Runtime.RuntimeServices.GetSlice(this.Prompts_text[prompt], string.Empty, new Object[]
			{
				slide
			}),
			this.tutorialSkin.GetStyle("text")
		}, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// Stopping first means each call replaces whatever narration is playing.
	/// </summary>
	public virtual void PlayAudio(int prompt, int slide)
	{
		SoundPlayers.speachPlayer.Stop();
		if (prompt == 1 && slide == 0 && !this.paused)
		{
			UnityEngine.AudioSource speechSource = SoundPlayers.speachPlayer;
			UnityEngine.AudioClip[] clips = this.missAudio;
			speechSource.clip = clips[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex((System.Array)clips, this.missAudioIndex)];
			// Advances the round-robin cursor. With 3 clips the indices run 0, 1, 2, 0.
			this.missAudioIndex = (this.missAudioIndex + 1) % UnityScript.Lang.Extensions.get_length((System.Array)this.missAudio);
		}
		else
		{
			SoundPlayers.speachPlayer.clip = (UnityEngine.AudioClip)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetSlice(this.Prompts_audio[prompt], string.Empty, new Object[]
			{
				slide
			}), typeof(UnityEngine.AudioClip));
		}
		SoundPlayers.speachPlayer.Play();
	}

	/// <summary>
	/// Runs after a boost ends: after 3 s it pauses, switches to the final group (4) and plays the
	/// current slide's clip. It then waits for that clip's length before calling ContinueButton.
	/// </summary>
	public virtual System.Collections.IEnumerator EndTutorial()
	{
		yield return new UnityEngine.WaitForSeconds(3f);
		this.pauser.PauseGame();
		this.instructionPrompt = 4;
		this.PlayAudio(this.instructionPrompt, this.instructionSlideNumber);
		UnityEngine.AudioClip[] clips = (UnityEngine.AudioClip[])this.Prompts_audio[this.instructionPrompt];
		// WaitForSeconds follows scaled time, so this wait depends on the time scale left by the
		// pauser.
		yield return new UnityEngine.WaitForSeconds(clips[this.instructionSlideNumber].length);
		this.ContinueButton();
	}

	/// <summary>
	/// The time scale is set to 1 first so that the 2 s fade wait below can complete even if the
	/// game was frozen.
	/// </summary>
	public virtual System.Collections.IEnumerator LoadNextLevel()
	{
		UnityEngine.Time.timeScale = 1;
		UnityScript.Lang.UnityRuntimeServices.Invoke(UnityEngine.GameObject.FindWithTag("MainCamera").GetComponent(typeof(FadeOut)), "fadeOut", new object[0], typeof(UnityEngine.MonoBehaviour));
		yield return new UnityEngine.WaitForSeconds(2f);
		SoundPlayers.speachPlayer.Stop();
		PhonicsTracker.ResetForNewRace();
		if (this.instructionPrompt >= this.instructionPromptMinForTutorialCompletion)
		{
			Global.tutorialComplete = true;
		}
		// Bucket -1 goes to the main menu, -2 to the welcome scene, and any other value to level1.
		if (GameState.bucket == -1)
		{
			Global.SoundLib.StartMenuBG();
			UnityEngine.Application.LoadLevel("main_menu");
		}
		else if (GameState.bucket == -2)
		{
			Global.SoundLib.StartMenuBG();
			UnityEngine.Application.LoadLevel("welcome");
		}
		else
		{
			UnityEngine.Application.LoadLevel("level1");
		}
	}

	/// <summary>
	/// Pauses any narration, plays the short phonic cue, then resumes the narration after the cue's
	/// length.
	/// </summary>
	public virtual System.Collections.IEnumerator PlayPhonic()
	{
		bool resumeSpeech = false;
		if (SoundPlayers.speachPlayer.isPlaying)
		{
			SoundPlayers.speachPlayer.Pause();
			resumeSpeech = true;
		}
		SoundPlayers.speachPlayer.PlayOneShot(Global.WordList.GetWordAudio("short_snd_cuh"), 1f);
		if (resumeSpeech)
		{
			// WaitForSeconds does not advance at time scale 0, so this branch spins on real time
			// instead. That holds the main thread until the cue's length has passed.
			if (UnityEngine.Time.timeScale == 0f)
			{
				float endTime = UnityEngine.Time.realtimeSinceStartup + Global.WordList.GetWordAudio("short_snd_cuh").length;
				while (UnityEngine.Time.realtimeSinceStartup < endTime)
				{
				}
			}
			else
			{
				yield return new UnityEngine.WaitForSeconds(Global.WordList.GetWordAudio("short_snd_cuh").length);
			}
			SoundPlayers.speachPlayer.Play();
		}
	}

	/// <summary>
	/// Returns true while the timer is strictly between 0 and 1. With a step of 0.02 and a wrap
	/// past 2, that is about 49 of every 101 calls.
	/// </summary>
	public virtual bool IsFlashing()
	{
		bool flashing = true;

		if (glowFocusTimer < 1f && glowFocusTimer > 0f)
		{
			flashing = true;
		}
		else
		{
			flashing = false;
		}
		glowFocusTimer += 0.02f;
		if (glowFocusTimer > 2f)
		{
			glowFocusTimer = 0f;
		}
		return flashing;
	}

	/// <summary>
	/// Shows the normal background in the first half of each 0–2 cycle and the hover background in
	/// the second half, the latter only if the tutorial GUI is enabled. The step is a fixed 0.02
	/// per Repaint event, so the speed depends on the repaint rate.
	/// </summary>
	public virtual void FlashContinue(UnityEngine.GUIStyle style)
	{
		if (glowTimer < 1f)
		{
			style.normal.background = tutorialSkin.button.normal.background;
		}
		else
		{
			if (enableTutGUI)
			{
				style.normal.background = tutorialSkin.button.hover.background;
			}
		}
		if (UnityEngine.Event.current.type == UnityEngine.EventType.Repaint)
		{
			glowTimer += 0.02f;
		}
		if (glowTimer > 2f)
		{
			glowTimer = 0f;
		}
	}

	public virtual void POCheck(UnityEngine.Vector2 mousePos)
	{
		// Plays the spoken prompt for continue only while the tutorial is paused, its GUI is
		// enabled and no narration plays. The clip check keeps it from restarting while the
		// pointer stays on the button.
		if (continueRect.Contains(mousePos) && !poSoundPlayer.isPlaying && poSoundPlayer.clip != continue_po && enableTutGUI && paused && !SoundPlayers.speachPlayer.isPlaying)
		{
			poSoundPlayer.clip = continue_po;
			poSoundPlayer.Play();
			skipReset = false;
		}
		else if (backRect.Contains(mousePos) && !poSoundPlayer.isPlaying && poSoundPlayer.clip != back_po && instructionSlideNumber > 1 && !SoundPlayers.speachPlayer.isPlaying)
		{
			poSoundPlayer.clip = back_po;
			poSoundPlayer.Play();
			skipReset = false;
		}
		else if (skipRect.Contains(mousePos) && !poSoundPlayer.isPlaying && poSoundPlayer.clip != skip_po && !SoundPlayers.speachPlayer.isPlaying)
		{
			poSoundPlayer.clip = skip_po;
			poSoundPlayer.Play();
			skipReset = false;
		}
		else if (!backRect.Contains(mousePos) && !skipRect.Contains(mousePos) && !continueRect.Contains(mousePos))
		{
			poSoundPlayer.Stop();
			poSoundPlayer.clip = null;
			skipReset = true;
		}
		// Hover prompts are muted while narration plays.
		if (SoundPlayers.speachPlayer.isPlaying)
		{
			poSoundPlayer.volume = 0f;
		}
		else
		{
			poSoundPlayer.volume = 1f;
		}
	}

	/// <summary>
	/// Draws "Tutorial" across the canvas twice: a black shadow, then a yellow copy shifted 5 units
	/// up and left. Both use the fading trackNumberAlpha.
	/// </summary>
	public virtual void DisplayTrackNumber()
	{
		UnityEngine.Rect screenRect = new UnityEngine.Rect(0f, 0f, 1600f, 1200f);
		UnityEngine.GUIStyle style = new UnityEngine.GUIStyle(guiSkin.GetStyle("trackNumber"));
		style.normal.textColor = UnityEngine.Color.black;
		UnityEngine.Color shadowColor = style.normal.textColor;
		shadowColor.a = trackNumberAlpha;
		style.normal.textColor = shadowColor;
		UnityEngine.GUI.Label(screenRect, "Tutorial", style);
		style.normal.textColor = new UnityEngine.Color(1f, 0.95f, 0, trackNumberAlpha);
		style.contentOffset = new UnityEngine.Vector2(style.contentOffset.x - 5, style.contentOffset.y - 5);
		UnityEngine.GUI.Label(screenRect, "Tutorial", style);
	}

	/// <summary>
	/// After a 3 s hold, lowers the alpha by 0.02 every 0.02 s. That is about 50 steps, or roughly
	/// one second of scaled time.
	/// </summary>
	public virtual System.Collections.IEnumerator SetAlpha()
	{
		yield return new UnityEngine.WaitForSeconds(3f);
		while (trackNumberAlpha > 0)
		{
			yield return new UnityEngine.WaitForSeconds(0.02f);
			trackNumberAlpha = trackNumberAlpha - 0.02f;
		}
	}

	public virtual void Main()
	{
	}
}
