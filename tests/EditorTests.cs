/*
 * Tests for the custom map editor, driven through Play's command harness: tools paint cells by
 * mouse clicks, and the tests check the shown grid, the cursors, or the map.txt that a passing
 * Exit writes. Refused Exits are counted through the "Invalid Map" lines in the kept output.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EditorTests : Play
{
    static readonly string border = new string('#', 20), open = "#" + new string(' ', 18) + "#";

    public EditorTests()
    {
        Run("click Create", "wait 2");
    }

    /// <summary>A left click on the cell of GenerateCustomMap's row and column, through the camera above the grid.</summary>
    static void ClickCell(int row, int column)
        => Run($"mouse {675 + 30 * column} {255 + 30 * row}", "key Mouse0 down", "wait 1", "key Mouse0 up", "wait 1");

    static string[] Saved() => File.ReadAllLines(Application.dataPath + "/map.txt");

    /// <summary>
    /// Tests compare this count before and after an Exit to see whether that one Exit was refused.
    /// </summary>
    int InvalidCount() => Regex.Matches(output.ToString(), "Invalid Map").Count;

    [Fact]
    public void CreateOpensTheEditorOnABorderedGridAndSavesItEmpty()
    {
        Assert.Equal("Custom", Engine.scene);
        string[] rows = MapRows();
        Assert.Equal(20, rows.Length);
        Assert.All(rows, r => Assert.Equal(r == rows[0] || r == rows[19] ? border : "#" + new string('.', 18) + "#", r));
        // The file stores open cells as spaces, while the shown grid draws them as dots.
        Assert.Equal(new[] { border }.Concat(Enumerable.Repeat(open, 18)).Append(border), Saved());
    }

    [Fact]
    public void ToolsAddAndRemoveWallsAndPotionsAndMarkTheHoveredCell()
    {
        Run("click Add Wall");
        ClickCell(5, 7);
        // Shown rows run north to south, so grid row 5 is shown row 14.
        Assert.Equal('#', MapRows()[19 - 5][7]);
        // Column 7, row 5 places the invalid cursor at x -13, z -15; column 8, row 6 further down
        // places the valid one at x -12, z -14.
        Assert.Equal(new Vector3(-13, 4.5f, -15).ToString(), Find("Invalid Cursor").transform.position.ToString());
        Run("click Add Potion");
        ClickCell(6, 7);
        Assert.Equal('|', MapRows()[19 - 6][7]);
        Run($"mouse {675 + 30 * 8} {255 + 30 * 6}", "wait 1");
        Assert.Equal(new Vector3(-12, 4, -14).ToString(), Find("Valid Cursor").transform.position.ToString());
        Run("click Remove");
        Assert.Equal("Remove Cursor", Cursor.texture.name);
        ClickCell(5, 7);
        ClickCell(6, 7);
        // Row 0 is the border, and Remove leaves its wall in place.
        ClickCell(0, 7);
        string[] rows = MapRows();
        Assert.Equal(('.', '.', '#'), (rows[19 - 5][7], rows[19 - 6][7], rows[19][7]));
    }

    [Fact]
    public void ExitRejectsACutOffLayoutKeepsItAndOnceMendedSavesItForMap1()
    {
        Run("click Add Wall");
        // Walls across all inner cells of row 10 split the open area in two.
        for (int column = 1; column < 19; column++) ClickCell(10, column);
        Run("click Exit", "wait 1");
        Assert.Equal((1, "Custom"), (InvalidCount(), Engine.scene));
        Run("click Remove");
        ClickCell(10, 9);
        Run("click Exit", "wait 1");
        // The count stays 1, so this Exit passed and returned to the menu.
        Assert.Equal((1, "Menu", null), (InvalidCount(), Engine.scene, Cursor.texture));
        string[] saved = Saved();
        Assert.Equal(20, saved.Length);
        Assert.All(saved.Skip(1).Take(18), line => Assert.Equal(line == saved[10] ? ' ' : '#', line[9]));
        Run("click Map1", "wait 1");
        string[] arena = MapRows().Reverse().ToArray();
        Assert.All(Enumerable.Range(1, 18), a => Assert.Equal(a != 10, arena[a][9] == '#'));
    }

    [Fact]
    public void ExitPassesOnlyALayoutWhoseOpenCellsAllConnect()
    {
        DesignTool tool = Get<DesignTool>("DesignTool");
        // (1,2) and (2,1) shut corner (1,1) in; walling (1,1) itself leaves the rest joined; a
        // full row or column 10 cuts the area; stopping at column 17 leaves (10,18) open.
        var cases = new (bool valid, (int a, int b)[] walls)[]
        {
            (false, new[] { (1, 2), (2, 1) }),
            (true, new[] { (1, 1), (1, 2) }),
            (false, Enumerable.Range(1, 18).Select(b => (10, b)).ToArray()),
            (false, Enumerable.Range(1, 18).Select(a => (a, 10)).ToArray()),
            (true, Enumerable.Range(1, 17).Select(b => (10, b)).ToArray()),
        };
        foreach (var (valid, walls) in cases)
        {
            var map = new char[20, 20];
            for (int a = 0; a < 20; a++)
                for (int b = 0; b < 20; b++)
                    map[a, b] = a == 0 || b == 0 || a == 19 || b == 19 || walls.Contains((a, b)) ? '#' : ' ';
            // Setting the private grid by reflection lets clickExit judge exactly this layout
            // without any clicks.
            typeof(DesignTool).GetField("map", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tool, map);
            int before = InvalidCount();
            tool.clickExit();
            Assert.Equal(valid, InvalidCount() == before);
        }
        Assert.Equal(new string('#', 18) + " #", Saved()[10]);
    }
}
