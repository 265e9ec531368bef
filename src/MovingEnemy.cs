using UnityEngine;

/// <summary>
/// Converts the touched tile's local position to grid indices by adding 15, the half-width of a
/// 30-cell grid.
/// </summary>
public class MovingEnemy : MonoBehaviour
{

    public float enemyX, enemyY;
    public float posX, posY;
    // Use this for initialization
    void Start()
    {
       

    }

    
    void OnCollisionEnter(Collision c)
    {
        if (c.transform.tag.Equals("Tile"))
        {
            enemyX = (int)c.transform.localPosition.x + 15;
            enemyY = (int)c.transform.localPosition.z + 15;
        }

    }
    // Update is called once per frame
    void Update()
    {

    }

}
