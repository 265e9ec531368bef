using UnityEngine;
using UnityEngine.UI;

public class OptionButton : MonoBehaviour {
    public Canvas targetCanvas;//rotate to this canvas
    public Canvas thisCanvas;  //close the canvas
    public void change()
    {
        targetCanvas.enabled = true;
        thisCanvas.enabled = false;
        
    }
    /// <summary>
    /// Hides the target at startup so it stays hidden until change is called.
    /// </summary>
    void Start () {
        targetCanvas.enabled = false;

    }
	
	// Update is called once per frame
	void Update () {
        
        
    }
}
