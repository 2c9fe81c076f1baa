/*
 * Starts the time servers and the file server, registers the scenes, loads scene 0 and then runs
 * the main loop on this thread. A background thread reads console lines into a blocking queue. The
 * main loop takes at most one command per pass and runs it, or advances one engine frame when the
 * queue is empty. Execute splits a command into words and hands them to PlayerScreen, EngineLoop,
 * Input or SceneManager, printing a short answer.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using Servers;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ECDS2017.Player
{
    /// The Unity player's part: registers the game's scenes, loads scene 0 and runs the frame loop, paced to the
    /// wall clock, while it reads the typed commands that stand in for the player's touches and the screen.
    public static class Program
    {
        public static int Main(string[] _args)
        {
            // When the variable is unset, "ntp,http" is used.
            TimeServers.Start(Environment.GetEnvironmentVariable("ECDS2017_TIME_SERVERS") ?? "ntp,http");
            // Scenes must be registered before LoadScene(0) can build App.
            GameScenes.Register();
            SceneManager.LoadScene(0);
            EngineLoop.Paced = true;
            Debug.Log("FileServer: the downloads' server serves the player's folder at " + new FileServer(AppContext.BaseDirectory).Url);

            // The queue decouples the blocking Console.ReadLine from the frame loop, so frames
            // keep running while no input arrives.
            BlockingCollection<string> commands = new BlockingCollection<string>();
            Thread input = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    commands.Add(line);
                }
            });
            // As a background thread, the reader does not keep the process alive once Main
            // returns. It stops on end of input, when ReadLine returns null.
            input.IsBackground = true;
            input.Start();

            while (!EngineLoop.QuitRequested)
            {
                string command;
                // A command is run instead of a frame, so queued commands run back to back with no
                // frame between them.
                if (commands.TryTake(out command))
                {
                    try
                    {
                        Execute(command);
                    }
                    catch (FormatException)
                    {
                        Console.WriteLine("not a number");
                    }
                }
                else
                {
                    EngineLoop.Frame();
                }
            }
            return 0;
        }

        /// Runs one typed command: tap, set, wait, show, move, drag, key, load, quit.
        public static void Execute(string _command)
        {
            // Runs of spaces collapse, so "tap  Ok " and "tap Ok" are the same command.
            string[] words = _command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            switch (words[0])
            {
                case "tap":
                    Console.WriteLine(PlayerScreen.Tap(string.Join(" ", words, 1, words.Length - 1)) ? "tapped" : "no such button");
                    break;
                case "set":
                    // The last word is the value and the words between are the name. For example,
                    // "set Music Volume 0.5" sets "Music Volume" to 0.5, while "set Volume" fails
                    // the length check.
                    Console.WriteLine(words.Length > 2 && PlayerScreen.Set(string.Join(" ", words, 1, words.Length - 2), Float(words, words.Length - 1)) ? "set" : "no such slider or dropdown");
                    break;
                case "wait":
                    // With no argument, the wait is 1 second.
                    float seconds = words.Length > 1 ? float.Parse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture) : 1f;
                    bool paced = EngineLoop.Paced;
                    // RunFor runs unpaced, and the previous pacing is restored afterwards.
                    EngineLoop.Paced = false;
                    EngineLoop.RunFor(seconds);
                    EngineLoop.Paced = paced;
                    break;
                case "show":
                    Console.Write(PlayerScreen.Show());
                    break;
                case "move":
                    // Missing coordinates become 0.
                    Console.WriteLine(PlayerScreen.MovePlayerCar(new Vector3(Float(words, 1), Float(words, 2), Float(words, 3))) ? "moved" : "no car");
                    break;
                case "drag":
                    // The pressure defaults to 1.
                    PlayerScreen.Drag(new Vector2(Float(words, 1), Float(words, 2)), new Vector2(Float(words, 3), Float(words, 4)), words.Length > 5 ? Float(words, 5) : 1f);
                    Console.WriteLine("dragged");
                    break;
                case "key":
                    // The parse ignores case, and "key" with no name, or None, counts as unknown.
                    bool known = Enum.TryParse(words.Length > 1 ? words[1] : "", true, out KeyCode key) && key != KeyCode.None;
                    if (known)
                    {
                        Input.PressKey(key);
                        // One frame is run so the game sees the press.
                        EngineLoop.Frame();
                    }
                    Console.WriteLine(known ? "pressed" : "no such key");
                    break;
                case "load":
                    SceneManager.LoadScene(string.Join(" ", words, 1, words.Length - 1));
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("commands: tap <button>, set <slider> <value>, wait <seconds>, show, move <x> <y> <z>, drag <x0> <y0> <x1> <y1> [pressure], key <KeyCode>, load <scene>, quit");
                    break;
            }
        }

        private static float Float(string[] _words, int _index)
        {
            // A missing word yields 0, and a malformed one throws FormatException, which Main
            // reports.
            return _words.Length > _index ? float.Parse(_words[_index], NumberStyles.Float, CultureInfo.InvariantCulture) : 0f;
        }
    }
}
