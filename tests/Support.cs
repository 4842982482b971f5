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

    /// <summary>The walkthrough's commands up to (not including) the comment that starts with marker.</summary>
    public static string Route(string marker = null)
    {
        var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Walkthrough.player"));
        int end = marker == null ? lines.Length : Array.FindIndex(lines, l => l.StartsWith(marker));
        return string.Join("\n", lines.Take(end).Where(l => l.Trim() != "quit"));
    }

    /// <summary>The part of the Player's output after the last line that starts with this.</summary>
    public static string After(string output, string marker)
    {
        int at = output.LastIndexOf(marker, StringComparison.Ordinal);
        Assert.True(at >= 0, "no " + marker);
        return output.Substring(at);
    }
}
