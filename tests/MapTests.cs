/*
 * Tests the game scene: Default's random 30 by 30 arena and its wall split, the 20 by 20 arena
 * that Map1 loads from a WriteMap file, player movement and pickups, and the enemy's path search.
 * Results come from show's rows, the live objects and the PathFinding component on the enemy.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : Play
{
    protected static PathFinding Path() => Find("Enemy").GetComponent<PathFinding>();

    [Fact]
    public void DefaultPlaysARandomWalledArenaWithPotionsOnePlayerAndOneEnemy()
    {
        Run("click Default", "wait 1");
        string[] rows = MapRows();
        Assert.Equal("Map", Engine.scene);
        Assert.Equal(30, rows.Length);
        Assert.All(rows, r => Assert.Equal(30, r.Length));
        Assert.All(rows, r => Assert.True(r[0] == '#' && r[29] == '#'));
        Assert.Equal(new string('#', 30), rows[0]);
        Assert.Equal(new string('#', 30), rows[29]);
        string cells = string.Concat(rows);
        Assert.Equal(1, cells.Count(c => c == 'P'));
        Assert.Equal(1, cells.Count(c => c == 'E'));
        // Potions fill 15 to 35 percent of the cells that are not walls.
        Assert.InRange(cells.Count(c => c == '|') / (double)cells.Count(c => c != '#'), 0.15, 0.35);
    }

    [Fact]
    public void SplitDrawsOneWallAtAThirdOfTheSpanWithAtMostOneDoor()
    {
        GenerateMap generate = new GameObject().AddComponent<GenerateMap>();
        for (int run = 0; run < 50; run++)
            foreach (bool horizontal in new[] { true, false })
            {
                // A fresh grid and an empty room list make every wall and room come from this one
                // split.
                GenerateMap.map = new char[30, 30];
                generate.initMap();
                generate.rooms.Clear();
                generate.split(0, 0, 29, 29, horizontal);
                // Line i is grid row i for a horizontal split and grid column i otherwise, so one
                // check serves both directions.
                var lines = Enumerable.Range(1, 28).Select(i => new string(Enumerable.Range(1, 28)
                    .Select(j => horizontal ? GenerateMap.map[i, j] : GenerateMap.map[j, i]).ToArray())).ToList();
                int wall = lines.FindIndex(l => l.Contains('#')) + 1;
                Assert.InRange(wall, 8, 10);
                // The wall line keeps at most one space as its door, and the other 27 inner lines
                // hold no wall, so exactly one line was drawn.
                Assert.InRange(lines[wall - 1].Count(c => c == ' '), 0, 1);
                Assert.Equal(27, lines.Count(l => !l.Contains('#')));
                Assert.Equal(2, generate.rooms.Count);
            }
    }

    [Fact]
    public void Map1PlaysTheFileArenaWithItsPotions()
    {
        WriteMap((5, 5, '#'), (6, 7, '|'), (10, 12, '|'));
        Run("click Map1", "wait 1");
        string[] rows = MapRows().Reverse().ToArray();
        Assert.Equal(20, rows.Length);
        Assert.Equal('#', rows[5][5]);
        Assert.Equal('|', rows[6][7]);
        Assert.Equal('|', rows[10][12]);
        Assert.Equal(2, rows.Sum(r => r.Count(c => c == '|')));
        Assert.Single(Engine.objects, o => o.tag == "Player");
        Assert.Single(Engine.objects, o => o.tag == "Enemy");
        // Ten fresh loads of the same file must each place exactly one P and one E.
        for (int load = 0; load < 10; load++)
        {
            Program.Begin();
            Run("click Map1", "wait 1");
            Assert.Equal((1, 1), (GenerateMap.map.Cast<char>().Count(c => c == 'P'), GenerateMap.map.Cast<char>().Count(c => c == 'E')));
        }

        // Walling every inner cell leaves no open cell, yet loading it must not write an
        // exception.
        WriteMap(Enumerable.Range(1, 18).SelectMany(a => Enumerable.Range(1, 18).Select(b => (a, b, '#'))).ToArray());
        Program.Begin();
        Run("click Map1", "wait 2");
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void PlayerLandsWalksAlongItsFacingIsStoppedByWallsAndTheCameraFollows()
    {
        WriteMap();
        Run("click Map1", "wait 60");
        Transform player = Find("Player").transform;
        Assert.Equal(new Vector3(0, 0.5f, 0).ToString(), player.position.ToString());
        // Fifty frames of W move the player 2 units along z, 0.04 a frame, so 25 frames make one
        // unit.
        Run("key W down", "wait 50", "key W up");
        Assert.Equal(2, player.position.z, 1);
        Run("look 18 0", "key W down", "wait 25", "key W up");
        Assert.Equal(1, player.position.x, 1);
        float x = player.position.x;
        // Looking up by 5 leaves ground motion alone: the walk still adds exactly one unit of x
        // and keeps y at 0.5.
        Run("look 0 5", "key W down", "wait 25", "key W up", "look 0 -3");
        Assert.Equal(x + 1, player.position.x, 2);
        Assert.Equal(0.5f, player.position.y, 2);
        // The long strafe ends at z 3.2, where a wall halts it.
        Run("key A down", "wait 150", "key A up", "wait 1");
        Assert.Equal(3.2f, player.position.z, 2);
        Vector3 camera = Find("Main Camera").transform.position;
        Assert.Equal(new Vector3(player.position.x - 1.25f, player.position.y + 2, player.position.z).ToString(), camera.ToString());
        Vector3 minimap = Find("Minimap").transform.position;
        Assert.Equal((player.position.x, 40f, player.position.z), (minimap.x, minimap.y, minimap.z));
    }

    [Fact]
    public void PotionGivesTheShieldAndThePlayersCellIsMarkedForTheEnemy()
    {
        WriteMap((15, 13, '|'));
        Run("click Map1", "wait 60");
        // The player starts on logic cell [15,15]; 50 frames of A carry it two cells to [15,13],
        // the potion's cell.
        Assert.Equal('P', Path().logicMap[15, 15].symbol);
        Run("key A down", "wait 50", "key A up", "wait 1");
        Assert.DoesNotContain("|", string.Concat(MapRows()));
        Assert.Equal(100, Get<MovingPlayer>("Player").shieldHealth);
        Assert.True(Find("Shield").activeSelf);
        Assert.Equal('P', Path().logicMap[15, 13].symbol);
        Assert.Equal(' ', Path().logicMap[15, 15].symbol);
    }

    [Fact]
    public void SpaceShowsTheEnemysShortestPathToThePlayerUnlessWalledOff()
    {
        WriteMap();
        Run("click Map1", "wait 60", "key Space down", "wait 1", "key Space up");
        PathFinding path = Path();
        // The path may step diagonally, so its length is the larger axis gap: an enemy at startX
        // 9, startY 12 is max(6, 3) = 6 steps from 15, 15.
        int steps = Math.Max(Math.Abs(15 - path.startX), Math.Abs(15 - path.startY));
        // The '@' marks cover every step but one, so their count is one below the length.
        Assert.Equal(steps, string.Concat(MapRows()).Count(c => c == '@') + 1);
        Assert.Equal(steps, path.tileGoal.Count);
        // A 25-frame walk, one cell, away from the enemy along the larger gap adds one step to the
        // path.
        string away = Math.Abs(15 - path.startX) >= Math.Abs(15 - path.startY) ? (path.startX > 15 ? "A" : "D") : (path.startY > 15 ? "S" : "W");
        Run($"key {away} down", "wait 25", $"key {away} up", "wait 1", "key Space down", "wait 1", "key Space up");
        Assert.Equal(steps + 1, path.tileGoal.Count);

        WriteMap(Enumerable.Range(1, 18).Select(b => (10, b, '#')).ToArray());
        Program.Begin();
        Run("click Map1", "wait 60", "key Space down", "wait 1", "key Space up");
        // With row 10 walled across, the search finds no path here, so nothing is listed or drawn.
        Assert.Empty(Path().tileGoal);
        Assert.DoesNotContain("@", string.Concat(MapRows()));
    }

    [Fact]
    public void PathFindingTakesAShortestWayAroundWallsOrNone()
    {
        PathFinding path = new GameObject().AddComponent<PathFinding>();
        // From logic cell [3,10] to [13,10] the open grid takes 10 steps; a wall row 8 with a door
        // at [8,20] forces max(5,10) + max(5,10) = 20 steps; without the door there is no path.
        foreach (var (wallRows, door, length) in new[] { (new int[0], -1, 10), (new[] { 8 }, 20, 20), (new[] { 8 }, -1, 0) })
        {
            for (int y = 0; y < 30; y++)
                for (int x = 0; x < 30; x++)
                    path.logicMap[y, x] = new PathFinding.Tile(x, y, wallRows.Contains(y) && x != door || x == 0 || y == 0 || x == 29 || y == 29 ? '#' : ' ');
            // The search keeps its flag and lists between runs, so each case clears them first.
            path.found = false;
            path.tileList.Clear();
            path.tileGoal.Clear();
            path.setCurrPosition(3, 10);
            path.setTargetPosition(13, 10);
            path.runDijkstra();
            Assert.Equal(length, path.tileGoal.Count);
            Assert.All(path.tileGoal, t => Assert.NotEqual(8, wallRows.Contains(t.y) && t.x != door ? t.y : -1));
            // The path is listed from the target back, so its first tile is the goal cell.
            if (length > 0) Assert.Same(path.logicMap[13, 10], path.tileGoal[0]);
        }
    }
}
