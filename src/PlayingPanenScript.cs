/*
 * Drives the in-level display: after an optional "3, 2, 1, Go" countdown it counts coins of three
 * sizes, lives and arrows, and shows pause, win and fail panels. Start wires its methods into
 * UiManager's delegates (eatlittlecons, useEngles, WinGame, failedGame, resetcons), so gameplay
 * code reports events through UiManager, and OnDestroy unhooks them. The arrow cap is read once in
 * Start from a skill level. Every arrow change refreshes the "n/max" label and decides which of
 * the two attack buttons on the touch canvas is enabled. Other screens read the coin totals
 * through the static _instance, and the reward screen clears them with ResetConsNum.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;
using BaseFramework;
using GameFramework;

public class PlayingPanenScript : MonoBehaviour
{
    /// <summary>
    /// Set by OnEnable or, failing that, found by a scene search on the first read of _instance;
    /// the getter returns null when no such object is in the scene.
    /// </summary>
    private static PlayingPanenScript _ins = null;
    public static PlayingPanenScript _instance
    {
        get
        {
            if (_ins == null)
            {
                _ins = GameObject.FindObjectOfType<PlayingPanenScript>();
            }
            return _ins;
        }
    }

    private Text text_playCons;
    public Text text_engles;
    /// <summary>
    /// Lives count, reloaded from UiManager.engles on every OnEnable and lowered only by
    /// UseOneEngles.
    /// </summary>
    public int hasEnglesNumbers = 1;
    /// <summary>
    /// Running coin score: small coins add their amount, middle coins 3 and big coins 10, as
    /// counted in EatOneCons.
    /// </summary>
    private int eatcons;
    private int bigcon;
    private int middlecon;
    /// <summary>
    /// Sprite names for the countdown, loaded from Resources under "AllUi/"; animplay indexes this
    /// array, and finishing index 3 ends the countdown.
    /// </summary>
    private string[] anims = { "3", "2", "1", "Go" };

    private Image animImage;
    private int animplay;

    public GameObject TouchCtrl;
    private Image image;
    private int ArrowCounts;
    private int MaxArrowCounts;
    private Text ArrowCountsText;
    private Image ArrowButton;
    private Image AttackRedButton;

    /// <summary>
    /// Order is {score, middle-coin count, big-coin count}; the reward screen reads index 0 as the
    /// level's coins.
    /// </summary>
    public int[] GetConsEatNum()
    {
        return new int[] { eatcons, middlecon, bigcon };
    }

    /// <summary>
    /// One flag per big-coin slot, set by EatOneCons case 3 with j from 1 to 3; ResetConsNum leaves
    /// these flags as they are.
    /// </summary>
    private bool[] eatMiddleCoins = new bool[3];
    /// <summary>
    /// Returns the array itself, not a copy, so callers see later pickups and can change the flags.
    /// </summary>
    public bool[] GetMiddleCoinEatNum()
    {
        return eatMiddleCoins;
    }

    /// <summary>
    /// Clears the three counters but not the on-screen label or the big-coin flags; ResetCons is
    /// the method that also refreshes the label.
    /// </summary>
    public void ResetConsNum()
    {
        eatcons = 0;
        middlecon = 0;
        bigcon = 0;
    }

    void OnEnable()
    {
        if(_ins==null)
        {
            _ins = this;
        }

        hasEnglesNumbers = UiManager.engles;
    }


    void Start()
    {
        DontUnLoadScript._Instance.AddInstance(_instance);
        TouchCtrl = GameObject.Find("EasyTouchControlsCanvas");
        // Assumes the touch canvas and both attack buttons exist; if GameObject.Find returns null,
        // these lines throw before any delegates are wired.
        ArrowButton = TouchCtrl.transform.FindChild("AttackButton").GetComponent<Image>();
        AttackRedButton = TouchCtrl.transform.FindChild("AttackRedButton").GetComponent<Image>();

        image = transform.parent.FindChild("SwitchMaps").GetComponent<Image>();

        ArrowCountsText = transform.FindChild("Arrow").FindChild("ArrowNum").GetComponent<Text>();

        // At skill level 0 the cap is the skill's primarydata; above that it is the current
        // level's value.
        if(SkillManager._Instance.GetSkillInfo(SkillManager.SkillEnum.ArrowNums).GetCurrentLevel()==0)
        {
            MaxArrowCounts = (int)SkillManager._Instance.GetSkillInfo(SkillManager.SkillEnum.ArrowNums).GetSkill().primarydata;
        }
        else
        {
            MaxArrowCounts = (int)SkillManager._Instance.GetSkillInfo(SkillManager.SkillEnum.ArrowNums).GetCurrentSkillNum();
        }

        // SetArrowCounts(0) runs CheckArrowButtonEnable, which enables the red attack button for
        // zero arrows. SetArrowButtonNone right after hides both buttons, so neither shows until
        // the first arrow change.
        SetArrowCounts(0);
        SetArrowButtonNone();

        FindObjectOfType<PlayerController>().SwitchReward += SwitchReward;
        for (int i = 0; i < 3; i++)
        {
            // Big-coin icons start hidden at scale 0 and pop to 1.3 in EatOneCons when collected.
            transform.FindChild("Diamond").FindChild("Image_" + (i + 1)).DOScale(new Vector3(0, 0, 0), 0.2f);
        }

        // The lives button stays disabled until the countdown ends, and stays disabled when the
        // saved current level is "0,0".
        transform.FindChild("Engles").GetComponent<Button>().enabled = false;

        text_playCons = transform.FindChild("ConsGet").FindChild("Text").GetComponent<Text>();
        text_engles = transform.FindChild("Engles").FindChild("Text").GetComponent<Text>();
        text_playCons.text = eatcons.ToString();
        text_engles.text = hasEnglesNumbers.ToString();

        animImage = transform.FindChild("StartAnim").GetComponent<Image>();

        // These are plain assignments that replace any handlers UiManager already held; OnDestroy
        // removes them again.
        UiManager._instance.eatlittlecons = EatOneCons;
        UiManager._instance.useEngles = UseOneEngles;
        UiManager._instance.WinGame = WinGame;
        UiManager._instance.failedGame = FailedGame;
        UiManager._instance.resetcons = ResetCons;
        // Mode 1 plays the countdown, which calls UiManager.PlayStart at its end; any other mode
        // goes straight to the game music and hides the countdown image.
        if (UiManager.model == 1)
        {
            StartCoroutine(PlayAnimToStart(anims[animplay]));
        }
        else
        {
            string s = PlayerPrefs.GetString("currentlevel");
            if (s!="0,0")
            {
                transform.FindChild("Engles").GetComponent<Button>().enabled = true;
            }
            SoundManager.GetInstance().ChangeGameBgMusic();
            animImage.transform.localScale = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// i selects the coin size; j is an amount for small coins and a slot from 1 to 3 for big
    /// coins. Example: a small coin with j=1, a middle coin, then a big coin with j=2 gives score
    /// 1+3+10=14, middlecon 1, bigcon 1, eatMiddleCoins[1] true and Image_2 scaled up. Other values
    /// of i change nothing but still refresh the label.
    /// </summary>
    public void EatOneCons(int i,int j=1)
    {
        switch (i)
        {
            case 1:
                eatcons += j;
                break;
            case 2:
                middlecon++;
                eatcons += 3;
                break;
            case 3:
                bigcon++;
                // A j outside 1..3 throws here, since the array holds three flags.
                eatMiddleCoins[j-1] = true;
                
                transform.FindChild("Diamond").FindChild("Image_" + j).DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.2f);
                eatcons += 10;
                break;
        }
        if (text_playCons != null)
        {
            text_playCons.text = eatcons.ToString();
            // Punches only when the label is at its rest size of 0.5 or less. Pinning the scale to
            // 0.5 at start and end keeps rapid pickups from stacking punches into an ever larger
            // label.
            if (text_playCons.transform.localScale.x <=0.5f)
            {
                text_playCons.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.1f, 3, 1).OnComplete(() =>
                {
                    text_playCons.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                }).OnStart(() =>
                {
                    text_playCons.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                });
            }
        }
    }


    /// <summary>
    /// Spends a life only if one is left, so the count never drops below zero; false tells the
    /// caller that none was available.
    /// </summary>
    public bool UseOneEngles()
    {
        if (hasEnglesNumbers >= 1)
        {
            hasEnglesNumbers = hasEnglesNumbers - 1;
            text_engles.text = hasEnglesNumbers.ToString();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void ResetCons()
    {
        eatcons = 0;
        text_playCons.text = eatcons.ToString();
    }

    /// <summary>
    /// One countdown step: after 0.5 s of scaled time (so a paused game holds it), the sprite for
    /// str is loaded and scaled from 0 to 1. Each step's tween completion starts the next, so the
    /// four steps take about 4 s; after the "Go" step (animplay 3) come the lives button, the music
    /// and PlayStart.
    /// </summary>
    private IEnumerator PlayAnimToStart(string str)
    {
        yield return new WaitForSeconds(0.5f);
        animImage.transform.localScale = new Vector3(0, 0, 0);
        animImage.sprite = Resources.Load("AllUi/" + str, typeof(Sprite)) as Sprite;
        animImage.SetNativeSize();
        animImage.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.InOutBack).OnComplete(() =>
        {
            if (animplay == 3)
            {
                string s = PlayerPrefs.GetString("currentlevel");
                if (s != "0,0")
                {
                    transform.FindChild("Engles").GetComponent<Button>().enabled = true;
                }
                SoundManager.GetInstance().ChangeGameBgMusic();
                animImage.transform.localScale = new Vector3(0, 0, 0);
                UiManager._instance.PlayStart();
            }
            else
            {
                if (animplay == 0)
                {
                    // The go sound plays once, when the "3" step finishes.
                    SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_go, transform.position);
                }
                animplay++;
                StartCoroutine(PlayAnimToStart(anims[animplay]));
            }
        });
        
    }

    public void GameOver()
    {
        // Clears only the score; the middle and big counts and the label keep their values.
        eatcons = 0;
    }

    void OnDestroy()
    {
        if (UiManager._instance != null && UiManager._instance.eatlittlecons != null)
        {
            UiManager._instance.eatlittlecons -= EatOneCons;
        }
        if (UiManager._instance != null && UiManager._instance.useEngles != null)
        {
            UiManager._instance.useEngles -= UseOneEngles;
        }
        if (UiManager._instance != null && UiManager._instance.WinGame != null)
        {
            UiManager._instance.WinGame -= WinGame;
        }
        if (UiManager._instance != null && UiManager._instance.failedGame != null)
        {
            UiManager._instance.failedGame -= FailedGame;
        }
        if (UiManager._instance != null && UiManager._instance.resetcons != null)
        {
            UiManager._instance.resetcons -= ResetCons;
        }
    }

    /// <summary>
    /// Hides the touch controls, freezes time by setting timeScale to 0 and parents the pause panel
    /// to this display.
    /// </summary>
    public void OnPause()
    {
		TouchCtrl.SetActive(false);
		UnityForAndroid._instance.CustonFullary("gameplay_btn_pause");
        Time.timeScale = 0;
        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_buttonnormal, transform.position);
        var pause = Instantiate(Resources.Load("UI_Items/PausePanel")) as GameObject;
        pause.transform.SetParent(transform, false);
    }

    public void OnResume()
    {
        UnityForAndroid._instance.CustonFullary("pause_btn_resume");
        Time.timeScale = 1;
    }

    public void WinGame(string str, string st)
    {
        // The win panel is parented to this display's parent, so it sits beside the display rather
        // than inside it; both strings are passed on unchanged.
        var win = Instantiate(Resources.Load("UI_Items/Win")) as GameObject;
        win.transform.SetParent(transform.parent, false);
        win.GetComponent<WinScript>().SetLvevl(str, st);
    }

    public void FailedGame()
    {
        var failed = Instantiate(Resources.Load("UI_Items/Failed")) as GameObject;
        failed.transform.SetParent(transform, false);
    }

    /// <summary>
    /// Ignores bol and runs the callback only when one is given.
    /// </summary>
    public void SwitchReward(bool bol, Action act)
    {
        if (act != null)
        {
            act();
        }
    }

    public int GetArrowCounts()
    {
        return ArrowCounts;
    }

    public void SetArrowButtonNone()
    {
        ArrowButton.enabled = false;
        AttackRedButton.enabled = false;
    }

    /// <summary>
    /// Caps the count at MaxArrowCounts; unlike ReduceArrowCounts it sets no floor at zero.
    /// </summary>
    public void SetArrowCounts(int num)
    {
        ArrowCounts = num;
        if(ArrowCounts >= MaxArrowCounts)
        {
            ArrowCounts = MaxArrowCounts;
        }
        ArrowCountsText.text = ArrowCounts.ToString()+"/"+MaxArrowCounts.ToString();
        CheckArrowButtonEnable();
    }

    public bool GetCanAddArrows()
    {
        if(ArrowCounts >= MaxArrowCounts) return false;
        return true;
    }

    /// <summary>
    /// Returns the count after capping. Example: with a cap of 5 and 4 arrows, adding 3 gives 5 and
    /// the label "5/5". The null checks let this run before Start has found the label and buttons.
    /// </summary>
    public int AddArrowCounts(int num)
    {
        ArrowCounts += num;
        if(ArrowCounts >= MaxArrowCounts)
        {
            ArrowCounts = MaxArrowCounts;

        }
        if(ArrowCountsText != null)
        ArrowCountsText.text = ArrowCounts.ToString()+"/"+MaxArrowCounts.ToString();
        if(ArrowButton != null)
        CheckArrowButtonEnable();
        return ArrowCounts;
    }

    /// <summary>
    /// Floors at 0: with 2 arrows, removing 3 leaves 0 and switches to the red attack button.
    /// </summary>
    public int ReduceArrowCounts(int num)
    {
        ArrowCounts -= num;
        if(ArrowCounts <= 0)
        {
            ArrowCounts = 0;
        }
        ArrowCountsText.text = ArrowCounts.ToString()+"/"+MaxArrowCounts.ToString();
        CheckArrowButtonEnable();
        return ArrowCounts;
    }

    /// <summary>
    /// Exactly one of the two attack buttons is enabled: the red one at zero arrows, the normal one
    /// otherwise.
    /// </summary>
    public void CheckArrowButtonEnable()
    {
        if(ArrowCounts <= 0)
        {
            ArrowButton.enabled = false;
            AttackRedButton.enabled = true;
        }
        else
        {
            ArrowButton.enabled = true;
            AttackRedButton.enabled = false;
        }
    }
}
