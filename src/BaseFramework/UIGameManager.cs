/*
 * Base of a level's UI manager: Start listens for "EndGame". Subclasses give EndGame and OnRetry
 * their work.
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
        }

        public virtual void OnRetry()
        {
        }
    }
}
