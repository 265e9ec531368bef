/*
 * Builds a 20 by 20 bordered grid in memory and spawns a wall prefab for each '#' cell and a tile
 * prefab for every other cell, all parented to this object. initialMap must run before printmap,
 * which only reads the grid.
 */
using UnityEngine;
public class GenerateCustomMap : MonoBehaviour {
    public Transform TilePrefab;
    public Transform WallPrefab;
    public Vector3 mapSize;
    /// <summary>
    /// Only indices 0 to 19 of this 25 by 25 array are used.
    /// </summary>
    char[,] map = new char[25, 25];
    void initialMap()
    {
        for (int i = 0; i < 20; i++)
        {
            for (int j = 0; j < 20; j++)
            {
                {
                    if (i == 0 || i == 19 || j == 0 || j == 19) //เซตผนังขอบ
                    {
                        map[i, j] = '#';
                    }
                    else
                    {
                        map[i, j] = ' ';
                    }
                }
            }
        }
    }
    void printmap()
    {
        for (int i = 0; i < 20; i++)
        {
            for (int j = 0; j < 20; j++)
            {

                if(map[i,j] == '#')
                {
                    // Column j maps to world x and row i to world z, starting at -mapSize/2 from
                    // this object. For example, with mapSize.x 20, tile scale 1 and j 3, x = -10 +
                    // 3 = -7 plus this object's x. Walls sit at y 0.5 and tiles at y 0.
                    Instantiate(WallPrefab, new Vector3(-mapSize.x / 2 + TilePrefab.localScale.x * j + transform.position.x, 0.5f, -mapSize.z / 2 + TilePrefab.localScale.z * i + transform.position.z), Quaternion.identity, transform);
                }
                else
                {
                    Instantiate(TilePrefab, new Vector3(-mapSize.x / 2 + TilePrefab.localScale.x * j + transform.position.x, 0.0f, -mapSize.z / 2 + TilePrefab.localScale.z * i + transform.position.z), Quaternion.identity, transform);
                }
            }
        }
    }
    // Use this for initialization
    void Start () {
        initialMap();
        printmap();
    }
	// Update is called once per frame
	void Update () { }
}
