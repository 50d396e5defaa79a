using UnityEngine;

[System.Serializable]
public class Part3t : MonoBehaviour {
	// classes to be used
	private Pauser2 pauser;
	public GameObject trigger;
	private GameHUD_tutorial HUD;
	private ParentInteractionController parentController;
	
	// game object variables
	// boolean flag
	private bool frozen = false;
	
	// methods
	// Awake
	public void Awake () {
		pauser = (Pauser2)GetComponent (typeof(Pauser2));
		parentController = (ParentInteractionController) FindObjectOfType (typeof(ParentInteractionController));
		HUD = (GameHUD_tutorial) FindObjectOfType (typeof(GameHUD_tutorial));
	}
	// Update
	public void Update() {
		
		// Checked every frame but acts once because frozen is set in PlayPartThree.
		if (parentController.CurrentBoostLevel () > 2 && !frozen) {
			trigger.active = false;
			PlayPartThree ();
		}
	}
	
	public void PlayPartThree (){// play part three start up sounds
		frozen = true;
		HUD.instructionPrompt = 3;
		pauser.PauseGame ();
		Time.timeScale = 0;
	} // PlayPartThree
	
	public void OnGUI () { // HUD
		if (frozen && HUD.instructionSlideNumber == 1) {
			HUD.SetGUIEnable(true);
			HUD.enableTutGUI = false;
		}
	} // OnGUI
}
