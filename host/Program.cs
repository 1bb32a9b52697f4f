using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the main scene, runs its first second, then reads typed commands so a person
/// can play. Commands: tap, send, wait, away, screen, find, log, quit (see README).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        bool development = args.Contains("--dev");
        int dataIndex = Array.IndexOf(args, "--data");
        Headless.PersistentDataPath = dataIndex >= 0 && dataIndex + 1 < args.Length
            ? Path.GetFullPath(args[dataIndex + 1])
            : Path.Combine(Environment.CurrentDirectory, "save");

        Scene.Build(development);
        Headless.Run(1f);
        Console.WriteLine("Game started. Type 'help' for the commands.");

        string line;
        while (!Headless.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                if (!Run(words))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            foreach (Exception e in Headless.Exceptions)
            {
                Console.WriteLine("game error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
            }
            Headless.Exceptions.Clear();
        }
        Headless.Quit();
        Console.WriteLine("Saved. Bye.");
        return 0;
    }

    static bool Run(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                GameObject target = Need(words.Length > 1 ? string.Join(" ", words.Skip(1)) : "");
                Console.WriteLine(Headless.Tap(target) ? "tapped " + Headless.PathOf(target) : "nothing reacted");
                Headless.Frame();
                break;
            case "send":
                string[] rest = words.Length > 2 ? words[2].Split(' ', 2) : new string[0];
                if (rest.Length == 0)
                {
                    throw new ArgumentException("usage: send OBJECT METHOD [ARG]");
                }
                Headless.Send(Need(words[1]), rest[0], rest.Length > 1 ? rest[1] : null);
                Headless.Frame();
                break;
            case "wait":
                Headless.Run(words.Length > 1 ? float.Parse(words[1]) : 1f);
                break;
            case "away":
                Headless.Pause(true);
                Headless.Pass(words.Length > 1 ? float.Parse(words[1]) : 3600f);
                Headless.Pause(false);
                Headless.Run(1f);
                break;
            case "screen":
                foreach (string text in Headless.ScreenTexts())
                {
                    Console.WriteLine("  " + text);
                }
                break;
            case "find":
                string part = words.Length > 1 ? string.Join(" ", words.Skip(1)) : "";
                foreach (GameObject go in Headless.Objects().Where(o => o.activeInHierarchy && o.name.Contains(part, StringComparison.OrdinalIgnoreCase)))
                {
                    Console.WriteLine("  " + Headless.PathOf(go));
                }
                break;
            case "log":
                foreach (string entry in Headless.Log.TakeLast(words.Length > 1 ? int.Parse(words[1]) : 20))
                {
                    Console.WriteLine("  " + entry);
                }
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("commands: tap OBJECT | send OBJECT METHOD [ARG] | wait SECONDS | away SECONDS | screen | find TEXT | log [N] | quit");
                break;
        }
        return true;
    }

    static GameObject Need(string name)
    {
        GameObject go = Headless.Find(name);
        if (go == null)
        {
            throw new ArgumentException("no object '" + name + "'");
        }
        return go;
    }
}
