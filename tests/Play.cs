using System;
using System.IO;
using System.Linq;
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

    protected static GameObject Find(string name) => Engine.objects.First(o => o.name == name || o.name == name + "(Clone)");

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
}
