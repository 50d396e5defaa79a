using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Track selection screen for the current championship (GameState.bucket): unlocked tracks show
/// their star rating, the rest are locked, and choosing one opens the car screen.
/// </summary>
[Serializable]
public class ChooseTrackScreen : MonoBehaviour
{
	private GUITexture background;

	private Rect backgroundOriginalInset;

	private UnityScript.Lang.Array buttonTextures;

	private Rect[] buttonTexturesOriginalInset;

	private UnityScript.Lang.Array buttons;

	private Vector3[] buttonOriginalPosition;

	private float targetResolutionWidth;

	private float targetResolutionHeight;

	public string challengeName;

	private GUIStyle textStyle;

	private float scaleFactor;

	public Vector2 textOffset;

	public Font textFont;

	public TrackButton[] trackButtons;

	public ChooseTrackScreen()
	{
		targetResolutionWidth = 1024f;
		targetResolutionHeight = 768f;
	}

	public void Awake()
	{
		GameObject gameObject = GameObject.Find("Background");
		Component component = gameObject.GetComponent(typeof(GUITexture));
		background = (GUITexture)component;
		backgroundOriginalInset = background.pixelInset;
		// Only GUITextures under "TrackButtons" are rescaled by inset; objects tagged "Button" are
		// moved by position in OnGUI.
		GameObject gameObject2 = GameObject.Find("TrackButtons");
		Component[] componentsInChildren = gameObject2.GetComponentsInChildren(typeof(GUITexture));
		buttonTextures = (UnityScript.Lang.Array)componentsInChildren;
		buttonTexturesOriginalInset = new Rect[buttonTextures.length];
		int num = 0;
		while (true)
		{
			if (num < Extensions.get_length(buttonTexturesOriginalInset))
			{
				Rect[] array = buttonTexturesOriginalInset;
				int index = RuntimeServices.NormalizeArrayIndex(array, num);
				array[index] = (Rect)RuntimeServices.GetProperty(buttonTextures[num], "pixelInset");
				num++;
				continue;
			}
			break;
		}
		buttons = (UnityScript.Lang.Array)GameObject.FindGameObjectsWithTag("Button");
		buttonOriginalPosition = new Vector3[buttons.length];
		for (int i = 0; i < buttons.length; i++)
		{
			Vector3[] array2 = buttonOriginalPosition;
			int index2 = RuntimeServices.NormalizeArrayIndex(array2, i);
			array2[index2] = (Vector3)RuntimeServices.GetProperty(RuntimeServices.GetProperty(buttons[i], "transform"), "position");
		}
		textStyle = new GUIStyle();
		textStyle.font = textFont;
		textStyle.normal.textColor = Color.black;
		textStyle.alignment = TextAnchor.UpperCenter;
		challengeName = GameState.championshipName;
		int driverID = DriverLibrary.DriverID;
		int bucket = GameState.bucket;
		int num2 = 0;
		// num2 is one past the highest unlocked track, so tracks 1 to num2 - 1 are unlocked.
		// Example: 3 unlocked tracks gives num2 = 4. checked raises OverflowException instead of
		// wrapping.
		num2 = checked(Global.DriverInfo.GetUnlockedTracks(bucket) + 1);
		for (int i = 1; i < num2; i++)
		{
			// Stars come from the best score on that track in this championship.
			int scoreMax = Global.DriverInfo.GetScoreMax(bucket, i);
			int stars = Global.DriverInfo.GetStars(scoreMax);
			MonoBehaviour.print(i);
			MonoBehaviour.print(scoreMax);
			MonoBehaviour.print(stars);
			// Track numbers are 1-based; trackButtons is indexed by track - 1 and assumes 8
			// buttons.
			trackButtons[RuntimeServices.NormalizeArrayIndex(trackButtons, i - 1)].Unlock(stars);
		}
		// Continues from num2 so that every track after the last unlocked one, up to track 8, is
		// locked. Nothing is locked when all 8 are unlocked.
		for (; num2 <= 8; num2++)
		{
			trackButtons[RuntimeServices.NormalizeArrayIndex(trackButtons, num2 - 1)].Lock(GameState.bucket);
		}
		StretchKeepAspect();
		// GUI calls are only allowed inside a GUI event; the first GUI pass moves the buttons.
		if (Event.current != null) OnGUI();
	}

	/// <summary>
	/// Receives the clicked button's name: "Back" or a track number as text.
	/// </summary>
	public void ButtonClick(string name)
	{
		if (name == "Back")
		{
			Application.LoadLevel("choose_challenge");
		}
		else
		{
			// The stored track number later decides which level the car screen loads.
			GameState.track = UnityBuiltins.parseInt(name);
			Application.LoadLevel("choose_car");
		}
	}

	/// <summary>
	/// Same letterbox fit as the car screen: wide screens scale by height and centre horizontally,
	/// narrow screens scale by width and centre vertically. Example: 800x800 gives scale 800/1024 =
	/// 0.78125 and a vertical offset of (800 - 600) / 2 = 100.
	/// </summary>
	public void StretchKeepAspect()
	{
		float num = UnityBuiltins.parseFloat(Screen.width) / UnityBuiltins.parseFloat(Screen.height);
		float num2 = 4f / 3f;
		int i;
		float num4;
		object obj;
		object self;
		if (!(num < num2))
		{
			scaleFactor = UnityBuiltins.parseFloat(Screen.height) / targetResolutionHeight;
			float num3 = (UnityBuiltins.parseFloat(Screen.width) - targetResolutionWidth * scaleFactor) / 2f;
			Rect pixelInset = background.pixelInset;
			float rectx = pixelInset.x = num3;
			background.pixelInset = pixelInset;
			int num5 = 0;
			Rect pixelInset2 = background.pixelInset;
			float recty = pixelInset2.y = num5;
			background.pixelInset = pixelInset2;
		}
		else
		{
			scaleFactor = UnityBuiltins.parseFloat(Screen.width) / targetResolutionWidth;
			int num6 = 0;
			Rect pixelInset3 = background.pixelInset;
			float rectx2 = pixelInset3.x = num6;
			background.pixelInset = pixelInset3;
			float num7 = (UnityBuiltins.parseFloat(Screen.height) - targetResolutionHeight * scaleFactor) / 2f;
			Rect pixelInset4 = background.pixelInset;
			float recty2 = pixelInset4.y = num7;
			background.pixelInset = pixelInset4;
		}
		for (i = 0; i < buttonTextures.length; i++)
		{
			Rect[] array = buttonTexturesOriginalInset;
			num4 = array[RuntimeServices.NormalizeArrayIndex(array, i)].x * scaleFactor + (Screen.width - targetResolutionWidth * scaleFactor) / 2;
			obj = buttonTextures[i];
			self = RuntimeServices.GetProperty(obj, "pixelInset");
			RuntimeServices.SetProperty(self, "x", num4);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(obj, "pixelInset", self) });
		}
		for (i = 0; i < buttonTextures.length; i++)
		{
			Rect[] array2 = buttonTexturesOriginalInset;
			num4 = array2[RuntimeServices.NormalizeArrayIndex(array2, i)].y * scaleFactor + (Screen.height - targetResolutionHeight * scaleFactor) / 2;
			obj = buttonTextures[i];
			self = RuntimeServices.GetProperty(obj, "pixelInset");
			RuntimeServices.SetProperty(self, "y", num4);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(obj, "pixelInset", self) });
		}
		for (i = 0; i < buttonTextures.length; i++)
		{
			Rect[] array3 = buttonTexturesOriginalInset;
			num4 = array3[RuntimeServices.NormalizeArrayIndex(array3, i)].width * scaleFactor;
			obj = buttonTextures[i];
			self = RuntimeServices.GetProperty(obj, "pixelInset");
			RuntimeServices.SetProperty(self, "width", num4);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(obj, "pixelInset", self) });
		}
		for (i = 0; i < buttonTextures.length; i++)
		{
			Rect[] array4 = buttonTexturesOriginalInset;
			num4 = array4[RuntimeServices.NormalizeArrayIndex(array4, i)].height * scaleFactor;
			obj = buttonTextures[i];
			self = RuntimeServices.GetProperty(obj, "pixelInset");
			RuntimeServices.SetProperty(self, "height", num4);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(obj, "pixelInset", self) });
		}
		float num8 = backgroundOriginalInset.width * scaleFactor;
		Rect pixelInset5 = background.pixelInset;
		float rectx3 = pixelInset5.width = num8;
		background.pixelInset = pixelInset5;
		float num9 = backgroundOriginalInset.height * scaleFactor;
		Rect pixelInset6 = background.pixelInset;
		float recty3 = pixelInset6.height = num9;
		background.pixelInset = pixelInset6;
	}

	/// <summary>
	/// Re-fits the layout on every GUI event, so size changes are picked up; the scale and offsets
	/// must stay identical to StretchKeepAspect.
	/// </summary>
	public void OnGUI()
	{
		StretchKeepAspect();
		float num = UnityBuiltins.parseFloat(Screen.width) / UnityBuiltins.parseFloat(Screen.height);
		float num2;
		num2 = default(float);
		float num3 = 0;
		float num4 = 0;
		if (!(num < 4f / 3f))
		{
			num2 = UnityBuiltins.parseFloat(Screen.height) / targetResolutionHeight;
			num3 = (UnityBuiltins.parseFloat(Screen.width) - targetResolutionWidth * num2) / 2f;
			num4 = 0;
		}
		else if (num < 4f / 3f)
		{
			num2 = UnityBuiltins.parseFloat(Screen.width) / targetResolutionWidth;
			num3 = 0;
			num4 = (UnityBuiltins.parseFloat(Screen.height) - targetResolutionHeight * num2) / 2f;
		}
		for (int i = 0; i < buttons.length; i++)
		{
			Vector3[] array = buttonOriginalPosition;
			// Positions are viewport fractions, scaled by the fitted share of the screen.
			float num5 = array[RuntimeServices.NormalizeArrayIndex(array, i)].x * targetResolutionWidth * num2 / UnityBuiltins.parseFloat(Screen.width);
			object t = buttons[i];
			object property = RuntimeServices.GetProperty(t, "transform");
			object self = RuntimeServices.GetProperty(property, "position");
			RuntimeServices.SetProperty(self, "x", num5);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(property, "position", self), new UnityRuntimeServices.MemberValueTypeChange(t, "transform", property) });
		}
		for (int i = 0; i < buttons.length; i++)
		{
			Vector3[] array2 = buttonOriginalPosition;
			float num6 = array2[RuntimeServices.NormalizeArrayIndex(array2, i)].y * targetResolutionHeight * num2 / UnityBuiltins.parseFloat(Screen.height);
			object t2 = buttons[i];
			object property2 = RuntimeServices.GetProperty(t2, "transform");
			object self2 = RuntimeServices.GetProperty(property2, "position");
			RuntimeServices.SetProperty(self2, "y", num6);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(property2, "position", self2), new UnityRuntimeServices.MemberValueTypeChange(t2, "transform", property2) });
		}
		// Matches the background fit so the label's 1024x768 rectangle lines up with the artwork.
		GUI.matrix = Matrix4x4.TRS(new Vector3(num3, num4, 0), Quaternion.identity, new Vector3(num2, num2, 1));
		// textOffset is in 1024x768 reference units because GUI.matrix is already applied.
		GUI.Label(new Rect(textOffset.x, textOffset.y, 1024, 768), challengeName + "\n" + "Choose Track", textStyle);
	}
}
