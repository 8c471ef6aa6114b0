/*
 * Shows a rewarded video ad from a button press. When the player watches it to the end, it doubles
 * the coins on the result canvas, disables the ad button and spawns a coin effect at this object's
 * position.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class ADController : MonoBehaviour {
	public GameObject PSCoins;

	public void ShowAD(Button btn) {
		if (Advertisement.IsReady()) {
			// The button is disabled before the ad starts so one press cannot queue a second ad,
			// and nothing here re-enables it on a skip or failure.
			btn.interactable = false;
			Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleAdResult });
		}
	}

	void HandleAdResult(ShowResult result) {
		switch (result) {
			case ShowResult.Finished:		// AD done & get reword
				GameObject.Find("CanvasResult").GetComponent<CanvasResult>().DoubleCoins();
				GameObject.Find("btn_AD").GetComponent<Button>().interactable = false;
				Instantiate(PSCoins, this.transform.position, this.transform.rotation);
				Debug.Log("Player Gain plastic!");
				break;
			case ShowResult.Skipped:		// AD done but no reword
				Debug.Log("Player did not fully watch the AD");
				break;
			case ShowResult.Failed:
				Debug.Log("Player failed to launch the AD(?)");
				break;
		}
	}
}
