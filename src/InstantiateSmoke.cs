/*
 * Spawns one smokePrefabs instance at this object, parented to it, per shoot call.
 */
using UnityEngine;

public class InstantiateSmoke : MonoBehaviour
{
    public GameObject smokePrefabs;


    public void shoot()
    {
        Instantiate(smokePrefabs, this.transform.position, Quaternion.identity,this.transform);
    }
}
