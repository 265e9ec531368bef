/*
 * Once move is set, each frame moves helicopter toward maze's position at 20 units per second, but
 * only while its z is above -220.
 */
using UnityEngine;

public class HelicopterMove : MonoBehaviour {
    public GameObject helicopter;
    public GameObject maze;
    private bool move=false;

    public void onClick()
    {
        move = true;
    }
    // Use this for initialization
    void Start ()
    {
      


    }
	
	// Update is called once per frame
	void Update ()
    {
        if (move)
        {

            if (helicopter.transform.position.z >-220f)
            {
                helicopter.transform.position=Vector3.MoveTowards(helicopter.transform.position, maze.transform.position, 20f * Time.deltaTime);
            }
            
        }
    }
}
