/*
 * A two-state select button whose image depends on both its on/off state and the pointer's normal,
 * hover or pressed state, giving six images in all. The mouse handlers set mouseState and pick the
 * matching image, and Toggle flips state and repaints for the current mouseState. Clicks send
 * ButtonClick to receiver but never change state themselves.
 */
using UnityEngine;

public class SelectButton : MonoBehaviour
{
	public string buttonName;
	public bool state = false;
	public int mouseState = NORMAL;
	
	public GameObject receiver;

	private GUITexture currentTexture;
	
	public Texture2D onNormalTexture;
	public Texture2D onHoverTexture;
	public Texture2D onActiveTexture;
	/// <summary>
	/// Taken from the GUITexture's starting image in Awake, so the off-normal look is whatever the
	/// scene shows first.
	/// </summary>
	private Texture2D offNormalTexture;
	public Texture2D offHoverTexture;
	public Texture2D offActiveTexture;
	
	private static int NORMAL = 0;
	private static int HOVER = 1;
	private static int ACTIVE = 2;
	
	private AudioSource hoverSound; 
	
	public void Awake()
	{
		state = false;
		mouseState = NORMAL;
		
		currentTexture = GetComponent(typeof(GUITexture)) as GUITexture;
		offNormalTexture = currentTexture.texture as Texture2D;
		
		hoverSound = GetComponent(typeof(AudioSource)) as AudioSource;
	}
	
	public void OnMouseEnter()
	{
		if(hoverSound)
		{
			// Plays at once on every entry, without the delay or entry id that the other buttons
			// use.
			hoverSound.Play();
		}
			
		if (state)
			currentTexture.texture = onHoverTexture;
		else
			currentTexture.texture = offHoverTexture;
		mouseState = HOVER;
	}
	
	public void OnMouseExit()
	{
		if (typeof(Global) != null)
		{
			if (hoverSound)
			{
				if (hoverSound.isPlaying)
					Global.SoundLib.StartCoroutine(Global.SoundLib.FadeAudio(hoverSound, .5f, Fade.Out));
			}
		}
		
		if (state)
			currentTexture.texture = onNormalTexture;
		else
			currentTexture.texture = offNormalTexture;
		
		mouseState = NORMAL;
	}
	
	public void OnMouseDown()
	{
		if (state)
			currentTexture.texture = onActiveTexture;
		else
			currentTexture.texture = offActiveTexture;
		
		mouseState = ACTIVE;
	}
	
	public void OnMouseUp()
	{
		// The message goes out on every release, even one made off the button; only the image
		// update below depends on the pointer.
		if (receiver)
			receiver.SendMessage("ButtonClick", buttonName);
		// A release after the pointer has left keeps the normal image that OnMouseExit set.
		if (mouseState == NORMAL)
			return;
		
		if (state)
			currentTexture.texture = onHoverTexture;
		else
			currentTexture.texture = offHoverTexture;
		
		mouseState = HOVER;
	}

	/// <summary>
	/// The only place state changes. Example: with the pointer resting on the button (HOVER) and
	/// state off, Toggle shows onHoverTexture.
	/// </summary>
	public void Toggle()
	{
		state = !state;
		if (state)
		{
			if (mouseState == NORMAL)
				currentTexture.texture = onNormalTexture;
			else if (mouseState == ACTIVE)
				currentTexture.texture = onActiveTexture;
			else if (mouseState == HOVER)
				currentTexture.texture = onHoverTexture;
		}
		else
		{
			if (mouseState == NORMAL)
				currentTexture.texture = offNormalTexture;
			else if (mouseState == ACTIVE)
				currentTexture.texture = offActiveTexture;
			else if (mouseState == HOVER)
				currentTexture.texture = offHoverTexture;
		}
	}
}
