// The scenes of the start: the logo, the opening (ui00_op) and the hub, ui00_title_screen,
// which stays loaded under every screen.
using UnityEngine;
using UnityEngine.UI;

static class TitleScenes
{
    public const string Opening = "ui00_op";

    public static void Register()
    {
        // Built once at registration and handed to PlayerSetting each time the title screen is
        // built, so every load shares one coins effect.
        GameObject vfxAddCoins = Build.Vfx("VFX_add_coins");

        Engine.AddScene("logo", () =>
        {
            GameObject canvas = Build.Obj("CanvasLogo");
            CanvasLogo logo = canvas.AddComponent<CanvasLogo>();
            // The logo animation ends by calling AnimationEnd with the opening's name.
            Build.Anim(canvas, "logo").AddEvent("logo", 2f, "AnimationEnd", Opening);
            Build.Btn("btn_skip", canvas, logo.BtnSkipOnPress);
        });

        Engine.AddScene(Opening, () =>
        {
            GameObject canvas = Build.Obj("CanvasOP");
            CanvasOP op = canvas.AddComponent<CanvasOP>();
            // The opening story plays, then goes on to the title as its skip button does.
            Build.Anim(canvas, "op").AddEvent("op", 8f, "BtnSkip");
            Build.Btn("btn_skip", canvas, op.BtnSkip);
        });

        Engine.AddScene("ui00_title_screen", () =>
        {
            // The jail is created before the canvas so its close button and PlayerSetting.Jail can
            // both refer to it.
            GameObject jail = Build.Obj("Jail", null, 0, 0, false);
            JailController jailController = jail.AddComponent<JailController>();
            Build.Btn("btn_jail", jail, jailController.BtnJailCloseOnPress);

            GameObject canvas = Build.Obj("CanvasPlayerSetting");
            PlayerSetting setting = canvas.AddComponent<PlayerSetting>();
            APCounter ap = canvas.AddComponent<APCounter>();
            canvas.AddComponent<SceneController>();
            Build.Anim(canvas, "canvasPlayerSetting_mode1");
            canvas.AddComponent<AudioSource>();
            canvas.AddComponent<Canvas>();
            // The six starting team members are the first character of jobs 1 to 6 in
            // Prefabs.Characters, the non-gacha ones at indexes 0, 4, 8, 12, 16 and 20.
            setting.charID = new[] { "00", "04", "08", "12", "16", "20" };
            // charLevel starts as nine zeros; the level sprites are a separate set of eight.
            setting.charLevel = new int[9];
            setting.spriteLevel = Build.Sprites("level", 8);
            setting.iconVIP = Build.Obj("icon_vip", canvas, 0, 0, false);
            setting.VFXAddCoins = vfxAddCoins;
            setting.Jail = jail;
            Build.Txt("txt_coin", Build.Obj("bg", Build.Obj("top_ui", canvas)));
            Build.Btn("btn_add_coin", canvas, setting.BtnAddCoin);
            ap.txtAP = Build.Txt("txt_AP", canvas);
            ap.labelCounter = Build.Obj("label_counter", canvas);
            ap.txtCounter = Build.Txt("txt_counter", ap.labelCounter);
            Build.Btn("btn_add_AP", canvas, ap.BtnAddAP);

            Build.Anim(Build.Obj("CanvasMask"), "canvasMask_idle");

            GameObject camera = Build.Obj("Main Camera");
            // The MainCamera tag is what Unity's Camera.main looks up.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            Build.Anim(camera);
            camera.AddComponent<CameraRectFix>();
        });
    }
}
