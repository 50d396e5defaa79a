// Test helper: boots the game through the host on a fresh PlayerPrefs file and runs host commands,
// returning what the game printed meanwhile.
using System;
using System.IO;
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

        public TestGame(string prefs = "")
        {
            File.WriteAllText(PrefsFile, prefs);
            EngineHost.PrefsPath = PrefsFile;
            UnityEngine.Random.seed = 1;
            DriverLibrary.DriverID = DriverLibrary.PassengerID = 0;
            DriverLibrary.DriverName = DriverLibrary.PassengerName = null;
            GameState.bucket = GameState.track = GameState.car = 0;
            Global.tutorialComplete = false;
            Button.mute = NextTrackButton.mute = WindowButton.mute = false;
            Host.Game.Start(Output);
        }

        public string Run(params string[] lines)
        {
            int mark = Output.GetStringBuilder().Length;
            foreach (string line in lines) Commands.Run(line, Output);
            return Output.ToString().Substring(mark);
        }

        public string Scene { get { return EngineHost.Scene; } }

        public void Dispose() { File.Delete(PrefsFile); }
    }
}
