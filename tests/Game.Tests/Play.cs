// Plays the game through the start program's shell, as a player types commands, and keeps what it printed.
using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    public readonly string Prefs;

    // A fresh game on its own settings file (or on the given one, to play on after a restart).
    public Play(int seed = 1, string prefs = null)
    {
        Prefs = prefs ?? Path.GetTempFileName();
        if (prefs == null)
        {
            File.Delete(Prefs);
        }
        // A new start is a new process: the game's static fields (scores, counts) begin at their defaults.
        foreach (Type t in typeof(PlayerMovement).Assembly.GetTypes())
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsLiteral && !f.IsInitOnly)
                {
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
            }
        }
        Shell.Start(seed, Prefs, output);
    }

    public string Output => output.ToString();

    // Runs the command lines and returns what they printed.
    public string Do(params string[] lines)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string line in lines)
        {
            Shell.Execute(line);
        }
        return output.ToString().Substring(from);
    }

    public void Dispose()
    {
        output.Dispose();
    }
}
