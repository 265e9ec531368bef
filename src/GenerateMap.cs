/*
 * Builds the level as a char grid in the static map and instantiates walls, floor tiles, potions,
 * one player and one enemy from it. Awake makes a 30x30 grid with a '#' border, then, by the
 * PlayerPrefs value "Key", either carves it by room splitting and prints it (0) or reads a 20x20
 * layout from map.txt and prints that (1). generateMap uses rooms as a first-in, first-out queue:
 * split draws one wall line with at most one gap and queues both halves while the area is above
 * 200. PathFinding copies the static map in its Start.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GenerateMap : MonoBehaviour {
    public Transform TilePrefab;
    public Transform WallPrefab;
    public Transform potion;
    public Vector3 mapSize;
    /// <summary>
    /// Indexed [row, column]. '#' is a wall and other chars are floor; '|', 'P' and 'E' record a
    /// potion, the player and the enemy.
    /// </summary>
    public static char[,] map;
    public GameObject player;
    public GameObject enemy;
    private bool isPlayerSpawn = false;
    private bool isEnemySpawn = false;

    public List<Room> rooms=new List<Room>();
    /// <summary>
    /// Parameters x, y, width and height are the room's edge coordinates, not its extents. The wall
    /// is drawn at 30–40% of the span from the near edge; Random.Range with ints excludes the max.
    /// Example: room (0,0,29,29) horizontal gives yPos1 = 29*3/10 = 8 and yPos2 = 11, so the wall
    /// is on row 8, 9 or 10, across columns 1..28.
    /// </summary>
    public void split(int x, int y, int width, int height,bool splitHorizon) {
        bool hasDoor = false;
        if (splitHorizon) {
            int yPos1 = (height - y) * 3 / 10;
            int yPos2 = (height - y) * 4 / 10;
            int yPos = UnityEngine.Random.Range(yPos1, yPos2);
            for (int i = x + 1; i < width; i++) {
                map[y + yPos, i] = '#';
                // Each wall cell has a 60% roll while no gap exists yet, so the gap tends to fall
                // near the first cells, and a wall may have none.
                if (!hasDoor && UnityEngine.Random.Range(0, 100) < 60) {
                    hasDoor = true;
                    map[y + yPos, i] = ' ';
                }
            }
            // The wall is drawn even for small rooms; only the re-queueing stops. Example: halves
            // (0,0,29,8) have area 29*8 = 232 > 200 and are split again.
            if ((width - x) * (height - y) > 200) {
                // Each child flips direction, so horizontal and vertical cuts alternate down the
                // queue.
                rooms.Add(new Room(x, y, width, yPos + y, !splitHorizon));
                rooms.Add(new Room(x, yPos + y, width, height, !splitHorizon));
            }
        }
        else if (!splitHorizon) {
            int xPos1 = (width - x) * 3 / 10;
            int xPos2 = (width - x) * 4 / 10;
            int xPos = UnityEngine.Random.Range(xPos1, xPos2);
            for (int i = y + 1; i < height; i++) {
                map[i, x + xPos] = '#';
                if (!hasDoor && UnityEngine.Random.Range(0, 100) < 60) {
                    hasDoor = true;
                    map[i, x + xPos] = ' ';
                }
            }
            if ((width - x) * (height - y) > 200)
            {
                rooms.Add(new Room(x, y, xPos + x, height, !splitHorizon));
                rooms.Add(new Room(xPos + x, y, width, height, !splitHorizon));
            }
        }
    }

    public void printMap() {
        // Cells map to world x = -mapSize.x/2 + scale.x*column and z = -mapSize.z/2 + scale.z*row.
        // Walls sit at y 1 and floor at y 0, and only tiles and walls are parented to this object.
        for (int y = 0; y < 30; y++) {
            for (int x = 0; x < 30; x++) {
                if (map[y, x] == '#') {
                    Instantiate(WallPrefab, new Vector3((-mapSize.x / 2) + (TilePrefab.localScale.x * x), 1f, (-mapSize.z / 2) + (TilePrefab.localScale.z * y)), Quaternion.identity, this.transform);

                }
                else {
                    
                    Instantiate(TilePrefab, new Vector3((-mapSize.x / 2) + (TilePrefab.localScale.x * x), 0f, (-mapSize.z / 2) + (TilePrefab.localScale.z * y)), Quaternion.identity,this.transform);
                    
                    // Each else-if draws a fresh number: a potion at 25%, otherwise the player at
                    // 25% if none yet, otherwise the enemy at 50% but only once the player exists.
                    if (UnityEngine.Random.Range(0, 100) < 25)
                    {
                        map[y, x] = '|';
                            Instantiate(potion,new Vector3((-mapSize.x / 2) + (TilePrefab.localScale.x * x), 1f, (-mapSize.z / 2) + (TilePrefab.localScale.z * y)),Quaternion.identity);   
                    } else if (UnityEngine.Random.Range(0, 100) < 25 && !isPlayerSpawn) {
                        isPlayerSpawn = true;
                        map[y, x] = 'P';
                        Instantiate(player, new Vector3((-mapSize.x / 2) + (TilePrefab.localScale.x * x), 0f, (-mapSize.z / 2) + (TilePrefab.localScale.z * y)), Quaternion.identity);
                    } else if (UnityEngine.Random.Range(0, 100) < 50 && !isEnemySpawn && isPlayerSpawn) {
                        isEnemySpawn = true;
                        map[y, x] = 'E';
                        Instantiate(enemy, new Vector3((-mapSize.x / 2) + (TilePrefab.localScale.x * x), 0f, (-mapSize.z / 2) + (TilePrefab.localScale.z * y)), Quaternion.identity);
                    }
                }
            }
        }
    }

    public void printCustom()
    {
        // Only the top-left 20x20 cells read from the file are printed; potions come from '|'
        // cells, not from a random roll.
        for (int y = 0; y < 20; y++)
        {
            for (int x = 0; x < 20; x++)
            {
                if (map[y, x] == '#')
                {
                    Instantiate(WallPrefab, new Vector3((-mapSize.x / 2) + (TilePrefab.localScale.x * x), 1f, (-mapSize.z / 2) + (TilePrefab.localScale.z * y)), Quaternion.identity, this.transform);

                }
                else
                {
                    Instantiate(TilePrefab, new Vector3((-mapSize.x / 2) + (TilePrefab.localScale.x * x), 0f, (-mapSize.z / 2) + (TilePrefab.localScale.z * y)), Quaternion.identity, this.transform);
                    if (map[y, x] == '|')
                    {
                        Instantiate(potion, new Vector3((-mapSize.x / 2) + (TilePrefab.localScale.x * x), 1f, (-mapSize.z / 2) + (TilePrefab.localScale.z * y)), Quaternion.identity);
                    }
                    // The spawn roll also runs on potion cells, so a cell can get a potion and the
                    // player or enemy, and '|' is overwritten in map.
                    if (UnityEngine.Random.Range(0, 100) < 25 && !isPlayerSpawn)
                    {
                        isPlayerSpawn = true;
                        map[y, x] = 'P';
                        Instantiate(player, new Vector3((-mapSize.x / 2) + (TilePrefab.localScale.x * x), 0f, (-mapSize.z / 2) + (TilePrefab.localScale.z * y)), Quaternion.identity);
                    }
                    else if (UnityEngine.Random.Range(0, 100) < 50 && !isEnemySpawn && isPlayerSpawn)
                    {
                        isEnemySpawn = true;
                        map[y, x] = 'E';
                        Instantiate(enemy, new Vector3((-mapSize.x / 2) + (TilePrefab.localScale.x * x), 0f, (-mapSize.z / 2) + (TilePrefab.localScale.z * y)), Quaternion.identity);
                    }
                }
            }
        }
    }


    public void initMap() {
        for (int y = 0; y < 30; y++) {
            for (int x = 0; x < 30; x++) {
                if (y == 0 || y == 29 || x == 0 || x == 29) {
                    map[y, x] = '#';
                } else {
                    map[y, x] = ' ';
                }
            }
        }
    }

    public void generateMap() {
        // The first room spans the whole grid with splitHorizon false, so the first cut is
        // vertical.
        rooms.Add(new Room(0,0,29,29,false));
        while (rooms.Count!=0) {
            Room r = rooms[0];
            // split adds children at the end of the list, so index 0 is still r when it is removed
            // next.
            split(r.x, r.y, r.width, r.height, r.splitHorizon);
            rooms.Remove(r);
        }

        printMap();

    }

    void Awake() {

        map = new char[30, 30];
        initMap();
        // Key values other than 0 and 1 leave only the bordered empty grid and instantiate
        // nothing.
        if (PlayerPrefs.GetInt("Key") == 0)
        {
            generateMap();
        }
        else if (PlayerPrefs.GetInt("Key") == 1)
        {

            string filePath = Application.dataPath + "/map.txt";
            using StreamReader str = new StreamReader(filePath);
            for (int a = 0; a < 20; a++)
            {
                for (int b = 0; b < 20; b++)
                {
                    // Read returns one char at a time; ReadLine then skips the rest of the line,
                    // including its line break, before the next row.
                    map[a, b] = (char)str.Read();
                }
                str.ReadLine();
            }

            printCustom();
        }
        // Repoints player from the prefab to the scene object tagged Player, or null if none
        // exists.
        player = GameObject.FindGameObjectWithTag("Player");
    }

    
    void Update() {
        
    }

    public class Room
    {
        /// <summary>
        /// width and height hold far-edge coordinates, as split uses them.
        /// </summary>
        public int x, y, width, height;
        public bool splitHorizon;
        public Room(int x,int y,int width,int height,bool splitHorizon)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.splitHorizon = splitHorizon;
        }
    }
}
