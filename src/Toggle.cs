/*
 * A toggle built from four separate GUITextures. The on and off images show the toggle value,
 * while the hover and active images are overlays that the mouse handlers switch on and off. Each
 * release flips toggle, reports it to receiver as a ToggleMessage through ToggleClick, and then
 * redraws.
 */
using UnityEngine;

public class Toggle : MonoBehaviour
{
	public string buttonName;
	public bool toggle;
		
	public GameObject receiver;
	
	public GUITexture onTexture;
	public GUITexture offTexture;
	public GUITexture hoverTexture;
	public GUITexture activeTexture;
	
	private AudioSource hoverSound;
	
	/// <summary>
	/// Awake only hides the overlays; the on and off images keep their scene visibility until the
	/// first SetStateTexture call.
	/// </summary>
	public void Awake()
	{
		hoverTexture.enabled = false;
		activeTexture.enabled = false;
		
		hoverSound = GetComponent(typeof(AudioSource)) as AudioSource;
	}
	
	public void OnMouseEnter()
	{
		if (hoverSound)
			hoverSound.Play();
		
		hoverTexture.enabled = true;
		activeTexture.enabled = false;
	}
	
	public void OnMouseExit()
	{
		if (hoverSound)
		{
			if (hoverSound.isPlaying)
				Global.SoundLib.StartCoroutine(Global.SoundLib.FadeAudio(hoverSound, .5f, Fade.Out));
		}
		
		hoverTexture.enabled = false;
		activeTexture.enabled = false;
	}
	
	public void OnMouseDown()
	{
		hoverTexture.enabled = false;
		activeTexture.enabled = true;
	}
	
	public void OnMouseUp()
	{
		toggle = !toggle;
		
		if (receiver)
		{
			// SendMessage carries a single argument, so the name and the new state travel together
			// in one ToggleMessage.
			var message = new ToggleMessage();
			message.buttonName = buttonName;
			message.state = toggle;
			receiver.SendMessage("ToggleClick", message);
		}
		SetStateTexture();
		
		activeTexture.enabled = false;
		hoverTexture.enabled = true;
	}
	
	public void SetStateTexture()
	{
		if (toggle)
		{
			onTexture.enabled = true;
			offTexture.enabled = false;
		}
		else
		{
			onTexture.enabled = false;
			offTexture.enabled = true;
		}
	}
}

[System.Serializable]
public class ToggleMessage
{
	public string buttonName;
	public bool state;
}
