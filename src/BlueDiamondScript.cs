/*
 * Keeps a Text label in step with the player's blue money count. It fills the label at Start,
 * refreshes it whenever UiManager fires refreshBlue, and unsubscribes when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlueDiamondScript : MonoBehaviour
{
    Text txt;
    // Use this for initialization
    void Start()
    {
        txt = GetComponent<Text>();
        UiManager._instance.refreshBlue += RefreshBlue;
        RefreshBlue();
    }
    void OnEnable()
    {
    }
    void OnDestroy()
    {
        if (UiManager._instance != null && UiManager._instance.refreshBlue != null)
        {
            UiManager._instance.refreshBlue -= RefreshBlue;
        }
    }
    public void RefreshBlue()
    {
        txt.text = PlayerData.GetBlueMoneyNum().ToString();
    }
}
