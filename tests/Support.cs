using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Support
{
    [ModuleInitializer]
    internal static void Init()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "tests-prefs-" + Guid.NewGuid() + ".json");
    }

    /// <summary>Runs what a test does, returning what it printed.</summary>
    public static string Output(Action action)
    {
        var was = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(was); }
        return writer.ToString();
    }

    /// <summary>A fresh Player process with its own PlayerPrefs, fed these commands; its output.</summary>
    public static string Play(string commands, string env = null)
    {
        string dir = AppContext.BaseDirectory;
        var start = new ProcessStartInfo("dotnet", "exec \"" + Path.Combine(dir, "Player.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.Environment["PLAYERPREFS"] = Path.Combine(Path.GetTempPath(), "player-prefs-" + Guid.NewGuid() + ".json");
        if (env != null) start.Environment[env.Split('=')[0]] = env.Split('=')[1];
        using var process = Process.Start(start);
        var output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(120000), "the Player did not end");
        string text = output.Result;
        Assert.DoesNotContain("[exception]", text);
        return text;
    }

    /// <summary>The walkthrough's commands from the step comment "# Step from:" (or the start) up
    /// to the step comment "# Step to:" (or the end).</summary>
    public static string Route(int to = 0, int from = 0)
    {
        var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Walkthrough.player")).ToList();
        int start = from == 0 ? 0 : lines.FindIndex(l => l.StartsWith("# Step " + from + ":"));
        int end = to == 0 ? lines.Count : lines.FindIndex(l => l.StartsWith("# Step " + to + ":"));
        return string.Join("\n", lines.Skip(start).Take(end - start).Where(l => l.Trim() != "quit")) + "\n";
    }

    /// <summary>What each `show` in the Player's output printed, in order.</summary>
    public static string[] Shows(string output)
    {
        return output.Split("> show").Skip(1).ToArray();
    }

    /// <summary>The part of the Player's output after the last line that starts with this.</summary>
    public static string After(string output, string marker)
    {
        int at = output.LastIndexOf(marker, StringComparison.Ordinal);
        Assert.True(at >= 0, "no " + marker);
        return output.Substring(at);
    }
}
