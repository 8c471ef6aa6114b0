using UnityEngine;
using UnityEngine.SceneManagement;

public class CanvasLogo : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void AnimationEnd(string sceneName) {
		if (PlayerPrefs.GetInt("playerLevel") <= 5) {
			SceneManager.LoadScene(sceneName);
		} else {
			SceneManager.LoadScene("ui00_title_screen");
		}
	}

	public void BtnSkipOnPress() {
		SceneManager.LoadScene("ui00_title_screen");
	}
}
