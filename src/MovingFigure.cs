using UnityEngine;

/// <summary>
/// Keeps the walk animation playing and turns the figure while the right mouse button is held.
/// </summary>
public class MovingFigure : MonoBehaviour {
    bool isMouseDown;
    float currRotation;
    Animator animator;
    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
        // Stored in tenths of the heading, as it is scaled by 10 when applied.
        currRotation = transform.rotation.eulerAngles.y / 10;
    }
	
	// Update is called once per frame
	void Update () {
        animator.SetBool("isMove", true);
        animator.SetFloat("Speed", 1f);
        if (Input.GetMouseButtonDown(1))
        {
            isMouseDown = true;

        }

        else if (Input.GetMouseButtonUp(1))
        {
           
            isMouseDown = false;
        }
        if (isMouseDown)
        {
            
            currRotation = currRotation - Input.GetAxis("Mouse X");
            // The stored value is scaled by 10 only when it is applied, so one unit of mouse
            // movement turns the figure 10 degrees.
            transform.rotation = Quaternion.Euler(new Vector3(0, currRotation * 10, 0));
        }
    }
}
