/*
 * Fire starts a coroutine chain that spawns bullets 0.1 seconds apart, with small vertical jitter.
 * Each bullet's damage comes from the wave value passed in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GodSkill2GunController : MonoBehaviour {
	public int damage;
	public int curBullet;
	public int bulletCount;

	public GameObject bullet;
	public GameObject VFXFireLight;


	void Start () {
		
	}
	
	void Update () {
	}
	public void Fire(int atk){
		damage = atk;
		curBullet = 0;
		StartCoroutine(CreateBullet());
	}
	IEnumerator CreateBullet(){
		yield return new WaitForSeconds(0.1f);
		Vector3 tempOffset = new Vector3(0,Random.Range(0.2f,-0.2f),0);
		GameObject tempBullet = Instantiate(bullet ,transform.position + tempOffset , transform.rotation);
		Instantiate(VFXFireLight ,transform.position + tempOffset , transform.rotation);
		// Integer division: wave 15 gives 15/7+2 = 4, so damage 2^4 = 16. Waves 0 to 6 give 4.
		tempBullet.GetComponent<GodSkill2BulletController>().damage = (int)Mathf.Pow(2,(damage / 7 + 2));
		curBullet++;
		// Each step schedules the next, so bulletCount bullets are made. If bulletCount is 1 or
		// less, only one bullet is made.
		if(curBullet < bulletCount){
			StartCoroutine(CreateBullet());
		}
	}
}
