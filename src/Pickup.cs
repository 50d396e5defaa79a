/*
 * Word ball the player drives through; a positive amount counts as a correct word, and zero or
 * less as a wrong one. On the first qualifying trigger it either hands a correct word to the
 * player car and the ParentInteractionController, or spins the car out for a wrong word. It then
 * plays the matching sounds through PlayWordAudio and breaks the ball via ballExplode before
 * despawning. Untouched wrong words vanish on their own after a randomized delay.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("Third Person Props/Pickup")]
  public class Pickup : MonoBehaviour
{
	public PickupType pickupType = PickupType.FuelCell;
	public int amount = 10;
	public AudioClip soundGood;
	public AudioClip soundBad;
	public float soundVolume = 2.0f;
	public AudioClip[] incorrectSound;
	
	bool readOn = false;
	object badWordDespawnTime;
	public String word;
	bool used = false;
	ParentInteractionController parentController;
	PlayerCar_FourWheelDrive playerController;
	ballExplode ballExploder;
	GameObject lookAtObj;
	GameObject cameraObj;
	LevelStatus levelStatus;
	object emergenceTime;
	SoundPlayers soundPlayers;

	public void Start()
	{
	}
	
	public void Awake()
	{
		parentController = (ParentInteractionController)FindObjectOfType(typeof(ParentInteractionController));
		playerController = (PlayerCar_FourWheelDrive)FindObjectOfType(typeof(PlayerCar_FourWheelDrive));
		levelStatus = (LevelStatus)FindObjectOfType(typeof(LevelStatus));
		ballExploder = (ballExplode)GetComponent(typeof(ballExplode));
		soundPlayers = (SoundPlayers)FindObjectOfType(typeof(SoundPlayers));
		cameraObj = GameObject.Find ("cameraPrefab");

		emergenceTime = Time.time;
		
		lookAtObj = GameObject.FindWithTag("MainCamera");
		
		// The delay lies between one and two times the controller's badWordDespawnTime; for a base
		// of 10, that is 10 to 20 seconds.
		badWordDespawnTime = parentController.badWordDespawnTime + UnityEngine.Random.value * parentController.badWordDespawnTime;
		
		readOn = levelStatus.readOn;
	}

	public void SetAmount( int val )
	{
		amount = val;
	}

	public void Update()
	{
		transform.LookAt(lookAtObj.transform);
		Vector3 rotate = new Vector3 (0, 180, 0);
		// LookAt aims the forward axis at the camera, so this half turn about y leaves the
		// object's back facing it.
		transform.Rotate (rotate);

		// A picked wrong word is left to PlayWordAudio, which despawns it after its clips.
		if( amount <= 0 && !used )
		{
			if (Time.time > (Convert.ToSingle(emergenceTime) + Convert.ToSingle(badWordDespawnTime)))
			{
				print ("respawn");
				DestroyObject(gameObject);
			}
		}
	}
	
	public void DeSpawn()
	{
		DestroyObject(gameObject);
	}

	public bool ApplyPickup( ThirdPersonStatus playerStatus, PlayerCar_FourWheelDrive playerController )
	{
		switch (pickupType)
		{
			case PickupType.FuelCell:
			
				if (amount > 0)
				{
					playerController.AddWordBall(word);
					parentController.AddWordToList(word);
					playerController.StartCoroutine_Auto(playerController.ShowLightning());
				}
				else
				{
					print ("Spinning Out");
				}
				
				break;
		}
		print ("picking up");		
		// Always returns true, so a trigger from the player always marks the pickup used.
		return true;
	}

	public void OnTriggerEnter( Collider col  )
	{
		ThirdPersonStatus playerStatus = (ThirdPersonStatus)col.GetComponent(typeof(ThirdPersonStatus));
		PlayerCar_FourWheelDrive playerController = (PlayerCar_FourWheelDrive)col.GetComponent(typeof(PlayerCar_FourWheelDrive));
		
		// Both components must sit on the entering collider, and used keeps a second touch from
		// counting.
		if (used || playerStatus == null ||  playerController == null)
		{
			return;
		}
		if (ApplyPickup( playerStatus, playerController ))
		{
			used = true;
			
			if (amount > 0)
			{
				if (soundGood)
				StartCoroutine_Auto( PlayWordAudio(true) );
			}
			else if (soundBad)
				StartCoroutine_Auto( PlayWordAudio(false) );
			
			if (animation && animation.clip)
			{
				animation.Play();
				ballExploder.DestroyLetter();
			}
			else
			{
				ballExploder.DestroyLetter();
			}
		}
	}
	
	public void Reset()
	{
		// Unity calls Reset when the component is added or reset in the editor; this guarantees a
		// trigger BoxCollider.
		if (@collider == null)
		gameObject.AddComponent(typeof(BoxCollider));
		@collider.isTrigger = true;
	}

	public IEnumerator PlayWordAudio(bool goodSound)
	{
		SoundPlayers.timerPlayer.volume = SoundPlayers.timerPlayer.minVolume;
		AudioClip wordClip = Global.WordList.GetWordAudio(word);
		AudioClip incorrectClip = incorrectSound[UnityEngine.Random.Range(0, incorrectSound.Length)];
		AudioClip levelClip = Global.WordList.GetWordAudio("short_snd_buc0"+GameState.bucket.ToString()+"_"+levelStatus.levelNumber.ToString());
		
		if(wordClip && incorrectClip && levelClip)
		{
			// The spin-out lasts as long as the word, incorrect and level clips combined, and is
			// set only when all three were found.
			playerController.maxTimeSpinning = wordClip.length+incorrectClip.length+levelClip.length;
		}
		// A correct word falls straight through to DeSpawn without waiting. A wrong word waits out
		// the word and incorrect clips, starts the level clip, then despawns at once.
		if (goodSound)
		{
			SoundPlayers.effectPlayer.PlayOneShot(soundGood);
			if(wordClip && readOn)
			{
				SoundPlayers.speachPlayer.Stop();
				SoundPlayers.speachPlayer.clip = wordClip;
				SoundPlayers.speachPlayer.Play();
			}
		}
		else if (!goodSound)
		{
			playerController.SpinOut(word);
			SoundPlayers.effectPlayer.PlayOneShot(soundBad);
			if (wordClip)
			{
				SoundPlayers.speachPlayer.Stop();
				SoundPlayers.speachPlayer.clip = wordClip;
				SoundPlayers.speachPlayer.Play();
				yield return new WaitForSeconds(wordClip.length);
			
				SoundPlayers.speachPlayer.clip = incorrectClip;
				SoundPlayers.speachPlayer.Play();
				yield return new WaitForSeconds(incorrectClip.length);
	
				SoundPlayers.speachPlayer.clip = levelClip;
				SoundPlayers.speachPlayer.Play();
			}
		}
		// Destruction is deferred to the end of the frame, so the timer volume lowered at the
		// start is still restored.
		DeSpawn();
		SoundPlayers.timerPlayer.volume = SoundPlayers.timerPlayer.maxVolume;
	}
	
	
	public void Main()
	{
	}
}
