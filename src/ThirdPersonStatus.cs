/*
 * Tracks the player's lap count, halfway flag and finish-zone flag, and passes through time and
 * speed values from the scene's LevelStatus. A lap counts only after MarkHalfWay; IncreaseLap then
 * advances the count, clears the flag, respawns the words and leaves the finish zone.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ThirdPersonStatus : MonoBehaviour
{
	public AudioClip struckSound;

	public AudioClip deathSound;

	private LevelStatus levelStateMachine;

	private int lapsNeeded;

	private WordSpawner wordSpawner;

	private int currentLap;

	private bool halfWayMet;

	private bool isInFinishZone;

	public ThirdPersonStatus()
	{
		currentLap = 1;
		halfWayMet = false;
		isInFinishZone = false;
	}

	public virtual void Awake()
	{
		wordSpawner = (WordSpawner)FindObjectOfType(typeof(WordSpawner));
		levelStateMachine = (LevelStatus)FindObjectOfType(typeof(LevelStatus));
		if (!(bool)levelStateMachine)
		{
			UnityEngine.Debug.Log("No link to Level Status");
		}
		// lapsNeeded is copied once at Awake, so later changes on LevelStatus are not seen.
		lapsNeeded = levelStateMachine.lapsNeeded;
	}

	public virtual float GetAverageSpeed()
	{
		return levelStateMachine.averageSpeed;
	}

	public virtual int GetLapsNeeded()
	{
		return lapsNeeded;
	}

	public virtual bool IsGameOver()
	{
		// The game is over once the time left is zero or negative.
		return !(levelStateMachine.GetTimeLeft() > 0f);
	}

	public virtual void ExitLapFinishZone()
	{
		isInFinishZone = false;
	}

	public virtual void EnterLapFinishZone()
	{
		isInFinishZone = true;
	}

	public virtual bool IsInFinishZone()
	{
		return isInFinishZone;
	}

	public virtual bool IsHalfWay()
	{
		return halfWayMet;
	}

	public virtual void MarkHalfWay()
	{
		halfWayMet = true;
	}

	public virtual void IncreaseLap()
	{
		// Without the halfway mark this call does nothing, so crossing the finish twice in a row
		// counts one lap at most.
		if (halfWayMet)
		{
			currentLap++;
			halfWayMet = false;
			wordSpawner.WordRespawnAtLapComplete();
			ExitLapFinishZone();
		}
	}

	public virtual string GetLapString()
	{
		// Reads as, for example, "2 of 3".
		return RuntimeServices.op_Addition(RuntimeServices.op_Addition(currentLap, " of "), lapsNeeded);
	}

	public virtual int GetCurrentLap()
	{
		return currentLap;
	}
}
