using System;
using System.IO;

/// <summary>
/// Starts the game and reads commands, one a line, from standard input.
/// Usage: Host [save folder]   (default: save/ beside Assets/)
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string root = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);
        string save = args.Length > 0 ? args[0] : Path.Combine(root, "save");
        GameHost host = new GameHost(Path.Combine(root, "Assets"), save);
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            host.Command(line);
        }
    }

    private static string FindRoot(string dir)
    {
        for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
        {
            if (Directory.Exists(Path.Combine(d.FullName, "Assets", "StreamingAssets")))
            {
                return d.FullName;
            }
        }
        return null;
    }
}
