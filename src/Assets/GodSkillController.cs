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
		
	}

	void Update () {
		
	}

	public void BtnSkill1OnPress(){
		MainGame maingame = GetComponent<MainGame>();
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
