// The gameplay scenes: one builder for every chapter (ChapterID 1..8, "_hard" with isHardMode)
// and for the endless modes, and their prefabs: enemies, a spawner for each stage, the god's
// gun bullet and the placeholder effects. World layout: the god on the left at x -7.5, the
// six slots in two rows of three, the enemies walk left along y -0.55 from x 7.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class GameplayScene
{
    // Enemy kinds: name, HP, speed, attack, seconds between attacks, coins, resists physical,
    // resists fire and ice, resists lightning and poison, tank, boss.
    static readonly (string name, int hp, float speed, int atk, float atkSpd, int coins, bool pDef, bool fireIceDef, bool lightningPoisonDef, bool tank, bool boss)[] Enemies =
    {
        ("enemy_slime", 30, 1f, 5, 1.5f, 15, false, false, false, false, false),
        ("enemy_knight", 80, 0.7f, 10, 1.5f, 20, true, false, false, true, false),
        ("enemy_imp", 40, 1.4f, 5, 1f, 15, false, true, false, false, false),
        ("enemy_boss", 300, 0.5f, 25, 2f, 100, false, false, false, true, true),
        ("enemy_golem", 60, 0.8f, 10, 1.5f, 20, false, false, true, false, false),
    };

    // Each stage's waves (enemy kind, count); the endless waves go round without end.
    static readonly (int kind, int count)[][] Stages =
    {
        new[] { (0, 3), (0, 4), (0, 4) },
        new[] { (0, 3), (0, 4), (1, 2) },
        new[] { (0, 4), (2, 3), (1, 2), (0, 4) },
        new[] { (0, 4), (2, 3), (1, 3), (4, 5) },
        new[] { (0, 4), (1, 3), (2, 4), (3, 1) },
    };
    /// <summary>
    /// Both endless modes use these four waves: 8 slimes, 8 imps, 6 knights, then 1 boss. Only the
    /// HP scale passed to Spawners differs between them.
    /// </summary>
    static readonly (int kind, int count)[] EndlessWaves = { (0, 8), (2, 8), (1, 6), (3, 1) };

    /// <summary>
    /// Register fills these prefab fields before it registers any gameplay builder, and Scene and
    /// Spawners read them when they run.
    /// </summary>
    static GameObject vfxCoin, vfxSkill1, vfxSkill2, psCoins, godBullet, vfxFireLight;

    public static void Register()
    {
        vfxCoin = Build.Vfx("VFX_plastic_coin");
        vfxSkill1 = Build.Vfx("VFX_skill1", 1.5f);
        vfxSkill2 = Build.Vfx("VFX_skill2", 1.5f);
        psCoins = Build.Vfx("PS_coins", 1.5f);
        vfxFireLight = Build.Vfx("VFX_fire_light", 0.3f);
        // The god's bullet lives 3 and has a 0.3-by-0.3 box on the Attack layer, with no tag.
        godBullet = Build.Vfx("god_bullet", 3f);
        Build.Box(godBullet, 0.3f, 0.3f, null, Prefabs.Attack);
        GodSkill2BulletController bullet = godBullet.AddComponent<GodSkill2BulletController>();
        bullet.spdX = 0.3f;
        bullet.VFXHP = Prefabs.vfxHp;
        bullet.VFXExplosion = Build.Vfx("VFX_explosion", 0.5f);
        bullet.damageColor = new Color(1, 0.8f, 0);

        // Each chapter adds a fifth of the first chapter's enemy HP; hard mode adds half.
        for (int c = 1; c <= 8; c++)
            foreach (bool hard in new[] { false, true })
            {
                // The for variable c is shared across iterations, so its value is copied into
                // chapter. Each scene lambda then keeps its own chapter number.
                int chapter = c;
                // Spawners are built once per chapter and mode at registration, and every load of
                // that scene reuses them. The HP scale for chapter 3 hard is (1 + 0.4) × 1.5 =
                // 2.1, so a slime has 63 HP.
                GameObject[] spawners = Spawners((1 + (c - 1) * 0.2f) * (hard ? 1.5f : 1), false);
                Engine.AddScene("ui04_gameplay_chapter" + c + (hard ? "_hard" : ""), () => Scene(chapter, hard, false, false, spawners));
            }
        // Endless uses HP scale 1 and endless hard uses 2. The hard endless scene passes hard as
        // false and endlessHard as true.
        GameObject[] endless = Spawners(1, true), endlessHard = Spawners(2, true);
        Engine.AddScene("ui04_gameplay_endless", () => Scene(0, false, true, false, endless));
        Engine.AddScene("ui04_gameplay_endless_hard", () => Scene(0, false, true, true, endlessHard));
    }

    // The five stages' spawners (the endless one in every place) with their enemies' HP scaled.
    static GameObject[] Spawners(float hpScale, bool endless)
    {
        // Each call makes a fresh set of enemy prefabs at its own HP scale; spawners from
        // different calls never share enemies.
        GameObject[] enemies = Enemies.Select(e => Enemy(e, hpScale)).ToArray();
        GameObject[] spawners = new GameObject[5];
        for (int s = 0; s < 5; s++)
        {
            (int kind, int count)[] waves = endless ? EndlessWaves : Stages[s];
            GameObject go = Build.Obj(endless ? "spawner_endless" : "spawner_stage" + (s + 1));
            go.tag = "EnemySpawn";
            EnemySpawnController spawner = go.AddComponent<EnemySpawnController>();
            // waveEnemys and waveCounts are parallel arrays, one entry per wave, in the stage's
            // order.
            spawner.waveEnemys = waves.Select(w => enemies[w.kind]).ToArray();
            spawner.waveCounts = waves.Select(w => w.count).ToArray();
            // Endless spawns faster: 0.3 between enemies and 1.5 between waves, against 1 and 4
            // for a chapter stage.
            spawner.spawnInterval = endless ? 0.3f : 1f;
            spawner.waveInterval = endless ? 1.5f : 4f;
            spawners[s] = go;
            // In endless mode the loop ends after its first pass, and that one spawner fills all
            // five places of the returned array.
            if (endless) return Enumerable.Repeat(go, 5).ToArray();
        }
        return spawners;
    }

    static GameObject Enemy((string name, int hp, float speed, int atk, float atkSpd, int coins, bool pDef, bool fireIceDef, bool lightningPoisonDef, bool tank, bool boss) e, float hpScale)
    {
        GameObject go = Build.Obj(e.name);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(e.name);
        Build.Box(go, 1, 1, "Enemy", Prefabs.Enemy);
        EnemyController enemy = go.AddComponent<EnemyController>();
        // The cast drops the fraction, so the scaled HP rounds down. For chapter 2 (scale 1.2) a
        // slime gets 36.
        enemy.curHp = (int)(e.hp * hpScale);
        enemy.speed = e.speed;
        enemy.atk = e.atk;
        enemy.atkSpd = e.atkSpd;
        enemy.atkDistance = 1;
        enemy.coins = e.coins;
        // Score is set equal to the coins the enemy drops.
        enemy.score = e.coins;
        enemy.isTank = e.tank;
        enemy.isBoss = e.boss;
        EnemyDebuff debuff = go.AddComponent<EnemyDebuff>();
        debuff.ispDefUp = e.pDef;
        // One flag sets two resistances together: fire and ice here, lightning and poison on the
        // next line.
        debuff.isFireDefUp = debuff.isIceDefUp = e.fireIceDef;
        debuff.isLightningDefUp = debuff.isPoisonDefUp = e.lightningPoisonDef;
        go.AddComponent<EnemyHpBarHide>();
        // The enemy's hp_bar sits inside hp_bg, which is placed 0.7 above the enemy.
        Build.Obj("hp_bar", Build.Obj("hp_bg", go, 0, 0.7f));
        return go;
    }

    // One gameplay scene: MainGame (with the buffs and the god's skills), the HUD canvas, the
    // slots, the dummies, the bin, the god and its gun, and the warning, game over, speed-up
    // and result canvases.
    static void Scene(int chapter, bool hard, bool endless, bool endlessHard, GameObject[] spawners)
    {
        // Runs on each load of a gameplay scene; chapter 0 with endless true gives an endless
        // scene.
        GameObject canvas = Build.Obj("CanvasGameplay");
        canvas.AddComponent<Canvas>();
        Build.Anim(canvas, "canvasGameplay_idle");
        Build.Txt("txt_coin", Build.Obj("coin_bg", canvas), "0");
        Build.Obj("hp_bar", Build.Obj("hp_bg", canvas));
        foreach (string name in new[] { "txt_level_name", "txt_wave", "txt_G_coin", "txt_mooncake_coin", "txt_coins_drop_rate_buff" })
            Build.Txt(name, canvas);
        Build.Obj("icon_next_wave", canvas);
        GameObject team = Build.Obj("team_list", canvas);
        for (int i = 1; i <= 6; i++) Build.Img("icon_team_char0" + i, team);

        GameObject mainGame = Build.Obj("MainGame");
        mainGame.AddComponent<AudioSource>();
        MainGame main = mainGame.AddComponent<MainGame>();
        mainGame.AddComponent<MainGameBuff>();
        GodSkillController skills = mainGame.AddComponent<GodSkillController>();
        main.ChapterID = chapter;
        main.isHardMode = hard;
        main.isEndless = endless;
        main.isEndlessHard = endlessHard;
        // Exp and coin rewards grow with the chapter and double in hard mode. Chapter 3 hard gives
        // 60 exp and 300 coins; endless scenes pass chapter 0, so both are 0.
        main.levelExp = 10 * chapter * (hard ? 2 : 1);
        main.rewardCoins = 50 * chapter * (hard ? 2 : 1);
        main.spawners = spawners;
        // Both arrays have six entries, one for each slot built below.
        main.slogs = new GameObject[6];
        main.charLV2 = new GameObject[6];
        main.plasticCoinDropRate = 20;
        main.GCoinDropRate = 2;
        main.NYcoinDropRate = 2;
        main.VFXPlasticCoin = vfxCoin;
        main.speedUpIcons = Build.Sprites("icon_speed_x", 3);
        main.player = Prefabs.baseUnit;
        main.teamList = team;
        main.txtCurEnemyCount = Build.Txt("txt_enemy_count", canvas, "0");
        // These overlay canvases are root objects, not children of CanvasGameplay, and all start
        // inactive.
        main.blackMask = Build.Obj("black_mask", null, 0, 0, false);
        main.canvasWarning = Build.Obj("CanvasWarning", null, 0, 0, false);
        Build.Anim(main.canvasWarning, "New Animation_active");
        main.canvasWarning.AddComponent<AudioSource>();
        main.canvasGameover = Build.Obj("CanvasGameover", null, 0, 0, false);
        main.canvasGameover.AddComponent<CanvasGameover>();
        Build.Txt("txt_fail_reward", main.canvasGameover);
        main.canvasSpeedUp = Build.Obj("CanvasSpeedUp", null, 0, 0, false);
        Build.Anim(main.canvasSpeedUp, "canvasSpeedUp_active");

        // The variable is declared first so the lambda can pass the button's own Image. The lambda
        // runs only on a press, after the assignment below.
        Image speedIcon = null;
        speedIcon = Build.Btn("btn_speed", canvas, () => main.BtnSkipOnpress(speedIcon)).GetComponent<Image>();
        // The speed button starts on the first of the three speed-up icons.
        speedIcon.sprite = main.speedUpIcons[0];
        skills.skill1CD = 10;
        skills.skill2CD = 20;
        skills.isSkill1Enabled = skills.isSkill2Enabled = true;
        skills.VFXSkill1 = vfxSkill1;
        skills.VFXSkill2 = vfxSkill2;
        for (int i = 1; i <= 2; i++)
        {
            // Button 1 uses skill 1, whose cooldown is 10, and button 2 uses skill 2, whose
            // cooldown is 20. Each cooldown text starts hidden.
            Button skill = Build.Btn("btn_skill" + i, canvas, i == 1 ? skills.BtnSkill1OnPress : skills.BtnSkill2OnPress);
            Build.Txt("txt_skill" + i + "_cd", skill.gameObject).gameObject.SetActive(false);
        }

        // The slots, far enough apart that a resting unit's merge target meets no other slot.
        GameObject slogs = Build.Obj("slogs");
        for (int i = 0; i < 6; i++)
        {
            // Slots are named "0" to "5". Their x positions are -5.5, -3.5 and -1.5, with y 1.5
            // for slots 0 to 2 and y -2.5 for slots 3 to 5, so slot 4 sits at (-3.5, -2.5).
            GameObject slot = Build.Obj(i.ToString(), slogs, -5.5f + 2 * (i % 3), i < 3 ? 1.5f : -2.5f);
            Build.Anim(slot, "gameplay_slog_idle");
            Build.Box(slot, 1.2f, 1.2f, null, Prefabs.Slot);
            PlayerSlogBuy buy = slot.AddComponent<PlayerSlogBuy>();
            buy.player = Prefabs.baseUnit;
            buy.VFXCreate = Prefabs.vfxCreate;
            // Each slot's move_here child gets a 1-by-1 box tagged MoveHere, on layer 0.
            Build.Box(Build.Obj("move_here", slot), 1f, 1f, "MoveHere");
        }
        foreach (string name in new[] { "Characters_dummy", "Enemys_dummy", "VFX_dummy" }) Build.Obj(name);
        // The bin is a root object at (2.5, -4), found by its RubbishBin tag.
        Build.Box(Build.Obj("icon_rubbish_bin", null, 2.5f, -4f), 1.2f, 1.2f, "RubbishBin");

        GameObject god = Build.Obj("god", null, -7.5f, -0.5f);
        god.AddComponent<SpriteRenderer>().sprite = new Sprite("god");
        // The god's 1.5-by-3 box is put on the Slot layer, the same layer as the slots.
        Build.Box(god, 1.5f, 3f, null, Prefabs.Slot);
        god.AddComponent<GodController>();
        // The gun sits just to the right of the god at the enemies' walking height and fires 3
        // bullets per use.
        GodSkill2GunController gun = Build.Obj("gun", null, -6.8f, -0.55f).AddComponent<GodSkill2GunController>();
        gun.bullet = godBullet;
        gun.VFXFireLight = vfxFireLight;
        gun.bulletCount = 3;

        // The result: its animation's events add the exp, then the coins (which saves the profile).
        GameObject result = main.canvasResult = Build.Obj("CanvasResult", null, 0, 0, false);
        // CanvasResult is told whether the scene is endless; both result states key the same two
        // events.
        result.AddComponent<AudioSource>();
        CanvasResult canvasResult = result.AddComponent<CanvasResult>();
        canvasResult.isEndless = endless;
        Animator animator = Build.Anim(result, "canvasResult_active");
        foreach (string state in new[] { "canvasResult_active", "canvasResult_endless_active" })
        {
            // In both states the exp event at 1 comes before the coin event at 1.5.
            animator.AddEvent(state, 1f, "UpdateExp");
            animator.AddEvent(state, 1.5f, "UpdateCoins");
        }
        GameObject bg = Build.Obj("result_bg", result);
        Build.Txt("txt_time", bg);
        Build.Txt("txt_hp_remain", bg);
        canvasResult.txtExp = Build.Txt("txt_exp", bg);
        canvasResult.txtCoins = Build.Txt("txt_coins", bg);
        canvasResult.txtEndlessCoins = Build.Txt("txt_endless_coins", bg);
        GameObject top = Build.Obj("top_bar", result);
        canvasResult.txtTopBarExp = Build.Txt("txt_top_exp", top);
        canvasResult.txtTopBarLevel = Build.Txt("txt_top_level", top);
        canvasResult.txtTopBarCoins = Build.Txt("txt_top_coins", top);
        canvasResult.XPBar = Build.Obj("xp_bar", top);
        Button ad = null;
        // The same late-binding pattern as the speed button: ADController is added right after the
        // button, before any press can run the lambda.
        ad = Build.Btn("btn_AD", result, () => ad.GetComponent<ADController>().ShowAD(ad));
        ad.gameObject.AddComponent<ADController>().PSCoins = psCoins;
        // OK always returns to the level-select scene "ui01_select_level".
        Build.Btn("btn_ok", result, () => main.BtnResultOk("ui01_select_level"));
    }
}
