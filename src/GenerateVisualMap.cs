/*
 * Carves a maze into a 31x31 block of a 35x35 Tile grid and instantiates walls and floor tiles
 * offset by this object's position. Every cell starts as '#'. From a random open cell, frontier
 * collects cells two steps away, each remembering the tile it came from. The loop picks a random
 * frontier entry; if it is still closed, it opens it, opens the cell halfway to its parent and
 * adds its own closed neighbours. Start runs the whole generation once.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenerateVisualMap : MonoBehaviour {

    public Transform TilePrefab;
    public Transform WallPrefab;
    public Vector3 mapSize;
    public Tile[,] map = new Tile[35, 35];
    private List<Tile> frontier=new List<Tile>();

    public void initMap() {

        for (int y = 0; y < 31; y++) {
            for (int x=0;x<31;x++) {
                // The current entry, null on first fill, is passed as parent; only frontier tiles
                // use parent.
                map[y,x] = new Tile(y,x,map[y,x]);
            }
        }
        
    }
    public void printMap() {
        for (int y = 0; y < 31; y++) {
            for (int x = 0; x < 31; x++) {
                if (map[y, x].symbol == '#') {
                    Instantiate(WallPrefab, new Vector3((-mapSize.x / 2) + (TilePrefab.localScale.x * x)+transform.position.x, 0.5f, (-mapSize.z / 2) + (TilePrefab.localScale.z * y) + transform.position.z), Quaternion.identity,this.transform);

                } else {

                    Instantiate(TilePrefab, new Vector3((-mapSize.x / 2) + (TilePrefab.localScale.x * x) + transform.position.x, 0f, (-mapSize.z / 2) + (TilePrefab.localScale.z * y) + transform.position.z), Quaternion.identity, this.transform);
                }

            }
        }
    }

    public void firstFrontier() {
        // Integer Range excludes its max, giving 1..28.
        int firstX = UnityEngine.Random.Range(1, 29);
        int firstY = UnityEngine.Random.Range(1, 29);
        map[firstY, firstX].symbol = ' ';
        markAllNeighbour(map[firstY, firstX]);
    }

    public void markAllNeighbour(Tile tile) {
        // Targets stay in 1..29, so rows and columns 0 and 30 stay walls. Frontier entries are new
        // Tile objects; only the grid entries carry symbols.
        if (tile.y + 2 < 30 && map[tile.y + 2, tile.x].symbol != ' ') {
            frontier.Add(new Tile(tile.y + 2, tile.x, tile));
        } if (tile.y - 2 > 0 && map[tile.y - 2, tile.x].symbol != ' ') {
            frontier.Add(new Tile(tile.y - 2, tile.x, tile));
        } if (tile.x + 2 < 30 && map[tile.y, tile.x+2].symbol != ' ') {
            frontier.Add(new Tile(tile.y, tile.x+2, tile));
        } if (tile.x - 2 > 0 && map[tile.y, tile.x-2].symbol != ' ') {
            frontier.Add(new Tile(tile.y, tile.x-2, tile));
        }
    }
    public void openPath(Tile tile) {
        // Opens the midpoint between the tile and its parent, e.g. (5,7) from (5,5) opens (5,6).
        map[(tile.y + tile.parent.y) / 2, (tile.x + tile.parent.x) / 2].symbol = ' ';
    }

    public void generateMap() {
        initMap();
        firstFrontier();
        frontier.RemoveAt(0);

        while (frontier.Count != 0) {
            Tile t = frontier[UnityEngine.Random.Range(0, frontier.Count)];
            frontier.Remove(t);
            // The same cell can be queued from several parents; once one opens it, later copies
            // are skipped.
            if (map[t.y, t.x].symbol == ' ') {
                continue;
            } else {
                map[t.y, t.x].symbol = ' ';
                openPath(t);
                markAllNeighbour(t);
            }
        }

        printMap();
        
    }

    void Start () {
        generateMap();
	}
	
	
	void Update () {
		
	}

    

    public class Tile {
        public int x, y;
        public char symbol;
        public Tile parent;
        public Tile(int y,int x,Tile parent) {
            this.x = x;
            this.y = y;
            this.parent = parent;
            symbol = '#';
        }
    }
    
}
