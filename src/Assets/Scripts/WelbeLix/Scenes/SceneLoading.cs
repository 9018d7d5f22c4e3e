/*
 * Loads the Main scene additively in a coroutine while Update mirrors load progress into the
 * slider. After the load and a 0.75 s pause, it destroys the loader canvas.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using DG.Tweening;

public class SceneLoading : MonoBehaviour {

    [SerializeField]
    private Slider slider;

    [SerializeField]
    private GameObject canvas;

    private AsyncOperation async;

    private void Start()
    {
        StartCoroutine(LoadScene("Main"));
    }

    IEnumerator LoadScene(string sceneName)
    {
        async = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        yield return async;

        StartCoroutine(UnloadLoader()); 
    }

    IEnumerator UnloadLoader()
    {
        yield return new WaitForSeconds(.75f);
        Destroy();
    }

    private void Destroy()
    {
        Destroy(canvas);
    }

    private void Update()
    {
        // The first part of a coroutine runs inside StartCoroutine, so async is already set by the
        // first Update.
        slider.value = async.progress;
    }

}
