using UnityEngine;
using System.Collections;

[System.Serializable]
public class SoundLibrary : MonoBehaviour 
{
	// Always exists while the application runs so we can globally access and play sound
	
	public AudioSource clickSound;
	public AudioSource menuBackground;
	
	// Allows sounds accessable to other classes to fade in or out before ending
	// eg, music, automatically stops at end of fade
	public IEnumerator FadeAudio(AudioSource sound, float timer, Fade fadeType)
	{
		// Lerps the volume from start to end over roughly timer seconds. A timer of 0 makes step
		// infinite, so the loop ends after one pass.
		float start = fadeType == Fade.In ? 0.0f : 1.0f;
		float end 	= fadeType == Fade.In ? 1.0f : 0.0f;
		float i 	= 0.0f;
		float step 	= 1.0f / timer;
	 
		while (i <= 1.0f) 
		{
			i += step * Time.deltaTime;
			// If the source is destroyed the loop keeps stepping i without yielding, which
			// finishes the fade in the same frame.
			if (sound) 
			{
				sound.volume = Mathf.Lerp(start, end, i);
				yield return null;
			}
		}
	 
		if (sound) 
		{
			// Volume is reset to 1 after stopping, so the next Play starts at full volume no
			// matter how the fade ended.
			sound.Stop();
			sound.volume = 1.0f;
		}
	}
	
	// Plays the default click for buttons
	public void PlayClickSound()
	{
		clickSound.PlayOneShot(clickSound.clip);
	}
	
	// Starts the background song
	public void StartMenuBG()
	{
		menuBackground.Play();	
	}
	
	public void StopMenuBG()
	{
		menuBackground.Stop();	
	}


}
