/*
 * Registers the gacha scene "ui03_gacha". Four notice effects are made once at registration and
 * handed to each built GachaController. The builder fills the controller's fields with the draw
 * buttons, sprite sets, texts and prices. It also makes two inactive child canvases: the draw
 * result and the event-info panel. Each of these has an animator whose events call methods on it,
 * including Hide from HideAtAnimationEnd. The mooncake reward list is a third inactive child; its
 * texts and redeem buttons go to GachaCheckEventChar, and its buttons call back into the
 * controller.
 */
using UnityEngine;
using UnityEngine.UI;

static class GachaScene
{
    /// <summary>
    /// These public constants are copied onto the GachaController fields of the same names whenever
    /// the scene is built.
    /// </summary>
    public const int Price = 300, GCoin = 10, GCoin2 = 20;

    public static void Register()
    {
        // These are created outside the builder, so every build of the scene shares the same four
        // notice objects.
        GameObject noCoins = Build.Vfx("notice_not_enough_coins"), noGCoins = Build.Vfx("notice_not_enough_Gcoins");
        GameObject noNYCoins = Build.Vfx("notice_not_enough_NYcoins"), noLevel = Build.Vfx("notice_not_enough_level");

        // The gacha: coin, G-coin and mooncake draws, x1/x10/skip, mode arrows, the result canvas, the mooncake event.
        Engine.AddScene("ui03_gacha", () =>
        {
            GameObject canvas = Build.Obj("Canvas");
            Build.Anim(canvas, "canvasGachaRock_active");
            GachaController gacha = canvas.AddComponent<GachaController>();
            GachaCheckEventChar eventChar = canvas.AddComponent<GachaCheckEventChar>();
            gacha.gachaModes = new[] { 0, 1, 10 };
            (gacha.price, gacha.GCoin, gacha.GCoin2) = (Price, GCoin, GCoin2);
            (gacha.VFXNotEnoughCoins, gacha.VFXNotEnoughCoins2, gacha.VFXNotEnoughCoins3, gacha.VFXNotEnoughLevel) = (noCoins, noGCoins, noNYCoins, noLevel);
            gacha.gachaIcon = Build.Img("icon_gacha", canvas);
            // Build.Sprites names each sprite by base name plus index, so this makes icon_gacha0
            // through icon_gacha10.
            gacha.gachaIcons = Build.Sprites("icon_gacha", 11);
            gacha.NYRewardSprite = Build.Sprites("icon_NYreward", 10);
            gacha.btnGachaSprite = Build.Sprites("btn_gacha", 3);
            gacha.txtGachaInfo = Build.Txt("txt_gacha_info", canvas);
            Build.Txt("txt_Gcoin", canvas);
            Build.Txt("txt_NYcoin", canvas);

            // Each draw button calls two handlers in order: its own handler first, then the shared
            // BtnGachaOnPress with the draw count, 1 or 10.
            gacha.btnGacha = Build.Btn("btn_gacha1", canvas, () => { gacha.BtnGacha1OnPress(); gacha.BtnGachaOnPress(1); }, -160, -300);
            gacha.btnGacha10 = Build.Btn("btn_gacha10", canvas, () => { gacha.BtnGacha10OnPress(); gacha.BtnGachaOnPress(10); }, 160, -300);
            // Build.Btn always adds an Image, so both lookups succeed. Index 0 is the single-draw
            // button and index 1 is the ten-draw button.
            gacha.btnGachaImage = new[] { gacha.btnGacha.GetComponent<Image>(), gacha.btnGacha10.GetComponent<Image>() };
            gacha.txtPrice = Build.Txt("txt_price", gacha.btnGacha.gameObject);
            gacha.txtPrice10 = Build.Txt("txt_price10", gacha.btnGacha10.gameObject);
            Build.Btn("btn_mode_left", canvas, () => gacha.BtnSelectGachaMode(true));
            Build.Btn("btn_mode_right", canvas, () => gacha.BtnSelectGachaMode(false));
            Build.Btn("btn_gacha_back", canvas, gacha.BtnBackOnPress);

            // The result: its animation's gacha states update the result text as their events would.
            GameObject result = Build.Obj("canvasGacha", canvas, 0, 0, false);
            // The result canvas starts inactive and holds a link back to the controller for its
            // UpdateInfo event.
            result.AddComponent<CanvasGacha>().gachaController = gacha;
            Animator animator = Build.Anim(result, "canvasGacha_idle");
            // HideAtAnimationEnd supplies the Hide method that the quit state's event names, on
            // the same object as the animator.
            result.AddComponent<HideAtAnimationEnd>();
            animator.AddEvent("canvasGacha_quit", 0.5f, "Hide");
            // The same UpdateInfo event is keyed at 6 in the full active state and at 1 in the
            // short one, so a short result updates its text sooner.
            animator.AddEvent("canvasGacha_active", 6f, "UpdateInfo");
            animator.AddEvent("canvasGacha_active_short", 1f, "UpdateInfo");
            gacha.canvasGacha = result;
            gacha.charIcon = Build.Img("icon_char", result);
            gacha.txtcharName = Build.Txt("txt_char_name", result);
            Build.Btn("btn_gacha_skip", result, gacha.BtnGachaSkipOnPress);

            // The mooncake event, shown in its mode: prizes, bunny counts, redeem points and buttons, event info.
            GameObject list = Build.Obj("NYrewardList", canvas, 0, 0, false);
            gacha.NYrewardList = list;
            eventChar.txtRedeemCount = Build.Txt("txt_redeem_count", list);
            eventChar.txtBunnyCounts = new Text[7];
            // The seven bunny texts are named txt_bunny91 through txt_bunny97.
            for (int i = 0; i < 7; i++) eventChar.txtBunnyCounts[i] = Build.Txt("txt_bunny" + (91 + i), list);
            eventChar.btnRedeemChang = Build.Btn("btn_redeem_chang", list, gacha.BtnRedeemChangOnPress);
            eventChar.btnRedeemEventChar = Build.Btn("btn_redeem_event_char", list, gacha.BtnRedeemEventChar);
            // The info panel is a child of the main canvas, not of the reward list, so it has its
            // own active flag. It starts hidden and is opened by passing it to
            // BtnEventInfoOnPress.
            GameObject info = Build.Obj("CanvasEventInfo", canvas, 0, 0, false);
            Build.Anim(info, "canvasEventInfo_active").AddEvent("canvasEventInfo_quit", 0.5f, "Hide");
            info.AddComponent<HideAtAnimationEnd>();
            CanvasEventInfoController infoController = info.AddComponent<CanvasEventInfoController>();
            Build.Btn("btn_event_info", list, () => gacha.BtnEventInfoOnPress(info));
            Build.Btn("btn_event_info_close", info, infoController.BtnCloseOnPress);
        });
    }
}
