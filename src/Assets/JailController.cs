/*
 * Hides this object once its close button has been pressed twenty times.
 */
using UnityEngine;

public class JailController : MonoBehaviour {
	public int pressCount = 0;

	void Start () {
		
	}

	void Update () {
		
	}

	public void BtnJailCloseOnPress(){
		pressCount++;
		if (pressCount >= 20) {
			gameObject.SetActive (false);
		}
	}
}
