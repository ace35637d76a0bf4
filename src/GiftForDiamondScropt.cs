/*
 * Timed gift button: up to five gifts a day, each at least 10 minutes after the last, paid as blue
 * money or coins. Update refreshes the countdown text and canGet every half second from
 * PlayerData's daily count and last-gift time. GetGift opens the panel, and GiftOpen records the
 * claim and plays the open animation. When that animation completes, a fly coroutine animates
 * icons to the counters and starts ShowGiftPanel, which reveals the reward and, if a video ad is
 * ready, a button. Watching that video pays the same reward again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BaseFramework;
using DG.Tweening;
using GameFramework;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GiftForDiamondScropt : MonoBehaviour
{
    /// <summary>
    /// Cooldown between gifts, in seconds (600 = 10 minutes).
    /// </summary>
    private float cd_times = 600; //10min
    public Text timeToshow;
    public bool canGet;
    public GameObject GiftPanel;
    private Transform reward;
    private Transform icon_blue;
    private Transform icon_coin;
    private Text txt_gift;
    private Transform btn_spine;
    private SkeletonAnimation ani;
    private int giftTimes = 5;
    private Animator animator;
    private Transform gift1;
    private Transform gift2;
    private bool isBlue;
    /// <summary>
    /// isBlue and giftcount remember the last payout, so MovieSuccessForGift2Panel can repeat it.
    /// </summary>
    private int giftcount;
    private float timeforUpdata = 0.5f;

    private void Start()
    {
        // Looks children up by fixed paths. The later panel methods rely on these fields, so they
        // only work after Start.
        btn_spine = GiftPanel.transform.FindChild("Button");
        ani = GiftPanel.transform.FindChild("Button/GiftOpen").GetComponent<SkeletonAnimation>();
        reward = GiftPanel.transform.FindChild("Reward");
        gift1 = reward.FindChild("gift_1");
        gift2 = reward.FindChild("gift_2");
        icon_blue = reward.FindChild("Icon/Image_blue");
        icon_coin = reward.FindChild("Icon/Image_coin");
        txt_gift = reward.FindChild("Icon/Text").GetComponent<Text>();

        animator = transform.FindChild("Image").GetComponent<Animator>();
    }

    #region 获取倒计时

    /// <summary>
    /// 距离下一次获得礼物的时间
    /// </summary>
    /// <returns></returns>
    private float GetNestTime()
    {
        // Below the daily limit, this returns time measured from the last gift, which RefreshTime
        // treats as elapsed seconds. At the limit, it returns the time left until midnight.
        if (PlayerData.GetGiftTimesToday() < 5)
        {
            var t = PlayerData.GetLastTimeGetGift();

            var getTime = TimeUtils.GetTime(t.ToString());

            var surTime = TimeUtils.GetDistanceTimes(DateTime.Now, getTime);

            return (float) surTime;
        }
        else
        {
            var nextDayTime = DateTime.Today.AddDays(1);

            var t = TimeUtils.GetDistanceTimes(DateTime.Now, nextDayTime);

            return (float) t;
        }
    }

    private void RefreshTime()
    {
        var f = (int) GetNestTime();

        if (PlayerData.GetGiftTimesToday() >= 5)
        {
            // For example, 5400 s shows "1h 30m". 754 s gives "00:12:34", and the split keeps
            // "12:34".
            var t = new System.TimeSpan(0, 0, f);
            if (t.Hours > 0)
                timeToshow.text = t.Hours + "h " + t.Minutes + "m";
            else
                timeToshow.text = t.ToString().Split(':')[1] + ":" + t.ToString().Split(':')[2];

            canGet = false;
            animator.enabled = false;
        }
        else
        {
            // For example, 700 elapsed seconds is at least 600, so the gift is claimable. At 450
            // s, the remaining 150 s shows as "02:30".
            if (f >= cd_times)
            {
                canGet = true;
                timeToshow.text = string.Empty;
                animator.enabled = true;
            }
            else
            {
                var cha = new System.TimeSpan(0, 0, (int) (cd_times - f));
                canGet = false;
                animator.enabled = false;
                timeToshow.text = cha.ToString().Split(':')[1] + ":" + cha.ToString().Split(':')[2];
            }
        }
    }

    #endregion

    /// <summary>
    /// When the ad finishes, the callback pays a second copy of the last reward.
    /// </summary>
    public void WatchVideo()
    {
        UnityForAndroid._instance.ShowAds(MovieSuccessForGift2Panel);
    }


    /// <summary>
    /// The panel opens only when canGet is true, but its children are reset to the unopened state
    /// on every call.
    /// </summary>
    public void GetGift()
    {
        if (canGet)
        {
            GiftPanel.SetActive(true);
        }

        reward.gameObject.SetActive(false);
        icon_blue.gameObject.SetActive(false);
        icon_coin.gameObject.SetActive(false);
        btn_spine.gameObject.SetActive(true);

        gift1.gameObject.SetActive(true);
        gift2.gameObject.SetActive(false);
    }

    public void OnClose()
    {
        reward.gameObject.SetActive(false);
        GiftPanel.SetActive(false);
        ani.state.SetAnimation(0, "enlarge", false);
    }

    public void GiftOpen()
    {
        if (canGet)
        {
            // The claim is recorded before the animation starts, so a second tap finds canGet
            // false and cannot claim again.
            canGet = false;
            PlayerData.SetGiftTimesToday();
            PlayerData.SetLastTimeGetGift();

            var trackEntry = ani.state.SetAnimation(0, "open", false);
            trackEntry.Complete += delegate(Spine.TrackEntry a)
            {
                // The count already includes this claim, so the first gift of the day reads 1 and
                // pays blue money.
                var todayTimes = PlayerData.GetGiftTimesToday();
                //打开次数
                UnityReportData.GiftsGetUIButton("gift_" + todayTimes);

                Debug.Log("领取礼物次数：" + todayTimes);
                if (todayTimes == 1)
                {
                    // Random.Range over ints excludes the upper bound: 1–2 blue, or 100–199 coins.
                    var count = Random.Range(1, 3);
                    StartCoroutine("BlueFly", count);
                    PlayerData.AddBlueMoneyNum(count);
                    giftcount = count;
                    isBlue = true;
                }
                else
                {
                    var count = Random.Range(100, 200);
                    StartCoroutine("CoinFly", count);
                    PlayerData.AddCoins(count);
                    giftcount = count;
                    isBlue = false;
                }
            };
        }
    }

    /// <summary>
    /// The bool result is not read. The stored reward is added again and the panel switches to
    /// gift_2.
    /// </summary>
    private void MovieSuccessForGift2Panel(bool bol)
    {
        //成功
        gift2.gameObject.SetActive(true);
        gift1.gameObject.SetActive(false);
        if (isBlue)
        {
            PlayerData.AddBlueMoneyNum(giftcount);
        }
        else
        {
            PlayerData.AddCoins(giftcount);
        }
    
    }


    private void Update()
    {
        timeforUpdata -= Time.deltaTime;
        if (timeforUpdata <= 0)
        {
            RefreshTime();
            timeforUpdata = 0.5f;
        }
    }

    #region 金币 蓝币

    private void ClickAndCanGetGift()
    {
        var f = PlayerData.GetGiftTimesToday();
        if (f == 1 || f == 2)
        {
            var count = Random.Range(1, 3);
        }
        else
        {
            var count = Random.Range(100, 200);
        }
    }

    /// <summary>
    /// Always flies six coin icons, whatever the amount.
    /// </summary>
    private IEnumerator CoinFly(int count)
    {
        yield return new WaitForSeconds(0.2f);
        var k = 0;
        for (var i = 0; i < 6; i++)
        {
            var jinbi = Instantiate(Resources.Load("UI_Items/coinFly")) as GameObject;
            jinbi.transform.SetParent(GiftPanel.transform, false);
            jinbi.transform.localPosition = new Vector3(0, 150f, 0);

            // The 0.1 s move to the same spot acts as a short delay. The shared k grows as each
            // move completes, so the paths start 0, 0.05, 0.10 s… apart.
            jinbi.transform.DOLocalMove(new Vector3(0, 150, 0), 0.1f).OnComplete(delegate
                {
                    ((RectTransform) jinbi.transform).DOLocalPath(
                            GetVe3Path(jinbi.transform.localPosition, new Vector3(513, 423, 0f)),
                            1f, PathType.CatmullRom, PathMode.Sidescroller2D)
                        .SetDelay(0.05f * k++)
                        .OnWaypointChange(
                            delegate(int callnum)
                            {
                                // This runs once per icon, so ShowGiftPanel is started several
                                // times. Its activeSelf check keeps the reveal to the first call.
                                if (callnum == 6)
                                {
                                    SoundManager.GetInstance().PlayClipAtPoint(
                                        SoundGame.GetInstance().sfx_coinget, transform.position, 0.5f);
                                    Destroy(jinbi.gameObject);
                                    StartCoroutine("ShowGiftPanel");
                                    icon_coin.gameObject.SetActive(true);
                                    txt_gift.text = count.ToString();
                                    gift1.FindChild("Button/Text_addCoin").GetComponent<Text>().text = "+ " +
                                                                                                       count.ToString();
                                }
                            });
                }
            );
        }
    }

    /// <summary>
    /// 数组初始化
    /// </summary>
    /// <param name="ve1"></param>
    /// <param name="tarpos"></param>
    /// <returns></returns>
    private Vector3[] GetVe3Path(Vector3 ve1, Vector3 tarpos)
    {
        // The path climbs in five equal steps. From y 150 to 423, detaY is 54.6, with x at 0, 100,
        // 200, 300 and 400, ending at (513, 423).
        var detaY = (tarpos.y - ve1.y) / 5;
        var x = -2;
        var path = new Vector3[6];

        path[0] = new Vector3(0, ve1.y + detaY, 0);
        path[1] = new Vector3(-x * 50, path[0].y + detaY, 0);
        path[2] = new Vector3(-x * 50 * 2, path[1].y + detaY, 0);
        path[3] = new Vector3(-x * 50 * 3, path[2].y + detaY, 0);
        path[4] = new Vector3(-x * 50 * 4, path[3].y + detaY, 0);
        path[5] = tarpos;
        return path;
    }

    /// <summary>
    /// Flies one icon per blue unit, so one or two.
    /// </summary>
    private IEnumerator BlueFly(int count)
    {
        yield return new WaitForSeconds(0.2f);
        var k = 0;
        for (var i = 0; i < count; i++)
        {
            var jinbi = Instantiate(Resources.Load("UI_Items/blueFly")) as GameObject;
            jinbi.transform.SetParent(GiftPanel.transform, false);
            jinbi.transform.localPosition = new Vector3(0, 150, 0);
            jinbi.transform.DOLocalMove(new Vector3(0, 150, 0), 0.1f).OnComplete(delegate
            {
                ((RectTransform) jinbi.transform).DOLocalPath(
                        GetVe3Path2(jinbi.transform.localPosition,
                            new Vector3(125f, 423f, 0f)),
                        1f, PathType.CatmullRom, PathMode.Sidescroller2D).SetDelay(0.05f * k++)
                    .OnWaypointChange(
                        delegate(int callnum)
                        {
                            if (callnum == 6)
                            {
                                SoundManager.GetInstance().PlayClipAtPoint(
                                    SoundGame.GetInstance().sfx_coinget, transform.position, 0.5f);
                                Destroy(jinbi.gameObject);
                                StartCoroutine("ShowGiftPanel");
                                icon_blue.gameObject.SetActive(true);
                                txt_gift.text = count.ToString();
                                gift1.FindChild("Button/Text_addCoin").GetComponent<Text>().text = "+ " +
                                                                                                   count.ToString();
                            }
                        });
            });
        }
    }

    private Vector3[] GetVe3Path2(Vector3 ve1, Vector3 tarpos)
    {
        // This is the same climb as GetVe3Path, but with x at 0, 25, 50, 75 and 100, ending at
        // (125, 423).
        var detaY = (tarpos.y - ve1.y) / 5;
        var x = -2;
        var path = new Vector3[6];
        path[0] = new Vector3(0, ve1.y + detaY, 0);
        path[1] = new Vector3(25 * 1, path[0].y + detaY, 0);
        path[2] = new Vector3(25 * 2, path[1].y + detaY, 0);
        path[3] = new Vector3(25 * 3, path[2].y + detaY, 0);
        path[4] = new Vector3(25 * 4, path[3].y + detaY, 0);
        path[5] = tarpos;
        return path;
    }

    private IEnumerator ShowGiftPanel()
    {
        yield return new WaitForSeconds(0.5f);
        if (!reward.gameObject.activeSelf)
        {
            reward.gameObject.SetActive(true);
            btn_spine.gameObject.SetActive(false);
        }

        // The video-doubling button is shown only when an ad is ready at reveal time.
        if (UnityForAndroid._instance.GetVideoAdIsReady())
        {
            gift1.FindChild("Button").gameObject.SetActive(true);
        }
        else
        {
            gift1.FindChild("Button").gameObject.SetActive(false);
        }
    }

    #endregion
}
