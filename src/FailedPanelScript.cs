/*
 * Drives the game-over panel: at Start it reads player and ad state, then chooses between an
 * unsaved layout (pannel_1) and a saved layout (pannel_2 plus the HaveSaved panel), depending on
 * whether the player's saveVe3 is zero. Button handlers then either revive the player in place or
 * leave the level. Reviving resets time scale, restarts PlayerController with normolHP, adds
 * countdown time through AddTimes and destroys the panel. Leaving credits the numbers coins and
 * loads scene 0. The hasSaved flag set in Start decides which outcome several shared handlers
 * take. The ad path clears canClick and registers OnFinishedShipin on clickmovie, and OnDestroy
 * removes that handler again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameFramework;
using System;
using DG.Tweening;
using BaseFramework;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FailedPanelScript : MonoBehaviour
{
    /// <summary>
    /// Popup used for short messages such as a lack of funds or no connection; Start hides it and
    /// ClosePanel hides it again.
    /// </summary>
    private GameObject noad;

    private GameObject continues;
    private GameObject continues1;
    private GameObject continues2;
    private GameObject continuesbyad;
    private GameObject continuesbyad2;

    private GameObject quit;
    private Text coinText;//用来显示信息的
    /// <summary>
    /// Copied once in Start from the first element of GetConsEatNum; it is the amount credited on
    /// give-up, or doubled in the gift-video path.
    /// </summary>
    private int numbers;
    private Text allCoinText;
    private Text Textmovie;
    private Text watchVideo;

    public GameObject[] panels;

    private GameObject pannel1;
    private GameObject pannel2;

    private int[] failedNeedCoins = { 600, 800, 1000, 1200, 1600, 1800 };
    private int needCoins;
    private UICountDown timeCount;

    //默认失败则没有保存
    private bool hasSaved = false;
    private bool hasEnoughMoney = true;

    private PlayerController playerController;

    //Reward info
    private GameObject reward;
    private GameObject icon_arrow;
    private GameObject icon_coin;
    private GameObject icon_time;
    private GameObject icon_hp;
    private Text rewardText;

    /// <summary>
    /// Collects the three entrance tweens created by ShowContinueAndQuit.
    /// </summary>
    private List<Tweener> tweenList = new List<Tweener>();

    /// <summary>
    /// Cleared when a video ad is started and set again by OnFinishedShipin, or by CheckCanclick
    /// after 5 seconds; OnRetryByMoney and Quit return at once while it is false.
    /// </summary>
    bool canClick = true;

    /// <summary>
    /// The default of 1 is replaced in Start by SkillModule's NormolHP before any handler can use
    /// it.
    /// </summary>
    private int normolHP = 1;//死了之后给几个血量

    void Start()
    {
        int currentLe = PlayerPrefs.GetInt(UiManager._instance.level_name, 0);//当前已通关最高关卡
        currentLe++;
        PlayerPrefs.GetInt(UiManager._instance.level_name, currentLe);//当前通关的最大关卡

        // Takes the integer before the first comma of the currentlevel pref, so "3,x" gives 3; a
        // value with no comma makes IndexOf return -1 and Substring throw.
        string le = PlayerPrefs.GetString("currentlevel");
        int l_e = int.Parse(le.Substring(0, le.IndexOf(',')));
         // A scene object named Player must exist; this cached controller is used by
         // RewardContinue and ReStartnoHasSaved_Ok, while the other handlers look it up again.
         playerController=GameObject.Find("Player").GetComponent<PlayerController>();
         pannel1 = transform.FindChild("bac/pannel_1").gameObject;
         pannel2 = transform.FindChild("bac/pannel_2").gameObject;
        timeCount = UICountDown._Instance;
        int times = DontUnLoadScript.FailedPanelTimes;

            numbers = PlayingPanenScript._instance.GetConsEatNum()[0];

        normolHP = SkillModule.Instance().NormolHP;
        // A zero saveVe3 counts as no save; any other position selects the saved layout and sets
        // hasSaved.
        if (playerController.saveVe3==Vector3.zero) 
        {
            pannel1.SetActive(true);
            pannel2.SetActive(false);
            

            hasSaved = false;
            // With no ready video ad the unsaved flow goes straight to the close view; otherwise
            // the close button under bac is revealed after the 3 second coroutine.
            if (!UnityForAndroid._instance.GetVideoAdIsReady()) {
                CloseButtonClick();
            }
            else {
                StartCoroutine(ShowCloseButtonDealy("bac"));
            }

            UnityReportData.LoseNotArchive(UiManager._instance.level_name);
        }
        else
        {
            pannel1.SetActive(false);
            pannel2.SetActive(true);

            hasSaved = true;
            // Only the panel named HaveSaved stays active and every other entry in panels is
            // hidden; its free-ad restart button is hidden when no ad is ready, and the Diamond
            // label shows the current blue money.
            foreach (GameObject panel in panels) {
                if (panel.name == "HaveSaved") {
                    panel.SetActive(true);
                    if (!UnityForAndroid._instance.GetVideoAdIsReady()) {
                        panel.transform.FindChild("FreeADRestart").gameObject.SetActive(false);
                    }
                    StartCoroutine(ShowCloseButtonDealy("HaveSaved"));
                    panel.transform.FindChild("Diamond").FindChild("Text").GetComponent<Text>().text = PlayerData.GetBlueMoneyNum().ToString();
                }
                else {
                    panel.SetActive(false);
                }
            }
            UnityReportData.LoseHasArchive(UiManager._instance.level_name);
        }

        // The reward icons are fetched here so that OnFinishedShipin can switch on the one that
        // matches the rolled reward type.
        reward = transform.FindChild("Reward").gameObject;
        icon_arrow = reward.transform.FindChild("Icon/Image_arrow").gameObject;
        icon_coin = reward.transform.FindChild("Icon/Image_coin").gameObject;
        icon_time = reward.transform.FindChild("Icon/Image_time").gameObject;
        icon_hp = reward.transform.FindChild("Icon/Image_hp").gameObject;
        rewardText = reward.transform.FindChild("Icon/Text").GetComponent<Text>();

        quit = transform.FindChild("bac/Quit").gameObject;
        noad = transform.FindChild("GiftMoneyGet").gameObject;
        noad.SetActive(false);
        continues1 = transform.FindChild("bac/pannel_1/ContinueBymoney").gameObject;
        continues2 = transform.FindChild("bac/pannel_2/ContinueBymoney").gameObject;
        continuesbyad = transform.FindChild("bac/pannel_1/Continue").gameObject;
        
        // Ad readiness is checked only once, here at Start; the continue-by-ad buttons keep this
        // visibility even if an ad loads later.
        if (!UnityForAndroid._instance.GetVideoAdIsReady())
        {
            continuesbyad.gameObject.SetActive(false);
            UnityForAndroid._instance.CustonFullary("ad_lose_startADnotready");
        }
        else
        {
            continuesbyad.gameObject.SetActive(true);
        }
        continuesbyad2 = transform.FindChild("bac/pannel_2/Continue").gameObject;
        if (!UnityForAndroid._instance.GetVideoAdIsReady())
        {
            // The not-ready event for the saved layout is sent only when hasSaved is true,
            // although the button is hidden in both cases.
            if (hasSaved) {
                UnityForAndroid._instance.CustonFullary("ad_lose_freecontinuenotready");                
            }
            continuesbyad2.gameObject.SetActive(false);
        }
        else
        {
            continuesbyad2.gameObject.SetActive(true);
        }

        allCoinText = transform.FindChild("ConBac").FindChild("Text").GetComponent<Text>();

        // For example, l_e of 1 delays the button entrance by one second, while l_e of 2 or more
        // shows the buttons at once.
        if (l_e < 2)
        {
            ShowContinueAndQuit(1.0f);
        }
        else
        {
            ShowContinueAndQuit(0.0f);
        }
        // The threshold of 2 matches the blue-money price in OnRetryByMoney; the price text turns
        // red and its outlines are disabled.
        if (PlayerData.GetBlueMoneyNum() < 2) {
            continues2.transform.FindChild("Image").FindChild("Text").GetComponent<Text>().color = Color.red;
            foreach (Outline o in continues2.transform.FindChild("Image").FindChild("Text").GetComponents<Outline>()) {
                o.enabled = false;
            }
        }
        // Incremented once for each panel that completes Start.
        DontUnLoadScript.FailedPanelTimes++;
    }

    /// <summary>
    /// Waits 3 seconds, then tweens the named child's CloseButton to unit scale over 0.2 seconds.
    /// </summary>
    private System.Collections.IEnumerator ShowCloseButtonDealy(string str) {
        yield return new WaitForSeconds(3f);
        transform.FindChild(str).FindChild("CloseButton").DOScale(new Vector3(1, 1, 1), 0.2f);
    }

    /// <summary>
    /// Each of quit, continues1 and continues2 scales to unit size over 0.5 seconds with OutExpo
    /// after _time seconds, then plays its own DOTweenAnimation. Start assigns all three before
    /// calling this.
    /// </summary>
    void ShowContinueAndQuit(float _time)
    {
        Tweener t1 = quit.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutExpo).OnComplete(() =>
        {
            quit.GetComponent<DOTweenAnimation>().DOPlay();
        }).SetDelay(_time);
        tweenList.Add(t1);
        Tweener t2 = continues1.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutExpo).OnComplete(() =>{
            continues1.GetComponent<DOTweenAnimation>().DOPlay();
        }).SetDelay(_time);
        tweenList.Add(t2);
        Tweener t3 = continues2.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutExpo).OnComplete(() => {
            continues2.GetComponent<DOTweenAnimation>().DOPlay();
        }).SetDelay(_time);
        tweenList.Add(t3);
    }

    #region ContinueByMovieorMoney
    public void ClosePanel()
    {
        noad.SetActive(false);
    }

    /// <summary>
    /// In the saved case a revive costs 2 blue money, so a balance of 3 leaves 1, and a balance of
    /// 1 shows the popup instead. In the unsaved case the restart is free while Current_Life is
    /// above 0; otherwise the buylife prefab is placed under this panel.
    /// </summary>
    public void OnRetryByMoney()
    {
        if (!canClick) {
            return;
        }
        UnityForAndroid._instance.Failcontinue();
        if (hasSaved)
        {
            if (PlayerData.GetBlueMoneyNum() < 2)
            {
                UnityForAndroid._instance.CustonFullary("info_pupup_nomoney");
                noad.SetActive(true);
                noad.transform.FindChild("Image/Text").GetComponent<Text>().text = "Sorry, you don’t have enough coins";
            }
            else
            {
                PlayerData.AddBlueMoneyNum(-2);
                SoundManager.GetInstance().ChangeGameBgMusic();
                Time.timeScale = 1;
                // Model 1 skips restarting the player and resetting HP; every other model restarts
                // the player.
                if (UiManager.model == 1)
                {
                }
                else
                {
                    GameObject.Find("Player").GetComponent<PlayerController>().ReStart();
                    GameObject.Find("Player").GetComponent<PlayerController>().ChangeHP = normolHP;
                    UIHPScript._instance.SetHPUI(normolHP);
                }
                // Current_Life is kept as a string, and a missing key reads as "5", so the first
                // revive stores "6"; a non-numeric stored value would make int.Parse throw.
                PlayerPrefs.SetString("Current_Life", ((int.Parse(PlayerPrefs.GetString("Current_Life", 5 + string.Empty)) + 1) + string.Empty));//在生命方案下，复活增加一个生命。
                AddTimes();
                UnityForAndroid._instance.CustonFullarys("lose_btn_continuePay", UiManager._instance.level_name);
                // Destroying the panel runs OnDestroy, which removes the ad callback.
                Destroy(this.transform.gameObject);
            }
        }
        else
        {
            UnityForAndroid._instance.CustonFullary("lose_btn_restart");
            // This path does not change Current_Life, unlike the paid revive above.
            if (int.Parse(PlayerPrefs.GetString("Current_Life", 5 + string.Empty)) > 0)
            {
                SoundManager.GetInstance().ChangeGameBgMusic();
                Time.timeScale = 1;
                if (UiManager.model == 2)
                {
                    GameObject.Find("Player").GetComponent<PlayerController>().ReStart();
                    GameObject.Find("Player").GetComponent<PlayerController>().ChangeHP = normolHP;
                    UIHPScript._instance.SetHPUI(normolHP);
                }
                AddTimes();
                Destroy(this.transform.gameObject);
            }
            else
            {
                GameObject go = Instantiate(Resources.Load("UI_Items/buylife")) as GameObject;
                go.transform.SetParent(this.transform, false);
            }
        }
    }
    /// <summary>
    /// 失败时看视频后返回继续游戏
    /// </summary>
    public void OnRetryByAd()
    {
        // Both a network connection and a ready ad are needed. SetADVIDEOOutTimes runs before the
        // limit check, and the ad plays only while GetAdsPlayTimes is below AdsTimesLimit.
        if (Application.internetReachability != NetworkReachability.NotReachable && UnityForAndroid._instance.GetVideoAdIsReady()) {
            PlayerData.SetADVIDEOOutTimes();
            if (PlayerData.GetAdsPlayTimes() < PlayerData.AdsTimesLimit) {
                UnityForAndroid._instance.WInMovie();
                UnityForAndroid._instance.clickmovie = OnFinishedShipin;
                // Blocks the money and quit buttons for 5 seconds, or until the ad callback runs
                // if that is sooner.
                canClick = false;
                Invoke("CheckCanclick", 5f);
            }
            else {
                noad.SetActive(true);
                noad.transform.FindChild("Image/Text").GetComponent<Text>().text = "Sorry, you don’t have enough coins";
            }
        }
        else {
            UnityForAndroid._instance.CustonFullary("info_popup_nointernet");
            noad.SetActive(true);
            noad.transform.FindChild("Image/Text").GetComponent<Text>().text = "Can't connect to internet, please check your connection...";
        }
        // This report is sent whichever branch above ran, including the failure popups.
        if (hasSaved) {
            UnityForAndroid._instance.CustonFullary("lose_btn_freecontinueAD");
        } else {
            UnityForAndroid._instance.CustonFullary("lose_btn_startAD");
        }
    }
    void CheckCanclick()
    {
        canClick = true;
    }
    void OnDestroy()
    {
        // Removes this panel's handler so the ad callback does not run after the panel is gone.
        UnityForAndroid._instance.clickmovie -= OnFinishedShipin;
    }

    /// <summary>
    /// Revives with the start-reward flag and one extra life, but unlike the other revives it adds
    /// no countdown time.
    /// </summary>
    public void RewardContinue() {
        SoundManager.GetInstance().ChangeGameBgMusic();
        Time.timeScale = 1;
        if (UiManager.model == 2) {
            GameObject.Find("Player").GetComponent<PlayerController>().ReStart();
            GameObject.Find("Player").GetComponent<PlayerController>().ChangeHP = normolHP;
            GameObject.Find("Player").GetComponent<PlayerController>().OnEndWatchVideo();
            UIHPScript._instance.SetHPUI(normolHP);
        }
        playerController.SetStartReward(true);
        PlayerPrefs.SetString("Current_Life", ((int.Parse(PlayerPrefs.GetString("Current_Life", 5 + string.Empty)) + 1) + string.Empty));//在生命方案下，看视频复活增加一个生命。
        Destroy(this.transform.gameObject);
    }
    /// <summary>
    /// The bool argument is not read. A saved player is revived with an extra life and added time.
    /// Otherwise a reward is rolled into Reward's static fields, hasFailReward is set, the matching
    /// icon and amount are shown, and the panel stays open.
    /// </summary>
    private void OnFinishedShipin(bool bol)
    {
        canClick = true;
        if (hasSaved)
        {
            SoundManager.GetInstance().ChangeGameBgMusic();
            Time.timeScale = 1;

            GameObject.Find("Player").GetComponent<PlayerController>().ReStart();
            GameObject.Find("Player").GetComponent<PlayerController>().ChangeHP = normolHP;
            UIHPScript._instance.SetHPUI(normolHP);
            PlayerPrefs.SetString("Current_Life", ((int.Parse(PlayerPrefs.GetString("Current_Life", 5 + string.Empty)) + 1) + string.Empty));//在生命方案下，看视频复活增加一个生命。
            AddTimes();
            UnityForAndroid._instance.CustonFullary("lose_btn_freecontinueAdPlayed");
            Destroy(this.transform.gameObject);
        }
        else
        {
            // The reward type comes from GetRewardType(4), and the amount is derived from that
            // type by GetRewardNumber_fail.
            Reward.failRewardType = Reward.GetRewardType(4);
            Reward.failRewardNumber = Reward.GetRewardNumber_fail(Reward.failRewardType);
            Reward.hasFailReward = true;
            reward.SetActive(true);
            switch (Reward.failRewardType) {
                case Reward.RewardType.arrow:
                    icon_arrow.SetActive(true);
                    break;
                case Reward.RewardType.coin:
                    icon_coin.SetActive(true);
                    break;
                case Reward.RewardType.time:
                    icon_time.SetActive(true);
                    break;
                case Reward.RewardType.hp:
                    icon_hp.SetActive(true);
                    break;
            }
            rewardText.text = Reward.failRewardNumber.ToString();
            UnityForAndroid._instance.CustonFullary("lose_btn_startADPlayed");

        }
        
    }
    #endregion
    /// <summary>
    /// Credits numbers coins, then plays a 0.1 second punch on the total label, and scene 0 loads
    /// when it completes. The label text is set right after the tween starts, so the new total is
    /// visible during the punch.
    /// </summary>
    public void Quit()
    {
        if (!canClick) {
            return;
        }
        UnityForAndroid._instance.ShowChapingByAndroid("GiveUp");
        UnityForAndroid._instance.FailQuit();
        PlayerData.AddCoins(numbers);
        allCoinText.transform.DOPunchScale(new Vector3(1, 1, 1), 0.1f, 5, 1).OnComplete(() => {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            UnityForAndroid._instance.CloseFBBanner();
            SceneManager.LoadScene(0);
        });
        allCoinText.text = PlayerData.GetHaveCons().ToString();
        UnityForAndroid._instance.CustonFullarys("lose_btn_giveup", UiManager._instance.level_name);
    }  
    /// <summary>
    /// coin飞行的act
    /// </summary>
    void OutAndGetCoin()
    {
        // Shared counters captured by every lambda: xj staggers the path starts by 0.05 seconds in
        // order of scatter completion (0 to 0.45 s), and xj1 counts coins that have arrived.
        int xj = 0;
        int xj1 = 0;
        for (int i = 0; i < 10; i++)
        {
            GameObject jinbi = Instantiate(Resources.Load("UI_Items/jinbiFly")) as GameObject;
            jinbi.transform.SetParent(transform, false);
            jinbi.transform.localPosition = new Vector3(425, 1100, 0);
            jinbi.transform.DOLocalMove(new Vector3(325+ UnityEngine.Random.Range(0, 675), 425+UnityEngine.Random.Range(0, 775), 0), 0.5f).OnComplete(() => {
                jinbi.transform.DOLocalPath(GetVe3Path(jinbi.transform.localPosition, new Vector3(705,1726, 0)), 1f, DG.Tweening.PathType.CatmullRom, DG.Tweening.PathMode.Sidescroller2D, 10).SetDelay(0.05f*(xj++)).OnWaypointChange((int callnum) => {
                    if (callnum == 6) {
                        xj1++;
                        // Each arriving coin adds ceil(numbers * 0.05) to the label; with numbers
                        // of 300 that is 15 per coin.
                        allCoinText.text = (Mathf.CeilToInt(numbers * 0.05f) + int.Parse(allCoinText.text)).ToString();
                        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_coinget, transform.position, 0.5f);
                        
                        Destroy(jinbi.gameObject);
                        // On the tenth arrival the label is set to numbers * 2 plus the stored
                        // coins, numbers coins are credited once, and scene 1 loads.
                        if (xj1 == 10) {
                            allCoinText.text = (Mathf.CeilToInt(numbers * 2) + PlayerData.GetHaveCons()).ToString();
                            PlayerData.AddCoins(numbers);
                            Resources.UnloadUnusedAssets();
                            System.GC.Collect();
                            SceneManager.LoadScene(1);
                        }
                    }
                });
            });
            
        }
    }
    /// <summary>
    /// Splits the vertical distance into five equal steps xs, and uses a horizontal step of xss *
    /// 20 with xss from -8 to 8. The path goes three steps one way and two back, and then jumps to
    /// tarpos. For example, from (500, 600) with xss = 3, xs is 225.2, giving (560, 825.2), (620,
    /// 1050.4), (680, 1275.6), (620, 1500.8), (560, 1726) and then (705, 1726).
    /// </summary>
    Vector3[] GetVe3Path(Vector3 ve1,Vector3 tarpos)
    {
        float xs = (tarpos.y - ve1.y) / 5f;
        int xss = UnityEngine.Random.Range(-8, 9);
        Vector3[] vgp = new Vector3[6];
        vgp[0]= ve1 + new Vector3(xss * 0.2f * 100, xs, 0);
        vgp[1] = vgp[0] + new Vector3(xss * 0.2f * 100, xs, 0);
        vgp[2] = vgp[1] + new Vector3(xss * 0.2f * 100, xs, 0);
        vgp[3] = vgp[2] + new Vector3(-xss * 0.2f * 100, xs, 0);
        vgp[4] = vgp[3] + new Vector3(-xss * 0.2f * 100, xs, 0);
        vgp[5] = tarpos;
        return vgp;

    }
    /// <summary>
    /// 计算购买时间
    /// </summary>
    void AddTimes()
    {
        // Adds 120 seconds when die4CountTime is set and 60 seconds otherwise, always passing
        // false as the second argument.
        if (timeCount.die4CountTime)
        {
            timeCount.AddTime(120f, false);
            Debug.Log("加120s");
        }
        else
        {
            timeCount.AddTime(60f, false);
            Debug.Log("加60s");
        }
    }

    /// <summary>
    /// Reports a give-up according to hasSaved, then leaves only the ClosenoHasSaved panel visible.
    /// Start also calls this when no ad is ready.
    /// </summary>
    public void CloseButtonClick() {
        if (hasSaved) {
            UnityReportData.LoseGiveUpHasArchive(UiManager._instance.level_name);
        }
        else {
            UnityReportData.LoseGiveUpNotArchive(UiManager._instance.level_name);
        }
        foreach (GameObject panel in panels) {
            if (panel.name == "ClosenoHasSaved") {
                panel.gameObject.SetActive(true);
            }
            else {
                panel.gameObject.SetActive(false);
            }
        }
    }

    public void WatchMovie() {
    }

    public void MovieFinished() {
    }

    public void CloseButtonBackHome() {
        // A gift offer appears only when at least 100 coins were collected and an ad is ready; its
        // close button grows in after 2 seconds. Otherwise numbers is credited and the player goes
        // home at once.
        if (numbers >= 100 && UnityForAndroid._instance.GetVideoAdIsReady()) {
            foreach (GameObject panel in panels) {
                if (panel.name == "GiveupGiveCoin") {
                    panel.SetActive(true);
                    panel.transform.FindChild("Icon").FindChild("Text").GetComponent<Text>().text = numbers.ToString();
                    panel.transform.FindChild("Button").FindChild("Text_addCoin").GetComponent<Text>().text = "+ " + numbers.ToString();
                    panel.transform.FindChild("Closebutton").DOScale(new Vector3(1, 1, 1), 0.1f).SetDelay(2f);
                }
                else {
                    panel.SetActive(false);
                }
            }
            UnityReportData.LosePopupGift(UiManager._instance.level_name);

        }
        else {
            PlayerData.AddCoins(numbers);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            UnityForAndroid._instance.CloseFBBanner();
            SceneManager.LoadScene(0);
            // LoadScene finishes loading later, so this line still runs on the current panel.
            allCoinText.text = PlayerData.GetHaveCons().ToString();
        }

    }

    /// <summary>
    /// Uses the same life check as the unsaved money retry, and does not change Current_Life.
    /// </summary>
    public void CloseButtonRestart() {
        if (int.Parse(PlayerPrefs.GetString("Current_Life", 5 + string.Empty)) > 0) {
            SoundManager.GetInstance().ChangeGameBgMusic();
            Time.timeScale = 1;
            if (UiManager.model == 2) {
                GameObject.Find("Player").GetComponent<PlayerController>().ReStart();
                GameObject.Find("Player").GetComponent<PlayerController>().ChangeHP = normolHP;
                UIHPScript._instance.SetHPUI(normolHP);
            }
            AddTimes();
            Destroy(this.transform.gameObject);
            UnityForAndroid._instance.CustonFullary("lose_btn_restart");
        }
        else
        {
            GameObject go = Instantiate(Resources.Load("UI_Items/buylife")) as GameObject;
            go.transform.SetParent(this.transform, false);
        }
    }

    public void Panel_1Continue() 
    {
        // Leaves only ReStartnoHasSaved visible and sends the report when that panel is found.
        foreach (GameObject panel in panels) {
            if (panel.name == "ReStartnoHasSaved") {
                panel.gameObject.SetActive(true);
                UnityForAndroid._instance.CustonFullary("lose_btn_startAD");
            }
            else {
                panel.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Revives with the start-reward flag and added time, and leaves Current_Life unchanged.
    /// </summary>
    public void ReStartnoHasSaved_Ok() {
        SoundManager.GetInstance().ChangeGameBgMusic();
        Time.timeScale = 1;
        if (UiManager.model == 2) {
            GameObject.Find("Player").GetComponent<PlayerController>().ReStart();
            GameObject.Find("Player").GetComponent<PlayerController>().ChangeHP = normolHP;
            GameObject.Find("Player").GetComponent<PlayerController>().OnEndWatchVideo();
            UIHPScript._instance.SetHPUI(normolHP);
        }
        playerController.SetStartReward(true);
        AddTimes();
        Destroy(this.transform.gameObject);
    }

    /// <summary>
    /// The price is 2000 coins, so a balance of 2500 drops to 500 before the revive; below 2000 the
    /// popup is shown.
    /// </summary>
    public void HaveSave_RestartCost() {
        if (PlayerData.GetHaveCons() < 2000) {
            UnityForAndroid._instance.CustonFullary("info_pupup_nomoney");
            noad.SetActive(true);
            noad.transform.FindChild("Image/Text").GetComponent<Text>().text = "Sorry, you don’t have enough coins";
        }
        else {
            PlayerData.AddCoins(-2000);
            SoundManager.GetInstance().ChangeGameBgMusic();
            Time.timeScale = 1;
            if (UiManager.model == 1) {
            }
            else {
                GameObject.Find("Player").GetComponent<PlayerController>().ReStart();
                GameObject.Find("Player").GetComponent<PlayerController>().ChangeHP = normolHP;
                UIHPScript._instance.SetHPUI(normolHP);
            }
            PlayerPrefs.SetString("Current_Life", ((int.Parse(PlayerPrefs.GetString("Current_Life", 5 + string.Empty)) + 1) + string.Empty));//在生命方案下，复活增加一个生命。
            AddTimes();
            UnityForAndroid._instance.CustonFullarys("lose_btn_continuePay", UiManager._instance.level_name);
            Destroy(this.transform.gameObject);
        }
    }

    public void HaveSave_RestartCostBlueMoney() {
        // The price is 5 blue money; when it cannot be paid the shop dialog opens instead of the
        // noad popup.
        if (PlayerData.GetBlueMoneyNum() < 5) {
            UnityForAndroid._instance.CustonFullary("info_pupup_nomoney_blueMoney");
            DialogManager.GetInstance().ShowShopDialog();
        }
        else {
            PlayerData.AddBlueMoneyNum(-5);
            SoundManager.GetInstance().ChangeGameBgMusic();
            Time.timeScale = 1;
            if (UiManager.model == 1) {
            }
            else {
                GameObject.Find("Player").GetComponent<PlayerController>().ReStart();
                GameObject.Find("Player").GetComponent<PlayerController>().ChangeHP = normolHP;
                UIHPScript._instance.SetHPUI(normolHP);
            }
            PlayerPrefs.SetString("Current_Life", ((int.Parse(PlayerPrefs.GetString("Current_Life", 5 + string.Empty)) + 1) + string.Empty));//在生命方案下，复活增加一个生命。
            AddTimes();
            UnityForAndroid._instance.CustonFullarys("lose_btn_continuePay", UiManager._instance.level_name);
            // Refreshes the Diamond label just before the panel is destroyed.
            transform.FindChild("HaveSaved").FindChild("Diamond").FindChild("Text").GetComponent<Text>().text = PlayerData.GetBlueMoneyNum().ToString();

            Destroy(this.transform.gameObject);
        }
    }

    /// <summary>
    /// Revives, adds time and adds one life; no ad is requested inside this method itself.
    /// </summary>
    public void HaveSave_FreeADRestart() {
        SoundManager.GetInstance().ChangeGameBgMusic();
        Time.timeScale = 1;
        if (UiManager.model == 2) {
            GameObject.Find("Player").GetComponent<PlayerController>().ReStart();
            GameObject.Find("Player").GetComponent<PlayerController>().ChangeHP = normolHP;
            GameObject.Find("Player").GetComponent<PlayerController>().OnEndWatchVideo();
            UIHPScript._instance.SetHPUI(normolHP);
        }
        UnityForAndroid._instance.CustonFullary("lose_btn_freecontinueAD");
        AddTimes();
        PlayerPrefs.SetString("Current_Life", ((int.Parse(PlayerPrefs.GetString("Current_Life", 5 + string.Empty)) + 1) + string.Empty));//在生命方案下，复活增加一个生命。
        Destroy(this.transform.gameObject);
    }

    public void GIveupGiveCoin_Video() {
        
        // GIveupGiveCoin_Video_Finished is passed to ShowAds as the callback, and the report is
        // sent as soon as the ad is requested.
        UnityForAndroid._instance.ShowAds(GIveupGiveCoin_Video_Finished);
        UnityReportData.LosePopupGift(UiManager._instance.level_name);
    }

    /// <summary>
    /// Turns the gift panel into a thank-you state by hiding Button and WatchVideo_text at zero
    /// scale and revealing backButton, whose new listener loads scene 0. Twice numbers is credited
    /// as coins. Each call adds one more listener.
    /// </summary>
    public void GIveupGiveCoin_Video_Finished(bool bol) {
        transform.FindChild("GiveupGiveCoin").FindChild("Text").GetComponent<Text>().text = "This gift is for you";
        transform.FindChild("GiveupGiveCoin").FindChild("backButton").DOScale(new Vector3(1, 1, 1), 0.2f);
        transform.FindChild("GiveupGiveCoin").FindChild("Button").DOScale(new Vector3(0, 0, 0), 0.02f);
        transform.FindChild("GiveupGiveCoin").FindChild("WatchVideo_text").DOScale(new Vector3(0, 0, 0), 0.02f);
        transform.FindChild("GiveupGiveCoin").FindChild("backButton").GetComponent<Button>().onClick.AddListener(delegate {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            UnityForAndroid._instance.CloseFBBanner();
            SceneManager.LoadScene(0);
        });
        Debug.Log("gome");
        UnityForAndroid._instance.FailQuit();
        PlayerData.AddCoins(numbers * 2);
        allCoinText.transform.DOPunchScale(new Vector3(1, 1, 1), 0.1f, 5, 1).OnComplete(() => {

        });
        UnityReportData.LosePopupGiftaAdPlayed();
    }
}
