/*
 * Drives the shop popup: the gem counter, two rewarded-ad buttons, a remove-ads section, loading
 * indicators and a reward panel. Awake subscribes to the ad-removal and loading events, Start
 * finds the child UI and subscribes to the gift events, and OnDestroy removes every subscription
 * and button listener. The ad buttons pass GiftCoin or GiftBlue to ShowAds as a callback, and that
 * callback grants the reward and opens the panel. A completed ad removal is saved in PlayerPrefs,
 * so every later shop instance hides the remove-ads section already in Awake.
 */
using BaseFramework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopDialog : MonoBehaviour
{
    private Text  txt;

    public Button m_AdsCoinsBtn;
    public Button m_AdsGemsBtn;
    public GameObject m_AdsCoinsMask;
    public GameObject m_AdsGemsMask;
    public GameObject m_RemoveAdsObj;
    public GameObject m_LoadingObj;
    public GameObject m_LoadSuccessObj;

    private Transform Panel_gift;
    private Text txt_blue;
    private Text txt_coin;

    /// <summary>
    /// This key and value pair records a completed ad removal; only an exact match of the stored
    /// string with m_SaveAdsValue counts as removed.
    /// </summary>
    private const string m_SaveAdsKey = "RemoveAds_key";
    private const string m_SaveAdsValue = "RemoveAds_value";

    void Awake()
    {
        // These three handlers are added in Awake, while the gift handlers are added in Start;
        // OnDestroy removes all six.
        EventManager.StartListening("RemoveAdsSuccess", OnRemoveAdSuccess);
        EventManager.StartListening("ShowLoadingIcon", OnShowLoadingIcon);
        EventManager.StartListening("ShowLoadingSuccessUI", OnShowLoadingSuccessUi);
        // A missing key does not equal m_SaveAdsValue, so the remove-ads section stays visible
        // until OnRemoveAdSuccess has saved the value.
        if (PlayerPrefs.GetString(m_SaveAdsKey).Equals(m_SaveAdsValue))
        {
            m_RemoveAdsObj.SetActive(false);
        }
    }

    void Start()
    {
        // txt has to be assigned before the RefreshBlue call below, which writes to it.
        txt = transform.FindChild("Img_diamond/Text_num").GetComponent<Text>();
        // The handler is added only when refreshBlue already has a subscriber; otherwise the gem
        // text is set once, by the direct call below.
        if (UiManager._instance!=null && UiManager._instance.refreshBlue!=null)
        {
            UiManager._instance.refreshBlue += RefreshBlue;
        }
        RefreshBlue();
        // Ad readiness is checked only here; nothing in this class re-evaluates it while the
        // dialog stays open.
        SetAdsButtonInteractable();
        m_AdsCoinsBtn.onClick.AddListener(OnGetCoinsByShowAds);
        m_AdsGemsBtn.onClick.AddListener(OnGetGemsByShowAds);

        //发奖励

        Panel_gift = transform.FindChild("Reward");
        // Both reward texts are looked up under Panel_gift, and every gift method toggles and
        // writes to them.
        txt_blue = Panel_gift.FindChild("reward/Text_blue").GetComponent<Text>();
        txt_coin = Panel_gift.FindChild("reward/Text_coin").GetComponent<Text>();

        // The reward panel stays hidden until a gift event or an ad callback opens it;
        // CloseGiftPanel hides it again.
        Panel_gift.gameObject.SetActive(false);
        EventManager.StartListening("ShowGiftCoin", ShowGiftCoin);
        EventManager.StartListening("ShowGiftBlue", ShowGiftBlue);
        EventManager.StartListening("ShowGiftCoinAndBlue", ShowGiftCoinAndBlue);

    }

    void Update()
    {
    }

    public void OnClosed()
    {
        // Destroying the GameObject runs OnDestroy, which removes every subscription added in
        // Awake and Start.
        Destroy(transform.gameObject);
    }

    void OnDestroy()
    {
        if (UiManager._instance != null && UiManager._instance.refreshBlue!=null)
        {
            // Same guard as in Start, so the handler is removed only while refreshBlue is
            // non-null.
            UiManager._instance.refreshBlue -= RefreshBlue;
        }
        m_AdsCoinsBtn.onClick.RemoveListener(OnGetCoinsByShowAds);
        m_AdsGemsBtn.onClick.RemoveListener(OnGetGemsByShowAds);
        EventManager.StopListening("RemoveAdsSuccess", OnRemoveAdSuccess);
        EventManager.StopListening("ShowLoadingIcon", OnShowLoadingIcon);
        EventManager.StopListening("ShowLoadingSuccessUI", OnShowLoadingSuccessUi);
        EventManager.StopListening("ShowGiftCoin", ShowGiftCoin);
        EventManager.StopListening("ShowGiftBlue", ShowGiftBlue);
        EventManager.StopListening("ShowGiftCoinAndBlue", ShowGiftCoinAndBlue);
    }

    public void RefreshBlue()
    {
        txt.text = PlayerData.GetBlueMoneyNum().ToString();
    }

    public void SetAdsButtonInteractable()
    {
        // One readiness flag drives both buttons; each mask is shown exactly when its button is
        // disabled.
        bool available = UnityForAndroid._instance.GetVideoAdIsReady();
        m_AdsCoinsBtn.interactable = available;
        m_AdsGemsBtn.interactable = available;
        m_AdsCoinsMask.SetActive(!available);
        m_AdsGemsMask.SetActive(!available);
    }

    public void OnGetCoinsByShowAds()
    {
        // GiftCoin is passed as the completion callback; the click is reported right after the
        // request, whatever the ad later does.
        UnityForAndroid._instance.ShowAds(GiftCoin);
        UnityReportData.ShopClickOrDone("shop_coinad_click");
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            UnityReportData.ShopClickOrDone("shop_coinad_notready");
        }
    }

    public void OnGetGemsByShowAds()
    {
        // GiftBlue is passed as the completion callback; the click is reported right after the
        // request.
        UnityForAndroid._instance.ShowAds(GiftBlue);
        UnityReportData.ShopClickOrDone("shop_gemad_click");
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            UnityReportData.ShopClickOrDone("shop_gemad_notready");
        }
    }

    void OnRemoveAdSuccess(EventInfo arg0)
    {
        // The section shrinks to zero preferred width over 0.2 seconds and is deactivated only
        // when the tween completes.
        m_RemoveAdsObj.GetComponent<LayoutElement>().DOPreferredSize(new Vector2(0, 756), 0.2f).OnComplete(
            () => { m_RemoveAdsObj.SetActive(false); }
        );
        // The save happens at once and does not wait for the tween.
        PlayerPrefs.SetString(m_SaveAdsKey, m_SaveAdsValue); //保存数据,加载的时候销毁免广告界面
    }

    void OnShowLoadingSuccessUi(EventInfo eInfo)
    {
        m_LoadSuccessObj.SetActive(true);
    }

    void OnShowLoadingIcon(EventInfo eInfo)
    {
        // An event without the "isLoading" entry leaves the loading object as it is.
        if (eInfo.eventBool.ContainsKey("isLoading"))
        {
            m_LoadingObj.SetActive(eInfo.eventBool["isLoading"]);
        }
    }

    public void ShowGiftCoin(EventInfo info)
    {
        float coincount;
        // TryGetValue sets coincount to 0 when the key is missing, so the panel then shows "0".
        info.eventFloat.TryGetValue("coincount", out coincount);
        Panel_gift.gameObject.SetActive(true);
        txt_coin.gameObject.SetActive(true);
        // Only the coin line is shown; the gem line is hidden in case an earlier reward had shown
        // it.
        txt_blue.gameObject.SetActive(false);
        txt_coin.text = coincount.ToString();
    }

    public void ShowGiftBlue(EventInfo info)
    {
        float bluecount;
        info.eventFloat.TryGetValue("bluecount", out bluecount);
        Panel_gift.gameObject.SetActive(true);
        txt_coin.gameObject.SetActive(false);
        txt_blue.gameObject.SetActive(true);
        txt_blue.text = bluecount.ToString();
    }

    /// <summary>
    /// Shows both reward lines; either count reads 0 if its key is missing.
    /// </summary>
    public void ShowGiftCoinAndBlue(EventInfo info)
    {
        float coincount;
        float bluecount;
        info.eventFloat.TryGetValue("coincount", out coincount);
        info.eventFloat.TryGetValue("bluecount", out bluecount);
        Panel_gift.gameObject.SetActive(true);
        txt_coin.gameObject.SetActive(true);
        txt_coin.text = coincount.ToString();
        txt_blue.gameObject.SetActive(true);
        txt_blue.text = bluecount.ToString();

    }

    public void CloseGiftPanel()
    {
        Panel_gift.gameObject.SetActive(false);
    }

    /// <summary>
    /// The reward is granted only when the callback gets false; true does nothing. Example: false
    /// opens the panel showing "200", adds 200 coins and reports the ad as played.
    /// </summary>
    public void GiftCoin(bool show)
    {
        if (show == false)
        {
            Panel_gift.gameObject.SetActive(true);
            txt_coin.gameObject.SetActive(true);
            txt_blue.gameObject.SetActive(false);
            txt_coin.text = "200";
            PlayerData.AddCoins(200);
            UnityReportData.ShopClickOrDone("shop_coinad_played");
        }
    }

    public void GiftBlue(bool show)
    {
        if (show == false)
        {
            Panel_gift.gameObject.SetActive(true);
            txt_coin.gameObject.SetActive(false);
            txt_blue.gameObject.SetActive(true);
            // The shown text and the amount added on the next line have to be changed together.
            txt_blue.text = "2"; 
            PlayerData.AddBlueMoneyNum(2);
            UnityReportData.ShopClickOrDone("shop_gemad_played");
        }
    }
}
