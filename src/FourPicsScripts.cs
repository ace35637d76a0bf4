/*
 * Drives one row of four level buttons in the level-select list. On each enable it collects the
 * children named 1 to 4, gives each button a click trigger and a drag trigger, and subscribes
 * RefreshIcon to LvevlSelectScript's dorefresh event, which it drops again on disable. RefreshIcon
 * runs when that event fires. It sets each button's look from its level config and also fetches
 * the click callback. A click then plays a sound, passes the button's name to that callback,
 * stores it as currentlevel and reports it through UnityForAndroid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class FourPicsScripts : MonoBehaviour
{
    //自己的图片
    private List<Transform> fourpics = new List<Transform>();
    private GameObject scrowbar;
    //点下去的回调函数
    private System.Action<string> Onclick;

    private Transform content;
    private int throughNumbers;
    Tweener tweener;

    // Use this for initialization
    void Start()
    {

        content = this.transform.parent.parent;
    }

    void OnEnable()
    {
        // A paused time scale would stall the tweens and timed calls started in RefreshIcon, so
        // enabling the row resumes time.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
        fourpics.Clear();
        fourpics.Add(transform.FindChild("1"));
        fourpics.Add(transform.FindChild("2"));
        fourpics.Add(transform.FindChild("3"));
        fourpics.Add(transform.FindChild("4"));

        LvevlSelectScript._Instance.dorefresh += RefreshIcon;
        for (int i = 0; i < fourpics.Count; i++)
        {
            Button button = fourpics[i].GetChild(0).gameObject.GetComponent<Button>();

            //添加拖拽事件
            EventTrigger eventTrigger = button.transform.gameObject.GetComponent<EventTrigger>();

            if (eventTrigger == null)
            {
                eventTrigger = button.transform.gameObject.AddComponent<EventTrigger>();
            }
            // Assigning a new list drops the entries added on an earlier enable, so repeated
            // enables never stack duplicate click or drag listeners.
            eventTrigger.triggers = new List<EventTrigger.Entry>();
            EventTrigger.Entry entry_PointerDown = new EventTrigger.Entry();
            entry_PointerDown.eventID = EventTriggerType.PointerClick;
            entry_PointerDown.callback = new EventTrigger.TriggerEvent();
            UnityEngine.Events.UnityAction<BaseEventData> callback_PointerDown = new UnityEngine.Events.UnityAction<BaseEventData>(this.OnButtonDown);
            entry_PointerDown.callback.AddListener(callback_PointerDown);
            eventTrigger.triggers.Add(entry_PointerDown);
            EventTrigger.Entry entry_Drag = new EventTrigger.Entry();
            entry_Drag.eventID = EventTriggerType.Drag;
            entry_Drag.callback = new EventTrigger.TriggerEvent();
            UnityEngine.Events.UnityAction<BaseEventData> callback_Drag = new UnityEngine.Events.UnityAction<BaseEventData>(this.OnButtonDrag);
            entry_Drag.callback.AddListener(callback_Drag);
            eventTrigger.triggers.Add(entry_Drag); 
        }
    } 
    void OnDisable()
    {
        if (LvevlSelectScript._Instance != null)
            LvevlSelectScript._Instance.dorefresh -= RefreshIcon;
    }
    /// <summary>
    /// The button's EventTrigger takes the drag, so the pointer's vertical delta is added by hand
    /// to the transform three levels up, which scrolls the list. For example, a delta.y of 12
    /// raises that transform's local y by 12.
    /// </summary>
    public void OnButtonDrag(BaseEventData arg0)
    {
        transform.parent.parent.parent.localPosition += new Vector3(0, (arg0 as PointerEventData).delta.y, 0);
    }
    public void OnButtonDown(BaseEventData arg0)
    {
        // The event system's selected object is the clicked button, and its name is the level key
        // used by the level config.
        OnButtonOnclick(arg0.selectedObject.name);
    }

    public void OnButtonOnclick(string str)
    {
        // Onclick is set only at the end of RefreshIcon, so a click before the first refresh only
        // logs an error.
        if (Onclick != null)
        {
            BaseFramework.Singleton<BaseFramework.SoundManager>.GetInstance().PlayClipAtPoint(GameFramework.SoundGame.GetInstance().sfx_buttonnormal, this.transform.position, 1f);
            Onclick(str);
            PlayerPrefs.SetString("currentlevel", str);
            UnityForAndroid._instance.TouchGuanQia(str);
        }
        else
        {
            Udebug._instance.LogError("FourpicsScripts.56null");
        }
    }


    public void RefreshIcon()
    {
        // The count restarts on each refresh and drives the scrollbar size below.
        throughNumbers = 0;
        LvevlSelectScript.LevelConfig _levelConfig = new LvevlSelectScript.LevelConfig();
        foreach (var trans in fourpics)
        {
            // The level config is looked up by the button's name. A null config falls through to
            // the log branch.
            LvevlSelectScript._Instance.levelcon.TryGetValue(trans.GetChild(0).name, out _levelConfig);
            if (_levelConfig != null)
            {
                if (_levelConfig.isThrough == true)
                {
                    throughNumbers++;
                    trans.GetChild(0).GetComponent<Image>().sprite = UiManager._instance.bundle.assetBundle.LoadAsset<Sprite>(trans.GetChild(0).name);
                    // The Diamonds badge is added once. Later refreshes find it by name and skip
                    // this block.
                    if (trans.GetChild(0).FindChild("Diamonds") == null)
                    {
                        GameObject obj = Instantiate(Resources.Load("UI_Items/Diamonds")) as GameObject;
                        obj.transform.SetParent(trans.GetChild(0), false);
                        obj.name = "Diamonds";
                        obj.transform.localPosition = new Vector3(83, -84, 0);
                        int diamondM = PlayerPrefs.GetInt(trans.GetChild(0).name + "Diamonds", 0);
                        for (int i = 0; i < 3; i++)
                        {
                            // Bit i of the stored value marks diamond i+1. For example, 5 (binary
                            // 101) disables the background images of slots 1 and 3 and the filled
                            // image of slot 2, so two filled diamonds show.
                            if ((1 & diamondM) <= 0)
                            {
                                // 没有钻石
                                trans.GetChild(0).GetChild(0).FindChild("Diamond").FindChild("Image_" + (i + 1)).GetComponent<Image>().enabled = false;
                            }
                            else
                            {//有钻石
                                trans.GetChild(0).GetChild(0).FindChild("Diamond_bac").FindChild("Image_" + (i + 1)).GetComponent<Image>().enabled = false;
                            }
                            diamondM = diamondM >> 1;
                        }
                    }


                    trans.GetChild(0).GetComponent<Image>().SetNativeSize();
                }
                else if (LvevlSelectScript._Instance.CanUnLookUI(trans.GetChild(0).name))
                {
                    trans.GetChild(0).GetComponent<Image>().sprite = UiManager._instance.bundle.assetBundle.LoadAsset<Sprite>(trans.GetChild(0).name);
                    // The PlayerPrefs flag makes the unlock effect play only the first time a
                    // level becomes unlockable. Later refreshes skip straight to the pulse.
                    if (PlayerPrefs.GetInt(trans.GetChild(0).name + "hasbofanged", 0) == 0)    //判断是否进行过动画
                    {
                        Invoke("unlocklevelSound", 0.3f);
                        GameObject _levelOpen = Instantiate(Resources.Load("EffectPool/levelOpen2")) as GameObject;
                        _levelOpen.transform.SetParent(trans, false);
                        _levelOpen.transform.localPosition = new Vector3(0, 10, 0);
                        PlayerPrefs.SetInt(trans.GetChild(0).name + "hasbofanged", 1);

                        // The button is hidden while the effect plays. SetPicVisible shows it
                        // again after 1.2 s, and the unlock sound comes after 0.3 s.
                        trans.GetChild(0).gameObject.SetActive(false);
                        StartCoroutine("SetPicVisible", trans.GetChild(0).gameObject);
                    }

                    trans.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(198,202);
                    // The button pulses to 1.1 scale and back every 0.8 s with no end (-1 loops).
                    // Only the latest tweener is kept in the field.
                    tweener = trans.GetChild(0).transform.DOScale(new Vector3(1.1f, 1.1f, 1.0f), 0.8f).SetLoops(-1, LoopType.Yoyo).OnStart(() =>
                     {
                         trans.GetChild(0).GetComponent<Image>().sprite = UiManager._instance.bundle.assetBundle.LoadAsset<Sprite>(trans.GetChild(0).name);
                     }
                    );

                }
                else
                {
                    // A level that is neither cleared nor unlockable shows the shared LevelOff
                    // sprite.
                    trans.GetChild(0).GetComponent<Image>().sprite = UiManager._instance.bundle.assetBundle.LoadAsset<Sprite>("LevelOff");
                }
            }
            else
            {
                Debug.Log("null");
            }
            // Each cleared level adds 0.33 to the bar size, so 0 gives 0 and 3 gives 0.99.
            transform.parent.FindChild("Scrollbar").GetComponent<Scrollbar>().size = throughNumbers == 0 ? 0 : throughNumbers * 0.33f;
        }

        // The click callback is taken from the level-select singleton here, not in OnEnable.
        Onclick = LvevlSelectScript._Instance.OnclickLevel;
    }
    void OnDestroy()
    {
        tweener.Kill(true);
        }
    void unlocklevelSound()
    {
        BaseFramework.Singleton<BaseFramework.SoundManager>.GetInstance().PlayClipAtPoint(GameFramework.SoundGame.GetInstance().sfx_unlocklevel, this.transform.position, 1f);
    }


    /// <summary>
    /// Waits 1.2 s so the button reappears after the unlock effect instead of under it.
    /// </summary>
    IEnumerator SetPicVisible(GameObject pic)
    { 
        yield return new WaitForSeconds(1.2f);
        pic.SetActive(true);
    }
}
