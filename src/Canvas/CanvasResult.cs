/*
 * Builds the end-of-level result screen from the MainGame and PlayerSetting objects it finds by
 * name in the scene. Start fills in the time, remaining HP, earned experience and coins, and sets
 * whether the ad button can be pressed. In endless mode it also rolls a coin bonus based on the
 * wave reached. UpdateCoins and UpdateExp pass the earnings to PlayerSetting, and UpdateCoins then
 * stores level, experience and coins in PlayerPrefs through SaveDate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class CanvasResult : MonoBehaviour
{
    public bool isEndless = false;

    private bool isXPBarUpdate = false;
    public GameObject XPBar;

    public Text txtTopBarExp;
    public Text txtTopBarLevel;
    public Text txtTopBarCoins;

    private Text txtTime;
    private Text txtHPRemain;
    public Text txtExp;
    public Text txtCoins;
    public Text txtEndlessCoins;

    public int resultCoins;

    private PlayerSetting playerSetting;
    private MainGame maingame;


    // Use this for initialization
    void Start()
    {
        playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
        maingame = GameObject.Find("MainGame").GetComponent<MainGame>();
        txtTime = transform.Find("result_bg/txt_time").GetComponent<Text>();
        txtHPRemain = transform.Find("result_bg/txt_hp_remain").GetComponent<Text>();
        // Splits the elapsed seconds into whole minutes and leftover seconds, so 125 seconds shows
        // as "02m05s".
        txtTime.text = Mathf.Floor(maingame.gameTime / 60.0f).ToString("00") + "m"
            + Mathf.Floor(maingame.gameTime % 60.0f).ToString("00") + "s";
        // Multiplying by 1.0f forces float division, so 50 of 200 HP shows as "25.00%".
        txtHPRemain.text = (maingame.playerCurHp * 1.0f / maingame.playerMaxHP * 100.0f).ToString("00.00") + "%";
        resultCoins = maingame.GetPlasticCoins + maingame.rewardCoins;
        txtExp.text = "x " + maingame.levelExp;
        txtCoins.text = "x " + resultCoins;
        txtTopBarLevel.text = playerSetting.playerLevel.ToString();
        txtTopBarExp.text = playerSetting.playerCurExp + "/" + playerSetting.playerMaxExp;
        txtTopBarCoins.text = playerSetting.coinNum.ToString();
        // The X scale is the fraction of the level's experience already earned, so 30 of 120 gives
        // 0.25.
        XPBar.transform.localScale
            = new Vector3(playerSetting.playerCurExp * 1.0f / playerSetting.playerMaxExp, 1, 1);
        if (Advertisement.IsReady() && playerSetting.isCloseAD == 0)
        {
            GameObject.Find("btn_AD").GetComponent<Button>().interactable = true;
        }
        else
        {
            GameObject.Find("btn_AD").GetComponent<Button>().interactable = false;
        }
        // With isCloseAD equal to 1, DoubleCoins runs at once, and it credits coins through
        // UpdateCoins.
        if (playerSetting.isCloseAD == 1)
        {
            DoubleCoins();
        }
        if (isEndless)
        {
            // In endless mode the HP field shows the wave reached instead.
            txtHPRemain.text = maingame.curWave.ToString();
            GetComponent<Animator>().Play("canvasResult_endless_active");
            int endlessCoins;
            if (!maingame.isEndlessHard)
            {
                // Integer Random.Range excludes its upper bound, so wave 3 gives -2 to 7, and
                // negatives are clamped to 0 below. Hard mode at wave 4 gives 12 to 23.
                endlessCoins = Random.Range(maingame.curWave - 5, maingame.curWave + 5);
            }
            else
            {
                endlessCoins = Random.Range(maingame.curWave * 3, maingame.curWave * 6);
            }
            if (endlessCoins <= 0) { endlessCoins = 0; }
            txtEndlessCoins.text = "x " + endlessCoins;
            playerSetting.AddEndlessCoins(endlessCoins);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // UpdateExp sets this flag, so the bar follows PlayerSetting's experience every frame
        // after experience is added.
        if (isXPBarUpdate)
        {
            XPBar.transform.localScale
            = new Vector3(playerSetting.playerCurExp * 1.0f / playerSetting.playerMaxExp, 1, 1);
        }

    }

    public void DoubleCoins()
    {
        txtCoins.text = "x " + resultCoins * 2;
        UpdateCoins();
    }
    public void UpdateCoins()
    {
        PlayerSetting playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
        // Credits the same sum that Start stored in resultCoins.
        playerSetting.AddCoins(maingame.GetPlasticCoins + maingame.rewardCoins);
        playerSetting.AddGCoins(maingame.GetGCoins);
        // Caps this count at 6 and writes the capped value back into MainGame before it is
        // credited.
        if (maingame.GetNYcoins > 6) { maingame.GetNYcoins = 6; }
        playerSetting.AddNYcoins(maingame.GetNYcoins);
        txtTopBarCoins.text = playerSetting.coinNum.ToString();
        SaveDate();
    }
    public void UpdateExp()
    {
        PlayerSetting playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
        MainGame maingame = GameObject.Find("MainGame").GetComponent<MainGame>();
        playerSetting.AddExp(maingame.levelExp);
        txtTopBarExp.text = playerSetting.playerCurExp + "/" + playerSetting.playerMaxExp;
        txtTopBarLevel.text = playerSetting.playerLevel.ToString();
        isXPBarUpdate = true;
    }
    public void SaveDate()
    {
        PlayerPrefs.SetInt("playerLevel", playerSetting.playerLevel);
        PlayerPrefs.SetInt("playerCurExp", playerSetting.playerCurExp);
        PlayerPrefs.SetInt("coins", playerSetting.coinNum);
    }
    public void PlaySFX(AudioClip SFX)
    {
        GetComponent<AudioSource>().PlayOneShot(SFX);
    }
}
