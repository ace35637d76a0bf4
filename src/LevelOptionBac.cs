/*
 * Drives the popup shown before a level starts, from showing the level's details through loading
 * the game scene. Start reads the current level's diamond bitmask and hides unearned diamond
 * icons, then shows the life count and a random tip and checks the video ad. The level-select
 * screen calls SetLevelName and SetHasEngles right after instantiating the popup. Play or
 * Play_Skip starts PlayCon, which passes the level to UnityForAndroid and UiManager and begins
 * loading scene 1 asynchronously with activation held back. PlayCon also swaps the UI for a
 * loading panel. Loading then fills the progress bar until it reaches 1 and only then lets the
 * scene activate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using BaseFramework;
using GameFramework;

public class LevelOptionBac : MonoBehaviour
{
    Text tips;
    bool hasengles;
    private Text eagle;
    private Text watchVideo;
    /// <summary>
    /// The "world,level" string set by SetLevelName; PlayCon passes it on when starting the level.
    /// </summary>
    public string levelname = string.Empty;
    Text text;
    Transform daoju;
    Transform buybutton;
    Transform imagebutton;
    readonly string[] tipsPool = new string[] { "Tip: Hold down to jump higher", "Tip: Smash stones to get coins", "Tip: Get surprises from question stones", "Tip: Robin will revive in saved location", "Tip: Stomp enemies to death","Tip: Eat mushrooms to get bigger and stronger"};
    Text loadingtips;
    AsyncOperation ac;
    private bool PlayIsTouched = false;
    Image loadimage;

    private bool canbuyBydoller = true;
    private void Start()
    {

        // This local shadows the field and reads the level from the "currentlevel" pref, not from
        // SetLevelName.
        string levelname = PlayerPrefs.GetString("currentlevel");
        int diamond = PlayerPrefs.GetInt(levelname + "Diamonds",0);
        // Bit i controls Image_(i+1): diamond = 5 (binary 101) keeps Image_1 and Image_3 and hides
        // Image_2.
        for (int i = 0; i < 3; i++)
        {
            if ((diamond & 1) <= 0)
            {
                transform.FindChild("LevelOptions").FindChild("Diamond").FindChild("Image_" + (i + 1)).GetComponent<Image>().enabled = false;
            }
            diamond >>= 1;
        }
        transform.FindChild("LevelOptions/Daoju/Button/Text").GetComponent<Text>().text = "x " + LifePanelScript._Instance.GetLifeNUm();
        daoju = transform.FindChild("LevelOptions").FindChild("Daoju");
        tips = transform.FindChild("LevelOptions/Daoju/tips").GetComponent<Text>();
        // The integer Range picks index 0 to 5, covering all six tips.
        tips.text = tipsPool[UnityEngine.Random.Range(0, 6)];
        if (!UnityForAndroid._instance.GetVideoAdIsReady())
        {
            UnityForAndroid._instance.RunMovieNotReady();
        }
        else
        {
            PlayerData.SetADVIDEOOutTimes();
        }
        daoju.gameObject.SetActive(true);
    }

    public void SetLevelName(string str)
    {
        levelname = str;
        // Expects "world,level": "2,3" shows "World 2-3". A string without a comma makes levs[1]
        // throw.
        string[] levs = str.Split(',');
        // The lookup happens lazily here because this method runs right after Instantiate, before
        // Start has executed.
        if (text != null)
        {
            text.text = "World " + levs[0] + "-" + levs[1];
        }
        else
        {
            text = transform.FindChild("LevelOptions").FindChild("Text").GetComponent<Text>();
            text.text = "World " + levs[0] + "-" + levs[1];
        }
    }


    public void SetHasEngles(bool bol)
    {
        hasengles = bol;
    }
    public void Play()
    {
        if (LifePanelScript.lifenum > 0)
        {
            // Blocks a second PlayCon from repeated taps; the flag never resets because the popup
            // is destroyed during loading.
            if (PlayIsTouched) { return; }
            PlayIsTouched = true;
            UiManager._instance.ClosePingmu();
            StartCoroutine(PlayCon());
        }

    }
    public void Play_Skip()
    {
        if (LifePanelScript.lifenum > 0)
        {
            if (PlayIsTouched) { return; }
            PlayIsTouched = true;
            UiManager._instance.ClosePingmu();
            StartCoroutine(PlayCon());
        }
        // Unlike Play, this reports "levelready_skip" even when no lives are left and nothing
        // starts.
        UnityForAndroid._instance.CustonFullary("levelready_skip");

    }
    
    IEnumerator PlayCon()
    {
        UnityForAndroid._instance.ShowNativeAd("Loading", null);
        BaseFramework.Singleton<SoundManager>.GetInstance().PlayClipAtPoint(Singleton<SoundGame>.GetInstance().sfx_buttonrun, new Vector3(0, 0, -10f), 100f);
        // Real-time wait, so it still elapses if timeScale is 0.
        yield return new WaitForSecondsRealtime(1.5f);
        UnityForAndroid._instance.level = levelname;
        UnityForAndroid._instance.Run(levelname);
        UiManager._instance.PlayLevels(levelname, hasengles);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        ac = SceneManager.LoadSceneAsync(1);
        // With activation disabled, the load stops at 0.9 progress until Loading sets this back to
        // true.
        ac.allowSceneActivation = false;
        transform.FindChild("Loading").gameObject.SetActive(true);
        loadimage = transform.FindChild("Loading").FindChild("Image").FindChild("Image").GetComponent<Image>();
        //加载出tips
        loadingtips = transform.FindChild("Loading/Text").GetComponent<Text>();
        loadingtips.text = tipsPool[UnityEngine.Random.Range(0, 6)];
        loadimage.fillAmount = 0;
        // Removes the level-select panel and the options UI only after the loading panel is
        // active.
        Destroy(transform.parent.FindChild("LevelSelectPanel").gameObject);
        Destroy(transform.FindChild("LevelOptions").gameObject);
        StartCoroutine(Loading());
    }
    IEnumerator Loading()
    {
        if (UnityForAndroid._instance.GetNativeADisReady())
        {
            // Gives a ready native ad 3 seconds on screen before the bar starts moving.
            yield return new WaitForSeconds(3f);
        }
        while (!ac.isDone)
        {
            if (ac != null)
            {
                // The bar rises 0.01 per frame while it trails the real progress, so it never
                // jumps.
                if (loadimage.fillAmount <= ac.progress)
                {
                    loadimage.fillAmount += 0.01f;
                }
                // At 0.9 the load is finished. The bar keeps climbing to 1 (about 10 more frames
                // from 0.9), then the ad closes and the scene activates.
                if (ac.progress >= 0.9f)
                {
                    if (loadimage.fillAmount < 1)
                    {
                        loadimage.fillAmount += 0.01f;
                    }
                    else
                    {
                        UnityForAndroid._instance.CloseNativeAD();
                        ac.allowSceneActivation = true;
                    }
                }
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public void Back()
    {
        UnityForAndroid._instance.CustonFullary("levelready_btn_back");
        BaseFramework.Singleton<SoundManager>.GetInstance().PlayClipAtPoint(
               Singleton<SoundGame>.GetInstance().sfx_buttonnormal, this.transform.position);
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Identical to ClickShop: opens the Shop prefab under the grandparent with an 80% opaque black
    /// backdrop and destroys this popup.
    /// </summary>
    public void BuyByDollor()
    {
        GameObject shop = Instantiate(Resources.Load("UI_Items/Shop")) as GameObject;
        shop.transform.SetParent(this.transform.parent.parent, false);
        shop.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.8f);
        Destroy(this.gameObject);
    }
    public void ClickShop()
    {
        GameObject shop = Instantiate(Resources.Load("UI_Items/Shop")) as GameObject;
        shop.transform.SetParent(this.transform.parent.parent, false);
        shop.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.8f);
        Destroy(this.gameObject);
    }

}
