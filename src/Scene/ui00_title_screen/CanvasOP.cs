using UnityEngine;
using UnityEngine.SceneManagement;

public class CanvasOP : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void BtnSkip() {
		SceneManager.LoadScene("ui00_title_screen");
	}
}
