// Starts the game through the built host with its own PlayerPrefs folder and settings, feeds it
// commands and returns what it printed: as a process (Run), or in this process (RunInProcess) when
// a test must look at the game's state.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;

// The game keeps state in statics, so sessions run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class HostSession : IDisposable
{
    static readonly string[] Settings = { "GAME_PREFS_DIR", "GAME_REGION", "GAME_NETWORK", "GAME_WEB_MAP", "GAME_VERSION" };

    public readonly string PrefsDir = Path.Combine(Path.GetTempPath(), "game-prefs-" + Guid.NewGuid().ToString("N"));
    /// <summary>Settings for the game (GAME_REGION, GAME_NETWORK, ...); unset ones take their defaults.</summary>
    public readonly Dictionary<string, string> Env = new Dictionary<string, string>();
    /// <summary>What the last process run wrote to stderr (Debug.Log).</summary>
    public string Log { get; private set; }

    /// <summary>The repository's folder (the one holding Game.slnx).</summary>
    public static string Repo
    {
        get
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Game.slnx")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }
    }

    /// <summary>Maps the config server's host to its stand-in folder.</summary>
    public void UseConfigServer()
    {
        Env["GAME_WEB_MAP"] = "config.example=" + Path.Combine(Repo, "stubs", "ConfigServer");
    }

    public string Run(params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        foreach (string name in Settings)
        {
            start.Environment.Remove(name);
        }
        foreach (KeyValuePair<string, string> e in Vars())
        {
            start.Environment[e.Key] = e.Value;
        }
        using (Process process = Process.Start(start))
        {
            var output = process.StandardOutput.ReadToEndAsync();
            var log = process.StandardError.ReadToEndAsync();
            foreach (string command in commands)
            {
                process.StandardInput.WriteLine(command);
            }
            process.StandardInput.Close();
            if (!process.WaitForExit(120000))
            {
                process.Kill(true);
                throw new TimeoutException("the host did not end");
            }
            Log = log.Result;
            return output.Result;
        }
    }

    /// <summary>What the last in-process run has printed so far (the host and the stand-ins).</summary>
    public StringWriter Printed { get; private set; }

    /// <summary>
    /// Plays in this process: a string is commands (one a line), an Action runs between two of them.
    /// Returns what the host and the stand-ins printed.
    /// </summary>
    public string RunInProcess(params object[] steps)
    {
        Queue<object> queue = new Queue<object>(steps.SelectMany(s => s is string text ? text.Split('\n') : new[] { s }));
        Printed = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(Printed);
        try
        {
            Prepare(() => Program.Run(new Steps(queue), Printed));
        }
        finally
        {
            Console.SetOut(console);
        }
        return Printed.ToString();
    }

    /// <summary>Runs game code in this process on the session's saved game and settings.</summary>
    public void Prepare(Action action)
    {
        Dictionary<string, string> saved = Settings.ToDictionary(n => n, Environment.GetEnvironmentVariable);
        try
        {
            foreach (string name in Settings)
            {
                Environment.SetEnvironmentVariable(name, null);
            }
            foreach (KeyValuePair<string, string> e in Vars())
            {
                Environment.SetEnvironmentVariable(e.Key, e.Value);
            }
            EngineHost.Reset(); // the save is read again from its file
            action();
        }
        finally
        {
            foreach (KeyValuePair<string, string> e in saved)
            {
                Environment.SetEnvironmentVariable(e.Key, e.Value);
            }
        }
    }

    /// <summary>The commands, one after the other, so many times.</summary>
    public static string Repeat(string commands, int times)
    {
        return string.Join("\n", Enumerable.Repeat(commands, times));
    }

    /// <summary>
    /// Saves a game past the tutorial (its eleven steps done) as player 1 with this gold, highest dragon
    /// and board (MainView's saved form, "1,level,running;" a cell) in the saved world; more runs after.
    /// </summary>
    public void SavePastTutorial(string gold, int maxLevel, string cells, Action more)
    {
        Prepare(() =>
        {
            for (int id = 1; id <= 11; id++)
            {
                new UserGuide { id = id }.IsPlay = true;
            }
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_ID, "1");
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_Gold, gold);
            PlayerPrefsTool.SaveData(PlayerPrefsTool.UnLockItemMaxLevel, maxLevel);
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_Cell_Info, cells);
            more?.Invoke();
        });
    }

    sealed class Steps : TextReader
    {
        readonly Queue<object> queue;

        public Steps(Queue<object> queue)
        {
            this.queue = queue;
        }

        public override string ReadLine()
        {
            while (queue.Count > 0 && queue.Peek() is Action)
            {
                ((Action)queue.Dequeue())();
            }
            return queue.Count > 0 ? (string)queue.Dequeue() : null;
        }
    }

    IEnumerable<KeyValuePair<string, string>> Vars()
    {
        // Unless a test maps it, the config server is an empty folder here: no request leaves the machine.
        string web = Env.ContainsKey("GAME_WEB_MAP") ? null : "config.example=" + Path.Combine(PrefsDir, "no-config");
        return Env.Append(new KeyValuePair<string, string>("GAME_PREFS_DIR", PrefsDir))
            .Concat(web == null ? new KeyValuePair<string, string>[0] : new[] { new KeyValuePair<string, string>("GAME_WEB_MAP", web) });
    }

    public void Dispose()
    {
        if (Directory.Exists(PrefsDir))
        {
            Directory.Delete(PrefsDir, true);
        }
    }
}
