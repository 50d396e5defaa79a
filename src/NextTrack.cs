/*
 * A GUITexture button that swaps among normal, hover and pressed images and plays its own
 * AudioSource as a delayed hover sound. Entering and leaving share entered and enterID so that a
 * stale delayed sound stays silent. A release over the button sends ButtonClick with buttonName to
 * receiver.
 */
using UnityEngine;
using System.Collections;

public class NextTrack : MonoBehaviour
{
	public string buttonName;
	
	private GUITexture myGUITexture;
	private Texture2D normalTexture;
	public Texture2D hoverTexture;
	public Texture2D pressedTexture;
	
	public GameObject receiver;
	
	public bool entered = false;
	public int enterID = 0;
	
	private AudioSource hoverSound;
	
	public void Awake()
	{
		myGUITexture = GetComponent(typeof(GUITexture)) as GUITexture;
		normalTexture = myGUITexture.texture as Texture2D;
		
		hoverSound = GetComponent(typeof(AudioSource)) as AudioSource;
	}
	
	public IEnumerator OnMouseEnter()
	{
		// Each entry gets a new id, and after the 0.4 s wait the sound plays only if this entry is
		// still current. Example: enter (id 1), leave, then re-enter (id 2) within 0.4 s, and only
		// the second coroutine plays.
		enterID += 1;
		entered = true;
		var tempID = enterID;

		myGUITexture.texture = hoverTexture;
		if (hoverSound)
		{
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
		// OnMouseUp also arrives when a press is released off the button; entered keeps such a
		// release from sending a click or showing the hover image.
		if (entered && receiver)
			receiver.SendMessage("ButtonClick", buttonName);
		
		if (entered)
			myGUITexture.texture = hoverTexture;
	}
}
