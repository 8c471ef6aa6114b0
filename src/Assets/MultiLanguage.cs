/*
 * Sets each txtContent label from contentHK or contentENG at the same index, based on the saved
 * "language" pref. English also reduces the font size by 5 on every call, and other values leave
 * the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiLanguage : MonoBehaviour {
	public Text[] txtContent;
	public string[] contentHK;
	public string[] contentENG;

	void Awake () {
		UpdateMultiLanguage();
	}

	void Update () {
		
	}

	public void UpdateMultiLanguage(){
		switch(PlayerPrefs.GetInt("language")){
			case (int)LanguageType.CHI:
				for (int i = 0; i < txtContent.Length; i++) {
					txtContent[i].text = contentHK[i];
				}
			break;
			case (int)LanguageType.ENG:
				for (int i = 0; i < txtContent.Length; i++) {
					txtContent[i].text = contentENG[i];
					txtContent[i].fontSize = txtContent[i].fontSize - 5;
				}
			break;
			default:
				break;
		}
	}
}
