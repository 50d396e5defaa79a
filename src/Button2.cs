/*
 * A button built from GUITexture layers whose visibility is toggled. The hover layer shows on
 * entry, and the active layer replaces it while pressed. Release sends ButtonClick with the
 * button's name to the receiver and returns to hover.
 */
using UnityEngine;

[System.Serializable]
public class Button2 : MonoBehaviour {
	public string buttonName;
	private GUITexture currentTexture;
	public GUITexture normalTexture;
	public GUITexture hoverTexture;
	public GUITexture activeTexture;

	public GameObject receiver;
	
	private AudioSource hoverSound;
	
	public void Awake () {
		var normalTexture = GetComponent(typeof(GUITexture));
		hoverSound = (AudioSource)GetComponent(typeof(AudioSource));
		// Only the normal layer starts visible.
		hoverTexture.enabled = false;
		activeTexture.enabled = false;
		
	}

	public void OnMouseEnter() {
		if (hoverSound)
			hoverSound.Play();
		hoverTexture.enabled = true;
	}
	
	public void OnMouseExit() {
		if (hoverSound && hoverSound.isPlaying)
			Global.SoundLib.StartCoroutine (Global.SoundLib.FadeAudio(hoverSound, .5f, Fade.Out));
		hoverTexture.enabled = false;
		activeTexture.enabled = false;
	}
	
	public void OnMouseDown() {
		activeTexture.enabled = true;
		hoverTexture.enabled = false;
	}
	
	public void OnMouseUp() {
		// The click is sent on every release, with no check that the pointer is still over the
		// button.
		if (receiver)
			receiver.SendMessage("ButtonClick", buttonName);
		hoverTexture.enabled = true;
		activeTexture.enabled = false;
	}
}
