/*
 * Stores and reads driver profiles and per-track scores in PlayerPrefs for two active players, the
 * driver and the passenger, whose slot IDs sit in static fields. Names live under the slot number,
 * scores under "ID_bucket_track", and running totals under ID + "total". Scores become star
 * ratings through fixed thresholds, and a track unlocks when either player earned three stars on
 * the track before it. Saving methods read GameState.bucket and GameState.track, so those must be
 * set before a score is written.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

[System.Serializable]
public class DriverLibrary : MonoBehaviour 
{
	
	public Hashtable names;
	
	private int NUM_DRIVERS = 8;
	private int NUM_BUCKETS = 6;
	private int NUM_TRACKS = 8;
    /// <summary>
    /// Star thresholds: a score at or below starScores[i] earns i stars.
    /// </summary>
    private int[] starScores = new int[] {1,500,1000,1500,2000,2500};
	
	/// <summary>
	/// Shared by every instance and read by most score methods to choose whose keys are used.
	/// </summary>
	public static int DriverID;
	public static string DriverName;
    public static int PassengerID;
    public static string PassengerName;

	public string GetName(int ID)
	{
		// A missing key gives an empty string, which the slot methods below read as a free slot.
		return PlayerPrefs.GetString(ID.ToString());
	}
	
	public int GetScore(int ID, int bucket, int track)
	{
		// For example, slot 3, bucket 2, track 5 reads key "3_2_5"; a missing key gives 0.
		string key = ID.ToString()+"_"+bucket+"_"+track;
		return PlayerPrefs.GetInt(key);
	}
	
	public int GetScoreMax(int bucket, int track)
	{
		string key1 = DriverID.ToString()+"_"+bucket+"_"+track;
		string key2 = PassengerID.ToString()+"_"+bucket+"_"+track;
        print("scores");
        print(key2);
        print(PlayerPrefs.GetInt(key2));
        // When the two scores are equal, the passenger's value is returned, which is the same
        // number.
        if (PlayerPrefs.GetInt(key1) > PlayerPrefs.GetInt(key2)) {
            return PlayerPrefs.GetInt(key1);
        } else {
            return PlayerPrefs.GetInt(key2);
        }
	}
	
	public int GetStars(int score)
	{
		// Only indices 0 to 4 are checked: a score of 0 or 1 gives 0 stars, 750 gives 2, 2000
		// gives 4, and anything above 2000 gives 5.
		for(int i = 0; i < 5; i++)
		{
			if(score <= starScores[i])
			{
				return i;
			}
		}
		return 5;
	}
	
	public bool IsUnlocked(int bucket, int track)
	{
		if(track == 1)
		{
			return true;
		}
		// Three stars means the previous track's score is above 1000; 1000 itself gives only 2
		// stars.
		if(GetStars(GetScore(DriverID, bucket, track-1)) >= 3)
		{
			return true;
		}
		return false;
		
	}
	
	public bool IsUnlockedDriver(int bucket, int track)
	{
		if(track == 1)
		{
			return true; // first track is always playable
		}
		if(GetStars(GetScore(DriverID, bucket, track-1)) >= 3)
		{
			return true;
		}
		return false;
		
	}
    
    public bool IsUnlockedPassenger(int bucket, int track)
    {
        if(track == 1)
        {
            return true; // first track is always playable
        }
        // Same rule as IsUnlockedDriver, applied to the passenger's scores.
        if(GetStars(GetScore(PassengerID, bucket, track-1)) >= 3)
        {
            return true;
        }
        return false;
        
    }
	
	public int GetUnlockedTracks(int bucket) // 1<=N<=8
	{
		int numTracks = 1;
		// Counts unlocked tracks in order and stops at the first locked one. A track counts if
		// either player unlocked it, so both players share one progress count.
		for (int track = 2; track <= NUM_TRACKS; track++)
		{
			if (IsUnlockedDriver(bucket, track) || IsUnlockedPassenger(bucket, track))
			{
				numTracks += 1;	
			}
			else 
			{
				break;
			}
		}
		
		return numTracks;
	}
	
	public int GetNextAvailableID()
	{
		
		for (int i = 1; i <= NUM_DRIVERS; i++)
		{
			string driverName = i.ToString();
			// Returns the lowest free slot, which can be one freed by DeleteDriver; it returns 0
			// when all eight slots are taken.
			if (PlayerPrefs.GetString(driverName) == string.Empty)
			{
				return i;	
			}
		}
		return 0;
	}
	
	public int GetPlayerCount()
	{
		int ctr = 0;
		for (int i = 1; i <= NUM_DRIVERS; i++)
		{
			string driverName = i.ToString();
			if (PlayerPrefs.GetString(driverName) != string.Empty)
			{
				ctr += 1;	
			}
		}
		return ctr;
	}
	
	public bool AddNewDriver(string name, int ID)
	{
        print("Adding driver" + name + ID);

		if (ID < 1 || ID > NUM_DRIVERS)
		{
            print ("id fail");
			return false;
		}
        // Passes when the name holds at least one ASCII letter.
        if (CheckName(name) == false) {
            print ("name fail");
            return false;
        }
		
		string driverName = ID.ToString();
		PlayerPrefs.SetString(driverName, name);
		// Resets all 48 score keys to 0, so any scores left behind by DeleteDriver for this slot
		// are overwritten.
		for (int bucket = 1; bucket <= NUM_BUCKETS; bucket++)
		{
			for (int track = 1; track <= NUM_TRACKS; track++)
			{
				
				{
					string scoreKey = driverName+"_"+bucket+"_"+track;
					PlayerPrefs.SetInt(scoreKey, 0);
				}
				
			}
		}
		PlayerPrefs.SetInt(ID+"total", 0);
		return true;
	}

    public bool CheckName(string name)
    {
        // The pattern has no anchors, so one letter anywhere is enough: "7a" passes, "123" fails.
        return Regex.IsMatch(name, "[a-zA-Z]");
    }
	
	public void DeleteDriver(int ID)
	{
		// Delete driver name only, keep scores intact
		string driverName = ID.ToString();
		// An empty name marks the slot free for GetPlayerCount and GetNextAvailableID.
		PlayerPrefs.SetString(driverName, System.String.Empty);
	}
	
	public string AddComma (int num)
	{
	    // The "#,0" format groups thousands without padding, so 5 stays "5" and 0 stays "0".
	    string numStr = string.Format("{0:#,0}", num);
        return numStr;
	}
	
	public void SaveScoreDriver(int score)
	{
		string ID = DriverID.ToString();
		int bucket = GameState.bucket;
		int track = GameState.track;
		string key = ID + "_" + bucket + "_" + track;
		// Overwrites the stored score without comparing it to the old value.
		PlayerPrefs.SetInt(key, score);
	}
	
	public void AddToTotalScoreDriver(int score)
	{
		// Read-modify-write of the running total; a missing key starts it from 0.
		int total = PlayerPrefs.GetInt(DriverID + "total");
		PlayerPrefs.SetInt(DriverID + "total", total + score);
	}

    public void SaveScorePassenger(int score)
    {
        string ID = PassengerID.ToString();
        int bucket = GameState.bucket;
        int track = GameState.track;
        string key = ID + "_" + bucket + "_" + track;
        PlayerPrefs.SetInt(key, score);
    }
    
    public void AddToTotalScorePassenger(int score)
    {
        int total = PlayerPrefs.GetInt(PassengerID + "total");
        PlayerPrefs.SetInt(PassengerID + "total", total + score);
    }
	
	public int GetTotalScore()
	{
		// The combined total of both active players.
		return PlayerPrefs.GetInt(DriverID + "total") + PlayerPrefs.GetInt(PassengerID + "total");
	}
	
	public int GetBestScore()
	{
		// Highest single-track score across both players, or 0 if none is above 0.
		int bestScore = 0;
		for (int bucket = 1; bucket <= NUM_BUCKETS; bucket++)
		{
			for (int track = 1; track <= NUM_TRACKS; track++)
			{
				int curScore = GetScore(DriverID, bucket, track);
				if (curScore > bestScore)
				{
					bestScore = curScore;	
				}
			}
		}
		for (int bucket = 1; bucket <= NUM_BUCKETS; bucket++)
		{
			for (int track = 1; track <= NUM_TRACKS; track++)
			{
				int curScore = GetScore(PassengerID, bucket, track);
				if (curScore > bestScore)
				{
					bestScore = curScore;	
				}
			}
		}
		return bestScore;
	}
	
	public int GetAverageStars()
	{
		int total = 0;
		int ratedTracks = 0;
		for (int bucket = 1; bucket <= NUM_BUCKETS; bucket++)
		{
			for (int track = 1; track <= NUM_TRACKS; track++)
			{
				int stars = GetStars(GetScore(DriverID, bucket, track));
				// Tracks with 0 stars, including unplayed ones, are left out of the average.
				if (stars != 0)
				{
					total += stars;	
					ratedTracks += 1;
				}
			}
		}
		for (int bucket = 1; bucket <= NUM_BUCKETS; bucket++)
		{
			for (int track = 1; track <= NUM_TRACKS; track++)
			{
				int stars = GetStars(GetScore(PassengerID, bucket, track));
				if (stars != 0)
				{
					total += stars;	
					ratedTracks += 1;
				}
			}
		}
		// Integer division truncates: ratings 3, 4 and 4 give 11/3 = 3; with no rated track the
		// result is 0.
		return (ratedTracks == 0) ? 0 : (total/ratedTracks);
	}
}
