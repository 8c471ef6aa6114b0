/*
 * Runs the endless-mode menu. Awake loads the saved mode and best floors from PlayerPrefs before
 * Start calls UpdateMode. Switching between normal (0) and hard (1) updates the buttons,
 * background and top-score label. Starting plays a mask animation and then additively loads the
 * chosen gameplay scene. The menu also pays achievement rewards and sells character unlocks and
 * rank-ups for endless coins, saving through PlayerSetting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CanvasEndless : MonoBehaviour {

	public int endlessTopScore;
	public int endlessTopScoreHard;
	public int endlessModeID = 0;          //0: normal, 1:hard,...and so on
	public Button[] btnMode;
	public Sprite[] endlessBG;
	public Text txtEndlessCoins;
	public Sprite imgGet;
	public Sprite imgDisable;
	public Sprite imgLock;

	public GameObject msgboxSuccess;
	public GameObject msgboxNotEnoughEndlessCoins;

	PlayerSetting playerSetting;

	// Use this for initialization
	void Awake () {
		// This is a one-time migration. While the flag key reads 0, it zeroes the hard-mode wave
		// achievements, the hard top score and character 23's evolution flag, then sets the flag
		// so it does not run again.
		if (PlayerPrefs.GetInt("isEndlessReset20180226") == 0)
		{
			PlayerPrefs.SetInt("endlessHardWave20", 0);
			PlayerPrefs.SetInt("endlessHardWave40", 0);
			PlayerPrefs.SetInt("endlessHardWave60", 0);
			PlayerPrefs.SetInt("endlessHardWave80", 0);
			PlayerPrefs.SetInt("endlessHardWave100", 0);
			PlayerPrefs.SetInt("endlessHardWave120", 0);
			PlayerPrefs.SetInt("endlessTopScoreHard", 0);
			PlayerPrefs.SetInt("char_" + 23 + "isEvolution", 0);
			PlayerPrefs.SetInt("isEndlessReset20180226", 1);
		}
		endlessTopScore = PlayerPrefs.GetInt("endlessTopScore");
		endlessTopScoreHard = PlayerPrefs.GetInt("endlessTopScoreHard");
		// A missing key reads as 0, so a first visit opens in normal mode.
		endlessModeID = PlayerPrefs.GetInt("endlessModeID");
	}

	// Use this for initialization
	void Start () {
		Time.timeScale = 1f;
		playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
		txtEndlessCoins.text = playerSetting.endlessCoinNum.ToString();
		GameObject.Find("CanvasPlayerSetting").GetComponent<Animator>().Play("canvasPlayerSetting_mode1");
		GameObject.Find("CanvasPlayerSetting").GetComponent<AudioSource>().Play();
		GameObject.Find("txt_top_score").GetComponent<Text>().text = "第 " + PlayerPrefs.GetInt("endlessTopScore") + " 層";

		UpdateMode();
	}
	
	// Update is called once per frame
	void Update () {
		//ResetTest
		if (Input.GetKey("0"))
		{
			PlayerPrefs.SetInt("endlessWave20", 0);
			PlayerPrefs.SetInt("endlessWave40", 0);
			PlayerPrefs.SetInt("endlessWave60", 0);
			PlayerPrefs.SetInt("endlessWave80", 0);
			PlayerPrefs.SetInt("endlessWave100", 0);
			PlayerPrefs.SetInt("endlessHardWave20", 0);
			PlayerPrefs.SetInt("endlessHardWave40", 0);
			PlayerPrefs.SetInt("endlessHardWave60", 0);
			PlayerPrefs.SetInt("endlessHardWave80", 0);
			PlayerPrefs.SetInt("endlessHardWave100", 0);
			PlayerPrefs.SetInt("endlessHardWave120", 0);
			Debug.Log("Endless achievement reset!");
		}
	}

	public void UpdateMode()
	{
		foreach (var item in btnMode)
		{
			item.interactable = true;
		}
		// endlessModeID indexes btnMode and endlessBG directly, so it must be in range for both
		// arrays. The current mode's button is disabled to mark it selected.
		btnMode[endlessModeID].interactable = false;
		// The mode is saved here so the next Awake reopens the same mode.
		PlayerPrefs.SetInt("endlessModeID", endlessModeID);
		// Only ids 0 and 1 set a label and background; any other id leaves both as they were.
		switch (endlessModeID)
		{
			case 0:
				GameObject.Find("txt_top_score").GetComponent<Text>().text = "第 " + PlayerPrefs.GetInt("endlessTopScore") + " 層";
				GameObject.Find("endless_bg").GetComponent<Image>().sprite = endlessBG[endlessModeID];
				break;
			case 1:
				GameObject.Find("txt_top_score").GetComponent<Text>().text = "第 " + PlayerPrefs.GetInt("endlessTopScoreHard") + " 層";
				GameObject.Find("endless_bg").GetComponent<Image>().sprite = endlessBG[endlessModeID];
				break;
		}
	}

	public void BtnEndlessStart()
	{
		GameObject.Find("CanvasPlayerSetting").GetComponent<AudioSource>().volume = 0f;
		GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
		GameObject.Find("CanvasPlayerSetting").GetComponent<Animator>().Play("canvasPlayerSetting_endless");

		switch (endlessModeID)
		{
			case 0:
				StartCoroutine(loadLevelAdd("ui04_gameplay_endless", "ui03_endless"));
				break;
			case 1:
				StartCoroutine(loadLevelAdd("ui04_gameplay_endless_hard", "ui03_endless"));
				break;
		}
		GameObject.Find("CanvasPlayerSetting").GetComponent<SceneController>().curStage = 1;
	}

	public void BtnBack()
	{
		GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
		StartCoroutine(loadLevelAdd("ui01_select_level", "ui03_endless"));
	}

	/// <summary>
	/// Waits 0.5 seconds after the mask animation starts, unloads the old scene, additively loads
	/// the new one, then plays the mask out.
	/// </summary>
	IEnumerator loadLevelAdd(string levelName, string UnLevelName)
	{
		yield return new WaitForSeconds(0.5f);
		if (UnLevelName != null)
		{
			SceneManager.UnloadSceneAsync(UnLevelName);
		}
		SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
		GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_quit");
	}

	public void BtnEndlessAchievementGet(GameObject button)
	{
		// The achievement is marked claimed under its contentID key before the reward is paid, and
		// CheckAchievementState then redraws the button from that flag.
		PlayerPrefs.SetInt(button.GetComponent<EndlessShopContent>().contentID, 1);
		playerSetting.AddEndlessCoins(button.GetComponent<EndlessShopContent>().reward);
		txtEndlessCoins.text = playerSetting.endlessCoinNum.ToString();
		button.GetComponent<EndlessShopContent>().CheckAchievementState();
		Debug.Log("get achievement.");
	}

	public void BtnHard120AchievementGet(GameObject button)
	{
		PlayerPrefs.SetInt(button.GetComponent<EndlessShopContent>().contentID, 1);
		// This achievement grants character 23's evolution instead of coins, the same flag the
		// Awake migration clears.
		PlayerPrefs.SetInt("char_" + 23 + "isEvolution", 1);
		button.GetComponent<EndlessShopContent>().CheckAchievementState();
		Debug.Log("get achievement.");
	}

	public void BtnEndlessCharGet(EndlessShopContent btn)
	{
		// The first purchase unlocks the character, and each later purchase raises its rank by
		// one, so a stored rank 2 becomes 3. Both cost btn.price.
		if (playerSetting.endlessCoinNum >= btn.price)
		{
			if (PlayerPrefs.GetInt(btn.contentID+"isUnlock") == 0)
			{
				PlayerPrefs.SetInt(btn.contentID+"isUnlock", 1);
				print(btn.contentID + "unlock char");
			}
			else
			{
				int rank = PlayerPrefs.GetInt(btn.contentID + "rank");
				PlayerPrefs.SetInt(btn.contentID + "rank", rank + 1);
				print(btn.contentID + "add char level, rank: " + (rank + 1) + ", " + btn.contentID + "rank");
			}
			playerSetting.endlessCoinNum -= btn.price;
			Instantiate(msgboxSuccess, new Vector3(0, 0, -8.5f), Quaternion.Euler(0, 0, 0));
		}
		else
		{
			Instantiate(msgboxNotEnoughEndlessCoins, new Vector3(0, 0, -8.5f), Quaternion.Euler(0, 0, 0));
		}
		// The label refresh, save and shop-state update run on both branches, so a refused
		// purchase still saves and redraws.
		txtEndlessCoins.text = playerSetting.endlessCoinNum.ToString();
		playerSetting.SaveData();
		btn.CheckShopState();
	}

	public void PlaySound(AudioClip SFX)
	{
		GetComponent<AudioSource>().PlayOneShot(SFX);
	}

	public void BtnModeOnPress(int modeID)
	{
		foreach (var item in btnMode)
		{
			item.interactable = true;
		}
		btnMode[modeID].interactable = false;
		// This sets the new mode and its background, then UpdateMode refreshes the buttons and
		// label and stores the choice.
		endlessModeID = modeID;
		GameObject.Find("endless_bg").GetComponent<Image>().sprite = endlessBG[modeID];
		UpdateMode();
	}
}
