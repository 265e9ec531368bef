/*
 * Tracks health for the player or an enemy. takeDamage spawns an explosion, pushes the rigidbody,
 * and lowers either the MovingPlayer shield (for a player with shield above 0) or health. While
 * isOutside is set, Update drains 5 health per second. At 0 health, the isDead animator flag is
 * set, and for Player or Enemy tags the cursor is freed and the "Menu" scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Target : MonoBehaviour
{

    float health = 100f;
    public Rigidbody target;
    public Animator animator;
    public GameObject explosion;
    public bool isOutside;

    public void takeDamage(float damage)
    {
        Instantiate(explosion, this.transform.position, Quaternion.identity,this.transform);
        // Force along world z is 5 times the frame time.
        target.AddForce(0, 0, 5 * Time.deltaTime);
        // The shield takes the whole hit even if it is smaller: shield 10 and damage 25 leave
        // shield -15 and health unchanged.
        if (transform.tag.Equals("Player")&&transform.GetComponent<MovingPlayer>().shieldHealth>0)
        {
            transform.GetComponent<MovingPlayer>().setShield((int)(transform.GetComponent<MovingPlayer>().shieldHealth - damage));
            Debug.Log(transform.GetComponent<MovingPlayer>().shieldHealth + "<<");
        } else
        {
            // Unshielded hits remove the damage passed.
            health -= damage;
        }

        Debug.Log(health);
        if (health <= 0f)
        {
            
            animator.SetBool("isDead", true);
            if (transform.tag.Equals("Player"))
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
                SceneManager.LoadScene("Menu");
            }
            if (transform.tag.Equals("Enemy")) {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
                SceneManager.LoadScene("Menu");
            }
        }


    }

    // Use this for initialization
    void Start()
    {
        this.isOutside = false;
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isOutside)
        {
            Debug.Log(health);
            // Scaled by frame time, 20 seconds outside drains 100 health.
            health -= 5f * Time.deltaTime;
            if (health <= 0f)
            {
                animator.SetBool("isDead", true);
                if (transform.tag.Equals("Player"))
                {
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;
                    SceneManager.LoadScene("Menu");
                }
                
                if (transform.tag.Equals("Enemy"))
                {
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;
                    SceneManager.LoadScene("Menu");
                }
            }
        }
    }
}
