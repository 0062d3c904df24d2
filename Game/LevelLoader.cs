/*
 * Loads the scene named by TitleScreen.LevelToLoad in the background. A slider mirrors the load
 * progress each frame, and the screen turns to follow landscape device rotations.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class LevelLoader : MonoBehaviour
{

    public UISlider LoadSlider;

    private AsyncOperation async;


    public virtual void Start()
    {
        StartCoroutine(LoadLevel());
    }

    public virtual void Update()
    {
        // StartCoroutine runs LoadLevel up to its first yield at once, so async is already set
        // when Update first reads it.
        LoadSlider.Value = async.progress;
        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft)
            Screen.orientation = ScreenOrientation.LandscapeLeft;

        if (Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight)
            Screen.orientation = ScreenOrientation.LandscapeRight;
    }


    public virtual IEnumerator LoadLevel()
    {
        async = Application.LoadLevelAsync(TitleScreen.LevelToLoad);
        yield return async;
        Debug.Log("Loading complete");

    }
}
