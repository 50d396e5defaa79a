/*
 * Shows a rating of zero to five stars by giving each of five GUITextures an on or off image, or
 * dims all five.
 */
using UnityEngine;

public class Stars : MonoBehaviour
{
	public Texture2D star_on;
	public Texture2D star_off;
	public GUITexture[] stars;

	public void SetStarNumber(int starNumber)
	{
		// Counts outside 0 to 5 change nothing, and stars needs at least five entries. Example: a
		// count of 3 turns stars 0 to 2 on and stars 3 and 4 off.
		if (starNumber < 0)
			return;
		if (starNumber > 5)
			return;
		
		var count = 0;
		for (count=0; count < starNumber; count++)
			stars[count].texture = star_on;
		
		for (; count < 5; count++)
			stars[count].texture = star_off;
	}
	
	public void SetGray()
	{
		for (var i=0; i < 5; i++)
		{
			stars[i].color = new Vector4(.3f, .3f, .3f, .1f);
		}
	}
	
}
