/*
 * Holds an enemy's resistances and timed effects. Slow and Stun set a rate or flag together with a
 * timer that Update counts down; once the timer runs out, slowRate goes back to 1 and isStun to
 * false, and EnemyController reads both when moving. While isPoison is set, each full second
 * removes PosionPower from the enemy through EnemyController.UpdateHp until poisonTime has passed.
 */
using UnityEngine;

public class EnemyDebuff : MonoBehaviour {
	public float defBuff;
	//抗性
	public bool ispDefUp;
	public bool isFireDefUp;
	public bool isIceDefUp;
	public bool isLightningDefUp;
	public bool isPoisonDefUp;
	//中毒
	public bool isPoison;
	public int PosionPower;
	public float poisonTime = 3f;
	//緩速、暈眩
	public float slowRate = 1f;
	public bool isStun;
	float slowCounter;
	float stunCounter;
	float poisonCounter;
	float poisonTick;
	EnemyController enemyController;

	void Start () {
		enemyController = GetComponent<EnemyController>();
	}

	void Update () {
		if(slowCounter > 0){
			slowCounter -= Time.deltaTime;
		}else{
			slowRate = 1f;
		}
		if(stunCounter > 0){
			stunCounter -= Time.deltaTime;
		}else{
			isStun = false;
		}
		if(isPoison){
			poisonCounter += Time.deltaTime;
			poisonTick += Time.deltaTime;
			//每秒扣血
			if(poisonTick >= 1f){
				// Subtracting 1 instead of zeroing keeps the leftover fraction of a frame, so with
				// poisonTime 3 the enemy takes about three ticks.
				poisonTick -= 1f;
				enemyController.curHp -= PosionPower;
				enemyController.UpdateHp();
			}
			if(poisonCounter >= poisonTime){
				isPoison = false;
				poisonCounter = 0;
				poisonTick = 0;
			}
		}
	}

	/// <summary>
	/// A new Slow replaces both the rate and the remaining time; it does not stack with an earlier
	/// one.
	/// </summary>
	public void Slow(float time, float rate){
		slowRate = rate;
		slowCounter = time;
	}

	public void KickBack(float distance){
		// A positive distance pushes along +x, away from god, since EnemyController walks in -x.
		transform.position += new Vector3(distance, 0, 0);
	}

	public void Stun(float time){
		isStun = true;
		stunCounter = time;
	}
}
