using UnityEngine;
using UnityEngine.UI;

public class CanvasEventInfoController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void BtnCloseOnPress() {
		GetComponent<Animator>().Play("canvasEventInfo_quit");
	}

}
