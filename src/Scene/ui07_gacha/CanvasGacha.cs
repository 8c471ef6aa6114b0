using UnityEngine;
using UnityEngine.UI;

public class CanvasGacha : MonoBehaviour {

	public GachaController gachaController;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void UpdateInfo() {
		gachaController.UpdateInfo();
	}
}
