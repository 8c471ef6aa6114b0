/*
 * Drives one enemy. Each frame it walks in -x by speed, scaled by its EnemyDebuff slowRate and
 * halted while stunned, until it is within atkDistance of the object named god. From there it
 * takes atk from MainGame's hp every atkSpd seconds. Other code lowers curHp and then calls
 * UpdateHp, as EnemyDebuff's poison does. UpdateHp rescales the hp bar, and on the first drop to
 * zero or below it pays coins, score and random drops, then destroys the enemy.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {
	public int curHp;
	public float speed;
	public int atk;
	public float atkSpd;
	public float atkDistance;
	public int coins;
	public int score;
	public bool isBoss;
	public bool isTank;
	int maxHp;
	float atkCounter;
	bool isDead;
	MainGame maingame;
	EnemyDebuff enemyDebuff;
	Transform god;
	Transform hpBar;

	void Awake () {
		maingame = GameObject.Find("MainGame").GetComponent<MainGame>();
		enemyDebuff = GetComponent<EnemyDebuff>();
		god = GameObject.Find("god").transform;
		hpBar = transform.Find("hp_bg/hp_bar");
	}

	void Start () {
		//生成後才記錄初始血量(無盡模式會先改curHp)
		maxHp = curHp;
	}

	void Update () {
		if(transform.position.x > god.position.x + atkDistance){
			if(!enemyDebuff.isStun){
				transform.position -= new Vector3(speed * enemyDebuff.slowRate * Time.deltaTime, 0, 0);
			}
		}else{
			//到達神明前方 攻擊
			atkCounter += Time.deltaTime;
			if(atkCounter >= atkSpd){
				atkCounter = 0;
				maingame.UpdateHp(-atk);
			}
		}
	}

	public void UpdateHp(){
		// maxHp * 1f makes the division floating point, so curHp 30 of maxHp 120 scales the bar to
		// 0.25 instead of truncating to 0.
		hpBar.localScale = new Vector3(curHp / (maxHp * 1f), hpBar.localScale.y, hpBar.localScale.z);
		// isDead lets only the first call at or below zero pay out, even if UpdateHp runs again
		// before Destroy takes effect.
		if(curHp <= 0 && !isDead){
			isDead = true;
			maingame.UpdateCoin(coins);
			//掉落
			if(Random.Range(0, 100) < maingame.plasticCoinDropRate){
				maingame.GetPlasticCoins += 1;
				Instantiate(maingame.VFXPlasticCoin, transform.position, transform.rotation);
			}
			if(Random.Range(0f, 100f) < maingame.GCoinDropRate){
				maingame.GetGCoins += 1;
				maingame.txtGcoin.text = maingame.GetGCoins.ToString();
			}
			if(Random.Range(0f, 100f) < maingame.NYcoinDropRate){
				maingame.GetNYcoins += 1;
				maingame.txtMoonCakecoin.text = maingame.GetNYcoins.ToString();
			}
			maingame.UpdateScore(score);
			maingame.UpdateEnemyCount(-1);
			Destroy(gameObject);
		}
	}
}
