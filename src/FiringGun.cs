/*
 * Handles player shooting: each frame a forward ray up to range is cast, and a left-click while
 * ready and aimed at an Enemy-tagged object calls shoot. shoot triggers the smoke on the player's
 * InstantiateSmoke child and damages the enemy's Target, and a coroutine re-enables shooting after
 * one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FiringGun : MonoBehaviour {
    RaycastHit hit;
    Vector3 aim = new Vector3();
    GameObject player;
    public float damage = 25f;
    public float range = 1000f;
    bool canShoot = true;

    // Use this for initialization
    void Update () {
        // Searched by tag each frame until found, because shoot needs the player for its smoke
        // effect.
        if (player == null) {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        aim = transform.position + transform.forward;
        if (Physics.Raycast(transform.position, transform.forward, out hit, range) && Input.GetMouseButtonDown(0) && canShoot && hit.transform.tag.Equals("Enemy")) {
            shoot();
            canShoot = false;
            StartCoroutine(waitToShoot());

        }
    }

    void shoot() {

        Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * 100, Color.green);
        Debug.Log(hit.transform.tag);
        if (hit.transform.tag.Equals("Enemy")) {
            player.GetComponentInChildren<InstantiateSmoke>().shoot();
            Target target = hit.transform.GetComponent<Target>();
            target.takeDamage(damage);
        } 
     }

    /// <summary>
    /// Only the one-second wait limits fire rate; holding the button does nothing, because
    /// GetMouseButtonDown is true only on the press frame.
    /// </summary>
    IEnumerator waitToShoot() {
        yield return new WaitForSeconds(1f);
        canShoot = true;
    }
}
