/// <summary>
/// Runs the team-entry screen. It rescales the background and button art to fit the current screen,
/// plays a chain of spoken prompts, and collects a driver name and then a passenger name. Awake
/// caches the authored insets and positions once. StretchKeepAspect and OnGUI then recompute every
/// size and position from those cached values on each GUI pass, so repeated passes never compound.
/// ButtonClick drives the flow by button name: Continue opens the driver prompt, each OK with text
/// registers the name through Global.DriverInfo, and the second success stores both identities in
/// DriverLibrary and loads the welcome scene.
/// </summary>
[System.Serializable]
public class TeamDescriptionScreen : UnityEngine.MonoBehaviour{

	/// <summary>
	/// While enabled, OnGUI draws no name field at all.
	/// </summary>
	public UnityEngine.GUITexture quitMessage;
	public UnityEngine.AudioClip addDriverSound;
	/// <summary>
	/// Found by name in Awake; its inset is resized from backgroundOriginalInset on every
	/// StretchKeepAspect call.
	/// </summary>
	private UnityEngine.GUITexture background;
	private UnityEngine.Rect backgroundOriginalInset;
	/// <summary>
	/// GUITextures under the Buttons object and their insets as authored for 1024x768, paired by
	/// index: slot i of the Rect array belongs to element i of the list.
	/// </summary>
	private UnityScript.Lang.Array buttonTextures;
	private UnityEngine.Rect[] buttonTexturesOriginalInset;
	/// <summary>
	/// Objects found by tag rather than by parent, with their starting positions paired by index;
	/// OnGUI rewrites the positions from these originals.
	/// </summary>
	private UnityScript.Lang.Array buttons;
	private UnityEngine.Vector3[] buttonOriginalPosition;
	/// <summary>
	/// Design resolution that every inset, position and GUI rect on this screen is laid out in;
	/// both values are set in the constructor.
	/// </summary>
	private float targetResolutionWidth;
	private float targetResolutionHeight;
	/// <summary>
	/// Screen pixels per design pixel, set by StretchKeepAspect from whichever screen side limits
	/// the 4:3 area.
	/// </summary>
	private float scaleFactor;
	private UnityEngine.GUIStyle nameEnteredStyle;
	/// <summary>
	/// Whichever of these two prompt textures is enabled tells OnGUI which name is being typed and
	/// tells ButtonClick which role an OK registers.
	/// </summary>
	public UnityEngine.GUITexture enterNewDriver;
	public UnityEngine.GUITexture enterNewPassenger;
	/// <summary>
	/// Text currently in the name field; it is cleared after each accepted name.
	/// </summary>
	public string nameEntered;
	public UnityEngine.Vector2 nameEnteredPos;
	private UnityEngine.GUIStyle textStyle;
	public UnityEngine.Font nameEnteredFont;
	public UnityEngine.Font textFont;
	public UnityEngine.GUITexture okButton;
	public UnityEngine.GUITexture popUpQuitButton;
	public UnityEngine.Vector2 instructionPos;
	public UnityEngine.GUIStyle instructionStyle;
	private UnityEngine.Vector2[] buttonPos;
	public UnityEngine.AudioClip titleAudio;
	public UnityEngine.AudioClip descriptionAudio;
	public UnityEngine.AudioClip driverAudio;
	public UnityEngine.AudioClip passengerAudio;
	/// <summary>
	/// Added at runtime in Awake; its clip doubles as the state of the spoken-prompt chain that
	/// OnGUI advances.
	/// </summary>
	private UnityEngine.AudioSource audioSource;
	public TeamDescriptionScreen(){
		this.targetResolutionWidth = 1024f;
		this.targetResolutionHeight = 768f;
	}
	/// <summary>
	/// Expects scene objects named Background and Buttons; Find returns null for a missing one, and
	/// the component calls that follow would then throw.
	/// </summary>
	public void Awake(){
		this.audioSource = ((UnityEngine.AudioSource)UnityEngine.GameObject.Find("Background").AddComponent(typeof(UnityEngine.AudioSource)));
		// driverAudio is never played through this source; it only marks the starting state, which
		// OnGUI's first check turns into titleAudio.
		this.audioSource.clip = this.driverAudio;
		this.background = ((UnityEngine.GUITexture)UnityEngine.GameObject.Find("Background").GetComponent(typeof(UnityEngine.GUITexture)));
		// Read before any scaling, so every later rescale starts from the authored size rather
		// than an already scaled one.
		this.backgroundOriginalInset = this.background.pixelInset;
		this.buttonTextures = ((UnityScript.Lang.Array)(System.Array)UnityEngine.GameObject.Find("Buttons").GetComponentsInChildren(typeof(UnityEngine.GUITexture)));
		// One slot per button texture, filled below in the order GetComponentsInChildren returned
		// them; StretchKeepAspect relies on that same order.
		this.buttonTexturesOriginalInset = new UnityEngine.Rect[this.buttonTextures.length];
		{for(int i = 0;(i < UnityScript.Lang.Extensions.get_length(this.buttonTexturesOriginalInset));i = i + 1){
			// Rect is a value type, so the array keeps the authored inset even after the texture's
			// pixelInset changes.
			ref UnityEngine.Rect originalInset = ref this.buttonTexturesOriginalInset[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.buttonTexturesOriginalInset, i)];
			originalInset = ((UnityEngine.Rect)Boo.Lang.Runtime.RuntimeServices.GetProperty(this.buttonTextures[i], "pixelInset"));
		}
}
		this.buttons = ((UnityScript.Lang.Array)(System.Array)UnityEngine.GameObject.FindGameObjectsWithTag("Button"));
		this.buttonOriginalPosition = new UnityEngine.Vector3[this.buttons.length];
		{for(int i = 0;(i < this.buttons.length);++i){
			ref UnityEngine.Vector3 originalPosition = ref this.buttonOriginalPosition[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.buttonOriginalPosition, i)];
			originalPosition = ((UnityEngine.Vector3)Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetProperty(this.buttons[i], "transform"), "position"));
		}
}
		// Black, left-aligned style for the typed name, using the font assigned to
		// nameEnteredFont.
		this.nameEnteredStyle = new UnityEngine.GUIStyle();
		this.nameEnteredStyle.font = this.nameEnteredFont;
		this.nameEnteredStyle.normal.textColor = UnityEngine.Color.black;
		this.nameEnteredStyle.alignment = UnityEngine.TextAnchor.MiddleLeft;
		this.textStyle = new UnityEngine.GUIStyle();
		this.textStyle.font = this.textFont;
		this.textStyle.normal.textColor = UnityEngine.Color.black;
		this.textStyle.alignment = UnityEngine.TextAnchor.MiddleLeft;
		// OnGUI reads the current event and calls GUI functions, so it runs here only inside a GUI
		// event; otherwise the first OnGUI pass starts the title audio and moves the buttons.
		StretchKeepAspect();
		if((UnityEngine.Event.current != null)) OnGUI();
	}
	/// <summary>
	/// Dispatches on the button name; a name matching no branch does nothing.
	/// </summary>
	public void ButtonClick(System.String name){
		System.Int32 DriverID = default(System.Int32);
		if((name == "Continue")){
			// Showing both the driver prompt and the OK button is what enables the Return shortcut
			// and the driver field in OnGUI.
			this.enterNewDriver.enabled = true;
			this.okButton.enabled = true;
			this.audioSource.Stop();
			// Playing at the world origin leaves the audioSource free. Stopping it first cuts off
			// the title or description prompt, and clearing its clip ends the chain in OnGUI.
			this.audioSource.clip = null;
			UnityEngine.AudioSource.PlayClipAtPoint(this.driverAudio, new UnityEngine.Vector3(0, 0, 0));
		}
		else if((name == "Back")){
			UnityEngine.Application.LoadLevel("main_menu");
		}
		else if((name == "popupOK")){
			System.Boolean success = default(System.Boolean);
			// The enabled prompt decides the role: driver first, then passenger. An empty name
			// skips the whole branch, so OK with no text has no effect.
			if(this.enterNewDriver.enabled){
				if((this.nameEntered != string.Empty)){
					// The ID is fetched first and then passed to AddNewDriver, so the ID stored in
					// DriverLibrary is the one the driver was registered under.
					DriverID = global::Global.DriverInfo.GetNextAvailableID();
					UnityEngine.MonoBehaviour.print(DriverID);
					success = global::Global.DriverInfo.AddNewDriver(this.nameEntered, DriverID);
					UnityEngine.MonoBehaviour.print(success);
					// On failure nothing changes: the driver prompt stays up and the typed name is
					// kept.
					if(!(success)){
						return;
					}
					// DriverLibrary's static fields carry the choice into later scenes;
					// WelcomeScreen builds its greeting from the names in its Awake.
					DriverLibrary.DriverID = DriverID;
					DriverLibrary.DriverName = this.nameEntered;
					this.enterNewDriver.enabled = false;
					this.enterNewPassenger.enabled = true;
					// Clearing here keeps the driver's name out of the passenger field that OnGUI
					// draws next.
					this.nameEntered = string.Empty;
					// Stops any title or description prompt still playing so it does not overlap
					// passengerAudio, which plays at the world origin like driverAudio.
					this.audioSource.Stop();
					UnityEngine.AudioSource.PlayClipAtPoint(this.passengerAudio, new UnityEngine.Vector3(0, 0, 0));
				}
			}
			else if((this.nameEntered != string.Empty)){
				System.Int32 id = global::Global.DriverInfo.GetNextAvailableID();
				success = global::Global.DriverInfo.AddNewDriver(this.nameEntered, id);
				if(!(success)){
					return;
				}
				DriverLibrary.PassengerID = id;
				DriverLibrary.PassengerName = this.nameEntered;
				this.enterNewDriver.enabled = false;
				this.enterNewPassenger.enabled = true;
				// The method keeps running after this call, so the two lines below still execute.
				UnityEngine.Application.LoadLevel("welcome");
				this.nameEntered = string.Empty;
			}
		}
		else if((name == "PopUpQuit")){
			// Only the button texture is hidden here; quitMessage keeps its current state.
			this.popUpQuitButton.enabled = false;
		}
	}
	/// <summary>
	/// Unity may call this several times per frame, once per GUI event, so each step must tolerate
	/// repeats: the audio steps test the current clip, and the layout is rebuilt from stored
	/// originals.
	/// </summary>
	public void OnGUI(){
		// True only on the first pass, because the clip is switched at once; after Continue the
		// clip is null, so neither audio branch fires again.
		if((this.audioSource.clip == this.driverAudio)){
			this.audioSource.clip = this.titleAudio;
			this.audioSource.Play();
		}
		if((this.audioSource.clip == this.titleAudio)){
			// When the title clip ends, the description plays once; descriptionAudio matches
			// neither test, so the chain stops there.
			if(!(this.audioSource.isPlaying)){
				this.audioSource.clip = this.descriptionAudio;
				this.audioSource.Play();
			}
		}
		// Return presses OK while it shows, for the driver and the passenger name alike.
		if((UnityEngine.Event.current.Equals(UnityEngine.Event.KeyboardEvent("return")) && this.okButton.enabled)){
			ButtonClick("popupOK");
		}
		// Keeps the text caret black, the same colour as the name style's text.
		UnityEngine.GUI.skin.settings.cursorColor = UnityEngine.Color.black;
		StretchKeepAspect();
		// At 4:3 or wider, height limits the scale and the 1024x768 area is centred horizontally;
		// when narrower, width limits it and the area is centred vertically. At 1280x720 the ratio
		// is 720 / 768 = 0.9375 and the horizontal offset is (1280 - 960) / 2 = 160.
		System.Single deviceAspectRatio = (UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.width) / UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.height));
		System.Single guiScaleRatio = default(System.Single);
		System.Single horizontalOffset = 0;
		System.Single verticalOffset = 0;
		if(!(deviceAspectRatio < (4f / 3f))){
			guiScaleRatio = (UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.height) / this.targetResolutionHeight);
			horizontalOffset = ((UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.width) - (this.targetResolutionWidth * guiScaleRatio)) / 2f);
			verticalOffset = 0;
		}
		else if((deviceAspectRatio < (4f / 3f))){
			guiScaleRatio = (UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.width) / this.targetResolutionWidth);
			horizontalOffset = 0;
			verticalOffset = ((UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.height) - (this.targetResolutionHeight * guiScaleRatio)) / 2f);
		}
		{for(int i = 0;(i < this.buttons.length);++i){
			System.Single xPos = ((((this.buttonOriginalPosition[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.buttonOriginalPosition, i)].x * this.targetResolutionWidth) * guiScaleRatio) / UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.width)));
			object xButton = this.buttons[i];
			object xTransform = Boo.Lang.Runtime.RuntimeServices.GetProperty(xButton, "transform");
			object xPosition = Boo.Lang.Runtime.RuntimeServices.GetProperty(xTransform, "position");
			// SetProperty changes only a boxed copy of the position; the propagate call writes
			// that copy back through the transform, and without it the move would be lost.
			Boo.Lang.Runtime.RuntimeServices.SetProperty(xPosition, "x", xPos);
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(xTransform, "position", xPosition), new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(xButton, "transform", xTransform)});
			System.Single yPos = ((((this.buttonOriginalPosition[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.buttonOriginalPosition, i)].y * this.targetResolutionHeight) * guiScaleRatio) / UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.height)));
			object yButton = this.buttons[i];
			object yTransform = Boo.Lang.Runtime.RuntimeServices.GetProperty(yButton, "transform");
			object yPosition = Boo.Lang.Runtime.RuntimeServices.GetProperty(yTransform, "position");
			Boo.Lang.Runtime.RuntimeServices.SetProperty(yPosition, "y", yPos);
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(yTransform, "position", yPosition), new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(yButton, "transform", yTransform)});
		}
}
		// From here on, GUI rects are in design pixels, scaled by guiScaleRatio and shifted by the
		// offsets. At 1280x720 a rect at x 100 lands at 160 + 100 * 0.9375 = 253.75 screen pixels.
		UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(horizontalOffset, verticalOffset, 0), UnityEngine.Quaternion.identity, new UnityEngine.Vector3(guiScaleRatio, guiScaleRatio, 1));
		if(!(this.quitMessage.enabled)){
			if(this.enterNewDriver.enabled){
				// A name consisting only of a newline is emptied before the field is drawn.
				if((this.nameEntered == "\n")){
					this.nameEntered = string.Empty;
				}
				UnityEngine.GUI.SetNextControlName("NamePrompt");
				// The field holds at most 10 characters in a 350x80 design-pixel box at
				// nameEnteredPos; its return value replaces the stored text on every pass.
				this.nameEntered = UnityEngine.GUI.TextField(new UnityEngine.Rect(this.nameEnteredPos.x, this.nameEnteredPos.y, 350, 80), this.nameEntered, 10, this.nameEnteredStyle);
				// Refocusing on every pass sends typing to this field without a click.
				UnityEngine.GUI.FocusControl("NamePrompt");
			}
			else if(this.enterNewPassenger.enabled){
				if((this.nameEntered == "\n")){
					this.nameEntered = string.Empty;
				}
				UnityEngine.GUI.SetNextControlName("NamePrompt");
				// Same control name and box as the driver field, so typing continues in the same
				// place after the switch.
				this.nameEntered = UnityEngine.GUI.TextField(new UnityEngine.Rect(this.nameEnteredPos.x, this.nameEnteredPos.y, 350, 80), this.nameEntered, 10, this.nameEnteredStyle);
				UnityEngine.GUI.FocusControl("NamePrompt");
			}
		}
	}
	/// <summary>
	/// Fits the 4:3 design area inside the screen, then places and sizes the background and button
	/// textures from their stored original insets. At 800x800 the aspect 1 is below 4:3, so
	/// scaleFactor is 800 / 1024 = 0.78125 and the background moves down (800 - 600) / 2 = 100.
	/// </summary>
	public void StretchKeepAspect(){
		System.Single deviceAspectRatio = (UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.width) / UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.height));
		System.Single guiAspectRatio = 4f / 3f;
		if(!(deviceAspectRatio < guiAspectRatio)){
			this.scaleFactor = (UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.height) / this.targetResolutionHeight);
			System.Single xPosition = ((UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.width) - (this.targetResolutionWidth * this.scaleFactor)) / 2f);
			// pixelInset returns a copy, so each edit reads it, changes one field and assigns it
			// back.
			UnityEngine.Rect backgroundX = this.background.pixelInset;
			backgroundX.x = xPosition;
			this.background.pixelInset = backgroundX;
			UnityEngine.Rect backgroundY = this.background.pixelInset;
			backgroundY.y = 0;
			this.background.pixelInset = backgroundY;
		}
		else{
			this.scaleFactor = (UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.width) / this.targetResolutionWidth);
			UnityEngine.Rect backgroundX = this.background.pixelInset;
			backgroundX.x = 0;
			this.background.pixelInset = backgroundX;
			System.Single yPosition = ((UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.height) - (this.targetResolutionHeight * this.scaleFactor)) / 2f);
			UnityEngine.Rect backgroundY = this.background.pixelInset;
			backgroundY.y = yPosition;
			this.background.pixelInset = backgroundY;
		}
		int i = 0;
		for(;(i < this.buttonTextures.length);++i){
			// Both axis offsets are added whichever branch ran, and the one for the limiting side
			// is zero. At 1280x720 an original x of 100 becomes 100 * 0.9375 + 160 = 253.75, and y
			// gets (720 - 720) / 2 = 0.
			System.Single xposition = ((this.buttonTexturesOriginalInset[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.buttonTexturesOriginalInset, i)].x * this.scaleFactor) + (UnityEngine.Screen.width - (this.targetResolutionWidth * this.scaleFactor)) / 2f);
			object xTexture = this.buttonTextures[i];
			object xInset = Boo.Lang.Runtime.RuntimeServices.GetProperty(xTexture, "pixelInset");
			Boo.Lang.Runtime.RuntimeServices.SetProperty(xInset, "x", xposition);
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(xTexture, "pixelInset", xInset)});
			System.Single yPosition = ((this.buttonTexturesOriginalInset[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.buttonTexturesOriginalInset, i)].y * this.scaleFactor) + (UnityEngine.Screen.height - (this.targetResolutionHeight * this.scaleFactor)) / 2f);
			object yTexture = this.buttonTextures[i];
			object yInset = Boo.Lang.Runtime.RuntimeServices.GetProperty(yTexture, "pixelInset");
			Boo.Lang.Runtime.RuntimeServices.SetProperty(yInset, "y", yPosition);
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(yTexture, "pixelInset", yInset)});
			// Width and height are scaled with no offset, so the buttons grow and shrink with the
			// background.
			System.Single width = (this.buttonTexturesOriginalInset[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.buttonTexturesOriginalInset, i)].width * this.scaleFactor);
			object widthTexture = this.buttonTextures[i];
			object widthInset = Boo.Lang.Runtime.RuntimeServices.GetProperty(widthTexture, "pixelInset");
			Boo.Lang.Runtime.RuntimeServices.SetProperty(widthInset, "width", width);
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(widthTexture, "pixelInset", widthInset)});
			System.Single height = (this.buttonTexturesOriginalInset[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.buttonTexturesOriginalInset, i)].height * this.scaleFactor);
			object heightTexture = this.buttonTextures[i];
			object heightInset = Boo.Lang.Runtime.RuntimeServices.GetProperty(heightTexture, "pixelInset");
			Boo.Lang.Runtime.RuntimeServices.SetProperty(heightInset, "height", height);
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(heightTexture, "pixelInset", heightInset)});
		}
		// The background size uses the same scaleFactor as the buttons, which keeps their relative
		// layout intact.
		UnityEngine.Rect backgroundWidth = this.background.pixelInset;
		backgroundWidth.width = (this.backgroundOriginalInset.width * this.scaleFactor);
		this.background.pixelInset = backgroundWidth;
		UnityEngine.Rect backgroundHeight = this.background.pixelInset;
		backgroundHeight.height = (this.backgroundOriginalInset.height * this.scaleFactor);
		this.background.pixelInset = backgroundHeight;
	}
	public void Main(){
	}
}
