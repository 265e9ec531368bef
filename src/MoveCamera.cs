/*
 * Zooms the camera by changing its field of view with the scroll wheel, clamped to max. While the
 * right mouse button is held, it pitches this object about its local x axis.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour {
    private bool isMouseDown;
    public Vector2 max = new Vector2(40, 60);
    private float rotateY;
    private float sens;
    public Camera camera;
    private float zoom;
    // Use this for initialization
    void Start () {
        sens = 1;
        rotateY = transform.rotation.y;
        zoom = camera.fieldOfView;
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(1))
        {
            isMouseDown = true;
        }
        else if (Input.GetMouseButtonUp(1))
        {
            isMouseDown = false;
        }
        // Any scroll in a frame moves the field of view by exactly one degree, whatever the scroll
        // amount.
        if(Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            zoom -= 1;
        }
        else if(Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            zoom += 1;
        }

        // max.x is the lower bound and max.y the upper bound, 40 to 60 by default.
        zoom = Mathf.Clamp(zoom, max.x,max.y);
        camera.fieldOfView = zoom;
        if (isMouseDown)
        {
            // No deltaTime is applied, so pitch per frame follows the raw mouse delta, with its
            // sign inverted.
            rotateY = Input.GetAxis("Mouse Y") * -1;
            transform.Rotate(rotateY* sens, 0 , 0);
        }
    }
}
