/*
 * Moves the object on the ground plane with the movement axes, kept inside a fixed x/z box, and
 * turns it about the vertical axis while the right mouse button is held.
 */
using UnityEngine;

public class MoveBody : MonoBehaviour {
    private bool isMouseDown;
    private Vector2 rangeX=new Vector2(-15,10);
    private Vector2 rangeZ= new Vector2(508 , 543);
    private float rotateX;
    private float sens;
    private Vector3 move;
    // Use this for initialization
    void Start () {
        sens = 10;
        rotateX = transform.rotation.x;
        // move is the position that counts: it is clamped and written back every frame, so
        // position changes made elsewhere are overwritten.
        move = transform.position;
    }
	
	// Update is called once per frame
	void Update () {
        float moveHor = Input.GetAxis("Horizontal");
        float moveVert = Input.GetAxis("Vertical");
        // At full axis the speed is sens units per second; for example a 0.02 s frame moves 10 ×
        // 0.02 = 0.2 units.
        move += transform.forward * moveVert * Time.deltaTime * sens;
        move += transform.right * moveHor * Time.deltaTime * sens;
        // Keeps x within -15 to 10 and z within 508 to 543.
        move.x = Mathf.Clamp(move.x, rangeX.x, rangeX.y);
        move.z = Mathf.Clamp(move.z, rangeZ.x, rangeZ.y);
        transform.position =move;
        if (Input.GetMouseButtonDown(1))
        {
            isMouseDown = true;
        }
        else if(Input.GetMouseButtonUp(1))
        {
            isMouseDown =false ;
        }
        if(isMouseDown)
        {
            // rotateX is recomputed each frame, so its value from Start is never applied.
            rotateX = Input.GetAxis("Mouse X") * Time.deltaTime * sens;
            transform.Rotate(0, rotateX, 0);
        }

    }
}
