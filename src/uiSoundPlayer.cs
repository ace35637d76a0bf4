/*
 * Switches background music to the menu track when returning from a game and clears that flag. It
 * sets the music to null when destroyed.
 */
using UnityEngine;
using BaseFramework;
using GameFramework;

public class uiSoundPlayer : MonoBehaviour {
    void Start () {
        if(DontUnLoadScript.isFromGame)
        {
           Singleton<SoundManager>.GetInstance().ChangeBgMusic(Singleton<SoundGame>.GetInstance().music_menuName);
           DontUnLoadScript.isFromGame = false;
        }
    }

    void Update () {
        
    }

    void OnDestroy()
    { 
        if(Singleton<SoundManager>.GetInstance() != null)
          Singleton<SoundManager>.GetInstance().ChangeBgMusic(null);
    }
}
