// The host's commands: show, click, move, type, key, axis, button, wait,
// resolution, quit. Input goes to the engine one event a frame.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Commands
    {
        /// <summary>
        /// Takes the first word as the verb and the rest of the line as its text; `args` holds that
        /// text's space-separated words. Verbs that queue input (click, move, type, key, button,
        /// resolution) leave the switch and then run frames until the queue drains. show, axis,
        /// wait, quit, unknown verbs and skipped lines return at once.
        /// </summary>
        public static void Run(string line, TextWriter output)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are ignored, so a command file can carry
            // comments.
            if (line.Length == 0 || line.StartsWith("#")) return;
            // Splits only at the first space, so "type hello world" gives the verb "type" and the
            // text "hello world", with its inner space kept.
            string[] parts = line.Split(new[] { ' ' }, 2);
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "show":
                    output.WriteLine("scene " + EngineHost.Scene);
                    foreach (string shown in GUIHost.Show()) output.WriteLine("  " + shown);
                    return;
                case "click":
                    Vector2 point;
                    // Two words whose first parses as a float are read as coordinates, as in
                    // "click 100 200". Anything else is passed whole as a target name to
                    // GUIHost.ClickTarget, as in "click play".
                    if (args.Length == 2 && float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out point.x))
                        point.y = Number(args[1]);
                    else if (!GUIHost.ClickTarget(rest, out point))
                    {
                        output.WriteLine("nothing to click: " + rest);
                        return;
                    }
                    // Queues a move, a press and a release, in that order, at the resolved point.
                    GUIHost.QueueMouseMove(point.x, point.y);
                    GUIHost.QueueMousePress();
                    GUIHost.QueueMouseRelease();
                    break;
                case "move":
                    GUIHost.QueueMouseMove(Number(args[0]), Number(args[1]));
                    break;
                case "type":
                    // Queues one event per character, spaces included.
                    foreach (char c in rest) GUIHost.QueueChar(c);
                    break;
                case "key":
                    GUIHost.QueueKey(rest);
                    break;
                case "axis":
                    // An axis is set directly rather than queued, so no frames are run afterwards.
                    GUIHost.SetAxis(args[0], Number(args[1]));
                    return;
                case "button":
                    GUIHost.PressButton(rest);
                    break;
                case "wait":
                    EngineHost.RunFor(Number(rest));
                    return;
                case "resolution":
                    // The casts truncate, so "800.9" becomes 800; the current fullscreen setting
                    // is kept.
                    Screen.SetResolution((int)Number(args[0]), (int)Number(args[1]), Screen.fullScreen);
                    break;
                case "quit":
                    Application.Quit();
                    return;
                default:
                    output.WriteLine("unknown command: " + line);
                    return;
            }
            while (GUIHost.InputPending && !EngineHost.QuitRequested) EngineHost.Frame();
            // The loop above stops early if a quit is requested. Two more frame times then run, so
            // the last event's effects, such as a scene load, can show before the next command.
            EngineHost.RunFor(2 * EngineHost.FrameTime);
        }

        /// <summary>
        /// InvariantCulture makes "0.5" parse the same way under any system locale. Text that is
        /// not a number throws.
        /// </summary>
        private static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }
    }
}
