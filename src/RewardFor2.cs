/*
 * Level-reward screen: Start captures UiManager's Win_Play callback and the player's coin balance,
 * then flies two waves of eight coins into coinText. Each wave credits iss[0] coins to PlayerData
 * when its eighth coin lands. The first wave starts the second, and the second reveals the
 * next-level button, which stays at scale 0 until then. The next-level button saves the level as
 * passed with the collected coin count. After a short tween it runs Win_Play, clears the in-level
 * counters, ends the game and loads scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BaseFramework;
using System;
using GameFramework;

public class RewardFor2 : MonoBehaviour
{
    Action win_play = null;
    public Text coinText;
    public Text[] coinTexts;
    /// <summary>
    /// The balance when the screen opens, used as the base the label snaps to after each wave.
    /// </summary>
    int priConNum;
    /// <summary>
    /// iss[0] is the reward amount that both waves credit and show in the labels.
    /// </summary>
    public int[] iss=new int[3];
    //弹出的时候什么都不能点
    void Start()
    {
        win_play = UiManager._instance.Win_Play;
        priConNum = PlayerData.GetHaveCons();
        transform.FindChild("Button").localScale = new Vector3(0, 0, 0);
        coinTexts[0].text = iss[0].ToString();
        coinTexts[1].text = iss[0].ToString();
        FlyJinBi();
        coinText.text = priConNum+ "";
    }

    /// <summary>
    /// 下一关按钮
    /// </summary>
    public void NestButtonClick()
    {
        // Frees unused assets and forces a garbage collection before the tap is reported.
        Resources.UnloadUnusedAssets();
        GC.Collect();
        UnityForAndroid._instance.CustonFullarys("win_btn_next", UiManager._instance.level_name);
        UnityForAndroid._instance.WinContinue();
        // Nothing after the report happens if UiManager had no Win_Play callback when Start ran.
        if (win_play != null)
        {
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_buttonnormal, transform.position);
            /*进入下一关*/
            DontUnLoadScript.isFromGame = true;

            string[] strs = UiManager._instance.level_name.Split(',');
            LvevlSelectScript.LevelConfig config = new LvevlSelectScript.LevelConfig();
            // Reads the score from the in-level display, so that display must still exist and not
            // yet be reset; ResetConsNum runs only later, in the tween callback.
            config.getcons = PlayingPanenScript._instance.GetConsEatNum()[0];
            config.isThrough = true;
            // Saves the record under the key built from strs, the level being played.
            SetLvevl(strs[0] + "," + strs[1], DoClass.ToStringWithCon(config));
            // The 0.2 s scale tween only delays the exit steps; its completion runs the callback,
            // the counter reset, EndGame and the load of scene 0, in that order.
            transform.DOScale(new Vector3(1, 1, 1), 0.2f).OnComplete(() =>
            {
                win_play();
                PlayingPanenScript._instance.ResetConsNum();
                UiManager._instance.EndGame();
                UnityForAndroid._instance.CloseFBBanner();
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(0);
            });
        }
    }

    public void SetLvevl(string str, string st)
    {
        PlayerData.PlayAndFinishLevel(str, st);
    }
    /// <summary>
    /// All eight coins start together from (820, 554). The 0.1 s move to that same spot only waits,
    /// and each path then starts 0.05 s after the previous one.
    /// </summary>
    private void FlyJinBi()
    {
        int launched = 0;
        int landed = 0;
        for (int i = 0; i < 8; i++)
        {
            GameObject jinbi = Instantiate(Resources.Load("UI_Items/jinbiFly")) as GameObject;
            jinbi.transform.SetParent(transform.parent, false);
            jinbi.transform.localPosition = new Vector3(820, 554, 0);
            jinbi.transform.DOLocalMove(new Vector3(820, 554, 0), 0.1f).OnComplete(() =>
            {
                jinbi.transform.DOLocalPath(GetVe3Path(jinbi.transform.localPosition, new Vector3(1446f,963f,0)), 1, PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetDelay(0.05f * (launched++)).OnWaypointChange((int callnum) =>
                {
                    if (callnum == 6)
                    {
                        landed++;
                        // Each arrival adds 5% of iss[0], rounded up. Example: iss[0]=100 adds 5
                        // per coin, so the label rises by 35 over the first seven arrivals, and
                        // the eighth then sets it to priConNum+100.
                        coinText.text = (Mathf.CeilToInt(iss[0] * 0.05f ) + int.Parse(coinText.text)).ToString();
                        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_coinget, transform.position, 0.5f);
                        Destroy(jinbi.gameObject);
                        if (landed == 8)
                        {
                            PlayerData.AddCoins(iss[0]);
                            coinText.text = (Mathf.CeilToInt(iss[0] ) + priConNum).ToString();
                            // The second wave starts only after all eight first-wave coins have
                            // landed.
                            FlyJinBi_videoReward();
                        }
                    }
                });
            });
        }
    }

    /// <summary>
    /// Same flight as FlyJinBi but starting from (820, 383); its last coin credits iss[0] again,
    /// sets the label to 2*iss[0]+priConNum, both waves' credit, and shows the button.
    /// </summary>
    private void FlyJinBi_videoReward()
    {
        int launched = 0;
        int landed = 0;
        for (int i = 0; i < 8; i++)
        {
            GameObject jinbi = Instantiate(Resources.Load("UI_Items/jinbiFly")) as GameObject;
            jinbi.transform.SetParent(transform.parent, false);
            jinbi.transform.localPosition = new Vector3(820, 383, 0);
            jinbi.transform.DOLocalMove(new Vector3(820, 383, 0), 0.1f).OnComplete(() =>
            {
                jinbi.transform.DOLocalPath(GetVe3Path(jinbi.transform.localPosition, new Vector3(1446f, 963f, 0)), 1, PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetDelay(0.05f * (launched++)).OnWaypointChange((int callnum) =>
                {
                    if (callnum == 6)
                    {
                        landed++;
                        coinText.text = (Mathf.CeilToInt(iss[0] * 0.05f) + int.Parse(coinText.text)).ToString();
                        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_coinget, transform.position, 0.5f);
                        Destroy(jinbi.gameObject);
                        if (landed == 8)
                        {
                            PlayerData.AddCoins(iss[0]);
                            coinText.text = (Mathf.CeilToInt(iss[0]) * 2 + priConNum).ToString();

                            transform.FindChild("Button").localScale = new Vector3(1, 1, 1);
                        }
                    }
                });
            });
        }
    }

    /// <summary>
    /// Five points at fixed x from 900 to 1300, with y rising in equal fifths of the gap, then the
    /// target. Example: from y 554 to 963 the step is 81.8, giving 635.8, 717.6, 799.4, 881.2 and
    /// 963.
    /// </summary>
    private Vector3[] GetVe3Path(Vector3 ve1, Vector3 tarpos)
    {
        float speedy = (tarpos.y - ve1.y) / 5;
        Vector3[] ve = new Vector3[6];
        ve[0] = new Vector3(900, (ve1.y + speedy), 0);
        ve[1] = new Vector3(1000, (ve[0].y + speedy), 0);
        ve[2] = new Vector3(1100, (ve[1].y + speedy), 0);
        ve[3] = new Vector3(1200, (ve[2].y + speedy), 0);
        ve[4] = new Vector3(1300, (ve[3].y + speedy), 0);
        ve[5] = tarpos;
        return ve;
    }

    //退出跳转场景之前做的操作
    void kr()
    {
        // Same exit order as the next-level tween callback; win_play must be non-null here.
        win_play();
        PlayingPanenScript._instance.ResetConsNum();
        UiManager._instance.EndGame();
        UnityForAndroid._instance.CloseFBBanner();
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(0);
    }
}
