/*
 * Every frame copies saved PlayerPrefs values into the UI: the redeem count, an "x N" rank label
 * for characters 91 to 97, and two buttons gated by those saves, so changes made elsewhere show
 * next frame.
 */
using UnityEngine;
using UnityEngine.UI;

//中秋活動 兌換點數及兔兔數量
public class GachaCheckEventChar : MonoBehaviour {
	public Button btnRedeemChang;
	public Button btnRedeemEventChar;
	public Text txtRedeemCount;
	public Text[] txtBunnyCounts;//char_91 ~ char_97

	//每幀刷新 顯示抽獎及兌換後的存檔
	void Update () {
		// Adding 0 changes nothing; the call only rereads and displays the stored count.
		UpdateRedeemCount(0);
		CheckRedeemButtons();
		UpdateCharData();
	}

	public void UpdateRedeemCount(int count){
		PlayerPrefs.SetInt("NYredeemCount", PlayerPrefs.GetInt("NYredeemCount") + count);
		txtRedeemCount.text = PlayerPrefs.GetInt("NYredeemCount").ToString();
	}

	public void CheckRedeemButtons(){
		bool isAllUnlock = true;
		for(int i = 0; i < 7; i++){
			if(PlayerPrefs.GetInt("char_" + (91 + i) + "isUnlock") == 0){
				isAllUnlock = false;
			}
		}
		btnRedeemChang.interactable = isAllUnlock;
		btnRedeemEventChar.interactable = PlayerPrefs.GetInt("NYredeemCount") >= 50;
	}

	public void UpdateCharData(){
		for(int i = 0; i < 7; i++){
			txtBunnyCounts[i].text = "x " + PlayerPrefs.GetInt("char_" + (91 + i) + "rank");
		}
	}
}
