/*
 * At start, fills the level and experience texts and sizes the experience bar from the
 * PlayerSetting on "CanvasPlayerSetting". Because Update is empty, later changes to those values
 * are not shown.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerLevelController : MonoBehaviour
{
    public Text txtPlayerLevel;
    public Text txtPlayerExp;
    public GameObject playerExpBar;
    PlayerSetting playerSetting;
    // Use this for initialization
    void Start()
    {
        playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
        txtPlayerLevel.text = playerSetting.playerLevel.ToString();
        txtPlayerExp.text = playerSetting.playerCurExp.ToString() + "/" + playerSetting.playerMaxExp;
        // The float cast keeps the ratio fractional if the fields are integers. For example, 30 of
        // 120 gives an x scale of 0.25.
        playerExpBar.transform.localScale = new Vector3((float)playerSetting.playerCurExp / playerSetting.playerMaxExp, 1, 1);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
