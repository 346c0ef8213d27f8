// The start program: builds the scenes, loads the title and plays the commands read from standard input.
using System;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        int? seed = null;
        string prefs = Shell.DefaultPrefs;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], out int s))
            {
                seed = s;
                i++;
            }
            else if (args[i] == "--prefs" && i + 1 < args.Length)
            {
                prefs = args[++i];
            }
            else
            {
                Console.Error.WriteLine("usage: Host [--seed N] [--prefs FILE]  (commands on standard input)");
                return 2;
            }
        }
        Shell.Start(seed, prefs, Console.Out);
        // Lines until quit or the game quits; the end of the input closes the game as quit does.
        string line;
        while (!EngineHost.QuitRequested)
        {
            if (!Shell.Execute((line = Console.ReadLine()) ?? "quit"))
            {
                break;
            }
        }
        return 0;
    }
}
