// Playing a level, from its start to the result, through the gameplay scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test here ends by asserting that Engine.errors is zero, so any error the game logs while a
/// test runs fails that test, even when its other assertions pass.
/// </summary>
public class GameplayTests
{
    // Starts stage `stage` of chapter 1 from the level select's start button.
    static void StartLevel(int stage, Action setPrefs = null)
    {
        Play.ToLevelSelect(() =>
        {
            // These prefs are written before the level select loads, so the scene reads them at
            // start: 10 AP, progress at `stage`, and the page whose start button the scene check
            // below expects to lead to chapter 1.
            PlayerPrefs.SetInt("playerAP", 10);
            PlayerPrefs.SetInt("playerSchedule", stage);
            PlayerPrefs.SetInt("lastStageID", 1);
            // setPrefs runs after the defaults, so a test can override any of them.
            setPrefs?.Invoke();
        });
        Assert.True(Host.Tap("btn_start"));
        // 1.6 s gives the scene change time to finish; the assertion on the next line checks that
        // the gameplay scene is the one loaded next to the title screen.
        Host.Wait(1.6f);
        Assert.Equal("ui00_title_screen, ui04_gameplay_chapter1", Host.Scenes());
    }

    static MainGame Main { get { return Play.Get<MainGame>("MainGame"); } }

    static EnemyController[] Enemies()
    {
        // The array is rebuilt on each call, so counts and positions always reflect the current
        // frame, including enemies spawned or destroyed since the last call.
        return GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<EnemyController>()).ToArray();
    }

    static PlayerController Unit(string name)
    {
        Transform unit = GameObject.Find("Characters_dummy").transform.Find(name);
        // A slot with no unit has no child of that name, so this returns null; the merge and bin
        // tests rely on that to check that a slot was emptied.
        return unit == null ? null : unit.GetComponent<PlayerController>();
    }

    /// <summary>
    /// The slots form a grid of three columns and two rows: slots 0 to 2 sit on the row at y 1.5
    /// and slots 3 to 5 on the row at y -2.5, with x going -5.5, -3.5, -1.5; for example, slot 4
    /// gives x = -5.5 + 2 * 1 = -3.5 and y = -2.5.
    /// </summary>
    static Vector2 Slot(int i) { return new Vector2(-5.5f + 2 * (i % 3), i < 3 ? 1.5f : -2.5f); }

    static void Buy(params int[] slots)
    {
        // The slots are clicked in the given order, so a slot listed after the coins run out is
        // simply not bought; the single wait comes after all the clicks.
        foreach (int i in slots) Host.Click(Slot(i).x, Slot(i).y);
        Host.Wait(0.6f);
    }

    static void DragSlot(int from, int to) { Host.Drag(Slot(from).x, Slot(from).y, Slot(to).x, Slot(to).y); }

    static bool WaitFor(Func<bool> done, float seconds)
    {
        // The loop bound counts 60 frames per second, so a 10 s limit allows 600 steps; done() is
        // checked again after the loop so that a condition met on the last step still counts, and
        // because it runs on every frame, a predicate with side effects (such as WinStage1's
        // eachFrame) also runs on every frame.
        for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Step();
        return done();
    }

    // Steps until one of the chosen enemies loses HP: that enemy and its loss.
    static (EnemyController enemy, int loss) NextHit(Func<EnemyController, bool> which, float seconds)
    {
        // An enemy's first sighting only records its HP, so a hit is reported at the earliest one
        // frame after that; any change from the recorded value counts, and the result is (null, 0)
        // once the time runs out.
        Dictionary<EnemyController, int> hp = new Dictionary<EnemyController, int>();
        for (int i = 0; i < seconds * 60; i++)
        {
            foreach (EnemyController e in Enemies().Where(which))
            {
                if (hp.TryGetValue(e, out int before) && e.curHp != before) return (e, before - e.curHp);
                hp[e] = e.curHp;
            }
            Engine.Step();
        }
        return (null, 0);
    }

    /// <summary>
    /// The speed button cycles 1x, 3x, 5x and back to 1x (see
    /// TheSpeedButtonCyclesAndTheTestKeysWork), so two taps from the start take the game to 5x.
    /// </summary>
    static void SpeedUp() { Host.Tap("btn_speed"); Host.Tap("btn_speed"); }

    // Two units at 5x clear stage 1 of chapter 1 (eachFrame watches); true once the result shows.
    static bool WinStage1(Action setPrefs = null, Action eachFrame = null)
    {
        StartLevel(1, setPrefs);
        Buy(0, 1);
        SpeedUp();
        // eachFrame runs before the result check on every step, so the caller sees every frame up
        // to and including the one where CanvasResult appears.
        return WaitFor(() => { eachFrame?.Invoke(); return GameObject.Find("CanvasResult") != null; }, 10);
    }

    [Fact]
    public void LevelStartsWithHpCoinsTeamBuffsAndTheStagesSpawner()
    {
        // Only the first team slot is set here, so the first team icon follows it while the second
        // keeps whatever the save already had.
        StartLevel(3, () => PlayerPrefs.SetString("charID_0", "25"));
        // A level starts with 50 coins, which is two 25-coin units; the tests that buy units rely
        // on this amount.
        Assert.Equal(50, Main.coin);
        Assert.Equal("50", GameObject.Find("coin_bg").transform.Find("txt_coin").GetComponent<Text>().text);
        Assert.Equal(50, Main.playerMaxHP);
        Assert.Equal(Main.playerMaxHP, Main.playerCurHp);
        Assert.Equal("T_25", Play.Get<Image>("icon_team_char01").sprite.name);
        Assert.Equal("T_04", Play.Get<Image>("icon_team_char02").sprite.name);
        Assert.Equal("25", Main.charLV2[0].name);
        // The pirate's drop-rate buff: 4 % on the scene's 20 %.
        Assert.Contains("信仰之力出現率 + 4%", Play.Get<Text>("txt_coins_drop_rate_buff").text);
        Assert.Equal(24, Main.plasticCoinDropRate);
        // The spawner for the stage set through playerSchedule is instantiated as the first child
        // of Enemys_dummy.
        Assert.Equal("spawner_stage3(Clone)", GameObject.Find("Enemys_dummy").transform.GetChild(0).name);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void AFreeSlotSellsAUnitFor25CoinsElseTheNoCoinsNotice()
    {
        StartLevel(1);
        // A unit bought into a slot hides that slot's marker, so an active marker means the slot
        // is empty.
        Host.Click(Slot(0).x, Slot(0).y);
        Assert.Equal(1, Unit("0").playerLevel);
        Assert.Equal(99, Unit("0").playerType);
        Assert.False(Main.slogs[0].activeSelf);
        Assert.Equal(25, Main.coin);
        // 50 - 25 - 25 leaves 0 coins, so the third click finds no money and only plays the
        // no-coins state.
        Host.Click(Slot(1).x, Slot(1).y);
        Assert.Equal(0, Main.coin);
        Host.Click(Slot(2).x, Slot(2).y);
        Assert.Null(Unit("2"));
        Assert.True(Main.slogs[2].activeSelf);
        Assert.Equal("canvasGameplay_no_coins", Play.Get<Animator>("CanvasGameplay").stateName);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void DraggedUnitsMergeMoveOrGoToTheBin()
    {
        StartLevel(1);
        Buy(0, 1);
        // Held over the other level 1 unit with no coins left: the free slots light up, the
        // mask and slow motion show, the price shows refused, and the drop merges nothing.
        Engine.SetMouse(Slot(0).x, Slot(0).y, true);
        Engine.Step();
        Engine.SetMouse(Slot(1).x, Slot(1).y, true);
        Host.Wait(0.1f);
        Assert.Equal("gameplay_slog_movehere", Main.slogs[2].GetComponent<Animator>().stateName);
        Assert.True(Main.blackMask.activeSelf);
        // While a unit is held, time runs at 1.5x; once it is dropped, the time scale goes back to
        // 1 and the mask is hidden.
        Assert.Equal(1.5f, Time.timeScale);
        Assert.Equal("icon_merge_disable", Unit("1").transform.Find("char00/icon_merge").GetComponent<Animator>().stateName);
        Assert.Equal("25", Unit("1").transform.Find("char00/icon_merge/no/txt_price").GetComponent<TextMesh>().text);
        Engine.SetMouse(Slot(1).x, Slot(1).y, false);
        Engine.Step();
        Assert.Equal(1, Unit("0").playerLevel);
        Assert.Equal(1, Unit("1").playerLevel);
        Assert.False(Main.blackMask.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // Test key 0 adds 500 coins, so the merge below can be paid for.
        Host.Key("0");
        DragSlot(0, 1);
        Assert.Null(Unit("0"));
        PlayerController merged = Unit("1");
        Assert.Equal(2, merged.playerLevel);
        // The merged unit's rank ID must be the ID of one of the level 2 templates in charLV2.
        Assert.Contains(Main.charLV2, c => c.GetComponent<PlayerController>().playerID == merged.charRankID);
        // 0 + 500 - 25 = 475: the merge costs the 25 shown on the refused price tag above.
        Assert.Equal(475, Main.coin);
        Assert.True(Main.slogs[0].activeSelf);

        Buy(0);
        // Dropping a unit on an empty slot moves it: the source slot's marker shows again and the
        // target's marker hides.
        DragSlot(0, 3);
        Assert.Null(Unit("0"));
        Assert.Equal(1, Unit("3").playerLevel);
        Assert.True(Main.slogs[0].activeSelf);
        Assert.False(Main.slogs[3].activeSelf);

        Host.Wait(0.6f);
        // The point (2.5, -4) is not one of the slots; dropping the unit there removes it and
        // frees its slot.
        Host.Drag(Slot(3).x, Slot(3).y, 2.5f, -4f);
        Assert.Null(Unit("3"));
        Assert.True(Main.slogs[3].activeSelf);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void AUnitHitsTheLeftmostEnemyLevelsUpAndResistancesDivideItsAttack()
    {
        StartLevel(2);
        // The seed is set after the level loads and before the unit buys, so the fight's random
        // draws repeat from run to run.
        UnityEngine.Random.InitState(3);
        Buy(0);
        SpeedUp();
        PlayerController unit = Unit("0");
        var hit = NextHit(e => true, 10);
        // A wave 1 enemy takes the unit's full attack, and each hit gives the unit 1 EXP.
        Assert.Equal(unit.playerAtk, hit.loss);
        Assert.Equal(1, unit.curEXP);
        Assert.True(WaitFor(() => Enemies().Length == 2, 5));
        Host.Wait(0.1f);
        // With two enemies on the field, the unit targets the one with the smallest x, the one
        // furthest to the left.
        Assert.Same(Enemies().OrderBy(e => e.transform.position.x).First().gameObject, unit.target);
        Assert.True(WaitFor(() => unit.playerLevel == 2, 10));
        // Wave 2's knights resist physical attacks: test key 8 raises the unit to level 8.
        for (int i = 0; i < 6; i++) Host.Key("8");
        hit = NextHit(e => e.GetComponent<EnemyDebuff>().ispDefUp, 10);
        Assert.Equal(8, unit.playerLevel);
        // The resistant enemy's loss is the attack divided by 25 with integer division; for
        // example, an attack of 260 would take 10 HP.
        Assert.Equal(unit.playerAtk / 25, hit.loss);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void ChangOnTheTeamKillsWithOneBlow()
    {
        StartLevel(1, () =>
        {
            // All six team slots get the same character, so whichever unit a slot sells is that
            // one.
            for (int i = 0; i < 6; i++) PlayerPrefs.SetString("charID_" + i, "90");
            PlayerPrefs.SetInt("char_90rank", 150);
        });
        UnityEngine.Random.InitState(1);
        Buy(0, 1);
        Host.Key("0");
        // Merging two level 1 units gives a level 2 unit, whose killing-blow rate is the one
        // asserted next.
        DragSlot(0, 1);
        Assert.Equal(3f, Unit("1").GetComponent<PlayerStatus>().killingBlowRate);
        // At level 8, 24 % of the hits kill at once, and say so.
        for (int i = 0; i < 6; i++) Host.Key("8");
        SpeedUp();
        Transform vfx = GameObject.Find("VFX_dummy").transform;
        // Only VFX children that have an hp/txt_hp path are read; the null-conditional skips any
        // other effect under VFX_dummy.
        Assert.True(WaitFor(() => vfx.Cast<Transform>().Any(t => t.Find("hp/txt_hp")?.GetComponent<TextMesh>().text == "KILLING BLOW"), 10));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void IceExplosionsSlowAndLightningExplosionsStun()
    {
        // Each case reloads the level through StartLevel, so the two teams do not share enemies or
        // state.
        foreach (var (team, slows) in new[] { ("20", true), ("28", false) })
        {
            StartLevel(2, () => { for (int i = 0; i < 6; i++) PlayerPrefs.SetString("charID_" + i, team); });
            // A seed where a knight outlives the hit that slows or stuns it: crits on both would kill them.
            UnityEngine.Random.InitState(1);
            Buy(0, 1);
            Host.Key("0");
            DragSlot(0, 1);
            SpeedUp();
            Assert.True(WaitFor(() => Enemies().Any(e => e.GetComponent<EnemyDebuff>().slowRate < 1 || e.GetComponent<EnemyDebuff>().isStun), 10));
            EnemyDebuff debuff = Enemies().Select(e => e.GetComponent<EnemyDebuff>()).First(d => d.slowRate < 1 || d.isStun);
            // An ice hit halves an enemy's speed without stunning it, while a lightning hit stuns
            // it and leaves slowRate at 1.
            Assert.Equal(slows ? 0.5f : 1f, debuff.slowRate);
            Assert.Equal(!slows, debuff.isStun);
            Assert.Equal(0, Engine.errors);
        }
    }

    [Fact]
    public void AnExplosionAddsTheDefenceDebuffOnceAndHitsEachEnemyWithTheSameAttack()
    {
        StartLevel(1);
        Assert.True(WaitFor(() => Enemies().Length == 2, 5));
        EnemyController[] two = Enemies();
        // Both enemies get 1000 HP and the same position, so both stand inside the spark's range
        // and neither dies from the hit.
        foreach (EnemyController e in two) (e.curHp, e.transform.position) = (1000, new Vector3(3, -0.55f, 0));
        two[0].GetComponent<EnemyDebuff>().defBuff = -0.4f;
        // A fire mage's spark with an attack of 100, as PlayerController makes it.
        PlayerController mage = Resources.Load<GameObject>("Character/16").GetComponent<PlayerController>();
        GameObject spark = UnityEngine.Object.Instantiate(mage.VFXAtkSpark, two[0].transform.position, two[0].transform.rotation);
        PlayerAtkExplosion explosion = spark.transform.Find("AttackRange").GetComponent<PlayerAtkExplosion>();
        (explosion.player, explosion.tempAtk) = (mage, 100);
        Engine.Step();
        // 1000 - 860 = 140 = 100 * (1 + 0.4) for the enemy whose defBuff was -0.4, and 1000 - 900
        // = 100 for the other, so the same attack of 100 reaches both.
        Assert.Equal((860, 900), (two[0].curHp, two[1].curHp));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void TheEvolvedDemonSnowsHealStopsWithTheUnitThatSetsIt()
    {
        StartLevel(1);
        Main.playerCurHp = 30;
        // What PlayerStatus sets each frame while the unit stands: 5 HP after 0.5 s, then no more.
        Main.isAutoHeal2 = true;
        // 1.5 s is three times the 0.5 s delay, so a heal that repeated would leave more than 35
        // HP.
        Host.Wait(1.5f);
        Assert.Equal(35, Main.playerCurHp);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void WavesAreCountedClearingThemWinsAndZeroHpLoses()
    {
        HashSet<string> waves = new HashSet<string>();
        Assert.True(WinStage1(null, () => waves.Add(Play.Get<Text>("txt_wave").text)));
        // The wave label starts out empty, and the set keeps each distinct text once, so this
        // checks that the label showed every wave from 1 to 3.
        Assert.Equal(new[] { "", "01/03", "02/03", "03/03" }, waves.OrderBy(w => w));
        Assert.NotNull(GameObject.Find("CanvasWarning"));
        // Winning stage 1 advances the saved progress from 1 to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("playerSchedule"));

        // Stage 5 with one unit: the knights it can't hurt reach the god.
        StartLevel(5);
        UnityEngine.Random.InitState(2);
        Buy(0);
        SpeedUp();
        Assert.True(WaitFor(() => Main.playerCurHp < 50, 20));
        // An enemy at x -6.5 or less has reached the god, which is what lowers the player's HP.
        Assert.Contains(Enemies(), e => e.transform.position.x <= -6.5f);
        Assert.True(WaitFor(() => GameObject.Find("CanvasGameover") != null, 20));
        Assert.Equal(0, Main.playerCurHp);
        Assert.True(Main.GetPlasticCoins > 0);
        Assert.Equal("x " + Main.GetPlasticCoins, Play.Get<Text>("txt_fail_reward").text);
        // On a loss, the coins dropped during the level are still paid: the result text shows them
        // and the saved total equals them.
        Assert.Equal(Main.GetPlasticCoins, PlayerPrefs.GetInt("coins"));
        // After a loss, the game returns to the level select by itself within 6 s.
        Host.Wait(6);
        Assert.Equal("ui00_title_screen, ui01_select_level", Host.Scenes());
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void TheSpeedButtonCyclesAndTheTestKeysWork()
    {
        StartLevel(1);
        foreach (float speed in new[] { 3f, 5f, 1f })
        {
            Host.Tap("btn_speed");
            Assert.Equal(speed, Time.timeScale);
        }
        // After the third tap the speed is back to 1x, and the button shows the sprite for that
        // state.
        Assert.Equal("icon_speed_x0", Play.Get<Image>("btn_speed").sprite.name);
        Host.Key("0");
        // 50 + 500 from key 0 = 550.
        Assert.Equal(550, Main.coin);
        Buy(0);
        Host.Key("8");
        // Test key 8 raises a unit by one level, from 1 to 2 here.
        Assert.Equal(2, Unit("0").playerLevel);
        // Key 9 runs the frame after its press at 30x.
        float time = Time.time;
        Host.Key("9");
        // The 30x frame adds 1/60 * 30 = 0.5 s of game time, and the normal frame before it adds
        // 1/60, compared to three decimal places.
        Assert.Equal(1 / 60f + 0.5f, Time.time - time, 3);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void SkillsComeBackAfterTheirCooldownsSkill1HealsAndTheGodsGunHurtsByWave()
    {
        StartLevel(1);
        SpeedUp();
        Assert.True(WaitFor(() => Enemies().Length > 0, 10));
        EnemyController first = Enemies()[0];
        // Clicking at (-7.5, -0.5) fires the god's gun, which costs 1 coin: 50 - 1 = 49.
        Host.Click(-7.5f, -0.5f);
        Assert.Equal(49, Main.coin);
        Host.Wait(1);
        // 3 bullets of 2^(wave/7+2) at wave 1.
        Assert.Equal(30 - 3 * 4, first.curHp);

        // Waiting until HP is 40 or less keeps skill 1's +10 from running into the 50 HP cap, so
        // the heal can be compared exactly.
        Assert.True(WaitFor(() => Main.playerCurHp <= 40, 30));
        int hp = Main.playerCurHp;
        float tapped = Time.time;
        Assert.True(Host.Tap("btn_skill1"));
        Assert.True(Host.Tap("btn_skill2"));
        Assert.Equal(hp + 10, Main.playerCurHp);
        // During the cooldown the skill button refuses a tap and its countdown text is shown.
        Assert.False(Host.Tap("btn_skill1"));
        Assert.NotNull(GameObject.Find("txt_skill1_cd"));
        // Units (bought with test key 0's coins) hold the enemies off while the cooldowns run: 10 s and 20 s.
        Host.Key("0");
        Buy(0, 1, 2);
        Assert.True(WaitFor(() => Play.Get<Button>("btn_skill1").interactable, 5));
        Assert.InRange(Time.time - tapped, 9.9f, 10.2f);
        Assert.Null(GameObject.Find("txt_skill1_cd"));
        // With about 10 s of skill 2's 20 s cooldown gone, its countdown reads 10 or 11.
        Assert.InRange(int.Parse(Play.Get<Text>("txt_skill2_cd").text), 10, 11);
        Assert.True(WaitFor(() => Play.Get<Button>("btn_skill2").interactable, 11));
        Assert.InRange(Time.time - tapped, 19.9f, 20.2f);
        Assert.Null(GameObject.Find("txt_skill2_cd"));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void TheResultAddsCoinsAndExpTheAdOrVipDoublesTheCoinsOkGoesBack()
    {
        // The same win is checked without VIP and then with it; each pass starts the level again
        // with fresh prefs.
        foreach (bool vip in new[] { false, true })
        {
            Assert.True(WinStage1(() =>
            {
                PlayerPrefs.SetInt("playerLevel", 1);
                PlayerPrefs.SetInt("playerCurExp", 45);
                PlayerPrefs.SetInt("isCloseAD", vip ? 1 : 0);
            }));
            Host.Wait(2);
            // The coins paid are the drops collected during play plus the stage's reward coins.
            int coins = Main.GetPlasticCoins + Main.rewardCoins;
            Assert.Equal("x " + Main.levelExp, Play.Get<Text>("txt_exp").text);
            Assert.Equal("x " + (vip ? 2 : 1) * coins, Play.Get<Text>("txt_coins").text);
            Assert.Equal((vip ? 2 : 1) * coins, PlayerPrefs.GetInt("coins"));
            // 45 + 10 exp passes level 1's 50: level 2 with 5.
            Assert.Equal(2, PlayerPrefs.GetInt("playerLevel"));
            Assert.Equal(5, PlayerPrefs.GetInt("playerCurExp"));
            // The ad button can be tapped only without VIP; either way the saved total ends up at
            // twice the coins, and the button then stays off.
            Assert.Equal(!vip, Host.Tap("btn_AD"));
            Assert.Equal(2 * coins, PlayerPrefs.GetInt("coins"));
            Assert.False(Play.Get<Button>("btn_AD").interactable);
        }
        // OK is tapped only after the VIP pass, and the level select must then show the level 2
        // EXP saved above.
        Assert.True(Host.Tap("btn_ok"));
        Host.Wait(1.1f);
        Assert.Equal("ui00_title_screen, ui01_select_level", Host.Scenes());
        // Level 2 with 5 EXP out of the 80 its level needs.
        Assert.Equal("5/80", Play.Get<Text>("txt_player_exp").text);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void EndlessCostsHpForEnemiesPast20AndEndsWithTheWaveAndEndlessCoins()
    {
        // A top score of 2 is set so that the wave reached below beats it and replaces it.
        Play.ToLevelSelect(() => PlayerPrefs.SetInt("endlessTopScore", 2));
        Assert.True(Host.Tap("btn_endless"));
        Host.Wait(1);
        Assert.True(Host.Tap("btn_endless_start"));
        Host.Wait(1);
        Assert.Equal("ui00_title_screen, ui04_gameplay_endless", Host.Scenes());
        SpeedUp();
        Assert.True(WaitFor(() => Main.enemyCount > 20, 10));
        int hp, count, frames = 0;
        do
        {
            (hp, count) = (Main.playerCurHp, Main.enemyCount);
            Engine.Step();
        } while (Main.playerCurHp == hp && frames++ < 120);
        // No enemy has reached the god yet: the loss is the crowd's.
        Assert.DoesNotContain(Enemies(), e => e.transform.position.x <= -6.5f);
        // Each enemy above 20 costs 5 HP; for example, 23 enemies take (23 - 20) * 5 = 15 HP.
        Assert.Equal((count - 20) * 5, hp - Main.playerCurHp);

        Assert.True(WaitFor(() => GameObject.Find("CanvasResult") != null, 20));
        int wave = Main.curWave;
        Assert.True(wave > 2);
        Assert.Equal(wave.ToString(), Play.Get<Text>("txt_hp_remain").text);
        Assert.Equal(wave, PlayerPrefs.GetInt("endlessTopScore"));
        // The endless coins are allowed to be within 5 of the wave reached, but never below 0.
        Assert.InRange(PlayerPrefs.GetInt("endlessCoins"), Math.Max(0, wave - 5), wave + 5);
        Assert.Equal(0, Engine.errors);
    }
}
