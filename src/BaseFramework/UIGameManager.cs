/*
 * Base of a level's UI manager. Start listens for "EndGame", on which EndGame hides the option
 * button and the pause popup; OnRetry lets time run again. Subclasses extend all three.
 */
using UnityEngine;

namespace BaseFramework
{
    public class UIGameManager : MonoBehaviour
    {
        public GameObject optionButton;
        public GameObject pausePopup;

        protected virtual void Start()
        {
            EventManager.StartListening("EndGame", EndGame);
        }

        protected virtual void EndGame(EventInfo eventInfo)
        {
            if (optionButton != null)
            {
                optionButton.SetActive(false);
            }
            if (pausePopup != null)
            {
                pausePopup.SetActive(false);
            }
        }

        public virtual void OnRetry()
        {
            Time.timeScale = 1;
        }
    }
}
