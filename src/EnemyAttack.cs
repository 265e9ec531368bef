/*
 * Fires automatically along this object's forward axis: each frame a ray up to range is cast, and
 * if it hits while a shot is ready, shoot makes smoke and damages the hit object's Target, then a
 * coroutine re-arms the shot one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAttack : MonoBehaviour
{
    RaycastHit hit;
    Vector3 aim = new Vector3();
    bool canShoot = true;
    public float damage = 5f;
    public float range = 100f;
    // Use this for initialization
    void Update()
    {
        aim = transform.position + transform.forward;
        if (Physics.Raycast(transform.position, transform.forward, out hit, range) && canShoot)
        {
            // Hits on walls, tiles, potions or the zone do nothing in shoot, but they still clear
            // canShoot and start the cooldown.
            shoot();
            canShoot = false;
            StartCoroutine(waitToShoot());

        }
    }

    void shoot()
    {

        
        if (!hit.transform.tag.Equals("Wall") && !hit.transform.tag.Equals("Tile") && !hit.transform.tag.Equals("Potion") && !hit.transform.tag.Equals("Zone"))
        {
            Target target = hit.transform.GetComponent<Target>();
            GetComponent<InstantiateSmoke>().shoot();
            target.takeDamage(damage);
        }
            
    }

    IEnumerator waitToShoot()
    {
        yield return new WaitForSeconds(1f);
        canShoot = true;
    }
}
