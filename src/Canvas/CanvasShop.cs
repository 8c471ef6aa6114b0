using UnityEngine;
using UnityEngine.UI;

public class CanvasShop : MonoBehaviour {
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

    }
    public void BtnCoins1OnPress()
    {

    }
    public void BtnCoins2OnPress()
    {

    }
    public void BtnCoins3OnPress()
    {

    }
    public void BtnCoins4OnPress()
    {

    }
}
