/*
 * Adds fruit, clock and message displays to UIGameManager, driven by EventManager events. Start
 * finds and shows the Canvas, fills the fruit text from MyPlayerManager for the current campaign,
 * and subscribes handlers that rewrite the text objects from values in EventInfo. Retry clears the
 * campaign's saved progress and raises EnterMap, and Quit loads scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BaseFramework;
using UnityEngine.SceneManagement;

namespace GameFramework
{
    public class MyUIGameManager : UIGameManager
    {
        [Header("My UI")]
        public GameObject Canvas;
        public GameObject fruitImage;
        public GameObject fruitText;
        public GameObject messageText;
        public GameObject ForegroundTouchUI;

        public GameObject clockUI;
        public GameObject clockText;

        protected override void Start()
        {
            base.Start();
            if (Canvas == null)
                Canvas = GameObject.Find("Canvas");

            if (Canvas != null)
                Canvas.SetActive(true);

            // Campaign numbers start at 1, so campaign 1 reads index 0.
            fruitText.GetComponent<Text>().text = Singleton<MyPlayerManager>.GetInstance().playerFruitArray[Singleton<GameManager>.GetInstance().gameInformation.currentCampaign - 1].ToString() ;

            EventManager.StartListening("UpdateFruit",new UnityEngine.Events.UnityAction<EventInfo>(OnUpdateFruit));
            EventManager.StartListening("UpdateTime", new UnityEngine.Events.UnityAction<EventInfo>(OnUpdateTime));
            EventManager.StartListening("UpdateMessage", new UnityEngine.Events.UnityAction<EventInfo>(OnUpdateMessage));

            if (ForegroundTouchUI != null)
            {
            }
        }

        void Update()
        {

        }

        /// <summary>
        /// Replaces the base EndGame without calling it. It hides the option button, the pause
        /// popup and the clock.
        /// </summary>
        protected override void EndGame(EventInfo eventInfo)
        {
            optionButton.SetActive(false);
            pausePopup.SetActive(false);

            clockUI.SetActive(false);
        }

        private void OnUpdateTime(EventInfo eventInfo)
        {
            
            float timeRemainning;
            // If "Time" is absent, TryGetValue leaves 0, so the clock shows 0.
            eventInfo.eventFloat.TryGetValue("Time",out timeRemainning);
            if(clockText != null)
            {
                // The clock becomes visible on the first time update.
                clockUI.SetActive(true);
                clockText.GetComponent<Text>().text = timeRemainning.ToString();
            }
        }

        private void OnUpdateFruit(EventInfo eventInfo)
        {
            int fruit;
            eventInfo.eventInteger.TryGetValue("Fruit",out fruit);
            if(fruitText != null)
            {
                fruitText.GetComponent<Text>().text = fruit.ToString();
            }
        }

        private void OnUpdateMessage(EventInfo eventInfo)
        {
            string msg;
            eventInfo.eventString.TryGetValue("Msg",out msg);
            if(msg != string.Empty)
            {
                // Underscores become line breaks, so "Go_Right" shows on two lines. An empty
                // message hides the panel instead.
                msg = msg.Replace("_", "\n");
                messageText.SetActive(true);
                messageText.GetComponentInChildren<Text>().text = msg;
            }
            else
            {
                messageText.SetActive(false);
            }
        }

        public override void OnRetry()
        {
            Debug.Log("OnRetry");
            // Time scale goes back to normal before the map is re-entered.
            Time.timeScale = 1;
            // Checkpoint -1 matches the value used when nothing is saved, so the level restarts
            // from the beginning with 0 fruit.
            Singleton<MyPlayerManager>.GetInstance().UpdateCurrentCheckPoint(Singleton<GameManager>.GetInstance().gameInformation.currentCampaign - 1, -1);
            Singleton<MyPlayerManager>.GetInstance().UpdateFruit(Singleton<GameManager>.GetInstance().gameInformation.currentCampaign - 1, 0);
            EventManager.TriggerEvent("EnterMap",null);
        }

        public void Quit()
        {
            // Loads the scene with build index 0.
            SceneManager.LoadScene(0);
        }


    }
}
