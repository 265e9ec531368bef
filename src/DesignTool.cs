/*
 * Provides an in-scene editor for a 20 by 20 grid. Mode buttons choose what a left click on a tile
 * does: add a wall, place a potion, or remove a wall or potion. Each edit changes both the scene
 * and the char grid. Start writes an empty bordered layout to map.txt. clickExit checks the grid
 * by flood fill and only then overwrites map.txt and loads the Menu scene.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// Grid editor. map records walls '#', potions '|' and floor ' ' as they are edited. clickExit copies
/// it into realMap, and that is what gets written to map.txt.
/// </summary>
public class DesignTool : MonoBehaviour
{
    Ray ray;
    RaycastHit rch;
    public Camera camera;
    /// <summary>
    /// Indexed [row, column], with both derived from a tile's local x and z in Update.
    /// </summary>
    private char[,] map = new char[20, 20];
    private char[,] realMap = new char[20, 20];
    public GameObject potion;
    public GameObject wall;
    /// <summary>
    /// Marker shown over a Tile; falseCursor is the marker shown over a Wall.
    /// </summary>
    public GameObject correctCursor;//Cursor ที่กดสร้างได้
    public GameObject falseCursor;
    public Vector2 hotspot = Vector2.zero;
    public Texture2D cursorTexture;
    public CursorMode cursorMode = CursorMode.Auto;
    /// <summary>
    /// Each click method leaves exactly one of clickPotion, removeWall and addWall true; before any
    /// is clicked all are false and left clicks edit nothing.
    /// </summary>
    bool clickPotion = false;
    bool removeWall = false;
    bool addWall = false;
    bool exit = false;
    /// <summary>
    /// Wall and potion modes restore the default cursor by passing null; only remove mode shows
    /// cursorTexture.
    /// </summary>
    public void clickAddWall()
    {
        addWall = true;
        removeWall = false;
        clickPotion = false;
        exit = false;
        Cursor.SetCursor(null, hotspot, cursorMode);
    }
    public void clickRemoveWall()
    {
        addWall = false;
        removeWall = true;
        clickPotion = false;
        exit = false;
        Cursor.SetCursor(cursorTexture, hotspot, cursorMode);
    }
    public void clickAddPotion()
    {
        addWall = false;
        removeWall = false;
        clickPotion = true;
        exit = false;
        Cursor.SetCursor(null, hotspot, cursorMode);
    }
    /// <summary>
    /// Flood-fills from the first open cell, then any cell still ' ' rejects the layout. On rejection
    /// map is restored from realMap, the layout as edited, and the editor stays open.
    /// </summary>
    public void clickExit()
    {
        // The snapshot is taken first because floodFill turns every reachable cell of map into
        // '#'.
        realMap = (char[,])map.Clone();
        // The scan reads map[y, x] and passes (y, x), so it finds the first open cell column by
        // column; if no cell is ' ', the loops end and control falls into check, which then
        // passes.
        for (int x = 0; x < 20; x++)
        {
            for (int y = 0; y < 20; y++)
            {
                if (map[y, x] == ' ')
                {
                    floodFill(y, x);
                    // The goto leaves both loops after one fill, so only one connected region is
                    // filled and any region walled off from it keeps its ' ' cells.
                    goto check;
                }
            }
        }
        check:
        for (int x = 0; x < 20; x++)
        {
            for (int y = 0; y < 20; y++)
            {
                // A leftover ' ' means an open cell is not connected to the first one through
                // non-wall cells.
                if (map[y, x] == ' ')
                {
                    Debug.Log("Invalid Map");
                    for (int i = 0; i < 20; i++)
                    {
                        for (int j = 0; j < 20; j++)
                        {
                            map[i, j] = realMap[i, j];
                        }
                    }
                    return;
                }
            }
        }
        // Reached only when every open cell was connected; the file is truncated, then rebuilt
        // from realMap as 20 rows of 20 characters, each row ended by a newline.
        string path = Application.dataPath + "/map.txt";
        Debug.Log(path);
        File.WriteAllText(path, string.Empty);
        for (int x = 0; x < 20; x++)
        {
            for (int y = 0; y < 20; y++)
            {
                File.AppendAllText(path, realMap[x, y] + string.Empty);
            }
            File.AppendAllText(path, "\n");
        }
        // Puts the default cursor back so the remove-mode texture is not left set when Menu loads.
        Cursor.SetCursor(null, hotspot, cursorMode);
        SceneManager.LoadScene("Menu");
    }
    /// <summary>
    /// Recursive four-way fill that stops at the outer ring (index 0 or 19) and at '#'. It marks
    /// every other visited cell '#', potions included, so each cell is entered at most once and
    /// nesting stays within 18 × 18 = 324 calls.
    /// </summary>
    private void floodFill(int x, int y)
    {
        if (x <= 0 || y <= 0 || x >= 19 || y >= 19 || map[x, y] == '#') return;
        else
        {
            map[x, y] = '#';
            floodFill(x + 1, y);
            floodFill(x - 1, y);
            floodFill(x, y - 1);
            floodFill(x, y + 1);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Runs at every scene start, so map.txt holds only an empty bordered grid until a valid
        // clickExit replaces it.
        string path = Application.dataPath + "/map.txt";
        Debug.Log(path);
        File.WriteAllText(path, string.Empty);
        for (int x = 0; x < 20; x++)
        {
            for (int y = 0; y < 20; y++)
            {
                // Row or column 0 or 19 is border wall; for example cell [0, 7] is '#' and [1, 1]
                // is ' '.
                if (x == 0 || x == 19 || y == 0 || y == 19) //เซตผนังขอบ
                {
                    map[x, y] = '#';
                    realMap[x, y] = '#';
                    File.AppendAllText(path, map[x, y] + string.Empty);
                }
                else
                {
                    map[x, y] = ' ';
                    realMap[x, y] = ' ';
                    File.AppendAllText(path, map[x, y] + string.Empty);
                }
            }
            File.AppendAllText(path, "\n");
        }

    }
    // Update is called once per frame
    void Update()
    {
        // Skips raycasting while the pointer is over UI, so clicking a mode button does not also
        // edit the tile behind it.
        if (EventSystem.current.IsPointerOverGameObject() == false)
        {
            ray = camera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out rch))
            {
                if (rch.transform.tag.Equals("Tile"))
                {
                    // The marker hovers 4 units above the hit tile and the other marker is parked
                    // at the origin; a hit on a Potion moves neither.
                    correctCursor.transform.position = new Vector3(rch.transform.position.x, rch.transform.position.y + 4, rch.transform.position.z);
                    falseCursor.transform.position = new Vector3(0, 0, 0);
                }
                if (rch.transform.tag.Equals("Wall"))
                {
                    falseCursor.transform.position = new Vector3(rch.transform.position.x, rch.transform.position.y + 4, rch.transform.position.z);
                    correctCursor.transform.position = new Vector3(0, 0, 0);
                }
                Debug.Log(rch.transform.tag);
                // Add-wall is tested first, then potion; a Tile click in remove mode reaches the
                // last branch, whose tag test fails. A tile already holding a wall is hit as Wall,
                // so it takes no second wall here.
                if (Input.GetMouseButtonDown(0) && rch.transform.tag.Equals("Tile") && addWall)
                {
                    // Cell index is -x - 1 for the row and -z - 1 for the column of the tile's
                    // local position, truncated by the int cast; for example local x -5 and z -12
                    // give map[4, 11].
                    map[(int)(rch.transform.localPosition.x * -1.0f - 1.0f), (int)(rch.transform.localPosition.z * -1.0f - 1.0f)] = '#';
                    Debug.Log(((int)rch.transform.localPosition.x * -1 - 1) + " " + (int)(rch.transform.localPosition.z * -1.0f - 1.0f));
                    Vector3 spawnWallPos = new Vector3(rch.transform.position.x, rch.transform.position.y + 0.5f, rch.transform.position.z);
                    // Parenting the wall to the tile is what lets removal find the cell through
                    // the wall's parent.
                    Instantiate(wall, spawnWallPos, Quaternion.identity, rch.transform);
                }
                else if (Input.GetMouseButtonDown(0) && rch.transform.tag.Equals("Tile") && clickPotion)
                {
                    map[(int)(rch.transform.localPosition.x * -1.0f - 1.0f), (int)(rch.transform.localPosition.z * -1.0f - 1.0f)] = '|';
                    Debug.Log(((int)rch.transform.localPosition.x * -1 - 1) + " " + (int)(rch.transform.localPosition.z * -1.0f - 1.0f));
                    Vector3 spawnPotionPos = new Vector3(rch.transform.position.x, rch.transform.position.y + 0.625f, rch.transform.position.z);
                    Instantiate(potion, spawnPotionPos, Quaternion.identity, rch.transform);
                }
                else if (Input.GetMouseButtonDown(0))//สำหรับtag potion
                {
                    if (rch.transform.tag.Equals("Wall") || rch.transform.tag.Equals("Potion"))
                    {
                        if (removeWall)
                        {
                            if (rch.transform.tag.Equals("Potion"))
                            {
                                // The hit Potion collider is expected two levels below the tile,
                                // so the cell comes from the grandparent's local position; only
                                // the hit object is destroyed.
                                map[(int)(rch.transform.parent.parent.localPosition.x * -1.0f - 1.0f), (int)(rch.transform.parent.parent.localPosition.z * -1.0f - 1.0f)] = ' ';
                                Destroy(rch.transform.gameObject);
                            }
                            else
                            {
                                // The wall's parent is the tile it was spawned on, and the cell
                                // goes back to ' '.
                                map[(int)(rch.transform.parent.localPosition.x * -1.0f - 1.0f), (int)(rch.transform.parent.localPosition.z * -1.0f - 1.0f)] = ' ';
                                Debug.Log(((int)rch.transform.parent.localPosition.x * -1 - 1) + " " + (int)(rch.transform.parent.localPosition.z * -1.0f - 1.0f));
                                Destroy(rch.transform.gameObject);
                            }
                        }
                    }
                }
            }
        }
    }
}
