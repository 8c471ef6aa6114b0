/*
 * Spawns a level's waves in one coroutine: wait waveInterval, announce the wave to MainGame, then
 * create waveCounts[id] copies of waveEnemys[id] as children spaced by spawnInterval. In endless
 * mode the waves cycle and grow stronger. Otherwise the warning shows before the last wave, and
 * isCheckGameWin is set after that wave's last spawn.
 */
using System.Collections;
using UnityEngine;

public class EnemySpawnController : MonoBehaviour {
	public bool isSeanson2;
	public GameObject[] waveEnemys;
	public int[] waveCounts;
	public float spawnInterval = 1f;
	public float waveInterval = 5f;
	MainGame maingame;

	void Start () {
		maingame = GameObject.Find("MainGame").GetComponent<MainGame>();
		StartCoroutine(SpawnWaves());
	}

	IEnumerator SpawnWaves(){
		int wave = 0;
		//無盡模式不停輪迴
		while(maingame.isEndless || wave < waveEnemys.Length){
			yield return new WaitForSeconds(waveInterval);
			int id = wave % waveEnemys.Length;
			maingame.curWave = wave + 1;
			maingame.totalWave = maingame.isEndless ? maingame.curWave : waveEnemys.Length;
			if(!maingame.isEndless && wave == waveEnemys.Length - 1){
				maingame.CanvasWarningActive();
			}
			maingame.UpdateWave(maingame.curWave, maingame.totalWave);
			for(int i = 0; i < waveCounts[id]; i++){
				GameObject enemy = Instantiate(waveEnemys[id], transform.position, transform.rotation, transform);
				if(maingame.isEndless){
					EnemyController enemyController = enemy.GetComponent<EnemyController>();
					// Endless hp grows by 20% for each earlier wave, so at wave = 5 a curHp of 100
					// becomes 200, and the int cast truncates. EnemyController's Start runs later
					// and takes this value as maxHp.
					enemyController.curHp = (int)(enemyController.curHp * (1 + wave * 0.2f));
				}
				maingame.UpdateEnemyCount(1);
				yield return new WaitForSeconds(spawnInterval);
			}
			wave++;
		}
		maingame.isCheckGameWin = true;
	}
}
