using UnityEngine;
using UnityEngine.UI;

public class BackButton : MonoBehaviour {
    public Canvas targetCanvas;//rotate to this canvas
    public Canvas thisCanvas;  //close the canvas

    /// <summary>
    /// Only toggles drawing. Both canvases stay alive.
    /// </summary>
    public void change()
    {
        targetCanvas.enabled = true;
        thisCanvas.enabled = false;
    }
    void Start () {}
	
	// Update is called once per frame
	void Update () { }
}
