using UnityEngine;
using System.Collections;

[System.Serializable]
public class WordListController : MonoBehaviour
{

	public TextAsset[] buckets;
	public int championship = 0;
	
	private string[] goodWordList;
	private string[] badWordList;
	private UnityScript.Lang.Array levelWords;
	private object currentBucket;
	
	public object[] sound;
	
	public Hashtable audioTable;
	
	/// <summary>
	/// Returns a two-element array: the good words, then the bad words, for the given level of the
	/// current bucket.
	/// </summary>
	public UnityScript.Lang.Array GetLevelWords ( int level  ){
		
		// Buckets are numbered from 1, so bucket 1 reads buckets[0].
		championship = GameState.bucket - 1;
		currentBucket = buckets[championship];
			
		string[] goodWordSection = new string[1];
		goodWordSection[0] = "LEVEL" + level + "_GOOD";
		string[] badWordSection = new string[1];
		badWordSection[0] = "LEVEL" + level + "_BAD";
		string[] nextWordSection = new string[1];
		nextWordSection[0] = "LEVEL" + (level+ 1) + "_GOOD";
		
		string currentText = ((TextAsset)currentBucket).text;
		// Expects a "LEVELn_GOOD" marker followed by "LEVELn_BAD"; if either is missing, the
		// indexing below throws.
		string[] badGoodWords = currentText.Split(goodWordSection, 0);
		string[] nextWords = badGoodWords[1].Split(badWordSection, 0);
		string badWasSplit = nextWords[0];
		
		string[] nextBadGoodWords;
		string nextGoodWas;
		
		//if this is the last level of the championship, finish.
		if (level < 10){
			nextBadGoodWords = nextWords[1].Split(nextWordSection, 0);
			nextGoodWas = nextBadGoodWords[0];
		}
		else{
			nextGoodWas = nextWords[1];
		}
		
		//split the strings into arrays of words
		string[] goodLines = badWasSplit.Split("\n"[0]);
		string[] badLines = nextGoodWas.Split("\n"[0]);
		// The first and last split lines are dropped as the remainders of the marker lines; a
		// section with fewer than two lines gives a negative array size and throws.
		goodWordList = new string[goodLines.Length - 2];
		badWordList = new string[badLines.Length - 2];
		
		//trim the excess whitespace off each word
		for(int i = 0; i < goodLines.Length - 2; i++){
			goodWordList[i] = goodLines[i + 1].Trim();
		}
		for(int j = 0; j < badLines.Length - 2; j++){
			badWordList[j] = badLines[j + 1].Trim();
		}

		levelWords = new UnityScript.Lang.Array();
		levelWords.Push(goodWordList);
		levelWords.Push(badWordList);
		
		return levelWords;
	}
	
	//An awake function, to maintain a single version of this class through the game
	public void  Awake (){
		DontDestroyOnLoad(this);
		audioTable = new Hashtable();		
	}
	
	//this little function will check the hash table for the audio clip requested.
	//if it is missing, it gets it from the resources folder, before returning it.
	public AudioClip GetWordAudio ( string word  ){
		// Failed loads are cached as null too, so a missing clip is looked up in Resources only
		// once.
		if(!audioTable.ContainsKey(word)){
			print(word + " not found");
			Debug.Log(word);
			object audioClip = null;
			audioClip = Resources.Load (word, typeof(AudioClip));
			audioTable[word] = audioClip;
		}
		return (AudioClip)audioTable[word];
	}
}
