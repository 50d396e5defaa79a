/*
 * Runs the first tutorial step. Once the player has steered both left and right, it waits three
 * seconds and pauses on instruction prompt 1. While that prompt's first slide is shown and no word
 * ball exists, it spawns a "cat" ball above the spawn point nearest a spot ahead of the player and
 * moves the trigger there. Triggered replaces the ball and replays the instruction audio.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Part1t : MonoBehaviour {
	// classes to be used
	private Pauser2 pauser;
	private GameHUD_tutorial HUD;

	public GameObject wordBallPrefab;
	public GameObject trigger;

	private bool wentLeft = false;
	private bool wentRight = false;
	private bool finished = false;

	
	private Vector3 wbLocation;
	
	// locatioines
	public GameObject locations;
	/// <summary>
	/// GetComponentsInChildren includes the parent's own Transform, so it can also be picked as a
	/// spawn point.
	/// </summary>
	private Object[] locationArray;
	private GameObject player;
	
	public GameObject wordBall;
	public void Awake () {
		pauser = (Pauser2)GetComponent (typeof(Pauser2));
		HUD = (GameHUD_tutorial)FindObjectOfType (typeof(GameHUD_tutorial));
		
		// locations
		locationArray = locations.GetComponentsInChildren (typeof(Transform));
		player = GameObject.FindWithTag ("Player");
		
		// Hidden until a word ball is spawned.
		trigger.active = false;
	}

	public void Update () {

		if (Input.GetAxis ("Horizontal") < 0) {wentLeft = true;}
		if (Input.GetAxis ("Horizontal") > 0) {wentRight = true;}
		// finished makes the pause coroutine start only once, although both direction flags stay
		// set.
		if (!finished && wentRight && wentLeft) {
			finished = true;
			// pausing games and playing the audio
			StartCoroutine (PlayPartOne ());
		}
		
		if (HUD.paused && HUD.instructionSlideNumber == 1 && !wordBall) SpawnWordBallOne ();

	}
	
	public IEnumerator PlayPartOne () {
		yield return new WaitForSeconds (3);
		HUD.instructionPrompt = 1;
		pauser.PauseGame ();
	}
	
	
	public void SpawnWordBallOne () {
		float closestDist = 100000; // start out with a really large number to start comparing to
		// The target point is 30 units along the player's facing. The trigger moves to each closer
		// candidate and ends on the nearest, e.g. points 12 and then 5 away end at the 5 one, with
		// the ball 10 units above it.
		Vector3 wbLocationTemp = player.transform.position + player.transform.forward * 30;
		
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
		
		wordBall = Instantiate (wordBallPrefab, wbLocation, Quaternion.identity) as GameObject;
		(wordBall.GetComponent (typeof(ballExplode)) as ballExplode).dist = 0.1f;
		(wordBall.GetComponent (typeof(Pickup)) as Pickup).word = "cat";
		wordBall.transform.LookAt (player.transform);
	}
	public void DeSpawnWordBallOne () {
		Destroy (wordBall);
	}
	
	public void Triggered() {
		DeSpawnWordBallOne ();
		pauser.PauseGame ();
		HUD.instructionSlideNumber = 0;
		HUD.PlayAudio (HUD.instructionPrompt, HUD.instructionSlideNumber);
		trigger.active = false;
		SpawnWordBallOne ();
	}
}
