/*
 * Parses the command line, launches the game through Host and then runs one command per input
 * line, echoing each command and printing any reply. The loop ends on quit, on
 * Engine.QuitRequested or at the end of input. Bad arguments print a usage line and exit with 2; a
 * normal end returns 0.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: launches the game at the start scene (or --scene NAME; a game scene gives test mode) and
/// reads commands, one a line, until quit or the end of input.
/// </summary>
public static class Program
{
    const string Usage = "commands: wait S | hold KEY S | touch X Y S | send OBJECT METHOD [ARG] | pause | resume | show | quit";

    public static int Main(string[] args)
    {
        string scene = Scenes.Start;
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ArcadeGame");
        NetworkReachability? reachability = null;
        for (int i = 0; i < args.Length; i++)
        {
            // A flag with no value after it falls through to the usage error.
            if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
            else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--offline") reachability = NetworkReachability.NotReachable;
            else
            {
                Console.Error.WriteLine("usage: Example [--scene NAME] [--data DIR] [--offline]");
                return 2;
            }
        }
        Host.Launch(data, scene, reachability);
        string line;
        // The quit request is checked before each line is read, so the loop stops as soon as the
        // game asks to quit.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Words are split on spaces only, with runs of spaces collapsed.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped without an echo.
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            if (w[0] == "quit") break;
            try
            {
                string reply = Run(w);
                if (reply != null) Console.WriteLine(reply);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidCastException)
            {
                Console.WriteLine("? " + e.Message + " - " + Usage);
            }
        }
        return 0;
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static string Run(string[] w)
    {
        switch (w[0])
        {
            case "wait": Host.Wait(Number(w[1])); return null;
            case "hold": Host.Hold(Key(w[1]), Number(w[2])); return null;
            case "touch": Host.Touch(Number(w[1]), Number(w[2]), Number(w[3])); return null;
            // The words after the method are rejoined with single spaces into one argument.
            case "send": return Host.Send(w[1], w[2], w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : null);
            case "pause": Engine.ApplicationPause(true); return null;
            case "resume": Engine.ApplicationPause(false); return null;
            case "show": return Host.Show();
            default: return "? " + Usage;
        }
    }

    /// <summary>
    /// Left and Right stand for the arrow keys; any other name must match a KeyCode name exactly,
    /// such as Space.
    /// </summary>
    static KeyCode Key(string name)
    {
        if (name == "Left") return KeyCode.LeftArrow;
        if (name == "Right") return KeyCode.RightArrow;
        return (KeyCode)Enum.Parse(typeof(KeyCode), name);
    }
}
