using UnityEngine;

[System.Serializable]
public class Global : MonoBehaviour 
{
	// This will always exist as the game runs
	
	static public SoundLibrary SoundLib;
	static public DriverLibrary DriverInfo;
	static public WordListController WordList;
	static public GameState Game;
    static public int origWidth;
    static public int origHeight;
    static public int origMask;
    static public int maskCountDown;
    static public bool tutorialComplete;
	
	// Called when the game first starts, find objects
	public void Awake()
	{
        // save original resolution and make window full screen
        origWidth = Screen.currentResolution.width;
        origHeight = Screen.currentResolution.height;
        // Records the desktop resolution first so ToggleFullScreen can return to it later.
        Screen.SetResolution(origWidth, origHeight, true);
        tutorialComplete = false;
        maskCountDown = 0;
        
        
		// Don't destroy this on loading a new level
		DontDestroyOnLoad(this);
		
		//Find Sound Library
		SoundLib = FindObjectOfType(typeof(SoundLibrary)) as SoundLibrary;
		
		//Find driver and score library
    	DriverInfo = FindObjectOfType(typeof(DriverLibrary)) as DriverLibrary;
		
		//Find Random Word List
		WordList = FindObjectOfType(typeof(WordListController)) as WordListController;
		
		//Find game state object
		Game = FindObjectOfType(typeof(GameState)) as GameState;
		
        
        // SoundLib must already be found by this point, or StartMenuBG throws.
        Application.LoadLevel("main_menu");
		SoundLib.StartMenuBG();
		
	}
    
    // function to call from anywhere that will toggle fullscreen.
    // also temporarily black out the screen to hide smoking/glitchy
    // resolution switch
    public static void ToggleFullScreen()
    {
        // Hides every layer behind a black clear for 30 OnGUI calls while the resolution changes.
        // Windowed mode is fixed at 1024x768.
        if (Screen.fullScreen) {
            Screen.SetResolution(1024, 768, false);
            Camera.main.cullingMask = 0;
            maskCountDown = 30;
            Camera.main.clearFlags = CameraClearFlags.SolidColor;
            Camera.main.backgroundColor = Color.black;
    
        } else {
            Screen.SetResolution(origWidth, origHeight, true);
            Camera.main.cullingMask = 0;
            maskCountDown = 30;
            Camera.main.clearFlags = CameraClearFlags.SolidColor;
            Camera.main.backgroundColor = Color.black;
        }   
    }
    
    public void OnGUI()
    {
        // turn screen mask off after countdown.
        if ((Camera.main.cullingMask == 0) && maskCountDown <= 0)
        {
            Camera.main.cullingMask = -1;
            Camera.main.clearFlags = CameraClearFlags.Skybox;
            maskCountDown = 0;
        }
        if (maskCountDown > 0)
        {
            maskCountDown--;
        }
        
    }
}
