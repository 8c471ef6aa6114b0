// The character select, through the level select's team button; Menus opens a menu from the level select.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Shared by the other menu tests, which open the endless and gacha screens through it too.
/// </summary>
static class Menus
{
    // Boots to the level select and opens a menu by its button, then waits out the mask.
    public static void Open(string button, string scene, Action setPrefs = null)
    {
        Play.ToLevelSelect(setPrefs);
        Reopen(button, scene);
    }

    public static void Reopen(string button, string scene)
    {
        Assert.True(Host.Tap(button));
        Host.Wait(0.6f);
        // The title screen stays loaded under every menu, and the level select is unloaded: only
        // the two scenes remain.
        Assert.Equal("ui00_title_screen, " + scene, Host.Scenes());
    }

    public static string Text(string name)
    {
        return Play.Get<UnityEngine.UI.Text>(name).text;
    }
}

public class CharacterSelectTests
{
    static string[] Info()
    {
        // In the order of the expected arrays below: name, rarity, skill, dps, level.
        return new[] { "txt_char_name", "txt_char_rare", "txt_char_skill", "txt_char_dps", "txt_char_level" }.Select(Menus.Text).ToArray();
    }

    static float OffCenter(string id)
    {
        // Only the horizontal distance counts; under 1 is taken as centred.
        return Math.Abs(GameObject.Find(id).transform.position.x - GameObject.Find("center").transform.position.x);
    }

    [Fact]
    public void TheCentredCharacterIsShownAndTheListBrowsesByTapDragAndTeamSlot()
    {
        // Rank 2 shows as level 3 once 05 is centred below.
        Menus.Open("btn_team", "ui02_character_select", () => PlayerPrefs.SetInt("char_05rank", 2));
        Assert.Equal(new[] { "劍士", "★", "近身攻擊", "20", "1" }, Info());

        // Back to the level select, language set to English there, and in again.
        Assert.True(Host.Tap("btn_back"));
        Host.Wait(0.6f);
        Assert.True(Host.Tap("btn_language_hk"));
        Menus.Reopen("btn_team", "ui02_character_select");
        // Tapping a character scrolls it to the centre; the second's wait lets the scroll end.
        Assert.True(Host.Tap("05"));
        Host.Wait(1);
        Assert.Equal(new[] { "Dark Police", "★★", "Ranged attack", "35", "3" }, Info());
        Assert.True(OffCenter("05") < 1);

        // The list's row is at y -100, its characters 200 apart: two to the left.
        Host.Drag(0, -100, -400, -100);
        Host.Wait(1);
        Assert.Equal("Uncle Yi", Menus.Text("txt_char_name"));
        Assert.True(OffCenter("07") < 1);

        Assert.True(Host.Tap("btn_team_slot3"));
        Host.Wait(1);
        Assert.Equal("Poisoner", Menus.Text("txt_char_name"));
        Assert.True(OffCenter("08") < 1);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void AnUnlockedCharacterJoinsTheTeamALockedOneIsRefusedAndBackReturns()
    {
        Menus.Open("btn_team", "ui02_character_select", () =>
        {
            PlayerPrefs.SetInt("char_05isUnlock", 1);
            PlayerPrefs.SetInt("char_90isUnlock", 1);
            PlayerPrefs.SetInt("playerAP", 10);
        });
        PlayerSetting setting = Play.Get<PlayerSetting>("CanvasPlayerSetting");
        // btn_set_teamN fills team index N-1: 05 goes to 2, 04 to 4 and 90 to 5. 06 is not
        // unlocked, so index 3 keeps 12. 04 may stand twice.
        foreach (var (id, slot) in new[] { ("05", 3), ("06", 4), ("04", 5), ("90", 6) })
        {
            Assert.True(Host.Tap(id));
            Assert.True(Host.Tap("btn_set_team" + slot));
        }
        // The last character tapped, 90, stays shown.
        Assert.Equal("[天兵]嫦娥", Menus.Text("txt_char_name"));
        Assert.Equal(new[] { "00", "04", "05", "12", "04", "90" }, setting.charID);
        Assert.Equal("05", PlayerPrefs.GetString("charID_2"));

        Assert.True(Host.Tap("btn_back"));
        Host.Wait(0.6f);
        Assert.Equal("ui00_title_screen, ui01_select_level", Host.Scenes());

        // The next level starts with that team.
        Assert.True(Host.Tap("btn_arrow_right"));
        Assert.True(Host.Tap("btn_start"));
        Host.Wait(1.6f);
        Assert.Equal("ui00_title_screen, ui04_gameplay_chapter1", Host.Scenes());
        // Icons count from 01 and charLV2 from 0: icon 03, charLV2[4] and charLV2[5] are team
        // indices 2, 4 and 5.
        Assert.Equal("T_05", Play.Get<UnityEngine.UI.Image>("icon_team_char03").sprite.name);
        Assert.Equal("04", Play.Get<MainGame>("MainGame").charLV2[4].name);
        Assert.True(Play.Get<MainGame>("MainGame").charLV2[5].GetComponent<PlayerStatus>().isChang);
        Assert.Equal(0, Engine.errors);
    }
}
