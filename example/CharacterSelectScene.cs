/*
 * Builds the character-select scene when the engine loads "ui02_character_select". One canvas
 * holds a CharacterSelectController, whose info texts are filled in here, and a ScrollRectSnap
 * that owns the sliding PanelChar list and a centre marker. Every regular character, and then
 * every event character, gets a button on that panel. Each button carries a CharInfo whose rarity,
 * DPS, skill text and names come from the character's place and job. Tab, team-slot and back
 * buttons send their presses to the snap or the controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AtkType = PlayerController.AtkType;

static class CharacterSelectScene
{
    /// <summary>
    /// Spacing is the x gap between neighbouring character buttons. The centre marker and the panel
    /// both sit at CenterX inside the list, so button 0 starts right on the centre marker.
    /// </summary>
    const float Spacing = 200, CenterX = -128, ListY = -100;

    // Skill text by kind of attack, Chinese and English.
    static readonly Dictionary<AtkType, (string hk, string eng)> Skills = new Dictionary<AtkType, (string, string)>
    {
        { AtkType.normal, ("近身攻擊", "Melee attack") },
        { AtkType.arrow, ("遠程攻擊", "Ranged attack") },
        { AtkType.fire, ("火焰範圍攻擊", "Fire area attack") },
        { AtkType.ice, ("冰凍範圍攻擊，令敵人減速", "Ice area attack, slows enemies") },
        { AtkType.lightning, ("雷電範圍攻擊，令敵人暈眩", "Lightning area attack, stuns enemies") },
        { AtkType.poison, ("毒攻擊，令敵人中毒", "Poison attack, poisons enemies") },
    };
    // Rarity and DPS by place in the job (basic, two gacha characters, the evolvable one).
    static readonly int[] Rarity = { 1, 2, 3, 4 }, Dps = { 20, 30, 45, 70 };

    /// <summary>
    /// Only the builder lambda is registered here; the scene's objects are made each time the
    /// lambda runs.
    /// </summary>
    public static void Register()
    {
        // The character select: the snapping list PanelChar, the centred character's info, team slots, back.
        Engine.AddScene("ui02_character_select", () =>
        {
            GameObject canvas = Build.Obj("CanvasCharacter_select");
            CharacterSelectController select = canvas.AddComponent<CharacterSelectController>();
            ScrollRectSnap snap = canvas.AddComponent<ScrollRectSnap>();
            canvas.AddComponent<AudioSource>();
            snap.SFXSwitch = new AudioClip("sfx_switch");
            select.txtCharRare = Build.Txt("txt_char_rare", canvas);
            select.txtCharSkillInfo = Build.Txt("txt_char_skill", canvas);
            select.txtCharName = Build.Txt("txt_char_name", canvas);
            select.txtCharDPS = Build.Txt("txt_char_dps", canvas);
            select.txtCharLevel = Build.Txt("txt_char_level", canvas);

            GameObject list = Build.Obj("scroll_char", canvas, 0, ListY);
            snap.center = (RectTransform)Build.Obj("center", list, CenterX).transform;
            GameObject panel = Build.Obj("PanelChar", list, CenterX);
            snap.panel = (RectTransform)panel.transform;
            // PanelDrag accepts a press within half the width and half the height of the list's
            // centre. The huge width means any press within 80 units vertically of the list starts
            // a drag.
            Build.Drag(list, snap.panel, 100000, 160, snap.StartDrag, snap.EndDrag);
            for (int i = 0; i < Prefabs.Characters.Length; i++)
            {
                // Regular characters come four to a job. Place is i % 4 and job is i / 4 + 1, so
                // index 6 is place 2 of job 2. The tab button's lambda captures this iteration's
                // own button variable.
                var c = Prefabs.Characters[i];
                GameObject button = CharButton(panel, snap, i, c.id, c.name, c.nameEng, c.type, i % 4, i / 4 + 1);
                // The job tabs jump to the job's first character.
                if (i % 4 == 0) Build.Btn("btn_type" + (i / 4 + 1), canvas, () => snap.BtnTypeOnPree(button));
            }
            // The event characters come last, ranked as their job's gacha characters.
            for (int i = 0; i < Prefabs.EventCharacters.Length; i++)
            {
                var c = Prefabs.EventCharacters[i];
                // Event characters are placed after all regular ones, at index Characters.Length +
                // i. They always take place 2 and use their own job value.
                CharButton(panel, snap, Prefabs.Characters.Length + i, c.id, c.name, c.nameEng, c.type, 2, c.job);
            }
            for (int slot = 1; slot <= 6; slot++)
            {
                // The copy s gives each lambda its own slot number. The slot button passes a
                // zero-based index (s - 1) to the snap, while the set-team button passes the
                // one-based s.
                int s = slot;
                Build.Btn("btn_team_slot" + s, canvas, () => snap.BtnAutoSwitchChar(s - 1));
                Build.Btn("btn_set_team" + s, canvas, () => select.BtnSetTeamOnPress(s));
            }
            Build.Btn("btn_back", canvas, select.BtnBackOnPress);
        });
    }

    // A character's button at place `index` of the list, with its info for the list's texts.
    static GameObject CharButton(GameObject panel, ScrollRectSnap snap, int index, string id, string name, string nameEng, AtkType type, int place, int job)
    {
        GameObject button = Build.Btn(id, panel, null, index * Spacing).gameObject;
        // The handler is added after the button exists because it must pass the button object
        // itself to BtnCharOnPress.
        button.GetComponent<Button>().onClick.AddListener(() => snap.BtnCharOnPress(button));
        // DPS is the place's base plus 5 for each job past the first. For place 2 of job 2 that is
        // 45 + 5 = 50, with rarity 3.
        CharInfo info = button.AddComponent<CharInfo>();
        (info.rarely, info.dps) = (Rarity[place], Dps[place] + 5 * (job - 1));
        (info.skillInfo, info.skillInfoENG) = Skills[type];
        (info.charName, info.charNameENG) = (name, nameEng);
        return button;
    }
}
