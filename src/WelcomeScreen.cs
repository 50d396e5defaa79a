/// <summary>
/// Shows the welcome screen that greets the driver and passenger chosen on the team screen and
/// links to other scenes. Awake caches the authored insets and positions, builds the greeting once
/// from DriverLibrary, and applies a first layout. StretchKeepAspect and OnGUI then rescale
/// everything from those cached values on each GUI pass, keeping a centred 4:3 area of 1024x768
/// design pixels on any screen. ButtonClick switches scenes by button name. For the tutorial it
/// starts an asynchronous load behind a looping movie, and OnGUI shows a loading label in place of
/// the greeting.
/// </summary>
[System.Serializable]
public class WelcomeScreen : UnityEngine.MonoBehaviour{

	private UnityEngine.GUITexture background;
	private UnityEngine.Rect backgroundOriginalInset;
	/// <summary>
	/// Button textures under the Buttons object and their authored insets, paired by index for
	/// StretchKeepAspect.
	/// </summary>
	private UnityScript.Lang.Array buttonTextures;
	private UnityEngine.Rect[] buttonTexturesOriginalInset;
	/// <summary>
	/// Objects tagged Button and their starting positions, paired by index; OnGUI repositions the
	/// objects from these originals.
	/// </summary>
	private UnityScript.Lang.Array buttons;
	private UnityEngine.Vector3[] buttonOriginalPosition;
	/// <summary>
	/// 1024x768 design resolution that every inset, position and label rect on this screen is
	/// written in.
	/// </summary>
	private float targetResolutionWidth;
	private float targetResolutionHeight;
	/// <summary>
	/// Screen pixels per design pixel, recomputed on each StretchKeepAspect call.
	/// </summary>
	private float scaleFactor;
	private UnityEngine.GUIStyle textStyle;
	public UnityEngine.Font textFont;
	private PhonicsTracker phonicsTracker;
	/// <summary>
	/// Built once in Awake, so later changes to the DriverLibrary names do not appear here.
	/// </summary>
	private string displayText;
	/// <summary>
	/// Top-left corner of the greeting label, in design pixels under GUI.matrix.
	/// </summary>
	public UnityEngine.Vector2 textOffset;
	/// <summary>
	/// Set by the Tutorial button; it switches OnGUI from the greeting to the loading label.
	/// </summary>
	public bool loading;
	public UnityEngine.GUITexture loadingScreen;
	public UnityEngine.AsyncOperation async;
	public UnityEngine.GUIStyle loadingTextStyle;
	public WelcomeScreen(){
		this.targetResolutionWidth = 1024f;
		this.targetResolutionHeight = 768f;
	}
	/// <summary>
	/// Expects scene objects named Background and Buttons. Insets and positions are read before any
	/// scaling so that every later rescale starts from the authored values.
	/// </summary>
	public void Awake(){
		this.background = ((UnityEngine.GUITexture)UnityEngine.GameObject.Find("Background").GetComponent(typeof(UnityEngine.GUITexture)));
		this.backgroundOriginalInset = this.background.pixelInset;
		this.buttonTextures = ((UnityScript.Lang.Array)(System.Array)UnityEngine.GameObject.Find("Buttons").GetComponentsInChildren(typeof(UnityEngine.GUITexture)));
		this.buttonTexturesOriginalInset = new UnityEngine.Rect[this.buttonTextures.length];
		{for(int i = 0;(i < UnityScript.Lang.Extensions.get_length(this.buttonTexturesOriginalInset));i = i + 1){
			// Rect is a value type, so the saved layout is unaffected when the texture's
			// pixelInset is changed later.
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
		// The names are static fields that TeamDescriptionScreen sets when each name is accepted;
		// a null name concatenates as empty text.
		this.displayText=DriverLibrary.DriverName + " and " + DriverLibrary.PassengerName;
		this.textStyle = new UnityEngine.GUIStyle();
		this.textStyle.font = this.textFont;
		this.textStyle.normal.textColor = UnityEngine.Color.black;
		// UpperCenter centres the greeting across the width of the rect it is drawn in.
		this.textStyle.alignment = UnityEngine.TextAnchor.UpperCenter;
		StretchKeepAspect();
		// GUI calls are only allowed inside a GUI event.
		if((UnityEngine.Event.current != null)) OnGUI();
	}
	/// <summary>
	/// Picks the limiting screen side, then moves and scales the background and button textures
	/// from their originals, matching OnGUI's guiScaleRatio and offsets. At 1024x600 the aspect
	/// 1.71 is 4:3 or wider, so scaleFactor is 600 / 768 = 0.78125 and the background starts at x
	/// (1024 - 800) / 2 = 112.
	/// </summary>
	public void StretchKeepAspect(){
		System.Single deviceAspectRatio = (UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.width) / UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.height));
		System.Single guiAspectRatio = 4f / 3f;
		if(!(deviceAspectRatio < guiAspectRatio)){
			this.scaleFactor = (UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.height) / this.targetResolutionHeight);
			System.Single xPosition = ((UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.width) - (this.targetResolutionWidth * this.scaleFactor)) / 2f);
			// Each edit copies pixelInset, changes one field and assigns the copy back, because an
			// edit to a Rect copy alone would not reach the texture.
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
			// Both axis offsets are added whichever branch ran; the one for the limiting side is
			// zero. At 1024x600 an original x of 50 becomes 50 * 0.78125 + 112 = 151.0625, and an
			// original y of 200 becomes 156.
			System.Single xposition = ((this.buttonTexturesOriginalInset[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.buttonTexturesOriginalInset, i)].x * this.scaleFactor) + (UnityEngine.Screen.width - (this.targetResolutionWidth * this.scaleFactor)) / 2f);
			object xTexture = this.buttonTextures[i];
			object xInset = Boo.Lang.Runtime.RuntimeServices.GetProperty(xTexture, "pixelInset");
			// GetProperty returns a boxed copy of pixelInset; the propagate call writes the edited
			// copy back to the texture.
			Boo.Lang.Runtime.RuntimeServices.SetProperty(xInset, "x", xposition);
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(xTexture, "pixelInset", xInset)});
			System.Single yPosition = ((this.buttonTexturesOriginalInset[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.buttonTexturesOriginalInset, i)].y * this.scaleFactor) + (UnityEngine.Screen.height - (this.targetResolutionHeight * this.scaleFactor)) / 2f);
			object yTexture = this.buttonTextures[i];
			object yInset = Boo.Lang.Runtime.RuntimeServices.GetProperty(yTexture, "pixelInset");
			Boo.Lang.Runtime.RuntimeServices.SetProperty(yInset, "y", yPosition);
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(yTexture, "pixelInset", yInset)});
			// Width and height scale with no offset, so they follow the background's size.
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
		// The background size uses the same scaleFactor, so the buttons keep their place on it.
		UnityEngine.Rect backgroundWidth = this.background.pixelInset;
		backgroundWidth.width = (this.backgroundOriginalInset.width * this.scaleFactor);
		this.background.pixelInset = backgroundWidth;
		UnityEngine.Rect backgroundHeight = this.background.pixelInset;
		backgroundHeight.height = (this.backgroundOriginalInset.height * this.scaleFactor);
		this.background.pixelInset = backgroundHeight;
	}
	/// <summary>
	/// Maps a button name to a scene; a name matching no branch does nothing. Play, DriverStats and
	/// ChangePlayers switch scenes directly.
	/// </summary>
	public void ButtonClick(System.String name){
		if((name == "Play")){
			UnityEngine.Application.LoadLevel("choose_challenge");
		}
		else if((name == "DriverStats")){
			UnityEngine.Application.LoadLevel("driver_stats");
		}
		else if((name == "Tutorial")){
			global::GameState.bucket = -2;
			this.loadingScreen.enabled = true;
			// The loading screen's texture is expected to be a MovieTexture; looping keeps it
			// playing for as long as the load takes.
			UnityEngine.MovieTexture movie = ((UnityEngine.MovieTexture)Boo.Lang.Runtime.RuntimeServices.Coerce(this.loadingScreen.texture, typeof(UnityEngine.MovieTexture)));
			movie.loop = true;
			movie.Play();
			// The asynchronous load lets this scene keep drawing while level0 loads, and setting
			// loading then switches OnGUI to the loading label.
			this.async = UnityEngine.Application.LoadLevelAsync("level0");
			this.loading = true;
		}
		else if((name == "ChangePlayers")){
			UnityEngine.Application.LoadLevel("select_team");
		}
	}
	/// <summary>
	/// Runs once per GUI event, so it reruns StretchKeepAspect and recomputes the button positions
	/// from stored originals each time. At 1024x600 guiScaleRatio is 0.78125 and the horizontal
	/// offset is 112.
	/// </summary>
	public void OnGUI(){
		StretchKeepAspect();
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
			// Each x becomes original x * 1024 * guiScaleRatio / screen width; at 1024x600 an
			// original 0.5 gives 0.5 * 1024 * 0.78125 / 1024 = 0.390625.
			System.Single xPos = ((((this.buttonOriginalPosition[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(this.buttonOriginalPosition, i)].x * this.targetResolutionWidth) * guiScaleRatio) / UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.width)));
			object xButton = this.buttons[i];
			object xTransform = Boo.Lang.Runtime.RuntimeServices.GetProperty(xButton, "transform");
			object xPosition = Boo.Lang.Runtime.RuntimeServices.GetProperty(xTransform, "position");
			// Writes the changed copy of the position back through the transform; without that
			// step the move would be lost.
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
		// Later GUI rects are in design pixels, scaled and offset into the centred 4:3 area.
		UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(horizontalOffset, verticalOffset, 0), UnityEngine.Quaternion.identity, new UnityEngine.Vector3(guiScaleRatio, guiScaleRatio, 1));
		if(this.loading){
			// The label spans the whole design area, raised 80 design pixels; where the text sits
			// inside it depends on loadingTextStyle.
			UnityEngine.GUI.Label(new UnityEngine.Rect(0, -80, this.targetResolutionWidth, this.targetResolutionHeight), "Loading...", this.loadingTextStyle);
		}
		else{
			// The rect starts at textOffset and is 1024 wide, so the upper-centre alignment
			// centres the greeting about textOffset.x + 512.
			UnityEngine.GUI.Label(new UnityEngine.Rect(this.textOffset.x, this.textOffset.y, this.targetResolutionWidth, this.targetResolutionHeight), ("Welcome\n" + this.displayText), this.textStyle);
		}
	}
	public void Main(){
	}
}
