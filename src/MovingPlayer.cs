/*
 * Controls the player: WASD movement relative to facing, mouse-look with the main camera parented
 * in Start, a shield charged by potions, and feeding the player's grid cell to the enemy's
 * PathFinding. Tile collisions turn the tile's local position into grid indices. LateUpdate writes
 * 'P' at that cell in the enemy's logicMap, clearing the old cell when it changes. While no move
 * key is held, it also sets the enemy's target there, and Space runs the enemy's search and marks
 * its path.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovingPlayer : MonoBehaviour
{
    public Animator animator;
    float hor, ver;
    public GameObject shield;
    public int shieldHealth;
    Vector2 maxVerRotation = new Vector2(-15f, 15f);
    private float mouseSensitivity;
    private float speedMovement;
    private Vector3 currentPosition;
    GameObject enemy;
    int befPlayerX, befPlayerY, playerX, playerY;
    // Use this for initialization
    void Start()
    {

        // LateUpdate needs an Enemy-tagged object with PathFinding to exist here.
        enemy = GameObject.FindGameObjectWithTag("Enemy");
        speedMovement = 2f;
        mouseSensitivity = 5;
        animator = GetComponent<Animator>();
        // Places the player at (0, 2, 0) regardless of where it was instantiated.
        transform.position = new Vector3(0, 2, 0);
        Camera.main.transform.parent = transform;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        enemy = GameObject.FindGameObjectWithTag("Enemy");
    }

    public void getShield()
    {
        shieldHealth = 100;
    }

    public void setShield(int shield)
    {
        this.shieldHealth = shield;
    }

    public void OnCollisionEnter(Collision c)
    {
        if (c.transform.tag.Equals("Tile"))
        {
            // With tiles at local -15 + index, as GenerateMap places them for mapSize 30 and scale
            // 1, adding 15 recovers the index, e.g. -12 → 3.
            playerX = (int)c.transform.localPosition.x + 15;
            playerY = (int)c.transform.localPosition.z + 15;

        } if (c.transform.tag.Equals("Potion"))
        {
            getShield();
            Destroy(c.gameObject);

        }



    }

    void LateUpdate()
    {
        // Shield visibility follows shieldHealth every frame, so damage that takes it to 0 or
        // below hides it.
        if (shieldHealth > 0)
        {
            shield.SetActive(true);
        }
        else
        {
            shield.SetActive(false);
        }
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D))
        {
            float dirX = Input.GetAxis("Horizontal");
            float dirY = Input.GetAxis("Vertical");
            // Only forward input gives Speed 1; backing up or strafing alone (dirY 0) gives -1.
            if (dirY > 0f) animator.SetFloat("Speed", 1f);
            else animator.SetFloat("Speed", -1f);
            // At full axis input, the player moves speedMovement (2) units per second.
            transform.position += transform.forward * dirY * Time.deltaTime * speedMovement;
            transform.position += transform.right * dirX * Time.deltaTime * speedMovement;
            animator.SetBool("isMove", true);
        }
        else
        {

            if (Input.GetKey(KeyCode.Space))
            {
                enemy.GetComponent<PathFinding>().runDijkstra();
                enemy.GetComponent<PathFinding>().printMap();
            }
            animator.SetBool("isMove", Input.GetKey(KeyCode.None));
            enemy.GetComponent<PathFinding>().setTargetPosition(playerY, playerX);

        }


        if (befPlayerX != playerX || befPlayerY != playerY)
        {
            // Hands the old cell back to the search as open and discards the pending tileList
            // before the new 'P' is written.
            enemy.GetComponent<PathFinding>().logicMap[befPlayerY, befPlayerX].symbol = ' ';
            enemy.GetComponent<PathFinding>().tileList = new List<PathFinding.Tile>();
            befPlayerY = playerY;
            befPlayerX = playerX;
        }
        enemy.GetComponent<PathFinding>().logicMap[playerY, playerX].symbol = 'P';



        hor += Input.GetAxis("Mouse X") * mouseSensitivity;
        ver -= Input.GetAxis("Mouse Y") * mouseSensitivity;
        // Vertical look is clamped to -15..15 degrees; horizontal turning is unbounded.
        ver = Mathf.Clamp(ver, maxVerRotation.x, maxVerRotation.y);
        Vector3 dir = new Vector3(ver, hor);
        transform.rotation = Quaternion.Euler(0, hor, 0f);
        Camera.main.transform.eulerAngles = dir;
        // Puts the camera 1.25 units behind along its view, then fixes it 2 units above the
        // player.
        Camera.main.transform.position = transform.position - Camera.main.transform.forward * 1.25f;
        currentPosition = Camera.main.transform.position;
        currentPosition.y = transform.position.y + 2f;
        Camera.main.transform.position = currentPosition;
        transform.rotation = Quaternion.Euler(new Vector3(0, hor, 0));
    }

}
