/*
 * Runs the track-selection menu for the current championship bucket. Awake saves the authored
 * insets and positions of the track buttons, builds the heading style, and asks Global.DriverInfo
 * how many tracks of the bucket are unlocked. Each unlocked track button gets its star count;
 * every other button up to track 8 is locked. StretchKeepAspect and OnGUI fit the 1024x768 design
 * to the screen from those saved values on each GUI pass, and OnGUI draws the championship name
 * over "Choose Track". ButtonClick stores the chosen track in GameState and opens the car screen,
 * or returns to the challenge screen.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ChooseTrackScreen : MonoBehaviour
{
	private GUITexture background;

	/// <summary>
	/// Background inset as authored, the base for every rescale.
	/// </summary>
	private Rect backgroundOriginalInset;

	private UnityScript.Lang.Array buttonTextures;

	/// <summary>
	/// Authored inset of each texture under TrackButtons, saved before the first rescale so later
	/// calls do not compound.
	/// </summary>
	private Rect[] buttonTexturesOriginalInset;

	private UnityScript.Lang.Array buttons;

	/// <summary>
	/// Authored position of each object tagged Button, which OnGUI scales on every pass.
	/// </summary>
	private Vector3[] buttonOriginalPosition;

	private float targetResolutionWidth;

	private float targetResolutionHeight;

	/// <summary>
	/// Copied from GameState.championshipName in Awake and used as the first line of the heading.
	/// </summary>
	public string challengeName;

	/// <summary>
	/// Built in Awake from textFont: black text anchored at upper centre.
	/// </summary>
	private GUIStyle textStyle;

	private float scaleFactor;

	public Vector2 textOffset;

	public Font textFont;

	/// <summary>
	/// Indexed by track number minus 1, so track 8 needs at least 8 entries.
	/// </summary>
	public TrackButton[] trackButtons;

	public ChooseTrackScreen()
	{
		targetResolutionWidth = 1024f;
		targetResolutionHeight = 768f;
	}

	public void Awake()
	{
		background = (GUITexture)GameObject.Find("Background").GetComponent(typeof(GUITexture));
		backgroundOriginalInset = background.pixelInset;
		// Insets are copied before StretchKeepAspect overwrites them at the end of Awake.
		buttonTextures = (UnityScript.Lang.Array)GameObject.Find("TrackButtons").GetComponentsInChildren(typeof(GUITexture));
		buttonTexturesOriginalInset = new Rect[buttonTextures.length];
		int index = 0;
		while (true)
		{
			if (index < Extensions.get_length(buttonTexturesOriginalInset))
			{
				buttonTexturesOriginalInset[RuntimeServices.NormalizeArrayIndex(buttonTexturesOriginalInset, index)] = (Rect)RuntimeServices.GetProperty(buttonTextures[index], "pixelInset");
				index++;
				continue;
			}
			break;
		}
		buttons = (UnityScript.Lang.Array)GameObject.FindGameObjectsWithTag("Button");
		buttonOriginalPosition = new Vector3[buttons.length];
		for (int i = 0; i < buttons.length; i++)
		{
			buttonOriginalPosition[RuntimeServices.NormalizeArrayIndex(buttonOriginalPosition, i)] = (Vector3)RuntimeServices.GetProperty(RuntimeServices.GetProperty(buttons[i], "transform"), "position");
		}
		textStyle = new GUIStyle();
		textStyle.font = textFont;
		textStyle.normal.textColor = Color.black;
		textStyle.alignment = TextAnchor.UpperCenter;
		challengeName = GameState.championshipName;
		// The same bucket drives both the unlocked count and the per-track best scores below.
		int bucket = GameState.bucket;
		// firstLockedTrack is one past the highest unlocked track, so tracks 1 to
		// firstLockedTrack - 1 are unlocked. Example: 3 unlocked tracks gives firstLockedTrack = 4.
		// checked raises OverflowException instead of wrapping.
		int firstLockedTrack = checked(Global.DriverInfo.GetUnlockedTracks(bucket) + 1);
		for (int i = 1; i < firstLockedTrack; i++)
		{
			// Best score for track i in this bucket, turned into a star count that the button
			// displays.
			int scoreMax = Global.DriverInfo.GetScoreMax(bucket, i);
			int stars = Global.DriverInfo.GetStars(scoreMax);
			MonoBehaviour.print(i);
			MonoBehaviour.print(scoreMax);
			MonoBehaviour.print(stars);
			trackButtons[RuntimeServices.NormalizeArrayIndex(trackButtons, i - 1)].Unlock(stars);
		}
		// Continues from firstLockedTrack so that every track after the last unlocked one, up to
		// track 8, is locked. Nothing is locked when all 8 are unlocked.
		for (; firstLockedTrack <= 8; firstLockedTrack++)
		{
			trackButtons[RuntimeServices.NormalizeArrayIndex(trackButtons, firstLockedTrack - 1)].Lock(GameState.bucket);
		}
		StretchKeepAspect();
		// GUI calls are only allowed inside a GUI event; the first GUI pass moves the buttons.
		if (Event.current != null) OnGUI();
	}

	/// <summary>
	/// Any name other than "Back" is parsed as a track number; for example "5" sets GameState.track
	/// to 5, which the car screen later uses to choose the level to load.
	/// </summary>
	public void ButtonClick(string name)
	{
		if (name == "Back")
		{
			Application.LoadLevel("choose_challenge");
		}
		else
		{
			GameState.track = UnityBuiltins.parseInt(name);
			Application.LoadLevel("choose_car");
		}
	}

	public void StretchKeepAspect()
	{
		// Same fit as the car screen: at 1024x768 the scale is 1 and all margins are 0, so every
		// inset keeps its authored value.
		float deviceAspectRatio = UnityBuiltins.parseFloat(Screen.width) / UnityBuiltins.parseFloat(Screen.height);
		float guiAspectRatio = 4f / 3f;
		int i;
		float value;
		object texture;
		object inset;
		if (!(deviceAspectRatio < guiAspectRatio))
		{
			scaleFactor = UnityBuiltins.parseFloat(Screen.height) / targetResolutionHeight;
			float xPosition = (UnityBuiltins.parseFloat(Screen.width) - targetResolutionWidth * scaleFactor) / 2f;
			Rect backgroundX = background.pixelInset;
			backgroundX.x = xPosition;
			background.pixelInset = backgroundX;
			Rect backgroundY = background.pixelInset;
			backgroundY.y = 0;
			background.pixelInset = backgroundY;
		}
		else
		{
			scaleFactor = UnityBuiltins.parseFloat(Screen.width) / targetResolutionWidth;
			Rect backgroundX = background.pixelInset;
			backgroundX.x = 0;
			background.pixelInset = backgroundX;
			float yPosition = (UnityBuiltins.parseFloat(Screen.height) - targetResolutionHeight * scaleFactor) / 2f;
			Rect backgroundY = background.pixelInset;
			backgroundY.y = yPosition;
			background.pixelInset = backgroundY;
		}
		// Each texture gets the same centring margin as the background, so the buttons stay over
		// their artwork.
		for (i = 0; i < buttonTextures.length; i++)
		{
			value = buttonTexturesOriginalInset[RuntimeServices.NormalizeArrayIndex(buttonTexturesOriginalInset, i)].x * scaleFactor + (Screen.width - targetResolutionWidth * scaleFactor) / 2;
			texture = buttonTextures[i];
			inset = RuntimeServices.GetProperty(texture, "pixelInset");
			RuntimeServices.SetProperty(inset, "x", value);
			// The edited Rect copy is written back, since changing a value-type copy alone leaves
			// the texture unchanged.
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(texture, "pixelInset", inset) });
		}
		for (i = 0; i < buttonTextures.length; i++)
		{
			value = buttonTexturesOriginalInset[RuntimeServices.NormalizeArrayIndex(buttonTexturesOriginalInset, i)].y * scaleFactor + (Screen.height - targetResolutionHeight * scaleFactor) / 2;
			texture = buttonTextures[i];
			inset = RuntimeServices.GetProperty(texture, "pixelInset");
			RuntimeServices.SetProperty(inset, "y", value);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(texture, "pixelInset", inset) });
		}
		for (i = 0; i < buttonTextures.length; i++)
		{
			value = buttonTexturesOriginalInset[RuntimeServices.NormalizeArrayIndex(buttonTexturesOriginalInset, i)].width * scaleFactor;
			texture = buttonTextures[i];
			inset = RuntimeServices.GetProperty(texture, "pixelInset");
			RuntimeServices.SetProperty(inset, "width", value);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(texture, "pixelInset", inset) });
		}
		for (i = 0; i < buttonTextures.length; i++)
		{
			value = buttonTexturesOriginalInset[RuntimeServices.NormalizeArrayIndex(buttonTexturesOriginalInset, i)].height * scaleFactor;
			texture = buttonTextures[i];
			inset = RuntimeServices.GetProperty(texture, "pixelInset");
			RuntimeServices.SetProperty(inset, "height", value);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(texture, "pixelInset", inset) });
		}
		// The background size is scaled from its authored size, so its margins and the buttons'
		// margins agree.
		Rect backgroundWidth = background.pixelInset;
		backgroundWidth.width = backgroundOriginalInset.width * scaleFactor;
		background.pixelInset = backgroundWidth;
		Rect backgroundHeight = background.pixelInset;
		backgroundHeight.height = backgroundOriginalInset.height * scaleFactor;
		background.pixelInset = backgroundHeight;
	}

	/// <summary>
	/// Runs on every GUI event, redoing the texture layout before the button positions and the
	/// heading.
	/// </summary>
	public void OnGUI()
	{
		StretchKeepAspect();
		float deviceAspectRatio = UnityBuiltins.parseFloat(Screen.width) / UnityBuiltins.parseFloat(Screen.height);
		float guiScaleRatio = default(float);
		float horizontalOffset = 0;
		float verticalOffset = 0;
		if (!(deviceAspectRatio < 4f / 3f))
		{
			guiScaleRatio = UnityBuiltins.parseFloat(Screen.height) / targetResolutionHeight;
			horizontalOffset = (UnityBuiltins.parseFloat(Screen.width) - targetResolutionWidth * guiScaleRatio) / 2f;
			verticalOffset = 0;
		}
		else if (deviceAspectRatio < 4f / 3f)
		{
			guiScaleRatio = UnityBuiltins.parseFloat(Screen.width) / targetResolutionWidth;
			horizontalOffset = 0;
			verticalOffset = (UnityBuiltins.parseFloat(Screen.height) - targetResolutionHeight * guiScaleRatio) / 2f;
		}
		for (int i = 0; i < buttons.length; i++)
		{
			// Example 1600x900: ratio 900 / 768 = 1.171875, 1024 * 1.171875 / 1600 = 0.75, so a
			// saved x of 0.8 becomes 0.6.
			float xPos = buttonOriginalPosition[RuntimeServices.NormalizeArrayIndex(buttonOriginalPosition, i)].x * targetResolutionWidth * guiScaleRatio / UnityBuiltins.parseFloat(Screen.width);
			object xButton = buttons[i];
			object xTransform = RuntimeServices.GetProperty(xButton, "transform");
			object xPosition = RuntimeServices.GetProperty(xTransform, "position");
			RuntimeServices.SetProperty(xPosition, "x", xPos);
			// The new position is pushed back through transform to the button object.
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(xTransform, "position", xPosition), new UnityRuntimeServices.MemberValueTypeChange(xButton, "transform", xTransform) });
		}
		for (int i = 0; i < buttons.length; i++)
		{
			float yPos = buttonOriginalPosition[RuntimeServices.NormalizeArrayIndex(buttonOriginalPosition, i)].y * targetResolutionHeight * guiScaleRatio / UnityBuiltins.parseFloat(Screen.height);
			object yButton = buttons[i];
			object yTransform = RuntimeServices.GetProperty(yButton, "transform");
			object yPosition = RuntimeServices.GetProperty(yTransform, "position");
			RuntimeServices.SetProperty(yPosition, "y", yPos);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(yTransform, "position", yPosition), new UnityRuntimeServices.MemberValueTypeChange(yButton, "transform", yTransform) });
		}
		// Under this matrix the label's Rect is in 1024x768 design units, so textOffset is also
		// given in design pixels.
		GUI.matrix = Matrix4x4.TRS(new Vector3(horizontalOffset, verticalOffset, 0), Quaternion.identity, new Vector3(guiScaleRatio, guiScaleRatio, 1));
		GUI.Label(new Rect(textOffset.x, textOffset.y, targetResolutionWidth, targetResolutionHeight), challengeName + "\n" + "Choose Track", textStyle);
	}
}
