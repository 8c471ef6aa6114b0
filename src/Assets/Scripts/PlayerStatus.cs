/*
 * Holds per-character stat values and buff flags, and needs a PlayerController on the same object.
 * At Awake an evolved character with playerID 23 gets isAutoHeal2, and Start derives
 * killingBlowRate from rank when isChang is set. Each frame the auto-heal flags are pushed onto
 * MainGame, and this code only ever sets them to true there.
 */
using UnityEngine;

public class PlayerStatus : MonoBehaviour {

    public float baseAtk = 0;
    public float baseSpd = 0;
    public int baseExp = 0;

    public float atkCoefficient = 0;
    public float spdCoefficient = 0;
    public float expCoefficient = 0;

    public int crit = 4;

    public bool isAutoHeal = false;
    public bool isAutoHeal2 = false;

    public bool isDropRateBuff = false;
    public bool isAtkBuff = false;
    public bool isExpBuff = false;

    public bool isChang = false;
    public float killingBlowRate = 0;

    public bool isHugeHunter = false;

    void Awake() {
        PlayerController player = GetComponent<PlayerController>();
        if (player.playerID == 23 && player.isEvolutioned)
        {
            isAutoHeal2 = true;
        }
    }


    void Start(){
        if (isChang) {
            PlayerController player = GetComponent<PlayerController>();
            // For example, rank 10 gives 0.2, and the cap of 3 is reached only from rank 150
            // upward.
            killingBlowRate = (player.charRank) * 0.02f;
            if (killingBlowRate > 3) {
                killingBlowRate = 3;
            }
        }
    }

	// Update is called once per frame
	void Update () {
        if (isAutoHeal) {
            GameObject.Find("MainGame").GetComponent<MainGame>().isAutoHeal = true;
        }
        if (isAutoHeal2)
        {
            GameObject.Find("MainGame").GetComponent<MainGame>().isAutoHeal2 = true;
        }
    }
}
