/*
 * Runs the spoken and visual countdown that opens a race, then releases the cars and starts the
 * race. Awake finds the HUD, LevelStatus and SoundPlayers. Start calls BeginRace, which runs the
 * longer intro coroutine on level 1 and the short one otherwise. Both coroutines play voice clips
 * one after another by waiting each clip's length, then show four countdown overlays. They finish
 * by calling ResumeGravity and LevelStatus.StartTheRace, starting the music and setting isStarted.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StartRace : MonoBehaviour
{

	/// <summary>
	/// Countdown frames shown in index order 0 to 3, so at least four entries are needed.
	/// </summary>
	public  Texture2D[] raceStartOverlays;
	
	public  AudioClip[] greet;
	
	
	public  AudioClip startUpSound;
	
	private GameHUD HUD;
	private bool isStarted = false;
	
	//used to access current level number
	private LevelStatus levelStatus;
	
	private SoundPlayers soundPlayers;
	
	public AudioClip[] welcome;
	public AudioClip[] bucketIntro;
	public AudioClip[] bucketChoice;
	public AudioClip driverInstruction;
	public AudioClip introEnd;

	public float trackNumberAlpha= 1;

	
	public void  Awake (){
		HUD = FindObjectOfType(typeof(GameHUD)) as GameHUD;
		levelStatus = FindObjectOfType(typeof(LevelStatus)) as LevelStatus;
		soundPlayers = FindObjectOfType(typeof(SoundPlayers)) as SoundPlayers;
	}
	
	public bool  IsRaceStarted (){
		return isStarted;
	}
	
	public void  Start (){
		BeginRace();
	}
	
	public IEnumerator  BeginRaceShortIntro (){
		yield return new WaitForSeconds(1);	
		
		// Reload re-finds the sources by name, so the static players refer to the objects that now
		// carry those names; ResetMute then restores full volume after any earlier fade.
		soundPlayers.Reload();
		soundPlayers.ResetMute();
	
		// Random.Range with int bounds excludes the upper bound, so any index from 0 to Length-1
		// can be chosen.
		SoundPlayers.speachPlayer.clip = greet[Random.Range(0, greet.Length)];
		SoundPlayers.speachPlayer.Play();
		yield return new WaitForSeconds(SoundPlayers.speachPlayer.clip.length);
		SoundPlayers.speachPlayer.Stop();
		
		// play level appropriate snd
		AudioClip selectedAudioFile = Global.WordList.GetWordAudio ("snd_buc0" + GameState.bucket + "_lev0" + levelStatus.levelNumber);
		
		// The clip name joins bucket and level, so bucket 2 at level 3 gives "snd_buc02_lev03";
		// when GetWordAudio returns no clip, this voice line is skipped.
		if (selectedAudioFile)
		{
			SoundPlayers.speachPlayer.clip = selectedAudioFile;			
			SoundPlayers.speachPlayer.Play();
			yield return new WaitForSeconds(selectedAudioFile.length);
		}
		
		SoundPlayers.speachPlayer.clip = startUpSound;			
		SoundPlayers.speachPlayer.Play();
		yield return new WaitForSeconds(1f);
	
		// Holds the overlays for 2.0, 1.1, 1.1 and 1.4 seconds, about 5.6 seconds in all, before
		// the cars are released.
		HUD.SetRaceStartImage(raceStartOverlays[0]);
		yield return new WaitForSeconds(2.0f);
		HUD.SetRaceStartImage(raceStartOverlays[1]);
		yield return new WaitForSeconds(1.1f);
		HUD.SetRaceStartImage(raceStartOverlays[2]);
		yield return new WaitForSeconds(1.1f);
		HUD.SetRaceStartImage(raceStartOverlays[3]);
		yield return new WaitForSeconds(1.4f);
		// Here the cars are released before the overlay is cleared; the intro version does it
		// last, after isStarted is set.
		ResumeGravity();
		HUD.SetRaceStartImage(null);
		
		levelStatus.StartTheRace();
		
		SoundPlayers.musicPlayer.Play();
		isStarted = true;
	}
	
	//This version includes a small intro intended for the first level
	public IEnumerator  BeginRaceWithIntro (){
		
		
		yield return new WaitForSeconds(1);
		// Unlike the short intro, volume is not reset to full here.
		soundPlayers.Reload();
		SoundPlayers.speachPlayer.clip = welcome[Random.Range(0, welcome.Length)];
		SoundPlayers.speachPlayer.Play();
		yield return new WaitForSeconds(SoundPlayers.speachPlayer.clip.length);
		SoundPlayers.speachPlayer.Stop();
		
		
		// Buckets 1 and 5 get the second intro clip, every other bucket the first.
		if(GameState.bucket == 1 || GameState.bucket == 5)
			SoundPlayers.speachPlayer.clip = bucketIntro[1];
		else
			SoundPlayers.speachPlayer.clip = bucketIntro[0];
		SoundPlayers.speachPlayer.Play();
		yield return new WaitForSeconds(SoundPlayers.speachPlayer.clip.length);
		SoundPlayers.speachPlayer.Stop();
		
		// Bucket numbers start at 1, so bucket 1 plays bucketChoice[0]; the array needs an entry
		// for every bucket in use.
		SoundPlayers.speachPlayer.clip = bucketChoice[GameState.bucket - 1];
		SoundPlayers.speachPlayer.Play();
		yield return new WaitForSeconds(SoundPlayers.speachPlayer.clip.length);
		SoundPlayers.speachPlayer.Stop();
		
		SoundPlayers.speachPlayer.clip = driverInstruction;
		SoundPlayers.speachPlayer.Play();
		yield return new WaitForSeconds(SoundPlayers.speachPlayer.clip.length);
		SoundPlayers.speachPlayer.Stop();
		
		
		AudioClip selectedAudioFile = Global.WordList.GetWordAudio ("snd_buc0" + GameState.bucket + "_lev0" + levelStatus.levelNumber.ToString ());
		
		if (selectedAudioFile)
		{			
			SoundPlayers.speachPlayer.clip = selectedAudioFile;			
			SoundPlayers.speachPlayer.Play();
			yield return new WaitForSeconds(SoundPlayers.speachPlayer.clip.length);
		}
		
		
		SoundPlayers.speachPlayer.clip = introEnd;			
		SoundPlayers.speachPlayer.Play();
		yield return new WaitForSeconds(SoundPlayers.speachPlayer.clip.length);
		
		SoundPlayers.speachPlayer.Stop();
		SoundPlayers.speachPlayer.clip = startUpSound;
		SoundPlayers.speachPlayer.Play();
		yield return new WaitForSeconds(1f);
		
		HUD.SetRaceStartImage(raceStartOverlays[0]);
		yield return new WaitForSeconds(2.0f);
		HUD.SetRaceStartImage(raceStartOverlays[1]);
		yield return new WaitForSeconds(1.1f);
		HUD.SetRaceStartImage(raceStartOverlays[2]);
		yield return new WaitForSeconds(1.1f);
		HUD.SetRaceStartImage(raceStartOverlays[3]);
		yield return new WaitForSeconds(1.4f);
		
		HUD.SetRaceStartImage(null);
		levelStatus.StartTheRace();
		
		SoundPlayers.musicPlayer.Play();
		
		isStarted = true;
		ResumeGravity();
	}
	
	public void  BeginRace (){
		if(levelStatus.levelNumber == 1)
			StartCoroutine(BeginRaceWithIntro());
		else
			StartCoroutine(BeginRaceShortIntro());
	}
	
	/// <summary>
	/// After a one-second wait, disables every player car script, turns gravity off and zeroes
	/// velocity.
	/// </summary>
	public IEnumerator  StopGravity (){
		yield return new WaitForSeconds(1);
		
		Object[] allCars = FindObjectsOfType(typeof(PlayerCar_FourWheelDrive));
		foreach(Object car in allCars){
			PlayerCar_FourWheelDrive playerCar = car as PlayerCar_FourWheelDrive;
			playerCar.enabled = false;
			playerCar.rigidbody.useGravity = false;
			playerCar.rigidbody.velocity = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Re-enables every AI and player car script and clears isKinematic on each rigidbody, so
	/// physics moves them again.
	/// </summary>
	public void  ResumeGravity (){
		Object[] allAICars = FindObjectsOfType(typeof(AICar_Script));
		foreach(Object car in allAICars){
			AICar_Script AIcar = car as AICar_Script;
			AIcar.enabled = true;
			AIcar.rigidbody.isKinematic = false;	
		}
		
		Object[] allCars = FindObjectsOfType(typeof(PlayerCar_FourWheelDrive));
		foreach(Object car in allCars){
			PlayerCar_FourWheelDrive playerCar = car as PlayerCar_FourWheelDrive;
			playerCar.enabled = true;
			playerCar.rigidbody.isKinematic = false;
			// Runs once per player car found, restarting the shared car sound each time.
			SoundPlayers.carPlayer.Play();
		}
	}
}
