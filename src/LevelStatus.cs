/*
 * Holds a level's race settings and clock, and forwards word, unscramble and speed-boost events to
 * the scene's PhonicsTracker, stamping when each one happened. StartTheRace must run before
 * GetTimeLeft counts down. Every GetTimeLeft call also drives the race ending and raises
 * averageSpeed, so those effects depend on how often it is called.
 */
using UnityEngine;
using System;


[Serializable]
  public class LevelStatus : MonoBehaviour
{
	public int lapsNeeded = 3;
	public float averageSpeed = 9;
	public float timeToFinish = 90;
	public int numWordsNeeded = 20;
	public int levelNumber = 1;
	int numWordsCollected = 0;
	int numWordsUnscrambled = 0;
	int numSpeedBoostsUsed = 0;
	int incrementedPointsVal = 0;
	int targetPointsVal = 0;
	float timeLeft;
	float timeStarted;
	float originalAvgSpeed;
	SoundPlayers soundPlayers;
	bool timerIsPlaying = false;
	float timeOfLastWordDrivenThrough = 0;
	float timeOfLastWordUnscrambled = 0;
	float timeOfLastSpeedBoost = 0;
	PhonicsTracker phonicsTracker;
	public bool isStarted = false;
	public bool readOn = true;

	public void Awake()
	{
		phonicsTracker = (PhonicsTracker)FindObjectOfType(typeof(PhonicsTracker));
		soundPlayers = (SoundPlayers)FindObjectOfType(typeof(SoundPlayers));
	}
	
	public void StartTheRace()
	{
		timeStarted = Time.time;
		timeLeft = timeToFinish;
		originalAvgSpeed = averageSpeed;
		isStarted = true;
	}

	public float GetTimeLeft()
	{
		// Level 0 always reports 100 seconds and skips every end-of-race step below.
		if (levelNumber == 0)
		{
			return 100;
		}
		else
		{
			if (!isStarted)
			{
				return timeToFinish;
			}
			else
			{
				float currentTime = Time.time - timeStarted;
				timeLeft = timeToFinish - currentTime;
				
				if (timeLeft <= 0)
				{
					soundPlayers.RaceEndMute();
				}
	
				// Past zero the sound mutes, below -3 the camera fades, and below -5 the score
				// scene loads; once below -0.5 the value returned is clamped to 0.
				if (timeLeft < (3*-1))
				{
					((FadeOut)GameObject.FindWithTag("MainCamera").GetComponent(typeof(FadeOut))).fadeOut();
				}

				if (timeLeft < (5*-1) )
				{
					Application.LoadLevel("score");
				}
				if (timeLeft <= 0 && timeLeft > 0.5)
				{
					timeLeft = 0.1f;
				}
				else if (timeLeft < (0.5*-1))
				{
					timeLeft = 0;
				}
				// timerIsPlaying makes the timer sound start only once, on the first call below
				// 31.2 seconds.
				if (timeLeft < 31.2f &&!timerIsPlaying)
				{
					timerIsPlaying = true;
					SoundPlayers.timerPlayer.Play();
				}
				// Each call adds a fixed step until a cap is reached. With originalAvgSpeed 9,
				// between 10 and 20 seconds left the speed grows by 0.0009 up to about 11.25;
				// below 10 seconds it grows by 0.0045 up to about 15.75.
				if (timeLeft < 20 && timeLeft > 10 && averageSpeed <= originalAvgSpeed*1.25f)
				{
					averageSpeed +=originalAvgSpeed*0.0001f;
				}
				if (timeLeft < 10 && averageSpeed <= originalAvgSpeed*1.75f)
				{
					averageSpeed +=originalAvgSpeed*0.0005f;
				}
				return timeLeft;
			}
		}
	}

	public void CollectWord( string word )
	{
		phonicsTracker.PushCorrectWordsCollected( word );
		phonicsTracker.IncrementWordsCollected();
		timeOfLastWordDrivenThrough = Time.time;
	}
	
	public void SpinOutOnWord( string word )
	{
		phonicsTracker.PushWrongWordsHit( word );
	}
	
	public void UseSpeedBoost()
	{
		phonicsTracker.IncrementSpeedBoostsUsed();
		timeOfLastSpeedBoost = Time.time;
	}

	public void UnscrambleWord( string word )
	{
		phonicsTracker.PushWordUnscrambled( word );
		phonicsTracker.IncrementWordsUnscrambled();
		timeOfLastWordUnscrambled = Time.time;
	}

	public float GetWordCollectedImageLoc()
	{
		float start = 0f;
		float end = 100f;
		// Lerp clamps its fraction to 0..1, so 0.25 s after the event this is 25. From one second
		// on it is exactly 100 and -1 is returned, as it also is before any event, while the stamp
		// is still 0.
		float val = Mathf.Lerp(start, end, Time.time - timeOfLastWordDrivenThrough);
		if (val == end || timeOfLastWordDrivenThrough == 0)
		{
			return -1f;
		}
		else
		{
			return val;
		}
	}
	
	public float GetWordUnscrambledImageLoc()
	{
		float start = 0f;
		float end = 100f;
		float val = Mathf.Lerp(start, end, Time.time - timeOfLastWordUnscrambled);
		if (val == end || timeOfLastWordUnscrambled == 0)
		{
			return -1f;
		}
		else
		{
			return val;
		}
	}
	
	public float GetSpeedBoostPointImageLoc()
	{
		float start = 0f;
		float end = 100f;
		float val = Mathf.Lerp(start, end, Time.time - timeOfLastSpeedBoost);
		if (val == end || timeOfLastSpeedBoost == 0)
		{
			return -1f;
		}
		else
		{
			return val;
		}
	}

	public void Main()
	{
	}
}
