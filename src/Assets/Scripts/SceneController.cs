/*
 * EditScene loads one scene additively and starts an asynchronous unload of another, skipping
 * whichever name is null. curStage holds the stage number the level selector assigns on launch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour {
    public int curStage = 0;

    void Awake() {
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void EditScene(string loadSceneName , string unloadSceneName) {
        if (loadSceneName != null)
        {
            SceneManager.LoadScene(loadSceneName, LoadSceneMode.Additive);
        }
        
        if (unloadSceneName != null)
        {
            SceneManager.UnloadSceneAsync(unloadSceneName);
        }
    }
}
