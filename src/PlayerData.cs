/*
 * Keeps player progress in PlayerPrefs through static helpers: coins, level records, rating
 * counts, ad counters, daily gift counts and diamonds. Level records are strings keyed
 * "world,level" for 10 worlds of 4 levels, parsed with ToLevelConfig. Coin and diamond changes
 * fire UiManager's refreshCons or refreshBlue callback when one is set, so UiManager._instance
 * must exist. Diamonds are stored encrypted through DESEncrypt and decrypted on each read.
 * PlayAndFinishLevel writes a level result and then reloads LvevlSelectScript's cached configs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using BaseFramework;
using GameFramework;
using System.Collections.Generic;
using System;

public class PlayerData
{
    //测试解锁关卡
    private static bool UnLock_All_Levels = false;

    //世界数
    public const int worlds = 10;
    //一个世界里面的关卡数
    private const int world_levels = 4;
    //PlayerPrefKey
    //玩家的游戏币的KEY
    private const string PLAYER_CONS = "PLAYER_CONS";
    //玩家是否第一次进入游戏的KEY
    private const string FIRSTLOGIN = "FIRSTLOGIN";
    //玩家在过的关卡得到了三星的评分
    private const string WinAndPingfen = "WINANDPINGFEN";
    //玩家今日领取金币的次数
    private const string GIFTGETTODAY = "GIFTGETTODAY";
    //上次登陆时间
    private const string LastTimeGetGift = "LASTTIMEGETGIFT";
    //玩家拥有钻石的key
    private const string PlayerHasDiamond = "PLAYERHASDIAMOND";
    //玩家观看视频次数上限
    public const int AdsTimesLimit = 999;
    #region 看视频ForNoticfy
    //玩家看视频次数
    private const string VIDEOOUTTIMES = "VIDEOOUTTIMES";
    //玩家的视频点击播放key
    private const string TOUCHEDAD = "PLAYERTOUCHEDAD";
    #endregion 
    //玩家第一次进入游戏时给玩家2000金币
    public static void isFirstLogin()
    {
        // The flag defaults to 0, so only the first call grants 2000 coins.
        if (PlayerPrefs.GetInt(FIRSTLOGIN, 0) == 0)
        {
            AddCoins(2000);
            PlayerPrefs.SetInt(FIRSTLOGIN, 1);
        }
    }
    /// <summary>
    /// 拿过关卡的最高评分
    /// </summary>
    public static void Pingfen_Win()
    {
        // Counter that only Pingfen_no resets.
        int pingfenTIme = PlayerPrefs.GetInt(WinAndPingfen, 0);
        pingfenTIme++;
        PlayerPrefs.SetInt(WinAndPingfen, pingfenTIme);
    }
    /// <summary>
    /// 拿过几次最高评分关卡
    /// </summary>
    /// <returns></returns>
    public static int GetPingfen_WInTimes()
    {
        return PlayerPrefs.GetInt(WinAndPingfen, 0);
    }
    /// <summary>
    /// 若取消评分的评分，记录清零
    /// </summary>
    public static void Pingfen_no()
    {
        PlayerPrefs.SetInt(WinAndPingfen, 0);
    }

    #region 关卡配置
    /// <summary>
    /// 得到关卡配置文件
    /// </summary>
    /// <param name="dict"></param>
    public static void GetAllLevelConfig(out Dictionary<string, LvevlSelectScript.LevelConfig> dict)
    {
        // A new dictionary on every call, so the out argument is never null.
        dict = new Dictionary<string, LvevlSelectScript.LevelConfig>();
        for (int i = 1; i <= PlayerData.worlds; i++)
        {
            for (int j = 1; j <= world_levels; j++)
            {
                if (dict != null)
                {
                    if (dict.ContainsKey(i + "," + j))
                    {
                        dict[i + "," + j] = GetOneLevel(i, j);
                    }
                    else
                    {
                        dict.Add(i + "," + j, GetOneLevel(i, j));
                    }
                }
                //如果解锁全部关卡
                if (UnLock_All_Levels)
                {
                    // Unlock mode rewrites each level as cleared with getcons 0 and adds 800 coins
                    // per level. That totals 40 × 800 = 32000 coins on every call.
                    LvevlSelectScript.LevelConfig conn = dict[i + "," + j];
                    conn.getcons = 0;
                    conn.isThrough = true;
                    PlayerPrefs.SetString(i + "," + j, conn.ToStringWithCon());
                    AddCoins(800);
                }
            }
        }

    }
    #endregion
    /// <summary>
    /// 得到最大关卡
    /// </summary>
    /// <returns></returns>
    public static string GetMaxLevel()
    {
        // Scans levels in order and stops at the first uncleared one. With 1,1–1,3 cleared and 1,4
        // not, the result is "1,3"; with nothing cleared it is the empty string.
        string maxLevel = string.Empty;
        for (int i = 1; i <= PlayerData.worlds; i++)
        {
            for (int j = 1; j <= world_levels; j++)
            {
                LvevlSelectScript.LevelConfig conn = GetOneLevel(i, j);
                if (conn.isThrough)
                {
                    maxLevel = i + "," + j;
                }
                else
                {
                    return maxLevel;
                }
            }
        }

        return maxLevel;
    }
    /// <summary>
    /// 得到上一关
    /// </summary>
    /// <param name="str">this level</param>
    /// <returns>上一关</returns>
    public static string GetPerLevelName(string str)
    {
        string strreturn = string.Empty;
        // "1,1" maps to itself. "3,3" gives "3,2", and "2,1" wraps to "1,4" by using world_levels.
        if (str == "1,1") { return "1,1"; }
        string[] conts = str.Split(',');
        if (int.Parse(conts[1]) > 1)
        {
            strreturn = conts[0] + "," + (int.Parse(conts[1]) - 1);
        }
        else
        {
            strreturn = (int.Parse(conts[0]) - 1) + "," + world_levels;
        }
        return strreturn;
    }
    /// <summary>
    /// 保存关卡设置
    /// </summary>
    public void SetLevelCon(int worl, int world_leve, string str)
    {
        // Stores the string as given without parsing it, under the same "world,level" key
        // GetOneLevel reads.
        PlayerPrefs.SetString(worl + "," + world_leve, str);
    }
    /// <summary>
    /// 读取某关卡的配置
    /// </summary>
    /// <param name="worl"></param>
    /// <param name="world_leve"></param>
    /// <returns></returns>
    private static LvevlSelectScript.LevelConfig GetOneLevel(int worl, int world_leve)
    {
        string levstr = PlayerPrefs.GetString(worl + "," + world_leve, string.Empty);
        return levstr.ToLevelConfig();
    }
    /// <summary>
    /// 添加金币
    /// </summary>
    /// <param name="num"></param>
    public static void AddCoins(int num)
    {
        // A negative stored balance counts as 0 and the result is floored at 0: with 50 coins,
        // AddCoins(-80) stores 0.
        int nums = PlayerPrefs.GetInt(PLAYER_CONS);
        if (nums <= 0)
        {
            nums = 0;
        }
        if ((num + nums) >= 0)
        {
            PlayerPrefs.SetInt(PLAYER_CONS, num + nums);
        }
        else
        {
            PlayerPrefs.SetInt(PLAYER_CONS, 0);
        }
        if (UiManager._instance.refreshCons != null)
        {
            UiManager._instance.refreshCons();
        }
    }
    /// <summary>
    /// 拥有的金币个数
    /// </summary>
    public static int GetHaveCons()
    {
        int nums = PlayerPrefs.GetInt(PLAYER_CONS, 0);
        if (nums <= 0)
        {
            nums = 0;
        }
        return nums;
    }
    /// <summary>
    /// 完成关卡后记录配置
    /// </summary>
    public static void PlayAndFinishLevel(string str, string sts)
    {
        // The first result for a level is stored as given.
        if (PlayerPrefs.GetString(str) == string.Empty)
        {
            PlayerPrefs.SetString(str, sts);
        }
        else
        {
            //如果本身这关有记录检查是不是玩家分数高于之前的，如果高于，覆盖，否则，不覆盖
            string[] fens = PlayerPrefs.GetString(str).Split(',');
            // Later results overwrite only when their getcons is strictly higher: 150 replaces
            // 100, but an equal 100 does not.
            if (sts.ToLevelConfig().getcons > int.Parse(fens[1]))
            {
                PlayerPrefs.SetString(str, sts);
            }
        }
        //更新关卡配置文件
        if (LvevlSelectScript._Instance != null)
            PlayerData.GetAllLevelConfig(out LvevlSelectScript._Instance.levelcon);
    }

    /// <summary>
    /// 获得广告当日播放次数
    /// </summary>
    /// <returns></returns>
    public static int GetAdsPlayTimes()
    {
        int times = 0;
        if (PlayerPrefs.HasKey("AdsPlayTimes"))
        {
            //判断日期是否是今天
            string tempDate = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
            if (tempDate.Equals(PlayerPrefs.GetString("DateTime")))
            {
                times = PlayerPrefs.GetInt("AdsPlayTimes");
            }
        }
        Udebug._instance.Log("广告已播放次数:" + times);
        return times;
    }
    /// <summary>
    /// 更新广告播放次数
    /// </summary>
    public static void SetAdsPlayTimes()
    {
        int times = 0;
        if (PlayerPrefs.HasKey("AdsPlayTimes"))
        {
            // Goes through GetAdsPlayTimes, so a count from another day restarts at 0 + 1 = 1
            // before the date is updated.
            times = GetAdsPlayTimes();
            times += 1;
            PlayerPrefs.SetInt("AdsPlayTimes", times);
        }
        else
        {
            times = 1;
            PlayerPrefs.SetInt("AdsPlayTimes", times);
        }
        //更新当前播放次数时间
        string tempDate = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
        PlayerPrefs.SetString("DateTime", tempDate);
    }
    #region 看视频次数ForNoticfy
    /// <summary>
    /// 设置玩家退出视频广告的次数
    /// </summary>
    public static void SetADVIDEOOutTimes()
    {
        int times = PlayerPrefs.GetInt(VIDEOOUTTIMES, 0);
        times++;
        PlayerPrefs.SetInt(VIDEOOUTTIMES, times);
    }
    /// <summary>
    /// 设置玩家播放次数
    /// </summary>
    public static void SetUserTouchedVIdeoAD()
    {
        int times = PlayerPrefs.GetInt(TOUCHEDAD, 0);
        times++;
        PlayerPrefs.SetInt(TOUCHEDAD, times);
    }
    /// <summary>
    /// 能否插屏
    /// </summary>
    /// <returns></returns>
    public static bool GetCanChaping()
    {
        Boolean canChaping = false;
        float WantTimes = PlayerPrefs.GetInt(VIDEOOUTTIMES, 0);
        float PlayTimes = PlayerPrefs.GetInt(TOUCHEDAD, 0);
        //点击次数与关闭次数的比值小于0.5时，可以播放插屏
        if (PlayTimes / WantTimes < 0.5f)
        {
            canChaping = true;
        }
        return canChaping;
    }
    #endregion
    /// <summary>
    /// 得到今天领取了几次金币
    /// </summary>
    /// <returns></returns>
    public static int GetGiftTimesToday()
    {
        // The key includes today's DateTime string, so each new day starts counting from 0.
        return PlayerPrefs.GetInt(GIFTGETTODAY + System.DateTime.Today.ToString(), 0);
    }
    /// <summary>
    /// 今日领取每日挑战奖励次数
    /// </summary>
    public static void SetGiftTimesToday()
    {
        int times = PlayerPrefs.GetInt(GIFTGETTODAY + System.DateTime.Today.ToString(), 0);
        times++;
        PlayerPrefs.SetInt(GIFTGETTODAY + System.DateTime.Today.ToString(), times);
    }
    /// <summary>
    /// 记录这次领取五星奖励的时间
    /// </summary>
    public static void SetLastTimeGetGift()
    {
        PlayerPrefs.SetInt(LastTimeGetGift, TimeUtils.ConvertDateTimeInt(System.DateTime.Now));
    }
    /// <summary>
    /// 上次领取五星奖励的时间
    /// </summary>
    /// <returns></returns>
    public static int GetLastTimeGetGift()
    {
        // If no gift time is stored, the value for today's midnight is returned.
        return PlayerPrefs.GetInt(LastTimeGetGift, TimeUtils.ConvertDateTimeInt(System.DateTime.Today));
    }
    /// <summary>
    /// 得到拥有的钻石数量
    /// </summary>
    /// <returns></returns>
    public static int GetBlueMoneyNum()
    {
        string nu = PlayerPrefs.GetString(PlayerHasDiamond, string.Empty);
        if (nu != string.Empty)
        {
            // An empty pref means no diamonds, so the result is 0.
            return int.Parse(DESEncrypt.DesDecrypt(nu));
        }
        return 0;
    }
    /// <summary>
    /// 添加钻石
    /// </summary>
    /// <param name="addnum"></param>
    public static void AddBlueMoneyNum(int addnum)
    {
        string nu = PlayerPrefs.GetString(PlayerHasDiamond, string.Empty);
        if (nu != string.Empty)
        {
            // Decrypts the stored value, adds the amount and stores it re-encrypted.
            PlayerPrefs.SetString(PlayerHasDiamond, DESEncrypt.DesEncrypt(((int.Parse(DESEncrypt.DesDecrypt(nu))) + addnum) + string.Empty));
        }
        else
        {
            PlayerPrefs.SetString(PlayerHasDiamond, DESEncrypt.DesEncrypt(addnum + string.Empty));
        }
        if (UiManager._instance.refreshBlue != null)
        {
            UiManager._instance.refreshBlue();
        }
    }
    /// <summary>
    /// 购物后去除广告
    /// </summary>
    public static void RemoveAD()
    {
        // CanShowAD defaults to 1, and nothing here sets it back once it is cleared.
        PlayerPrefs.SetInt("CanShowAD", 0);
    }
    /// <summary>
    /// 能否显示广告
    /// </summary>
    public static bool CanShowAD()
    {
        if (PlayerPrefs.GetInt("CanShowAD", 1) == 1)
        {
            return true;
        }
        return false;
    }
}
