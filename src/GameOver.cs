/*
 * Goal collider for the Player-tagged object. When the saved currentlevel is "0,0" it closes the
 * screen and loads scene 0 after 0.5 s. Otherwise it marks the win and advances the session.
 */
using UnityEngine;
using GameFramework;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {
    private bool isfinished;
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            if(PlayerPrefs.GetString("currentlevel") == "0,0")
            {
                DontUnLoadScript.isFromGame = true;
                UiManager._instance.ClosePingmu();
                Invoke("ChangeUIScene",0.5f);
            }
            else
            {
                // isfinished keeps repeated contacts from advancing more than one session.
                if (!isfinished)
                {
                    other.gameObject.GetComponent<PlayerController>().isGameWin = true;
                    GameController.Instance.changeToNextSession();
                    isfinished = true;
                }
            }
        }
    }
    public void ChangeUIScene()
    {
        UnityForAndroid._instance.CloseFBBanner();
        SceneManager.LoadScene(0);
    }
}
