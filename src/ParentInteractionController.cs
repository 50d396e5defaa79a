/*
 * Runs a word-unscramble minigame. Words arrive through AddWordToList and are scrambled, together
 * with decoy letters, into a fixed number of slots. The player builds an attempt with
 * AddToUnscrambleAttempt and can undo a letter with RemoveLastUnscrambleAttempt. Results are not
 * applied at once: MarkForReset or MarkForAdvance records a pending action and a due time, and
 * OnGUI carries it out once that time has passed, or straight away on level 0. The class also
 * keeps a boost meter and an inactivity counter, and flashes each incoming word on the HUD before
 * fading it out.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class ParentInteractionController : MonoBehaviour {
	
//	Public attributes
	public float			correctWordAdvanceTime = 1; // seconds
	public float			incorrectWordRedoTime = 0.5f;
	/// <summary>
	/// The slot count is the word length plus this value, capped at maxWordLength. For example, a
	/// 4-letter word gives 4 + 2 = 6, capped to 5, which leaves one decoy slot.
	/// </summary>
	public int				numRedHerrings = 2;
	public int				maxWordLength = 5;
	public float			badWordDespawnTime = 20; // How long it takes a word to despawn if it's not done
	public int				numWordsRequiredForBoost = 3;
	public bool				queueUpWords = false;
	
	public Transform		audioLocation;
	public float			soundVolume = 1f;
	public AudioClip		buttonClick;
	public AudioClip		goodSound;
	public AudioClip		badSound;
	public AudioClip		backSound;
	public AudioClip		skipSound;
	public AudioClip		speedBoostAudio;
	
	
//	Private attributes
	private Array			wordsToUnscramble;
	private int				currentWordIndex = 0;
	private string			currentUnscrambleAttempt = string.Empty;
	private string			currentWordScrambled = string.Empty;
	/// <summary>
	/// Holds one flag per slot: 0 means the letter is still available and 1 means it is already in
	/// the attempt. Its length sets how many slots ScrambleCurrentWord fills.
	/// </summary>
	private Array			currentEnabled;
	/// <summary>
	/// Stack of the slot indices in the order they were tapped, so that undo can re-enable the most
	/// recent slot.
	/// </summary>
	private Array			unscrambledOrder;
	
	/// <summary>
	/// Only one pending action exists at a time, because both Mark methods ignore a request unless
	/// mark is None.
	/// </summary>
	public enum MarkType { None=0, ResetWord=1, AdvanceWord=2 };
	public MarkType			mark = MarkType.None;
	
	private float			resetTime = 0;
	
	private int				boostMeter = 0;
	private int				numCorrect = 0;
	
	private string			chars = "abcdefghiklmnopqrstuvwxyz";
	
	/// <summary>
	/// Set on the first tapped letter. While it is true, a newly arriving word is not swapped in
	/// over the current one.
	/// </summary>
	private bool			isUnscrambling = false;
	private int				lastUnscrambleAttemptIndex = -1;
	
	private WordSpawner			wordSpawner;
	private SoundPlayers		soundPlayers;
	private LevelStatus			levelStatus;
	private Object				HUD;
	
//	Mirror details
	private int				mirrorCount = 0;
	private bool			fadeOutMirror = false;
	private float			fadeOutTimer = 0;
	
	/// <summary>
	/// Rises once per arriving word until the player taps a letter, which resets the count and
	/// stops further counting.
	/// </summary>
	public int				inactiveCount = 0;
	public bool				inactiveBool = true;
	public bool				inactiveFullWord = true;
	
	private PlayerCar_FourWheelDrive playerController;
	
	/// <summary>
	/// Caches the scene objects, falling back to the tutorial HUD. The HUD is reached through
	/// runtime property lookups, so either HUD type must expose driveThrough and guiSkin.
	/// </summary>
	public void Awake () 
	{
		wordsToUnscramble	= new Array();
		levelStatus			= FindObjectOfType(typeof(LevelStatus)) as LevelStatus;
		wordSpawner			= FindObjectOfType(typeof(WordSpawner)) as WordSpawner;
		soundPlayers		= FindObjectOfType(typeof(SoundPlayers)) as SoundPlayers;		
		playerController	= FindObjectOfType(typeof(PlayerCar_FourWheelDrive)) as PlayerCar_FourWheelDrive;		
		
		HUD					= FindObjectOfType(typeof(GameHUD));
		
		if (!HUD) 
			HUD = FindObjectOfType(typeof(GameHUD_tutorial));
	}
	
	public void OnGUI ()
	{
		if (fadeOutMirror)	
			FadeOutGo();
		
		if (mark == MarkType.ResetWord)
		{
			if( (Time.time > resetTime) || (levelStatus.levelNumber == 0) )
			{
				// Clears the attempt and re-enables every slot but keeps the same scramble, so the
				// player retries the same letters.
				currentUnscrambleAttempt = string.Empty;
				for (var i = 0; i < currentEnabled.length; i++)
					currentEnabled[i] = 0;
				
				mark = MarkType.None;
			}	
		}
		
		else if (mark == MarkType.AdvanceWord)
		{
			if( (Time.time > resetTime) || (levelStatus.levelNumber == 0))
			{	
				// With no words, mark stays AdvanceWord, so this branch is retried on every OnGUI
				// call until AddWordToList supplies a word.
				if(wordsToUnscramble.length <= 0)
				{
					currentUnscrambleAttempt = string.Empty;
					currentWordScrambled = string.Empty;	
				}
				
				else
				{
					lastUnscrambleAttemptIndex	= -1;
					currentUnscrambleAttempt	= string.Empty;
					currentEnabled = new Array(); // Enabled because we're going to add all characters 
					unscrambledOrder = new Array();
					isUnscrambling = false;
					
					int numSlots = GetCurrentWord().Length;
					numSlots = numSlots + numRedHerrings;
					if (numSlots > maxWordLength) 
						numSlots = maxWordLength;
					
					for (var i = 0; i < numSlots; i++)
						currentEnabled[i] = 0;
					
					ScrambleCurrentWord();
								
					mark = MarkType.None;
				}
			} 
		}
	}
	
	/// <summary>
	/// Removes the current word so that the next one shifts into its place. An index past the end
	/// wraps to 0 first.
	/// </summary>
	private void incrementToNextWord ()
	{
		SoundPlayers.effectPlayer.PlayOneShot(skipSound);
		if (currentWordIndex >= wordsToUnscramble.length)
			currentWordIndex = 0;
	
		wordsToUnscramble.splice(currentWordIndex, 1);
	}
	
	
	/// <summary>
	/// Requires at least two words, so that a word is still left after the skip removes one.
	/// </summary>
	public bool IsSkipEnabled ()
	{
		if ( (mark == MarkType.None) && (wordsToUnscramble.length > 1) )
			 return true;
		
		return false;
	}
	
	public bool IsBackEnabled()
	{
		return (currentUnscrambleAttempt.Length > 0);
	}
	
	public void RequestSkip ()
	{
		incrementToNextWord();
		MarkForAdvance(0.1f);
	}

	/// <summary>
	/// The first request wins. For example, at Time.time 10 with 0.1, the advance runs once
	/// Time.time passes 10.1.
	/// </summary>
	public void MarkForAdvance (double resetInTime)
	{
		if (mark == MarkType.None) 
		{
			mark			= MarkType.AdvanceWord;
			resetTime 		= (float) (Time.time + resetInTime);	
		}
	}
	
	public void MarkForReset (double resetInTime)
	{
		if (mark == MarkType.None) 
		{
			mark 		= MarkType.ResetWord;
			resetTime 	= (float) (Time.time + resetInTime);
		}
	}
	
	public bool IsCharEnabled (int i)
	{
		// currentEnabled stores boxed values, so this compares by value with object.Equals rather
		// than with ==.
		if (object.Equals(currentEnabled[i], 0))
			return true;
		
	   	return false;
	}
	
	public int CurrentBoostLevel ()
	{
		return boostMeter;
	}
	
	public int BoostAvailableLevel ()
	{
		return numWordsRequiredForBoost;
	}
	
	public void ResetBoostMeter ()
	{
		// Spends one boost's worth of progress. For example, a meter of 4 with 3 required leaves
		// 1, and any negative result clamps to 0.
		boostMeter = boostMeter - numWordsRequiredForBoost;
		if (boostMeter < 0)
			boostMeter = 0;
	}
	
	/// <summary>
	/// Fills the slots with the word's letters followed by random decoys, shuffles them, and
	/// repeats until the result differs from the word.
	/// </summary>
	public void ScrambleCurrentWord ()
	{
		var wordToScramble = GetCurrentWord();
		var tempArray = new Array();
		
		currentWordScrambled = string.Empty;
		
		for (var i = 0; i < wordToScramble.Length; i++)
			tempArray[i] = wordToScramble[i];
		
		// Slots past the word's own letters are filled with random decoys from chars.
		for (var j = wordToScramble.Length; j < currentEnabled.length; j++)
		{
			var index = Random.Range(0, chars.Length);
			tempArray[j] = chars[index];
		}
		
		
		// Loop till our end-to-end compare returns false
		var shouldLoop = true;		
		while (shouldLoop)
		{
			// Randomize the array elements
			for (var i = 0; i < tempArray.length; i++) 
			{
				var u = (int) (Random.value * tempArray.length);
	
				// We're using the SWAP algorithm
				var t = tempArray[i];
				// A draw of u = 0 leaves the element where it is.
				if ( (u > 0) && (u < tempArray.length) ) 
				{ 
					tempArray[i] = tempArray[u];
					tempArray[u] = t;		
				}	
			}
			
			currentWordScrambled = string.Empty;
			for (var s = 0; s < tempArray.length; s++)
				currentWordScrambled = currentWordScrambled + tempArray[s];
			
			// When decoy slots exist, the scrambled string is longer than the word, so it always
			// differs and the loop runs only once.
			if (currentWordScrambled == wordToScramble)
				shouldLoop = true;
			else
				shouldLoop = false;
		}
		
	}
	
	public string GetCurrentWordScrambled ()
	{
		return currentWordScrambled;
	}
	
	/// <summary>
	/// Three cases follow: an advance is pending, the player is idle, or the player is mid-attempt.
	/// </summary>
	public void AddWordToList(string word)
	{
		// This is for the inactive meter
		if (inactiveBool)
			inactiveCount++;
		
		
		StartCoroutine(DisplayMirror(word));		
		
		
		if (mark == MarkType.AdvanceWord)
		{
			// Overwrites the first entry so that the pending advance scrambles the newest word.
			wordsToUnscramble[0] = word;
		}
		
		else
		{
			if (!isUnscrambling)
			{
				// Replaces the current word and schedules an advance almost at once, because no
				// letters have been tapped yet.
				wordsToUnscramble[0] = word;
				MarkForAdvance(0.1f);
			}
			
			else
			{
				if (queueUpWords)
				{
					// Keeps at most two words, the current one and one waiting. Later arrivals
					// overwrite the waiting entry.
					if(wordsToUnscramble.length >= 2)
						wordsToUnscramble[1] = word;
					else
						wordsToUnscramble[wordsToUnscramble.length] = word;
					
				}
				
				else
				{
					if (wordsToUnscramble.length <= 0)
						wordsToUnscramble[0] = word;
				}
			}
		}
	}
	
	public string GetCurrentWord()
	{
		if (wordsToUnscramble.length > 0)
		{
	        // Clamps the index into range, because removals can leave it past the end.
	        if (currentWordIndex < 0)
	            currentWordIndex = 0;
	        else if (currentWordIndex >= wordsToUnscramble.length)
	            currentWordIndex = wordsToUnscramble.length - 1;
	        
	
			return (string) wordsToUnscramble[currentWordIndex];
		}
		
		else 
			return string.Empty;
	}
	
	/// <summary>
	/// Undoes the last tap by trimming one character, re-enabling the slot it came from, and
	/// popping that slot off the order stack.
	/// </summary>
	public void RemoveLastUnscrambleAttempt()
	{
		SoundPlayers.effectPlayer.PlayOneShot(backSound);
		
		if (unscrambledOrder != null)
		{
			if (unscrambledOrder.length > 0)
			{	
				var lastIndex = unscrambledOrder[unscrambledOrder.length - 1];
				if (currentUnscrambleAttempt.Length > 0)
        			currentUnscrambleAttempt = currentUnscrambleAttempt.Substring(0, currentUnscrambleAttempt.Length - 1);
				else
					currentUnscrambleAttempt = string.Empty;
				
				currentEnabled[(int) lastIndex] = 0;
				
				unscrambledOrder.splice(unscrambledOrder.length - 1, 1);
			}
		}
	}
	
	/// <summary>
	/// Appends the letter at slot i, disables that slot and records the tap. When the attempt
	/// reaches the word's length, it is judged; before that the method returns false.
	/// </summary>
	public bool AddToUnscrambleAttempt(int i)
	{
		inactiveBool = false;
		inactiveCount = 0;
		isUnscrambling = true;
		SoundPlayers.effectPlayer.PlayOneShot(buttonClick);
		
		
		// Need to keep track of the player order
        string currentWord = GetCurrentWord();

		currentUnscrambleAttempt = currentUnscrambleAttempt + currentWordScrambled[i];
		currentEnabled[i] = 1;
		unscrambledOrder[unscrambledOrder.length] = i;
	
		if (currentUnscrambleAttempt.Length == currentWord.Length)
		{
			lastUnscrambleAttemptIndex = -1;
			if (currentUnscrambleAttempt == currentWord)
	        {
				inactiveFullWord = false;
				
	            numCorrect = numCorrect + 1;
				boostMeter++;
	
				// Removes the solved word and resets the index, so that the next word becomes the
				// first entry.
				wordsToUnscramble.splice(currentWordIndex, 1);
				currentWordIndex = 0; // should work when spawning

				MarkForAdvance(correctWordAdvanceTime);
				
				SoundPlayers.effectPlayer.PlayOneShot(goodSound);
				levelStatus.UnscrambleWord(currentWord);
				
				// Play a speed-up sound if we just received a boost from the above
				if( (boostMeter % numWordsRequiredForBoost == 0) && (speedBoostAudio) ) 
					SoundPlayers.effectPlayer.PlayOneShot(speedBoostAudio);
				
				return true;
	        }

			else
			{
				// A wrong full-length attempt clears after incorrectWordRedoTime, and the same
				// scramble stays in place.
				MarkForReset(incorrectWordRedoTime);

				SoundPlayers.effectPlayer.PlayOneShot(badSound);
				
				return false;
			}
		}
		else // Attempt not complete
			return false;

	}
	
	public string GetCurrentUnscrambleAttempt()
	{
		return currentUnscrambleAttempt;
	}

	
	/// <summary>
	/// Shows the word in upper case at full opacity, then waits one second. Overlapping calls keep
	/// mirrorCount above zero, so only the last one to finish starts the fade.
	/// </summary>
	public IEnumerator DisplayMirror (object word)
	{
		mirrorCount++;
		
		fadeOutMirror = false;		
		RuntimeServices.SetProperty(HUD, "driveThrough", word.ToString().ToUpper());
		GUIStyle thisStyle = ((GUISkin) RuntimeServices.GetProperty(HUD, "guiSkin")).GetStyle("driveThrough");
		
		// Set alpha to 1
		var tempColor = thisStyle.normal.textColor;
		tempColor.a = 1;
		
		thisStyle.normal.textColor = tempColor;
		
		
        yield return new WaitForSeconds(1);
		
		mirrorCount--;
		
		if (mirrorCount == 0)
		{
			fadeOutMirror = true;
			fadeOutTimer = 0;	
		}
		
		yield return null;
	}
	
	public void FadeOutGo ()
	{
		// Stop fading out when Alpha is 0
		var alpha = 1 - fadeOutTimer * 1.1f;      //Duration

		var thisStyle = ((GUISkin) RuntimeServices.GetProperty(HUD, "guiSkin")).GetStyle("driveThrough");
		var tempColor = thisStyle.normal.textColor;
		tempColor.a = alpha;
		thisStyle.normal.textColor = tempColor;
		
		fadeOutTimer += Time.deltaTime;
	}
	
	// boo compatibility code ...
	public void Main () {}
}
