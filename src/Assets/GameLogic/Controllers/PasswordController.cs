/*
 * Turns keypad presses into a digit string and redeems it as a gift code. Each InputPassword call
 * either clears the buffer or appends a digit, then CheckPassword compares the whole buffer
 * against fixed codes. A matching code can grant coins, G coins, event coins, a character unlock
 * or the ad-removal flag through the PlayerSetting cached in Start. Most codes record their claim
 * under the PlayerPrefs key "gift" plus the code, so they pay out once per saved profile.
 * ShowMsgbox gives the visible feedback with a sound and an animated message box.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PasswordController : MonoBehaviour {

	/// <summary>
	/// Digits typed so far. It is public, so Unity serializes it, and a value set in the Inspector
	/// becomes the starting buffer. It is reset only by pressing ID 0, never after a successful
	/// match.
	/// </summary>
	public string passwordSlog;

	/// <summary>
	/// Message box that ShowMsgbox turns on. It needs an Animator with a canvasGetGift_active state
	/// and a child at msg_box/text that holds a UI Text.
	/// </summary>
	public GameObject msgboxGetGift;
	/// <summary>
	/// Clip played once for every message shown.
	/// </summary>
	public AudioClip VFXGetGift;

	/// <summary>
	/// Holds the last roll from RandomCoins. The event-coin cases read it on the next lines, so the
	/// roll has to come before both the grant and the message for the two amounts to match.
	/// </summary>
	int randomCoin;

	PlayerSetting playerSetting;

	/// <summary>
	/// Cached once because every reward branch calls into it. GameObject.Find only sees active
	/// objects, so CanvasPlayerSetting must be active when this runs, and a press handled before
	/// Start would reach a null reference.
	/// </summary>
	void Start() {
		playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
	}

	/// <summary>
	/// Empty; all work is driven by button input.
	/// </summary>
	void Update() {
	}

	/// <summary>
	/// Called once per keypad press. The ID is appended as its decimal text, so ID 7 adds "7". ID 0
	/// is the clear key, so the digit 0 can never be typed, and none of the codes below contains
	/// it.
	/// </summary>
	public void InputPassword(int ID) {

		if(ID == 0) {
			passwordSlog = string.Empty;
		} else {
			passwordSlog += ID.ToString();
		}
		
		// The check runs after every press, so a code fires as soon as the buffer equals it. For
		// example, typing the 30-digit code passes through "13131313" at the eighth press, which
		// is a code of its own. A match does not clear the buffer, so later presses keep appending
		// and match nothing until ID 0 is pressed.
		CheckPassword();
	}

	private void CheckPassword() {

		// Exact string match only; any partial or unknown buffer falls to default and nothing
		// happens.
		switch (passwordSlog)
		{
			default:
				break;

			//common update gift
			case "12345":
			case "14756":
			case "51348":
				// PlayerPrefs.GetInt returns 0 for a key that was never set, so an unclaimed code
				// reads 0. Writing 1 after the grant makes a second entry of the same code do
				// nothing. Every code in a shared case has its own key, so each of these three can
				// be claimed once.
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					playerSetting.AddCoins(100);
					ShowMsgbox("得到 信仰之力 x 100");
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "642187":
			case "546872":
			case "768431":
			case "254678":
			case "436158":
				// Same once-only pattern as above; only the amount differs per group (100, 500,
				// 1000, 2000, 5000, 10000 coins).
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					playerSetting.AddCoins(500);
					ShowMsgbox("得到 信仰之力 x 500");
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "645127":
			case "874512":
			case "641254":
			case "857421":
			case "125874":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					playerSetting.AddCoins(1000);
					ShowMsgbox("得到 信仰之力 x 1000");
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "1364587":
			case "4512647":
			case "6451254":
			case "1546487":
			case "6125487":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					playerSetting.AddCoins(2000);
					ShowMsgbox("得到 信仰之力 x 2000");
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "51248764":
			case "13654875":
			case "52168742":
			case "36521478":
			case "78654132":
			case "13457685":
			case "45764314":
			case "46464646":
			case "64134672":
			case "34618724":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					playerSetting.AddCoins(5000);
					ShowMsgbox("得到 信仰之力 x 5000");
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "12467824":
			case "134646764":
			case "134687846":
			case "647146134":
			case "64871461":
				// These codes only show the ended-event message and never write their gift key, so
				// the message appears again every time one is entered.
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("聖誕活動已結束!");
				}
			break;
			case "348724613":
			case "613487653":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					playerSetting.AddCoins(10000);
					ShowMsgbox("得到 信仰之力 x 10000");
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "46514567":
			case "13458725":
			case "13468548":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					// G coins go through AddGCoins, a separate balance from the AddCoins rewards
					// above.
					playerSetting.AddGCoins(10);
					ShowMsgbox("得到 G幣 x 10");
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "34687154":
			case "15146784":
			case "34687146":
			case "13417878":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("聖誕活動已結束!");
				}
			break;
			case "84624":
			case "81272":
			case "86321":
			case "86421":
			case "81247":
			case "134878":
			case "487141":
			case "648741":
			case "316787":
			case "164324":
			case "4314824":
			case "4314878":
			case "6432148":
			case "3184787":
			case "3148784":
				// Like the other ended-event groups, this only shows a message; nothing is granted
				// or recorded.
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("新年活動已結束!");
				}
			break;
			// This case has no gift-key check, so it grants 9999 coins and 99 G coins on every
			// match. The key it writes is never read back in this code.
			case "131313131313131313131313131313":
					playerSetting.AddCoins(9999);
					playerSetting.AddGCoins(99);
					ShowMsgbox("毒己中, 再見!");
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
			break;

			//poch10 update gift
			case "24876457":
				// Character codes set char_NNisUnlock to 1 and raise char_NNrank by one. An unset
				// rank reads 0, so a first unlock gives rank 1, while a character that is already
				// owned goes one rank higher.
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 遊俠");
					PlayerPrefs.SetInt("char_01isUnlock", 1);
					PlayerPrefs.SetInt("char_01rank", 
						PlayerPrefs.GetInt("char_01rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "32456785":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 力威船長");
					PlayerPrefs.SetInt("char_02isUnlock", 1);
					PlayerPrefs.SetInt("char_02rank", 
						PlayerPrefs.GetInt("char_02rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "15487654":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 風魔小太郎");
					PlayerPrefs.SetInt("char_03isUnlock", 1);
					PlayerPrefs.SetInt("char_03rank", 
						PlayerPrefs.GetInt("char_03rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "54521478":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 黑化警察");
					PlayerPrefs.SetInt("char_05isUnlock", 1);
					PlayerPrefs.SetInt("char_05rank", 
						PlayerPrefs.GetInt("char_05rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "62548741":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 鷹之刺客");
					PlayerPrefs.SetInt("char_06isUnlock", 1);
					PlayerPrefs.SetInt("char_06rank", 
						PlayerPrefs.GetInt("char_06rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "64125487":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 易大叔");
					PlayerPrefs.SetInt("char_07isUnlock", 1);
					PlayerPrefs.SetInt("char_07rank", 
						PlayerPrefs.GetInt("char_07rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "16487832":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 吸血鬼");
					PlayerPrefs.SetInt("char_09isUnlock", 1);
					PlayerPrefs.SetInt("char_09rank", 
						PlayerPrefs.GetInt("char_09rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "12124578":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 魔獸");
					PlayerPrefs.SetInt("char_10isUnlock", 1);
					PlayerPrefs.SetInt("char_10rank", 
						PlayerPrefs.GetInt("char_10rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "24545414":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 不死泥怪");
					PlayerPrefs.SetInt("char_11isUnlock", 1);
					PlayerPrefs.SetInt("char_11rank", 
						PlayerPrefs.GetInt("char_11rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "64215464":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 機械人");
					PlayerPrefs.SetInt("char_13isUnlock", 1);
					PlayerPrefs.SetInt("char_13rank", 
						PlayerPrefs.GetInt("char_13rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "12587458":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 魔牛戰士");
					PlayerPrefs.SetInt("char_14isUnlock", 1);
					PlayerPrefs.SetInt("char_14rank", 
						PlayerPrefs.GetInt("char_14rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "46783745":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 火爆拳士");
					PlayerPrefs.SetInt("char_15isUnlock", 1);
					PlayerPrefs.SetInt("char_15rank", 
						PlayerPrefs.GetInt("char_15rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "18642457":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 高級火法");
					PlayerPrefs.SetInt("char_17isUnlock", 1);
					PlayerPrefs.SetInt("char_17rank", 
						PlayerPrefs.GetInt("char_17rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "32456484":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 火神");
					PlayerPrefs.SetInt("char_18isUnlock", 1);
					PlayerPrefs.SetInt("char_18rank", 
						PlayerPrefs.GetInt("char_18rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "13131313":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 火狗");
					PlayerPrefs.SetInt("char_19isUnlock", 1);
					PlayerPrefs.SetInt("char_19rank", 
						PlayerPrefs.GetInt("char_19rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "13654878":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 高級冰法");
					PlayerPrefs.SetInt("char_21isUnlock", 1);
					PlayerPrefs.SetInt("char_21rank", 
						PlayerPrefs.GetInt("char_21rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "15151548":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 北極佬");
					PlayerPrefs.SetInt("char_22isUnlock", 1);
					PlayerPrefs.SetInt("char_22rank", 
						PlayerPrefs.GetInt("char_22rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "15648745":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 魔雪");
					PlayerPrefs.SetInt("char_23isUnlock", 1);
					PlayerPrefs.SetInt("char_23rank", 
						PlayerPrefs.GetInt("char_23rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "13645454":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 海賊");
					PlayerPrefs.SetInt("char_25isUnlock", 1);
					PlayerPrefs.SetInt("char_25rank", 
						PlayerPrefs.GetInt("char_25rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "15348756":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 亡靈戰士");
					PlayerPrefs.SetInt("char_26isUnlock", 1);
					PlayerPrefs.SetInt("char_26rank", 
						PlayerPrefs.GetInt("char_26rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "64873154":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 戰神");
					PlayerPrefs.SetInt("char_27isUnlock", 1);
					PlayerPrefs.SetInt("char_27rank", 
						PlayerPrefs.GetInt("char_27rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "14147874":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 雷神學徒");
					PlayerPrefs.SetInt("char_29isUnlock", 1);
					PlayerPrefs.SetInt("char_29rank", 
						PlayerPrefs.GetInt("char_29rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "25487854":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 雷魔士");
					PlayerPrefs.SetInt("char_30isUnlock", 1);
					PlayerPrefs.SetInt("char_30rank", 
						PlayerPrefs.GetInt("char_30rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
			case "54875421":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					ShowMsgbox("得到 高級雷法");
					PlayerPrefs.SetInt("char_31isUnlock", 1);
					PlayerPrefs.SetInt("char_31rank", 
						PlayerPrefs.GetInt("char_31rank") + 1);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;

			// poch12
			case "1684642":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					// This gift needs isCloseAD on PlayerSetting to equal 1. Otherwise only a log
					// line is written and the gift key stays 0, so the same code can be redeemed
					// later once the flag is set. This case reports only through Debug.Log, so no
					// sound or message box appears.
					if (playerSetting.isCloseAD == 1)
					{
						Debug.Log("(VIP)得到 美猴王 x 1");
						PlayerPrefs.SetInt("char_88isUnlock", 1);
						PlayerPrefs.SetInt("char_88rank", 
							PlayerPrefs.GetInt("char_88rank") + 1);
						PlayerPrefs.SetInt("gift" + passwordSlog, 1);
					}
					else
						Debug.Log("(VIP禮物) - 換領失敗.");
				} else
					Debug.Log("已領取");
			break;

			//中秋斬7換領月餅幣
			case "54784532":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					// Random.Range with int arguments excludes the upper bound, so RandomCoins(5,
					// 21) yields 5 to 20 inclusive. That same randomCoin value is then both
					// granted and shown.
					RandomCoins(5, 21);
					playerSetting.AddNYcoins(randomCoin);
					ShowMsgbox("得到 月餅幣 x " + randomCoin);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				} else
					Debug.Log("已領取");
			break;
			case "43248741":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					RandomCoins(5, 21);
					playerSetting.AddNYcoins(randomCoin);
					ShowMsgbox("得到 月餅幣 x " + randomCoin);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				} else
					Debug.Log("已領取");
			break;
			case "31543242":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					RandomCoins(5, 21);
					playerSetting.AddNYcoins(randomCoin);
					ShowMsgbox("得到 月餅幣 x " + randomCoin);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				} else
					Debug.Log("已領取");
			break;
			case "74561242":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					RandomCoins(5, 21);
					playerSetting.AddNYcoins(randomCoin);
					ShowMsgbox("得到 月餅幣 x " + randomCoin);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				} else
					Debug.Log("已領取");
			break;
			case "64234514":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					RandomCoins(5, 21);
					playerSetting.AddNYcoins(randomCoin);
					ShowMsgbox("得到 月餅幣 x " + randomCoin);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				} else
					Debug.Log("已領取");
			break;
			case "31424514":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					RandomCoins(5, 21);
					playerSetting.AddNYcoins(randomCoin);
					ShowMsgbox("得到 月餅幣 x " + randomCoin);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				} else
					Debug.Log("已領取");
			break;
			case "61348724":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					RandomCoins(5, 21);
					playerSetting.AddNYcoins(randomCoin);
					ShowMsgbox("得到 月餅幣 x " + randomCoin);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				} else
					Debug.Log("已領取");
			break;
			case "43147874":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					RandomCoins(5, 21);
					playerSetting.AddNYcoins(randomCoin);
					ShowMsgbox("得到 月餅幣 x " + randomCoin);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				} else
					Debug.Log("已領取");
			break;
			case "76432424":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					RandomCoins(5, 21);
					playerSetting.AddNYcoins(randomCoin);
					ShowMsgbox("得到 月餅幣 x " + randomCoin);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				} else
					Debug.Log("已領取");
			break;
			case "67643124":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					RandomCoins(5, 21);
					playerSetting.AddNYcoins(randomCoin);
					ShowMsgbox("得到 月餅幣 x " + randomCoin);
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				} else
					Debug.Log("已領取");
			break;
			case "61423421":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					// A fixed 100 event coins instead of a random roll; it is still once-only per
					// code.
					playerSetting.AddNYcoins(100);
					ShowMsgbox("得到 月餅幣 x 100");
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				} else
					Debug.Log("已領取");
			break;
			case "61324854":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					playerSetting.AddNYcoins(100);
					ShowMsgbox("得到 月餅幣 x 100");
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				} else
					Debug.Log("已領取");
			break;
			case "94624562":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					playerSetting.AddNYcoins(100);
					ShowMsgbox("得到 月餅幣 x 100");
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				} else
					Debug.Log("已領取");
			break;
			case "461348742":
				if (PlayerPrefs.GetInt("gift" + passwordSlog) == 0) {
					// The PlayerPrefs write and the field assignment keep the stored flag and the
					// running PlayerSetting in step. SaveData runs after both so it sees the
					// updated field, and the gift key is written last.
					ShowMsgbox("VIP補償");
					PlayerPrefs.SetInt("isCloseAD", 1);		//解鎖移除廣告功能
					playerSetting.isCloseAD = 1;			//變更PlayerSetting參數
					playerSetting.IAPAddCoins(8888);		//賬號附加購買資訊
					playerSetting.SaveData();				//存取PlayerSetting參數
					PlayerPrefs.SetInt("gift" + passwordSlog, 1);
				}
			break;
		}
	}

	/// <summary>
	/// Writes the shared randomCoin field instead of returning a value, so callers must read the
	/// field right after calling it.
	/// </summary>
	void RandomCoins(int low, int high) { randomCoin = Random.Range(low, high); }

	//顯示信息方塊
	void ShowMsgbox(string msg) {
		// Looks up MainGame on every call and needs an AudioSource on it. PlayOneShot lets
		// overlapping gift sounds play without cutting each other off.
		GameObject.Find("MainGame").GetComponent<AudioSource>().PlayOneShot(VFXGetGift);
		// Activation comes before Play because an Animator on an inactive object does not run
		// states.
		msgboxGetGift.SetActive(true);
		msgboxGetGift.GetComponent<Animator>().Play("canvasGetGift_active");
		// The text is replaced on each call, so a quick second gift overwrites the first message
		// in the same box.
		msgboxGetGift.transform.Find("msg_box/text").GetComponent<Text>().text = msg;
	}
	
}
