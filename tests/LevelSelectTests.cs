// The level select (ui01_select_level) and the hub's stamina.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests
{
    /// <summary>
    /// Each lookup runs on every access, so these always read the current scene's objects,
    /// including after a Reload.
    /// </summary>
    static PlayerSetting Setting => Play.Get<PlayerSetting>("CanvasPlayerSetting");
    static ScrollRectSnapLevel Snap => Play.Get<ScrollRectSnapLevel>("LevelSelect");
    static string Text(string name) => Play.Get<Text>(name).text;

    // A saved profile: level, progress, AP saved `away` seconds ago, the panel's last page.
    static void Profile(int level = 1, int schedule = 1, int ap = 10, int page = 0, double away = 0, Action more = null)
    {
        Play.ToLevelSelect(() =>
        {
            PlayerPrefs.SetInt("playerLevel", level);
            PlayerPrefs.SetInt("playerSchedule", schedule);
            PlayerPrefs.SetInt("playerAP", ap);
            PlayerPrefs.SetInt("lastStageID", page);
            // The time the AP was saved is kept as the string of DateTime.ToBinary, set `away`
            // seconds in the past, so the scene refills AP for that time when it starts.
            PlayerPrefs.SetString("sysString", DateTime.Now.AddSeconds(-away).ToBinary().ToString());
            more?.Invoke();
        });
    }

    // Leaves the level select and comes back to it, as going to another screen and back does.
    static void Reload()
    {
        // The scene is unloaded and then loaded again, additively, so its start code runs again on
        // the saved prefs; the 0.1 s wait lets that code run before the test looks at it.
        SceneManager.UnloadSceneAsync("ui01_select_level");
        SceneManager.LoadScene("ui01_select_level", LoadSceneMode.Additive);
        Host.Wait(0.1f);
    }

    static int StageIcons(int chapter)
    {
        // Only active icons are counted, so the result is the number of stages of that chapter
        // that progress has opened.
        return GameObject.Find("btn_chapter" + chapter).transform.Find("stage").Cast<Transform>().Count(t => t.gameObject.activeSelf);
    }

    [Fact]
    public void ApComesBackForTheTimeAwayUpToTheLevelsMax()
    {
        Profile(level: 3, ap: 5, away: 150);
        // 150 s away gives back 2 AP: 5 becomes 7, out of a maximum of 12 at level 3; the counter
        // shows the time left until the next AP.
        Assert.Equal("7/12", Text("txt_AP"));
        Assert.Matches("^0[01]:[0-5][0-9]$", Text("txt_counter"));
        Assert.True(Host.Tap("btn_add_AP"));
        Assert.Equal("8/12", Text("txt_AP"));
        // Pausing saves the current AP, so the pref reads the 8 shown after tapping the add-AP
        // button.
        Engine.Pause(true);
        Assert.Equal(8, PlayerPrefs.GetInt("playerAP"));

        Profile(level: 3, ap: 5, away: 70 * 20);
        // 70 * 20 s away is enough to refill AP to the cap; the counter label is hidden when AP is
        // full, and adding more keeps the value at 12.
        Assert.Equal("12/12", Text("txt_AP"));
        Assert.Null(GameObject.Find("label_counter"));
        Assert.True(Host.Tap("btn_add_AP"));
        Assert.Equal("12/12", Text("txt_AP"));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void ProgressOpensChaptersAndStartPaysTheCostForTheChaptersStage()
    {
        Profile(level: 3, schedule: 8, ap: 2, page: 2, more: () => PlayerPrefs.SetInt("playerCurExp", 44));
        Assert.Equal("3", Text("txt_player_level"));
        Assert.Equal("44/110", Text("txt_player_exp"));
        // 44 / 110 = 0.4 of the EXP bar's width.
        Assert.Equal(0.4f, GameObject.Find("player_exp_bar").transform.localScale.x, 3);
        Assert.Equal(5, StageIcons(1));
        // With progress at 8, the first chapter shows its 5 stages and the second shows 3 (5 + 3 =
        // 8).
        Assert.Equal(3, StageIcons(2));
        Assert.Equal("3", Text("txt_AP_cost"));
        Assert.True(Host.Tap("btn_arrow_right"));
        // The next chapter is not open yet, so start is refused there; the left arrow then goes
        // back to page 2.
        Assert.False(Host.Tap("btn_start"));
        Assert.True(Host.Tap("btn_arrow_left"));

        Assert.True(Host.Tap("btn_start"));
        // With only 2 AP against a cost of 3, start shows the not-enough-AP effect and stays on
        // the level select.
        Assert.NotNull(GameObject.Find("VFX_not_enough_AP(Clone)"));
        Host.Wait(2);
        Assert.Equal("ui00_title_screen, ui01_select_level", Host.Scenes());
        Assert.Equal(0, Engine.errors);

        Assert.True(Host.Tap("btn_add_AP"));
        Assert.True(Host.Tap("btn_start"));
        // Adding 1 AP gives exactly the cost of 3, so the start leaves 0.
        Assert.Equal(0, Play.Get<APCounter>("CanvasPlayerSetting").currentPower);
        Host.Wait(1.6f);
        Assert.Equal("ui00_title_screen, ui04_gameplay_chapter2", Host.Scenes());
        Assert.Equal(3, Play.Get<SceneController>("CanvasPlayerSetting").curStage);
    }

    [Fact]
    public void DragAndArrowsSnapToTheNearestChapter()
    {
        Profile(schedule: 8);
        Assert.False(Host.Tap("btn_start"));
        Host.Drag(300, 0, -300, 0);
        Host.Wait(1);
        Assert.Equal(1, Snap.miniButtonNum);
        // The two asserted positions are 600 apart for each chapter: -728 at chapter 1 and -1928
        // at chapter 3.
        Assert.Equal(-728, Snap.panel.anchoredPosition.x, 0);
        Host.Drag(0, 0, -1250, 0);
        Host.Wait(1);
        Assert.Equal(3, Snap.miniButtonNum);
        Assert.Equal(-1928, Snap.panel.anchoredPosition.x, 0);
        // Four left taps from chapter 3 end on chapter 0; the fourth is still accepted there, and
        // start is refused on that page just as it is at the test's beginning.
        for (int i = 0; i < 4; i++) Assert.True(Host.Tap("btn_arrow_left"));
        Host.Wait(1);
        Assert.Equal(0, Snap.miniButtonNum);
        Assert.False(Host.Tap("btn_start"));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void HardModeFromFortyWithStoryReplaysStartsTheHardScene()
    {
        Profile(schedule: 39, page: 8);
        Assert.True(Host.Tap("btn_arrow_right"));
        Assert.Null(GameObject.Find("btn_hard_mode"));
        // The button moves progress from 39 to 40; the hard mode button appears only after the
        // scene reloads.
        Assert.True(Host.Tap("btn_add_schedule"));
        Reload();
        Assert.NotNull(GameObject.Find("btn_hard_mode"));
        Assert.Equal(5, StageIcons(8));
        Assert.Null(GameObject.Find("btn_story_replay1"));

        Assert.True(Host.Tap("btn_hard_mode"));
        Assert.Equal(1, Snap.miniButtonNum);
        // In hard mode, chapter 1 shows only one stage icon, and the story replay button appears
        // there.
        Assert.Equal(1, StageIcons(1));
        Assert.NotNull(GameObject.Find("btn_story_replay1"));
        Assert.True(Host.Tap("btn_start"));
        Host.Wait(1.6f);
        Assert.Equal("ui00_title_screen, ui04_gameplay_chapter1_hard", Host.Scenes());
        Assert.Equal(1, Play.Get<SceneController>("CanvasPlayerSetting").curStage);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void ScheduleResetButtonSavesTheFirstStage()
    {
        Profile(schedule: 20, page: 4);
        // After the reset and a reload, chapter 1 shows a single stage, and start is refused on
        // the page that was open.
        Assert.True(Host.Tap("btn_reset_schedule"));
        Assert.Equal(1, PlayerPrefs.GetInt("playerSchedule"));
        Reload();
        Assert.Equal(1, StageIcons(1));
        Assert.False(Host.Tap("btn_start"));
    }

    [Fact]
    public void TeamEndlessAndGachaLoadTheirSceneAndBackReturns()
    {
        Profile();
        // Each entry gives a button, the scene it should open, and that scene's back button, which
        // should lead back to the level select.
        foreach (var (button, scene, back) in new[] { ("btn_team", "ui02_character_select", "btn_back"),
            ("btn_endless", "ui03_endless", "btn_endless_back"), ("btn_gacha", "ui03_gacha", "btn_gacha_back") })
        {
            Assert.True(Host.Tap(button));
            Host.Wait(0.6f);
            Assert.Equal("ui00_title_screen, " + scene, Host.Scenes());
            Assert.True(Host.Tap(back));
            Host.Wait(0.6f);
            Assert.Equal("ui00_title_screen, ui01_select_level", Host.Scenes());
        }
        // Story review unloads the level select and leaves only the title screen loaded.
        Assert.True(Host.Tap("btn_story_review"));
        Host.Wait(0.6f);
        Assert.Equal("ui00_title_screen", Host.Scenes());
    }

    [Fact]
    public void SoundAndLanguageAreKeptAndTextsFollowTheLanguage()
    {
        Profile(more: () => PlayerPrefs.SetInt("sound", 1));
        Assert.Equal(1, AudioListener.volume);
        Assert.True(Host.Tap("btn_sound_on"));
        // Tapping the sound button mutes the audio listener and turns off the light image on the
        // other sound button.
        Assert.Equal(0, AudioListener.volume);
        Assert.False(GameObject.Find("btn_sound_off").transform.Find("light").GetComponent<Image>().enabled);
        Assert.Equal("出擊", Text("txt_start"));
        Assert.True(Host.Tap("btn_language_hk"));
        Assert.Equal("icon_language_eng", Play.Get<Image>("btn_language_eng").sprite.name);

        // The volume is set back to 1 by hand, so after the reload a volume of 0 can only come
        // from the saved setting.
        AudioListener.volume = 1;
        Reload();
        Assert.Equal(0, AudioListener.volume);
        Assert.NotNull(GameObject.Find("btn_sound_off"));
        Assert.NotNull(GameObject.Find("btn_language_eng"));
        Assert.Equal("Start", Text("txt_start"));
        Assert.True(Host.Tap("btn_sound_off"));
        Assert.Equal(1, AudioListener.volume);
        // Turning the sound back on restores the volume and saves 1 in the sound pref.
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));

        Assert.Equal("camera_start_active_iphone", Play.Get<Animator>("Main Camera").stateName);
        Assert.NotEqual(0, GameObject.Find("icon_spin").transform.localRotation.z);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void ShopSellsOnlyPaidPacksAndFacebookOpensThePage()
    {
        Profile();
        Assert.True(Host.Tap("btn_shop"));
        Assert.Equal("canvasShop_active", Play.Get<Animator>("CanvasShop").stateName);
        Assert.True(Host.Tap("btn_coins1"));
        Assert.True(Host.Tap("btn_pack"));
        // Without PayNextPurchase, neither the coin pack nor the character pack grants anything.
        Assert.Equal(0, Setting.coinNum);
        Assert.Equal(0, PlayerPrefs.GetInt("char_91isUnlock"));
        // Each call makes only the next purchase succeed, so it is called once before each paid
        // tap.
        Store.PayNextPurchase();
        Assert.True(Host.Tap("btn_coins3"));
        Assert.Equal(2500, PlayerPrefs.GetInt("coins"));
        Store.PayNextPurchase();
        Assert.True(Host.Tap("btn_pack"));
        Assert.Equal(1, PlayerPrefs.GetInt("char_96isUnlock"));
        Assert.True(Host.Tap("btn_shop_back"));
        Host.Wait(0.6f);
        Assert.Null(GameObject.Find("CanvasShop"));

        Assert.True(Host.Tap("btn_facebook"));
        Assert.Contains("https://www.facebook.com/ExampleGamePage/", Application.openedURLs);
        Assert.Equal(0, Engine.errors);
    }

    static string Enter(string digits)
    {
        // Each digit is entered by its own keypad button; the message box is read right after the
        // last digit, and null means no box was shown.
        foreach (char d in digits) Assert.True(Host.Tap("btn_key_" + d));
        GameObject box = GameObject.Find("msgbox_get_gift");
        string message = box == null ? null : box.transform.Find("msg_box/text").GetComponent<Text>().text;
        // Waiting 2.1 s lets the message box close before the next code is entered.
        Host.Wait(2.1f);
        return message;
    }

    [Fact]
    public void GiftCodesGiveOnceEndedEventsSaySoAndTheVipCode()
    {
        Profile();
        Assert.Equal("得到 信仰之力 x 100", Enter("12345"));
        Assert.Equal(100, PlayerPrefs.GetInt("coins"));
        Assert.Equal("聖誕活動已結束!", Enter("012467824"));
        // No message box is shown for this code, and the coins stay at the 100 from the first
        // code.
        Assert.Null(Enter("012345"));
        Assert.Equal(100, Setting.coinNum);
        Assert.Equal("VIP補償", Enter("0461348742"));
        // The VIP code sets isCloseAD both in the player setting and in the saved prefs.
        Assert.Equal(1, Setting.isCloseAD);
        Assert.Equal(1, PlayerPrefs.GetInt("isCloseAD"));
        Assert.Equal(0, Engine.errors);
    }
}
