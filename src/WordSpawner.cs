/*
 * Places word pickups at shuffled spawn points each lap, mixing correct words with wrong ones for
 * the current level. Awake gathers the spawn points, loads and shuffles both word lists, caps the
 * word count and spawns the first lap. WordRespawnAtLapComplete, also called when a lap is
 * completed, despawns the old pickups and spawns a new set. It records the words in wordsThisLap,
 * which it sorts afterwards. The two list cursors persist across laps, and each list is reshuffled
 * when it runs out.
 */
using System;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class WordSpawner : MonoBehaviour
{
	public GameObject batteryParent;

	public GameObject batteryWord;

	public GameObject batteryLocationParent;

	private TextAsset phonicTextFile1;

	private TextAsset phonicTextFileWrong;

	public float badBatteryRatio;

	public int numberOfWordsPerLap;

	private int currentWordIndex;

	private int wrongWordIndex;

	private Array phonicWords;

	private Array wrongWords;

	private Array phonicWordLocations;

	private Array phonicWordRandomizedLocations;

	private int numActiveWords;

	private float respawnTime;

	private PhonicsTracker phonicsTracker;

	private LevelStatus levelStatus;

	public string[] wordsThisLap;

	public Array TempArray;

	public WordSpawner()
	{
		badBatteryRatio = 0.2f;
		numberOfWordsPerLap = 15;
		currentWordIndex = 0;
		wrongWordIndex = 0;
		numActiveWords = 0;
		respawnTime = 0f;
	}

	public virtual void Awake()
	{
		phonicsTracker = (PhonicsTracker)FindObjectOfType(typeof(PhonicsTracker));
		levelStatus = (LevelStatus)FindObjectOfType(typeof(LevelStatus));
		// With no child spawn points, nothing is loaded and no words spawn.
		if (!(batteryLocationParent.transform.childCount <= 0))
		{
			// GetComponentsInChildren also returns the parent's own Transform, which the loop
			// removes so only child points remain.
			phonicWordLocations = (Array)(System.Array)batteryLocationParent.GetComponentsInChildren(typeof(UnityEngine.Transform));
			{
				for (int i = 0; i < phonicWordLocations.length; i++)
				{
					if (RuntimeServices.EqualityOperator((object)phonicWordLocations[i], (object)batteryLocationParent.transform))
					{
						((System.Collections.CollectionBase)phonicWordLocations).RemoveAt(i);
					}
				}
			}
			// Element 0 holds the correct words and element 1 the wrong words for this level.
			Array allWords = Global.WordList.GetLevelWords(levelStatus.levelNumber);
			phonicWords = (Array)RuntimeServices.Coerce((object)allWords[0], typeof(Array));
			wrongWords = (Array)RuntimeServices.Coerce((object)allWords[1], typeof(Array));
			phonicWords = RandomizeArray(phonicWords);
			wrongWords = RandomizeArray(wrongWords);
			// Each word needs its own spawn point, so with 10 points and 15 words per lap only 10
			// spawn.
			if (numberOfWordsPerLap > phonicWordLocations.length)
			{
				numberOfWordsPerLap = phonicWordLocations.length;
			}
			WordRespawnAtLapComplete();
		}
	}

	public virtual void WordRespawnAtLapComplete()
	{
		// The list includes batteryParent's own Transform, which is skipped below.
		Array wordsGone = (Array)(System.Array)batteryParent.GetComponentsInChildren(typeof(UnityEngine.Transform));
		// Starting from an empty array means IsWordUsed only checks against words placed so far
		// this lap.
		wordsThisLap = new string[numberOfWordsPerLap];
		UnityEngine.Transform word;
		System.Collections.IEnumerator wordEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)wordsGone);
		while (wordEnumerator.MoveNext())
		{
			word = (UnityEngine.Transform)RuntimeServices.Coerce(wordEnumerator.Current, typeof(UnityEngine.Transform));
			if (word != batteryParent.transform)
			{
				Pickup pickup = (Pickup)word.GetComponent(typeof(Pickup));
				UnityScript.Lang.UnityRuntimeServices.Update(wordEnumerator, word);
				if (pickup)
				{
					pickup.DeSpawn();
				}
			}
		}
		{
			// The chance of a wrong word starts at badBatteryRatio and grows by half of it after
			// each correct word. It resets after each wrong word. With 0.2, two correct words in a
			// row raise it to 0.4.
			float rateOfBadWords = badBatteryRatio;
			phonicWordRandomizedLocations = RandomizeArray(phonicWordLocations);
			for (int i = 0; i < numberOfWordsPerLap; i++)
			{
				if (UnityEngine.Random.value < rateOfBadWords)
				{
					// Skips words already placed this lap, so each word appears at most once per
					// lap.
					while (IsWordUsed((string)RuntimeServices.Coerce((object)wrongWords[wrongWordIndex], typeof(string))))
					{
						wrongWordIndex++;
					}
					rateOfBadWords = badBatteryRatio;
					SpawnWordAtPos((string)RuntimeServices.Coerce((object)wrongWords[wrongWordIndex], typeof(string)), false, i);
					wordsThisLap[RuntimeServices.NormalizeArrayIndex(wordsThisLap, i)] = (string)RuntimeServices.Coerce((object)wrongWords[wrongWordIndex], typeof(string));
					wrongWordIndex++;
					// When the list is used up, the cursor wraps to 0 and the list is reshuffled
					// for a new order.
					if (wrongWordIndex >= wrongWords.length)
					{
						wrongWordIndex = 0;
						wrongWords = RandomizeArray(wrongWords);
						MonoBehaviour.print("reser wrong word list");
					}
				}
				else
				{
					while (IsWordUsed((string)RuntimeServices.Coerce((object)phonicWords[currentWordIndex], typeof(string))))
					{
						currentWordIndex++;
					}
					SpawnWordAtPos((string)RuntimeServices.Coerce((object)phonicWords[currentWordIndex], typeof(string)), true, i);
					wordsThisLap[RuntimeServices.NormalizeArrayIndex(wordsThisLap, i)] = (string)RuntimeServices.Coerce((object)phonicWords[currentWordIndex], typeof(string));
					currentWordIndex++;
					if (currentWordIndex >= phonicWords.length)
					{
						currentWordIndex = 0;
						phonicWords = RandomizeArray(phonicWords);
						MonoBehaviour.print("reset good word list");
					}
					rateOfBadWords += badBatteryRatio / 2;
				}
			}
		}
		// The words are sorted after placement, so a word's slot in wordsThisLap no longer matches
		// its spawn point.
		TempArray = new Array((System.Collections.IEnumerable)wordsThisLap);
		TempArray.Sort();
		wordsThisLap = (string[])TempArray.ToBuiltin(typeof(string));
	}

	public virtual void SpawnWordAtPos(string word, bool isRight, int pos)
	{
		// pos picks from this lap's shuffled spawn points; pos stays below numberOfWordsPerLap,
		// which Awake capped at the number of points.
		GameObject newWordObject = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)batteryWord, (UnityEngine.Vector3)RuntimeServices.GetProperty((object)phonicWordRandomizedLocations[pos], "position"), (UnityEngine.Quaternion)RuntimeServices.GetProperty((object)phonicWordRandomizedLocations[pos], "rotation"));
		Pickup thisWord = (Pickup)newWordObject.GetComponent(typeof(Pickup));
		thisWord.word = word;
		if (!isRight)
		{
			// Wrong words are worth 0. Correct words are worth 10, are reported to the
			// PhonicsTracker and are counted as active.
			thisWord.SetAmount(0);
		}
		else
		{
			thisWord.SetAmount(10);
			phonicsTracker.PushCorrectWordsSpawned(word);
			numActiveWords++;
		}
		// Parenting under batteryParent lets the next respawn find and despawn this pickup.
		newWordObject.transform.parent = batteryParent.transform;
	}

	/// <summary>
	/// Returns a new shuffled list and leaves original unchanged. It repeatedly takes a random
	/// element from a working copy and appends it; Range excludes its upper bound, so the index is
	/// always valid.
	/// </summary>
	public virtual Array RandomizeArray(Array original)
	{
		Array rails = new Array((System.Collections.IEnumerable)original);
		Array randomList = new Array();
		int i = 0;
		while (rails.length > 0)
		{
			int randomIndex = UnityEngine.Random.Range(0, rails.length);
			randomList[i] = rails[randomIndex];
			((System.Collections.CollectionBase)rails).RemoveAt(randomIndex);
			i++;
		}
		return randomList;
	}

	public virtual bool IsWordUsed(string word)
	{
		// A linear scan of this lap's slots. Slots not yet filled hold null and never match a
		// word.
		int i = 0;
		string[] usedWords = wordsThisLap;
		int count = usedWords.Length;
		while (i < count)
		{
			if (word == usedWords[i])
			{
				MonoBehaviour.print((object)RuntimeServices.op_Addition(word, " is a repeat word, moving on"));
				return true;
			}
			i++;
		}
		return false;
	}
}
