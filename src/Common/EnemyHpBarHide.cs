/*
 * Hides the hp_bg child on wake and shows it for hideTime seconds after each ShowHpBar call; each
 * call restarts the countdown.
 */
using UnityEngine;

public class EnemyHpBarHide : MonoBehaviour {
	public float hideTime = 2f;
	GameObject hpBg;
	float hideCounter;

	void Awake () {
		hpBg = transform.Find("hp_bg").gameObject;
		hpBg.SetActive(false);
	}

	void Update () {
		if(hideCounter > 0){
			hideCounter -= Time.deltaTime;
			if(hideCounter <= 0){
				hpBg.SetActive(false);
			}
		}
	}

	public void ShowHpBar(){
		hpBg.SetActive(true);
		hideCounter = hideTime;
	}
}
