/*
 * Tests the start menu scene: the first screen with its camera, buttons and random maze, the Play
 * flight, the options canvas and its settings, the right-drag and key controls of the rig and
 * cam2, and Exit. Tests read state through show, named objects and the kept output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void StartShowsCam1TheMenuTwoMapButtonsAndTheMaze()
    {
        string screen = Program.Show();
        Assert.Contains("cameras: cam1\n", screen);
        Assert.Contains("canvas Menu: [Play], [Option], [Create], [Exit], [Default], [Map1]\n", screen);
        Assert.DoesNotContain("canvas Options", screen);
        // The maze is shown as 31 lines of exactly 31 characters, each a '#' wall or a '.' open
        // cell.
        Assert.Equal(31, screen.Split('\n').Count(row => row.Length == 31 && row.Trim('#', '.') == ""));
    }

    [Fact]
    public void MazeIsWalledRoundEveryOpenCellIsReachableAndNewAtEachStart()
    {
        GenerateVisualMap.Tile[,] map = Get<GenerateVisualMap>("Maze").map;
        var open = new HashSet<(int, int)>();
        for (int y = 0; y < 31; y++)
            for (int x = 0; x < 31; x++)
            {
                if (map[y, x].symbol == ' ') open.Add((y, x));
                if (x == 0 || y == 0 || x == 30 || y == 30) Assert.Equal('#', map[y, x].symbol);
            }
        // A breadth-first flood over the four neighbours from one open cell must reach every open
        // cell, so the maze is one connected piece.
        var reached = new HashSet<(int, int)> { open.First() };
        var queue = new Queue<(int y, int x)>(reached);
        while (queue.Count > 0)
        {
            var (y, x) = queue.Dequeue();
            foreach (var next in new[] { (y + 1, x), (y - 1, x), (y, x + 1), (y, x - 1) })
                if (open.Contains(next) && reached.Add(next)) queue.Enqueue(next);
        }
        Assert.True(open.Count > 150);
        Assert.Equal(open.Count, reached.Count);
        string first = Program.Show();
        // A restart builds a new maze, so the screen differs.
        Program.Begin();
        Assert.NotEqual(first, Program.Show());
    }

    [Fact]
    public void PlaySwapsCamerasAndFliesTheHelicopterToTheMaze()
    {
        Run("click Play", "wait 50");
        Assert.False(Get<Camera>("cam1").enabled);
        Assert.True(Get<Camera>("cam2").enabled);
        // After 50 frames the helicopter is at z -200; 100 more frames bring it to about -220.
        Assert.Equal(-200, Find("Helicopter").transform.position.z, 2);
        Run("wait 100");
        Assert.InRange(Find("Helicopter").transform.position.z, -220.5f, -220);
    }

    [Fact]
    public void OptionOpensOptionsAndBackReturnsOnlyWhileOptionsIsOn()
    {
        Run("click Option");
        Assert.True(Get<Canvas>("Options").enabled);
        Assert.False(Get<Canvas>("Menu").enabled);
        Run("click Back");
        Assert.False(Get<Canvas>("Options").enabled);
        Assert.True(Get<Canvas>("Menu").enabled);
        // With Options off, its Back button can no longer be clicked, and the harness reports
        // that.
        Run("click Back");
        Assert.Contains("no button to click: Back", output.ToString());
    }

    [Fact]
    public void OptionsShowFpsAndApplyResolutionQualityAndVSync()
    {
        Run("click Option");
        Assert.Contains("\"FPS : 50\", VSync on, Resolution 0 of 1280X720 | 1600X900 | 1920X1080, Quality 0 of "
            + string.Join(" | ", QualitySettings.names), Program.Show());
        Run("set Resolution 1", "click Apply Resolution", "set Quality 2", "click Apply Quality", "set VSync false", "wait 1");
        // Option 1 gives 1600 by 900, still full screen as set at start.
        Assert.Equal((1600, 900, true), (Screen.width, Screen.height, Screen.fullScreen));
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(0, QualitySettings.vSyncCount);
        Run("set VSync true", "wait 1");
        Assert.Equal(1, QualitySettings.vSyncCount);
    }

    [Fact]
    public void RightDragTurnsFigureAndRigTiltsCam2AndKeysMoveTheRigInItsBounds()
    {
        // With the right button held, a look of 3 turns the figure by -30 degrees, shown as 330,
        // and the rig by 0.6; a vertical look of 2 tilts cam2 to 358.
        Run("key Mouse1 down", "look 3 0", "wait 1");
        Assert.Equal(330, Find("Figure").transform.eulerAngles.y, 2);
        Assert.Equal(0.6f, Find("Rig").transform.eulerAngles.y, 2);
        Run("look 0 2", "wait 1");
        Assert.Equal(358, Find("cam2").transform.eulerAngles.x, 2);
        Run("key Mouse1 up", "key W down", "wait 100");
        Assert.InRange(Find("Rig").transform.position.z, 539, 541);
        // W stays held, so after 400 more frames with A the rig rests at its bounds, x -15 and z
        // 543.
        Run("key A down", "wait 400");
        Vector3 rig = Find("Rig").transform.position;
        Assert.Equal((-15f, 543f), (rig.x, rig.z));
        Run("scroll 1", "wait 1");
        Assert.Equal(59, Get<Camera>("cam2").fieldOfView);
        // Scrolling 1 narrows the view to 59; two steps back give 60, not 61, as it stops at 60.
        Run("scroll -1", "wait 1", "scroll -1", "wait 1");
        Assert.Equal(60, Get<Camera>("cam2").fieldOfView);
    }

    [Fact]
    public void ExitEndsTheProgram()
    {
        // Main reads commands from standard input; after click Exit the show line is never
        // answered, as no Menu screen appears in the output.
        Console.SetIn(new StringReader("click Exit\nshow\n"));
        Program.Main();
        Assert.DoesNotContain("scene Menu", output.ToString());
    }
}
