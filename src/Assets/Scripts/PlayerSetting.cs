/*
 * Holds the player's saved profile and mirrors it to PlayerPrefs: four coin balances, god HP,
 * level and experience, normal and hard stage progress, last mode and stage, six party slots and
 * per-character levels. Awake loads everything, opens the level-select scene additively and
 * refreshes the coin label. Start then grants the starter characters and runs the coin/level
 * check. Coin changes are written back at once. Other screens read and write the public fields
 * directly; for example, the level selector sets lastGameMode and lastStageID.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerSetting : MonoBehaviour {
    /// <summary>
    /// Party slots 0–5. LoadData overwrites an entry only when a non-empty ID was saved for it.
    /// </summary>
    public string[] charID = new string[6];
    public int godHp = 50;
    public bool isDemo = false;
    public int coinNum = 0;
    public int endlessCoinNum = 0;
    public int GcoinNum = 0;
    public int NYcoinNum = 0;
    /// <summary>
    /// Must hold at least nine entries, because LoadData and SaveData both index 0 through 8.
    /// </summary>
    public int[] charLevel;

    public int playerSchedule;
    public int playerScheduleHard = 0;
    public int playerLevel;
    public int playerCurExp = 0;
    /// <summary>
    /// Never stored. It is always recomputed as 50 + (playerLevel - 1) * 30.
    /// </summary>
    public int playerMaxExp;
    APCounter apCounter;

    public int lastGameMode = 0;
    public int lastStageID = 0;

    public GameObject iconVIP;
    public GameObject VFXAddCoins;
    public GameObject Jail;
    public int isCloseAD = 0;

    public Sprite[] spriteLevel;

    void Awake()
    {
        Application.targetFrameRate = 60;
        // Must be fetched before LoadData, which writes the saved AP into apCounter.currentPower.
        apCounter = GetComponent<APCounter>();

        // Loading must come before UpdateCoins, because UpdateCoins saves. Saving first would
        // overwrite the stored values with the inspector defaults.
        LoadData();

        //Load canvasMainMenu
        SceneManager.LoadScene("ui01_select_level", LoadSceneMode.Additive);

        UpdateCoins();
        CheckPlayerSchedule();
    }


	// Use this for initialization
	void Start () {
        //for free char
        UnlockBasicChar();
        CheckHack();
    }
	
	// Update is called once per frame
	void Update () {
        // Holding the backquote key resets stage progress to 1 on every frame it is held.
        if (Input.GetKey("`")) {
            DateReset();
        }

        // Progress is clamped every frame, to at most 10 in demo mode and 40 otherwise. The
        // clamped value is not written to PlayerPrefs here.
        if (isDemo)
        {
            if (playerSchedule > 10)
            {
                playerSchedule = 10;
            }
        }
        if (playerSchedule > 40)
        {
            playerSchedule = 40;
        }
    }

    public void UpdateCoins() {
        // The label is found by hierarchy path, so renaming top_ui, bg or txt_coin breaks the
        // display.
        transform.Find("top_ui/bg/txt_coin").GetComponent<Text>().text = (coinNum).ToString();
        SaveData();
    }

    public void UpdateChar(int slogID, string ID) {
        // slogID is 1-based: slot 1 writes charID[0].
        charID[slogID - 1] = ID;
    }

    //檢查關卡解鎖
    public void CheckPlayerSchedule() {
        playerSchedule = PlayerPrefs.GetInt("playerSchedule");
        playerScheduleHard = PlayerPrefs.GetInt("playerScheduleHard");

        // A missing key reads as 0, so a fresh profile starts at progress 1. Negative values are
        // left unchanged.
        if (playerSchedule == 0){
            playerSchedule++;
        }

        if (playerScheduleHard == 0)
        {
            playerScheduleHard++;
        }
    }

    public void DateReset()
    {
        PlayerPrefs.SetInt("playerSchedule", 0);
        PlayerPrefs.SetInt("playerScheduleHard", 0);
        // Reloads from the zeroed keys, so both values end up at 1, not 0.
        CheckPlayerSchedule();
    }

    private void LoadData()
    {
        //游戏钻石
        coinNum = PlayerPrefs.GetInt("coins");
        //无尽钻石
        endlessCoinNum = PlayerPrefs.GetInt("endlessCoins");
        //⦁	賭場幣
        GcoinNum = PlayerPrefs.GetInt("Gcoins");
        //⦁	辣椒幣
        NYcoinNum = PlayerPrefs.GetInt("NYcoins");

        // A missing key gives 0, which replaces the inspector default of 50.
        godHp = PlayerPrefs.GetInt("godHp");

        //借用PlayerLV
        playerLevel = PlayerPrefs.GetInt("playerLevel");
        //借用球員經驗濫位
        playerCurExp = PlayerPrefs.GetInt("playerCurExp");
        lastGameMode = PlayerPrefs.GetInt("lastGameMode");
        lastStageID = PlayerPrefs.GetInt("lastStageID");

        isCloseAD = PlayerPrefs.GetInt("isCloseAD");
        if (isCloseAD == 1) {
            iconVIP.SetActive(true);
        }

        // Example: level 3 needs 50 + 2 * 30 = 110. A fresh profile loads level 0 and gets 20.
        playerMaxExp = 50 + (playerLevel - 1) * 30;
        apCounter.currentPower = PlayerPrefs.GetInt("playerAP");

        for (int i = 0; i < 6; i++) { // max char is 6
            // An empty saved ID keeps the inspector's default for that slot.
            if (PlayerPrefs.GetString("charID_" + i) != string.Empty) {
                charID[i] = PlayerPrefs.GetString("charID_" + i);
            }
        }

        for (int i = 0; i < 9; i++) {
            charLevel[i] = PlayerPrefs.GetInt("charLevel_" + i);
        }
    }

    //給物件使用的存檔function
    public void SaveData()
    {
       
        // Level, experience, isCloseAD, AP and stage progress are not written by this method.
        PlayerPrefs.SetInt("coins", coinNum);
        //无尽钻石
        PlayerPrefs.SetInt("endlessCoins", endlessCoinNum);
        //⦁	賭場幣
        PlayerPrefs.SetInt("Gcoins", GcoinNum);
        //⦁	辣椒幣
        PlayerPrefs.SetInt("NYcoins", NYcoinNum);
        PlayerPrefs.SetInt("godHp", godHp);
        PlayerPrefs.SetInt("lastGameMode", lastGameMode);
        PlayerPrefs.SetInt("lastStageID", lastStageID);

        for (int i = 0; i < 6; i++) {
            PlayerPrefs.SetString("charID_" + i, charID[i]);
        }

        for (int i = 0; i < 9; i++) {
            PlayerPrefs.SetInt("charLevel_" + i, charLevel[i]);
        }
    }

    public void BtnAddCoin() {
        coinNum += 500;
        UpdateCoins();
    }

    public void AddCoins(int coins) {
        coinNum += coins;
        UpdateCoins();
    }

    public void AddEndlessCoins(int enlessCoins)
    {
        endlessCoinNum += enlessCoins;
        // Writes only this one key instead of calling SaveData.
        PlayerPrefs.SetInt("endlessCoins", endlessCoinNum);
    }

    public void IAPAddCoins(int coins) {
        coinNum += coins;
        UpdateCoins();
        // The coin effect is spawned at the world origin after the balance has been saved.
        Instantiate(VFXAddCoins, new Vector3(0, 0, 0), transform.rotation);
    }

    public void AddGCoins(int GCoins) {
        GcoinNum += GCoins;
        SaveData();
    }
    public void AddNYcoins(int coins) {
        NYcoinNum += coins;
        SaveData();
    }

    public void IAPMagePackageUnlock() {
        // Ranks are read before the writes, so each call raises every rank by exactly one. Two
        // calls add two.
        int rank1 = PlayerPrefs.GetInt("char_" + (91).ToString("00") + "rank");
        int rank2 = PlayerPrefs.GetInt("char_" + (93).ToString("00") + "rank");
        int rank3 = PlayerPrefs.GetInt("char_" + (96).ToString("00") + "rank");

        PlayerPrefs.SetInt("char_" + (91).ToString("00") + "isUnlock", 1);
        PlayerPrefs.SetInt("char_" + (93).ToString("00") + "isUnlock", 1);
        PlayerPrefs.SetInt("char_" + (96).ToString("00") + "isUnlock", 1);
        PlayerPrefs.SetInt("char_" + (91).ToString("00") + "rank", rank1 + 1);  //珊珊
        PlayerPrefs.SetInt("char_" + (93).ToString("00") + "rank", rank2 + 1);  //搏搏
        PlayerPrefs.SetInt("char_" + (96).ToString("00") + "rank", rank3 + 1);  //推推
    }

    public void AddExp(int exp) {
        playerCurExp += exp;
        // A single call levels up at most once. Example: level 1 (max 50) with cur 40 plus
        // AddExp(30) gives 70, so cur becomes 20, level 2 and max 80. Nothing is saved here.
        if (playerCurExp >= playerMaxExp) {    //會員升級，經驗值歸0
            playerCurExp -= playerMaxExp;       //降低會員需求經驗值
            playerLevel++;
            playerMaxExp = 50 + (playerLevel - 1) * 30;
        }
    }

    private void UnlockBasicChar() {
        // Runs on every Start. Keys use two-digit codes, so the single-digit IDs are string
        // literals, while 12–28 concatenate from int to the same two-digit form.
        PlayerPrefs.SetInt("char_" + "00" + "isUnlock", 1);
        PlayerPrefs.SetInt("char_" + "04" + "isUnlock", 1);
        PlayerPrefs.SetInt("char_" + "08" + "isUnlock", 1);
        PlayerPrefs.SetInt("char_" + 12 + "isUnlock", 1);
        PlayerPrefs.SetInt("char_" + 16 + "isUnlock", 1);
        PlayerPrefs.SetInt("char_" + 20 + "isUnlock", 1);
        PlayerPrefs.SetInt("char_" + 24 + "isUnlock", 1);
        PlayerPrefs.SetInt("char_" + 28 + "isUnlock", 1);

    }

    void CheckHack(){
        // Runs once in Start, after LoadData. More than 150000 coins at level 5 or below activates
        // the Jail object.
        if (coinNum > 150000 && playerLevel <= 5){
            Jail.SetActive(true);
        }
    }
}
