/*
 * Runs one gameplay stage. Awake collects scene objects, reads the god HP, and files each "slogs"
 * child under the index given by its name. Start loads the six team prefabs, sets HP, spawns this
 * stage's enemy spawner and grants 50 starting coins. Update handles keyboard shortcuts, the drag
 * mask, win detection, one-shot heals and endless overflow damage. HP reaching zero is handled
 * only in UpdateHp, which calls GameWin for endless runs and GameOver otherwise; leaving the stage
 * goes through loadLevelAdd. Time.timeScale is written in many places, and the last write in a
 * frame wins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainGame : MonoBehaviour {

	/// <summary>
	/// Chooses which schedule pref GameWin advances.
	/// </summary>
	public bool isHardMode;
	public int ChapterID;
	public int levelID;
	public int levelExp;
	public GameObject canvasWarning;
	public GameObject canvasGameover;
	public GameObject canvasResult;
	public GameObject canvasSpeedUp;

	public int totalWave;
	public int curWave;
	public GameObject[] spawners;
	public GameObject[] slogs;

	public int coin;
	public Text txtGcoin;
	public Text txtMoonCakecoin;
	public int plasticCoinDropRate;
	public float GCoinDropRate;
	public float NYcoinDropRate;
	public GameObject VFXPlasticCoin;
	public int rewardCoins;
	public int GetPlasticCoins;
	public int GetGCoins;
	public int GetNYcoins;

	public bool isEndless;
	public bool isEndlessHard;
	public bool isCheckGameWin;
	public bool isGameEnd;
	public bool isPause;
	public bool isAutoHeal;
	public bool isAutoHeal2;
	/// <summary>
	/// Seconds a pending heal waits before it applies.
	/// </summary>
	public float healSpd = 0.5f;
	public float curHealTime;
	public int score;
	public int playerMaxHP;
	public int playerCurHp;
	private bool isSpeedUp;
	private int speedUpID;
	public Sprite[] speedUpIcons;

	public GameObject player;
	public GameObject teamList;
	public GameObject blackMask;
	public GameObject iconNextWave;
	public GameObject[] charLV2;

	private GameObject canvasGameplay;

	private void Awake (){
		canvasGameplay = GameObject.Find("CanvasGameplay");
		playerMaxHP = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>().godHp;
		iconNextWave = GameObject.Find("icon_next_wave");
		GameObject tempObj = GameObject.Find("slogs");
		foreach (Transform slogID in tempObj.transform) {
			// Each child's name must parse as an integer within slogs' length; int.Parse throws on
			// anything else. The order of the children does not matter.
			slogs[int.Parse(slogID.name)] = slogID.gameObject;
		}
	}

	void Start () {
		UpdateCharID();
		UpdateTeamList();
		if(playerMaxHP == 0){
			// A godHp of 0 falls back to 50.
			playerMaxHP = 50;
		}
		playerCurHp = playerMaxHP;
		CreateEnemySpawner();
		// UpdateCoin uses canvasGameplay, which Awake has already set.
		UpdateCoin(50);
		txtGcoin = GameObject.Find("txt_G_coin").GetComponent<Text>();
		txtMoonCakecoin = GameObject.Find("txt_mooncake_coin").GetComponent<Text>();
	}
	public float gameTime;
	void Update () {
		gameTime += Time.deltaTime;
		// Keyboard shortcuts: 0 adds 500 coins, holding 9 runs at 30x unless paused, and 8 raises
		// every character's level.
		if(Input.GetKeyDown("0")){
			UpdateCoin(500);
		}
		if(Input.GetKeyDown("9")){
			if(!isPause){
				Time.timeScale = 30f;
			}
		}
		if(Input.GetKeyUp("9")){
			if(!isPause){
				Time.timeScale = 1f;
			}
		}

		if(Input.GetKeyDown("8")){
			foreach (Transform charSlot in GameObject.Find("Characters_dummy").transform) {
				charSlot.GetComponent<PlayerController>().playerLevel += 1;
			}
		}

		// Every child of Characters_dummy needs a "char00" child with a PlayerDrag. While any of
		// them is dragged, the mask is re-applied each frame until the button is released.
		if(Input.GetMouseButton(0) && !isGameEnd){
			bool checkIsDrag = false;
			foreach (Transform charSlot in GameObject.Find("Characters_dummy").transform) {
				if(charSlot.transform.Find("char00").GetComponent<PlayerDrag>().isDrag){
					checkIsDrag = true;
				}
			}
			if(checkIsDrag){
				BlackMaskShow();
			}
		}
		if(Input.GetMouseButtonUp(0)){
			BlackMaskHide();
		}

		// Clearing the flag and the isGameEnd guard make GameWin run once when no object tagged
		// Enemy remains.
		if(isCheckGameWin && !isGameEnd){
			GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
			if(enemys.Length == 0){
				GetComponent<AudioSource>().volume = 0;// mute bgm
				Time.timeScale = 1;
				GameWin();
				isCheckGameWin = false;
			}
		}

		// A pause forces time to 0 after the earlier writes in this frame, but the game-end check
		// below sets it back to 1.
		if(isPause){
			Time.timeScale = 0;
		}

		// Each flag heals once after healSpd seconds, then clears itself. Both flags add to the
		// same curHealTime, so when both are set the timer advances twice per frame.
		if(isAutoHeal && !isGameEnd){
			curHealTime += Time.deltaTime;
			if(curHealTime >= healSpd){
				UpdateHp(1);
				curHealTime = 0;
				isAutoHeal = false;
			}
		}
		if(isAutoHeal2 && !isGameEnd) {
			curHealTime += Time.deltaTime;
			if (curHealTime >= healSpd) {
				UpdateHp(5);
				curHealTime = 0;
				isAutoHeal2 = false;
			}
		}
		if(isGameEnd){
			Time.timeScale = 1;
		}
		if(isEndless){
			EndlessBeingAtk();
		}
	}

	void UpdateCharID(){
		PlayerSetting playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
		// Needs at least six charID entries, each naming a prefab under Resources/Character.
		// playerType is written on the loaded prefab, so later instances carry slot 0–5.
		for (int i = 0; i < 6; i++) {
			charLV2[i] = Resources.Load<GameObject>("Character/" + playerSetting.charID[i]);
			charLV2[i].GetComponent<PlayerController>().playerType = i;
		}
	}

	public void UpdateCoin(int change){
		// No lower bound is enforced here; a negative change simply subtracts.
		coin += change;
		canvasGameplay.transform.Find("coin_bg/txt_coin").GetComponent<Text>().text = coin.ToString();
		canvasGameplay.GetComponent<Animator>().Play("canvasGameplay_coin_update");
	}

	private float EndlessCounter;
	/// <summary>
	/// With 20 or more enemies, it deals 5 HP per enemy above 20 every 2 s of scaled time, e.g. 23
	/// enemies gives -15 every 2 s. Exactly 20 runs the timer but deals 0, and below 20 the timer
	/// resets.
	/// </summary>
	private void EndlessBeingAtk() {
		if(enemyCount >= 20 && !isGameEnd) {
			if (EndlessCounter >= 2) {
				UpdateHp(-(enemyCount - 20) *5);
				EndlessCounter = 0;
			}
			EndlessCounter += Time.deltaTime;
		}else{
			EndlessCounter= 0;
		}
	}
	/// <summary>
	/// HP is capped at playerMaxHP. Only the first drop to 0 or below ends the game because of the
	/// isGameEnd guard. Later calls only redraw the bar.
	/// </summary>
	public void UpdateHp(int hp){
		playerCurHp += hp;
		if(playerCurHp > playerMaxHP){
			playerCurHp = playerMaxHP;
		}
		if(playerCurHp <= 0 && !isGameEnd){
			playerCurHp = 0;
			isGameEnd = true;
			Time.timeScale = 1;
			GetComponent<AudioSource>().volume = 0;
			if(isEndless){
				if(isEndlessHard){
					// An endless run counts as a win, with the reached wave as levelExp and as a
					// candidate for that mode's top score.
					levelExp = curWave;
					GameWin();
					if(curWave > PlayerPrefs.GetInt("endlessTopScoreHard")){
						PlayerPrefs.SetInt("endlessTopScoreHard", curWave);
					}
				}else{
					levelExp = curWave;
					GameWin();
					if(curWave > PlayerPrefs.GetInt("endlessTopScore")){
						PlayerPrefs.SetInt("endlessTopScore", curWave);
					}
				}
			}else{
				GameOver("ui01_select_level");
			}
			//kill all enemy alive and stop spawning
			GameObject[] enemys= GameObject.FindGameObjectsWithTag("Enemy");
			foreach(GameObject enemy in enemys){
				Destroy(enemy);
			}
			// FindGameObjectWithTag returns one object, so only that spawner is deactivated.
			GameObject.FindGameObjectWithTag("EnemySpawn").SetActive(false);
		}
		// The scale is the HP fraction, e.g. 30 of 50 gives 0.6. The damage animation plays only
		// for negative changes.
		canvasGameplay.transform.Find("hp_bg/hp_bar").transform.localScale = new Vector3(playerCurHp/(playerMaxHP*1f), 1, 1);
		if(hp < 0){
			canvasGameplay.GetComponent<Animator>().Play("canvasGameplay_being_atk");
		}
	}

	public void UpdateScore(int newScore){
		score += newScore;
	}

	/// <summary>
	/// Cycles speedUpID 0→1→2→0, which gives 3x, 5x and then 1x with matching icons. When paused it
	/// only forces 0 and keeps the cycle position. canvasSpeedUp is shown either way.
	/// </summary>
	public void BtnSkipOnpress(Image btn){
		canvasSpeedUp.SetActive(true);
		if(!isPause){
			switch(speedUpID){
				case 0:
				isSpeedUp = true;
				Time.timeScale = 3;
				btn.sprite = speedUpIcons[1];
				speedUpID = 1;
				break;
				case 1:
				isSpeedUp = true;
				Time.timeScale = 5;
				btn.sprite = speedUpIcons[2];
				speedUpID = 2;
				break;
				case 2:
				isSpeedUp = false;
				Time.timeScale = 1;
				btn.sprite = speedUpIcons[0];
				speedUpID = 0;
				break;
				default:
				break;
			}
		}else{
			Time.timeScale = 0;
		}
	}

	/// <summary>
	/// Dragging runs at 1.5x unless a speed-up is active, which keeps 3x or 5x. Characters_dummy
	/// moves to z -5.5 here, and Hide returns it to 0.
	/// </summary>
	public void BlackMaskShow(){
		if(isSpeedUp){
			if(speedUpID == 1){
				Time.timeScale = 3;
			}
			if(speedUpID == 2){
				Time.timeScale = 5;
			}
		}else{
			Time.timeScale = 1.5f;
		}
		blackMask.SetActive(true);
		GameObject.Find("Characters_dummy").transform.position = new Vector3(0,0,-5.5f);
	}
	public void BlackMaskHide(){
		if(isSpeedUp){
			if(speedUpID == 1){
				Time.timeScale = 3;
			}
			if(speedUpID == 2){
				Time.timeScale = 5;
			}
		}else{
			Time.timeScale = 1f;
		}
		blackMask.SetActive(false);
		GameObject.Find("Characters_dummy").transform.position = new Vector3(0,0,0);
	}
	/// <summary>
	/// The curWave parameter hides the field, so the curWave field is not updated here. enemyCount
	/// is recounted from tagged objects, which resets any drift from UpdateEnemyCount's increments.
	/// </summary>
	public void UpdateWave(int curWave, int maxWave){
		canvasGameplay.transform.Find("txt_level_name").GetComponent<Text>().text = ((ChapterID).ToString("00")+" - "+(levelID).ToString("00"));
		canvasGameplay.transform.Find("txt_wave").GetComponent<Text>().text = (curWave).ToString("00") + "/" + (maxWave).ToString("00");
		enemyCount = GameObject.FindGameObjectsWithTag("Enemy").Length;
	}
	public void CanvasWarningActive(){
		canvasWarning.SetActive(true);
		canvasWarning.GetComponent<Animator>().Play("New Animation_active");
		canvasWarning.GetComponent<AudioSource>().Play();
	}
	public void UpdateTeamList(){
		PlayerSetting playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
		Sprite[] charIconSet = new Sprite[6];
		for (int i = 0; i < 6; i++) {
			GameObject teamChar = Resources.Load<GameObject>("Character/" + playerSetting.charID[i]) ;
			int charID = teamChar.GetComponent<PlayerController>().playerID;//角色ID
			// For example, playerID 7 reads "char_07isEvolution". A value of 1 selects the "b"
			// texture.
			bool isEvolution = PlayerPrefs.GetInt("char_" + charID.ToString("00") + "isEvolution") == 1;
			if(isEvolution){
				charIconSet[i] = Resources.Load<Sprite>("Character/Textures/T_" + playerSetting.charID[i] + "b");
			}else{
				charIconSet[i] = Resources.Load<Sprite>("Character/Textures/T_" + playerSetting.charID[i]);
			}
		}
		teamList.transform.Find("icon_team_char01").GetComponent<Image>().sprite = charIconSet[0];
		teamList.transform.Find("icon_team_char02").GetComponent<Image>().sprite = charIconSet[1];
		teamList.transform.Find("icon_team_char03").GetComponent<Image>().sprite = charIconSet[2];
		teamList.transform.Find("icon_team_char04").GetComponent<Image>().sprite = charIconSet[3];
		teamList.transform.Find("icon_team_char05").GetComponent<Image>().sprite = charIconSet[4];
		teamList.transform.Find("icon_team_char06").GetComponent<Image>().sprite = charIconSet[5];
	}

	/// <summary>
	/// Awards the plastic coins collected and leaves for SceneName after 5 s.
	/// </summary>
	public void GameOver(string SceneName){
		canvasGameover.SetActive(true);
		GameObject.Find("txt_fail_reward").GetComponent<Text>().text = ("x " + GetPlasticCoins);
		PlayerSetting playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
		playerSetting.AddCoins(GetPlasticCoins);

		StartCoroutine(loadLevelAdd(SceneName, "ui04_gameplay", 5));
		canvasGameplay.transform.Find("hp_bg/hp_bar").transform.localScale = new Vector3(0, 1, 1);
	}
	public void GameWin(){
		//記錄通過記錄
		int tempID = (this.ChapterID-1)*5 + this.levelID;
		if(isHardMode){
			if( tempID >= PlayerPrefs.GetInt("playerScheduleHard")){
				PlayerPrefs.SetInt("playerScheduleHard", tempID+1);
				PlayerSetting playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
				playerSetting.CheckPlayerSchedule();
			}
		}else{
			if( tempID >= PlayerPrefs.GetInt("playerSchedule")){
				PlayerPrefs.SetInt("playerSchedule", tempID+1);
				PlayerSetting playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
				playerSetting.CheckPlayerSchedule();
			}
		}
		isGameEnd = true;
		Time.timeScale = 1;
		canvasResult.SetActive(true);
		Debug.Log("result_active");
		Debug.Log("tempID: " + tempID + ", Schedule: " + PlayerPrefs.GetInt("playerSchedule"));
	}
	public void BtnResultOk(string SceneName){
		StartCoroutine(loadLevelAdd(SceneName, "ui04_gameplay",0.5f));
		// Disabling the button stops repeated presses from starting more loads.
		GameObject.Find("btn_ok").GetComponent<Button>().interactable = false;
	}
	/// <summary>
	/// UnLevelName only decides whether to unload. The scene unloaded is always build index 1 of
	/// the loaded list, SceneManager.GetSceneAt(1). Both waits use scaled time, which the end paths
	/// set to 1. The setting canvas is shown again and its music set to half volume.
	/// </summary>
	IEnumerator loadLevelAdd(string levelName, string UnLevelName, float DelayTime) {
		yield return new WaitForSeconds(DelayTime);
		GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
		GameObject.Find("CanvasPlayerSetting").GetComponent<Canvas>().enabled = true;
		yield return new WaitForSeconds(.5f);
		if (UnLevelName !=null ) {
			SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(1));
		}
		SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
		GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_quit");
		GameObject.Find("CanvasPlayerSetting").GetComponent<AudioSource>().volume = 0.5f;
	}

	void CreateEnemySpawner(){
		// curStage is 1-based, so stage 1 uses spawners[0]. Spawners flagged isSeanson2 are moved
		// to x 12.
		levelID = GameObject.Find("CanvasPlayerSetting").GetComponent<SceneController>().curStage;
		GameObject spawner = Instantiate(spawners[levelID - 1], new Vector3(7f, -0.55f, -0.5f), transform.rotation);
		if ( spawner.GetComponent<EnemySpawnController>().isSeanson2 ) {
			spawner.transform.position = new Vector3(12f, -0.55f, -0.5f);
		}
		spawner.transform.parent = GameObject.Find("Enemys_dummy").transform;
	}

	public int enemyCount;
	public Text txtCurEnemyCount;
	/// <summary>
	/// Adds the count change to enemyCount; the label updates only if txtCurEnemyCount is assigned.
	/// </summary>
	public void UpdateEnemyCount(int count){
		enemyCount += count;
		if( txtCurEnemyCount != null){
			txtCurEnemyCount.text = enemyCount.ToString();
		}
	}
}
