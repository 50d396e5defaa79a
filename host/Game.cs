// Boots the game as the engine would: finds the data folders, registers every scene, builds the
// boot scene and runs frames until the first menu stands.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Game
    {
        public static string Root = FindRoot();

        public static void Start(TextWriter output)
        {
            EngineHost.Reset();
            EngineHost.ResourcesPath = Path.Combine(Root, "Resources");
            EngineHost.OnLog = line => output.WriteLine(line);
            EngineHost.OnSound = clip => output.WriteLine("sound: " + clip);
            EngineHost.OnSceneLoaded = scene => output.WriteLine("scene: " + scene);
            Scenes.RegisterAll();
            EngineHost.Boot("boot");
            EngineHost.RunFor(0.1f);
        }

        private static string FindRoot()
        {
            for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
                if (Directory.Exists(Path.Combine(dir, "data")) && File.Exists(Path.Combine(dir, "Game.sln"))) return dir;
            return Directory.GetCurrentDirectory();
        }
    }
}
