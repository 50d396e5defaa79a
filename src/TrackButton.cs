/*
 * Sets a track button's look. Locking shows the locked box and icon and hides the overlay, while
 * unlocking only passes the star count to Stars.
 */
using UnityEngine;

public class TrackButton : MonoBehaviour
{
	public Stars starControl;
	
	public GUITexture lockedBox;
	public GUITexture trackIcon;
	public GUITexture overlay;
	
	public Texture2D[] lockedPics;
	
	public Random rand = new Random();
	
	public void Lock(int  bucket)
	{
		if (bucket == 6)
			bucket = Random.Range(5,9); // bonus level
		else
			bucket = bucket - 1;
		
		lockedBox.enabled = true;
		trackIcon.enabled = true;
		overlay.enabled = false;
	}
	
	public void Unlock(int stars)
	{
		starControl.SetStarNumber(stars);	
	}
}
