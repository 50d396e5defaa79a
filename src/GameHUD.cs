/*
 * Draws the in-race heads-up display on every OnGUI pass and turns clicks on it into calls back
 * into the race. Awake looks up the car, the passenger-interaction controller, the level timer,
 * the score tracker, the race starter and the sound players by type, so those objects must exist
 * before this component wakes. All layout uses a 1600x1200 virtual space that OnGUI letterboxes to
 * 4:3 and scales to the screen, and mouse positions are mapped into that same space for POCheck.
 * The flags enableGUI, quiting and paused, together with Time.timeScale, tie the in-game controls
 * to the quit and pause overlays.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameHUD : MonoBehaviour {
	public GUISkin guiSkin;
	/// <summary>
	/// Height of the virtual layout space; its width is this times cameraAspect, 1600 at the
	/// default 1200.
	/// </summary>
	public float nativeVerticalResolution = 1200.0f;
	public Texture2D[] speedGaugeImages;
	private Texture2D speedGaugeImage;
	public Vector2 speedGaugeImageOffset = new Vector2(0, 0);
	public Texture2D rearViewMirrorImage;
	public Vector2 rearViewMirrorImageOffset = new Vector2(0, 0);

	public Vector2 parentAnswerOffset = new Vector2(0,0);
	public int parentButtonSize = 100;
	public int parentButtonSpacing = -6;
	/// <summary>
	/// Extra height above the letter buttons at which the letters of the current attempt are drawn.
	/// </summary>
	public int parentButtonUnscrambleOffset = 197;
	public Vector2 parentButtonOffset = new Vector2(972, 66);
	public int skipButtonWidth = 117;
	public int skipButtonHeight = 34;
	public Vector2 skipOverButtonOffset = new Vector2(1168, 20);
	public Vector2 musicToggleOffset = new Vector2(1168, 20);
	public Vector2 backButtonOffset = new Vector2(1018, 20);

	public Texture2D[] speedBoostImages;
	public Vector2 speedBoostImageOffset = new Vector2(0, -100);
	public Vector2 driveThroughOffset = new Vector2(0,0); 
	private string driveThrough = string.Empty;
	public Vector2 placeCountOffset = new Vector2(750,362);
	public Vector2 guiTextOffset = new Vector2(0,0);
	/// <summary>
	/// Seconds the boost button must be ready before its glow-and-sound reminder starts; compared
	/// against glowTimer.
	/// </summary>
	public int boostReminderDelay = 6;
	public Vector2 guiLapTextOffset = new Vector2(532,248);
	
	public Texture2D wrongWayImage;
	public Vector2 wrongWayImageOffset = new Vector2(800,800);
	
	public Texture2D[] boostGaugeImages;
	public Texture2D boostButtonInactiveImage;
	public Vector2 boostButtonSize = new Vector2(237,232);
	public Vector2 boostButtonOffset = new Vector2(700,250);
	public Vector2 boostInactiveButtonOffset = new Vector2(632,180);
	public Vector2 boostGaugeOffset = new Vector2(700,16);
	public Texture2D[] steeringWheelImages;
	private Texture2D steeringWheelImage;
	public Vector2 steeringWheelImageOffset = new Vector2(0, 0);
	
	public Texture2D scorePointPopUpImage;
	public Texture2D unscramblePointPopUpImage;
	public Texture2D speedBoostPointPopUpImage;
	
	public Vector2 scorePointPopUpImageOffset = new Vector2(0,0);
	public Vector2 unscramblePointPopUpImageOffset = new Vector2(0,0);
	public Vector2 speedBoostPointPopUpImageOffset = new Vector2(0,0);
	
	private ThirdPersonStatus playerInfo;
	private PlayerCar_FourWheelDrive playerController;
	private ParentInteractionController parentController;
	private LevelStatus levelStateMachine;
	private PhonicsTracker phonicsTracker;
	private StartRace startRace;
	private SoundPlayers soundPlayers;
	
	private int boostAvailableLevel;
	/// <summary>
	/// Lets the reminder sound play once per glow window; it is cleared when a glow plays and set
	/// again in the plain windows between.
	/// </summary>
	private bool boostSoundReady = false;
	
	/// <summary>
	/// Latched on the first pass after the level timer runs out, with the score at that moment kept
	/// in endingScore.
	/// </summary>
	private bool isEnded = false;
	private int endingScore;
	
	/// <summary>
	/// Target aspect of the letterboxed viewport; OnGUI adds bars so the HUD keeps 4:3 on any
	/// screen.
	/// </summary>
	private float cameraAspect = (4.0f/3.0f);
	
	private GUIStyle backgroundStyle = new GUIStyle();
	
	private Texture2D raceStartImage;
	
	bool musicIsOff = false;
	
	private bool enableGUI = true;
	
	/// <summary>
	/// Seconds counted on repaint events; drives both the boost reminder cycle and the passenger
	/// highlight, and either block can reset it.
	/// </summary>
	public float glowTimer = 0.0f;
	public Texture2D boostGlowImage;
	
	private GUIStyle boostButtonStyle;
	
	public float phonicButtonOffset = 0;
	
	private bool quiting = false;	
	private bool paused = false;
	
	public Vector2 highlightOffset = new Vector2(0,0);
	
	/// <summary>
	/// Smoothed steering angle, eased toward the front-left wheel's angle on every pass.
	/// </summary>
	private float rotateAngle = 0f;
	
	public AudioClip boostFullNoise;
	public AudioClip inactivePassengerNoise;

	
	/// <summary>
	/// Quit, fullscreen and pause buttons in virtual coordinates, stacked down the right edge;
	/// POCheck tests the mapped mouse against these same rectangles.
	/// </summary>
	private Rect quitRect = new Rect (1429, 2, 169, 59);
	private Rect screenRect = new Rect (1429, 63, 169, 59);
	private Rect pauseRect = new Rect (1429, 124, 169, 59);
	
	/// <summary>
	/// Positions laid out for 1024x768 and scaled by 1600/1024 in integer arithmetic, so
	/// 358*1600/1024 truncates 559.375 to 559 and the y value 458*1600/1024 becomes 715.
	/// </summary>
	private Rect quitYesRect = new Rect(358*1600/1024, (768 - 260 - 50)*1600/1024,132*1600/1024,61*1600/1024);
	private Rect quitNoRect = new Rect(528*1600/1024, (768 - 260 - 50)*1600/1024,132*1600/1024,61*1600/1024);
	

	public bool skipReset = true;

	public AudioClip quitPO, quitYesPO, quitNoPO, pausePO, playPO, windowPO, fullPO;
	
	/// <summary>
	/// Hover flags for POCheck: each stays true while the mouse is over its rectangle, so its clip
	/// starts once on entry rather than on every GUI event.
	/// </summary>
	private bool pauseEntered = false;
	private bool quitEntered = false;
	private bool quitYesEntered = false;
	private bool quitNoEntered = false;
	private bool screenEntered = false;
	
	/// <summary>
	/// Opacity of the track-number banner; SetAlpha fades it from 1 toward 0, and OnGUI stops
	/// drawing the banner once it is no longer above 0.
	/// </summary>
	private float trackNumberAlpha = 1;
	
	/// <summary>
	/// GameState.bucket is used 1-based here, so bucket 1 selects element 0, and both image arrays
	/// need at least bucket entries.
	/// </summary>
	void Awake (){
		playerInfo = FindObjectOfType(typeof(ThirdPersonStatus)) as ThirdPersonStatus;
		playerController = FindObjectOfType(typeof(PlayerCar_FourWheelDrive)) as PlayerCar_FourWheelDrive;
		parentController = FindObjectOfType(typeof(ParentInteractionController)) as ParentInteractionController;
		levelStateMachine = FindObjectOfType(typeof(LevelStatus)) as LevelStatus;
		phonicsTracker = FindObjectOfType(typeof(PhonicsTracker)) as PhonicsTracker;
		startRace = FindObjectOfType(typeof(StartRace)) as StartRace;
		soundPlayers = FindObjectOfType(typeof(SoundPlayers)) as SoundPlayers;
		
		boostAvailableLevel = parentController.BoostAvailableLevel();
		
		if(!playerInfo)
			Debug.Log ("No link to player's state manager.");
		
		speedGaugeImage = speedGaugeImages[GameState.bucket-1];
		steeringWheelImage = steeringWheelImages[GameState.bucket-1];
		
		// A copy, so that the reminder can swap this style's background without altering the style
		// shared through the skin.
		boostButtonStyle = new GUIStyle(guiSkin.GetStyle("boostButton"));
		
	}

	/// <summary>
	/// Starts the track-number fade when the scene begins.
	/// </summary>
	void Start (){
		StartCoroutine(SetAlpha());	
	}
	
	/// <summary>
	/// Runs for every GUI event, several times per frame, so timers advance only on Repaint and
	/// hover sounds are edge-triggered. Draw order sets the layering: boost backdrop, gauges and
	/// letters, the boost button, the wheel, the side buttons, and then the overlays.
	/// </summary>
	void OnGUI () {
		float screenHeight = Screen.height;
		float screenWidth = Screen.width;

		Vector2 mousePos = Event.current.mousePosition;
		float currentAspect = screenWidth/screenHeight;
		float relativeResolution = screenHeight/nativeVerticalResolution;
		float viewPortHolderX = 0;
		float viewPortHolderY = 0;
		
		// A screen wider than 4:3 gets side bars, a narrower one gets top and bottom bars. At
		// 1920x1080, relativeResolution is 1080/1200 = 0.9 and viewPortHolderX is (1920 -
		// 1600*0.9)/2 = 240. At 1024x1024, relativeResolution is 1024/1600 = 0.64 and
		// viewPortHolderY is (1024 - 768)/2 = 128. An exact 4:3 screen takes neither branch and
		// keeps zero offsets.
		if(currentAspect > cameraAspect){
			relativeResolution = screenHeight/nativeVerticalResolution;
			viewPortHolderX = (screenWidth - nativeVerticalResolution*cameraAspect*relativeResolution)/2.0f;
			viewPortHolderY = 0;
		} else  if(currentAspect < cameraAspect){
			relativeResolution = screenWidth/(nativeVerticalResolution*cameraAspect);		
			viewPortHolderX = 0;
			viewPortHolderY = (screenHeight - nativeVerticalResolution*relativeResolution)/2.0f;	
		}
		
		// Set up the GUI viewport rectangle prior to drawing the GUI.
		Camera.main.pixelRect = new Rect(viewPortHolderX,viewPortHolderY, Screen.width-viewPortHolderX*2.0f, Screen.height-viewPortHolderY*2.0f);
		
		GUI.skin = guiSkin;
		
		// While boosted, an animated backdrop fills the viewport. The frame steps every tenth of a
		// second of remaining boost and wraps; with 8 frames and 1.23 s left, 12.3 % 8 selects
		// frame 4.
		if(playerController.IsBoosted()){
			float timeRemaining = playerController.BoostTimeRemaining();			
			int curBoostImage = (int)((timeRemaining*10)%speedBoostImages.Length);
			
			backgroundStyle.normal.background = speedBoostImages[curBoostImage];
			
			GUI.Label(Camera.main.pixelRect, string.Empty, backgroundStyle);		
		}

		// Removes the bars and rescales the mouse into the 1600x1200 space; at 1920x1080 a mouse x
		// of 240 maps to 0 and 1680 maps to 1600.
		mousePos.x = (mousePos.x-viewPortHolderX)*1600.0f/(screenWidth - 2*viewPortHolderX);
		mousePos.y = (mousePos.y-viewPortHolderY)*1200.0f/(screenHeight - 2*viewPortHolderY);
		
		
		// Adjsut GUI scaling.
		GUI.matrix = Matrix4x4.TRS(new Vector3(viewPortHolderX, viewPortHolderY, 0), Quaternion.identity, new Vector3( relativeResolution, relativeResolution, 1 ));
		
		GUI.Label (new Rect(0, 0, 306 * 0.75f, 193*0.75f), string.Empty, guiSkin.GetStyle("Cloud"));
		
		//Draw Tachometer, lap number and score
		DrawImageBottomAligned(speedGaugeImageOffset, speedGaugeImage);
		
		DrawPtsTextBottomAligned(guiLapTextOffset, phonicsTracker.GetScore().ToString());	
		

		
		// Six letter slots are always drawn at x = parentButtonOffset.x + i*(size+spacing), which
		// is 972 + i*94 by default, with tops at 1200-100-66 = 1034. Slots past the word's length
		// show an empty background, enabled letters become buttons, and used letters are drawn
		// disabled.
		string prompt = parentController.GetCurrentWordScrambled();
		
		//Draw parent gui button controls
		for (int i = 0; i < 6; i++){
			if(i >= prompt.Length)
				GUI.Label(new Rect(parentButtonOffset.x+i*(parentButtonSize+parentButtonSpacing), nativeVerticalResolution-parentButtonSize-parentButtonOffset.y,
				parentButtonSize,parentButtonSize), GUI.skin.GetStyle("Button").onFocused.background);
			else if(parentController.IsCharEnabled(i)){
				GUI.enabled = enableGUI;
				// A click appends this letter index to the attempt; the labels drawn over the
				// button carry the letter.
				if(GUI.Button(new Rect(parentButtonOffset.x+i*(parentButtonSize+parentButtonSpacing), nativeVerticalResolution-parentButtonSize-parentButtonOffset.y,
				parentButtonSize,parentButtonSize),""))
					parentController.AddToUnscrambleAttempt(i);				
				// The letter is drawn twice in one rectangle: first in black, shifted two units
				// down and right as a shadow, then in the skin's button text colour on top.
				GUIStyle style = new GUIStyle(guiSkin.GetStyle("ButtonAnswer"));
				style.normal.textColor = Color.black;
				style.alignment= TextAnchor.MiddleCenter;
				//SHADOW
				style.contentOffset = new Vector2(0,0);
				style.contentOffset += new Vector2(2,2);
				
				GUI.Label(new Rect(parentButtonOffset.x+i*(parentButtonSize+parentButtonSpacing), nativeVerticalResolution-parentButtonSize-parentButtonOffset.y,
				parentButtonSize,parentButtonSize),prompt[i].ToString().ToUpper(), style);
				style.contentOffset = new Vector2(0,0);
				//ENDOFSHADOW
				style.normal.textColor = guiSkin.GetStyle("Button").normal.textColor;
				
				GUI.Label(new Rect(parentButtonOffset.x+i*(parentButtonSize+parentButtonSpacing), nativeVerticalResolution-parentButtonSize-parentButtonOffset.y,
				parentButtonSize,parentButtonSize),prompt[i].ToString().ToUpper(), style);
			}
			else{
				// GUI.enabled is restored right after the disabled button so that later slots are
				// not left disabled.
				GUI.enabled = false;
				GUIStyle style = new GUIStyle(guiSkin.GetStyle("Button"));
				style.normal.textColor = Color.blue;
				GUI.Button(new Rect(parentButtonOffset.x+i*(parentButtonSize+parentButtonSpacing), nativeVerticalResolution-parentButtonSize-parentButtonOffset.y,
					parentButtonSize,parentButtonSize),prompt[i].ToString().ToUpper(), style);
				GUI.enabled = enableGUI;
			}
		}

		GUI.enabled = enableGUI;

		//Show current submission label.
		string unscramble = parentController.GetCurrentUnscrambleAttempt();
		// Attempt letters line up in the same columns as the slots, raised by
		// parentButtonUnscrambleOffset.
		for (int i = 0; i< unscramble.Length; i++)
			GUI.Label(new Rect(parentButtonOffset.x+i*(parentButtonSize+parentButtonSpacing), nativeVerticalResolution-parentButtonOffset.y-parentButtonUnscrambleOffset,
				parentButtonSize,parentButtonSize),unscramble[i].ToString().ToUpper(),"buttonAnswer");
		
		//Draw skipButton (which changes to illustration of function)
		if(parentController.IsSkipEnabled()){
			// When skip or back is unavailable, the style's onNormal image is drawn in its place
			// as a static picture rather than as a button.
			if(GUI.Button (new Rect(skipOverButtonOffset.x, nativeVerticalResolution-skipButtonHeight-skipOverButtonOffset.y,skipButtonWidth,skipButtonHeight),"", "skipOverButton"))
				parentController.RequestSkip();
		}
		else
			DrawImageBottomAligned(new Vector2(skipOverButtonOffset.x, skipOverButtonOffset.y), GUI.skin.GetStyle("skipOverButton").onNormal.background);
			
		//Draw backButton (which changes to illustration of function)
		if(parentController.IsBackEnabled()){
			if(GUI.Button (new Rect(backButtonOffset.x, nativeVerticalResolution-skipButtonHeight-backButtonOffset.y,skipButtonWidth,skipButtonHeight),"", "backButton"))
				parentController.RemoveLastUnscrambleAttempt();
		}
		else
			DrawImageBottomAligned(new Vector2(backButtonOffset.x, backButtonOffset.y), GUI.skin.GetStyle("backButton").onNormal.background);
			
		GUI.enabled = enableGUI;
		
		DrawLabelMiddleAligned(guiTextOffset, guiText.text);	
		
		string timeString;
		float timeLeft = levelStateMachine.GetTimeLeft();
		// A timeLeft of 125.7 gives minutes 2 and seconds 5, which are padded to 02:05.
		int minutes = (int)(timeLeft/60);
		int seconds = (int)(timeLeft - minutes * 60);
		
		if(minutes < 10)
			timeString = "0" + minutes;
		else
			timeString = ""+minutes;
		timeString = timeString + ":";
		
		if(seconds < 10)
			timeString = timeString + "0" + seconds;
		else
			timeString = timeString + ""+ seconds;
		
		DrawTimeTextBottomAligned(placeCountOffset, timeString);
		
		// Written as !(timeLeft > 0) so that zero and negative times both end the level; the latch
		// makes this run once, disabling the HUD and freezing the score.
		if(!(timeLeft > 0) && !isEnded){
			isEnded = true;	
			enableGUI = false;
			endingScore = phonicsTracker.GetScore();
		}
		
		// A negative location hides its pop-up; otherwise the image is drawn that many units above
		// its offset, so a growing value moves it up.
		float wordCollectedImageLoc = levelStateMachine.GetWordCollectedImageLoc();
		float wordUnscrambledImageLoc = levelStateMachine.GetWordUnscrambledImageLoc();
		float speedBoostPointImageLoc = levelStateMachine.GetSpeedBoostPointImageLoc();
		
		if(wordCollectedImageLoc >= 0)
			DrawScoreImage(scorePointPopUpImageOffset.x, scorePointPopUpImageOffset.y - wordCollectedImageLoc, scorePointPopUpImage);
		if(wordUnscrambledImageLoc >= 0)
			DrawScoreImage(unscramblePointPopUpImageOffset.x, unscramblePointPopUpImageOffset.y - wordUnscrambledImageLoc, unscramblePointPopUpImage);
		if(speedBoostPointImageLoc >= 0)
			DrawScoreImage(speedBoostPointPopUpImageOffset.x, speedBoostPointPopUpImageOffset.y - speedBoostPointImageLoc, speedBoostPointPopUpImage);

		//Draw speed boost button
		int curBoostLevel = parentController.CurrentBoostLevel();
		// Boost full: the full gauge image and a live button, greyed out while the car is
		// spinning.
		if(curBoostLevel >= parentController.BoostAvailableLevel()){
			DrawImageBottomAligned(boostGaugeOffset, boostGaugeImages[2]);
			if(playerController.IsSpinning())
				GUI.enabled = false;
			
			
			// With the default delay of 6, the button glows during 6-6.5, 7-7.5 and 8-8.5 seconds,
			// shows its normal image in between, and restarts after 9. Each glow plays the sound
			// at most once, and only if the button is enabled and boostSoundReady was set
			// beforehand; because that flag starts false, the very first glow is silent.
			if(glowTimer > boostReminderDelay){
				
				if(glowTimer > boostReminderDelay+3.0f){
					glowTimer = 0;
					boostSoundReady = true;
				}else if(glowTimer > boostReminderDelay+2.5f){
					boostButtonStyle.normal.background = GUI.skin.GetStyle("boostButton").normal.background;
					boostSoundReady = true;
				}else if(glowTimer > boostReminderDelay+2.0f){
					boostButtonStyle.normal.background = boostGlowImage;
					if(GUI.enabled == true && boostSoundReady)
						SoundPlayers.effectPlayer.PlayOneShot(boostFullNoise);
					boostSoundReady = false;
				}else if(glowTimer > boostReminderDelay+1.5f){
					boostButtonStyle.normal.background = GUI.skin.GetStyle("boostButton").normal.background;
					boostSoundReady = true;
				}else if(glowTimer > boostReminderDelay+1.0f){
					boostButtonStyle.normal.background = boostGlowImage;
					if(GUI.enabled == true && boostSoundReady)
						SoundPlayers.effectPlayer.PlayOneShot(boostFullNoise);
					boostSoundReady = false;
				}else if(glowTimer > boostReminderDelay+0.5f){
					boostButtonStyle.normal.background = GUI.skin.GetStyle("boostButton").normal.background;
					boostSoundReady = true;
				}else if(glowTimer > boostReminderDelay+0.0f){
					boostButtonStyle.normal.background = boostGlowImage;
					if(GUI.enabled == true && boostSoundReady)
						SoundPlayers.effectPlayer.PlayOneShot(boostFullNoise);
					boostSoundReady = false;
				}
				else
					boostButtonStyle.normal.background = GUI.skin.GetStyle("boostButton").normal.background;
			}
			else{
				boostButtonStyle.normal.background = GUI.skin.GetStyle("boostButton").normal.background;
			}
						
			// Advanced on the repaint only, since OnGUI runs more than once a frame.
			if(Event.current.type == EventType.Repaint)
				glowTimer = glowTimer + Time.deltaTime;
			
			
			
			// A click spends the boost by resetting the meter and speeding up the car; the
			// button's label is the current boost level.
			if(GUI.Button(new Rect(boostButtonOffset.x, nativeVerticalResolution-boostButtonOffset.y,boostButtonSize.x,boostButtonSize.y),""+curBoostLevel, boostButtonStyle)){
				parentController.ResetBoostMeter();
				playerController.SpeedBoost();
			}
			
			GUI.enabled = enableGUI;
		}
		else{
			// Clamped so that a level beyond the image count shows the last gauge image.
			if(curBoostLevel >= boostGaugeImages.Length)
				curBoostLevel = boostGaugeImages.Length-1;
				
			DrawImageBottomAligned(boostGaugeOffset, boostGaugeImages[curBoostLevel]);
			
			// The offset is lowered by the image's own height, which DrawImageBottomAligned
			// subtracts again, so the image's top lands at nativeVerticalResolution -
			// boostButtonOffset.y, level with the live button.
			DrawImageBottomAligned(new Vector2(boostButtonOffset.x,boostButtonOffset.y-boostButtonInactiveImage.height), boostButtonInactiveImage);

		}

		// Forced on so the mirror, text and wheel draw normally even while enableGUI is off.
		GUI.enabled = true;
		
		//draw rear view mirror
		DrawImageBottomAligned(rearViewMirrorImageOffset, rearViewMirrorImage);
		
		
		// The drive-through text uses the same shadow technique: a black copy offset by (2,2) that
		// keeps the skin colour's alpha, drawn under the normal style.
		GUIStyle driveText = new GUIStyle(guiSkin.GetStyle("driveThrough"));
		driveText.normal.textColor = Color.black;

		driveText.contentOffset = new Vector2(2,2);

		Color fadedColor = driveText.normal.textColor;
		fadedColor.a = guiSkin.GetStyle("driveThrough").normal.textColor.a;
		driveText.normal.textColor = fadedColor;
	
		GUI.Label(new Rect(driveThroughOffset.x, driveThroughOffset.y, 200, 200), driveThrough, driveText);
		
		GUI.Label(new Rect(driveThroughOffset.x, driveThroughOffset.y, 200, 200), driveThrough, "driveThrough");
		
		//Draw steering wheel
		Vector2 steeringWheelPosition = new Vector2((steeringWheelImageOffset.x+steeringWheelImage.width/2.0f)*relativeResolution+viewPortHolderX,
				(nativeVerticalResolution-steeringWheelImage.height-steeringWheelImageOffset.y+steeringWheelImage.height/2.0f)*relativeResolution+viewPortHolderY);

		// Eases toward the steer angle by deltaTime*3 per pass; the image is then rotated by twice
		// the eased angle.
		rotateAngle = Mathf.Lerp(rotateAngle,playerController.FrontLeftWheel.steerAngle, Time.deltaTime*3);
		
		GUIUtility.RotateAroundPivot (rotateAngle*2.0f, steeringWheelPosition);
				
		DrawImageBottomAligned(steeringWheelImageOffset, steeringWheelImage);

		// Rebuilds the plain scaling matrix, dropping the rotation so that later controls draw
		// upright.
		GUI.matrix = Matrix4x4.TRS(new Vector3(viewPortHolderX, viewPortHolderY, 0), Quaternion.identity, new Vector3( relativeResolution, relativeResolution, 1 ));

		GUI.enabled = enableGUI;

		//Draw Music Toggle
		GUI.changed = false;
		// Before the race starts the music control is only a plain button, so musicIsOff cannot
		// change.
		if(!startRace.IsRaceStarted())
			GUI.Button(new Rect(musicToggleOffset.x, nativeVerticalResolution-skipButtonHeight-musicToggleOffset.y,skipButtonWidth,skipButtonHeight),"", "musicToggle");		
		else		
			musicIsOff = GUI.Toggle(new Rect(musicToggleOffset.x, nativeVerticalResolution-skipButtonHeight-musicToggleOffset.y,skipButtonWidth,skipButtonHeight),musicIsOff,"", "musicToggle");
	
		// GUI.changed is cleared just before the music control, so only that control re-applies the
		// music state from musicIsOff.
		if (GUI.changed){
			print("Something pressed");
			if(musicIsOff)
				SoundPlayers.musicPlayer.Pause();
			else
				SoundPlayers.musicPlayer.Play();
		}
		
		
		// Replays the current level's word audio for this bucket and interrupts any speech already
		// playing; clicks before the race starts do nothing.
		if(GUI.Button(new Rect(musicToggleOffset.x-phonicButtonOffset, nativeVerticalResolution-skipButtonHeight-musicToggleOffset.y,skipButtonWidth,skipButtonHeight),"", "phonicButton")){
			if(startRace.IsRaceStarted()){
				SoundPlayers.speachPlayer.Stop();
				SoundPlayers.speachPlayer.clip = Global.WordList.GetWordAudio("short_snd_buc0" + GameState.bucket.ToString() + "_" + 
				                                                              levelStateMachine.levelNumber.ToString());
				SoundPlayers.speachPlayer.Play();
			}
		}
		

		
		//highlight passenger that has not been active for a long time
		if(parentController.inactiveCount > 3){
			// The highlight blinks on a two-second period: the normal image below 1 s, the hover
			// image above 1 s, and past 2 s the timer resets and a sound plays unless the car is
			// spinning. At exactly 1 s nothing is drawn. This block also advances glowTimer, so
			// while the boost reminder runs too, the timer grows twice per repaint.
			if(glowTimer < 1)
				GUI.Label(new Rect(highlightOffset.x, highlightOffset.y, 571, 134), GUI.skin.GetStyle("passengerHighlight").normal.background);
			else if(glowTimer > 1){
				GUI.Label(new Rect(highlightOffset.x, highlightOffset.y, 571, 134), GUI.skin.GetStyle("passengerHighlight").hover.background);
				if(glowTimer > 2){
					glowTimer = 0;
					if(!playerController.IsSpinning())
						SoundPlayers.effectPlayer.PlayOneShot(inactivePassengerNoise);
				}
			}
			if(Event.current.type == EventType.Repaint)
				glowTimer = glowTimer + Time.deltaTime;
		}
		
		//Draw quit and fullscreen buttons
		if(GUI.Button(quitRect, "", "quitButton")){
			// Quitting freezes the game through timeScale and disables the HUD; the overlay below
			// restores both.
			Time.timeScale = 0.0f;
			enableGUI = false;
			soundPlayers.PauseAll();
			quiting = true;
		}
		
		// The image shows the action the button would take: the window image in fullscreen, the
		// screen image otherwise.
		if(Screen.fullScreen){
			if(GUI.Button(screenRect, "", "windowButton")){
				Global.ToggleFullScreen();
			}
		}
		else{
			if(GUI.Button(screenRect, "", "screenButton")){
				Global.ToggleFullScreen();
			}
		}
		
		// Hidden while paused; the locked button drawn in the paused branch takes the same
		// rectangle and resumes play.
		if(!paused){
			if(GUI.Button(pauseRect, "", "pauseButton")){
				Time.timeScale = 0.0f;
				enableGUI = false;
				soundPlayers.PauseAll();
				paused = true;
			}
		}
				
			 
		//Display race start lap count text.
		if(raceStartImage)
			DrawImageBottomAligned(wrongWayImageOffset, raceStartImage); 
		
		//Show Exit Menu
		if(quiting){
			
			// Enabled regardless of enableGUI so the overlay's buttons respond while the rest of
			// the HUD is off; the quit overlay takes precedence over the pause overlay.
			GUI.enabled = true;
			
			GUI.Label(new Rect(0,0,1600,1200), string.Empty, "quitMessage");
			
			if(GUI.Button(quitYesRect, "", "quitYesButton")){
				// timeScale is global and persists across scene loads, so it is restored before
				// leaving.
				Time.timeScale = 1.0f;
				Global.SoundLib.StartMenuBG();
				
				Application.LoadLevel("welcome");
			}
			if(GUI.Button(quitNoRect, "", "quitNoButton")){
				Time.timeScale = 1.0f;
				enableGUI = true;
				soundPlayers.ResumeAll();
				quiting = false;
			}
		}
		else if(paused){
			
			GUI.enabled = true;
			
			if(GUI.Button(pauseRect, "", "pauseButtonLocked")){
				Time.timeScale = 1.0f;

				enableGUI = true;
				soundPlayers.ResumeAll();
				paused = false;
			}
		}

		// Hover sounds start only once the race has begun; mousePos is already in virtual
		// coordinates here.
		if (startRace.IsRaceStarted())
			POCheck(mousePos);

		if (trackNumberAlpha>0)
			DisplayTrackNumber(viewPortHolderX, viewPortHolderY, relativeResolution);
	}
	
	/// <summary>
	/// While set, the image is drawn at wrongWayImageOffset on every pass.
	/// </summary>
	public void SetRaceStartImage(Texture2D aImage){
		raceStartImage = aImage;
	}
	
	/// <summary>
	/// pos.y measures from the bottom of the virtual space to the image's bottom edge; a 200-high
	/// image at y 16 has its top at 1200-200-16 = 984.
	/// </summary>
	public void DrawImageBottomAligned (Vector2 pos, Texture2D image)
	{
		GUI.Label (new Rect(pos.x, nativeVerticalResolution-image.height-pos.y, image.width, image.height), image);
	}
	
	/// <summary>
	/// Positioned by its top-left corner, unlike the bottom-aligned helpers.
	/// </summary>
	public void DrawScoreImage (float posx, float posy, Texture2D image)
	{
		GUI.Label (new Rect(posx, posy, image.width, image.height), image);
	}

	/// <summary>
	/// These text helpers put the label's top pos.y units above the bottom, in a fixed 100x100 box.
	/// </summary>
	public void DrawLabelBottomAligned (Vector2 pos, string text)
	{
		GUI.Label (new Rect(pos.x, nativeVerticalResolution-pos.y, 100, 100), text);
	}
	
	public void DrawPtsTextBottomAligned (Vector2 pos, string text){
		GUI.Label (new Rect(pos.x, nativeVerticalResolution-pos.y, 100, 100), text,"pointsText");
	}
	
	public void DrawTimeTextBottomAligned (Vector2 pos, string text){
		GUI.Label (new Rect(pos.x, nativeVerticalResolution-pos.y, 100, 100), text,"timeText");
	}
	
	public void DrawLabelMiddleAligned (Vector2 pos, string text){
		// With the default 1200, the box starts at x 300 + pos.x and y 600 + pos.y.
		GUI.Label (new Rect(nativeVerticalResolution/2 + pos.x-300, nativeVerticalResolution/2 + pos.y, 1000, 100), text,"bigText");
	}
	
	public void DrawImageBottomRightAligned (Vector2 pos, Texture2D image)
	{
		// Derives the virtual width from the real screen's aspect, for example 1200/1080*1920 ≈
		// 2133, and measures pos.x in from that right edge.
		float nativeHorizontalResolution = nativeVerticalResolution/Screen.height*Screen.width;
		GUI.Label (new Rect(nativeHorizontalResolution-pos.x-image.width, nativeVerticalResolution-image.height-pos.y, image.width, image.height), image);
	}
	
	public void DrawLabelBottomRightAligned (Vector2 pos, string text)
	{
		float nativeHorizontalResolution = nativeVerticalResolution/Screen.height*Screen.width;
		GUI.Label (new Rect(nativeHorizontalResolution-pos.x, nativeVerticalResolution-pos.y, 100, 100), text);
	}
	
	/// <summary>
	/// Lets other components switch the HUD controls on or off; the quit and pause overlays also
	/// write enableGUI.
	/// </summary>
	public void SetGUIEnable(bool enable){
		enableGUI = enable;
	}
	
	/// <summary>
	/// Edge-triggered hover sounds on one shared player: entering a rectangle assigns and starts
	/// its clip, and leaving stops the player, which also stops whatever clip it holds. Quit and
	/// screen clips are assigned but not played while paused, and the yes and no rectangles are
	/// checked only while the quit overlay is up.
	/// </summary>
	public void POCheck(Vector2 mousePos){
		if (quitRect.Contains(mousePos)){
			if (!quitEntered){
				SoundPlayers.poPlayer.clip = quitPO;
				
				if (!paused)
					SoundPlayers.poPlayer.Play();
			}
			quitEntered = true;
		}
		else{
			if (quitEntered)
				SoundPlayers.poPlayer.Stop();
			
			quitEntered = false;
		} 
		
		if (quiting){
			if (quitYesRect.Contains(mousePos)){
				print("quitingyes");
				if (!quitYesEntered){
					print("quitingyesEntered");
					SoundPlayers.poPlayer.clip = quitYesPO;
					SoundPlayers.poPlayer.Play();
				}
				
				quitYesEntered = true;
			}
			else{
				if (quitYesEntered)
					SoundPlayers.poPlayer.Stop();
					
				quitYesEntered = false;
				} 
			
			if (quitNoRect.Contains(mousePos)){
				if (!quitNoEntered){
					SoundPlayers.poPlayer.clip = quitNoPO;
					SoundPlayers.poPlayer.Play();
				}
				
				quitNoEntered = true;
			}
			else{
				if (quitNoEntered)
					SoundPlayers.poPlayer.Stop();
				
				quitNoEntered = false;
			}
		}
		
		if (pauseRect.Contains(mousePos)){
			if (!pauseEntered){
				
				// The clip names the action the button would take: play when paused, pause
				// otherwise.
				if (paused)
					SoundPlayers.poPlayer.clip = playPO;
				else
					SoundPlayers.poPlayer.clip = pausePO;
				
				SoundPlayers.poPlayer.Play();
			}
			pauseEntered = true;
		}
		else{
			if (pauseEntered)
				SoundPlayers.poPlayer.Stop();
			
			pauseEntered = false;
		} 
		
		if (screenRect.Contains(mousePos)){
			if (!screenEntered){
				
				if (Screen.fullScreen)
					SoundPlayers.poPlayer.clip = windowPO;
				else
					SoundPlayers.poPlayer.clip = fullPO;
				
				if (!paused)
					SoundPlayers.poPlayer.Play();
			}
			screenEntered = true;
		}
		else{
			if (screenEntered)
				SoundPlayers.poPlayer.Stop();
			
			screenEntered = false;
		}			
	}

	/// <summary>
	/// Draws the banner over the whole virtual area twice: a black copy at the current alpha, then
	/// a yellow copy shifted 5 units up and left. It relies on the scaling matrix OnGUI has already
	/// set.
	/// </summary>
	public void DisplayTrackNumber(float xShift, float yShift, float scaleFactor){
		Rect rect = new Rect(0, 0, 1600, 1200);
		
		GUIStyle trackNumber = new GUIStyle(guiSkin.GetStyle("trackNumber"));
		trackNumber.normal.textColor = Color.black;
		
		Color fadedColor = trackNumber.normal.textColor;
		fadedColor.a = trackNumberAlpha;
		trackNumber.normal.textColor = fadedColor;
		
		GUI.Label(rect, "Track "+levelStateMachine.levelNumber, trackNumber);
		
		trackNumber.normal.textColor = new Color(1.0f,0.95f,0.0f, trackNumberAlpha);
		trackNumber.contentOffset = new Vector2(trackNumber.contentOffset.x - 5, trackNumber.contentOffset.y - 5);
		GUI.Label(rect, "Track "+levelStateMachine.levelNumber, trackNumber);
	}
	
	/// <summary>
	/// Holds the banner for three seconds, then lowers alpha by 0.02 every 0.02 s, about one second
	/// of fade. WaitForSeconds follows Time.timeScale, so pausing or quitting freezes the fade.
	/// </summary>
	IEnumerator SetAlpha () {
		yield return new WaitForSeconds(3);
		while (trackNumberAlpha>0){
			yield return new WaitForSeconds(0.02f);
			trackNumberAlpha -= 0.02f;
		}
	}
}
