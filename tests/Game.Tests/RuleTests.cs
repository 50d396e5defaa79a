// The rules that need no scene: DriverLibrary's stars, unlocks, slots and names and the word list
// parsing, through the game's own classes.
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests DriverLibrary's star thresholds, unlocks, slots, deletion and number formatting,
    /// WordListController's parsing of level lists, and PhonicsTracker's score split, all on fresh
    /// objects with no scene. Each test gets a new temporary prefs file: the constructor resets the
    /// host, points the prefs there and sets driver 1 with passenger 2. Dispose deletes the file.
    /// </summary>
    public class RuleTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own temporary prefs
        /// file.
        /// </summary>
        private readonly string prefs = Path.GetTempFileName();
        private readonly DriverLibrary drivers;

        public RuleTests()
        {
            EngineHost.Reset();
            EngineHost.PrefsPath = prefs;
            drivers = new GameObject("Global").AddComponent<DriverLibrary>();
            DriverLibrary.DriverID = 1;
            DriverLibrary.PassengerID = 2;
        }

        public void Dispose() { File.Delete(prefs); }

        [Fact]
        public void StarsFollowTheScoreThresholds()
        {
            // 0 and 1 give no stars, 500 gives one, 1000 two, 1001 three, and 2500 five.
            Assert.Equal(new[] { 0, 0, 1, 2, 3, 5 }, Array.ConvertAll(new[] { 0, 1, 500, 1000, 1001, 2500 }, drivers.GetStars));
        }

        [Fact]
        public void ATrackUnlocksFromThePreviousTracksScore()
        {
            drivers.AddNewDriver("Ann", 1);
            // A new driver starts with (2, 1) open, but (2, 4) opens only when the saved score
            // under "1_2_3" is above 1000: 1000 fails and 1001 passes.
            Assert.True(drivers.IsUnlocked(2, 1));
            Assert.False(drivers.IsUnlocked(2, 4));
            PlayerPrefs.SetInt("1_2_3", 1000);
            Assert.False(drivers.IsUnlocked(2, 4));
            PlayerPrefs.SetInt("1_2_3", 1001);
            Assert.True(drivers.IsUnlocked(2, 4));
            Assert.False(drivers.IsUnlocked(3, 4));
        }

        [Fact]
        public void NewDriversNeedAValidSlotAndALetter()
        {
            // Slots 0 and 9 are rejected, as is a name with no letter; "7a!" passes because it
            // contains a letter.
            Assert.False(drivers.AddNewDriver("Ann", 0));
            Assert.False(drivers.AddNewDriver("Ann", 9));
            Assert.False(drivers.AddNewDriver("123", 1));
            Assert.Equal(0, drivers.GetPlayerCount());
            Assert.True(drivers.AddNewDriver("7a!", 1));
            Assert.True(drivers.AddNewDriver("Bob", 2));
            // With slots 1 and 2 taken, the next free ID is 3.
            Assert.Equal(3, drivers.GetNextAvailableID());
            Assert.Equal(2, drivers.GetPlayerCount());
        }

        [Fact]
        public void AReusedSlotStartsFromZero()
        {
            drivers.AddNewDriver("Ann", 1);
            PlayerPrefs.SetInt("1_4_2", 900);
            PlayerPrefs.SetInt("1total", 900);
            drivers.DeleteDriver(1);
            // Deleting a driver leaves its saved score in place and frees slot 1. A new driver in
            // that slot reads 0 for that score and for the total.
            Assert.Equal(900, drivers.GetScore(1, 4, 2));
            Assert.Equal(1, drivers.GetNextAvailableID());
            drivers.AddNewDriver("Cat", 1);
            Assert.Equal(0, drivers.GetScore(1, 4, 2));
            Assert.Equal(0, PlayerPrefs.GetInt("1total"));
        }

        [Fact]
        public void AddCommaGroupsThousands()
        {
            Assert.Equal("0", drivers.AddComma(0));
            Assert.Equal("950", drivers.AddComma(950));
            Assert.Equal("12,345", drivers.AddComma(12345));
        }

        [Fact]
        public void LevelWordsAreReadBetweenTheMarkers()
        {
            WordListController words = new GameObject("WordList").AddComponent<WordListController>();
            // Words are taken between the markers of the current bucket's text, and the \r of a
            // Windows line end is dropped from "map".
            words.buckets = new[] { new TextAsset("LEVEL1_GOOD\ncat\nhat\nLEVEL1_BAD\ndog\nLEVEL2_GOOD\nsun\nLEVEL2_BAD\nmap\r\npin\n") };
            GameState.bucket = 1;
            UnityScript.Lang.Array level1 = words.GetLevelWords(1);
            Assert.Equal(new[] { "cat", "hat" }, (string[])level1[0]);
            Assert.Equal(new[] { "dog" }, (string[])level1[1]);
            Assert.Equal(new[] { "map", "pin" }, (string[])words.GetLevelWords(2)[1]);
        }

        [Fact]
        public void RacePointsAreSplitBetweenDriverAndPassenger()
        {
            PhonicsTracker tracker = new GameObject("Tracker").AddComponent<PhonicsTracker>();
            PhonicsTracker.ResetForNewRace();
            tracker.IncrementWordsCollected();
            tracker.IncrementWordsUnscrambled();
            tracker.IncrementSpeedBoostsUsed();
            Assert.Equal(100, PhonicsTracker.driverScore);
            Assert.Equal(50, PhonicsTracker.passengerScore);
            // 100 for the collected word, 50 for the unscrambled one and 250 for the boost make
            // 400. Only the first two count toward driverScore and passengerScore.
            Assert.Equal(400, tracker.GetScore());
        }
    }
}
