/*
 * Handles the shop screen's buttons: Back plays the exit animation, and each pack button starts a
 * store purchase whose successful callback tells the PlayerSetting component on
 * CanvasPlayerSetting to unlock the mage pack or add coins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class CanvasShop : MonoBehaviour {
	/// <summary>
	/// Coin amount for each coin button, indexed 0 to 3 by BuyCoins.
	/// </summary>
	public int[] coinsPacks = new int[4];

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void BtnBackOnPress()
    {
        gameObject.GetComponent<Animator>().Play("canvasShop_quit");
    }
    public void BtnPackOnPress()
    {
        Store.Purchase("magepack", isPaid => {
            if (isPaid) GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>().IAPMagePackageUnlock();
        });
    }
    public void BtnCoins1OnPress()
    {
        BuyCoins(0);
    }
    public void BtnCoins2OnPress()
    {
        BuyCoins(1);
    }
    public void BtnCoins3OnPress()
    {
        BuyCoins(2);
    }
    public void BtnCoins4OnPress()
    {
        BuyCoins(3);
    }
    private void BuyCoins(int packID)
    {
        // The product ID is one-based, so packID 2 requests "coins3" and, if paid, adds
        // coinsPacks[2].
        Store.Purchase("coins" + (packID + 1), isPaid => {
            if (isPaid) GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>().IAPAddCoins(coinsPacks[packID]);
        });
    }
}
