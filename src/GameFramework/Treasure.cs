/*
 * Runs a treasure chest that belongs to a group of sibling chests under one parent, with a
 * CheckPoint on the grandparent. A Fruit chest opens when it is touched by an object tagged
 * PlayerHead and the game holds enough fruit, which opening spends. An Ad chest opens once an
 * AdControllerVideoFinished event arrives. Opening broadcasts PlayerOpenTreasure, and each other
 * chest with the same parent then disables itself.
 */
using System;
using BaseFramework;
using UnityEngine;

namespace GameFramework
{
    public class Treasure : MonoBehaviour
    {
        public enum Type
        {
            Fruit,
            Ad
        }

        public Type type;
        public Sprite openTreasure;
        public Sprite disableTreasure;
        public Sprite closeTreasure;

        private bool disabled;
        private bool opened;

        private GameObject rootCheckPoint;
        private Color32 originalColor;

        private GameController gameController;

        public int fruitToOpen = 20;

        // Use this for initialization
        void Start()
        {
            gameController = GameObject.Find("GameController").GetComponent<GameController>();

            // Requires the chest to sit two levels below an object that carries CheckPoint, whose
            // activated flag blocks opening.
            rootCheckPoint = transform.parent.parent.gameObject;
            originalColor = GetComponent<SpriteRenderer>().color;

            EventManager.StartListening("PlayerOpenTreasure", OnPlayerOpenTreasure);
        }

        // Update is called once per frame
        void Update()
        {
            // Re-evaluated every frame so the sprite follows the fruit count. With fruitToOpen 20,
            // 15 fruit shows the disabled sprite and 20 shows the closed one. Opened or disabled
            // chests keep their sprite.
            if (type == Type.Fruit && !disabled && !opened)
            {
                if (gameController.fruit < fruitToOpen)
                {
                    GetComponent<SpriteRenderer>().sprite = disableTreasure;
                }
                else
                {
                    GetComponent<SpriteRenderer>().sprite = closeTreasure;
                }
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "PlayerHead" && !rootCheckPoint.GetComponent<CheckPoint>().activated && !opened
                && !disabled)
            {
                if (type == Type.Fruit)
                {
                    // Exactly fruitToOpen is enough: opening a 20-fruit chest with 20 fruit leaves
                    // 0.
                    if (gameController.fruit >= fruitToOpen)
                    {
                        opened = true;

                        GetComponent<SpriteRenderer>().sprite = openTreasure;

                        //扣除水果
                        gameController.fruit -= fruitToOpen;

                        var evenObjFruitNumber = new EventInfo();
                        // Carries the reduced fruit count to UpdateFruit listeners.
                        evenObjFruitNumber.eventInteger.Add("Fruit", gameController.fruit);

                        //设置UIFruitText更新
                        EventManager.TriggerEvent("UpdateFruit", evenObjFruitNumber);

                        //设置使得同组的treasure不可用
                        var evenInfoPlayerJudgment = new EventInfo();
                        evenInfoPlayerJudgment.eventObject = gameObject;
                        EventManager.TriggerEvent("PlayerOpenTreasure", evenInfoPlayerJudgment);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // The chest only starts waiting for the video here; it opens when the event
                    // arrives.
                    EventManager.StartListening("AdControllerVideoFinished", OnAdControllerVideoFinished);
                }
            }
        }

        void OnPlayerOpenTreasure(EventInfo eventInfo)
        {
            // Every chest hears every PlayerOpenTreasure event, so this keeps only siblings of the
            // sender and skips the sender itself.
            if (eventInfo.eventObject != null &&
                eventInfo.eventObject.transform.parent == transform.parent
                && eventInfo.eventObject != gameObject)
            {
                disabled = true;
                GetComponent<SpriteRenderer>().sprite = disableTreasure;
            }
        }

        void OnAdControllerVideoFinished(EventInfo eventInfo)
        {
            opened = true;

            GetComponent<SpriteRenderer>().sprite = openTreasure;
            //设置使得同组的treasure不可用
            var evenInfoPlayerJudgment = new EventInfo();
            evenInfoPlayerJudgment.eventObject = gameObject;
            EventManager.TriggerEvent("PlayerOpenTreasure", evenInfoPlayerJudgment);

            // Unsubscribing stops a later video-finished event from reopening this chest and
            // broadcasting again.
            EventManager.StopListening("AdControllerVideoFinished", OnAdControllerVideoFinished);
        }
    }
}
