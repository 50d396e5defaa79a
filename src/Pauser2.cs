/*
 * Freezes and unfreezes the player for tutorial instructions and chooses which tutorial part is
 * active. PauseGame shows slide 1 of the HUD's current prompt, plays its audio and makes the
 * player's rigidbody kinematic with gravity off. UnPauseGame reverses that, then calls SetPart
 * with the prompt just shown.
 */
using UnityEngine;

[System.Serializable]
public class Pauser2 : MonoBehaviour {
	// get player
	private GameObject player;
	private StartRace_tutorial startRace;

	public bool tripped = false;
	public int instructionPrompt;
	public bool reset = true;
	public GameObject resetTarget;
	
	// parts
	private Part1t part1;
	private Part2t part2;
	private Part3t part3;
	
	// audio
	private bool audioPlayed = false;

	// HUD
	private GameHUD_tutorial HUD;

	public void Awake () {
		// player info
		player = GameObject.FindWithTag ("Player");
		startRace = (StartRace_tutorial) FindObjectOfType (typeof(StartRace_tutorial));
		
		// HUD
		HUD = (GameHUD_tutorial) FindObjectOfType (typeof(GameHUD_tutorial));
		
		// parts
		part1 = (Part1t) FindObjectOfType (typeof(Part1t));
		part2 = (Part2t) FindObjectOfType (typeof(Part2t));
		part3 = (Part3t) FindObjectOfType (typeof(Part3t));
		
		// disable parts
		part1.enabled = false;
		part2.enabled = false;
		// All three parts start disabled, and SetPart enables them one at a time as prompts are
		// dismissed.
		part3.enabled = false;
	}
	
	public void PauseGame () {// a general method to freeze any and all movement
		HUD.SetGUIEnable (false);
		HUD.paused = true;
		HUD.instructionSlideNumber = 1;
		
		HUD.PlayAudio (HUD.instructionPrompt, HUD.instructionSlideNumber);
		player.rigidbody.useGravity = false;
		player.rigidbody.isKinematic = true;
		player.rigidbody.freezeRotation = true;
	}
	public void UnPauseGame () {// a general method to unfreeze any movement
		HUD.SetGUIEnable(true);
		HUD.paused = false;
		
		player.rigidbody.useGravity = true;
		player.rigidbody.isKinematic = false;
		player.rigidbody.freezeRotation = false;
		
		SetPart (HUD.instructionPrompt);
	}
	/// <summary>
	/// Prompt 0 starts part one. Prompt 1 hands over to part two after setting the explode distance
	/// of part one's word ball to 30, so that ball must exist. Prompt 2 hands over to part three,
	/// and prompt 3 disables it. Any other value changes nothing.
	/// </summary>
	public void SetPart (int currentPrompt) {
		if (currentPrompt == 0) {
			part1.enabled = true;
		} else if (currentPrompt == 1) {
			(part1.wordBall.GetComponent (typeof(ballExplode)) as ballExplode).dist = 30;
			part1.enabled = false;
			part2.enabled = true;
		}else if (currentPrompt == 2) {
			part2.enabled = false;
			part3.enabled = true;
		} else if (currentPrompt == 3) {
			part3.enabled = false;
		}
	}
}
