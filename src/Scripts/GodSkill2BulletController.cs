/*
 * Moves a bullet sideways every frame. On touching an Enemy-tagged collider, it shows a floating
 * damage number, lowers that enemy's hp, spawns an explosion and destroys itself.
 */
using UnityEngine;

public class GodSkill2BulletController : MonoBehaviour {
	public float spdX;
	public int damage;
	public GameObject VFXHP;
	public GameObject VFXExplosion;
	public Color damageColor;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The step is per frame and not scaled by deltaTime, so travel speed follows the frame
		// rate.
		transform.position += new Vector3(spdX,0,0);

	}
	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Enemy"){
			//hp print
			GameObject tempVFX;
			tempVFX = Instantiate(VFXHP, other.transform.position, other.transform.rotation);
			tempVFX.transform.Find("hp/txt_hp").GetComponent<TextMesh>().text = damage.ToString();
			tempVFX.transform.Find("hp/txt_hp_bg").GetComponent<TextMesh>().text = damage.ToString();
			tempVFX.transform.Find("hp/txt_hp").GetComponent<TextMesh>().color = damageColor;
			tempVFX.transform.parent = GameObject.Find("VFX_dummy").transform;

			other.GetComponent<EnemyHpBarHide>().ShowHpBar();
			other.GetComponent<EnemyController>().curHp -= damage;
			other.GetComponent<EnemyController>().UpdateHp();
			Instantiate(VFXExplosion, transform.position, transform.rotation);
			// The bullet is removed on its first enemy hit, so each bullet damages at most one
			// enemy.
			Destroy(gameObject);
		}
	}
}
