// The level select, ui01_select_level: the chapter panel with the start button, hard mode,
// settings, player level, navigation buttons, the gift keypad and the shop.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static class LevelSelectScene
{
    /// <summary>
    /// Number of chapter pages. The panel holds Chapters + 1 pages because page 0 is the home page,
    /// so per-page arrays (apCost, snap.bttn, the background sprites) have nine entries.
    /// </summary>
    public const int Chapters = 8;
    // AP cost of the panel's pages: the home page (shop and team), then chapters 1 to 8.
    static readonly int[] apCost = { 0, 3, 3, 4, 4, 5, 5, 6, 6 };
    /// <summary>
    /// Horizontal distance between pages: chapter c's button sits at x = c * 600, so chapter 3 is
    /// at 1800 and the home page at 0.
    /// </summary>
    const int PageWidth = 600;

    public static void Register()
    {
        // Built once at registration, outside the scene builder, so every load of the level select
        // hands this same object to snap.VFXNotEnoughAP.
        GameObject notEnoughAP = Build.Vfx("VFX_not_enough_AP", 1.5f);
        Build.Txt("txt_not_enough_AP", notEnoughAP, "體力不足!");

        // The level select: the hub's CanvasPlayerSetting and CanvasMask stay above it.
        Engine.AddScene("ui01_select_level", () =>
        {
            GameObject canvas = Build.Obj("CanvasLevelSelect");
            canvas.AddComponent<Canvas>();
            GameObject main = Build.Obj("LevelSelect", canvas);
            ScrollRectSnapLevel snap = main.AddComponent<ScrollRectSnapLevel>();
            LevelSelectController level = main.AddComponent<LevelSelectController>();
            main.AddComponent<AudioSource>();
            // Three parallel lists filled by Labelled: entry k of texts shows hk[k] or eng[k], so
            // the order of the Labelled calls fixes which strings belong to which label when they
            // reach MultiLanguage at the end.
            List<Text> texts = new List<Text>();
            List<string> hk = new List<string>(), eng = new List<string>();
            // Builds a button and a child text named after it with btn_ swapped for txt_ (btn_shop
            // gets txt_shop), and records the text with its two translations so the three lists
            // stay the same length.
            Button Labelled(string name, GameObject parent, UnityEngine.Events.UnityAction onClick, float x, float y, string textHK, string textENG)
            {
                Button b = Build.Btn(name, parent, onClick, x, y);
                texts.Add(Build.Txt(name.Replace("btn_", "txt_"), b.gameObject));
                hk.Add(textHK);
                eng.Add(textENG);
                return b;
            }

            level.levelBG = Build.Img("level_bg", canvas);
            // One background per page including the home page, in a normal and a hard set.
            level.bgSprite = Build.Sprites("bg_chapter", Chapters + 1);
            level.bgSpriteHard = Build.Sprites("bg_chapter_hard", Chapters + 1);
            level.levelTab = new[] { Build.Img("level_tab", canvas, null, 0, 250) };
            // Index 0 is normal and 1 is hard; the language icons below follow the same pattern
            // with hk then eng.
            level.levelTabSprite = new[] { new Sprite("level_tab_normal"), new Sprite("level_tab_hard") };
            level.iconLangues = new[] { new Sprite("icon_language_hk"), new Sprite("icon_language_eng") };

            // The scrolled panel: the home page, then one page a chapter with its five stage icons.
            GameObject view = Build.Obj("scroll_view", canvas, 128, 0);
            GameObject panel = Build.Obj("panel", view);
            snap.panel = (RectTransform)panel.transform;
            snap.center = (RectTransform)Build.Obj("center", canvas).transform;
            // One button per page: index 0 is the home page and 1 to 8 are the chapters, filled in
            // by the loop below.
            snap.bttn = new Button[Chapters + 1];
            snap.bttn[0] = Build.Btn("btn_home", panel, null);
            // The shop canvas is built at the root rather than under the level-select canvas, and
            // the shop button's closure captures it so BtnShopOnPress receives it; its contents
            // are added further down.
            GameObject shop = Build.Obj("CanvasShop", null, 0, 0, false);
            Labelled("btn_shop", snap.bttn[0].gameObject, () => snap.BtnShopOnPress(shop), -150, 0, "商店", "Shop");
            Labelled("btn_team", snap.bttn[0].gameObject, level.BtnTeamOnPress, 150, 0, "隊伍", "Team");
            Build.Btn("btn_facebook", snap.bttn[0].gameObject, snap.BtnFacebook, 0, -150);
            List<GameObject> replays = new List<GameObject>();
            for (int c = 1; c <= Chapters; c++)
            {
                Button chapter = Build.Btn("btn_chapter" + c, panel, null, c * PageWidth);
                LevelState state = chapter.gameObject.AddComponent<LevelState>();
                // The chapters' stories are content this code does not have: a first stage plays at once.
                state.SceneName = state.StorySceneName = "ui04_gameplay_chapter" + c;
                state.stages = new GameObject[5];
                GameObject stage = Build.Obj("stage", chapter.gameObject, 0, -120);
                // Five stage icons centred on the chapter: s = 1 to 5 gives x = -120, -60, 0, 60,
                // 120.
                for (int s = 1; s <= 5; s++) Build.Img(s.ToString(), stage, "icon_stage", (s - 3) * 60);
                // Declared inside the loop so each replay button's closure captures its own
                // chapter's story scene instead of the last one.
                string story = "ui05_story_chapter" + c;
                replays.Add(Build.Btn("btn_story_replay" + c, chapter.gameObject, () => level.BtnStoryReview(story), 200, 120).gameObject);
                // replays is zero-based while c starts at 1, so chapter c's replay button is
                // replays[c - 1]; it starts hidden.
                replays[c - 1].SetActive(false);
                snap.bttn[c] = chapter;
            }
            // The home page gets its LevelState only here, with no stages. This must come before
            // the next loop, which calls GetComponent<LevelState> on every page including page 0.
            snap.bttn[0].gameObject.AddComponent<LevelState>().stages = new GameObject[0];
            // Page i costs apCost[i]: chapter 1 costs 3, chapter 8 costs 6, and the home page
            // costs 0.
            for (int i = 0; i <= Chapters; i++) snap.bttn[i].GetComponent<LevelState>().APCost = apCost[i];
            level.btnStoryReplay = replays.ToArray();
            Build.Drag(snap.center.gameObject, snap.panel, 1100, 400, snap.StartDrag, snap.EndDrag);

            // The start button is a labelled button, so its caption joins the translated texts;
            // the AP cost text under it starts empty.
            snap.btnStartLevel = Labelled("btn_start", canvas, snap.BtnStartGame, 0, -250, "出擊", "Start");
            Build.Txt("txt_AP_cost", snap.btnStartLevel.gameObject, "", 60, 0);
            snap.VFXNotEnoughAP = notEnoughAP;
            snap.SFXSwitch = new AudioClip("SFX_switch");
            snap.btnHardMode = Build.Btn("btn_hard_mode", canvas, snap.btnGameModeOnPress, 500, -250);
            snap.imgGameMode = new[] { new Sprite("icon_mode_normal"), new Sprite("icon_mode_hard") };
            // The arrows pass a direction to the same handler: -1 for left, 1 for right.
            Build.Btn("btn_arrow_left", canvas, () => snap.BtnArrowOnPress(-1), -550, 0);
            Build.Btn("btn_arrow_right", canvas, () => snap.BtnArrowOnPress(1), 550, 0);

            // Settings: the sound button with its light, the language button; the buttons pass themselves.
            Button sound = Build.Btn("btn_sound_on", canvas, null, 550, 300);
            Build.Img("light", sound.gameObject);
            sound.onClick.AddListener(() => level.BtnSoundOnPress(sound.gameObject));
            Button language = Build.Btn("btn_language_hk", canvas, null, 450, 300);
            language.onClick.AddListener(() => level.BtnLangueOnPress(language.gameObject));

            GameObject player = Build.Obj("player_level", canvas, -450, 300);
            PlayerLevelController playerLevel = player.AddComponent<PlayerLevelController>();
            playerLevel.playerExpBar = Build.Img("player_exp_bar", player).gameObject;
            playerLevel.txtPlayerLevel = Build.Txt("txt_player_level", player, "", -60);
            playerLevel.txtPlayerExp = Build.Txt("txt_player_exp", player, "", 0, -30);

            // These three labelled buttons add the last three entries to the translation lists;
            // the schedule buttons and the spin icon below have no text.
            Labelled("btn_endless", canvas, level.BtnEndless, -450, -250, "無盡模式", "Endless");
            Labelled("btn_gacha", canvas, level.BtnGachaOnPress, -300, -250, "扭蛋", "Gacha");
            Labelled("btn_story_review", canvas, () => level.BtnStoryReview("ui05_story_review"), -150, -250, "故事回顧", "Story");
            Build.Btn("btn_add_schedule", canvas, level.BtnTempAddSchedule, 300, 200);
            Build.Btn("btn_reset_schedule", canvas, level.BtnScheduleReset, 400, 200);
            Build.Img("icon_spin", canvas, "icon_spin", -550, 200).gameObject.AddComponent<SelfRotation>().rotateSpd = 2f;

            // The gift keypad; its message box plays the gift sound through MainGame's AudioSource.
            Build.Obj("MainGame", canvas).AddComponent<AudioSource>();
            GameObject gift = Build.Obj("gift", canvas, 0, 150);
            PasswordController password = gift.AddComponent<PasswordController>();
            password.VFXGetGift = new AudioClip("VFX_get_gift");
            // The ten digit keys sit 40 apart, from x = -200 for 0 to x = 160 for 9.
            for (int n = 0; n <= 9; n++)
            {
                // A copy is needed for each iteration: the for loop's n is one variable shared by
                // every closure, so capturing it directly would make every key pass its final
                // value, 10.
                int digit = n;
                Build.Btn("btn_key_" + n, gift, () => password.InputPassword(digit), (n - 5) * 40);
            }
            password.msgboxGetGift = Build.Obj("msgbox_get_gift", canvas, 0, 0, false);
            // The same pairing as the shop below: an animation event calling Hide (here at 2
            // seconds, for the shop at 0.5) plus a HideAtAnimationEnd component on the same
            // object.
            Build.Anim(password.msgboxGetGift).AddEvent("canvasGetGift_active", 2f, "Hide");
            password.msgboxGetGift.AddComponent<HideAtAnimationEnd>();
            Build.Txt("text", Build.Obj("msg_box", password.msgboxGetGift));

            // The shop: opened by btn_shop; its quit animation hides it at its end.
            shop.AddComponent<Canvas>();
            Build.Anim(shop).AddEvent("canvasShop_quit", 0.5f, "Hide");
            shop.AddComponent<HideAtAnimationEnd>();
            CanvasShop canvasShop = shop.AddComponent<CanvasShop>();
            // Four amounts, as many as the four coin buttons built below.
            canvasShop.coinsPacks = new[] { 500, 1200, 2500, 6500 };
            Build.Btn("btn_pack", shop, canvasShop.BtnPackOnPress, 0, 200);
            // Handlers in button order, so btn_coins1 gets BtnCoins1OnPress and so on; x = (i -
            // 1.5) * 250 spreads the buttons at -375, -125, 125 and 375.
            UnityEngine.Events.UnityAction[] coins = { canvasShop.BtnCoins1OnPress, canvasShop.BtnCoins2OnPress, canvasShop.BtnCoins3OnPress, canvasShop.BtnCoins4OnPress };
            for (int i = 0; i < coins.Length; i++) Build.Btn("btn_coins" + (i + 1), shop, coins[i], (i - 1.5f) * 250, 0);
            Build.Btn("btn_shop_back", shop, canvasShop.BtnBackOnPress, 550, 300);

            // Built last, after every labelled button exists, so the three arrays it receives are
            // complete and aligned: six labels, each with its HK and English text.
            MultiLanguage multi = Build.Obj("multi_language", canvas).AddComponent<MultiLanguage>();
            multi.txtContent = texts.ToArray();
            multi.contentHK = hk.ToArray();
            multi.contentENG = eng.ToArray();
            // Applies one font size to all six labelled texts.
            foreach (Text t in texts) t.fontSize = 30;
        });
    }
}
