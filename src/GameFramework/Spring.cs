/*
 * Caches the Player's PlayerController and Rigidbody2D at Start and subscribes to the SensePlayer
 * event, whose handler here does nothing. ResetActivated waits cooldown seconds, then clears both
 * this spring's activated flag and the player's springInteracted flag.
 */
using System.Collections;
using BaseFramework;
using UnityEngine;

namespace GameFramework
{
    public class Spring : MonoBehaviour
    {
        public enum SpringType
        {
            HORIZONTAL,
            VERTICAL
        }

        public SpringType type;
        public float cooldown;
        
        public Vector2 force;

        private PlayerController playerController;
        private Rigidbody2D playerBody2D;

        private bool activated;

        // Use this for initialization
        void Start()
        {
            // Needs an active object named Player when Start runs, because GameObject.Find returns
            // null otherwise and the next two lines throw.
            var player = GameObject.Find("Player");
            playerController = player.GetComponent<PlayerController>();
            playerBody2D = player.GetComponent<Rigidbody2D>();

            EventManager.StartListening("SensePlayer", OnSensePlayer);
        }

        // Update is called once per frame
        void Update()
        {
        }

        void OnSensePlayer(EventInfo eventInfo)
        {
        }

        IEnumerator ResetActivated()
        {
            yield return new WaitForSeconds(cooldown);

            activated = false;
            playerController.springInteracted = false;
        }
    }
}
