/*
 * Fills the resolution and quality dropdowns at Start and applies the chosen entry when its click
 * method runs. It also shows the frame rate and keeps vSync matching the toggle every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VSync : MonoBehaviour {
    
    public Text FpsText;
    public Toggle toggle;

    public Dropdown resolutionList;
    public Dropdown qualityList;
    public List<string> resolutionLists;
    public List<string> qualityLists;
    Resolution[] resolution;
    public void dropdownResolution()
    {
        // clickResolution uses the dropdown index directly into resolution, so the options must
        // line up one to one with Screen.resolutions from index 0. Entries are appended, so a
        // second call adds duplicates.
        resolution = Screen.resolutions;
        for (int i = 0; i < resolution.Length; i++)//Resolution
        {
            resolutionLists.Add(resolution[i].width + "X" + resolution[i].height);
        }
        resolutionList.AddOptions(resolutionLists);
    }
    public void dropdownQuality()
    {
        foreach (string name in QualitySettings.names) //Quality
        {
            // Names come in quality-level order, so the dropdown index is the level passed to
            // SetQualityLevel.
            qualityLists.Add(name);
        }
        qualityList.AddOptions(qualityLists);
    }
    public void clickResolution()
    {
        int resolutionIndex = resolutionList.value;
        Debug.Log(resolutionList.options[resolutionIndex].text);
        Screen.SetResolution(resolution[resolutionIndex].width, resolution[resolutionIndex].height, true);
    }
    public void clickQuality()
    {
        int qualityIndex = qualityList.value;
        QualitySettings.SetQualityLevel(qualityIndex, true);
    }
    public void change()
    {
        if (toggle.isOn)
        {
            QualitySettings.vSyncCount = 1;
        }
        else
        {
            QualitySettings.vSyncCount = 0;
        }
    }
    void Start () {
        dropdownResolution();
        dropdownQuality();

    }
    // Update is called once per frame
    void Update () {
        // For example, a 0.016 s frame shows 62.5.
        float fps = 1.0f / Time.deltaTime;
        FpsText.text = "FPS : " + fps;
        // Called every frame, so vSync follows the toggle even without the toggle's change event.
        change();
    }
}
