/*
 * Drives the chapter selector: a snapping carousel like the character one, plus unlock state, AP
 * cost display and stage launch. Start takes the last mode from PlayerSetting and marks each
 * chapter cleared, in progress or locked from normal or hard progress. It then restores the last
 * viewed chapter. Each frame Update picks the nearest chapter unless code or the arrows chose one,
 * eases the panel there, writes mode and chapter back to PlayerSetting, and refreshes the start
 * button. BtnStartGame checks AP, deducts the cost, then starts a coroutine. The coroutine fades
 * out, swaps the level-select scene for the stage scene and records the stage number.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScrollRectSnapLevel : MonoBehaviour
{
    public RectTransform panel;  //To hold the ScrollPanel
    public Button[] bttn;

    public RectTransform center;    //Center to compare the distance for each button
    public AudioClip SFXSwitch;
    CharacterSelectController charSelect;

    PlayerSetting playerSetting;
    /// <summary>
    /// While true, Update keeps the current miniButtonNum instead of snapping to the nearest
    /// chapter. Start and the arrows set it, and either drag event clears it.
    /// </summary>
    bool isSelectChapter = false;
    float[] distance;    //All buttons' distance to the center.
    bool dragging = false;  //Will be true, while we drag the panel
    int btnDistance;     //Will hold the distance between the buttons.
    public int miniButtonNum = 0;  //To hold the number of the button, that is smallest in distance
    public Button btnStartLevel;
    public GameObject VFXNotEnoughAP;
    public Button btnHardMode;
    public Sprite[] imgGameMode;

    /// <summary>
    /// Progress count for the active mode, copied by UpdateLevelStatus from playerSchedule or
    /// playerScheduleHard.
    /// </summary>
    int tempSchedule = 0;
    /// <summary>
    /// 0 means normal mode; any other value means hard mode.
    /// </summary>
    public int gameMode = 0;

    void Start()
    {
        playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
        isSelectChapter = true;

        gameMode = playerSetting.lastGameMode;
        UpdateLevelStatus();
        CheckLevelSchedule();
        // Overrides the chapter UpdateLevelStatus just chose, so the last viewed chapter comes
        // back.
        miniButtonNum = playerSetting.lastStageID;

        // Hard mode is offered only once normal progress reaches 40, the cap PlayerSetting
        // enforces.
        if (playerSetting.playerSchedule >= 40)
        {
            btnHardMode.gameObject.SetActive(true);
        }
        else
        {
            btnHardMode.gameObject.SetActive(false);
        }

        int bttnLength = bttn.Length;
        distance = new float[bttnLength];

        //Get distance between buttons
        btnDistance = (int)Mathf.Abs(bttn[0].GetComponent<RectTransform>().anchoredPosition3D.x - bttn[1].GetComponent<RectTransform>().anchoredPosition3D.x);
    }

    /*
    RUN EVERY FRAME
    */
    void Update() {
        // Caps indexes pushed too high by the arrow buttons or by a saved stage ID.
        if (miniButtonNum >= bttn.Length) {
            miniButtonNum = bttn.Length - 1;
        }

        for (int i = 0; i < bttn.Length; i++)
        {
            distance[i] = Mathf.Abs(center.transform.position.x - bttn[i].transform.position.x);
        }

        float minDistance = Mathf.Min(distance);

        //Get the smallest distance
        for (int a = 0; a < bttn.Length; a++)
        {
            if (minDistance == distance[a])    //if type select
            {
                if (!isSelectChapter)
                {    //當還在等待滑動清單時 自動幫清單捲動
                    if (miniButtonNum != a)
                    {
                        GetComponent<AudioSource>().PlayOneShot(SFXSwitch);
                    }
                    miniButtonNum = a;
                }
            }
        }

        //smooth transition
        if (!dragging && miniButtonNum < bttn.Length)
        {
            // Negative values from the left arrow are raised to 0 here, but only while not
            // dragging.
            if (miniButtonNum < 0) {
                miniButtonNum = 0;
            }
            if (miniButtonNum > bttn.Length) {
                miniButtonNum = bttn.Length;
            }
            LerpToBttn(miniButtonNum, miniButtonNum * -btnDistance - 128);
        }

        // Written every frame. These values reach PlayerPrefs on PlayerSetting's next SaveData
        // call.
        playerSetting.lastGameMode = gameMode;
        playerSetting.lastStageID = miniButtonNum;
        // Runs every frame so the start button always matches the chapter in focus.
        CheckLevel();
    }

    void LerpToBttn(int charID, int position) {
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 10);
        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPosition;
    }

    /*
    FUNCTION FOR SWIPING BUTTONS  <----- EVENT TRIGGERS
    */
    public void StartDrag() {
        dragging = true;
        isSelectChapter = false;
    }
    public void EndDrag() {
        dragging = false;
        isSelectChapter = false;
    }

    public void CheckLevel() {
        // BtnStartGame parses this label as the cost, so it must hold a plain integer.
        btnStartLevel.transform.Find("txt_AP_cost").GetComponent<Text>().text = bttn[miniButtonNum].GetComponent<LevelState>().APCost.ToString();
        //chapter locked
        if (bttn[miniButtonNum].GetComponent<LevelState>().isLock == true)
        {
            btnStartLevel.interactable = false;

            Color tempColor = btnStartLevel.transform.Find("txt_AP_cost").GetComponent<Text>().color;
            tempColor.a = 0.5f;
            btnStartLevel.transform.Find("txt_AP_cost").GetComponent<Text>().color = tempColor;
        }
        else
        {
            btnStartLevel.interactable = true;

            Color tempColor = btnStartLevel.transform.Find("txt_AP_cost").GetComponent<Text>().color;
            tempColor.a = 1;
            btnStartLevel.transform.Find("txt_AP_cost").GetComponent<Text>().color = tempColor;
        }

        //shop or players button
        if (miniButtonNum == 0)
        {
            // Applied after the lock test, so chapter index 0 is always disabled even when
            // unlocked.
            btnStartLevel.interactable = false;

            Color tempColor = btnStartLevel.transform.Find("txt_AP_cost").GetComponent<Text>().color;
            tempColor.a = 0.5f;
            btnStartLevel.transform.Find("txt_AP_cost").GetComponent<Text>().color = tempColor;
        }
    }

    public void BtnStartGame() {
        int currntAP = GameObject.Find("CanvasPlayerSetting").GetComponent<APCounter>().currentPower;
        // The label is found by name across all loaded scenes. int.Parse throws if the text is not
        // a whole number.
        int levelAPcost = int.Parse(GameObject.Find("txt_AP_cost").GetComponent<Text>().text);
        //fadeOut
        if (levelAPcost <= currntAP) {
            //canvasPlayerSetting_AP_move
            GameObject.Find("CanvasPlayerSetting").GetComponent<Animator>().Play("canvasPlayerSetting_AP_move");

            string sceneName = "";
            // In normal mode, a chapter at stage 1 opens its story scene and other stages open the
            // stage scene. Hard mode always uses the stage scene with _hard appended.
            if (gameMode == 0)
            {   //正常模式
                if (bttn[miniButtonNum].GetComponent<LevelState>().curStage == 1) //絮事故事
                {
                    sceneName = bttn[miniButtonNum].GetComponent<LevelState>().StorySceneName;
                }
                else
                {
                    sceneName = bttn[miniButtonNum].GetComponent<LevelState>().SceneName;
                }

            }
            else
            {   //困難模式
                sceneName = bttn[miniButtonNum].GetComponent<LevelState>().SceneName + "_hard";
            }

            GameObject.Find("CanvasPlayerSetting").GetComponent<APCounter>().SaveAPData();

            int stageID = bttn[miniButtonNum].GetComponent<LevelState>().curStage;
            // StartCoroutine returns at the coroutine's first wait, so the cost is deducted right
            // away. Example: 12 AP and a cost of 5 leave 7.
            StartCoroutine(loadLevelAdd(sceneName, "ui01_select_level", stageID));

            GameObject.Find("CanvasPlayerSetting").GetComponent<APCounter>().currentPower -= levelAPcost;
        }
        else
        {   //not enough AP
            Instantiate(VFXNotEnoughAP, transform.position, transform.rotation);
        }
    }

    /*
     * 关卡结束后转变UI画面，同时到达关卡选择UI画面前 关卡需要延迟一下
     */
    IEnumerator loadLevelAdd(string levelName, string UnLevelName, int stageID) {
        // Waits one second for the AP animation, then mutes the music and fades the mask in for
        // half a second before the swap.
        yield return new WaitForSeconds(1.0f);
        GameObject.Find("CanvasPlayerSetting").GetComponent<AudioSource>().volume = 0;   //fadeOut BGM
        GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active"); // fade mask
        yield return new WaitForSeconds(0.5f);
        // The level-select scene unloads while the stage loads additively. PlayerSetting's canvas
        // loaded that scene itself, so it stays.
        if (UnLevelName != null)
        {
            SceneManager.UnloadSceneAsync(UnLevelName);
        }
        SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
        // A stage ID of 0 leaves SceneController.curStage unchanged.
        if (stageID != 0) {
            GameObject.Find("CanvasPlayerSetting").GetComponent<SceneController>().curStage = stageID;
        }
        GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_quit");// quit mask
    }

    //檢查關卡解鎖
    private void CheckLevelSchedule() {
        //set all level to LOCK
        foreach (Button bt in bttn)
        {
            // Every chapter is reset first, so a mode switch leaves no unlock state from the other
            // mode.
            bt.GetComponent<LevelState>().isLock = true;
            bt.GetComponent<LevelState>().curStage = 0;
        }

        // Refreshes the icons of the first eight buttons only, so bttn needs at least eight
        // entries.
        for (int i = 0; i < 8; i++)
        {
            bttn[i].GetComponent<LevelState>().UpdateStageIcon();
        }

        //if current locker is OPAN
        for (int a = 0; a < 9; a++) {
            // A chapter whose block starts below the progress is marked cleared (stage 5). The
            // first one that does not becomes the current chapter and the loop stops. Example:
            // progress 12 clears chapters 0–2 (12 > 0, 5, 10); chapter 3 gets stage 12 % 5 = 2,
            // and the rest stay locked.
            if (tempSchedule > a * 5)
            {
                bttn[a].GetComponent<LevelState>().isLock = false;
                bttn[a].GetComponent<LevelState>().curStage = 5;
                bttn[a].GetComponent<LevelState>().UpdateStageIcon();
            }
            else
            {
                bttn[a].GetComponent<LevelState>().isLock = false;

                // A multiple of 5 maps to stage 5 instead of 0. Example: progress 10 stops at
                // chapter 2 with stage 5.
                if ((tempSchedule % 5) != 0)
                {
                    bttn[a].GetComponent<LevelState>().curStage = tempSchedule % 5;
                }
                else
                {
                    bttn[a].GetComponent<LevelState>().curStage = 5;
                }
                bttn[a].GetComponent<LevelState>().UpdateStageIcon();

                break;
            }
        }
    }

    public void BtnArrowOnPress(int tempNum) {    //-1 or 1
        isSelectChapter = true;
        // Not bounded here; Update clamps the result into the button range.
        miniButtonNum = miniButtonNum + tempNum;
    }

    public void PlaySound(AudioClip SFX) {
        GetComponent<AudioSource>().PlayOneShot(SFX);
    }

    public void BtnShopOnPress(GameObject canvasShop) {
        canvasShop.SetActive(true);
        // Both the object and its Canvas are switched on before the open animation plays.
        canvasShop.GetComponent<Canvas>().enabled = true;
        canvasShop.GetComponent<Animator>().Play("canvasShop_active");
    }

    public void BtnFacebook() {
        Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
    }

    public void btnGameModeOnPress() {
        // Toggling recomputes progress and unlock state. Unlike Start, it does not restore
        // lastStageID, so focus moves to that mode's current chapter.
        if (gameMode == 0)
        {
            gameMode = 1;
        }
        else
        {
            gameMode = 0;
        }

        UpdateLevelStatus();
        CheckLevelSchedule();
    }

    void UpdateLevelStatus() {
        if (gameMode == 0)   //正常模式
        {
            // The sprites are crossed: normal mode shows imgGameMode[1] and hard mode shows
            // imgGameMode[0].
            btnHardMode.GetComponent<Image>().sprite = imgGameMode[1];
            tempSchedule = playerSetting.playerSchedule;

        }
        else   //困難模式
        {
            btnHardMode.GetComponent<Image>().sprite = imgGameMode[0];
            tempSchedule = playerSetting.playerScheduleHard;
        }

        // Rounds progress up to a chapter index: 12 gives 12 / 5 + 1 = 3, and 10 gives 2. These
        // match where CheckLevelSchedule stops.
        if ((tempSchedule % 5) == 0)
        {
            miniButtonNum = tempSchedule / 5;
        }
        else
        {
            miniButtonNum = tempSchedule / 5 + 1;
        }
    }
}
