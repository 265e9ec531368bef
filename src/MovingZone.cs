/*
 * Runs a shrinking safe zone: its x and z scale drop by 0.1 per second while x scale is
 * non-negative. Leaving the trigger marks a Player or Enemy Target as outside, so Target.Update
 * drains its health, and entering clears the flag. For the player, the filter image also turns on
 * or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovingZone : MonoBehaviour {
    Vector3 minimize;

    public Image filter;

    void Start () {
        this.filter.enabled = false;
        minimize = new Vector3(0.1f, 0, 0.1f);
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.tag.Equals("Player")) {
            Target target =other.GetComponent<Target>();
            target.isOutside = true;
            this.filter.enabled = true; 
        }
        if (other.transform.tag.Equals("Enemy"))
        {
            Target target = other.GetComponent<Target>();
            target.isOutside = true;

        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag.Equals("Player"))
        {
            Target target = other.GetComponent<Target>();
            target.isOutside = false;
            this.filter.enabled = false; 
        }
        if (other.transform.tag.Equals("Enemy"))
        {
            Target target = other.GetComponent<Target>();
            target.isOutside = false;

        }
    }

    void Update () {
        // Checked before subtracting, so the last step can leave x scale slightly negative, after
        // which shrinking stops.
        if (transform.localScale.x >= 0) {
            transform.localScale -= minimize * Time.deltaTime;
        }
	}
}
