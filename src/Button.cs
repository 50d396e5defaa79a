/*
 * A GUITexture button that swaps between normal, hover and pressed textures as the mouse enters,
 * presses and leaves. It plays its hover sound after a short delay. On release it sends
 * ButtonClick with its name to a receiver.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Button : MonoBehaviour {
	public string buttonName;
	private GUITexture myGUITexture;
	private Texture2D normalTexture;
	public Texture2D hoverTexture;
	public Texture2D pressedTexture;
	public GameObject receiver;
	
	public bool entered;
	public int enterID = 0;
	
	private AudioSource hoverSound;
	
	/// <summary>
	/// Shared by every Button: while true, no button plays its hover sound.
	/// </summary>
	public static bool mute = false;
	public void Awake () {
		myGUITexture = (GUITexture)GetComponent(typeof(GUITexture));
		// The texture set in the scene at wake is the one restored on exit.
		normalTexture = (Texture2D)myGUITexture.texture;
		hoverSound = (AudioSource)GetComponent(typeof(AudioSource));
	}

	public IEnumerator OnMouseEnter() {
		// Each entry gets a new id, and the sound plays after 0.4 s only if no later entry
		// happened. Entering, leaving and re-entering quickly (ids 1 then 2) plays one sound, not
		// two.
		enterID += 1;
		entered = true;
		int current = enterID;
		myGUITexture.texture = hoverTexture;
		if (hoverSound && mute == false) {
			yield return new WaitForSeconds(.4f);
			if (entered && current == enterID)
				hoverSound.Play();
		}
	}
	
	public void OnMouseExit() {
		entered = false;
		if (hoverSound && hoverSound.isPlaying)
			Global.SoundLib.StartCoroutine (Global.SoundLib.FadeAudio(hoverSound, .5f, Fade.Out));
		myGUITexture.texture = normalTexture;
	}
	
	public void OnMouseDown() {
		myGUITexture.texture = pressedTexture;
		Global.SoundLib.PlayClickSound();
	}
	
	public void OnMouseUp() {
		// A release after the pointer has left skips the click, so dragging off cancels a press.
		if (entered && receiver)
			receiver.SendMessage("ButtonClick", buttonName);
		if (entered)
			myGUITexture.texture = hoverTexture;
	}
	
}
