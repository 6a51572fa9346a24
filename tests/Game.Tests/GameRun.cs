using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// One game as the program runs it: the host's GameHost, booted in its own load context (so each
/// run has a fresh engine and fresh game statics) on a temporary save folder.
/// </summary>
public sealed class GameRun : IDisposable
{
    private static readonly string[] Own = { "Host", "Game", "UnityEngine", "CsvHelper" };
    private readonly Context context = new Context();
    private readonly object host;
    private readonly MethodInfo command;
    public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public readonly string Boot;

    private class Context : AssemblyLoadContext
    {
        public Context() : base(true) { }

        protected override Assembly Load(AssemblyName name)
        {
            return Array.IndexOf(Own, name.Name) < 0 ? null : LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
        }
    }

    /// <summary>Boots with the given saved ints or strings (key, value) already in PlayerPrefs.</summary>
    public GameRun(params object[] prefs)
    {
        Directory.CreateDirectory(SaveDir);
        List<string> lines = new List<string>();
        for (int i = 0; i < prefs.Length; i += 2)
        {
            lines.Add(prefs[i] + (prefs[i + 1] is string ? "\tstring\t" : "\tint\t") + prefs[i + 1]);
        }
        File.WriteAllLines(Path.Combine(SaveDir, "PlayerPrefs.txt"), lines);
        Type type = context.LoadFromAssemblyName(new AssemblyName("Host")).GetType("GameHost");
        host = Activator.CreateInstance(type, Path.Combine(Root(), "Assets"), SaveDir);
        command = type.GetMethod("Command");
        Boot = Do("wait 0.1");
    }

    internal static string Root()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            if (Directory.Exists(Path.Combine(d.FullName, "Assets", "StreamingAssets")))
            {
                return d.FullName;
            }
        }
        throw new DirectoryNotFoundException("Assets");
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        string output = "";
        foreach (string line in commands)
        {
            output += (string)command.Invoke(host, new object[] { line });
        }
        return output;
    }

    /// <summary>On the troop choice, takes the first three troops and starts the battle.</summary>
    public string PickThreeAndStart() => Do("click MilitoryList/Military1", "click MilitoryList/Military2", "click MilitoryList/Military3", "click StartGame", "wait 1");

    /// <summary>Drops five troops over open ground, from where they walk to the castle and break it.</summary>
    public string DropFiveTroops() => Do("tap 480 400", "tap 520 400", "tap 560 400", "click Table/Item2", "tap 500 400", "tap 540 400");

    /// <summary>The saved PlayerPrefs, as the host's prefs command prints them.</summary>
    public Dictionary<string, string> Prefs()
    {
        Dictionary<string, string> prefs = new Dictionary<string, string>();
        foreach (string line in Do("prefs").Split('\n', StringSplitOptions.RemoveEmptyEntries))
        {
            int at = line.IndexOf(" = ", StringComparison.Ordinal);
            prefs[line.Substring(0, at)] = line.Substring(at + 3).TrimEnd('\r');
        }
        return prefs;
    }

    /// <summary>Sets whether the device's store pays the next purchases (only a test sets it).</summary>
    public bool StorePays
    {
        set { context.LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType("UnityEngine.Player").GetField("StorePays").SetValue(null, value); }
    }

    /// <summary>Runs the body as on a device whose locale writes decimals with a comma.</summary>
    public static void WithDecimalCommas(Action body)
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            body();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    public int Pref(string key, int otherwise = 0)
    {
        string value;
        return Prefs().TryGetValue(key, out value) ? int.Parse(value) : otherwise;
    }

    /// <summary>A type of this run's game or engine code, for what no command reaches.</summary>
    public Type Type(string name)
    {
        foreach (Assembly assembly in context.Assemblies)
        {
            Type type = assembly.GetType(name);
            if (type != null)
            {
                return type;
            }
        }
        return null;
    }

    /// <summary>Raises a game event such as "EventTypes.EndGame" on this run's bus, where no command or file raises it.</summary>
    public void Raise(string evt, params object[] args)
    {
        int dot = evt.LastIndexOf('.');
        Type("Core.MVC.NotifyManager").GetMethod("RaiseEvent").Invoke(null, new object[] { Enum.Parse(Type(evt.Substring(0, dot)), evt.Substring(dot + 1)), args });
    }

    public void Dispose()
    {
        context.Unload();
        try
        {
            Directory.Delete(SaveDir, true);
        }
        catch (IOException)
        {
        }
    }
}
