using UnityEngine;

[System.Serializable]
public class GameState : MonoBehaviour 
{
	// Hold information thats only valid during 1 play session
	
	public static string championshipName;
	/// <summary>
	/// Track is 1 to 8 and bucket is 1 to 6; both are used to build score keys.
	/// </summary>
	public static int track;
	public static int bucket;
	public static int car;
	
}
