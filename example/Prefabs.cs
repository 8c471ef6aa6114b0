// The prefab assets that several scenes share: Resources "Character/<id>" (the base unit
// first, then the team and gacha characters) and the placeholder effects they name.
// Physics layers: 8 enemies, 9 attacks (ranges, explosions, bullets), 10 merge targets, 11 slots.
using UnityEngine;

static class Prefabs
{
    /// <summary>
    /// Layer numbers used both for the collision matrix in Register and for the boxes built with
    /// Build.Box.
    /// </summary>
    public const int Enemy = 8, Attack = 9, MergeTarget = 10, Slot = 11;

    // id, name, English name, kind of attack; the basic characters are 00, 04, ... 28,
    // four to a job; the fourth of each job can evolve.
    public static readonly (string id, string name, string nameEng, PlayerController.AtkType type)[] Characters =
    {
        ("00", "劍士", "Swordsman", PlayerController.AtkType.normal), ("01", "遊俠", "Ranger", PlayerController.AtkType.normal),
        ("02", "力威船長", "Captain Lewis", PlayerController.AtkType.normal), ("03", "風魔小太郎", "Kotaro", PlayerController.AtkType.normal),
        ("04", "弓箭手", "Archer", PlayerController.AtkType.arrow), ("05", "黑化警察", "Dark Police", PlayerController.AtkType.arrow),
        ("06", "鷹之刺客", "Hawk Assassin", PlayerController.AtkType.arrow), ("07", "易大叔", "Uncle Yi", PlayerController.AtkType.arrow),
        ("08", "毒術師", "Poisoner", PlayerController.AtkType.poison), ("09", "吸血鬼", "Vampire", PlayerController.AtkType.poison),
        ("10", "魔獸", "Beast", PlayerController.AtkType.poison), ("11", "不死泥怪", "Undead Mud", PlayerController.AtkType.poison),
        ("12", "拳師", "Boxer", PlayerController.AtkType.normal), ("13", "機械人", "Robot", PlayerController.AtkType.normal),
        ("14", "魔牛戰士", "Minotaur", PlayerController.AtkType.normal), ("15", "火爆拳士", "Fire Fist", PlayerController.AtkType.normal),
        ("16", "火法師", "Fire Mage", PlayerController.AtkType.fire), ("17", "高級火法", "Fire Archmage", PlayerController.AtkType.fire),
        ("18", "火神", "Fire God", PlayerController.AtkType.fire), ("19", "火狗", "Fire Dog", PlayerController.AtkType.fire),
        ("20", "冰法師", "Ice Mage", PlayerController.AtkType.ice), ("21", "高級冰法", "Ice Archmage", PlayerController.AtkType.ice),
        ("22", "北極佬", "Arctic Man", PlayerController.AtkType.ice), ("23", "魔雪", "Demon Snow", PlayerController.AtkType.ice),
        ("24", "戰士", "Warrior", PlayerController.AtkType.normal), ("25", "海賊", "Pirate", PlayerController.AtkType.normal),
        ("26", "亡靈戰士", "Undead Warrior", PlayerController.AtkType.normal), ("27", "戰神", "War God", PlayerController.AtkType.normal),
        ("28", "雷法師", "Thunder Mage", PlayerController.AtkType.lightning), ("29", "雷神學徒", "Thunder Apprentice", PlayerController.AtkType.lightning),
        ("30", "雷魔士", "Thunder Warlock", PlayerController.AtkType.lightning), ("31", "高級雷法", "Thunder Archmage", PlayerController.AtkType.lightning),
    };

    // The characters the VIP gift code (88), the mooncake event (90 Chang, whose hits may kill
    // at once; the bunnies 91 to 97) and the mage pack give: id, name, English name, kind of
    // attack, job.
    public static readonly (string id, string name, string nameEng, PlayerController.AtkType type, int job)[] EventCharacters =
    {
        ("88", "美猴王", "Monkey King", PlayerController.AtkType.normal, 7), ("90", "[天兵]嫦娥", "Chang'e", PlayerController.AtkType.arrow, 2),
        ("91", "兔兔小刺", "Bunny Thorn", PlayerController.AtkType.arrow, 2), ("92", "兔兔小毒", "Bunny Poison", PlayerController.AtkType.poison, 3),
        ("93", "兔兔小拳", "Bunny Fist", PlayerController.AtkType.normal, 4), ("94", "兔兔小火", "Bunny Fire", PlayerController.AtkType.fire, 5),
        ("95", "兔兔小冰", "Bunny Ice", PlayerController.AtkType.ice, 6), ("96", "兔兔小劍", "Bunny Sword", PlayerController.AtkType.normal, 1),
        ("97", "兔兔小雷", "Bunny Thunder", PlayerController.AtkType.lightning, 8),
    };

    /// <summary>
    /// Register sets these; vfxHp and vfxCreate must exist before the first Character call, since
    /// Character stores the same objects in every PlayerController.
    /// </summary>
    public static GameObject baseUnit, vfxHp, vfxCreate;

    public static void Register()
    {
        // Among the layers 0 and 8 to 11, enemies keep contact only with attacks, so attack ranges
        // and spark areas find them while they pass through each other, slots and merge targets.
        Physics2D.IgnoreLayerCollision(Enemy, 0);
        Physics2D.IgnoreLayerCollision(Enemy, Enemy);
        Physics2D.IgnoreLayerCollision(Enemy, MergeTarget);
        Physics2D.IgnoreLayerCollision(Enemy, Slot);
        // Attacks ignore the default layer, each other, merge targets and slots, so among these
        // five layers they meet only enemies.
        foreach (int layer in new[] { 0, Attack, MergeTarget, Slot }) Physics2D.IgnoreLayerCollision(Attack, layer);
        // Merge targets also ignore enemies and attacks, which leaves the default layer as their
        // only contact among these five.
        Physics2D.IgnoreLayerCollision(MergeTarget, Slot);
        Physics2D.IgnoreLayerCollision(MergeTarget, MergeTarget);

        // The hp effect gets a child hp holding two TextMesh objects, txt_hp and txt_hp_bg.
        vfxHp = Build.Vfx("VFX_hp");
        GameObject hp = Build.Obj("hp", vfxHp);
        Build.Obj("txt_hp", hp).AddComponent<TextMesh>();
        Build.Obj("txt_hp_bg", hp).AddComponent<TextMesh>();
        vfxCreate = Build.Vfx("VFX_create_char");

        // The base unit has playerID 99, job 0 and a normal attack; in Character, job 0 gives it
        // attack 10, exp 2 and attack coefficient 6, against 12, 3 and 4 for every other job.
        baseUnit = Character("base", 99, PlayerController.AtkType.normal, 0);
        baseUnit.GetComponent<PlayerController>().playerType = 99;
        baseUnit.GetComponent<PlayerController>().charName = "信徒";
        Engine.AddResource("Character/base", baseUnit);
        // Standard characters take their array index as playerID and job i / 4 + 1, so ids 00 to
        // 03 are job 1 and 28 to 31 are job 8; i = 14 gives job 4.
        for (int i = 0; i < Characters.Length; i++)
        {
            GameObject c = Character(Characters[i].id, i, Characters[i].type, i / 4 + 1);
            PlayerController pc = c.GetComponent<PlayerController>();
            PlayerStatus ps = c.GetComponent<PlayerStatus>();
            pc.charName = Characters[i].name;
            // The first of each group of four is the basic character and is not a gacha unit; only
            // the fourth can evolve, so 15 can but 14 cannot.
            pc.isGacha = i % 4 != 0;
            pc.isEvolutionable = i % 4 == 3;
            // Every character gets an evolution sprite named char plus its id plus b, whether or
            // not isEvolutionable is set.
            pc.ImgEvolution = new Sprite("char" + Characters[i].id + "b");
            // Five single characters carry a passive: 07 exp buff, 11 auto heal, 14 huge hunter,
            // 25 drop rate buff and 27 attack buff; all others have none.
            ps.isExpBuff = i == 7;
            ps.isAutoHeal = i == 11;
            ps.isHugeHunter = i == 14;
            ps.isDropRateBuff = i == 25;
            ps.isAtkBuff = i == 27;
            Engine.AddResource("Character/" + Characters[i].id, c);
        }
        foreach (var e in EventCharacters)
        {
            // Event characters take playerID from their id, so 90 gives 90, and their job from the
            // table, which sets their stats and spark in Character; only 90 gets isChang.
            GameObject c = Character(e.id, int.Parse(e.id), e.type, e.job);
            c.GetComponent<PlayerController>().charName = e.name;
            c.GetComponent<PlayerStatus>().isChang = e.id == "90";
            Engine.AddResource("Character/" + e.id, c);
        }
    }

    // A unit: its sprite and drag collider (char00, tag Player) with the merge icon and the
    // merge target, its level and exp bar, its attack range; the attack's spark and bullet.
    static GameObject Character(string id, int playerID, PlayerController.AtkType type, int jobID)
    {
        GameObject root = Build.Obj(id);
        // The create animation has an event at 0.5 seconds calling Idle.
        Build.Anim(root, "char00_create").AddEvent("char00_create", 0.5f, "Idle");
        PlayerController pc = root.AddComponent<PlayerController>();
        PlayerStatus ps = root.AddComponent<PlayerStatus>();
        pc.playerID = playerID;
        pc.charJobID = jobID;
        pc.playerLevel = 1;
        pc.atkType = type;
        pc.playerColor = new Color(1, 1, 1);
        pc.VFXHP = vfxHp;
        pc.VFXCreateChar = vfxCreate;
        // Each unit builds its own spark from its attack type and job, so boxers (job 4) get kick
        // back while other normal attackers do not.
        pc.VFXAtkSpark = Spark(type, jobID);
        // Only arrow units get a bullet, carrying a BulletController; no other type gets a bullet
        // here.
        if (type == PlayerController.AtkType.arrow)
        {
            pc.bullet = Build.Vfx("bullet_arrow", 2f);
            pc.bullet.AddComponent<BulletController>();
        }
        // Job 0, the base unit, is weaker: attack 10, exp 2 and attack coefficient 6 against 12, 3
        // and 4 for jobs 1 and up. Speed and the other coefficients are the same for every unit.
        ps.baseAtk = jobID == 0 ? 10 : 12;
        ps.baseSpd = 1f;
        ps.baseExp = jobID == 0 ? 2 : 3;
        ps.atkCoefficient = jobID == 0 ? 6 : 4;
        ps.spdCoefficient = 1.9f;
        ps.expCoefficient = 4;

        GameObject char00 = Build.Obj("char00", root);
        char00.AddComponent<SpriteRenderer>().sprite = new Sprite("char" + id);
        char00.AddComponent<PlayerDrag>();
        // The sprite's 0.8 by 0.8 box is tagged Player and gets no layer argument, unlike the
        // merge target box on layer 10 and the attack range on layer 9.
        Build.Box(char00, 0.8f, 0.8f, "Player");
        GameObject merge = Build.Obj("icon_merge", char00, 0, 0.6f);
        Build.Anim(merge, "icon_merge_hide");
        Build.Obj("txt_price", Build.Obj("yes", merge)).AddComponent<TextMesh>();
        Build.Obj("txt_price", Build.Obj("no", merge)).AddComponent<TextMesh>();
        GameObject target = Build.Obj("merge_target", char00);
        target.AddComponent<PlayerMergeTarget>();
        Build.Box(target, 0.3f, 0.3f, "MergeTargetCollider", MergeTarget);
        Build.Obj("level", root, 0, -0.5f).AddComponent<SpriteRenderer>();
        Build.Obj("exp_bar", Build.Obj("exp_bg", root, 0, -0.6f));
        // From 5 behind the unit (the god's line) to 15 ahead (where the enemies come in).
        GameObject range = Build.Obj("atk_range", root, 5f, 0);
        range.AddComponent<AtkRangeController>();
        // A box 20 wide centred at x = 5 spans x = -5 to 15 relative to the unit, the reach given
        // above.
        Build.Box(range, 20f, 4f, null, Attack);
        return root;
    }

    // The spark where an attack lands; fire, ice, lightning, poison and the boxers' punches
    // also hit the enemies around it.
    static GameObject Spark(PlayerController.AtkType type, int jobID)
    {
        // One spark per call, named after the attack type's enum name, e.g. VFX_atk_spark_fire.
        GameObject spark = Build.Vfx("VFX_atk_spark_" + type, 0.5f);
        GameObject range = Build.Obj("AttackRange", spark);
        Build.Box(range, 1.5f, 1.5f, null, Attack);
        PlayerAtkExplosion explosion = range.AddComponent<PlayerAtkExplosion>();
        // The cast goes by underlying value, so PlayerAtkExplosion.AtkType must list the kinds in
        // the same order as PlayerController.AtkType.
        explosion.atkType = (PlayerAtkExplosion.AtkType)type;
        bool area = type != PlayerController.AtkType.normal && type != PlayerController.AtkType.arrow;
        // Area types and job 4 get maxAtkCount 3, and normal or arrow attacks of other jobs get 0.
        // An ice mage gets 3 plus slow, a job 4 boxer gets 3 plus kick back, and an archer gets 0.
        explosion.maxAtkCount = area || jobID == 4 ? 3 : 0;
        explosion.isSlow = type == PlayerController.AtkType.ice;
        explosion.isStun = type == PlayerController.AtkType.lightning;
        explosion.isPoison = type == PlayerController.AtkType.poison;
        explosion.isKickBack = jobID == 4;
        return spark;
    }
}
