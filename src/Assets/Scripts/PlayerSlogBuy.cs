/*
 * Clicking this object while the game is not paused spends 25 coins to spawn the player prefab in
 * its place under "Characters_dummy". It then hides itself and plays an effect under the
 * "VFX_dummy" transform cached at Start; with fewer coins it plays a no-coins animation instead.
 */
using UnityEngine;

/// <summary>
/// 舊的解鎖角色功能 現階段不使用
/// </summary>
public class PlayerSlogBuy : MonoBehaviour {
    public GameObject player;
    public GameObject VFXCreate;
    Transform vfx_dummy;

    void Start()
    {
        vfx_dummy = GameObject.Find("VFX_dummy").transform;
    }

    void FixedUpdate(){

    }

    public void OnMouseDown()
    {
        MainGame mainGame = GameObject.Find("MainGame").GetComponent<MainGame>();

        if (!mainGame.isPause)
        {
            if (mainGame.coin >= 25)
            {
                GameObject tempPlayer = Instantiate(player, transform.position, transform.rotation);
                // The object's name must be a plain integer, e.g. "7", or int.Parse throws before
                // any coins are spent.
                tempPlayer.GetComponent<PlayerController>().playerID = int.Parse(this.name);
                tempPlayer.name = this.name;
                tempPlayer.transform.parent = GameObject.Find("Characters_dummy").transform;

                gameObject.SetActive(false);
                GameObject.Find("MainGame").GetComponent<MainGame>().UpdateCoin(-25);
                Instantiate(VFXCreate, transform.position + new Vector3(0, 0, -1), transform.rotation, vfx_dummy);
            }
            else
            {
                //canvasGameplay no coins
                GameObject.Find("CanvasGameplay").GetComponent<Animator>().Play("canvasGameplay_no_coins");
            }
        }
        
    }
}
