/*
 * Releasing the left mouse button over this object's 2D collider spends one coin and makes the gun
 * fire a burst scaled by the current wave.
 */
using UnityEngine;

public class GodController : MonoBehaviour {
	MainGame maingame;
	public GameObject tempGun;

	// Use this for initialization
	void Start () {
		tempGun = GameObject.Find("gun");
		maingame = GameObject.Find("MainGame").GetComponent<MainGame>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonUp(0)){
			// The Vector3 result becomes a Vector2, dropping z, so the overlap test happens in the
			// 2D plane.
			Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if(GetComponent<Collider2D>().OverlapPoint(pos)){
				maingame.UpdateCoin(-1);
				tempGun.GetComponent<GodSkill2GunController>().Fire(maingame.curWave);
			}
		}
	}
}
