/*
 * Caches six scene AudioSources, found by GameObject name, in static fields so other scripts can
 * reach them, and pauses, resumes or fades them as a group. Start and Reload both refresh the
 * cache and then call SetList, which must run before PauseAll, ResumeAll or ResetMute because
 * those walk the players array.
 */
using UnityEngine;

[System.Serializable]
public class SoundPlayers : MonoBehaviour
{

	public static  AudioSource musicPlayer;
	public static  AudioSource speachPlayer;
	public static  AudioSource timerPlayer;
	public static  AudioSource carPlayer;
	public static  AudioSource effectPlayer;
	public static  AudioSource poPlayer;
	
	private AudioSource[] players;
	private bool[] pauseList;
	
	public void  Start (){
		musicPlayer = GameObject.Find("musicPlayer").audio;
		speachPlayer = GameObject.Find("speachPlayer").audio;
		timerPlayer = GameObject.Find("timerPlayer").audio;
		carPlayer = GameObject.Find("carSounds").audio;
		effectPlayer = GameObject.Find("effectSounds").audio;
		poPlayer = GameObject.Find("POPlayer").audio;
		SetList();
	}
	
	/// <summary>
	/// Repeats Start's lookups so the static fields point at whichever objects carry those names
	/// when this is called.
	/// </summary>
	public void  Reload (){
		musicPlayer = GameObject.Find("musicPlayer").audio;
		speachPlayer = GameObject.Find("speachPlayer").audio;
		timerPlayer = GameObject.Find("timerPlayer").audio;
		carPlayer = GameObject.Find("carSounds").audio;
		effectPlayer = GameObject.Find("effectSounds").audio;
		poPlayer = GameObject.Find("POPlayer").audio;
		SetList();
	}
	
	/// <summary>
	/// Marks in pauseList only the sources that were playing, so ResumeAll restarts those and
	/// leaves stopped ones silent.
	/// </summary>
	public void  PauseAll (){
		for(int i = 0; i < players.Length; i++){
			if(players[i].isPlaying){
				players[i].Pause();
				pauseList[i] = true;
			}
		}
	}
	
	public void  ResumeAll (){
		for(int i = 0; i < players.Length; i++){
			if(pauseList[i] == true){
				players[i].Play();
				pauseList[i] = false;
			}
		}
	}
	
	public void  SetList (){
		players = new AudioSource[6];
		players[0] = musicPlayer;
		players[1] = speachPlayer;
		players[2] = timerPlayer;
		players[3] = carPlayer;
		players[4] = effectPlayer;
		players[5] = poPlayer;
		pauseList = new bool[6];
		for(int i = 0; i < pauseList.Length; i++){
			pauseList[i] = false;
		}
	}
	
	/// <summary>
	/// Called repeatedly to fade out; volume clamps at zero.
	/// </summary>
	public void  RaceEndMute (){
		// Starting from full volume, 500 calls bring each source down to zero.
		musicPlayer.volume -= 0.002f;
		speachPlayer.volume -= 0.002f;
		timerPlayer.volume -= 0.002f;
		carPlayer.volume -= 0.002f;
		effectPlayer.volume -= 0.002f;
		poPlayer.volume -= 0.002f;
	}
	
	public void  ResetMute (){
		for(int i = 0; i < players.Length; i++){
			players[i].volume = 1.0f;
		}
	}
}
