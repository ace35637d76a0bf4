/*
 * Shop panel that sends a purchase request with the identifier "1,1". On completion it adds 5000
 * coins and calls FinishedIap with the same identifier.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanelScripts : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

    }

    public void ClickBuy() {
        UnityForAndroid._instance.TouchIap1("1,1");
    }
    public void ClickBack()
    {
        Destroy(this.gameObject);
    }

    public void OnPurchaseComplete() {
        PlayerData.AddCoins(5000);
        UnityForAndroid._instance.FinishedIap("1,1");
        Debug.LogError("Purchase Complete");
    }

    public void OnPurchaseFailed() {
        Debug.LogError("Purchase Failed");
    }
}
