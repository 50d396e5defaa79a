/*
 * Runs the car-selection menu. It fits a 1024x768 design to any screen, plays the car preview
 * movies, marks locked cars, records the chosen car and starts loading the race scene. Awake saves
 * each button texture's pixelInset and each tagged button's position before anything is scaled.
 * StretchKeepAspect and OnGUI rebuild every layout from those saved values rather than from the
 * current scaled ones, so repeated calls never compound. OnGUI reruns StretchKeepAspect on each
 * GUI pass, rescales button positions and sets GUI.matrix so the Loading label is drawn in design
 * coordinates. ButtonClick changes scene or switches the selected car through the shared
 * GameState.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ChooseCarScreen : MonoBehaviour
{
	private GUITexture background;

	/// <summary>
	/// Background inset as authored, saved in Awake; its width and height are scaled from this each
	/// time, not from the last scaled inset.
	/// </summary>
	private Rect backgroundOriginalInset;

	private UnityScript.Lang.Array buttonTextures;

	/// <summary>
	/// Authored inset of each button texture, same order as buttonTextures, so rescaling after a
	/// resolution change starts again from design values.
	/// </summary>
	private Rect[] buttonTexturesOriginalInset;

	private UnityScript.Lang.Array buttons;

	/// <summary>
	/// Authored transform position of each object tagged Button, same order as buttons, which OnGUI
	/// scales on every pass.
	/// </summary>
	private Vector3[] buttonOriginalPosition;

	/// <summary>
	/// The design resolution; together with targetResolutionHeight it fixes the 4:3 aspect that
	/// StretchKeepAspect compares the screen against.
	/// </summary>
	private float targetResolutionWidth;

	private float targetResolutionHeight;

	public GUITexture[] carMovies;

	public GUITexture[] selected;

	public GUITexture[] locked;

	public GUITexture continueInactive;

	/// <summary>
	/// Set by ButtonClick once the async load starts; OnGUI then draws the Loading label.
	/// </summary>
	public bool loading;

	public GUITexture loadingScreen;

	/// <summary>
	/// Screen pixels per design pixel, recomputed by each StretchKeepAspect call.
	/// </summary>
	private float scaleFactor;

	/// <summary>
	/// Handle of the scene load started on Continue; nothing in this class reads it.
	/// </summary>
	public AsyncOperation async;

	public Vector2 textOffset;

	public GUIStyle textStyle;

	public ChooseCarScreen()
	{
		targetResolutionWidth = 1024f;
		targetResolutionHeight = 768f;
	}

	public void Awake()
	{
		background = (GUITexture)GameObject.Find("Background").GetComponent(typeof(GUITexture));
		backgroundOriginalInset = background.pixelInset;
		// Insets must be copied before StretchKeepAspect runs below, since it overwrites every
		// pixelInset.
		buttonTextures = (UnityScript.Lang.Array)GameObject.Find("Buttons").GetComponentsInChildren(typeof(GUITexture));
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
		int movieIndex = 0;
		// Indexes carMovies 0 to 7, so the array needs at least 8 entries, each with a
		// MovieTexture; all previews loop from the start, and ButtonClick only toggles which one
		// is visible.
		while (true)
		{
			if (movieIndex < 8)
			{
				MovieTexture movieTexture = (MovieTexture)RuntimeServices.Coerce(carMovies[RuntimeServices.NormalizeArrayIndex(carMovies, movieIndex)].texture, typeof(MovieTexture));
				movieTexture.loop = true;
				movieTexture.Play();
				movieIndex++;
				continue;
			}
			break;
		}
		// For i from 1 to 6, locked[i - 1] is shown unless GetUnlockedTracks(i) returns exactly 8.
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
	/// Button names are "Back", "Continue", or a car number as text, for example "3".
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
			MovieTexture movieTexture = (MovieTexture)RuntimeServices.Coerce(loadingScreen.texture, typeof(MovieTexture));
			movieTexture.loop = true;
			movieTexture.Play();
			// Track 1 goes to level0 only while the total score is under 1000 and the tutorial is
			// not complete; otherwise level1. Any other track loads "level" plus its number, for
			// example track 4 loads level4.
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
			loading = true;
		}
		else
		{
			continueInactive.enabled = false;
			int car = UnityBuiltins.parseInt(name);
			// The previous car's movie and highlight are hidden before GameState.car is
			// overwritten, because their indexes come from the old value; 0 means no car was
			// chosen yet.
			if (GameState.car != 0)
			{
				carMovies[RuntimeServices.NormalizeArrayIndex(carMovies, GameState.car - 1)].enabled = false;
				selected[RuntimeServices.NormalizeArrayIndex(selected, GameState.car - 1)].enabled = false;
			}
			GameState.car = car;
			selected[RuntimeServices.NormalizeArrayIndex(selected, GameState.car - 1)].enabled = true;
			carMovies[RuntimeServices.NormalizeArrayIndex(carMovies, GameState.car - 1)].enabled = true;
		}
	}

	public void StretchKeepAspect()
	{
		// Pillarbox when the screen is wider than 4:3, letterbox when narrower. Example 1920x1080:
		// 1.78 is at least 1.33, so scaleFactor = 1080 / 768 = 1.40625 and the background starts
		// at x = (1920 - 1440) / 2 = 240. Example 800x800: scaleFactor = 800 / 1024 = 0.78125 and
		// y = (800 - 600) / 2 = 100.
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
		// x and y add the same centring margin as the background, so buttons stay aligned with it;
		// in the letterbox case the x margin works out to 0.
		for (i = 0; i < buttonTextures.length; i++)
		{
			value = buttonTexturesOriginalInset[RuntimeServices.NormalizeArrayIndex(buttonTexturesOriginalInset, i)].x * scaleFactor + (Screen.width - targetResolutionWidth * scaleFactor) / 2;
			texture = buttonTextures[i];
			inset = RuntimeServices.GetProperty(texture, "pixelInset");
			RuntimeServices.SetProperty(inset, "x", value);
			// pixelInset is a Rect value, so the changed copy has to be written back to the
			// texture for it to take effect.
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
		Rect backgroundWidth = background.pixelInset;
		backgroundWidth.width = backgroundOriginalInset.width * scaleFactor;
		background.pixelInset = backgroundWidth;
		Rect backgroundHeight = background.pixelInset;
		backgroundHeight.height = backgroundOriginalInset.height * scaleFactor;
		background.pixelInset = backgroundHeight;
	}

	/// <summary>
	/// Runs on every GUI event, so layout follows resolution changes without any extra hook.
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
			// Scales by the share of screen width the scaled design covers. Example 1920x1080:
			// 1024 * 1.40625 / 1920 = 0.75, so a saved x of 0.5 becomes 0.375.
			float xPos = buttonOriginalPosition[RuntimeServices.NormalizeArrayIndex(buttonOriginalPosition, i)].x * targetResolutionWidth * guiScaleRatio / UnityBuiltins.parseFloat(Screen.width);
			object xButton = buttons[i];
			object xTransform = RuntimeServices.GetProperty(xButton, "transform");
			object xPosition = RuntimeServices.GetProperty(xTransform, "position");
			RuntimeServices.SetProperty(xPosition, "x", xPos);
			// position is a value type, so the change is pushed back through transform to the
			// button.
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
		// From here GUI drawing uses 1024x768 design coordinates, offset and scaled to match the
		// background.
		GUI.matrix = Matrix4x4.TRS(new Vector3(horizontalOffset, verticalOffset, 0), Quaternion.identity, new Vector3(guiScaleRatio, guiScaleRatio, 1));
		if (loading)
		{
			GUI.Label(new Rect(textOffset.x, textOffset.y, targetResolutionWidth, targetResolutionHeight), "Loading...", textStyle);
		}
	}
}
