/*
 * Runs the game from typed commands: it picks the save folder, winds the game clock forward to the
 * last run's time, builds the scene and runs its first second, then reads one command per line
 * until quit or end of input. Run dispatches each command to Headless and lets one or more frames
 * pass. An exception a command throws is printed and the loop goes on, and game exceptions raised
 * in the meantime are printed after the command and then cleared. On leaving, the game saves and
 * the clock is written for the next run.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the main scene, runs its first second, then reads typed commands so a person
/// can play. Commands: tap, send, type, wait, away, screen, find, log, quit (see README).
/// </summary>
public static class Program
{
    /// <summary>
    /// The presses that the scene and the prefabs wire in the inspector and no code wires: all
    /// that `send` reaches.
    /// </summary>
    static readonly string[] Presses =
    {
        "OpenMenu", "ShowGalaxyMapPopup", "ExitGameBtn", "OpenLaunchPadPopup", "ShowVideoBonus", "ShowVideoBonus2",
        "OpenMoreGames", "StatsFacebook", "StatsInstagram", "StatsTwitter", "ShareFacebook", "SyncFacebook",
        "TrackFacebookToggle", "UpgradeButtonPointerDown", "UpgradeButtonPointerUp"
    };

    public static int Main(string[] args)
    {
        bool development = args.Contains("--dev");
        // The argument after --data is the save folder; when --data is missing or is the last
        // argument, a save folder under the working directory is used.
        int dataIndex = Array.IndexOf(args, "--data");
        Headless.PersistentDataPath = dataIndex >= 0 && dataIndex + 1 < args.Length
            ? Path.GetFullPath(args[dataIndex + 1])
            : Path.Combine(Environment.CurrentDirectory, "save");
        // Has to come after the data path is set, because the clock file lives there, and before
        // Scene.Build, so the game loads on the wound clock.
        WindClock();

        Scene.Build(development);
        Headless.Run(1f);
        Console.WriteLine("Game started. Type 'help' for the commands.");

        string line;
        while (!Headless.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // A line splits into at most three words, and the third keeps the rest of the line
            // with its spaces, so 'type Name hello world' types 'hello world'.
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped without an echo, so command
            // scripts can hold comments.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                // Run returns false only for quit; both that break and end of input still reach
                // Quit below.
                if (!Run(words))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // A bad command, such as an unknown object, a refused press or an unparsable
                // number, only prints its message and the game keeps running.
                Console.WriteLine("error: " + e.Message);
            }
            foreach (Exception e in Headless.Exceptions)
            {
                Console.WriteLine("game error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
            }
            Headless.Exceptions.Clear();
        }
        Quit();
        Console.WriteLine("Saved. Bye.");
        return 0;
    }

    static string ClockFile => Path.Combine(Headless.PersistentDataPath, "clock");

    /// <summary>
    /// The device's clock goes on from where the last run on this save left it, when that is
    /// later than the machine's time (game time that `wait` and `away` passed).
    /// </summary>
    public static void WindClock()
    {
        // Example: a stored 5000 against a machine time of 4000 passes 1000 seconds. A missing
        // file, or a machine clock already past the stored time, passes nothing.
        double last = File.Exists(ClockFile) ? double.Parse(File.ReadAllText(ClockFile), CultureInfo.InvariantCulture) : 0;
        Headless.Pass((float)Math.Max(0, last - GameController.UnixTimeNow()));
    }

    /// <summary>The game saves, as on quit; the clock is kept for the next run.</summary>
    public static void Quit()
    {
        Headless.Quit();
        // The round-trip format and the invariant culture let WindClock parse back the exact value
        // whatever the machine's locale.
        File.WriteAllText(ClockFile, GameController.UnixTimeNow().ToString("R", CultureInfo.InvariantCulture));
    }

    public static bool Run(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                // The object name is the rest of the line joined with single spaces; an empty or
                // unknown name makes Need throw.
                GameObject target = Need(words.Length > 1 ? string.Join(" ", words.Skip(1)) : "");
                Console.WriteLine(Headless.Tap(target) ? "tapped " + Headless.PathOf(target) : "nothing reacted");
                // One frame lets the game react before the next command is read.
                Headless.Frame();
                break;
            case "send":
                // The press has to be the whole third word; any text after it stays in words[2]
                // and fails the check.
                if (words.Length < 3 || !Presses.Contains(words[2]))
                {
                    throw new ArgumentException("refused: send reaches only the presses that the scene wires (" + string.Join(", ", Presses) + ")");
                }
                Headless.Send(Need(words[1]), words[2]);
                Headless.Frame();
                break;
            case "type":
                // Missing text, or an object without a Text component, both give the usage error;
                // an unknown object gives Need's error first.
                Text field = words.Length > 2 ? Need(words[1]).GetComponent<Text>() : null;
                if (field == null)
                {
                    throw new ArgumentException("usage: type FIELD TEXT (a field with a Text)");
                }
                field.text = words[2];
                Headless.Frame();
                break;
            case "wait":
                Headless.Run(words.Length > 1 ? float.Parse(words[1]) : 1f);
                break;
            case "away":
                // Defaults to one hour away, then one more second runs so the game reacts to the
                // time that passed.
                Headless.Away(words.Length > 1 ? float.Parse(words[1]) : 3600f);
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
                // Lists only active objects whose names contain the text, ignoring case; an empty
                // text lists every active object.
                foreach (GameObject go in Headless.Objects().Where(o => o.activeInHierarchy && o.name.Contains(part, StringComparison.OrdinalIgnoreCase)))
                {
                    Console.WriteLine("  " + Headless.PathOf(go));
                }
                break;
            case "log":
                // Shows the last N entries, 20 by default; asking for more entries than exist
                // lists them all.
                foreach (string entry in Headless.Log.TakeLast(words.Length > 1 ? int.Parse(words[1]) : 20))
                {
                    Console.WriteLine("  " + entry);
                }
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("commands: tap OBJECT | send OBJECT PRESS | type FIELD TEXT | wait SECONDS | away SECONDS | screen | find TEXT | log [N] | quit");
                break;
        }
        return true;
    }

    /// <summary>
    /// Throws instead of returning null, so every command naming a missing object ends in Main's
    /// error line.
    /// </summary>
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
