// The endless menu and the gacha screen, opened from the level select.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EndlessGachaTests
{
    static bool Interactable(string name) { return Play.Get<Button>(name).interactable; }
    static int Pref(string key) { return PlayerPrefs.GetInt(key); }
    /// <summary>
    /// Ids 91 to 97, the seven bunnies; each rank counts as one bunny.
    /// </summary>
    static int Bunnies() { return Enumerable.Range(91, 7).Sum(i => Pref("char_" + i + "rank")); }

    [Fact]
    public void EndlessMenuShowsTheModesTopScoreGivesAchievementsOnceSellsCharactersAndStarts()
    {
        Menus.Open("btn_endless", "ui03_endless", () =>
        {
            foreach (var (key, value) in new[] { ("isEndlessReset20180226", 1), ("endlessTopScore", 45), ("endlessTopScoreHard", 130), ("endlessCoins", 620) })
                PlayerPrefs.SetInt(key, value);
        });
        Assert.Equal("第 45 層", Menus.Text("txt_top_score"));
        Assert.False(Host.Tap("btn_endlessWave60"));
        Assert.Equal("img_lock", Play.Get<Image>("btn_endlessWave60").sprite.name);
        // Top score 45 passes 40 but not 60. The 40 reward pays 20 coins once (620 to 640), then
        // its button shows disabled.
        Assert.True(Host.Tap("btn_endlessWave40"));
        Assert.False(Host.Tap("btn_endlessWave40"));
        Assert.Equal("img_disable", Play.Get<Image>("btn_endlessWave40").sprite.name);
        Assert.Equal(640, Pref("endlessCoins"));
        // The hard top score of 130 passes 120, and that reward evolves character 23.
        Assert.True(Host.Tap("btn_endlessHardWave120"));
        Assert.Equal(1, Pref("char_23isEvolution"));

        // char_02 costs 300: bought, ranked up, then too few coins: the notice, and nothing changes.
        Assert.True(Host.Tap("btn_char_02"));
        // 640 - 300 leaves 340. txt_level counts from 1, so rank 0 shows level 1. The rank-up also
        // costs 300, leaving 40.
        Assert.Equal((1, 0, 340, "等級 1"), (Pref("char_02isUnlock"), Pref("char_02rank"), Pref("endlessCoins"), Menus.Text("txt_level")));
        Assert.True(Host.Tap("btn_char_02"));
        Assert.Equal((1, 40, "等級 2"), (Pref("char_02rank"), Pref("endlessCoins"), Menus.Text("txt_level")));
        Assert.True(Host.Tap("btn_char_02"));
        Assert.NotNull(GameObject.Find("msgbox_not_enough_endless_coins(Clone)"));
        Assert.Equal((1, 40), (Pref("char_02rank"), Pref("endlessCoins")));

        Assert.True(Host.Tap("btn_mode_hard"));
        // Each mode shows its own top score.
        Assert.Equal("第 130 層", Menus.Text("txt_top_score"));
        Assert.True(Host.Tap("btn_endless_start"));
        Host.Wait(0.6f);
        Assert.Equal("ui00_title_screen, ui04_gameplay_endless_hard", Host.Scenes());
        Assert.Equal(0, Engine.errors);
    }

    // Every gacha character's unlocks and ranks: each pull adds one.
    static int Owned() { return Enumerable.Range(0, 32).Sum(i => Pref("char_" + i.ToString("00") + "isUnlock") + Pref("char_" + i.ToString("00") + "rank")); }

    [Fact]
    public void CoinGachaPullsOnceOrTenTimesThroughSkipAndRefusesWithoutCoins()
    {
        // The first three jobs' gacha characters are owned already: pulls of them rank up.
        Menus.Open("btn_gacha", "ui03_gacha", () =>
        {
            PlayerPrefs.SetInt("coins", 3300);
            // Ids 1 to 11 that are not multiples of 4 are unlocked: 1-3, 5-7 and 9-11. 00, 04 and
            // 08 stay locked.
            for (int i = 1; i < 12; i++) if (i % 4 != 0) PlayerPrefs.SetInt("char_" + i.ToString("00") + "isUnlock", 1);
        });
        PlayerSetting setting = Play.Get<PlayerSetting>("CanvasPlayerSetting");
        int owned = Owned();
        // The seed makes the single pull give character 07, already owned, so it ranks up.
        Random.InitState(20);
        Assert.True(Host.Tap("btn_gacha1"));
        // A single pull costs 300 (3300 to 3000), a ten-pull 3000, which leaves exactly 0 below.
        Assert.Equal((3000, owned + 1, "易大叔(等級 1)"), (setting.coinNum, Owned(), Menus.Text("txt_char_name")));
        Assert.Equal(1, Pref("char_07rank"));
        // The name shows the old level first; the new rank (1, shown as level 2) appears once the
        // reveal ends, within 6.1 s here.
        Host.Wait(6.1f);
        Assert.Equal("易大叔(等級 2)", Menus.Text("txt_char_name"));

        Assert.True(Host.Tap("btn_gacha10"));
        for (int i = 0; i < 10; i++) Assert.True(Host.Tap("btn_gacha_skip"));
        Assert.Equal((0, owned + 11, "canvasGacha_quit"), (setting.coinNum, Owned(), Play.Get<Animator>("canvasGacha").stateName));
        Assert.True(Enumerable.Range(0, 8).All(job => Pref("char_" + (job * 4).ToString("00") + "rank") == 0));

        Assert.True(Host.Tap("btn_gacha1"));
        Assert.NotNull(GameObject.Find("notice_not_enough_coins(Clone)"));
        Assert.Equal((0, owned + 11), (setting.coinNum, Owned()));
        Assert.True(Host.Tap("btn_gacha_back"));
        Host.Wait(0.6f);
        Assert.Equal("ui00_title_screen, ui01_select_level", Host.Scenes());
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void GCoinGachaHasItsPriceAndCanEvolve()
    {
        Menus.Open("btn_gacha", "ui03_gacha", () => PlayerPrefs.SetInt("Gcoins", 200));
        Assert.True(Host.Tap("btn_mode_right"));
        // G-coin prices are 10 and 100. The 200 set above pays for exactly two ten-pulls.
        Assert.Equal(("x 10", "x 100"), (Menus.Text("txt_price"), Menus.Text("txt_price10")));
        Random.InitState(8);
        // Under seed 8 these twenty pulls spend every G-coin and evolve character 23.
        for (int round = 0; round < 2; round++)
        {
            Assert.True(Host.Tap("btn_gacha10"));
            for (int i = 0; i < 9; i++) Assert.True(Host.Tap("btn_gacha_skip"));
        }
        Assert.Equal(("0", 1), (Menus.Text("txt_Gcoin"), Pref("char_23isEvolution")));
        Assert.True(Host.Tap("btn_gacha1"));
        Assert.NotNull(GameObject.Find("notice_not_enough_Gcoins(Clone)"));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void MooncakeEventDrawsFromLevel5AndRedeemsBunniesChangAndEventCharacters()
    {
        // Below level 5 the draw is refused and the mooncake coin is kept.
        Menus.Open("btn_gacha", "ui03_gacha", () => { PlayerPrefs.SetInt("playerLevel", 4); PlayerPrefs.SetInt("NYcoins", 1); });
        Assert.True(Host.Tap("btn_mode_left"));
        Assert.True(Host.Tap("btn_gacha1"));
        Assert.NotNull(GameObject.Find("notice_not_enough_level(Clone)"));
        Assert.Equal(1, Pref("NYcoins"));

        // Level 5, six bunnies and 50 redeem points: the event character takes 50 for one more bunny.
        Menus.Open("btn_gacha", "ui03_gacha", () =>
        {
            // The 50 redeem points are exactly the event character's price: 50 to 0. Six bunnies
            // become seven.
            foreach (var (key, value) in new[] { ("playerLevel", 5), ("NYcoins", 1), ("NYredeemCount", 50) }) PlayerPrefs.SetInt(key, value);
            for (int i = 91; i < 97; i++) { PlayerPrefs.SetInt("char_" + i + "isUnlock", 1); PlayerPrefs.SetInt("char_" + i + "rank", 1); }
        });
        Assert.True(Host.Tap("btn_mode_left"));
        Assert.Null(GameObject.Find("btn_gacha10"));
        // Six bunnies are not enough for Chang.
        Assert.False(Interactable("btn_redeem_chang"));
        Assert.True(Host.Tap("btn_redeem_event_char"));
        Assert.Equal((0, 7, "canvasGacha_active_NY"), (Pref("NYredeemCount"), Bunnies(), Play.Get<Animator>("canvasGacha").stateName));
        Assert.False(Interactable("btn_redeem_event_char"));
        Assert.All(Enumerable.Range(91, 7), i => Assert.Equal("x " + Pref("char_" + i + "rank"), Menus.Text("txt_bunny" + i)));

        // Test key 2 takes the bunnies, test key 1 gives one of each, once a press however long it is
        // held: the Chang button follows at once. Test key 9 runs the screen fast only while held.
        // A draw takes the mooncake coin and gives a prize and a point.
        Host.Key("2");
        Assert.False(Interactable("btn_redeem_chang"));
        Engine.SetKeys("1", "9");
        Host.Wait(0.1f);
        Assert.Equal(10f, Time.timeScale);
        Engine.SetKeys();
        // One frame with no keys held brings the time scale back to 1.
        Engine.Step();
        Assert.Equal((7, 1f), (Bunnies(), Time.timeScale));
        Assert.True(Interactable("btn_redeem_chang"));
        Random.InitState(3);
        Assert.True(Host.Tap("btn_gacha1"));
        // One coin gives one prize, here 99 coins, and one redeem point: NYcoins 1 to 0, redeem
        // count 0 to 1.
        Assert.Equal(("得到信仰之力 x 99", 99, 0, "1"), (Menus.Text("txt_char_name"), Pref("coins"), Pref("NYcoins"), Menus.Text("txt_redeem_count")));
        Assert.True(Host.Tap("btn_redeem_chang"));
        // Chang takes every bunny: 7 to 0.
        Assert.Equal((1, 0), (Pref("char_90isUnlock"), Bunnies()));
        Assert.StartsWith("得到 [天兵]嫦娥 x ", Menus.Text("txt_char_name"));

        Assert.True(Host.Tap("btn_event_info"));
        Assert.Equal("canvasEventInfo_active", Play.Get<Animator>("CanvasEventInfo").stateName);
        Assert.True(Host.Tap("btn_event_info_close"));
        Assert.Equal("canvasEventInfo_quit", Play.Get<Animator>("CanvasEventInfo").stateName);
        // 0.6 s lets the quit animation end before the canvas is gone.
        Host.Wait(0.6f);
        Assert.Null(GameObject.Find("CanvasEventInfo"));
        Assert.Equal(0, Engine.errors);
    }
}
