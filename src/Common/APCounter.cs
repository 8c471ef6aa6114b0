/*
 * Tracks stamina points that refill one at a time every powerUpdateTime seconds, up to a cap that
 * grows with player level. Start reads the saved timestamp and grants the points earned while
 * away. Update counts down to the next point. Quitting or pausing saves the count and the current
 * time for the next Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class APCounter : MonoBehaviour {
	PlayerSetting playerSetting;

	public int currentPower = 5;					//目前的体力
	public int maxPower = 10;						//体力最大值
	public int powerUpdateTime = 70;				//恢复1点体力时间
	private DateTime powerLastSaveTime;				//上一次记下时间
	private DateTime targetTime;                    //目标时间
	public GameObject labelCounter;                 //代表体力UI
	public Text txtAP;                              //体力UI，从0/10
	public Text txtCounter;                         //回复体力计时器UI，如59m31s

	private DateTime currentDate;
	private DateTime oldDate;
	private TimeSpan difference;
	private int secsRemain;
	private bool isOpenGame;

	// Use this for initialization
	void Start() {
		playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
		// The cap is 10 at level 1 and rises by one per level, so level 4 gives 13.
		maxPower = 10 + (playerSetting.playerLevel - 1);
		txtAP.text = currentPower + "/" + maxPower;

		powerLastSaveTime = DateTime.Now;
		currentDate = System.DateTime.Now;

		long temp;
		// A missing or unparsable timestamp falls back to now, so the time away is zero and
		// nothing is regained.
		if (!long.TryParse(PlayerPrefs.GetString("sysString"), out temp))
			temp = currentDate.ToBinary();
		DateTime oldDate = DateTime.FromBinary(temp);

		difference = currentDate.Subtract(oldDate);

		int secsToRegainAll = (int)difference.TotalSeconds;

		// Each pass spends powerUpdateTime seconds for one point, so 200 seconds away at 70 each
		// grants two points with 60 left over. Hitting the cap ends the loop early.
		for (int i = 0; i < 99; i++)                    //进入游戏时恢复体力
        {
			if (secsToRegainAll >= powerUpdateTime) {
				secsToRegainAll -= powerUpdateTime;
				difference = currentDate.Subtract(oldDate);
				print("Difference: " + difference);
				if (currentPower < maxPower) {
					currentPower++;
					PlayerPrefs.SetInt("playerAP", currentPower);
				} else {
					txtAP.text = currentPower + "/" + maxPower;
					labelCounter.SetActive(false);
					i = 99;
				}
			}
		}

		// The leftover seconds shorten the first countdown, so 200 seconds away leaves 60 and the
		// next point comes 10 seconds after start.
		secsRemain = (int)difference.TotalSeconds % powerUpdateTime;
		isOpenGame = true;
	}

	// Update is called once per frame
	void Update() {
		if (currentPower < maxPower) {
			labelCounter.SetActive(true);

			targetTime = powerLastSaveTime.AddSeconds(powerUpdateTime - secsRemain);      // add pow refresh time for timer
			string difStr = targetTime.Subtract(DateTime.Now).ToString();
			// This keeps the minutes and seconds of the TimeSpan text, so "00:59:31" becomes
			// "59:31".
			difStr = difStr.Substring(3, 5);
			if (DateTime.Now >= targetTime) {
				powerLastSaveTime = DateTime.Now;
				secsRemain = 0;
				currentPower++;
				PlayerPrefs.SetInt("playerAP", currentPower);
			}
			txtAP.text = currentPower + "/" + maxPower;
			txtCounter.text = difStr;
		} else {
			txtAP.text = currentPower + "/" + maxPower;
			labelCounter.SetActive(false);
			Debug.Log("体力值已经最大");
		}
	}

	void OnApplicationQuit() {
		SaveAPData();
	}

	void OnApplicationPause() {
		// This skips saving on a pause that arrives before Start has run.
		if (isOpenGame)
			SaveAPData();
	}

	public void BtnAddAP() {
		if (currentPower < maxPower)
			currentPower++;
	}

	public void SaveAPData() {
		PlayerPrefs.SetInt("playerAP", currentPower);
		PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
		print("Saving this date to prefs: " + System.DateTime.Now);
	}
}
