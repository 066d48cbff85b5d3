/*
 * On Start, loads the Title scene asynchronously, yielding one frame at a time until the load
 * reports done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour {
    public void Start() { StartCoroutine(GoTitle()); }
    IEnumerator GoTitle() {
        AsyncOperation async = SceneManager.LoadSceneAsync("Title");
        while (!async.isDone) {
            yield return null;//로딩하는시간
        }
    }
}
