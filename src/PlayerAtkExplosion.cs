/*
 * Applies one attack spark's splash damage and debuffs to enemies that enter its 2D trigger, up to
 * maxAtkCount hits. PlayerController.AttackCounter instantiates the spark and sets player, tempAtk
 * and possibly isCrit before Start runs, so Start can double tempAtk for a critical hit. Each
 * enemy hit spawns a damage number and takes damage net of its defBuff, then gets any enabled
 * slow, knockback or stun. While an enemy stays inside and isPoison is set, its EnemyDebuff is
 * marked poisoned on every physics step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PlayerAtkExplosion : MonoBehaviour
{
    public AtkType atkType;
    public float PoisonCount = 0f;
    public PlayerController player;
    public bool isCrit = false;

    /// <summary>
    /// Hit limit: OnTriggerEnter2D counts hits in curAtkCount, and reaching this limit also stops
    /// the poison marking in OnTriggerStay2D.
    /// </summary>
    public int maxAtkCount;
    public int curAtkCount = 0;
    public int tempAtk;
    public bool isSlow = false;
    public bool isKickBack = false;
    public bool isPoison = false;
    private float poisonTime;
    public int stunRate = 0;
    public bool isStun = false;
    GameObject[] enemys;

    private void Start()
    {
        if (isCrit)
        {
            tempAtk *= 2;
        }
        
    }

    void Update()
    {
        PoisonCount += Time.deltaTime;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy" && curAtkCount < maxAtkCount)
        {
            GameObject coneHp = Instantiate(player.VFXHP, other.transform.position, other.transform.rotation, GameObject.Find("VFX_dummy").transform);
            if (isCrit) coneHp.transform.Find("hp").localScale = new Vector3(0.1f, 0.1f, 0.1f);
            float enemyDefBuff = other.GetComponent<EnemyDebuff>().defBuff;
            // Net damage is tempAtk minus tempAtk × defBuff, because the defBuff share is added
            // back to curHp and the full tempAtk is subtracted below. Example: tempAtk 100 with
            // defBuff 0.2 gives 20, so the enemy loses 80, which is the number shown. A negative
            // defBuff makes the loss larger.
            int tempDefBuffDamage = (int)(tempAtk * enemyDefBuff);
            if (tempDefBuffDamage != 0)
            {
                other.GetComponent<EnemyController>().curHp += tempDefBuffDamage;
            }
            coneHp.transform.Find("hp/txt_hp").GetComponent<TextMesh>().text = (tempAtk - tempDefBuffDamage).ToString();
            coneHp.transform.Find("hp/txt_hp_bg").GetComponent<TextMesh>().text = (tempAtk - tempDefBuffDamage).ToString();
            coneHp.transform.Find("hp/txt_hp").GetComponent<TextMesh>().color = player.playerColor;
            other.GetComponent<EnemyHpBarHide>().ShowHpBar();
            other.GetComponent<EnemyController>().curHp -= tempAtk;
            other.GetComponent<EnemyController>().UpdateHp();
            if (isSlow)
            {
                other.GetComponent<EnemyDebuff>().Slow(2, 0.5f);
            }
            if (isKickBack)
            {
                other.GetComponent<EnemyDebuff>().KickBack(1f);
            }
            // Random.Range(0f, 100f) turns stunRate into a percent chance of a 1-second stun. This
            // roll is independent of the fixed 0.5-second stun from isStun, so both stuns can
            // apply.
            if (Random.Range(0f, 100f) < stunRate)
            {
                other.GetComponent<EnemyDebuff>().Stun(1);
            }
            if (isStun)
            {
                other.GetComponent<EnemyDebuff>().Stun(0.5f);
            }
            curAtkCount += 1;
        }

    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Enemy" && curAtkCount < maxAtkCount && isPoison)
        {
            other.GetComponent<EnemyDebuff>().isPoison = true;
            other.GetComponent<EnemyDebuff>().PosionPower = player.playerAtk;
            // Overwritten on every step: at level 4 defBuff becomes -0.2, so later hits on this
            // enemy deal 20% more.
            other.GetComponent<EnemyDebuff>().defBuff = player.playerLevel * -0.05f;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {

        }
    }

    private IEnumerator PoisonCounter(GameObject target)
    {
        yield return new WaitForSeconds(0.3f);
        if (isPoison)
        {
        }

    }

    public enum AtkType
    {
        normal, arrow, fire, ice, lightning, poison
    }
}
