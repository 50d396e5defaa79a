using UnityEngine;

[System.Serializable]
public class Part2t : MonoBehaviour {
	// classes to be used
	private Pauser2 pauser;
	private GameHUD_tutorial HUD;
	private ParentInteractionController parentController;
	private SoundPlayers soundPlayers;
	// game object variables
	// locations
	public GameObject locations;
	private Object[] locationArray;
	// word balls
	public GameObject wordBallPrefab;
	public GameObject wordBall1;
	// word ball trigger
	public GameObject trigger;
	// other
	private GameObject player;
	// idle sound
	public AudioClip idleSound;
	public float idleTimer;
	public float starterIdleTimer = 20;
	public float idleTimerUpper;
	public bool idleSet = false;
	public Texture2D[] passengerScreen;
	// boolean flag
	private bool frozen = false;
	private string word = "car";

	// methods
	// Awake
	public void Awake () {
		pauser = (Pauser2)GetComponent (typeof(Pauser2));
		parentController = (ParentInteractionController) FindObjectOfType (typeof(ParentInteractionController));
		HUD = (GameHUD_tutorial) FindObjectOfType (typeof(GameHUD_tutorial));
		
		// locations
		locationArray = locations.GetComponentsInChildren (typeof(Transform));
		player = GameObject.FindWithTag ("Player");
		
		soundPlayers = (SoundPlayers)FindObjectOfType (typeof(SoundPlayers));
	}
	
	// Update
	public void Update() {
		
		// Idle prompt: SetTimer fixes a deadline 30 real seconds ahead once; when it and the start
		// delay have passed, the idle clip plays and the deadline is re-armed.
		if (HUD.instructionSlideNumber == 3 && HUD.instructionPrompt == 2 && !SoundPlayers.speachPlayer.isPlaying) {
			SetTimer ();
			// Real time is used because timeScale is 0 during this prompt, so scaled timers would
			// not advance.
			idleTimer = Time.realtimeSinceStartup - starterIdleTimer;
			if (idleTimerUpper <= idleTimer) {
				SoundPlayers.speachPlayer.PlayOneShot (idleSound);
				// After the first idle clip the start delay drops to 0, so only the 30-second
				// deadline spaces later clips.
				starterIdleTimer = 0;
				idleSet = false;
			}
		}
	}
	// LateUpdate
	public void LateUpdate () {
		// detects if a scramble is currently being run, if so, always pause the game
		if (parentController.GetCurrentWordScrambled ().Length > 0 && !frozen) {
			PlayPartTwo ();
		}
	}
	
	public void PlayPartTwo (){// play part two start up sounds
		frozen = true;
		HUD.instructionPrompt = 2;
		pauser.PauseGame ();
		// Set after PauseGame so the whole simulation stops, not just the player's rigidbody.
		Time.timeScale = 0;
	} // PlayPartTwo
	
	public void PlayPartTwoA () { // spawn a new word ball
		Vector3 wbLocation = default(Vector3);
		// find location for new instantiation
		float closestDist = 100000; // start out with a really large number to start comparing to
		// Uses a point 45 units ahead, farther than stage one's 30, with the same nearest-location
		// search.
		Vector3 wbLocationTemp = player.transform.position + player.transform.forward * 45;
		
		foreach (Transform tempTrans in locationArray) {
			if (Vector3.Distance (wbLocationTemp, tempTrans.position) < closestDist) {
				closestDist = Vector3.Distance (wbLocationTemp, tempTrans.position);
				// the location of the word ball is just above the closest location
				wbLocation = tempTrans.position + Vector3.up * 10;
				
				trigger.active = true;
				trigger.transform.rotation = tempTrans.rotation;
				trigger.transform.position = tempTrans.position;
			}
		}
		
		// spawn in the ball and assign a real word with letters to it
		wordBall1 = Instantiate (wordBallPrefab, wbLocation, Quaternion.identity) as GameObject;
		(wordBall1.GetComponent (typeof(ballExplode)) as ballExplode).dist = 30;
		(wordBall1.GetComponent (typeof(Pickup)) as Pickup).word = word;
		
		// Toggles the word for the next spawn, so consecutive balls go car, cow, car, ...
		if (word == "car") word = "cow";
		else word = "car";
		// also look at player
		wordBall1.transform.LookAt (player.transform);
		} // PlayPartTwoA
		
		public void OnGUI () { // HUD
			// GUI stays off while slides 0 and 1 of prompt 2 play; on slide 3 the continue button
			// appears only after some boost is earned.
			if (HUD.instructionSlideNumber == 0 && HUD.instructionPrompt == 2 && HUD.paused) { // if we are still reading the instruction, dont show the gui
				HUD.SetGUIEnable(false);
			} else if (HUD.instructionSlideNumber == 1 && HUD.instructionPrompt == 2 && HUD.paused) {
				HUD.SetGUIEnable(false);
			} else if (HUD.instructionSlideNumber == 3 && HUD.instructionPrompt == 2){
				HUD.SetGUIEnable(true);

				if (parentController.CurrentBoostLevel () > 0)
					HUD.ContinueButton ();
				else
					HUD.enableTutGUI = false;
			}
			
			// Refreshed every OnGUI call so the passenger image tracks the current attempt.
			HUD.prompt2[3] = SetPassengerOutline ();
		} // OnGUI
	
	/// <summary>
	/// Returns image 1 when no boost is earned and any letter typed so far differs from the word,
	/// else image 0.
	/// </summary>
	public Texture2D SetPassengerOutline(){
		// Indexes GetCurrentWord by the attempt's positions, so the attempt must be no longer than
		// the word.
		for (int j = 0; j < parentController.GetCurrentUnscrambleAttempt().Length; j++) { // if they are wrong, then its in attempt mode
			if (parentController.CurrentBoostLevel() == 0 && parentController.GetCurrentUnscrambleAttempt()[j] != parentController.GetCurrentWord()[j]){
				return passengerScreen[1];
			}
		}
		return passengerScreen[0];
	}
	
	public void Triggered () {
		//also wait until after player is not within trigger distance to play speach
		if (wordBall1)
			HUD.PlayAudio (1, 0);
		Destroy (wordBall1);
		trigger.active = false;
		PlayPartTwoA ();

	}
	public void SetTimer() {
		if (!idleSet) {
			idleTimerUpper = Time.realtimeSinceStartup + 30;
			idleSet = true;
		}
	}
}
