/*
 * Runs the level countdown shown on the HUD, and kills the player when time runs out. Each timer
 * ticks once for every second of time gathered in FixedUpdate. When UiManager.model is 2, the main
 * timer counts down in countText; it flashes at 30 seconds or less, and below 10 it shows a number
 * sprite and plays a sound. In any other mode a separate bonus timer counts down instead, shown
 * through bonusText's PropsStateScript. When either timer reaches zero, a "PlayerDie" event is
 * fired with DieImmediate set, and SetEnable hides the sprite one second later.
 */
using BaseFramework;
using GameFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICountDown : MonoBehaviour
{
    /// <summary>
    /// Finds an instance in the scene if none is stored yet; Start stores itself only when the slot
    /// is still empty.
    /// </summary>
    public static UICountDown _Instance
    {
        get
        {
            if (_ins == null)
            {
                _ins = FindObjectOfType<UICountDown>();
            }
            return _ins;
        }
    }

    public Text countText;
    public GameObject bonusText;
    public Image image;
    public bool die4CountTime = false;
    private float limitedTime = 240.0f;
    private float bonusTime = 20.0f;
    private float bonusLimitTime;
    private float currentTime;
    /// <summary>
    /// Whole seconds that have passed; currentTime is always worked out as limitedTime minus this
    /// value.
    /// </summary>
    private int pastTime;
    /// <summary>
    /// These two fields gather fixed-step time until one second has passed, for the main and bonus
    /// timers.
    /// </summary>
    private float index;
    private float bonuesIndex;
    private CameraController cameraController;
    private bool pause = false;
    private PropsStateScript state;
    public Dictionary<string, Level> levescon;
    private static UICountDown _ins = null;
    public Level lel;

    public bool canstopTime;//在跳关的时候是否停止倒计时
    void Awake()
    {
        // If no level config matches the key, lel stays null and the default of 240 seconds is
        // kept; for example, a limit of 180 plus a NormalTime skill of 20 gives 200.
        string str = PlayerPrefs.GetString("currentlevel");
        levescon = UiManager._instance.levelcon.GetActorConfig_Dic();
        levescon.TryGetValue(str, out lel);
        if (lel != null)
        {
            limitedTime = lel.LimitedTime + SkillManager._Instance.GetSkillInfo(SkillManager.SkillEnum.NormalTime).GetCurrentSkillNum();
        }
        bonusTime = SkillManager._Instance.GetSkillInfo(SkillManager.SkillEnum.RunModelTime).GetCurrentSkillNum();
        // Holds the full bonus time, used to refill the timer and as the divisor for the fill
        // ratio.
        bonusLimitTime = bonusTime;
    }

    void Start()
    {
        if (_ins == null)
        {
            _ins = this;
        }
        currentTime = limitedTime;
        cameraController = Camera.main.GetComponent<CameraController>();
        state = bonusText.GetComponent<PropsStateScript>();
    }

    public float GetNestTime()
    {
        return currentTime;
    }

 
    void OnEnable()
    {
        canstopTime = false;
    }
    void SetUI(int time)
    {
        // While canstopTime is set, neither the elapsed seconds nor the display change, so those
        // seconds are not counted; OnEnable clears the flag.
        if (canstopTime)
            return;

        pastTime += time;
        currentTime = limitedTime - pastTime;
        countText.text = currentTime.ToString();
    }
    /// <summary>
    /// 增加时间后UI立即生效
    /// </summary>
    /// <param name="_time"></param>
    public void AddTime(float _time, bool isfailed =  false)
    {
        // The failed path only lowers pastTime, so currentTime and the text update on the next
        // tick; the normal path refreshes at once, for example limit 240 with 100 seconds passed,
        // plus 30, shows 170.
        if (isfailed)
        {
            pastTime -= (int)_time;
            return;
        }
        limitedTime += _time;
        SetUI(0);
        die4CountTime = false;

    }

    public void CountPause(bool _isPause)
    {
        pause = _isPause;
    }

    public bool GetPause()
    {
        return pause;
    }

    void FixedUpdate()
    {
        if (pause)
            return;

        //游戏进行中监测主角存活时间
        if (currentTime <= 0.0f)
        {
            PlayerDieImmediate();
            return;
        }

        //闪烁效果
        if (UiManager.model == 2)
        {
            // Coming back to mode 2 restores the main display and refills the bonus timer.
            if (!countText.gameObject.activeSelf)
            {
                countText.gameObject.SetActive(true);
                bonusText.SetActive(false);
                bonusTime = bonusLimitTime;
            }
            if (bonusText.activeSelf)
                bonusText.SetActive(false);
            index += Time.fixedDeltaTime;
            if (index >= 1.0f)
            {
                SetUI(1);
                // Blink restarts each second at 30 or below, each run changing the text's size and
                // colour for half a second.
                if (currentTime <= 30.0f)
                {
                    StartCoroutine("Blink");
                }
                if (currentTime < 10.0f)
                {
                    if (!image.enabled)
                    {
                         
                        image.enabled = true;
                    }
                    // The sprite path is built from the remaining seconds, so 9 loads "count/9".
                    image.sprite = Resources.Load("count/" + currentTime, typeof(Sprite)) as Sprite;
                    SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_countdown, transform.position, 1f);
                }
                else
                {
                    if (image.enabled)
                        image.enabled = false;
                }
                index = 0.0f;
            }
        }
        else
        {
            countText.gameObject.SetActive(false);
            bonusText.SetActive(true);
            
            bonuesIndex += Time.fixedDeltaTime;
            if (bonuesIndex >= 1.0f)
            {
                // The bonus timer loses one per second and its fill is the remaining share, for
                // example 15 of 20 gives 0.75.
                bonusTime--;
                state.SetAmont(bonusTime/bonusLimitTime);
                bonuesIndex = 0.0f;
                if (bonusTime <= 0.0f)
                {
                    bonusText.SetActive(false);
                    Debug.Log("RunModeltime Die");
                    EventInfo evInfo = new EventInfo();
                    evInfo.eventBool.Add("DieImmediate", true);
                    EventManager.TriggerEvent("PlayerDie", evInfo);
                    Invoke("SetEnable", 1.0f);
                }

                if (bonusTime < 10.0f && bonusTime >= 0.0f)
                {
                    if (!image.enabled)
                        image.enabled = true;
                    image.sprite = Resources.Load("count/" + bonusTime, typeof(Sprite)) as Sprite;
                    SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_countdown, transform.position, 1f);
                }
            }
        }
    }

    IEnumerator Blink()
    {
        countText.fontSize = 52;
        countText.color = new Color(255.0f, 0.0f, 0.0f);

        yield return new WaitForSeconds(0.5f);
        countText.fontSize = 50;
        countText.color = new Color(255.0f, 255.0f, 255.0f);
    }

    //时间到立即死亡
    void PlayerDieImmediate()
    {
        // Marks a death caused by the main timer; AddTime clears this flag.
        die4CountTime = true;
        EventInfo evInfo = new EventInfo();
        evInfo.eventBool.Add("DieImmediate", true);
        EventManager.TriggerEvent("PlayerDie", evInfo);
        Invoke("SetEnable", 1.0f);
    }
    void OnDestory()
    {
        StopCoroutine("Blink");
    }

    void SetEnable()
    {
        // Runs through Invoke one second after a death to hide the countdown sprite.
        image.enabled = false;
    }
}
