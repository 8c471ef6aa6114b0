/*
 * Drives one placed character. Every frame it recomputes attack, speed, EXP cap and crit from
 * PlayerStatus, PlayerSetting and MainGameBuff, and the AttackCounter coroutine hits the current
 * target on a repeating timer. On mouse release during a drag it either merges with mergeTarget's
 * unit or moves into moveTarget's slot. Both paths instantiate a fresh prefab, copy level, rank
 * and EXP into it, and destroy this object. The drag flag lives on the char00 child's PlayerDrag,
 * and merge eligibility is held in isSuccessMerge, which is set by IconMargeShow and IconMargeHide
 * and re-evaluated in Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
// Before PlayerDrag's Update, so that a drop is read while isDrag still holds.
[DefaultExecutionOrder(-1)]
public class PlayerController : MonoBehaviour
{
    public bool isGacha = false;
    public bool isDisable = false;
    MainGame maingame;
    MainGameBuff maingameBuff;
    private PlayerStatus playerStatus;
    private bool isAtk = false;
    private bool isSuccessMerge = false;
    private bool isSuccessMove = false;
    public AtkType atkType;
    public enum AtkType
    {
        normal, arrow, fire, ice, lightning, poison
    }

    public Color playerColor;

    public int playerID = 0;
    public int playerType = 0;
    public int charJobID = 0;
    public string charName;

    public int charRankID;
    public int charRank;

    public int playerLevel = 0;
    public int playerAtk;
    public float playerAtkSpd;
    public int playerCrit;

    public int maxExp;
    public int curEXP = 0;

    public GameObject target;
    public GameObject mergeTarget;
    public GameObject moveTarget;
    public GameObject VFXHP;
    public GameObject VFXAtkSpark;
    public GameObject VFXCreateChar;
    public GameObject bullet;

    /// <summary>
    /// Seconds until the next attack. Update counts it down and clamps it at 0, each attack resets
    /// it to playerAtkSpd, and StartAttack uses the remaining value as the first delay.
    /// </summary>
    public float atkCounter;

    public bool isEvolutionable = false;
    public bool isEvolutioned = false;
    public Sprite ImgEvolution;

    Transform VFXDummy;

    PlayerSetting playerSetting;
    /// <summary>
    /// Kept as a field so the single roll made before damage can be tested again when choosing the
    /// "KILLING BLOW" label.
    /// </summary>
    private int tempKillingBlowRate;

    // Use this for initialization

    private void Awake()
    {
        maingameBuff = GameObject.Find("MainGame").GetComponent<MainGameBuff>();
        playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
        // Awake runs inside Instantiate, before a caller can assign playerID, so this evolution
        // lookup uses the prefab's own playerID.
        if (PlayerPrefs.GetInt("char_" + playerID.ToString("00") + "isEvolution") == 1) isEvolutioned = true; else isEvolutioned = false;
        if (isEvolutioned)
        {
            transform.Find("char00").GetComponent<SpriteRenderer>().sprite = ImgEvolution;
        }
        // playerLevel must be at least 1 here, because the level sprite is indexed by playerLevel
        // - 1.
        UpdatePlayerStatus();
    }
    void Start()
    {

        maingame = GameObject.Find("MainGame").GetComponent<MainGame>();
        transform.Find("char00").GetComponent<PlayerDrag>().isDrag = false;
        // The first attack waits one full interval.
        atkCounter = playerAtkSpd;





        VFXDummy = GameObject.Find("VFX_dummy").transform;

    }

    void Update()
    {
        if (atkCounter > 0f)
        {
            atkCounter -= Time.deltaTime;
        }
        else
        {
            atkCounter = 0;
        }
        // Recomputed every frame, so buff changes and level-ups take effect immediately.
        UpdatePlayerStatus();
        if (Input.GetMouseButtonUp(0))
        {

            if (!maingame.isPause)
            {
                if (transform.Find("char00").GetComponent<PlayerDrag>().isDrag && mergeTarget != null && isSuccessMerge)
                {
                    GameObject player;
                    //同種自己合體
                    if (playerType == mergeTarget.transform.parent.GetComponent<PlayerController>().playerType && playerType != 99)
                    {
                        player = maingame.charLV2[playerType];
                    }
                    else//非同種自己合體
                    {
                        // Picks a random type from 0–5, excluding both merged types. For types 1
                        // and 3 the choice is among {0, 2, 4, 5}. Removing a type that is not in
                        // the list changes nothing.
                        List<int> listNoRepeat = new List<int> { 0, 1, 2, 3, 4, 5 };
                        listNoRepeat.Remove(playerType);
                        listNoRepeat.Remove(mergeTarget.transform.parent.GetComponent<PlayerController>().playerType);
                        int randomType = listNoRepeat[Random.Range(0, listNoRepeat.Count)];
                        player = maingame.charLV2[randomType];
                    }

                    GameObject playerNext = Instantiate(player, mergeTarget.transform.position, mergeTarget.transform.rotation);
                    PlayerController playerController = playerNext.GetComponent<PlayerController>();
                    // charRankID takes the prefab's playerID before the next line replaces
                    // playerID with the target slot's ID, so the rank is read per character kind.
                    playerController.charRankID = playerNext.GetComponent<PlayerController>().playerID;
                    playerController.charRank = PlayerPrefs.GetInt("char_" + playerController.charRankID.ToString("00") + "rank");
                    playerController.playerID = mergeTarget.transform.parent.gameObject.GetComponent<PlayerController>().playerID;
                    playerController.playerLevel = playerLevel + 1;
                    playerNext.name = mergeTarget.transform.parent.gameObject.GetComponent<PlayerController>().playerID.ToString();
                    playerNext.transform.parent = GameObject.Find("Characters_dummy").transform;
                    Instantiate(VFXCreateChar, mergeTarget.transform.position, mergeTarget.transform.rotation, VFXDummy);
                    // The merge cost is 50·L²/2 in integer math, where L is the level; L = 3 costs
                    // 225. The same formula sets the price labels and the eligibility checks.
                    maingame.UpdateCoin((-50 * playerLevel * playerLevel) / 2);
                    // slogs is indexed by slot ID, so this frees this unit's old slot marker; the
                    // target slot stays occupied by the new unit.
                    maingame.slogs[playerID].SetActive(true);
                    Destroy(mergeTarget.transform.parent.gameObject);
                    Destroy(gameObject, 0f);
                }
                if (moveTarget != null)
                {
                    if (moveTarget.name == "icon_rubbish_bin")
                    {
                        // Only charJobID 0 units can be discarded; for any other unit, a drop on
                        // the bin does nothing.
                        if (charJobID == 0)
                        {
                            maingame.slogs[playerID].SetActive(true);
                            maingame.slogs[playerID].GetComponent<Animator>().Play("gameplay_slog_idle");
                            // Resets every slot marker's animation, not just the freed one.
                            foreach (GameObject i in maingame.slogs)
                            {
                                i.GetComponent<Animator>().Play("gameplay_slog_idle");
                            }
                            Destroy(gameObject, 0f);
                        }
                    }
                    else
                    {
                        Debug.Log("move target!");
                        GameObject player;
                        if (playerType == 99)
                        {
                            player = maingame.player;
                        }
                        else
                        {
                            player = maingame.charLV2[playerType];
                        }

                        GameObject playerNext = Instantiate(player, moveTarget.transform.position, moveTarget.transform.rotation);
                        // The slot object's name is its numeric ID; a non-numeric name makes
                        // int.Parse throw a FormatException.
                        playerNext.GetComponent<PlayerController>().playerID = int.Parse(moveTarget.name);
                        playerNext.GetComponent<PlayerController>().playerLevel = playerLevel;
                        playerNext.GetComponent<PlayerController>().charRank = charRank;
                        // Called after copying level and rank so that maxExp matches the copied
                        // level. UpdateExpBar(0) then only redraws the bar, unless the copied
                        // curEXP already reaches maxExp.
                        playerNext.GetComponent<PlayerController>().UpdatePlayerStatus();
                        playerNext.GetComponent<PlayerController>().curEXP = curEXP;
                        playerNext.GetComponent<PlayerController>().UpdateExpBar(0);
                        playerNext.name = moveTarget.name;
                        playerNext.transform.parent = GameObject.Find("Characters_dummy").transform;
                        Instantiate(VFXCreateChar, moveTarget.transform.position, moveTarget.transform.rotation, VFXDummy);
                        // Slots with an ID below 4 sit at z 0; the others sit at z -2.
                        if (playerNext.GetComponent<PlayerController>().playerID < 4)
                        {
                            Vector3 tempPos = playerNext.transform.localPosition;
                            tempPos.z = 0;
                            playerNext.transform.localPosition = tempPos;
                        }
                        else
                        {
                            Vector3 tempPos = playerNext.transform.localPosition;
                            tempPos.z = -2;
                            playerNext.transform.localPosition = tempPos;
                        }


                        // The old slot's marker is shown again and the new slot's marker is
                        // hidden, marking the new slot occupied.
                        int tempPlayerId = playerID;
                        int tempNextPlayerId = int.Parse(playerNext.name);
                        maingame.slogs[tempPlayerId].SetActive(true);
                        maingame.slogs[tempPlayerId].GetComponent<Animator>().Play("gameplay_slog_idle");
                        maingame.slogs[tempNextPlayerId].SetActive(false);
                        foreach (GameObject i in maingame.slogs)
                        {
                            i.GetComponent<Animator>().Play("gameplay_slog_idle");
                        }
                        Destroy(gameObject, 0f);

                    }
                }
            }
        }
        transform.Find("char00/icon_merge/yes/txt_price").GetComponent<TextMesh>().text = ((50 * playerLevel * playerLevel) / 2).ToString();
        transform.Find("char00/icon_merge/no/txt_price").GetComponent<TextMesh>().text = ((50 * playerLevel * playerLevel) / 2).ToString();
        // Re-runs each frame the same level, coin and level-below-8 test that IconMargeShow
        // applies, so a coin change during the drag updates eligibility.
        if (mergeTarget != null && transform.Find("char00").GetComponent<PlayerDrag>().isDrag)
        {
            if (playerLevel == mergeTarget.transform.parent.GetComponent<PlayerController>().playerLevel
                && maingame.coin >= (50 * playerLevel * playerLevel) / 2 && playerLevel < 8)
            {
                isSuccessMerge = true;

            }
            else
            {
                isSuccessMerge = false;
            }
        }
        //停止移動 且移動目標不為空
        if (moveTarget != null && transform.Find("char00").GetComponent<PlayerDrag>().isDrag)
        {
        }
    }
    public void Idle()
    {
        GetComponent<Animator>().Play("char00_idle");
    }

    public void StartAttack()
    {
        // Each call starts a separate self-repeating chain.
        StartCoroutine(AttackCounter(atkCounter));
    }

    /// <summary>
    /// Waits firstAtkSpd, then attacks if a target exists, waits playerAtkSpd, and restarts itself
    /// with no initial delay. The chain ends once target is null, and StartAttack must be called
    /// again to resume it.
    /// </summary>
    private IEnumerator AttackCounter(float firstAtkSpd)
    {


        yield return new WaitForSeconds(firstAtkSpd);
        atkCounter = playerAtkSpd;
        if (target != null)
        {
            int tempAtk = playerAtk;
            EnemyDebuff enemyDebuff = target.GetComponent<EnemyDebuff>();
            EnemyController enemyController = target.GetComponent<EnemyController>();
            if (enemyDebuff.ispDefUp && atkType == AtkType.normal)
            {
                // Integer division: an attack of 100 becomes 4 here, while the poison resistance
                // below turns 100 into 20.
                tempAtk = tempAtk / 25;
            }
            if (enemyDebuff.isFireDefUp && atkType == AtkType.fire)
            {
                tempAtk = tempAtk / 25;
            }
            if (enemyDebuff.isIceDefUp && atkType == AtkType.ice)
            {
                tempAtk = tempAtk / 25;
            }
            if (enemyDebuff.isLightningDefUp && atkType == AtkType.lightning)
            {
                tempAtk = tempAtk / 25;
            }
            if (enemyDebuff.isPoisonDefUp && atkType == AtkType.poison)
            {
                tempAtk = tempAtk / 5;
            }
            // The roll is 0–99, so the chance is killingBlowRate × playerLevel percent; for
            // example, rate 2 at level 3 gives 6%. Bosses and targets with ispDefUp set are
            // excluded.
            tempKillingBlowRate = Random.Range(0, 100);
            //有機率秒殺
            if (tempKillingBlowRate < playerStatus.killingBlowRate * playerLevel && !enemyController.isBoss && !enemyDebuff.ispDefUp)
            {
                tempAtk = 99999999;
                Debug.Log("萬箭穿心:" + playerStatus.killingBlowRate * playerLevel);
            }
            if (playerStatus.isHugeHunter && enemyController.isTank)
            {
                tempAtk = (int)(tempAtk * 1.5f);
            }
            GetComponent<Animator>().Play("char00_atk");

            CreateBullet();
            //判斷敵人防禦
            Vector3 randomOffset = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f));
            GameObject coneHp = Instantiate(VFXHP, target.transform.position + randomOffset, target.transform.rotation, VFXDummy);
            float enemyDefBuff = target.GetComponent<EnemyDebuff>().defBuff;
            // The defBuff share is computed before the crit roll and is doubled along with the
            // crit below.
            int tempDefBuffDamage = (int)(tempAtk * enemyDefBuff);
            GameObject spark = Instantiate(VFXAtkSpark, target.transform.position, target.transform.rotation, VFXDummy);
            spark.transform.Find("AttackRange").GetComponent<PlayerAtkExplosion>().player = this;
            // The spark receives the pre-crit value; its own Start doubles it when isCrit is set.
            spark.transform.Find("AttackRange").GetComponent<PlayerAtkExplosion>().tempAtk = tempAtk;
            //爆擊
            int randomCrit = Random.Range(0, 100);
            // The roll is 0–99, so playerCrit is a percent chance.
            if (randomCrit < playerCrit)
            {
                coneHp.transform.Find("hp").localScale = new Vector3(0.1f, 0.1f, 0.1f);
                spark.transform.Find("AttackRange").GetComponent<PlayerAtkExplosion>().isCrit = true;
                tempAtk *= 2;
                tempDefBuffDamage *= 2;
            }
            target.GetComponent<EnemyHpBarHide>().ShowHpBar();
            // Example: a crit turns 100 into 200 and, with defBuff 0.2, the share 20 into 40, so
            // 160 is dealt and shown. A negative defBuff increases the damage.
            if (tempDefBuffDamage != 0)
            {
                tempAtk -= tempDefBuffDamage;
            }

            coneHp.transform.Find("hp/txt_hp").GetComponent<TextMesh>().color = playerColor;
            coneHp.transform.Find("hp/txt_hp").GetComponent<TextMesh>().text = tempAtk.ToString();
            coneHp.transform.Find("hp/txt_hp_bg").GetComponent<TextMesh>().text = tempAtk.ToString();
            if (tempKillingBlowRate < playerStatus.killingBlowRate * playerLevel && !enemyController.isBoss && !enemyDebuff.ispDefUp)
            {
                coneHp.transform.Find("hp/txt_hp").GetComponent<TextMesh>().text = "KILLING BLOW";
                coneHp.transform.Find("hp/txt_hp_bg").GetComponent<TextMesh>().text = "KILLING BLOW";
            }
            target.GetComponent<EnemyController>().curHp -= tempAtk;
            target.GetComponent<EnemyController>().UpdateHp();
            // Each attack that finds a target grants 1 EXP.
            UpdateExpBar(1);
            yield return new WaitForSeconds(playerAtkSpd);
            StartCoroutine(AttackCounter(0));
        }


        yield return new WaitForSeconds(0f);
    }


    public void CreateBullet()
    {
        if (bullet != null)
        {
            GameObject tempBullet = Instantiate(bullet, this.transform.position, this.transform.rotation, VFXDummy);
            tempBullet.GetComponent<BulletController>().target = target;
        }
    }

    public void UpdatePlayerStatus()
    {
        // Also reloads PlayerStatus, which the formulas below read.
        transform.Find("level").GetComponent<SpriteRenderer>().sprite = playerSetting.spriteLevel[playerLevel - 1];
        playerStatus = GetComponent<PlayerStatus>();

        if (charJobID == 0)
        {
            // Job 0 attack is baseAtk × (1 + 1% per charLevel) × (atkCoefficient/3)^(L-1).
            // Example: baseAtk 10, charLevel 10, atkCoefficient 6, L 3 gives 10 × 1.1 × 4 = 44.
            playerAtk = (int)(playerStatus.baseAtk * (1 + playerSetting.charLevel[charJobID] * 0.01f) * Mathf.Pow((playerStatus.atkCoefficient / 3.0f), playerLevel - 1));
            playerAtkSpd = (playerStatus.baseSpd * (1 - playerSetting.charLevel[charJobID] * 0.002f) * Mathf.Pow((playerStatus.spdCoefficient / 2.0f), playerLevel - 1));
            // Only job 0 has this 0.5-second floor on the attack interval.
            if (playerAtkSpd < 0.5f)
            {
                playerAtkSpd = 0.5f;
            }

        }
        else
        {
            // Other jobs gain 10% per charLevel and divide the coefficient by 2 instead of 3;
            // their speed ignores charLevel.
            playerAtk = (int)(playerStatus.baseAtk * (1 + playerSetting.charLevel[charJobID] * 0.1f) * Mathf.Pow((playerStatus.atkCoefficient / 2.0f), playerLevel - 1));
            playerAtkSpd = (playerStatus.baseSpd * Mathf.Pow(playerStatus.spdCoefficient / 2.0f, playerLevel - 1));
        }
        //圖鑑10%倍率
        playerAtk = (int)(playerAtk * (1 + charRank * 0.1f));
        //關卡攻擊提升
        playerAtk = (int)(playerAtk * (1 + maingameBuff.atkBuff * 0.01f));
        // The EXP cap grows as (expCoefficient/2.7)^(L-1) times baseExp × 5, then is reduced by
        // expBuff percent.
        maxExp = (int)((playerStatus.baseExp * Mathf.Pow((playerStatus.expCoefficient / 2.7f), playerLevel - 1)) * 5 * (100 - maingameBuff.expBuff) / 100);
        playerCrit = playerStatus.crit;
    }


    /// <summary>
    /// Level 8 is the cap. Reaching maxExp raises the level, zeroes curEXP and recomputes stats and
    /// maxExp; excess EXP is not carried over.
    /// </summary>
    public void UpdateExpBar(int addExp)
    {
        if (playerLevel != 8)
        {
            curEXP += addExp;
            if (curEXP >= maxExp)
            {
                curEXP = maxExp;
                playerLevel++;
                curEXP = 0;
                UpdatePlayerStatus();
            }
            // The +0.01 keeps a sliver of the bar visible at 0 EXP.
            transform.Find("exp_bg/exp_bar").localScale = new Vector3((curEXP / (maxExp * 1.0f)) + 0.01f, 1f, 1f);
        }
        else
        {
            transform.Find("exp_bg/exp_bar").localScale = new Vector3(1, 1f, 1f);
        }
    }
    /// <summary>
    /// level is the other unit's level. Plays the merge icon animation and sets isSuccessMerge,
    /// which Update's release handler requires before merging.
    /// </summary>
    public void IconMargeShow(int level)
    {
        transform.Find("char00/icon_merge/yes/txt_price").GetComponent<TextMesh>().text = ((50 * playerLevel * playerLevel) / 2).ToString();
        transform.Find("char00/icon_merge/no/txt_price").GetComponent<TextMesh>().text = ((50 * playerLevel * playerLevel) / 2).ToString();

        if (playerLevel < 8)
        {   //1~7是可合成等級
            if (playerLevel == level && maingame.coin >= (50 * playerLevel * playerLevel) / 2)
            {
                //金額足夠
                transform.Find("char00/icon_merge").GetComponent<Animator>().Play("icon_merge_active");

                isSuccessMerge = true;
            }
            else
            {
                transform.Find("char00/icon_merge").GetComponent<Animator>().Play("icon_merge_disable");
                //不是相同等級或金額不足
                isSuccessMerge = false;

            }
        }
        else
        {   //滿等則無法合成
            transform.Find("char00/icon_merge").GetComponent<Animator>().Play("icon_merge_disable");
            isSuccessMerge = false;
        }
    }

    /// <summary>
    /// Clears eligibility so a release after the icon hides cannot merge.
    /// </summary>
    public void IconMargeHide()
    {
        transform.Find("char00/icon_merge").GetComponent<Animator>().Play("icon_merge_hide");
        isSuccessMerge = false;
    }
}
