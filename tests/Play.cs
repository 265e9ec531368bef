using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start does, in a data folder of its own, with its output kept.</summary>
public abstract class Play
{
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Console.SetOut(output);
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        Screen.SetResolution(1920, 1080, true);
        Input.held.Clear();
        Program.Begin();
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line);
    }

    /// <summary>A 20 by 20 layout written by hand, with Windows line ends: border walls, open inside, and the changes given as (row, column, mark).</summary>
    protected static void WriteMap(params (int row, int column, char mark)[] changes)
    {
        char[][] rows = Enumerable.Range(0, 20).Select(a => Enumerable.Range(0, 20)
            .Select(b => a == 0 || a == 19 || b == 0 || b == 19 ? '#' : ' ').ToArray()).ToArray();
        foreach (var (row, column, mark) in changes) rows[row][column] = mark;
        File.WriteAllText(Application.dataPath + "/map.txt", string.Join("\r\n", rows.Select(r => new string(r))) + "\r\n");
    }

    /// <summary>The rows of show's map, the top one farthest north.</summary>
    protected static string[] MapRows() => Program.Show().Split('\n').SkipWhile(r => !r.StartsWith("screen")).Skip(1).Where(r => r != "").ToArray();

    protected static GameObject Find(string name) => Engine.objects.First(o => o.name == name || o.name == name + "(Clone)");

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    protected static float Health(string name) => (float)typeof(Target).GetField("health", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Get<Target>(name));
}
