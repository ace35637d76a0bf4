/*
 * Runs the pause overlay shown during a level. Start freezes the game with timeScale 0 and sets
 * the music and sfx toggles from the "SoundOn" and "sfxSoundOn" prefs. The setters write those
 * prefs and ask SoundManager to re-read them. Quit costs a life, restores time and loads scene 0.
 * Continue shrinks the panel with an unscaled tween, then restores time and destroys the overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using BaseFramework;
using GameFramework;

public class PausePanelSvript : MonoBehaviour
{

    GameObject soundButton;
    GameObject sfxSoundButton;
    private void Start()
    {
        // Only Quit and Continue set timeScale back to 1.
        Time.timeScale = 0;
        transform.FindChild("Image").gameObject.SetActive(true);
        transform.FindChild("PauseForNativeAD").gameObject.SetActive(false);
        soundButton = transform.FindChild("Image").FindChild("bac").FindChild("Sound").FindChild("Toggle").gameObject;
        sfxSoundButton = transform.FindChild("Image").FindChild("bac").FindChild("sfxSound").FindChild("Toggle").gameObject;
        if (soundButton != null)
        {
            if (PlayerPrefs.GetInt("SoundOn", 1) == 1)
            {
                soundButton.GetComponent<Toggle>().isOn = true;
            }
            else
            {
                soundButton.GetComponent<Toggle>().isOn = false;
            }
        }
        // The click sound plays only when sfx is enabled.
        if (PlayerPrefs.GetInt("sfxSoundOn", 1) == 1)
        {
            sfxSoundButton.GetComponent<Toggle>().isOn = true;
            BaseFramework.Singleton<SoundManager>.GetInstance().PlayClipAtPoint(
                Singleton<SoundGame>.GetInstance().sfx_buttonnormal, this.transform.position);
        }
        else
        {
            sfxSoundButton.GetComponent<Toggle>().isOn = false;
        }
    }
    public void SetSound(bool bol)
    {
        UnityForAndroid._instance.CustonFullary("pause_btn_sound");
        BaseFramework.Singleton<SoundManager>.GetInstance().PlayClipAtPoint(
                Singleton<SoundGame>.GetInstance().sfx_buttonnormal, this.transform.position);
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
    public void SetSFXSound(bool bol)
    {
        if (bol)
        {
            PlayerPrefs.SetInt("sfxSoundOn", 1);
        }
        else
        {
            PlayerPrefs.SetInt("sfxSoundOn", 0);
        }
        BaseFramework.Singleton<SoundManager>.GetInstance().ReGetSound();
    }
    public void Soundlistener(bool bol)
    {
    }
    public void Quit()
    {
        // The life count is stored as a string that defaults to "5", so a first quit writes "4".
        PlayerPrefs.SetString("Current_Life", (int.Parse(PlayerPrefs.GetString("Current_Life", 5 + string.Empty)) - 1) + string.Empty);
        // Dropping to exactly 4 is the first loss from a full count. It records when recovery
        // started and turns on the canTime flag.
        if (int.Parse(PlayerPrefs.GetString("Current_Life")) == 4)
        {
            PlayerPrefs.SetInt("BeginRecover", TimeUtils.ConvertDateTimeInt(System.DateTime.Now));
            PlayerPrefs.SetInt("canTime", 1);
        }
        UiManager.model = 2;
        UnityForAndroid._instance.CustonFullary("pause_btn_quit");
        DontUnLoadScript.isFromGame = true;
        BaseFramework.Singleton<SoundManager>.GetInstance().PlayClipAtPoint(
                Singleton<SoundGame>.GetInstance().sfx_buttonnormal, this.transform.position);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        UnityForAndroid._instance.CloseFBBanner();
        // Restored before the load so the new scene does not start frozen.
        Time.timeScale = 1;
        SceneManager.LoadSceneAsync(0);
        UnityForAndroid._instance.CloseNativeAD();

    }
    public void Continue()
    {
        UnityForAndroid._instance.CloseNativeAD();
        // Re-enables the in-game touch controls.
        PlayingPanenScript._instance.TouchCtrl.SetActive(true);
        BaseFramework.Singleton<SoundManager>.GetInstance().PlayClipAtPoint(
                Singleton<SoundGame>.GetInstance().sfx_buttonnormal, this.transform.position);
        // SetUpdate(true) runs the tween on unscaled time. At timeScale 0 a scaled tween would
        // never finish, so OnComplete would never unpause.
        DG.Tweening.Tweener ts = transform.FindChild("Image").FindChild("bac").DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.2f).SetUpdate(true);
        ts.OnComplete(() =>
        {
            Debug.Log("continue");
            Time.timeScale = 1;
            Destroy(this.gameObject);
        });
    }
}
