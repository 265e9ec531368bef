/*
 * Finds a grid path for the enemy. Start copies GenerateMap's static char map into Tile objects,
 * tile collisions set the start cell, and setTargetPosition sets the goal. runDijkstra resets
 * search state and expands tiles from tileList in first-in order across eight neighbours, each
 * step costing 1. It stops once the goal is reached, and backtrack then marks parent links from
 * the goal with '@'. printMap places a WallPrefab above each '@' cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathFinding : MonoBehaviour {

    public bool found = false;
    public int startY, startX,endY,endX;
    public Tile[,] logicMap = new Tile[30, 30];
    public List<Tile> tileList = new List<Tile>();
    public List<Tile> tileGoal = new List<Tile>();
    public GameObject WallPrefab;
    GameObject enemy;

    void Start () {
        // A 30x30 map has Length 900, so size is 30. Tile takes (x, y), hence (j, i).
        float size = GenerateMap.map.Length;
        size = Mathf.Sqrt(size);
        for (int i = 0; i < size; i++) {
            for (int j = 0; j < size; j++) {
                logicMap[i, j] = new Tile(j, i, GenerateMap.map[i,j]);
            }
        }
    }


    void OnCollisionEnter(Collision c)
    {
        if (c.transform.tag.Equals("Tile"))
        {
            // Same +15 conversion from tile local position to grid index as in MovingPlayer.
            startY = (int)c.transform.localPosition.z + 15;
            startX = (int)c.transform.localPosition.x + 15;
        }

    }

    public void setTargetPosition(int endY,int endX)
    {
        this.endY = endY;
        this.endX = endX;
    }
    
    public void setCurrPosition(int startY,int startX)
    {
        this.startY = startY;
        this.startX = startX;
    }

    public void initialPathFinding()
    {
        // Clears what the previous search left, so each search starts afresh.
        found = false;
        tileList.Clear();
        tileGoal.Clear();
        // 9999 marks a tile as not reached yet.
        foreach (Tile t in logicMap) { t.visit = false; t.distance = 9999; t.parent = null; }
        logicMap[startY, startX].symbol = 'S';
        logicMap[startY, startX].distance=0f;
        logicMap[endY, endX].symbol = 'E';
        tileList.Add(logicMap[startY, startX]);
    }

    public void mark(Tile curr,int offsetX,int offsetY)
    {
        
        int x = curr.x + offsetX;
        int y = curr.y + offsetY;


        // Indices above 28 are rejected, so row and column 29 are never entered.
        if (x > 28 || y>28||x<0||y<0) return;
        if (logicMap[y,x].symbol!='#') {
            // Diagonals cost the same as straight steps: from a tile at distance 3, any neighbour
            // drops to 4 if it was higher.
            float dist = logicMap[y, x].cost + curr.distance;
 
            if (dist < logicMap[y, x].distance)
            {
                logicMap[y, x].parent = curr;
                logicMap[y, x].distance = dist;
                tileList.Add(logicMap[y, x]);
            }

            // found is set even when the goal's distance did not improve; the loop ends after the
            // current tile's remaining neighbours are marked.
            if (y == endY && x == endX)
            {
                found = true;
            }
        }
        
    }

    
    public void markAllNeighbour(Tile curr)
    {

        mark(curr, 0, 1);
        mark(curr, 0, -1);
        mark(curr, 1, 0);
        mark(curr, -1, 0);
        mark(curr, 1, 1);
        mark(curr, -1, -1);
        mark(curr, -1, 1);
        mark(curr, 1, -1);
        
        
    }

    public void backtrack(Tile curr)
    {
        // The start tile is not added, and if the goal was never reached its parent is null, so
        // nothing is marked. tileGoal is ordered from goal to start.
        if (curr.parent == null||(curr.x==startX&&curr.y==startY)) return;
        tileGoal.Add(curr);
        curr.symbol = '@';
        backtrack(curr.parent);
    }

    public void runDijkstra()
    {
        initialPathFinding();
        while(tileList.Count!=0&&!found)
        {
            Tile t = tileList[0];
            if (t.visit)
            {
                tileList.Remove(t);
                continue;
            }
            t.visit = true;

            markAllNeighbour(t);
            tileList.Remove(t);

        }
        Tile target = logicMap[endY,endX];
        backtrack(target);

    }

    public void printMap()
    {
        for (int y = 0; y < 30; y++)
        {
            for (int x = 0; x < 30; x++)
            {
                if (logicMap[y, x].symbol == '@')
                {
                    // World x = -15 + column and z = -15 + row, raised to height 10.
                    Instantiate(WallPrefab, new Vector3(-15+x,10,-15+y), Quaternion.identity);
                }
            }
        }
    }

	
	// Update is called once per frame
	void Update () {
        

    }


    public class Tile {
        public int x, y, cost;
        public Tile parent;
        public bool visit;
        public float distance;
        public char symbol;

        /// <summary>
        /// Leaves cost, distance and symbol at their defaults.
        /// </summary>
        public Tile() { }

        public Tile(int x, int y, char symbol) {
            this.x = x;
            this.y = y;
            this.cost = 1;
            this.parent = null;
            this.visit = false;
            this.distance = 9999;
            this.symbol = symbol;

        }

    }
}
