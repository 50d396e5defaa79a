/*
 * Behaves like the plain hover button but plays sound in two steps. After 0.4 s of hovering it
 * plays hoverClip, and 1.3 s later, if the pointer is still there, it plays the clip for the
 * current GameState.track. The static mute flag silences this for every instance at once, while
 * images, fading on exit and ButtonClick follow the same enter and release rules.
 */
using UnityEngine;
using System.Collections;

public class NextTrackButton : MonoBehaviour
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
	public AudioClip hoverClip;
	public AudioClip[] trackClip;
	
	/// <summary>
	/// Shared by all instances and checked only when a hover starts, so muting later does not stop
	/// a sequence that is already past that check.
	/// </summary>
	public static bool mute = false;
	
	public void Awake()
	{
		myGUITexture = GetComponent(typeof(GUITexture)) as GUITexture;
		normalTexture = myGUITexture.texture as Texture2D;
		
		hoverSound = GetComponent(typeof(AudioSource)) as AudioSource;
	}
	
	public IEnumerator OnMouseEnter()
	{
		enterID += 1;
		entered = true;
		var tempID = enterID;
		
		myGUITexture.texture = hoverTexture;
		if (hoverSound && !mute)
		{
			yield return new WaitForSeconds(0.4f);
			
			hoverSound.clip = hoverClip;
			if (entered && tempID == enterID)
			{
				hoverSound.Play();
				yield return new WaitForSeconds(1.3f);
				if (entered)
				{
					// GameState.track is used directly as an index into trackClip, so the array
					// needs an entry for each value it can take.
					hoverSound.clip = trackClip[GameState.track];
					hoverSound.Play();
				}
			}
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
