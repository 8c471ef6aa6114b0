/*
 * Runs the character carousel. Each frame it measures every button's horizontal distance to a
 * center marker. While no explicit pick is active, the nearest button becomes the selection: a
 * switch sound plays when it changes, and that character's rarity, skill text and DPS go to the
 * character-select controller in the saved language. Tapping a button, or choosing a party slot
 * through BtnAutoSwitchChar, sets isSelectType so the pick holds until the next drag starts. When
 * not dragging, the panel eases toward the selected button's snap position.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectSnap : MonoBehaviour
{
    public RectTransform panel;  //To hold the ScrollPanel
    /// <summary>
    /// Filled in Awake from PanelChar's children in sibling order, so an index here equals the
    /// button's sibling index. The press handlers rely on this.
    /// </summary>
    public Button[] bttn;

    public RectTransform center;    //Center to compare the distance for each button
    CharacterSelectController charSelect;

    public AudioClip SFXSwitch;

    float[] distance;    //All buttons' distance to the center.
    public bool dragging = false;  //Will be true, while we drag the panel
    /// <summary>
    /// Taken from the first two buttons only. Snapping assumes all buttons are evenly spaced and
    /// needs at least two of them.
    /// </summary>
    int btnDistance;     //Will hold the distance between the buttons.
    public int miniButtonNum = 0;  //To hold the number of the button, that is smallest in distance
    /// <summary>
    /// True after an explicit pick. It stops Update from reselecting the nearest button until
    /// StartDrag clears it.
    /// </summary>
    public bool isSelectType = false;
    PlayerSetting playerSetting;
    /*
    RUN EVERY TIME BECOMES ACTIVE
    */
    void Awake() {
        //Fill buttons array
        bttn = new Button[GameObject.Find("PanelChar").transform.childCount];
        for (int i = 0; i < bttn.Length; i++)
        {
            bttn[i] = GameObject.Find("PanelChar").transform.GetChild(i).GetComponent<Button>();
        }
    }

    void Start()
    {
        playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
        // Plays a state on the shared player-setting canvas's animator when the carousel starts.
        GameObject.Find("CanvasPlayerSetting").GetComponent<Animator>().Play("canvasPlayerSetting_mode2_idle");
        charSelect = GameObject.Find("CanvasCharacter_select").GetComponent<CharacterSelectController>();
        int bttnLength = bttn.Length;

        distance = new float[bttnLength];

        //Get distance between buttons
        btnDistance = (int)Mathf.Abs(bttn[0].GetComponent<RectTransform>().anchoredPosition3D.x - bttn[1].GetComponent<RectTransform>().anchoredPosition3D.x);
    }

    /*
    RUN EVERY FRAME
    */
    void Update() {
        for (int i = 0; i < bttn.Length; i++)
        {
            // Compares world-space x positions, so the result does not depend on the panel's
            // current scroll offset.
            distance[i] = Mathf.Abs(center.transform.position.x - bttn[i].transform.position.x);
        }

        // If two buttons tie, the higher index wins, because the loop below keeps overwriting
        // miniButtonNum.
        float minDistance = Mathf.Min(distance);

        //Get the smallest distance
        for (int a = 0; a < bttn.Length; a++)
        {
            if (minDistance == distance[a])    //if type select
            {
                if (!isSelectType)
                {    //當還在等待滑動清單時 自動幫清單捲動
                    if (miniButtonNum != a)
                    {
                        GetComponent<AudioSource>().PlayOneShot(SFXSwitch);
                    }
                    miniButtonNum = a;

                    // Sets rarity and the skillInfo text before the language switch. For CHI and
                    // ENG the switch overrides them. For any other language value these stay and
                    // the DPS line is not updated.
                    charSelect.UpdateCharRare(bttn[miniButtonNum].GetComponent<CharInfo>().rarely);
                    charSelect.UpdateCharSkillInfo(bttn[miniButtonNum].GetComponent<CharInfo>().skillInfo);

                    switch (PlayerPrefs.GetInt("language")) {
                        case (int)LanguageType.CHI:
                            charSelect.UpdateCharRare(bttn[miniButtonNum].GetComponent<CharInfo>().rarely);
                            charSelect.UpdateCharSkillInfo(bttn[miniButtonNum].GetComponent<CharInfo>().skillInfo);
                            // The level is stored 0-based and shown 1-based.
                            charSelect.UpdateCharDPS(bttn[miniButtonNum].GetComponent<CharInfo>().charName, bttn[miniButtonNum].GetComponent<CharInfo>().dps, bttn[miniButtonNum].GetComponent<CharInfo>().charLevel + 1);
                            break;
                        case (int)LanguageType.ENG:
                            charSelect.UpdateCharRare(bttn[miniButtonNum].GetComponent<CharInfo>().rarely);
                            charSelect.UpdateCharSkillInfo(bttn[miniButtonNum].GetComponent<CharInfo>().skillInfoENG);
                            charSelect.UpdateCharDPS(bttn[miniButtonNum].GetComponent<CharInfo>().charNameENG, bttn[miniButtonNum].GetComponent<CharInfo>().dps, bttn[miniButtonNum].GetComponent<CharInfo>().charLevel + 1);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        //smooth transition
        if (!dragging)
        {
            // Example: btnDistance 200 and button 3 give a target x of 3 * -200 - 128 = -728.
            LerpToBttn(miniButtonNum, miniButtonNum * -btnDistance - 128);
        }
    }

    void LerpToBttn(int charID, int position) {
        // Each frame the panel moves Time.deltaTime * 10 of the remaining gap, about a sixth at 60
        // fps. It eases out and approaches the target with no fixed end time.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 10);
        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);
            
        panel.anchoredPosition = newPosition;
    }

    /*
    FUNCTION FOR SWIPING BUTTONS  <----- EVENT TRIGGERS
    */
    public void StartDrag() {
        dragging = true;
        // Dragging hands the selection back to the nearest-button rule.
        isSelectType = false;
    }
    public void EndDrag() {
        // isSelectType is left as it is, so a tap made during the drag still holds.
        dragging = false;
    }

    public void BtnTypeOnPree(GameObject selectChar) {
        isSelectType = true;
        // selectChar must be one of PanelChar's children for this index to point into bttn.
        miniButtonNum = selectChar.transform.GetSiblingIndex();
        CharInfo saveCharInfo = selectChar.GetComponent<CharInfo>();
        
        switch (PlayerPrefs.GetInt("language")) {
            case (int)LanguageType.CHI:
                charSelect.UpdateCharRare(saveCharInfo.rarely);
                charSelect.UpdateCharSkillInfo(saveCharInfo.skillInfo);
                charSelect.UpdateCharDPS(saveCharInfo.charName, bttn[miniButtonNum].GetComponent<CharInfo>().dps, saveCharInfo.charLevel+1);
                break;
            case (int)LanguageType.ENG:
                charSelect.UpdateCharRare(saveCharInfo.rarely);
                charSelect.UpdateCharSkillInfo(saveCharInfo.skillInfoENG);
                charSelect.UpdateCharDPS(saveCharInfo.charNameENG, bttn[miniButtonNum].GetComponent<CharInfo>().dps, saveCharInfo.charLevel+1);
                break;
            default:
                break;
        }

        Debug.Log("char type : " + selectChar.transform.GetSiblingIndex());
    }

    public void BtnAutoSwitchChar(int btnID) {
        // The prefab is loaded only to read its name. A scene object with exactly that name must
        // exist, or Find returns null.
        GameObject tempChar = Resources.Load<GameObject>("Character/" + playerSetting.charID[btnID]);
        Debug.Log("tempCharID = " + tempChar.name);

        int tempCharID = GameObject.Find(tempChar.name).transform.GetSiblingIndex();
        isSelectType = true;
        miniButtonNum = tempCharID;

        CharInfo saveChar = GameObject.Find(tempChar.name).GetComponent<CharInfo>();
        // The skillInfo and charName values are set first. The switch then overrides them for CHI
        // or ENG.
        charSelect.UpdateCharRare(saveChar.rarely);
        charSelect.UpdateCharSkillInfo(saveChar.skillInfo);
        charSelect.UpdateCharDPS(saveChar.charName, bttn[miniButtonNum].GetComponent<CharInfo>().dps, saveChar.charLevel + 1);
        switch (PlayerPrefs.GetInt("language")) {
            case (int)LanguageType.CHI:
                charSelect.UpdateCharRare(saveChar.rarely);
                charSelect.UpdateCharSkillInfo(saveChar.skillInfo);
                charSelect.UpdateCharDPS(saveChar.charName, bttn[miniButtonNum].GetComponent<CharInfo>().dps, saveChar.charLevel + 1);
                break;
            case (int)LanguageType.ENG:
                charSelect.UpdateCharRare(saveChar.rarely);
                charSelect.UpdateCharSkillInfo(saveChar.skillInfoENG);
                charSelect.UpdateCharDPS(saveChar.charNameENG, bttn[miniButtonNum].GetComponent<CharInfo>().dps, saveChar.charLevel + 1);
                break;
            default:
                break;
        }
    }

    public void BtnCharOnPress(GameObject button) {
        isSelectType = true;
        miniButtonNum = button.transform.GetSiblingIndex();

        // Reads CharInfo from bttn instead of the pressed object. The two are the same when the
        // button belongs to PanelChar.
        CharInfo saveChar = bttn[miniButtonNum].GetComponent<CharInfo>();
        charSelect.UpdateCharRare(saveChar.rarely);
        charSelect.UpdateCharSkillInfo(saveChar.skillInfo);
        charSelect.UpdateCharDPS(saveChar.charName, bttn[miniButtonNum].GetComponent<CharInfo>().dps, saveChar.charLevel + 1);
        switch (PlayerPrefs.GetInt("language")) {
            case (int)LanguageType.CHI:
                charSelect.UpdateCharRare(saveChar.rarely);
                charSelect.UpdateCharSkillInfo(saveChar.skillInfo);
                charSelect.UpdateCharDPS(saveChar.charName, bttn[miniButtonNum].GetComponent<CharInfo>().dps, saveChar.charLevel + 1);
                break;
            case (int)LanguageType.ENG:
                charSelect.UpdateCharRare(saveChar.rarely);
                charSelect.UpdateCharSkillInfo(saveChar.skillInfoENG);
                charSelect.UpdateCharDPS(saveChar.charNameENG, bttn[miniButtonNum].GetComponent<CharInfo>().dps, saveChar.charLevel + 1);
                break;
            default:
                break;
        }
    }

    public void PlaySound(AudioClip SFX) {
        // Requires an AudioSource on this object, as does the switch sound in Update.
        GetComponent<AudioSource>().PlayOneShot(SFX);
    }
}
