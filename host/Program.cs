/*
 * Parses --lang, --data and --dev, starts the game, lets two seconds pass and prints the screen.
 * It then reads one command per line from standard input, echoes it with "> ", applies it through
 * Game, and waits one second after any command except wait. The screen is printed after every
 * command, and an error is printed as a line without ending the loop. The loop ends on quit, end
 * of input or Engine.QuitRequested, after which OnApplicationQuit is sent and a last screen is
 * printed.
 */
using System;
using System.Globalization;
using UnityEngine;

// Runs the game and takes commands, one a line: tap NAME[#N], back, wait SECONDS, focus on|off, pause on|off, alert N, quit.
public static class Program
{
    public static void Main(string[] args)
    {
        // Defaults are Korean and a "data" folder under the current directory.
        string lang = "ko", data = "data";
        bool dev = false;
        for (int i = 0; i < args.Length; i++)
        {
            // A flag given without its value, such as a trailing --lang, falls to the usage line
            // and exits.
            if (args[i] == "--lang" && i + 1 < args.Length) lang = args[++i];
            else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--dev") dev = true;
            else { Console.Error.WriteLine("usage: host [--lang ko|en|ja] [--data DIR] [--dev]"); return; }
        }

        Game.Start(lang, data, dev);
        Game.Wait(2f);
        Console.Write(Game.Screen());

        string line;
        // QuitRequested is checked before each read, so a quit raised by the game ends the loop
        // too.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "") continue;
            Console.WriteLine("> " + line);
            // Splits into at most two parts, so "tap Play Button#2" keeps its space in the
            // argument.
            var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            try
            {
                switch (parts[0])
                {
                    case "tap": Game.Tap(arg); break;
                    case "back": Game.Back(); break;
                    // Invariant culture makes "0.5" parse with a dot whatever the system locale
                    // is.
                    case "wait": Game.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                    case "focus": Game.Focus(OnOff(arg)); break;
                    case "pause": Game.Pause(OnOff(arg)); break;
                    case "alert": Game.Alert(int.Parse(arg)); break;
                    // continue skips the wait and the screen print. The loop then ends because the
                    // flag is set.
                    case "quit": Engine.QuitRequested = true; continue;
                    default: throw new ArgumentException("unknown command: " + parts[0]);
                }
                if (parts[0] != "wait") Game.Wait(1f);
            }
            catch (Exception e)
            {
                // Parse failures and exceptions thrown by Game both land here, and the screen is
                // still printed afterwards.
                Console.WriteLine("error: " + e.Message);
            }
            Console.Write(Game.Screen());
        }
        Game.Quit();
        Console.WriteLine("> (quit)");
        Console.Write(Game.Screen());
    }

    static bool OnOff(string s)
    {
        if (s == "on") return true;
        if (s == "off") return false;
        throw new ArgumentException("say on or off");
    }
}
