/*
 * When a collider leaves this trigger, passes the event to the tutorial part that matches the
 * HUD's prompt. Prompt 1 swaps back to part one and calls its Triggered, and prompt 2 calls part
 * two's.
 */
using UnityEngine;

[System.Serializable]
public class trigger : MonoBehaviour {
	private Part1t part1;
	private Part2t part2;
	private Part3t part3;
	private GameHUD_tutorial HUD;
	
	
	// methods
	// Awake
	public void Awake () {
		part1 = (Part1t) FindObjectOfType (typeof(Part1t));
		part2 = (Part2t) FindObjectOfType (typeof(Part2t));
		part3 = (Part3t) FindObjectOfType (typeof(Part3t));
		HUD = (GameHUD_tutorial) FindObjectOfType (typeof(GameHUD_tutorial));
	}

	public void OnTriggerExit (Collider other){
			if (HUD.instructionPrompt == 1) {
				part2.enabled = false;
				part1.enabled = true;
				part1.Triggered();
			}
			if (HUD.instructionPrompt == 2) {
				part2.enabled = true;
				part2.Triggered();
			}
	}
}
