/*
 * Keeps race-wide scoring in static fields and groups phonics text assets by a character at
 * start-up. Awake files each asset of phonicsTextFiles under the last character of its name and
 * sets aside the one named "easy". It then calls ResetForNewRace, which creates the static word
 * lists, so that call must come before any Push method appends to them. The Increment methods
 * raise the total score and, for collected or unscrambled words, a driver or passenger share.
 * GetScoreIncremental lets a display count up toward the total one point per call.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PhonicsTracker : MonoBehaviour
{
	
	public TextAsset[] phonicsTextFiles;
	/// <summary>
	/// Maps a char to a UnityScript Array of the TextAssets whose names end in that char; rebuilt
	/// from scratch on every Awake.
	/// </summary>
	public Hashtable phonicAssociations;
	


	private UnityScript.Lang.Array phonicCharacterList;
	private TextAsset easyWordsTextFile;
	
	public static int incrementedScore;
	public static int score;
	public static int driverScore;
	public static int passengerScore;
	public static int wordsCollected;
	public static int wordsUnscrambledCount;
	public static int speedBoostsUsed;
	
	public static UnityScript.Lang.Array correctWordsCollected;
	public static UnityScript.Lang.Array correctWordsSpawned;
	public static UnityScript.Lang.Array correctWordsMissed;
	public static UnityScript.Lang.Array wrongWordsHit;
	public static UnityScript.Lang.Array wordsUnscrambled;
	
	private TextAsset goodWordFile;
	private TextAsset badWordFile;
	
	public static void  ResetForNewRace (){
		correctWordsCollected = new UnityScript.Lang.Array();
		correctWordsSpawned = new UnityScript.Lang.Array();
		correctWordsMissed = new UnityScript.Lang.Array();
		wrongWordsHit = new UnityScript.Lang.Array();
		wordsUnscrambled = new UnityScript.Lang.Array();
		incrementedScore = 0;
		score = 0;
		wordsCollected = 0;
		wordsUnscrambledCount = 0;
		speedBoostsUsed = 0;
		driverScore = 0;
		passengerScore = 0;
		
	}
	
	/// <summary>
	/// Moves up by 1 per call until it equals score, then stays put; with score at 300 and this at
	/// 0, it takes 300 calls to catch up.
	/// </summary>
	public int GetScoreIncremental (){
		if(incrementedScore < score){
			incrementedScore += 1;
		}
		
		return incrementedScore;
	}
	
	public UnityScript.Lang.Array GetCorrectWordsList (){
		if(correctWordsCollected == null){
			return new UnityScript.Lang.Array();
		}
		return correctWordsCollected;
	}
	
	public UnityScript.Lang.Array GetCorrectWordsSpawned (){
		return correctWordsSpawned;
	}
	
	public UnityScript.Lang.Array GetWrongWordsHit (){
		return wrongWordsHit;
	}
	
	public int GetScore (){
		return score;
	}
	
	public int GetWordsCollected (){
		return wordsCollected;
	}
	
	public int GetWordsUnscrambled (){
		return wordsUnscrambledCount;
	}
	
	public int GetSpeedBoostsUsed (){
		return speedBoostsUsed;
	}
	
	public void  IncrementWordsCollected (){
		wordsCollected ++;
		driverScore += 100;
		score += 100;
	}
	
	public void  IncrementWordsUnscrambled (){
		wordsUnscrambledCount++;
		passengerScore += 50;
		score += 50;
	}
	
	/// <summary>
	/// Adds to the total only, with no driver or passenger share, so driverScore plus
	/// passengerScore can fall short of score.
	/// </summary>
	public void  IncrementSpeedBoostsUsed (){
		speedBoostsUsed ++;
		score += 250;
	}
	
	/// <summary>
	/// Relies on ResetForNewRace having run, since that is where the list is created.
	/// </summary>
	public void  PushCorrectWordsCollected ( string word  ){
		correctWordsCollected.Add(word);
	}
	
	public void  PushCorrectWordsSpawned ( string word  ){
		correctWordsSpawned.Add(word);
	}
	
	public void  PushWordUnscrambled ( string word  ){
		wordsUnscrambled.Add(word);
	}
	
	public void  PushWrongWordsHit ( string word  ){
		wrongWordsHit.Add(word);
	}
	
	public TextAsset GetGoodWordFile (){
		return goodWordFile;
	}
	
	public TextAsset GetBadWordFile (){
		return badWordFile;
	}
	
	public void  Awake (){
		DontDestroyOnLoad(this);
		phonicAssociations = new Hashtable();
		phonicCharacterList = new UnityScript.Lang.Array();
		
		string phonicName = null;
		char phonicChar = default(char);
		
		foreach(TextAsset textFile in phonicsTextFiles){
			phonicName = textFile.name;
			if(phonicName == "easy"){
				easyWordsTextFile = textFile;
			}
			else{
				// Keys on the name's final character, so two assets whose names both end in 'a'
				// share one list under the char 'a'.
				phonicChar = phonicName[phonicName.Length - 1];
				
				if(phonicAssociations.ContainsKey(phonicChar)){
					UnityScript.Lang.Array pArray = phonicAssociations[phonicChar] as UnityScript.Lang.Array;
					pArray.Push(textFile);
				}
				else{
					UnityScript.Lang.Array phonicFiles = new UnityScript.Lang.Array();
					phonicFiles.Push(textFile);
					phonicAssociations[phonicChar] = phonicFiles;
				}
			}
		}
		
		// Logs each grouping and records each key once in phonicCharacterList, in the Hashtable's
		// own enumeration order.
		foreach(DictionaryEntry phonicAssociation in phonicAssociations){
			foreach(TextAsset phonic in (IEnumerable)phonicAssociation.Value){
				print(phonicAssociation.Key + " " + phonic.name);
			}
			phonicCharacterList.Push(phonicAssociation.Key);
		}
		
		ResetForNewRace();
	}
}
