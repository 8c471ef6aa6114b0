/*
 * Fills the character select's detail texts and handles its buttons. Setting a team slot takes the
 * name of the button ScrollRectSnap has centred as the character id. Only if that character's
 * isUnlock pref is 1 does it put the character in the slot through PlayerSetting and save. Going
 * back saves, covers the screen with CanvasMask, and after half a second swaps this scene for the
 * level select before uncovering.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CharacterSelectController : MonoBehaviour {
	public Text txtCharRare;
	public Text txtCharSkillInfo;
	public Text txtCharName;
	public Text txtCharDPS;
	public Text txtCharLevel;

	public void UpdateCharRare(int rarely){
		// One star per rarity point, so 3 gives ★★★.
		txtCharRare.text = new string('★', rarely);
	}

	public void UpdateCharSkillInfo(string text){
		txtCharSkillInfo.text = text;
	}

	public void UpdateCharDPS(string name, int dps, int level){
		txtCharName.text = name;
		txtCharDPS.text = dps.ToString();
		txtCharLevel.text = level.ToString();
	}

	//把目前置中的角色放入隊伍
	public void BtnSetTeamOnPress(int slogID){
		ScrollRectSnap scrollRectSnap = GetComponent<ScrollRectSnap>();
		string charID = scrollRectSnap.bttn[scrollRectSnap.miniButtonNum].name;
		if(PlayerPrefs.GetInt("char_" + charID + "isUnlock") == 1){
			PlayerSetting playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
			playerSetting.UpdateChar(slogID, charID);
			playerSetting.SaveData();
		}
	}

	public void BtnBackOnPress(){
		GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>().SaveData();
		GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
		StartCoroutine(loadLevelAdd("ui01_select_level", "ui02_character_select"));
	}

	IEnumerator loadLevelAdd(string levelName, string UnLevelName){
		yield return new WaitForSeconds(0.5f);
		if (UnLevelName != null) {
			SceneManager.UnloadSceneAsync(UnLevelName);
		}
		// The additive load keeps the hub's CanvasPlayerSetting and CanvasMask, which these
		// methods find by name, alive across the swap.
		SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
		GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_quit");
	}
}
