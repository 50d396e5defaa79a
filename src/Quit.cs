/*
 * Runs the quit and screen-mode controls. It receives ButtonClick names from the buttons, shows or
 * hides a quit confirmation, and rescales its five GUITextures on every OnGUI call. Awake records
 * each texture's pixelInset as laid out for a 1024×768 area. OnGUI then derives a scale factor
 * from the current screen, and ChangeInset maps each recorded inset onto a centred, scaled copy of
 * that area. Opening the confirmation turns off the GUI and HUD and pauses sounds, and No turns
 * them back on.
 */
using UnityEngine;

public class Quit : MonoBehaviour
{
	public GUITexture quitMessage;
	public GUITexture yesButton;
	public GUITexture noButton;
	public GUITexture quitButton;
	public GUITexture screenButton;
	
	public AudioClip quitMessageSound;
	
	private GameHUD GUIScript;
	private SoundPlayers soundPlayers;
	
	//original insets of the gui components (when loaded into the game)
	private Rect quitMessageOriginalInset;
	private Rect yesButtonOriginalInset;
	private Rect noButtonOriginalInset;
	private Rect quitButtonOriginalInset;
	private Rect screenButtonOriginalInset;
	//scaling factor between original and current resolution
	private float scaleFactor;

	
	/// <summary>
	/// Stores the start insets once; OnGUI always scales from these copies and never from the live
	/// insets, so scaling does not compound from call to call.
	/// </summary>
	public void Awake()
	{
		GUIScript = GameObject.FindObjectOfType(typeof(GameHUD)) as GameHUD;
		soundPlayers = GameObject.FindObjectOfType(typeof(SoundPlayers)) as SoundPlayers;
		
		//asssign the original insets of the gui components
		quitMessageOriginalInset = quitMessage.pixelInset;
		yesButtonOriginalInset = yesButton.pixelInset;
		noButtonOriginalInset = noButton.pixelInset;
		quitButtonOriginalInset = quitButton.pixelInset;
		screenButtonOriginalInset = screenButton.pixelInset;
	}

	public void OnGUI()
	{
		// A screen wider than 4:3 fits the 1024×768 area to its height, and a narrower one fits it
		// to its width. Example: 1920×1080 gives 1.78, so scaleFactor = 1080/768 = 1.40625.
		var deviceAspectRatio = (float)Screen.width / (float)Screen.height;
		//original ratio for the game window is 4/3
		if(deviceAspectRatio >= 4f/3f)
			scaleFactor = (float)Screen.height/768;
		else if(deviceAspectRatio < 4f/3f)
			scaleFactor = (float)Screen.width/1024;
			
		ChangeInset(quitMessage, quitMessageOriginalInset);
		ChangeInset(yesButton, yesButtonOriginalInset);
		ChangeInset(noButton, noButtonOriginalInset);
		ChangeInset(quitButton, quitButtonOriginalInset);
		ChangeInset(screenButton, screenButtonOriginalInset);
	}
			
	//recalculate the insets of a gui object given the original insets and the scale factor
	public void ChangeInset(GUITexture texture, Rect original)
	{
		// Centres the scaled area horizontally. At 1920×1080 with factor 1.40625 the area is 1440
		// wide, so every x is shifted by (1920 − 1440)/2 = 240.
		var xInset = original.x * scaleFactor + ((Screen.width - 1024 * scaleFactor) /2 );
		// pixelInset is a Rect struct, so it must be read, changed and written back for the change
		// to take effect.
		var inset = texture.pixelInset;
		inset.x = xInset;
		texture.pixelInset = inset;

		// Centres vertically in the same way; at 1920×1080 the scaled height is exactly 1080, so
		// the y offset is 0.
		var yInset = original.y * scaleFactor + ((Screen.height - 768 * scaleFactor) /2);
		inset = texture.pixelInset;
		inset.y = yInset;
		texture.pixelInset = inset;

		var width = original.width * scaleFactor;
		inset = texture.pixelInset;
		inset.width = width;
		texture.pixelInset = inset;

		var height = original.height * scaleFactor;
		inset = texture.pixelInset;
		inset.height = height;
		texture.pixelInset = inset;
	}
	
	/// <summary>
	/// Handles the names Quit, Yes, No and Screen; any other name does nothing.
	/// </summary>
	public void ButtonClick(string name)
	{
		if (name == "Quit")
		{
			AudioSource.PlayClipAtPoint(quitMessageSound, new Vector3(0,0,0)); 
			// GUI, HUD and sound are switched off before the dialog appears, and the No branch
			// switches each back on.
			GUI.enabled = false;
			
			if (GUIScript)
				GUIScript.SetGUIEnable(false);
			if (soundPlayers)
				soundPlayers.PauseAll();
			
			Toggle(true);
		}
		else if (name == "Yes")
			Application.Quit();
		else if (name == "No")
		{
			Time.timeScale = 1;
			GUI.enabled = true;

			if (GUIScript)
				GUIScript.SetGUIEnable(true);
			if (soundPlayers)
				soundPlayers.ResumeAll();
			
			Toggle(false);
		}
		else if (name == "Screen")
		{
			// Leaving full screen drops to a 1024×768 window; returning uses Global.origWidth and
			// Global.origHeight in full screen.
			if (Screen.fullScreen)
				Screen.SetResolution(1024,768,false);
			else
				Screen.SetResolution(Global.origWidth, Global.origHeight, true);
		}
	}
	
	/// <summary>
	/// Shows or hides only the message and its Yes and No buttons; the quit and screen buttons stay
	/// as they are.
	/// </summary>
	public void Toggle(bool state)
	{
		quitMessage.enabled = state;
		yesButton.enabled = state;
		noButton.enabled = state;
	}
}
