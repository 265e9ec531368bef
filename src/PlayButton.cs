/*
 * Switches rendering from cam1 to cam2 when clicked; Start makes sure only cam1 renders at first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayButton : MonoBehaviour {
    public Camera cam1;
    public Camera cam2;

    public void onClick()
    {
        cam1.enabled = false;
        cam2.enabled = true;
        
    }
    void Start () {
        cam1.enabled = true;
        cam2.enabled = false;
    }
	
	// Update is called once per frame
	void Update () {
        
    }
}
