/*
 * Counts down a 30-minute stamina refill period each frame, calls Timeover whenever it runs out,
 * and then restarts the count. The lazily found instance registers itself with DontUnLoadScript at
 * Start.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// 用来计时的脚本，恢复体力值
/// </summary>
public class TimerScript : MonoBehaviour {

    private float time_add_hp = 30.0f * 60;//恢复体力时间（时间单位是秒）

    public Action Timeover = null;// 回调开关同一个时间

    private static TimerScript _TimerScript = null;

    public static TimerScript _instance {
        get {
            if (_TimerScript == null) {
                _TimerScript = FindObjectOfType<TimerScript>();
            }
            return _TimerScript;
        }
    }

    // Use this for initialization
    void Start() {
        DontUnLoadScript._Instance.AddInstance(_instance);
    }

    // Update is called once per frame
    void Update() {
        time_add_hp -= Time.deltaTime;
        // With no Timeover assigned, the countdown keeps falling below zero, so the callback fires
        // on the first frame after one is set.
        if (time_add_hp <= 0 && Timeover != null) {
            Timeover();

            time_add_hp = 30.0f * 60;
        }
    }
}
