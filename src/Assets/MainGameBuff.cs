/*
 * Totals party buffs once at Start. For each of six character IDs taken from PlayerSetting, it
 * loads that character's prefab from Resources and adds its drop-rate, attack and growth bonuses.
 * It then adds the coin bonus to MainGame's drop rate and writes one line for each nonzero bonus
 * to the buff label. The totals add to whatever the fields already hold, so each call adds the
 * bonuses again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainGameBuff : MonoBehaviour {

	public int coinsDropRateBuff;
	public int atkBuff;
	public int expBuff;

	private string tempPlayerName;
	private PlayerSetting playerSetting;
	private MainGame maingame;

	void Start () {
		playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
		maingame = GameObject.Find("MainGame").GetComponent<MainGame>();
		CheckCoinsDropRateBuff();
	}

	void Update () {
		
	}

	public void CheckCoinsDropRateBuff(){
		for (int i = 0; i < 6; i++) {
			tempPlayerName = playerSetting.charID[i];
			GameObject tempPlayerObj = Resources.Load<GameObject>("Character/" + tempPlayerName) ;
			if(tempPlayerObj.GetComponent<PlayerStatus>().isDropRateBuff){
				coinsDropRateBuff += 4;
				// An evolved drop-rate character gives 8 instead of 4, and an evolved attack
				// character gives 15 instead of 5.
				if(PlayerPrefs.GetInt("char_"+tempPlayerObj.GetComponent<PlayerController>().playerID+"isEvolution") == 1 ){
					coinsDropRateBuff += 4;
				}
			}
			if(tempPlayerObj.GetComponent<PlayerStatus>().isAtkBuff){
				atkBuff += 5;
				if(PlayerPrefs.GetInt("char_"+tempPlayerObj.GetComponent<PlayerController>().playerID+"isEvolution") == 1 ){
					atkBuff += 10;
				}
			}
			if(tempPlayerObj.GetComponent<PlayerStatus>().isExpBuff){
				expBuff += 5;
			}
		}
		maingame.plasticCoinDropRate += coinsDropRateBuff;
		string tempString1 = "\n 信仰之力出現率 + " + coinsDropRateBuff + "%";
		string tempString2 = "\n 攻擊力 + " + atkBuff + "%";
		string tempString3 = "\n 成長速度 + " + expBuff + "%";
		GameObject.Find("txt_coins_drop_rate_buff").GetComponent<Text>().text = string.Empty;
		if(coinsDropRateBuff > 0){
			GameObject.Find("txt_coins_drop_rate_buff").GetComponent<Text>().text += tempString1;
		}
		if(atkBuff > 0){
			GameObject.Find("txt_coins_drop_rate_buff").GetComponent<Text>().text += tempString2;
		}
		if(expBuff > 0){
			GameObject.Find("txt_coins_drop_rate_buff").GetComponent<Text>().text += tempString3;
		}
		Debug.Log("coinsDropRateBuff: +" + coinsDropRateBuff + "%");
	}
}
