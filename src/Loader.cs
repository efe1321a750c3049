/*
 * Shows a loading bar that waits 2.5 seconds, then loads the Main scene in the background while
 * the slider tracks progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loader : MonoBehaviour
{

    public Slider slider;

    void Awake()
    {
        Debug.Log("Awake of Loader...");
       
    }

    void Start()
    {
        
        slider.value = 0;
        StartCoroutine(LoadSceneAsynchronously());

    }

    IEnumerator LoadSceneAsynchronously()
    {
        
        yield return new WaitForSeconds(2.5f);
        AsyncOperation op = SceneManager.LoadSceneAsync("Main");
        while (!op.isDone)
        {
            // Load progress nears 0.9 before scene activation, so dividing by 0.9 fills the bar:
            // 0.45 becomes 0.5, and Clamp01 caps anything above 1.
            float progres = Mathf.Clamp01(op.progress / .9f);
            slider.value = progres;
            yield return null;
        }

    }
}
