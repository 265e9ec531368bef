using UnityEngine;
using UnityEngine.SceneManagement;

public class exitButton : MonoBehaviour {

    /// <summary>
    /// Has no effect in the editor. It only closes a built player.
    /// </summary>
    public void exit()
    {
        Application.Quit();
    }


    // Use this for initialization
    void Start () {
    

    }
	
	// Update is called once per frame
	void Update () {

	}

}
