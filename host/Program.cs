// The start: plays the engine host's part. Boots the game, reads commands from FILE or standard
// input (one a line) and prints what the game shows, logs, plays and loads.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            Game.Start(Console.Out);
            string line;
            while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
                Commands.Run(line, Console.Out);
            return 0;
        }
    }
}
