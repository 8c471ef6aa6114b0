/*
 * Drives the game through Host and checks what the player sees: the opening's timing and its skip,
 * the saved profile shown on the hub, coin and schedule changes, scene swaps, and the jail for
 * rich low-level players. Every test starts from a fresh Host.Boot.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start, the profile on the hub, the jail.
public class TitleTests
{
    [Fact]
    public void NewPlayerSeesTheOpeningAndItsSkipReachesTheHub()
    {
        Host.Boot();
        // With no saved prefs, the game reaches the hub by itself within 11 seconds.
        Host.Wait(11);
        Assert.Equal("ui00_title_screen, ui01_select_level", Host.Scenes());
        Host.Boot();
        Host.Wait(2.1f);
        // On a second boot the opening scene is still showing at 2.1 seconds.
        Assert.Equal("ui00_op", Host.Scenes());
        Assert.True(Host.Tap("btn_skip"));
        Assert.Equal("ui00_title_screen, ui01_select_level", Host.Scenes());
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void PlayerAboveLevelFiveAndTheLogoSkipGoStraightToTheHub()
    {
        Host.Boot(() => PlayerPrefs.SetInt("playerLevel", 6));
        // At level 6 the hub is already up at 2.1 seconds, when a new player still sees the
        // opening.
        Host.Wait(2.1f);
        Assert.Equal("ui00_title_screen, ui01_select_level", Host.Scenes());
        Host.Boot();
        Assert.True(Host.Tap("btn_skip"));
        Assert.Equal("ui00_title_screen, ui01_select_level", Host.Scenes());
    }

    [Fact]
    public void SavedProfileIsLoadedShownAndSaved()
    {
        Play.ToLevelSelect(() =>
        {
            PlayerPrefs.SetInt("coins", 1234);
            PlayerPrefs.SetInt("playerLevel", 7);
            PlayerPrefs.SetInt("isCloseAD", 1);
            PlayerPrefs.SetInt("playerSchedule", 12);
            PlayerPrefs.SetString("charID_0", "25");
        });
        PlayerSetting setting = Play.Get<PlayerSetting>("CanvasPlayerSetting");
        Assert.Equal("1234", Play.Get<Text>("txt_coin").text);
        Assert.Equal(7, setting.playerLevel);
        Assert.Equal("25", setting.charID[0]);
        Assert.NotNull(GameObject.Find("icon_vip"));
        // Loading the profile sets these two unlock flags, although the test never writes them.
        Assert.Equal(1, PlayerPrefs.GetInt("char_04isUnlock"));
        Assert.Equal(1, PlayerPrefs.GetInt("char_28isUnlock"));

        Assert.True(Host.Tap("btn_add_coin"));
        // One tap adds 500 coins: 1234 becomes 1734, saved and shown.
        Assert.Equal(1734, PlayerPrefs.GetInt("coins"));
        Assert.Equal("1734", Play.Get<Text>("txt_coin").text);

        Assert.Equal(12, setting.playerSchedule);
        Host.Key("`");
        // The backtick key sets the schedule to 1 in memory, while the stored value becomes 0.
        Assert.Equal(1, setting.playerSchedule);
        Assert.Equal(0, PlayerPrefs.GetInt("playerSchedule"));

        // The first scene replaces the second while the title stays loaded, and the swap shows
        // after one Engine.Step.
        setting.GetComponent<SceneController>().EditScene("ui03_endless", "ui01_select_level");
        Engine.Step();
        Assert.Equal("ui00_title_screen, ui03_endless", Host.Scenes());
    }

    [Fact]
    public void RichLowLevelPlayerIsJailedUntilTwentyTaps()
    {
        Play.ToLevelSelect(() => { PlayerPrefs.SetInt("coins", 150001); PlayerPrefs.SetInt("playerLevel", 5); });
        // Nineteen taps leave the Jail in place, and the twentieth removes it.
        for (int i = 0; i < 19; i++) Assert.True(Host.Tap("btn_jail"));
        Assert.NotNull(GameObject.Find("Jail"));
        Assert.True(Host.Tap("btn_jail"));
        Assert.Null(GameObject.Find("Jail"));
    }

    [Theory]
    [InlineData(150000, 5)]
    [InlineData(150001, 6)]
    public void FairPlayerIsNotJailed(int coins, int level)
    {
        Play.ToLevelSelect(() => { PlayerPrefs.SetInt("coins", coins); PlayerPrefs.SetInt("playerLevel", level); });
        Assert.Null(GameObject.Find("Jail"));
    }
}
