/*
 * Carries one character's display data for its list button. On Awake it loads the prefab named
 * like this object and reads the saved rank from key char_ plus the two-digit playerID plus rank,
 * e.g. char_07rank, which reads 0 when the key is absent.
 */
using UnityEngine;

//角色清單按鈕上的角色資料
public class CharInfo : MonoBehaviour {
	public int rarely;
	public string skillInfo;
	public string skillInfoENG;
	public string charName;
	public string charNameENG;
	public int dps;
	public int charLevel;

	void Awake () {
		int charID = Resources.Load<GameObject>("Character/" + gameObject.name).GetComponent<PlayerController>().playerID;
		charLevel = PlayerPrefs.GetInt("char_" + charID.ToString("00") + "rank");
	}
}
