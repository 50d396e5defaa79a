/*
 * Works like the hover and press button, but adds a locked flag. While locked, it shows the locked
 * texture and ignores all mouse events: no texture change, no sounds and no ButtonClick.
 */
using UnityEngine;

[System.Serializable]
public class LockedButton : MonoBehaviour {
	public string buttonName;
	private GUITexture myGUITexture;
	private Texture2D normalTexture;
	public Texture2D hoverTexture;
	public Texture2D pressedTexture;
	public Texture2D lockedTexture;
	public GameObject receiver;
	/// <summary>
	/// Read in Awake to pick the starting texture, and checked by every input handler afterwards.
	/// </summary>
	public bool locked;
	
	public bool entered;
	
	private AudioSource hoverSound;
	
	public void Awake () {
		myGUITexture = (GUITexture)GetComponent(typeof(GUITexture));
		// Captured before the locked texture is applied, so it still holds the scene's original
		// texture.
		normalTexture = (Texture2D)myGUITexture.texture;
		hoverSound = (AudioSource)GetComponent(typeof(AudioSource));
		if(locked)
			myGUITexture.texture=lockedTexture;
	}

	public void OnMouseEnter() {
		if(!locked)
		{
			entered=true;
			if (hoverSound)
				hoverSound.Play();
			myGUITexture.texture = hoverTexture;
		}
	}
	
	public void OnMouseExit() {
		if(!locked)
		{
			entered=false;
			if (hoverSound && hoverSound.isPlaying)
				Global.SoundLib.StartCoroutine (Global.SoundLib.FadeAudio(hoverSound, .5f, Fade.Out));
			myGUITexture.texture = normalTexture;
		}
	}
	
	public void OnMouseDown() {
		if(!locked)
		{
			myGUITexture.texture = pressedTexture;
			Global.SoundLib.PlayClickSound();
		}
	}
	
	public void OnMouseUp() {
		if(!locked)
		{
			if (entered && receiver)
				receiver.SendMessage("ButtonClick", buttonName);
			
			// Release returns to the normal texture even if the pointer is still over the button.
			myGUITexture.texture = normalTexture;
		}
	}
}
