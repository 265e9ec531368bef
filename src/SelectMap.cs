/*
 * Shows the map selection menu: Start shows defaultMap and map1 and hides map2 and map3. Each
 * click handler stores its index under the PlayerPrefs key "Key" and loads the "Map" scene, where
 * GenerateMap reads it (0 generates, 1 loads map.txt).
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectMap : MonoBehaviour {
    public GameObject defaultMap;
    public GameObject map1;
    public GameObject map2;
    public GameObject map3;

    // Use this for initialization
    void Start () {
        defaultMap.SetActive(true);
        map1.SetActive(true);
        map2.SetActive(false);
        map3.SetActive(false);
    }

    public void defaultClick()
    {
        PlayerPrefs.SetInt("Key", 0);

        SceneManager.LoadScene("Map");
    }

    public void map1Click()
    {
        PlayerPrefs.SetInt("Key", 1);
        SceneManager.LoadScene("Map");
    }

    public void map2Click()
    {
        PlayerPrefs.SetInt("Key", 2);
        SceneManager.LoadScene("Map");
    }
    public void map3Click()
    {
        PlayerPrefs.SetInt("Key", 3);
        SceneManager.LoadScene("Map");
    }

    // Update is called once per frame
    void Update () {
		
	}
}
