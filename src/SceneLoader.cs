/*
 * Picks a target scene at Start: either the index saved through SaveLoadSystem or, in the game
 * start scene, a day or night main menu chosen by the local hour. It then loads that scene
 * asynchronously with activation held back, driving the progress slider while loading. When
 * loading finishes, it hides the loading icon, shows the tap-to-continue object and activates the
 * scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
{
    public Slider progressbar;
    private int sceneindex;
    AsyncOperation operation;
    float loadProgress;
    public GameObject TapToContinue;
    public Transform LoadingIcon;
    public bool IsInGameStartScene;
    public SceneIndex Sindex;
    // Start is called before the first frame update
    void Start()
    {
		if (!IsInGameStartScene)
		{
            sceneindex = SaveLoadSystem.LoadSceneLoadDB();
        }else
        {
            var hour = DateTime.Now.Hour;
            // Hours 6 through 17 inclusive count as day, so 17:59 picks the day menu and 18:00
            // picks the night menu.
            if (hour >= 6 && hour <= 17)
            {
                sceneindex = Sindex.MainmenuIndexDay;
            }else
            {
                sceneindex = Sindex.MainmenuIndexNight;
            }
        }
        StartCoroutine(LoadSceneAsyn());
	}

    IEnumerator LoadSceneAsyn()
    {
        operation = SceneManager.LoadSceneAsync(sceneindex);
        operation.allowSceneActivation = false;

        WaitForSeconds wfs = new WaitForSeconds(0.02f);

        // While activation is held back, Unity reports load progress only up to 0.9, so the loop
        // waits for 0.9 rather than 1.
        while (operation.progress < 0.9f)
        {
            progressbar.value = Mathf.Clamp01(operation.progress);
            loadProgress = operation.progress;
            yield return wfs;
        }
        progressbar.value = 1;
        if (LoadingIcon)
        {
            LoadingIcon.gameObject.SetActive(false);
        }
        TapToContinue.SetActive(true);
        // Called right after the prompt appears, so the scene activates without waiting for a tap.
        EnterScene();
    }

    /// <summary>
    /// Requires operation to have been created by LoadSceneAsyn first.
    /// </summary>
    public void EnterScene()
    {
        operation.allowSceneActivation = true;
    }
}
