/*
 * Runs the level-select screen. On start it copies the player-setting object's level, experience
 * and coins into PlayerPrefs, starts that object's music, shows its canvas, and sets the sound and
 * language buttons from the saved "sound" and "language" prefs. Every frame it sets the
 * background, tab sprites and story-replay buttons from the ScrollRectSnapLevel index and mode,
 * and redraws the experience bar and labels. Button handlers play the mask animation and start
 * loadLevelAdd, which saves player data, unloads this select scene and loads the target scene
 * additively. The sound and language toggles keep their current state in the button GameObject's
 * name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectController : MonoBehaviour {
	public Image levelBG;
	public Sprite[] iconLangues;
	public Sprite[] bgSprite;
	public Sprite[] bgSpriteHard;
	public Image[] levelTab;
	public Sprite[] levelTabSprite;
	public GameObject[] btnStoryReplay;
	/// <summary>
	/// Set in Start; Update, the experience display and loadLevelAdd all read it.
	/// </summary>
	private PlayerSetting playerSetting;

	void Start () {
		Time.timeScale = 1;
		playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
		// These writes only mirror the in-memory values into PlayerPrefs each time the screen
		// opens.
		PlayerPrefs.SetInt("playerLevel", playerSetting.playerLevel);
		PlayerPrefs.SetInt("playerCurExp", playerSetting.playerCurExp);
		PlayerPrefs.SetInt("coins", playerSetting.coinNum);

		GameObject.Find("CanvasPlayerSetting").GetComponent<AudioSource>().Play();
		GameObject.Find("CanvasPlayerSetting").GetComponent<AudioSource>().volume = 1;
		GameObject.Find("CanvasPlayerSetting").GetComponent<Canvas>().enabled = true;
		GameObject.Find("CanvasPlayerSetting").GetComponent<Animator>().Play("canvasPlayerSetting_mode1");
		// PlayerPrefs.GetInt returns 0 for a missing key, so a player with no saved "sound" value
		// starts muted.
		if(PlayerPrefs.GetInt("sound") == 0){
			GameObject btn = GameObject.Find("btn_sound_on");
			AudioListener.volume = 0;
			// The button name is the state BtnSoundOnPress checks, so this rename decides what the
			// next press does.
			btn.name = "btn_sound_off";
			btn.transform.Find("light").GetComponent<Image>().enabled = false;
		}
		else{
			GameObject btn = GameObject.Find("btn_sound_on");
			AudioListener.volume = 1;
			btn.name = "btn_sound_on";
			btn.transform.Find("light").GetComponent<Image>().enabled = true;
		}
		if(PlayerPrefs.GetInt("language") == (int)LanguageType.CHI){
			GameObject btn = GameObject.Find("btn_language_hk");
			btn.name = "btn_language_hk";
			// Index 0 of iconLangues is paired with CHI and index 1 with ENG, the same pairing
			// BtnLangueOnPress uses.
			btn.GetComponent<Image>().sprite = iconLangues[0];
			Debug.Log("Language = HK");
		}else{
			GameObject btn = GameObject.Find("btn_language_hk");
			btn.name = "btn_language_eng";
			btn.GetComponent<Image>().sprite = iconLangues[1];
			Debug.Log("Language = ENG");
		}
	}

	void Update () {
		// A negative miniButtonNum skips the swap. Otherwise it indexes bgSprite or bgSpriteHard,
		// so each array needs an entry for every index it can reach. gameMode 0 uses tab sprite 0
		// and hides the replay buttons. Any other mode uses the hard backgrounds and tab sprite 1,
		// and shows the replay buttons.
		if(GetComponent<ScrollRectSnapLevel>().miniButtonNum >= 0){
			if(GetComponent<ScrollRectSnapLevel>().gameMode == 0){
				levelBG.sprite = bgSprite[GetComponent<ScrollRectSnapLevel>().miniButtonNum];
				foreach (Image tab in levelTab) {
					tab.sprite = levelTabSprite[0];
				}
				foreach (GameObject btn in btnStoryReplay) {
					btn.SetActive(false);
				}
			}else{
				levelBG.sprite = bgSpriteHard[GetComponent<ScrollRectSnapLevel>().miniButtonNum];
				foreach (Image tab in levelTab) {
					tab.sprite = levelTabSprite[1];
				}
				foreach (GameObject btn in btnStoryReplay) {
					btn.SetActive(true);
				}
			}
		}
		// The bar's x scale is the experience fraction, e.g. 30 of 120 gives 0.25. The float
		// division yields Infinity or NaN when playerMaxExp is 0.
		GameObject.Find("player_exp_bar").transform.localScale = new Vector3((playerSetting.playerCurExp*1f)/playerSetting.playerMaxExp, 1f, 1f);
		GameObject.Find("txt_player_level").GetComponent<Text>().text = playerSetting.playerLevel.ToString();
		GameObject.Find("txt_player_exp").GetComponent<Text>().text = playerSetting.playerCurExp + "/" + playerSetting.playerMaxExp;
	}

	public void BtnLevelOnPress(string levelName){
		// Only this handler hides the player-setting canvas. MainGame's loadLevelAdd enables it
		// again when gameplay returns to a menu.
		GameObject.Find("CanvasPlayerSetting").GetComponent<Canvas>().enabled = false;
		GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
		StartCoroutine(loadLevelAdd(levelName, "ui01_select_level"));
	}
	public void BtnTeamOnPress(){
		GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
		StartCoroutine(loadLevelAdd("ui02_character_select", "ui01_select_level"));
	}
	public void BtnEndless(){
		GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
		StartCoroutine(loadLevelAdd("ui03_endless", "ui01_select_level"));
	}
	public void BtnStoryReview(string name){
		GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
		StartCoroutine(loadLevelAdd(name, "ui01_select_level"));
		// Story review also switches the setting canvas to its endless animation and stops its
		// music before the scene changes.
		GameObject.Find("CanvasPlayerSetting").GetComponent<Animator>().Play("canvasPlayerSetting_endless");
		GameObject.Find("CanvasPlayerSetting").GetComponent<AudioSource>().Stop();
	}
	public void BtnGachaOnPress() {
		GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
		StartCoroutine(loadLevelAdd("ui03_gacha", "ui01_select_level"));
	}

	/// <summary>
	/// Waits half a second of scaled time (Start set timeScale to 1), then saves. The unload is not
	/// awaited before the additive load begins, and the additive mode keeps the persistent setting
	/// canvas loaded.
	/// </summary>
	IEnumerator loadLevelAdd(string levelName, string UnLevelName) {
		yield return new WaitForSeconds(.5f);
		playerSetting.SaveData();
		if (UnLevelName !=null ) {
			SceneManager.UnloadSceneAsync(UnLevelName);
		}
		SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
		GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_quit");
	}

	/// <summary>
	/// Writes "sound" as 0 or 1, the value Start reads the next time this screen opens.
	/// </summary>
	public void BtnSoundOnPress(GameObject btn){
		if(btn.name == "btn_sound_on"){
			AudioListener.volume = 0;
			PlayerPrefs.SetInt("sound", 0);
			btn.name = "btn_sound_off";
			btn.transform.Find("light").GetComponent<Image>().enabled = false;
		}else{
			AudioListener.volume = 1;
			PlayerPrefs.SetInt("sound", 1);
			btn.name = "btn_sound_on";
			btn.transform.Find("light").GetComponent<Image>().enabled = true;
		}
	}
	/// <summary>
	/// Only the pref and the icon change here. Text in MultiLanguage components changes only when
	/// their UpdateMultiLanguage runs again.
	/// </summary>
	public void BtnLangueOnPress(GameObject btn){
		if(btn.name == "btn_language_hk"){
			PlayerPrefs.SetInt("language", (int)LanguageType.ENG);
			btn.name = "btn_language_eng";
			btn.GetComponent<Image>().sprite = iconLangues[1];
		}else{
			PlayerPrefs.SetInt("language", (int)LanguageType.CHI);
			btn.name = "btn_language_hk";
			btn.GetComponent<Image>().sprite = iconLangues[0];
		}
	}
	//add schedule for test
	public void BtnTempAddSchedule(){
		// Changes only the in-memory schedule, not PlayerPrefs. The reset below writes both.
		GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>().playerSchedule += 1;
	}
	//reset schedule for test
	public void BtnScheduleReset(){
		PlayerPrefs.SetInt("playerSchedule", 1);
		GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>().playerSchedule = 1;
	}
}
