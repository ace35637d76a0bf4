/*
 * Runs a daily coin-gift button with a cooldown of `numbers` minutes between claims and at most 5
 * claims per day. Its state lives in PlayerPrefs under today's yyyyMMdd key, which holds the last
 * claim time as a yyyyMMddHHmm string, and under that key plus "Times", which holds today's claim
 * count. Update re-runs TimesToGet every half second to enable the Button and show the countdown.
 * GetCoin plays a rewarded video when one is ready and hands completion to MovieFished through the
 * clickmovie callback; otherwise it calls MovieFished directly. MovieFished grants the coins and
 * writes the new claim time and count.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 挖宝
/// </summary>
public class GiftScript : MonoBehaviour
{
    private Text timeText;
    private string strtime;
    private string stringhour;
    private string stringminute;
    /// <summary>
    /// Cooldown in minutes, shared by CanGetCoin and TimesToGet.
    /// </summary>
    public int numbers = 20;
    /// <summary>
    /// Starts at the 0.5 threshold so the first Update refreshes the button and text at once.
    /// </summary>
    private float time = 0.5f;
    void Start()
    {
        timeText = transform.FindChild("Text").GetComponent<Text>();
        // The initial text is not zero-padded; Update replaces it with the padded form.
        timeText.text = TimesToGet()[0] + ":" + TimesToGet()[1];
    }
    /// <summary>
    /// 领取每日金币
    /// </summary>
    public void GetCoin()
    {
        if (UnityForAndroid._instance.GetVideoAdIsReady())
        {
            UnityForAndroid._instance.WInMovie();
            UnityForAndroid._instance.clickmovie = MovieFished;
        }
        else
        {
            MovieFished(false);
        }
    }
    /// <summary>
    /// 能否领取
    /// </summary>
    /// <returns></returns>
    private bool CanGetCoin()
    {
        // With 5 or more claims today nothing else is checked.
        if (PlayerPrefs.GetInt(DateTime.Today.ToString("yyyyMMdd") + "Times", 0) >= 5)
        {
            return false;
        }
        if (PlayerPrefs.GetString(DateTime.Today.ToString("yyyyMMdd"), string.Empty) == string.Empty) { return true; }
        string strtime = PlayerPrefs.GetString(DateTime.Today.ToString("yyyyMMdd"), string.Empty);
        // The stored string is yyyyMMddHHmm, so characters 8-9 are the hour and 10-11 are the
        // minute.
        string stringhour = strtime.Substring(8, 2);
        string stringminute = strtime.Substring(10, 2);
        // Both sides are minutes since midnight: a claim at 10:15 with numbers = 20 gives 615 + 20
        // = 635, so claiming opens at 10:35.
        if (int.Parse(stringhour) * 60 + int.Parse(stringminute) + numbers <= DateTime.Now.Hour * 60 + DateTime.Now.Minute)
        {

            return true;
        }
        return false;
    }
    /// <summary>
    /// 时间离领取还有多长
    /// </summary>
    private int[] TimesToGet()
    {
        strtime = PlayerPrefs.GetString(DateTime.Today.ToString("yyyyMMdd"), string.Empty);
        // No claim today yields {0,0}, which Update treats as claimable.
        if (strtime == string.Empty) { return new int[] { 0, 0 }; }
        stringhour = strtime.Substring(8, 2);
        stringminute = strtime.Substring(10, 2);
        int minute;
        int[] returnnums = new int[2];
        if (PlayerPrefs.GetInt(DateTime.Today.ToString("yyyyMMdd") + "Times", 0) < 5)
        {
            // Minutes elapsed since the last claim: now 10:20 and last claim 10:15 gives 5, so the
            // result is {0,15}.
            minute = DateTime.Now.Hour * 60 + DateTime.Now.Minute - (int.Parse(stringhour) * 60 + int.Parse(stringminute));
            returnnums[0] = 0;
            returnnums[1] = numbers - minute;
            // Clamped so an elapsed cooldown reads 0 rather than a negative value.
            if (returnnums[1] < 0)
            {
                returnnums[1] = 0;
            }
            return returnnums;
        }
        else
        {
            // Once the daily limit is reached, the result counts toward midnight: at 22:10 it
            // gives {1,50}.
            returnnums[0] = 23 - DateTime.Now.Hour;
            returnnums[1] = 60 - DateTime.Now.Minute;
            return returnnums;
        }
    }
    public void MovieFished(bool bol)
    {
        // The integer Range excludes its maximum, so the reward is 100 to 250 coins.
        int getcoinnum = UnityEngine.Random.Range(100, 251);
        GameObject coinImage = Instantiate(Resources.Load("UI_Items/NotNetWork")) as GameObject;
        coinImage.transform.SetParent(this.transform.parent, false);
        coinImage.transform.FindChild("Image").FindChild("Text").GetComponent<Text>().text = "Congratulations! You get ** coins.".Replace("**", getcoinnum + string.Empty);
        // Overwrites today's key with the current minute, which restarts the cooldown.
        PlayerPrefs.SetString(DateTime.Today.ToString("yyyyMMdd"), DateTime.Now.ToString("yyyyMMddHHmm"));
        PlayerPrefs.SetInt(DateTime.Today.ToString("yyyyMMdd") + "Times", PlayerPrefs.GetInt(DateTime.Today.ToString("yyyyMMdd") + "Times") + 1);
        PlayerData.AddCoins(getcoinnum);
        Udebug._instance.LogError(PlayerPrefs.GetInt(DateTime.Today.ToString("yyyyMMdd") + "Times", 0) + "剩余次数");
        // Sends the remaining wait as a total minute count (hours*60 + minutes) to the Android
        // bridge.
        UnityForAndroid._instance.CallToGetCoin((TimesToGet()[0] * 60 + TimesToGet()[1]).ToString());
    }
    void Update()
    {
        time += Time.deltaTime;
        if (time >= 0.5f)
        {
            // The button is enabled only when both parts are zero.
            if (TimesToGet()[0] == 0 && TimesToGet()[1] == 0)
            {
                this.transform.GetComponent<Button>().enabled = true;
            }
            else
            {
                this.transform.GetComponent<Button>().enabled = false;
            }
            // Pads single-digit minutes so 5 shows as "0:05".
            if (TimesToGet()[1].ToString().Length == 1)
            {
                timeText.text = TimesToGet()[0] + ":0" + TimesToGet()[1];
            }
            else
            {
                timeText.text = TimesToGet()[0] + ":" + TimesToGet()[1];
            }
            time = 0;
        }
    }
}
