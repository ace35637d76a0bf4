/*
 * Runs the buy-lives panel: five lives for 3000 coins, five for 9 blue money, or one or two for a
 * video ad. Start subscribes ShowTime to LifePanelScript's countdown event, fills the labels and
 * hides the video button when no ad is ready. Each purchase adds lives through LifePanelScript
 * when it exists, and otherwise to the Current_Life PlayerPrefs string, then shows the reward
 * panel. CloseReward, Back and a failed blue-money purchase destroy the panel, and OnDestroy drops
 * both subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBuyLives : MonoBehaviour
{
    public Text lifeCount;
    public Text liftTime;
    public Text coinCount;

    GameObject noad;
    GameObject reward;

    Text rewardText;
    Text BlueMoneyText;
    // Use this for initialization
    void Start()
    {

        if (LifePanelScript._Instance != null)
        {
            LifePanelScript._Instance.act += ShowTime;
            lifeCount.text = "x " + LifePanelScript.lifenum;
        }
        else
        {
            lifeCount.text = "x " + 0 + "";
        }
        reward = transform.FindChild("Reward").gameObject;
        rewardText = transform.FindChild("Reward/Icon/Text").GetComponent<Text>();
        noad = transform.FindChild("GiftMoneyGet").gameObject;
        noad.SetActive(false);
        BlueMoneyText = transform.FindChild("bg").FindChild("Diamond").FindChild("Text").GetComponent<Text>();
        BlueMoneyText.text = PlayerData.GetBlueMoneyNum().ToString();
        // Shows the 9 price in red when the player can't afford the blue-money option.
        if (PlayerData.GetBlueMoneyNum() < 9)
        {
            coinCount.text = "<color=#FF0000>9</color>";
        }
        // With no video ad ready, the video button is hidden and the event is reported.
        if (!UnityForAndroid._instance.GetVideoAdIsReady())
        {
            UnityForAndroid._instance.CustonFullary("ad_addlife_notready");
            transform.FindChild("bg").FindChild("VideoButton").gameObject.SetActive(false);
        }
        else
        {
            PlayerData.SetADVIDEOOutTimes();
        }

    }
    public void ShowTime(string str)
    {
        // An empty string clears the timer line. Any other value shows as the time left until the
        // next life.
        if (str == string.Empty)
        {
            liftTime.text = string.Empty;
        }
        else
        {
            liftTime.text = string.Format("{0}{1}{2}", "In <color=red> ", str, " </color> +1 life");
        }
        lifeCount.text = string.Format("{0}{1}{2}", "x ", LifePanelScript.lifenum, "");
    }
    public void BuybyCoin()
    {
        UnityForAndroid._instance.CustonFullary("lives_btn_buylives");
        // The 3000 coins are deducted before the lives are added. If the player is short, only the
        // not-enough-coins panel opens.
        if (PlayerData.GetHaveCons() >= 3000)
        {
            PlayerData.AddCoins(-3000);
            reward.SetActive(true);
            rewardText.text = "5";
            if (LifePanelScript._Instance != null)
            {
                LifePanelScript._Instance.AddLife(5, true);

                lifeCount.text = "x " + LifePanelScript.lifenum;
            }
            else
            {
                // This path expects Current_Life to hold an integer string, because int.Parse
                // throws on anything else. For example, "2" becomes "7".
                PlayerPrefs.SetString("Current_Life", (int.Parse(PlayerPrefs.GetString("Current_Life")) + 5).ToString());
                lifeCount.text = "x " + PlayerPrefs.GetString("Current_Life");
            }

        }
        else
        {
            noad.SetActive(true);
            noad.transform.FindChild("Image/Text").GetComponent<Text>().text = "Sorry, you don’t have enough coins";
        }
        // Runs after a purchase too, so spending down below 3000 turns the price red right away.
        if (PlayerData.GetHaveCons() < 3000)
        {
            coinCount.text = "<color=#FF0000>3000</color>";
        }
    }

    public void BuybyBlueMoney()
    {
        UnityForAndroid._instance.CustonFullary("lives_btn_buylives_blue");
        if (PlayerData.GetBlueMoneyNum() >= 9)
        {
            PlayerData.AddBlueMoneyNum(-9);
            reward.SetActive(true);
            rewardText.text = "5";
            if (LifePanelScript._Instance != null)
            {
                LifePanelScript._Instance.AddLife(5, true);

                lifeCount.text = "x " + LifePanelScript.lifenum;
            }
            else
            {
                PlayerPrefs.SetString("Current_Life", (int.Parse(PlayerPrefs.GetString("Current_Life")) + 5).ToString());
                lifeCount.text = "x " + PlayerPrefs.GetString("Current_Life");
            }
        }
        else
        {
            // When the player is short of blue money, the shop opens in place of this panel.
            DialogManager.GetInstance().ShowShopDialog();
            Destroy(gameObject);
        }
        if (PlayerData.GetBlueMoneyNum() < 9)
        {
            coinCount.text = "<color=#FF0000>9</color>";
        }
    }
    public void BuybyVideo()
    {
        GameObject go = GameObject.Instantiate(Resources.Load("UI_Items/TipsPanel")) as GameObject;
        go.transform.SetParent(this.transform.parent, false);
        // The panel's background is hidden while the tips panel is up. CloseReward turns it back
        // on.
        this.GetComponent<Image>().enabled = false;
        go.transform.FindChild("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            UnityForAndroid._instance.CustonFullary("lives_btn_addlifeAD");
            UnityForAndroid._instance.WInMovie();
            // Plain assignment replaces any earlier clickmovie handler with this panel's handler.
            UnityForAndroid._instance.clickmovie = MovieSuccessed;
            GameObject.Destroy(go);
        });
        UnityReportData.AdTipsLiveUiPopup();
    }
    void MovieSuccessed(bool bol)
    {
        UnityReportData.BuyLivesSuccess();
        UnityForAndroid._instance.CustonFullary("lives_btn_addlifeADPlayed");
        if (LifePanelScript._Instance != null)
        {
            // A true result grants 2 lives and false grants 1. The reward text below uses the same
            // rule.
            if (bol)
            {
                LifePanelScript._Instance.AddLife(2, true);
            }
            else
            {
                LifePanelScript._Instance.AddLife(1, true);
            }


            lifeCount.text = "x " + LifePanelScript.lifenum;
        }
        else
        {
            PlayerPrefs.SetString("Current_Life", (int.Parse(PlayerPrefs.GetString("Current_Life")) + (bol ? 2 : 1)).ToString());
            lifeCount.text = "x " + PlayerPrefs.GetString("Current_Life");
        }
        if (PlayerData.GetHaveCons() < 3000)
        {
            coinCount.text = "<color=#FF0000>3000</color>";
        }
        reward.SetActive(true);
        if (bol == true)
        {
            rewardText.text = "2";
        }
        else
        {
            rewardText.text = "1";
        }
    }
    void OnDestroy()
    {
        UnityForAndroid._instance.clickmovie -= MovieSuccessed;
        if (LifePanelScript._Instance != null)
            LifePanelScript._Instance.act -= ShowTime;
    }

    public void Back()
    {
        BaseFramework.Singleton<BaseFramework.SoundManager>.GetInstance().PlayClipAtPoint(GameFramework.SoundGame.GetInstance().sfx_buttonnormal, this.transform.position, 1f);
        Destroy(this.gameObject);
    }

    public void ClosePanel()
    {
        BaseFramework.Singleton<BaseFramework.SoundManager>.GetInstance().PlayClipAtPoint(GameFramework.SoundGame.GetInstance().sfx_buttonnormal, this.transform.position, 1f);
        noad.SetActive(false);
    }

    public void CloseReward()
    {
        // The background is turned back on before the panel is destroyed.
        transform.GetComponent<Image>().enabled = true;
        BaseFramework.Singleton<BaseFramework.SoundManager>.GetInstance().PlayClipAtPoint(GameFramework.SoundGame.GetInstance().sfx_buttonnormal, this.transform.position, 1f);
        reward.SetActive(false);
        Destroy(this.gameObject);
    }
}
