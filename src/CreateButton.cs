using UnityEngine;
using UnityEngine.SceneManagement;

public class CreateButton : MonoBehaviour {



	/// <summary>
	/// The scene named "Custom" must be in the build settings.
	/// </summary>
	public void onClick () {
        SceneManager.LoadScene("Custom");
    }
	
    void Start()
    {

    }
	// Update is called once per frame
	void Update () {

	}
}
