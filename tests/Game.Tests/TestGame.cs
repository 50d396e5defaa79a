// Test helper: boots the game through the host on a fresh PlayerPrefs file and runs host commands,
// returning what the game printed meanwhile; plus the waits and HUD clicks the tests share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public sealed class TestGame : IDisposable
    {
        public readonly StringWriter Output = new StringWriter();
        public readonly string PrefsFile = Path.GetTempFileName();

        // The profiles `names` ("Ann,Bob": slots 1, 2, ...) and the scores `ints`, KEY=INT entries
        // such as "1_1_1=1600" (driver 1, championship 1, track 1) or "1total=600".
        public TestGame(string names = "", string ints = "")
        {
            File.WriteAllText(PrefsFile, Prefs(names, ints));
            EngineHost.PrefsPath = PrefsFile;
            UnityEngine.Random.seed = 1;
            DriverLibrary.DriverID = DriverLibrary.PassengerID = 0;
            DriverLibrary.DriverName = DriverLibrary.PassengerName = null;
            GameState.bucket = GameState.track = GameState.car = 0;
            Global.tutorialComplete = false;
            Button.mute = NextTrackButton.mute = WindowButton.mute = false;
            Host.Game.Start(Output);
        }

        // Ann drives and Bob rides: picked on select_team and select_passenger, so at welcome.
        public static TestGame Team(string ints = "")
        {
            TestGame game = new TestGame("Ann,Bob", ints);
            game.Run("click play", "click DriverName_1", "click Continue", "click DriverName_2", "click Continue");
            return game;
        }

        public string Run(params string[] lines)
        {
            int mark = Output.GetStringBuilder().Length;
            foreach (string line in lines) Commands.Run(line, Output);
            return Output.ToString().Substring(mark);
        }

        public string Scene { get { return EngineHost.Scene; } }

        public void Dispose() { File.Delete(PrefsFile); }

        // Runs frames until done() holds, for at most `seconds`.
        public static void Until(Func<bool> done, float seconds = 30)
        {
            for (int i = 0; i < seconds / EngineHost.FrameTime && !done(); i++) EngineHost.Frame();
            Assert.True(done());
        }

        // The centre of a control shown as "(x, y, w, h)", groups 1-4 of the match.
        public static string Center(Match m)
        {
            Func<int, float> n = i => float.Parse(m.Groups[i].Value);
            return (n(1) + n(3) / 2) + " " + (n(2) + n(4) / 2);
        }

        // The passenger's live letter tiles (group 5 the letter).
        public List<Match> Tiles()
        {
            return Regex.Matches(Run("show"), "Button \"\" \\((\\d+), (\\d+), (\\d+), (\\d+)\\) style button\\r?\\n\\s+Label \"([A-Z])\"").Cast<Match>().ToList();
        }

        // Clicks the tiles spelling `letters`; returns what the clicks printed.
        public string Spell(string letters)
        {
            List<Match> free = Tiles();
            string log = "";
            foreach (char c in letters.ToUpper())
            {
                Match tile = free.First(t => t.Groups[5].Value[0] == c);
                free.Remove(tile);
                log += Run("click " + Center(tile));
            }
            return log;
        }

        // A PlayerPrefs file (stubs/UnityEngine/PlayerPrefs.cs format).
        private static string Prefs(string names, string ints)
        {
            StringBuilder text = new StringBuilder();
            string[] list = names.Split(',', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < list.Length; i++) text.Append(i + 1).Append("\tstring\t").Append(list[i]).Append('\n');
            foreach (string entry in ints.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                text.Append(entry.Split('=')[0]).Append("\tint\t").Append(entry.Split('=')[1]).Append('\n');
            return text.ToString();
        }
    }
}
