/*
 * Registers the endless menu scene "ui03_endless". Two message-box effects are made once at
 * registration and then given to every instance of the scene. The CanvasEndless component receives
 * the mode buttons, background sprites, coin text and state sprites. Achievements and shop items
 * are buttons named "btn_" plus their id, each carrying an EndlessShopContent. Their presses call
 * back into CanvasEndless.
 */
using UnityEngine;
using UnityEngine.UI;

static class EndlessScene
{
    // The achievements' waves (hard mode goes on to 120) and the characters on sale for endless coins.
    static readonly int[] Waves = { 20, 40, 60, 80, 100, 120 };
    /// <summary>
    /// Each shop entry pairs a character id with its price; the price is copied onto that item's
    /// EndlessShopContent.
    /// </summary>
    public static readonly (string id, int price)[] Shop = { ("char_02", 300), ("char_10", 300), ("char_18", 500), ("char_26", 500) };

    public static void Register()
    {
        // These are made outside the builder, so every load of the scene refers to the same two
        // objects.
        GameObject success = Build.Vfx("msgbox_success"), notEnough = Build.Vfx("msgbox_not_enough_endless_coins");

        // The endless menu: mode, top score, start and back, achievements and the endless-coin shop.
        Engine.AddScene("ui03_endless", () =>
        {
            GameObject canvas = Build.Obj("CanvasEndless");
            CanvasEndless endless = canvas.AddComponent<CanvasEndless>();
            canvas.AddComponent<AudioSource>();
            // Element 0 selects normal mode (0) and element 1 selects hard mode (1).
            endless.btnMode = new[]
            {
                Build.Btn("btn_mode_normal", canvas, () => endless.BtnModeOnPress(0)),
                Build.Btn("btn_mode_hard", canvas, () => endless.BtnModeOnPress(1)),
            };
            endless.endlessBG = Build.Sprites("endless_bg", 2);
            endless.txtEndlessCoins = Build.Txt("txt_endless_coins", canvas);
            endless.imgGet = new Sprite("img_get");
            endless.imgDisable = new Sprite("img_disable");
            endless.imgLock = new Sprite("img_lock");
            endless.msgboxSuccess = success;
            endless.msgboxNotEnoughEndlessCoins = notEnough;
            Build.Img("endless_bg", canvas);
            Build.Txt("txt_top_score", canvas);
            Build.Btn("btn_endless_start", canvas, endless.BtnEndlessStart);
            Build.Btn("btn_endless_back", canvas, endless.BtnBack);

            GameObject achievements = Build.Obj("achievements", canvas);
            foreach (bool hard in new[] { false, true })
                foreach (int wave in Waves)
                {
                    // Normal mode stops at wave 100, so it gets five achievements (20 to 100) and
                    // hard mode gets six (20 to 120).
                    if (!hard && wave > 100) continue;
                    // The reward is the wave number in hard mode and half of it in normal mode.
                    // For example, normal wave 40 gives 20 and hard wave 40 gives 40.
                    EndlessShopContent a = Content((hard ? "endlessHardWave" : "endlessWave") + wave, achievements);
                    (a.wave, a.isHard, a.reward) = (wave, hard, hard ? wave : wave / 2);
                    // The local go lets each lambda pass its own achievement object.
                    GameObject go = a.gameObject;
                    // Only the hard-mode wave-120 achievement uses BtnHard120AchievementGet; every
                    // other achievement uses BtnEndlessAchievementGet.
                    if (hard && wave == 120) a.GetComponent<Button>().onClick.AddListener(() => endless.BtnHard120AchievementGet(go));
                    else a.GetComponent<Button>().onClick.AddListener(() => endless.BtnEndlessAchievementGet(go));
                }
            GameObject shop = Build.Obj("shop", canvas);
            foreach (var item in Shop)
            {
                EndlessShopContent c = Content(item.id, shop);
                c.price = item.price;
                Build.Txt("txt_price", c.gameObject);
                Build.Txt("txt_level", c.gameObject);
                c.GetComponent<Button>().onClick.AddListener(() => endless.BtnEndlessCharGet(c));
            }
        });
    }

    // A button named btn_<contentID> holding its EndlessShopContent.
    static EndlessShopContent Content(string id, GameObject parent)
    {
        // Build.Btn adds the Image and Button first, so the EndlessShopContent sits on the same
        // object as the Button that later lambdas fetch.
        EndlessShopContent content = Build.Btn("btn_" + id, parent, null).gameObject.AddComponent<EndlessShopContent>();
        content.contentID = id;
        return content;
    }
}
