/*
 * Drives the championship-select menu: it lays out a 1024x768 design on any screen size by scaling
 * it uniformly and centering it with side or top bars, draws an unlock-progress label under each
 * championship button, and turns button clicks into a championship choice. Awake caches every
 * texture's authored inset and every button's authored position, builds the per-button status
 * text, then does a first layout. OnGUI redoes the layout every frame from those cached originals,
 * so resolution changes such as a fullscreen toggle are picked up without the scale compounding.
 * ButtonClick writes the chosen bucket and title into GameState before loading the next level.
 */
using UnityEngine;

[System.Serializable]
public class ChampionshipScreen : MonoBehaviour 
{
    // reference to quit message
    public GUITexture quitMessage;
    
	// Background and all the buttons will use this
	private GUITexture background;
	/// <summary>
	/// Cached authored size so each resize multiplies the original, not an already scaled, inset.
	/// </summary>
	private Rect backgroundOriginalInset;
	
	// Collection of buttons and their textures
	private GUITexture[] buttonTextures;
	/// <summary>
	/// Parallel to buttonTextures by index; StretchKeepAspect recomputes every inset from these
	/// values.
	/// </summary>
	private Rect[] buttonTexturesOriginalInset;
	private GameObject[] buttons;
	/// <summary>
	/// Parallel to buttons by index; both button moves and label placement in OnGUI read from it.
	/// </summary>
	private Vector3[] buttonOriginalPosition;
	
	// Target resolution for stretch calculation
	private float targetResolutionWidth = 1024;
	private float targetResolutionHeight = 768;
	/// <summary>
	/// Pixels per design unit, taken from whichever screen axis limits the 4:3 area.
	/// </summary>
	private float scaleFactor;
    
    // Text that shows what tracks player has unlocked
    private string[] statusText;
    public Font textFont;
    private GUIStyle textStyle;
    public Vector2 textOffset;
	
	public void Awake()
	{
		background = GameObject.Find("Background").GetComponent(typeof(GUITexture)) as GUITexture;
		backgroundOriginalInset = background.pixelInset; // cache for scalling
		
		
		buttonTextures = GameObject.Find("Buttons").GetComponentsInChildren<GUITexture>();
		buttonTexturesOriginalInset = new Rect[buttonTextures.Length];
		for(int i=0; i<buttonTexturesOriginalInset.Length; i++)
		{
			buttonTexturesOriginalInset[i] = buttonTextures[i].pixelInset;
		}
		
		buttons = GameObject.FindGameObjectsWithTag("Button");
		buttonOriginalPosition = new Vector3[buttons.Length];
		for(int i = 0; i < buttons.Length; i++)
		{
			buttonOriginalPosition[i] = buttons[i].transform.position; // Cache for scalling
		}
        
        // for each button associated with a championship, get status text
        string[] names = new string[6] {"Keith","Hector","Jess","Lisa","Shock","Pranksters"};
        // Indexed by a button's place in buttons, not by championship, so OnGUI can draw entry i
        // under buttons[i]; a button whose name is not in names, such as Back, keeps a null entry.
        statusText = new string[6];
        for (int i = 1; i <= 6; i++)
        {
            // Bucket i belongs to names[i-1], so bucket 2 fills the entry of the button named
            // "Hector"; the count runs from 1 to 8.
            int tracks = Global.DriverInfo.GetUnlockedTracks(i);
            for (int j = 0; j < 6; j++)
            {
                if(buttons[j].name == names[(i-1)])
                {
                    statusText[j] = tracks + " of 8 tracks unlocked.";
                }
            }
        }
        
        // generate text
        textStyle = new GUIStyle();
        textStyle.font = textFont;
        textStyle.normal.textColor = Color.white;
        // Lower-left anchoring makes the text sit on the bottom edge of the label rect placed in
        // OnGUI.
        textStyle.alignment = TextAnchor.LowerLeft;
		StretchKeepAspect();
	}
	
	public void ButtonClick(string name)
	{
		if(name == "Back"){
			Application.LoadLevel("welcome");
		}
		else{
			
			// Each championship name picks bucket 1 to 6; any other name leaves GameState as it
			// was and still loads choose_track.
			if(name == "Keith")
			{
				GameState.bucket = 1;
                GameState.championshipName = "Crush It! With Keith";
			}
			else if(name == "Hector")
			{
				GameState.bucket = 2;
                GameState.championshipName = "Hector's Highway Hijinks";
			}
			else if(name == "Jess")
			{
				GameState.bucket = 3;
                GameState.championshipName = "Jess's Mega Jump";
			}
			else if(name == "Lisa")
			{
				GameState.bucket = 4;
                GameState.championshipName = "Lisa's Lightening Bolt";
			}
			else if(name == "Shock")
			{
				GameState.bucket = 5;
                GameState.championshipName = "Shred It! With Shock";
			}
			else if(name == "Pranksters")
			{
				GameState.bucket = 6;
                GameState.championshipName = "The Pranksters' Party Bus";
			}

			Application.LoadLevel("choose_track");
        }
	}
		
	// Stretch Keep Aspect Ratio
	public void StretchKeepAspect()
	{
		float resolutionRatio 	= (float)Screen.width/(float)Screen.height;
		float desiredRatio		= 4f/3f;
		
		//Screen is at least as wide as original, so we are vertically constraind
		if( resolutionRatio >= desiredRatio ){ 
			
			// Wider than 4:3, so height decides the scale and the spare width is split into side
			// bars: at 1920x1080 the scale is 1080/768 = 1.40625, the scaled width is 1440, and
			// inset is (1920-1440)/2 = 240.
			scaleFactor = (float)Screen.height/targetResolutionHeight;
			
			float inset = (Screen.width-targetResolutionWidth*scaleFactor)/2f;
			
			background.pixelInset = new Rect( inset, 0, background.pixelInset.width, background.pixelInset.height);
			
		}
		else //screen is higher than original aspect ratio,
		{
			// Taller than 4:3, so width decides the scale: at 1024x1024 it is 1, and the top inset
			// is (1024-768)/2 = 128.
			scaleFactor = (float)Screen.width/targetResolutionWidth;


			background.pixelInset = new Rect( 0, background.pixelInset.y, background.pixelInset.width, background.pixelInset.height);
			
			float inset = (Screen.height-targetResolutionHeight*scaleFactor)/2f;
			background.pixelInset = new Rect(background.pixelInset.x, inset, background.pixelInset.width, background.pixelInset.height);
		}
		// resize buttons and their boxes 
		for(int i = 0; i < buttonTextures.Length; i++)
		{
			Rect buttonInset = buttonTextures[i].pixelInset;
			
			// Authored offset times the scale, plus half of the spare width; at 1920x1080 an
			// authored x of 100 lands at 100*1.40625 + 240 = 380.6 pixels. The y offset works the
			// same way and adds nothing there because the height is fully used.
			float xPixel = buttonTexturesOriginalInset[i].x*scaleFactor + (Screen.width-targetResolutionWidth*scaleFactor)/2;
			buttonInset.x = xPixel;
			
			float yPixel = buttonTexturesOriginalInset[i].y*scaleFactor + (Screen.height-targetResolutionHeight*scaleFactor)/2;
			buttonInset.y = yPixel;
			
			float width = buttonTexturesOriginalInset[i].width*scaleFactor;
			buttonInset.width = width;
			
			float height = buttonTexturesOriginalInset[i].height*scaleFactor;
			buttonInset.height = height;
			
			buttonTextures[i].pixelInset = buttonInset;
		}
			
		// resize background		
		Rect backgroundInset = background.pixelInset;
		// Only the size is scaled here; the position was set in the branch above.
		float backgroundWidth = backgroundOriginalInset.width*scaleFactor;
		backgroundInset.width = backgroundWidth;
					
		float backgroundHeight = backgroundOriginalInset.height*scaleFactor;
		backgroundInset.height = backgroundHeight;
		background.pixelInset = backgroundInset;
	
	}
	
	
	public void OnGUI(){
		
		// Relayout every GUI call so a resolution change takes effect at once.
		StretchKeepAspect();
		
		float resolutionRatio 	= (float)Screen.width/(float)Screen.height;
		
		float scale = 0;
		float topPadding = 0;
		float leftPadding = 0;

		if( resolutionRatio >= 4f/3f ) // screen is wider
		{
			// The same scale and padding as StretchKeepAspect; the matrix built from them lets
			// labels be placed in 1024x768 design units.
			scale = (float)Screen.height/targetResolutionHeight;
			leftPadding = (Screen.width-targetResolutionWidth*scale)/2;
			
			topPadding = 0;
		}
		else if (resolutionRatio < 4f/3f) // screen is taller
		{
			scale = (float)Screen.width/targetResolutionWidth;
			leftPadding = 0; 
			
			topPadding = (Screen.height-targetResolutionHeight*scale)/2;
		}
			
		// scale the matrix, it applies to all subsequent OnGUI draw calls in this class' OnGUI function	
		GUI.matrix = Matrix4x4.TRS( new Vector3(leftPadding,topPadding,0), Quaternion.identity, new Vector3(scale,scale,1) );
        
        // move buttons according to screen resolution
		for(int i = 0; i < buttons.Length; i++)
		{
			Vector3 buttonPosition = buttons[i].transform.position;
			
			// Scales the authored position by the share of the screen that the scaled design
			// covers: at 1920x1080 that share is 1024*1.40625/1920 = 0.75 horizontally and
			// 768*1.40625/1080 = 1 vertically.
			float positionX = buttonOriginalPosition[i].x*targetResolutionWidth*scale/Screen.width;
			buttonPosition.x = positionX;
			
			float positionY = buttonOriginalPosition[i].y*targetResolutionHeight*scale/Screen.height;
			buttonPosition.y = positionY;
			
			buttons[i].transform.position = buttonPosition;
		}
        
        // write party status text
        if (!quitMessage.enabled) {
            // for each button, draw some sweet ass text
            for(int i = 0; i < buttons.Length; i++)
            {
                // Label placement is in design units and reads only the cached positions, so it
                // does not drift with the per-frame button moves.
                float posX = buttonOriginalPosition[i].x*targetResolutionWidth
                    + textOffset.x;
                // Flips the bottom-up position into GUI's top-down space, then raises the
                // 231-unit-high rect by its height so its bottom edge sits at the button; an
                // authored y of 0.5 gives 384 - 231 = 153 as the top.
                float posY = (1-buttonOriginalPosition[i].y)*targetResolutionHeight
                           - 231f
                           + textOffset.y;
                Rect textPosition = new Rect(posX, posY, 256f, 231f);
                GUI.Label (textPosition, statusText[i], textStyle);
            }
        }
	}
}
