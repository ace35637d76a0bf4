/*
 * Stores and parses level progress, and runs the level-select screen. DoClass converts between
 * LevelConfig and the "isThrough,getcons,sanxingNumbers,playtimes" string that PlayerPrefs holds
 * per "world,level" key. LvevlSelectScript is a scene singleton. Its Start loads every level's
 * config into levelcon through PlayerData, notifies dorefresh subscribers, syncs the sound toggle
 * and opens the screen. A level click opens a LevelOptionBac popup when the previous level is
 * cleared or the level is "1,1", and a buy-life popup when no lives remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using BaseFramework;
using GameFramework;
using DG.Tweening;

/// <summary>
/// 带有关卡配置文件的结构体
/// </summary>
public static class DoClass
{
    /// <summary>
    /// "True,120,2,3" gives isThrough true, getcons 120, sanxingNumbers 2 and playtimes 3. Any
    /// first field other than "False" counts as cleared, and getcons "-1" becomes 0. A non-empty
    /// string with fewer than four fields throws.
    /// </summary>
    public static LvevlSelectScript.LevelConfig ToLevelConfig(this string str)
    {
        LvevlSelectScript.LevelConfig le = new LvevlSelectScript.LevelConfig();
        if (str != string.Empty)
        {
            string[] strings = str.Split(',');
            le.isThrough = (strings[0] == "False" ? false : true);
            le.getcons = (strings[1] == "-1" ? 0 : int.Parse(strings[1]));
            le.sanxingNumbers = int.Parse(strings[2]);
            le.playtimes = int.Parse(strings[3]);
        }
        else
        {
            le.isThrough = false;
            le.getcons = 0;
        }
        return le;
    }
    /// <summary>
    /// Inverse of ToLevelConfig. The bool prints as "True" or "False", which is the form the parser
    /// checks.
    /// </summary>
    public static string ToStringWithCon(this LvevlSelectScript.LevelConfig conn)
    {
        return conn.isThrough + "," + conn.getcons + "," + conn.sanxingNumbers + "," + conn.playtimes;
    }
}

/// <summary>
/// 选择关卡的界面
/// </summary>
public class LvevlSelectScript : MonoBehaviour
{
    #region Instance
    /// <summary>
    /// Falls back to FindObjectOfType when Awake or OnEnable has not registered an instance yet.
    /// </summary>
    public static LvevlSelectScript _Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LvevlSelectScript>();
            }
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    /// <summary>
    /// Keeps the first registered instance. It also grants the first-login coins, since
    /// isFirstLogin checks its own flag.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        PlayerData.isFirstLogin();

    }

    private void OnEnable()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }
    #endregion
    #region Unity
    /// <summary>
    /// 关卡设置
    /// </summary>
    public class LevelConfig
    {
        public bool isThrough;
        /// <summary>
        /// The value PlayerData.PlayAndFinishLevel compares when deciding whether to overwrite a
        /// stored record.
        /// </summary>
        public int getcons;
        public int playtimes;
        public int sanxingNumbers;
    }
    #endregion
    private static LvevlSelectScript _instance = null;

    private System.Action onlevelSelect;

    //载入后关卡的配置文件
    [SerializeField]
    public Dictionary<string, LevelConfig> levelcon = new Dictionary<string, LevelConfig>();

    //添加载入关卡设置文件
    GameObject allitems;

    /// <summary>
    /// Subscribers run after Start has filled levelcon.
    /// </summary>
    public System.Action dorefresh;
    void Start()
    {
        DontUnLoadScript._Instance.AddInstance(_instance);
        UiManager._instance.ReCam(1f);
        // Replaces levelcon with a new 40-entry dictionary, keyed "1,1" through "10,4".
        PlayerData.GetAllLevelConfig(out levelcon);
        if (levelcon != null)
        {
            if (dorefresh != null)
            {
                dorefresh.Invoke();
            }
            else
            {
                Udebug._instance.LogError("levelSelectScript.63null");
            }
        }
        if (dorefresh != null)
        {
            dorefresh.Invoke();
        }
        // A missing key defaults to 1, so sound starts on.
        if (PlayerPrefs.GetInt("SoundOn", 1) == 1)
        {
            if (transform.FindChild("LevelSelectPanel") != null)
            {
                transform.FindChild("LevelSelectPanel").FindChild("Sound").FindChild("Toggle").GetComponent<Toggle>().isOn = true;
            }

        }
        else
        {
            if (transform.FindChild("LevelSelectPanel") != null)
            {
                transform.FindChild("LevelSelectPanel").FindChild("Sound").FindChild("Toggle").GetComponent<Toggle>().isOn = false;
            }
        }
        StartCoroutine(OpenPingmu());
    }
    IEnumerator OpenPingmu()
    {
        yield return new WaitForSecondsRealtime(0.2f);
        UiManager._instance.OpenPingmu(0);
    }
    public void SetSound(bool bol)
    {
        if (bol)
        {
            PlayerPrefs.SetInt("SoundOn", 1);
        }
        else
        {
            PlayerPrefs.SetInt("SoundOn", 0);
        }
        BaseFramework.Singleton<SoundManager>.GetInstance().ReGetSound();
    }

    /// <summary>
    /// Click关卡
    /// </summary>
    /// <param name="str"></param>
    public void OnclickLevel(string str)
    {
        if (LifePanelScript.lifenum > 0)
        {
            LevelConfig levcon = new LevelConfig();
            // Checks the previous level, so "2,1" looks up "1,4". A missing key sets levcon to
            // null, which the next check handles.
            levelcon.TryGetValue(PlayerData.GetPerLevelName(str), out levcon);
            if (levcon != null)
            {
                // "1,1" is always allowed because GetPerLevelName maps it to itself.
                if (levcon.isThrough || str == "1,1")
                {
                    GameObject buymore = Instantiate(Resources.Load("UI_Items/LvevlOptionBac")) as GameObject;
                    buymore.transform.SetParent(this.transform, false);
                    buymore.GetComponent<LevelOptionBac>().SetLevelName(str);
                }
            }
        }
        else
        {
            GameObject buymore = Instantiate(Resources.Load("UI_Items/buylife")) as GameObject;
            buymore.transform.SetParent(this.transform.parent, false);
        }
    }
    /// <summary>
    /// 你当前是否可以解锁这个关卡
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public bool CanUnLookUI(string str)
    {
        //如果是第一关直接解锁
        if (str == "1,1")
        {
            return true;
        }
        LevelConfig levcon = new LevelConfig();
        // A level is unlocked when its predecessor is cleared: "3,2" is decided by "3,1".
        levelcon.TryGetValue(PlayerData.GetPerLevelName(str), out levcon);
        if (levcon.isThrough)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 设置回调
    /// </summary>
    /// <param name="act"></param>
    public void SetCallBack(System.Action act)
    {
        onlevelSelect = act;
    }
    /// <summary>
    /// 选关卡回调
    /// </summary>
    public void OnLevelSelect()
    {
        // SetCallBack must run first; otherwise onlevelSelect is null and this throws.
        onlevelSelect();
    }


}
