using UnityEngine;
using System.Collections;

public class TitleSound : MonoBehaviour
{
	public AudioClip titleClip;
	
	public void Awake()
	{
		StartCoroutine(PlayTitleClip());
	}

	public IEnumerator PlayTitleClip()
	{
		// Hover hints stay muted for the clip length, or until the menu unloads (OnDestroy), so
		// they do not talk over the title jingle.
		Button.mute = true;
		AudioSource.PlayClipAtPoint(titleClip, new Vector3(0,0,0));
		yield return new WaitForSeconds(titleClip.length);
		Button.mute = false;
	}

	public void OnDestroy()
	{
		Button.mute = false;
	}
}
