/*
 * The bonus-run button. When a run reaches its end, EndColliderCheck switches it off with
 * setButtonEnable and hides the pause button with SetPauseButton. _Instance is the scene's
 * eagleButton, or one made on first use.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFramework;

namespace GameFramework
{
    public class eagleButton : Singleton<eagleButton>
    {
        public static eagleButton _Instance
        {
            get { return GetInstance(); }
        }

        public void setButtonEnable(bool enable)
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                button.interactable = enable;
            }
        }

        public void SetPauseButton(bool show)
        {
            // The same pause button PlayerController hides during the bonus run.
            GameObject pause = GameObject.Find("Canvas/UI/PlayingPanel (1)/Pause");
            if (pause != null)
            {
                pause.SetActive(show);
            }
        }
    }
}
