/*
 * Acts as a scene-persistent manager that other components reach through the lazily found
 * _instance. It exposes delegate fields that other code assigns, along with wrapper methods that
 * invoke them and log a message when they are unassigned. It also tracks the lives count for a run
 * and the current level name in PlayerPrefs, and fades a vignette effect on the UICamera through
 * coroutines. On Start it begins loading the world_level bundle from the application's assets path
 * and forwards matching log messages to the Android side.
 */
using GameFramework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class UiManager : MonoBehaviour
{
    public static float speedx;
    public static int model = 2;

    public static UiManager _Instance;
    /// <summary>
    /// Lazily falls back to FindObjectOfType while _Instance is null; OnEnable also claims the slot
    /// if it is empty, so the first instance found or enabled wins.
    /// </summary>
    public static UiManager _instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(UiManager)) as UiManager; ;
            }
            return _Instance;
        }
        set { _Instance = value; }
    }

    /// <summary>
    /// Static, so only the first UiManager created in the process marks its object
    /// DontDestroyOnLoad.
    /// </summary>
    private static bool firstLoad = false;


    #region 全局设置



    /// <summary>
    /// Set in Start to a jar:file URL that points into the "!/assets/" folder inside the
    /// application package.
    /// </summary>
    public static string ABPathURL = string.Empty;



    #region 全局委托
    /// <summary>
    /// Assigned by other components; each wrapper below checks its delegate for null before calling
    /// it.
    /// </summary>
    public Action refreshCons;
    public Action refreshBlue;
    public Action<int, int> eatlittlecons;
    public Action resetcons;
    public Func<bool> useEngles;
    public Action<string, string> WinGame;
    public Action failedGame;
    #endregion


    #region 全局唯一的ui物体

    private LevelConfig levelconfig;

    /// <summary>
    /// Loads the LevelConfig asset from Resources on first access when none is set.
    /// </summary>
    public LevelConfig levelcon
    {
        get
        {
            if (levelconfig == null)
            {
                levelconfig = Resources.Load("LevelConfig") as LevelConfig;
            }
            return levelconfig;
        }
        set { levelconfig = value; }
    }
    #endregion
    #endregion



    GameObject uicam;

    #region 游戏循环
    void OnLog(string message, string stacktrace, LogType type)
    {
        Debug.LogError("报错了");

        // IndexOf == 0 means the message starts with one of these prefixes; only those messages
        // are forwarded to UnityForAndroid.
        if (message.IndexOf("UnityException: Input Axis") == 0 || message.IndexOf("Exception") == 0)
        {
            UnityForAndroid._instance.ErrorMes(message);
        }
    }

    void Start()
    {
        ABPathURL = "jar:file://" + Application.dataPath + "!/assets/";

        if (firstLoad == false)
        {
            DontDestroyOnLoad(this.gameObject);
            firstLoad = true;
        }
        if (levelconfig == null)
        {
            levelconfig = Resources.Load("LevelConfig") as LevelConfig;
        }


        uicam = GameObject.Find("UICamera");

        // Both subscriptions are removed in OnDestroy.
        Application.logMessageReceived += OnLog;
        Application.logMessageReceivedThreaded += OnLog;

        // The request runs in the background; its WWW is kept in bundle for other code to read
        // once it finishes.
        StartCoroutine(LoadMainGameObject(ABPathURL + "world_level"));

        GC.Collect();

        Resources.UnloadUnusedAssets();

        DontUnLoadScript._Instance.AddInstance(_instance);
    }

    /// <summary>
    /// Holds the bundle request started in Start.
    /// </summary>
    public WWW bundle;

    void OnDestroy()
    {
        Application.logMessageReceived -= OnLog;
        Application.logMessageReceivedThreaded -= OnLog;
    }

    void OnEnable()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    void Awake()
    {
    }
    #endregion


    #region 增量更新相关
    string DownPath = string.Empty; //下载地址
    #endregion

    public bool fromGuideMode; //是否是新手指导关卡。
    #region 全局功能


    public void Player_Get_Cons(int num)
    {
        PlayerData.AddCoins(num);
    }

    public void Reset_Cons()
    {
        if (resetcons != null)
        {
            resetcons();
        }
        else
        {
            Udebug._instance.LogError("Uimanager.60null");
        }
    }

    /// <summary>
    /// 吃下金币
    /// </summary>
    /// <param name="i"></param>
    /// <param name="j"></param>
    public void EatOneCons(int i, int j = 1)
    {
        if (eatlittlecons != null)
        {
            eatlittlecons(i, j);

        }
        else
        {
            Debug.Log("null");
        }
    }

    /// <summary>
    /// 使用一台复活机
    /// </summary>
    /// <returns></returns>
    public bool UseOneEngle()
    {
        Debug.Log("use a engle");
        if (useEngles != null)
        {

            // Returns whatever the assigned handler decides; with no handler the call returns
            // false.
            return useEngles();

        }
        else
            return false;
    }

    public void PlayStart()
    {
        GameObject.Find("Player").GetComponent<PlayerController>().StateToStart();
    }

    /// <summary>
    /// Lives for the current run: PlayLevels sets it to 2 or 1, and EndGame resets it to 1.
    /// </summary>
    public static int engles = 1; //单次生命数
    /// <summary>
    /// 切换下一关
    /// </summary>
    /// <param name="levelname">关卡名</param>
    /// <param name="hasengle">是否有2条命</param>
    public void PlayLevels(string levelname, bool hasengle)
    {
        if (hasengle)
        {
            engles = 2;
        }
        else
        {
            engles = 1;
        }
        // Stored under "currentlevel" so that level_name can read it back, including after a
        // restart.
        PlayerPrefs.SetString("currentlevel", levelname);

    }

    public void EndGame()
    {
        engles = 1;
    }

    public string level_name
    {
        get { return PlayerPrefs.GetString("currentlevel"); }
    }

    public void Win_Play()
    {
        // A win here only resets coins through resetcons.
        Reset_Cons();
    }

    public void Win_Game(string str, string st)
    {

        if (WinGame != null)
        {
            WinGame(str, st);
        }
        else
        {
            Udebug._instance.LogError("uimanager.147null");
        }
    }



    public void FailedGame()
    {
        if (failedGame != null)
        {
            failedGame();

        }
        else
        {
            Debug.Log("null");
        }
    }


    #endregion

    #region 后期视野变化

    /// <summary>
    /// 关小镜头
    /// </summary>
    public void ClosePingmu()
    {
        if (uicam == null)
        {
            uicam = GameObject.Find("UICamera");//用来改变透视相机的视野范围

        }

        // The vignette component is added on demand, then ramped from intensity 0 up to 1 by
        // CloseCam.
        VignetteAndChromaticAberration vig = uicam.GetComponent<VignetteAndChromaticAberration>();
        if (vig == null)
        {
            vig = uicam.AddComponent<VignetteAndChromaticAberration>();
        }
        vig.enabled = true;

        vig.intensity = 0.00f;


        StartCoroutine(CloseCam(vig));




    }
    /// <summary>
    /// 放大镜头
    /// </summary>
    /// <param name="num"></param>
    public void OpenPingmu(int num = 0)
    {
        if (uicam == null)
        {
            uicam = GameObject.Find("UICamera");//用来改变透视相机的视野范围

        }
        VignetteAndChromaticAberration vig = uicam.GetComponent<VignetteAndChromaticAberration>();
        vig.enabled = true;
        // The fade runs down to 0 in OpenCam; passing num 1 also destroys the component
        // afterwards.
        StartCoroutine(OpenCam(vig, num));



    }
    /// <summary>
    /// 去除特效
    /// </summary>
    public void DesVigeEffect()
    {
        if (uicam == null)
        {
            uicam = GameObject.Find("UICamera");//用来改变透视相机的视野范围

        }
        VignetteAndChromaticAberration vig = uicam.GetComponent<VignetteAndChromaticAberration>();

        Destroy(vig);
    }

    IEnumerator CloseCam(VignetteAndChromaticAberration vig)
    {
        while (true)
        {
            // Adds 0.1 every 0.02 s, so a fade from 0 takes about ten steps, roughly 0.2 s.
            // Clamping to 1 makes the exact equality check reachable despite float rounding.
            vig.intensity += 0.1f;
            if (vig.intensity >= 1)
            {
                vig.intensity = 1;
            }
            if (vig.intensity == 1)
            {
                break;
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    IEnumerator OpenCam(VignetteAndChromaticAberration vig, int num = 0)
    {
        while (true)
        {
            vig.intensity -= 0.1f;
            if (vig.intensity <= 0)
            {
                vig.intensity = 0;
            }

            // At 0 the component is disabled, so a fully faded vignette no longer renders.
            if (vig.intensity == 0)
            {
                if (vig != null)
                {
                    vig.enabled = false;
                }

                break;
            }
            yield return new WaitForSeconds(0.02f);
        }


        if (num == 1)
        {
            DesVigeEffect();
        }
    }
    /// <summary>
    /// 重设透视强度
    /// </summary>
    public void ReCam(float num)
    {
        if (uicam == null)
        {
            uicam = GameObject.Find("UICamera");//用来改变透视相机的视野范围

        }
        VignetteAndChromaticAberration vig = uicam.GetComponent<VignetteAndChromaticAberration>();
        if (vig == null)
        {
            vig = uicam.AddComponent<VignetteAndChromaticAberration>();
        }
        // Sets the intensity at once with no fade, and leaves the component's enabled flag
        // unchanged.
        vig.intensity = num;
    }
    #endregion



    IEnumerator LoadMainGameObject(string path)
    {
        bundle = new WWW(path);
        // Yields until the download completes, leaving the result in bundle.
        yield return bundle;
    }



}
