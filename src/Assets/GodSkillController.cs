/*
 * Runs two skill buttons on cooldown. A press fires the skill, disables its button and starts its
 * timer. Each frame, Update counts both timers down through CountDown, which re-enables the button
 * and hides its seconds label once the timer reaches zero. Start must run before any press or
 * frame, because it finds the buttons and labels by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class GodSkillController : MonoBehaviour {

	public float skill1curCD = 0;
	public int skill1CD;
	public float skill2curCD = 0;
	public int skill2CD;
	public bool isSkill1Enabled;
	public bool isSkill2Enabled;
	public GameObject VFXSkill1;
	public GameObject VFXSkill2;
	private Button BtnSkill1;
	private Button BtnSkill2;
	private Text txtSkill1CD;
	private Text txtSkill2CD;

	void Start () {
		BtnSkill1 = GameObject.Find("btn_skill1").GetComponent<Button>();
		BtnSkill2 = GameObject.Find("btn_skill2").GetComponent<Button>();
		txtSkill1CD = BtnSkill1.transform.Find("txt_skill1_cd").GetComponent<Text>();
		txtSkill2CD = BtnSkill2.transform.Find("txt_skill2_cd").GetComponent<Text>();
	}

	void Update () {
		skill1curCD = CountDown(skill1curCD, BtnSkill1, txtSkill1CD, ref isSkill1Enabled);
		skill2curCD = CountDown(skill2curCD, BtnSkill2, txtSkill2CD, ref isSkill2Enabled);
	}

	//冷卻倒數 歸0後按鈕可再使用
	float CountDown(float curCD, Button btn, Text txtCD, ref bool isEnabled){
		if(curCD > 0){
			curCD -= Time.deltaTime;
			// Shows whole seconds rounded up, so 2.3 seconds left reads "3" and 0.1 reads "1".
			txtCD.text = ((int)curCD + 1).ToString();
			if(curCD <= 0){
				curCD = 0;
				btn.interactable = true;
				isEnabled = true;
				txtCD.gameObject.SetActive(false);
			}
		}
		return curCD;
	}

	public void BtnSkill1OnPress(){
		MainGame maingame = GetComponent<MainGame>();
		// Passes a fifth of max HP to UpdateHp, truncated to int; for example, 503 max HP gives
		// 100.
		float hp = maingame.playerMaxHP * 0.2f;
		maingame.UpdateHp((int)hp);
		Instantiate(VFXSkill1, transform.position, transform.rotation);
		BtnSkill1.interactable = false;
		isSkill1Enabled = false;
		skill1curCD = skill1CD;
		txtSkill1CD.gameObject.SetActive(true);
	}
	public void BtnSkill2OnPress(){
		Instantiate(VFXSkill2, transform.position, transform.rotation);
		BtnSkill2.interactable = false;
		isSkill2Enabled = false;
		skill2curCD = skill2CD;
		txtSkill2CD.gameObject.SetActive(true);
	}

}
