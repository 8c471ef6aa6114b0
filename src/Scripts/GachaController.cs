/*
 * Runs the gacha screen: it switches between gacha modes, charges the matching currency, draws a
 * reward and shows it through the canvasGacha animator and text fields. BtnSelectGachaMode sets
 * gachaModeID, and BtnGachaOnPress branches on that value. Coin modes go through GachaCharacter,
 * which picks a character prefab and writes its unlock, rank and evolution values to PlayerPrefs
 * under keys of the form char_NNrank. Mode 10 rolls a fixed reward table inline instead.
 * GachaChance, set by the 1x and 10x buttons, lets BtnGachaSkipOnPress repeat pulls, and each paid
 * pull ends with UpdateCoins and SaveData on the PlayerSetting found in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

//轉蛋演出流程管理
public class GachaController : MonoBehaviour {
	/// <summary>
	/// Active mode, set by BtnSelectGachaMode. 0 charges coinNum, 10 charges NYcoinNum and rolls
	/// the inline table, and 1 or any other value above 1 charges GcoinNum.
	/// </summary>
	public int gachaModeID;
	/// <summary>
	/// Modes the left and right buttons cycle through, in order; gachaModeIndex points into this
	/// array and starts at 0.
	/// </summary>
	public int[] gachaModes;
	int gachaModeIndex;
	GachaCheckEventChar gachaCheckEventChar;
	/// <summary>
	/// Cost of one pull in coinNum for mode 0; the 10x label shows ten times this value.
	/// </summary>
	public int price;//轉蛋價格
	/// <summary>
	/// Cost of one pull in GcoinNum for mode 1.
	/// </summary>
	public int GCoin;//轉蛋價格
	/// <summary>
	/// Cost of one pull in GcoinNum for modes above 1 other than 10.
	/// </summary>
	public int GCoin2;//轉蛋價格
	public Button btnGacha;
	public Button btnGacha10;
	public Text txtPrice;
	public Text txtPrice10;
	/// <summary>
	/// Extra pulls still owed to the player: 9 after the 10x button, 0 after the 1x button, and
	/// lowered by one on each skip press that pulls.
	/// </summary>
	int GachaChance;
	public Image charIcon;//角色圖示
	public Text txtcharName;//角色名稱
	public GameObject canvasGacha;//可操作的UI

	public GameObject VFXNotEnoughCoins;//提示VFX
	public GameObject VFXNotEnoughCoins2;//提示VFX
	public GameObject VFXNotEnoughCoins3;//提示VFX
	public GameObject VFXNotEnoughLevel;//提示VFX

	public GameObject NYrewardList;

	/// <summary>
	/// Replaced in Start by everything under Resources/Character, so values assigned in the
	/// inspector are discarded.
	/// </summary>
	public GameObject[] charList;//可以轉蛋出來的角色
	//轉蛋型態圖示
	public Image gachaIcon;
	public Sprite[] gachaIcons;
	/// <summary>
	/// Index 0 is the coinNum reward and 1 the G coin reward; 2 is used by BtnRedeemChangOnPress; 3
	/// to 9 match char_91 to char_97 in order.
	/// </summary>
	public Sprite[] NYRewardSprite;
	//轉蛋按鈕
	public Image[] btnGachaImage;
	public Sprite[] btnGachaSprite;
	//轉蛋說明
	public Text txtGachaInfo;
	//playerData
	PlayerSetting playerSetting;
	//暫存隨機出來的角色
	GameObject tempChar;
	/// <summary>
	/// Controller of the last drawn prefab; UpdateInfo reads it, so a draw must happen first.
	/// </summary>
	PlayerController tempCharController;

	void Start () {
		// GachaCharacter draws from this array by index.
		charList = Resources.LoadAll("Character", typeof(GameObject)).Cast<GameObject>().ToArray();
		//存取playerSetting
		playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
		gachaCheckEventChar = GetComponent<GachaCheckEventChar>();
		txtPrice.text = "x " + price;
		txtPrice10.text = "x " + price * 10;
		// These labels are only refreshed later by the G coin and mode 10 paths.
		GameObject.Find("txt_Gcoin").GetComponent<Text>().text = playerSetting.GcoinNum.ToString();
		GameObject.Find("txt_NYcoin").GetComponent<Text>().text = playerSetting.NYcoinNum.ToString();
	}
	
	
	void Update () {
		// Holding 9 runs game time at ten times normal speed; releasing the key sets it back to 1.
		if(Input.GetKey("9")){
			Time.timeScale = 10;
		}
		if(Input.GetKeyUp("9")){
			Time.timeScale = 1;
		}
		// Key 1 marks char_91 to char_97 unlocked, raises each of their ranks by one, and clears
		// isEvolution for char_50 to char_57.
		if(Input.GetKeyDown("1")){
			gachaCheckEventChar.CheckRedeemButtons();
			gachaCheckEventChar.UpdateCharData();
			for(int i = 0; i < 7 ; i ++){
				string tempString = "char_" + (91 + i)  +  "rank";
				string tempString2 = "char_" + (91 + i)  +  "isUnlock";
				PlayerPrefs.SetInt(tempString2 , 1);
				PlayerPrefs.SetInt(tempString , PlayerPrefs.GetInt(tempString) + 1);
			}
				PlayerPrefs.SetInt("char_" + 50  +  "isEvolution" , 0);
				PlayerPrefs.SetInt("char_" + 51  +  "isEvolution" , 0);
				PlayerPrefs.SetInt("char_" + 52  +  "isEvolution" , 0);
				PlayerPrefs.SetInt("char_" + 53  +  "isEvolution" , 0);
				PlayerPrefs.SetInt("char_" + 54  +  "isEvolution" , 0);
				PlayerPrefs.SetInt("char_" + 55  +  "isEvolution" , 0);
				PlayerPrefs.SetInt("char_" + 56  +  "isEvolution" , 0);
				PlayerPrefs.SetInt("char_" + 57  +  "isEvolution" , 0);

			
		}
		// Key 2 locks char_91 to char_97 and sets their ranks to 0.
		if(Input.GetKeyDown("2")){
			gachaCheckEventChar.CheckRedeemButtons();
			gachaCheckEventChar.UpdateCharData();
			for(int i = 0; i < 7 ; i ++){
				string tempString = "char_" + (91 + i)  +  "rank";
				string tempString2 = "char_" + (91 + i)  +  "isUnlock";
				PlayerPrefs.SetInt(tempString2 , 0);
				PlayerPrefs.SetInt(tempString , 0);
			}
			
		}
	}
	//轉蛋10次呼叫的function
	public void BtnGacha10OnPress(){
		// The first pull plus nine pulls from BtnGachaSkipOnPress gives ten in total.
		GachaChance = 9;
	}
	//轉蛋1次呼叫的function
	public void BtnGacha1OnPress(){
		GachaChance = 0;
	}
	//每次開始轉蛋就會產生一個新角色
	public void BtnGachaOnPress(int chance){
		//一般轉蛋
		if(gachaModeID == 0){
			// chance multiplies the cost in this check; pulls started from the skip button pass 1.
			if(playerSetting.coinNum >= price * chance){
				Debug.Log("Gacha Start!");
				canvasGacha.SetActive(true);
				// The short animation is used while extra pulls are owed; a single pull gets the
				// full animation.
				if(GachaChance > 0){
					canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_short",0,0);
				}else{
					canvasGacha.GetComponent<Animator>().Play("canvasGacha_active");
				}
				// GachaID 0 turns off the evolution roll.
				GachaCharacter(0);
				//扣錢
				playerSetting.coinNum -= price;
				//存檔
				playerSetting.UpdateCoins();
				playerSetting.SaveData();
			}
			else{
				Instantiate(VFXNotEnoughCoins, new Vector3(0, 0, 0), transform.rotation);
			}
		}else if(gachaModeID == 10){
			// Needs player level 5 and at least chance NYcoins, but each pull spends exactly one
			// NYcoin.
			if(playerSetting.playerLevel >= 5){
				if(playerSetting.NYcoinNum >= chance ){
					gachaCheckEventChar.UpdateRedeemCount(1);
					gachaCheckEventChar.CheckRedeemButtons();
					gachaCheckEventChar.UpdateCharData();
					canvasGacha.SetActive(true);
					// The float Random.Range can return any value from 0 to 100 inclusive. Each
					// else-if bound is cumulative, so each band's share is its bound minus the
					// previous bound. For example, 50.0 fails the checks against 28 and 48, then
					// passes the one against 56 and grants 999. Anything at or above 99.1, about
					// 0.9%, falls to the last branch.
					float rnd = Random.Range(0f, 100f);
					if(rnd < 28){//信仰之力  28%
						charIcon.sprite = NYRewardSprite[0];
						canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
						txtcharName.text = "得到信仰之力 x 9";
						playerSetting.AddCoins(9);
					}else if(rnd < 48){//信仰之力  20%
						charIcon.sprite = NYRewardSprite[0];
						canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
						txtcharName.text = "得到信仰之力 x 99";
						playerSetting.AddCoins(99);
					}else if(rnd < 56){//信仰之力  8%
						charIcon.sprite = NYRewardSprite[0];
						canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
						txtcharName.text = "得到信仰之力 x 999";
						playerSetting.AddCoins(999);
					}else if(rnd < 58){//信仰之力  2%
						charIcon.sprite = NYRewardSprite[0];
						canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
						txtcharName.text = "得到信仰之力 x 9999";
						playerSetting.AddCoins(9999);
					}else if(rnd < 78){//G幣 20%
						charIcon.sprite = NYRewardSprite[1];
						canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
						txtcharName.text = "得到G幣 x 1";
						playerSetting.AddGCoins(1);
					}else if(rnd < 89){//G幣 11%
						charIcon.sprite = NYRewardSprite[1];
						canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
						txtcharName.text = "得到G幣 x 5";
						playerSetting.AddGCoins(5);
					}else if(rnd < 93){//G幣 4%
						charIcon.sprite = NYRewardSprite[1];
						canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
						txtcharName.text = "得到G幣 x 10";
						playerSetting.AddGCoins(10);
					}else if(rnd < 94.3f){//G幣 1.3%
						charIcon.sprite = NYRewardSprite[1];
						canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
						txtcharName.text = "得到G幣 x 50";
						playerSetting.AddGCoins(50);
					}else if(rnd < 95.3f){//兔兔小刺 1%
						charIcon.sprite = NYRewardSprite[3];
						canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
						txtcharName.text = "得到 [限定]兔兔小刺 x 1";
						PlayerPrefs.SetInt("char_91isUnlock" , 1);
						int tempRank = PlayerPrefs.GetInt("char_91rank");
						PlayerPrefs.SetInt("char_91rank" , tempRank + 1);
					}else if(rnd < 96.3f){//兔兔小毒 1%
						charIcon.sprite = NYRewardSprite[4];
						canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
						txtcharName.text = "得到 [限定]兔兔小毒 x 1";
						PlayerPrefs.SetInt("char_92isUnlock" , 1);
						int tempRank = PlayerPrefs.GetInt("char_92rank");
						PlayerPrefs.SetInt("char_92rank" , tempRank + 1);
					}else if(rnd < 96.8f){//兔兔小拳 0.5%
						charIcon.sprite = NYRewardSprite[5];
						canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
						txtcharName.text = "得到 [限定]兔兔小拳 x 1";
						PlayerPrefs.SetInt("char_93isUnlock" , 1);
						int tempRank = PlayerPrefs.GetInt("char_93rank");
						PlayerPrefs.SetInt("char_93rank" , tempRank + 1);
					}
					else if(rnd < 97.8f){//兔兔小火 1%
						charIcon.sprite = NYRewardSprite[6];
						canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
						txtcharName.text = "得到 [限定]兔兔小火 x 1";
						PlayerPrefs.SetInt("char_94isUnlock" , 1);
						int tempRank = PlayerPrefs.GetInt("char_94rank");
						PlayerPrefs.SetInt("char_94rank" , tempRank + 1);
					}
					else if(rnd < 98.7f){//兔兔小冰 
						charIcon.sprite = NYRewardSprite[7];
						canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
						txtcharName.text = "得到 [限定]兔兔小冰 x 1";
						PlayerPrefs.SetInt("char_95isUnlock" , 1);
						int tempRank = PlayerPrefs.GetInt("char_95rank");
						PlayerPrefs.SetInt("char_95rank" , tempRank + 1);
					}
					else if(rnd < 99.1f){//兔兔小劍
						charIcon.sprite = NYRewardSprite[8];
						canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
						txtcharName.text = "得到 [限定]兔兔小劍 x 1";
						PlayerPrefs.SetInt("char_96isUnlock" , 1);
						int tempRank = PlayerPrefs.GetInt("char_96rank");
						PlayerPrefs.SetInt("char_96rank" , tempRank + 1);
					}
					else{//兔兔小雷
						charIcon.sprite = NYRewardSprite[9];
						canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
						txtcharName.text = "得到 [限定]兔兔小雷 x 1";
						PlayerPrefs.SetInt("char_97isUnlock" , 1);
						int tempRank = PlayerPrefs.GetInt("char_97rank");
						PlayerPrefs.SetInt("char_97rank" , tempRank + 1);
					}
					// The whole reward table runs before this charge, and the labels are then
					// refreshed from PlayerSetting.
					playerSetting.NYcoinNum -= 1;
					GameObject.Find("txt_Gcoin").GetComponent<Text>().text = playerSetting.GcoinNum.ToString();
					GameObject.Find("txt_NYcoin").GetComponent<Text>().text = playerSetting.NYcoinNum.ToString();
					//存檔
					playerSetting.UpdateCoins();
					playerSetting.SaveData();
				}
				else{
					Instantiate(VFXNotEnoughCoins3, new Vector3(0, 0, 0), transform.rotation);
				}
			}else{
					Instantiate(VFXNotEnoughLevel, new Vector3(0, 0, 0), transform.rotation);
				}
			
		}else if(gachaModeID == 1){
			// GachaID 1 turns on the 10% evolution roll inside GachaCharacter.
			if(playerSetting.GcoinNum >= GCoin * chance){
				Debug.Log("Gacha Start!");
				canvasGacha.SetActive(true);
				if(GachaChance > 0){
					canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_short",0,0);
				}else{
					canvasGacha.GetComponent<Animator>().Play("canvasGacha_active");
				}
				GachaCharacter(1);
				//扣錢
				playerSetting.GcoinNum -= GCoin;
				GameObject.Find("txt_Gcoin").GetComponent<Text>().text = playerSetting.GcoinNum.ToString();
				//存檔
				playerSetting.UpdateCoins();
				playerSetting.SaveData();
			}
			else{
				Instantiate(VFXNotEnoughCoins2, new Vector3(0, 0, 0), transform.rotation);
			}
		}else if(gachaModeID > 1){
			if(playerSetting.GcoinNum >= GCoin2 * chance){
				Debug.Log("Gacha Start!");
				canvasGacha.SetActive(true);
				if(GachaChance > 0){
					canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_short",0,0);
				}else{
					canvasGacha.GetComponent<Animator>().Play("canvasGacha_active");
				}
				GachaCharacter(1);
				//扣錢
				playerSetting.GcoinNum -= GCoin2;
				GameObject.Find("txt_Gcoin").GetComponent<Text>().text = playerSetting.GcoinNum.ToString();
				//存檔
				playerSetting.UpdateCoins();
				playerSetting.SaveData();
			}
			else{
				Instantiate(VFXNotEnoughCoins2, new Vector3(0, 0, 0), transform.rotation);
			}
		}
	}
	/// <summary>
	/// While pulls are owed, this runs another pull and then lowers the count; at zero it plays the
	/// quit animation. After a 10x press, nine presses pull and the tenth closes the canvas.
	/// </summary>
	public void BtnGachaSkipOnPress(){
		if(GachaChance > 0){
			BtnGachaOnPress(1);
			GachaChance--;
		}else{
			canvasGacha.GetComponent<Animator>().Play("canvasGacha_quit");
		}
	}
	//轉蛋邏輯
	void GachaCharacter(int GachaID){
		//存取隨機出來的角色資料
		int rnd = Random.Range(1,charList.Length);
		// Integer Random.Range excludes its upper bound and starts here at 1, so index 0 is never
		// drawn. With 20 prefabs, rnd ranges from 1 to 19.
		tempChar = charList[rnd];
		tempCharController = tempChar.GetComponent<PlayerController>();
		// Redraws until the prefab's isGacha flag is set. The loop only ends if at least one
		// prefab at index 1 or above has that flag.
		while(!tempCharController.isGacha){
			rnd = Random.Range(1,charList.Length);
			tempChar = charList[rnd];
			tempCharController = tempChar.GetComponent<PlayerController>();
		}
		Debug.Log("random ID = " + rnd);
		// The icon comes from the prefab's child object named char00.
		charIcon.sprite = tempChar.transform.Find("char00").GetComponent<SpriteRenderer>().sprite;
		//字卡
		int curRank = PlayerPrefs.GetInt("char_" + tempCharController.playerID.ToString("00")  +  "rank");
		txtcharName.text = tempCharController.charName + "(等級 " + (curRank+1) + ")";
		//進化
		//存取可否進化資料
		if(tempCharController.isEvolutionable && GachaID == 1){
			// Random.Range(0,100) gives 0 to 99, so values below 10 make a 10% chance. A hit swaps
			// the icon and stores isEvolution = 1.
			int rndEvolution = Random.Range(0,100);
			if(rndEvolution < 10){
				charIcon.sprite = tempCharController.ImgEvolution;
				PlayerPrefs.SetInt("char_" + tempCharController.playerID.ToString("00")  +  "isEvolution" , 1);
			}
		 }
		//存取角色資料
		int curChar = PlayerPrefs.GetInt("char_" + tempCharController.playerID.ToString("00") + "isUnlock");
		// A first draw only unlocks the character and leaves its rank unchanged. A repeat raises
		// the stored rank: stored 2, shown as 等級 3, becomes 3.
		if(curChar == 0){
			//解鎖
			PlayerPrefs.SetInt("char_" + tempCharController.playerID.ToString("00") + "isUnlock" , 1);
			canvasGacha.GetComponent<Animator>().SetBool("isLevelUp", false);
		}
		//已解鎖
		else{
			//升等
			PlayerPrefs.SetInt("char_" + tempCharController.playerID.ToString("00") + "rank" , curRank+1);
			canvasGacha.GetComponent<Animator>().SetBool("isLevelUp", true);
		}
	}
	public void UpdateInfo(){
		// Re-reads the rank after GachaCharacter has raised it, so a repeat draw now shows the new
		// level.
		int curRank = PlayerPrefs.GetInt("char_" + tempCharController.playerID.ToString("00")  +  "rank");
		txtcharName.text = tempCharController.charName + "(等級 " + (curRank+1) + ")";
	}

	IEnumerator UpdateCharacterInfo(){
		if(gachaModeID > 0){
			yield return new WaitForSeconds (1);
		}else{
			yield return new WaitForSeconds (6);
		}
	}
	public void BtnBackOnPress(){
		// Saves before leaving, then plays the mask animation that loadLevelAdd later closes.
		playerSetting.SaveData();
		GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
		StartCoroutine(loadLevelAdd("ui01_select_level" ,"ui03_gacha"));
    }

    IEnumerator loadLevelAdd(string levelName , string UnLevelName)
    {
        // The half-second wait lets the mask animation play before the gacha scene is unloaded
        // asynchronously and the select scene is loaded additively.
        yield return new WaitForSeconds(0.5f);
        if (UnLevelName != null)
        {
            SceneManager.UnloadSceneAsync(UnLevelName);
        }
        SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
		GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_quit");
    }
	/// <summary>
	/// The index wraps around at both ends: with three modes, left from 0 goes to 2, and right from
	/// 2 goes back to 0.
	/// </summary>
	public void BtnSelectGachaMode(bool isLeft){
		if(isLeft){
			gachaModeIndex -= 1;
			if(gachaModeIndex < 0){
				gachaModeIndex = gachaModes.Length - 1;
			}
			gachaModeID = gachaModes[gachaModeIndex];
		}else{
			gachaModeIndex += 1;
			if(gachaModeIndex > gachaModes.Length - 1){
				gachaModeIndex = 0;
			}
			gachaModeID = gachaModes[gachaModeIndex];
		}
		// Mode IDs other than 0, 1 and 10 keep whatever UI the previous mode set.
		switch(gachaModeID){
			case 0://一般轉蛋
			NYrewardList.SetActive(false);
			gachaIcon.sprite = gachaIcons[9];
			GameObject.Find("Canvas").GetComponent<Animator>().Play("canvasGachaRock_active",0,0);
			txtPrice.text = "x " + price;
			txtPrice10.text = "x " + price * 10;
			btnGachaImage[0].sprite = btnGachaSprite[0];
			// With two buttons visible, the first sits at x = -160; mode 10 centres it at 0 and
			// hides the second.
			btnGachaImage[0].rectTransform.anchoredPosition=new Vector2(-160,btnGachaImage[0].rectTransform.anchoredPosition.y);
			btnGachaImage[1].sprite = btnGachaSprite[0];
			btnGachaImage[1].gameObject.SetActive(true);
			break;
			case 1:
			NYrewardList.SetActive(false);
			txtGachaInfo.text = "有機會得到限定角色";
			gachaIcon.sprite = gachaIcons[0];
			GameObject.Find("Canvas").GetComponent<Animator>().Play("canvasGachaRock_active2");
			txtPrice.text = "x " + GCoin;
			txtPrice10.text = "x " + GCoin * 10;
			btnGachaImage[0].sprite = btnGachaSprite[1];
			btnGachaImage[0].rectTransform.anchoredPosition=new Vector2(-160,btnGachaImage[0].rectTransform.anchoredPosition.y);
			btnGachaImage[1].sprite = btnGachaSprite[1];
			btnGachaImage[1].gameObject.SetActive(true);
			break;
			case 10:
			NYrewardList.SetActive(true);
			txtGachaInfo.text = "中秋月餅大抽獎";
			gachaIcon.sprite = gachaIcons[10];
			GameObject.Find("Canvas").GetComponent<Animator>().Play("canvasGachaRock_active2",0,0);
			// Mode 10 always shows a cost of 1 and 10, whatever the price fields hold.
			txtPrice.text = "x " + 1;
			txtPrice10.text = "x " + 10;
			btnGachaImage[0].sprite = btnGachaSprite[2];
			btnGachaImage[0].rectTransform.anchoredPosition=new Vector2(0,btnGachaImage[0].rectTransform.anchoredPosition.y);
			btnGachaImage[1].gameObject.SetActive(false);
			break;
		}
	}
	/// <summary>
	/// Takes one rank from each of char_91 to char_97 and locks any whose rank drops to 0 or below.
	/// It then grants char_90 between 1 and 10 ranks, because Random.Range(1,11) excludes 11.
	/// </summary>
	public void BtnRedeemChangOnPress(){
		canvasGacha.SetActive(true);
		for(int i = 0; i < 7 ; i ++)
			{
				string tempString = "char_" + (91 + i)  +  "rank";
				PlayerPrefs.SetInt(tempString , PlayerPrefs.GetInt(tempString) - 1);
				if(PlayerPrefs.GetInt(tempString) <= 0){
					string tempString2 = "char_" + (91 + i)  +  "isUnlock";
					PlayerPrefs.SetInt(tempString2 , 0);
				}
				// These refresh calls sit inside the loop, so they run seven times, once per
				// character.
				gachaCheckEventChar.UpdateRedeemCount(0);
				gachaCheckEventChar.CheckRedeemButtons();
				gachaCheckEventChar.UpdateCharData();
			}
		int rnd = Random.Range(1,11);
		charIcon.sprite = NYRewardSprite[2];
		canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
		txtcharName.text = "得到 [天兵]嫦娥 x " + rnd;
		PlayerPrefs.SetInt("char_90isUnlock" , 1);
		int tempRank = PlayerPrefs.GetInt("char_90rank");
		PlayerPrefs.SetInt("char_90rank" , tempRank + rnd);
	}
	public void BtnRedeemEventChar(){
		canvasGacha.SetActive(true);
		// Lowers the redeem count by 50, then grants one of seven limited characters.
		// Random.Range(1,8) gives 1 to 7 with equal odds, and case n maps to char_9n and sprite
		// index n+2.
		gachaCheckEventChar.UpdateRedeemCount(-50);
		gachaCheckEventChar.CheckRedeemButtons();
			gachaCheckEventChar.UpdateCharData();
		int rnd = Random.Range(1,8);
		switch(rnd){
			case 1:
				charIcon.sprite = NYRewardSprite[3];
				canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
				txtcharName.text = "得到 [限定]兔兔小刺 x 1";
				PlayerPrefs.SetInt("char_91isUnlock" , 1);
				int tempRank = PlayerPrefs.GetInt("char_91rank");
				PlayerPrefs.SetInt("char_91rank" , tempRank + 1);
			break;
			case 2:
				charIcon.sprite = NYRewardSprite[4];
				canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
				txtcharName.text = "得到 [限定]兔兔小毒 x 1";
				PlayerPrefs.SetInt("char_92isUnlock" , 1);
				tempRank = PlayerPrefs.GetInt("char_92rank");
				PlayerPrefs.SetInt("char_92rank" , tempRank + 1);
			break;
			case 3:
				charIcon.sprite = NYRewardSprite[5];
				canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
				txtcharName.text = "得到 [限定]兔兔小拳 x 1";
				PlayerPrefs.SetInt("char_93isUnlock" , 1);
				tempRank = PlayerPrefs.GetInt("char_93rank");
				PlayerPrefs.SetInt("char_93rank" , tempRank + 1);
			break;
			case 4:
				charIcon.sprite = NYRewardSprite[6];
				canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
				txtcharName.text = "得到 [限定]兔兔小火 x 1";
				PlayerPrefs.SetInt("char_94isUnlock" , 1);
				tempRank = PlayerPrefs.GetInt("char_94rank");
				PlayerPrefs.SetInt("char_94rank" , tempRank + 1);
			break;
			case 5:
				charIcon.sprite = NYRewardSprite[7];
				canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
				txtcharName.text = "得到 [限定]兔兔小冰 x 1";
				PlayerPrefs.SetInt("char_95isUnlock" , 1);
				tempRank = PlayerPrefs.GetInt("char_95rank");
				PlayerPrefs.SetInt("char_95rank" , tempRank + 1);
			break;
			case 6:
				charIcon.sprite = NYRewardSprite[8];
				canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
				txtcharName.text = "得到 [限定]兔兔小劍 x 1";
				PlayerPrefs.SetInt("char_96isUnlock" , 1);
				tempRank = PlayerPrefs.GetInt("char_96rank");
				PlayerPrefs.SetInt("char_96rank" , tempRank + 1);
			break;
			case 7:
				charIcon.sprite = NYRewardSprite[9];
				canvasGacha.GetComponent<Animator>().Play("canvasGacha_active_NY",0,0);
				txtcharName.text = "得到 [限定]兔兔小雷 x 1";
				PlayerPrefs.SetInt("char_97isUnlock" , 1);
				tempRank = PlayerPrefs.GetInt("char_97rank");
				PlayerPrefs.SetInt("char_97rank" , tempRank + 1);
			break;
			
		}
	}
	/// <summary>
	/// Shows the canvas passed in by the button and plays its opening animation.
	/// </summary>
	public void BtnEventInfoOnPress(GameObject canvas){
		canvas.SetActive(true);
		canvas.GetComponent<Animator>().Play("canvasEventInfo_active");
		
	}

}
