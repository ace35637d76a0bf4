/*
 * Keeps a Text label in step with the player's coin count. It fills the label at Start, refreshes
 * it whenever UiManager fires refreshCons, and unsubscribes on destroy if UiManager still exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConScript : MonoBehaviour {
    Text txt;
    // Use this for initialization
    void Start () {
        txt = GetComponent<Text>();
        UiManager._instance.refreshCons += RefreshCons;
        RefreshCons();
    }
    void OnEnable()
    {
    }
    void OnDestroy()
    {
        if (UiManager._instance!=null)
        {
            if (UiManager._instance.refreshCons != null)
            {
                UiManager._instance.refreshCons -= RefreshCons;
            }
        }
    }
    public void RefreshCons()
    {
        txt.text = PlayerData.GetHaveCons().ToString();
    }
}
