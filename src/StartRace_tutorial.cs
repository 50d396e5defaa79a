/*
 * Starts the tutorial race from Start. After one second it re-enables every AI and player car
 * script and clears their kinematic flag, clears the race start image and starts the race. It then
 * marks the race started, pauses for the first instruction and sets the prompt to 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StartRace_tutorial : MonoBehaviour {
	public Texture2D[] raceStartOverlays;
	
	public AudioClip[] greet;
	public AudioClip startUpSound;
	
	private GameHUD_tutorial HUD;
	private bool isStarted = false;
	private LevelStatus levelStatus;
	private SoundPlayers soundPlayers;
	private Pauser2 pauser;
	public void Awake () {
		HUD = (GameHUD_tutorial) FindObjectOfType(typeof(GameHUD_tutorial));
		levelStatus = (LevelStatus) FindObjectOfType(typeof(LevelStatus));
		soundPlayers = (SoundPlayers) FindObjectOfType(typeof(SoundPlayers));
		pauser = (Pauser2) FindObjectOfType(typeof(Pauser2));
	}
	
	public bool IsRaceStarted() {
		return isStarted;	
	}
	
	public void Start () {
		BeginRace();
	}
	
	public IEnumerator BeginRaceShortIntro () {
		yield return new WaitForSeconds (1);
		ResumeGravity ();
		
		HUD.SetRaceStartImage (null);
		levelStatus.StartTheRace ();
		isStarted = true;
		pauser.PauseGame();
		// Set after PauseGame, so that pause's audio uses whatever prompt the HUD held before. The
		// later UnPauseGame reads 0 and enables part one.
		HUD.instructionPrompt = 0;
	}
	public void BeginRace () {
		StartCoroutine (BeginRaceShortIntro ());
	}
	
	/// <summary>
	/// After one second, disables each AI car's script and makes it kinematic, and stops each
	/// player car with its gravity off.
	/// </summary>
	public IEnumerator StopGravity () {
		yield return new WaitForSeconds (1);
		var allObjects = FindObjectsOfType(typeof(AICar_Script));
		foreach (AICar_Script aiCar in allObjects) {
			aiCar.enabled = false;
			aiCar.rigidbody.isKinematic = true;
		}
		
		// turn player off
		var player = FindObjectsOfType(typeof(PlayerCar_FourWheelDrive));
		foreach (PlayerCar_FourWheelDrive plr in player) {
			plr.enabled = false;
			plr.rigidbody.useGravity = false;
			plr.rigidbody.velocity = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Player gravity is left unchanged here.
	/// </summary>
	public void ResumeGravity () {
		var allObjects = FindObjectsOfType(typeof(AICar_Script));
		foreach (AICar_Script aiCar in allObjects) {
			aiCar.enabled = true;
			aiCar.rigidbody.isKinematic = false;
		}
		
		// turn player back on
		var player = FindObjectsOfType(typeof(PlayerCar_FourWheelDrive));
		foreach (PlayerCar_FourWheelDrive plr in player) {
			plr.enabled = true;
			plr.rigidbody.isKinematic = false;
		}
	}
}
