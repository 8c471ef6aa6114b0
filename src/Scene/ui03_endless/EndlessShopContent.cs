/*
 * Drives one entry of the endless shop. Ids starting with char_ are characters for sale and show
 * their price and level. All other ids are achievements, whose button state comes from the saved
 * top score of the chosen mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessShopContent : MonoBehaviour {
	public string contentID;
	public int reward;
	public int price;
	//成就需要的層數及模式
	public int wave;
	public bool isHard;
	CanvasEndless canvasEndless;

	void Start () {
		canvasEndless = GameObject.Find("CanvasEndless").GetComponent<CanvasEndless>();
		if(contentID.StartsWith("char_")){
			CheckShopState();
		}else{
			CheckAchievementState();
		}
	}

	public void CheckAchievementState(){
		int topScore = isHard ? PlayerPrefs.GetInt("endlessTopScoreHard") : PlayerPrefs.GetInt("endlessTopScore");
		// A claimed entry wins first; otherwise the reached wave decides. With wave 20 and a top
		// score of 25, an unclaimed entry shows imgGet and can be pressed.
		if(PlayerPrefs.GetInt(contentID) == 1){
			//已領取
			GetComponent<Image>().sprite = canvasEndless.imgDisable;
			GetComponent<Button>().interactable = false;
		}else if(topScore >= wave){
			GetComponent<Image>().sprite = canvasEndless.imgGet;
			GetComponent<Button>().interactable = true;
		}else{
			GetComponent<Image>().sprite = canvasEndless.imgLock;
			GetComponent<Button>().interactable = false;
		}
	}

	public void CheckShopState(){
		transform.Find("txt_price").GetComponent<Text>().text = price.ToString();
		if(PlayerPrefs.GetInt(contentID + "isUnlock") == 0){
			transform.Find("txt_level").GetComponent<Text>().text = "未解鎖";
		}else{
			// Rank is stored from 0, so a saved rank of 2 shows 等級 3; a missing unlock key reads
			// as 0 and shows 未解鎖.
			transform.Find("txt_level").GetComponent<Text>().text = "等級 " + (PlayerPrefs.GetInt(contentID + "rank") + 1);
		}
	}
}
