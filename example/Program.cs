using System;
using System.Collections.Concurrent;
using System.Threading;

/// <summary>
/// The host: builds the scene, runs frames at 60 a second and takes one command a line from
/// standard input. Arguments: [--scene editor [layout]] [--fast]; GAME_HOST_FAST=1 also runs
/// frames unpaced.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "game", layout = null;
        bool fast = Environment.GetEnvironmentVariable("GAME_HOST_FAST") == "1";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--fast") fast = true;
            else if (args[i] == "--scene" && i + 1 < args.Length)
            {
                scene = args[++i];
                if (i + 1 < args.Length && !args[i + 1].StartsWith("--")) layout = args[++i];
            }
        }

        var builder = new SceneBuilder();
        if (scene == "editor") builder.BuildEditor(layout);
        else builder.Build();
        var shell = new HostShell { Paced = !fast };
        shell.Frame();

        var lines = new ConcurrentQueue<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) lines.Enqueue(line);
            lines.Enqueue("quit");
        }) { IsBackground = true };
        reader.Start();

        while (!shell.Quit)
        {
            if (lines.TryDequeue(out var line)) shell.Execute(line);
            else shell.Frame();
        }
        if (scene == "editor") builder.SaveEditorLayout();
        return 0;
    }
}
