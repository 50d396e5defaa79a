/*
 * A screen-mode button whose images and hover sound follow Screen.fullScreen. In full screen it
 * uses the Window image set and the windowPO clip, otherwise the Full set and fullPO. OnGUI picks
 * the active set on every GUI call. Entering, leaving and releasing otherwise work as in the other
 * delayed-sound buttons, including the static mute flag.
 */
using UnityEngine;
using System.Collections;

public class WindowButton : MonoBehaviour
{
	public string buttonName;
	
	private GUITexture myGUITexture;
	private Texture2D normalTexture;
	/// <summary>
	/// hoverTexture and pressedTexture stay null until the first OnGUI call assigns a set.
	/// </summary>
	private Texture2D hoverTexture;
	private Texture2D pressedTexture;
	
	public Texture2D normalTextureWindow;
	public Texture2D hoverTextureWindow;
	public Texture2D pressedTextureWindow;
	
	public Texture2D normalTextureFull;
	public Texture2D hoverTextureFull;
	public Texture2D pressedTextureFull;
	
	public GameObject receiver;
	
	public bool entered = false;
	public int enterID = 0;
	
	public AudioClip windowPO;
	public AudioClip fullPO;
	
	private AudioSource hoverSound;
	
	public static bool mute = false;
	
	public void Awake()
	{
		myGUITexture = GetComponent(typeof(GUITexture)) as GUITexture;
		normalTexture = myGUITexture.texture as Texture2D;
		
		hoverSound = GetComponent(typeof(AudioSource)) as AudioSource;
	}
	
	public void OnGUI()
	{
		if (Screen.fullScreen)
		{
			// The visible image is replaced only when the mode changes, so hover and pressed
			// images are not overwritten between GUI calls. Example: after a switch to full
			// screen, normalTexture differs from normalTextureWindow once, the image is reset, and
			// later calls only reassign the fields.
			if (normalTexture != normalTextureWindow)
				myGUITexture.texture = normalTextureWindow;
			normalTexture = normalTextureWindow;
			hoverTexture = hoverTextureWindow;
			pressedTexture = pressedTextureWindow;
		} else {
			if (normalTexture != normalTextureFull)
				myGUITexture.texture = normalTextureFull;
			normalTexture = normalTextureFull;
			hoverTexture = hoverTextureFull;
			pressedTexture = pressedTextureFull;
		}
	}
	
	public IEnumerator OnMouseEnter()
	{
		enterID += 1;
		entered = true;
		var tempID = enterID;

		myGUITexture.texture = hoverTexture;
		if (hoverSound && !mute)
		{
			// The clip is chosen before the 0.4 s wait, from the mode at the moment of entry.
			if (Screen.fullScreen)
				hoverSound.clip = windowPO;
			else
				hoverSound.clip = fullPO;
			
			yield return new WaitForSeconds(.4f);
			
			if (entered && tempID == enterID)
				hoverSound.Play();
		}

		yield break;
	}
	
	public void OnMouseExit()
	{
		entered = false;
		if (hoverSound)
		{
			if (hoverSound.isPlaying)
				Global.SoundLib.StartCoroutine(Global.SoundLib.FadeAudio(hoverSound, .5f, Fade.Out));
		}
		myGUITexture.texture = normalTexture;
	}
	
	public void OnMouseDown()
	{
		myGUITexture.texture = pressedTexture;
		Global.SoundLib.PlayClickSound();
	}
	
	public void OnMouseUp()
	{
		if (entered && receiver)
			receiver.SendMessage("ButtonClick", buttonName);
		
		if (entered)
			myGUITexture.texture = hoverTexture;
	}
}
