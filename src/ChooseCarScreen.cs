using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Car selection screen: picks GameState.car, shows that car's looping preview movie and starts
/// async loading of the chosen track or the tutorial. The layout is authored at 1024x768 and
/// rescaled to the real screen.
/// </summary>
[Serializable]
public class ChooseCarScreen : MonoBehaviour
{
	private GUITexture background;

	private Rect backgroundOriginalInset;

	private UnityScript.Lang.Array buttonTextures;

	private Rect[] buttonTexturesOriginalInset;

	private UnityScript.Lang.Array buttons;

	private Vector3[] buttonOriginalPosition;

	/// <summary>
	/// Reference layout size; every original inset and position was authored against 1024x768, so
	/// changing these rescales the whole screen.
	/// </summary>
	private float targetResolutionWidth;

	private float targetResolutionHeight;

	public GUITexture[] carMovies;

	public GUITexture[] selected;

	public GUITexture[] locked;

	public GUITexture continueInactive;

	public bool loading;

	public GUITexture loadingScreen;

	private float scaleFactor;

	public AsyncOperation async;

	public Vector2 textOffset;

	public GUIStyle textStyle;

	public ChooseCarScreen()
	{
		targetResolutionWidth = 1024f;
		targetResolutionHeight = 768f;
	}

	/// <summary>
	/// Snapshots the authored insets and positions before any scaling, so later rescales always
	/// start from the originals rather than compounding on already scaled values.
	/// </summary>
	public void Awake()
	{
		GameObject gameObject = GameObject.Find("Background");
		Component component = gameObject.GetComponent(typeof(GUITexture));
		background = (GUITexture)component;
		backgroundOriginalInset = background.pixelInset;
		GameObject gameObject2 = GameObject.Find("Buttons");
		Component[] componentsInChildren = gameObject2.GetComponentsInChildren(typeof(GUITexture));
		// Only GUITextures under "Buttons" are rescaled by inset; buttons found by tag are moved
		// by transform position in OnGUI.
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
		// Assumes at least 8 entries in carMovies, each holding a MovieTexture; the coercion fails
		// on any other texture type. All previews play from the start, and visibility is toggled
		// later by enabling the GUITexture.
		int num2 = 0;
		while (true)
		{
			if (num2 < 8)
			{
				Texture texture = carMovies[RuntimeServices.NormalizeArrayIndex(carMovies, num2)].texture;
				Type typeFromHandle = typeof(MovieTexture);
				MovieTexture movieTexture = (MovieTexture)RuntimeServices.Coerce(texture, typeFromHandle);
				movieTexture.loop = true;
				movieTexture.Play();
				num2++;
				continue;
			}
			break;
		}
		// Championships 1 to 6 each have 8 tracks; the lock for car i - 1 shows unless
		// championship i has all 8 tracks unlocked.
		for (int i = 1; i <= 6; i++)
		{
			if (Global.DriverInfo.GetUnlockedTracks(i) != 8)
			{
				locked[RuntimeServices.NormalizeArrayIndex(locked, i - 1)].enabled = true;
			}
		}
		loading = false;
		StretchKeepAspect();
		// GUI calls are only allowed inside a GUI event; otherwise Unity's own OnGUI pass moves the
		// buttons on the first frame.
		if (Event.current != null) OnGUI();
	}

	/// <summary>
	/// Receives the button object's name: "Back", "Continue", or a car number as text such as "3".
	/// </summary>
	public void ButtonClick(string name)
	{
		if (name == "Back")
		{
			Application.LoadLevel("choose_track");
		}
		else if (name == "Continue")
		{
			Global.SoundLib.StopMenuBG();
			loadingScreen.enabled = true;
			Texture texture = loadingScreen.texture;
			Type typeFromHandle = typeof(MovieTexture);
			MovieTexture movieTexture = (MovieTexture)RuntimeServices.Coerce(texture, typeFromHandle);
			movieTexture.loop = true;
			movieTexture.Play();
			// Track 1 is the only one that can divert to the tutorial ("level0"), and only for a
			// player under 1000 total score who has not completed it; every other track loads
			// "level" + its number, e.g. track 4 loads "level4".
			if (GameState.track != 1)
			{
				async = Application.LoadLevelAsync("level" + GameState.track);
			}
			else if (Global.DriverInfo.GetTotalScore() < 1000 && !Global.tutorialComplete)
			{
				async = Application.LoadLevelAsync("level0");
			}
			else
			{
				async = Application.LoadLevelAsync("level1");
			}
			// Makes OnGUI draw the "Loading..." label while the async load runs.
			loading = true;
		}
		else
		{
			// Hides the inactive Continue overlay once any car has been picked.
			continueInactive.enabled = false;
			// Car numbers are 1-based; index car - 1 into selected and carMovies. GameState.car ==
			// 0 means no car has been chosen yet, so there is nothing to hide.
			int num = UnityBuiltins.parseInt(name);
			if (GameState.car != 0)
			{
				carMovies[RuntimeServices.NormalizeArrayIndex(carMovies, GameState.car - 1)].enabled = false;
				selected[RuntimeServices.NormalizeArrayIndex(selected, GameState.car - 1)].enabled = false;
			}
			GameState.car = num;
			selected[RuntimeServices.NormalizeArrayIndex(selected, GameState.car - 1)].enabled = true;
			carMovies[RuntimeServices.NormalizeArrayIndex(carMovies, GameState.car - 1)].enabled = true;
		}
	}

	/// <summary>
	/// Fits the 1024x768 layout inside the screen without distortion. Screens at least as wide as
	/// 4:3 scale by height and are centred horizontally; narrower ones scale by width and are
	/// centred vertically. Example: 1280x720 gives scale 720/768 = 0.9375 and a horizontal offset
	/// of (1280 - 960) / 2 = 160.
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
		// The button offset term is (width - 1024*scale) / 2 on both axes; one axis of it is
		// always 0 and the other equals the background offset, so buttons stay aligned with the
		// background.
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
	/// Runs every GUI event, so the layout follows any change in screen size. The scale here
	/// matches StretchKeepAspect.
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
			// Positions are viewport fractions; multiplying by 1024*scale/width shrinks them
			// toward the origin by the fitted share of the screen. No centring offset is added
			// here.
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
		// Scales and offsets later GUI calls so labels can be laid out in 1024x768 coordinates.
		GUI.matrix = Matrix4x4.TRS(new Vector3(num3, num4, 0), Quaternion.identity, new Vector3(num2, num2, 1));
		if (loading)
		{
			GUI.Label(new Rect(textOffset.x, textOffset.y, 1024, 768), "Loading...", textStyle);
		}
	}
}
