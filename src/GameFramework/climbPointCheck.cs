/*
 * Announces a climbing spot: when a collider tagged PlayerClimb enters the trigger, it raises
 * "ReadyToClimb" through EventManager with this object as eventObject, so listeners know which
 * spot was reached.
 */
using UnityEngine;
using GameFramework;
using BaseFramework;

namespace GameFramework
{
    [ExecuteInEditMode]
    public class climbPointCheck : MonoBehaviour
    {
        public bool PauseGame = false;
        public string Messages = string.Empty;
        private bool Touched = false;

        private PlayerController playerController = null;
        private Rigidbody2D playerBody2D = null;

        // Use this for initialization
        void Start()
        {
            // GameObject.Find returns null when no active object is named Player, and GetComponent
            // on it would then throw.
            GameObject playerObject = GameObject.Find("Player");
            playerController = playerObject.GetComponent<PlayerController>();
            playerBody2D = playerObject.GetComponent<Rigidbody2D>();
        }

        void Update()
        {
        }

        private void OnTriggerEnter2D(Collider2D other)
        {

            if (other.gameObject.tag == "PlayerClimb")
            {
                EventInfo eventInfo = new EventInfo();
                eventInfo.eventObject = transform.gameObject;
                EventManager.TriggerEvent("ReadyToClimb", eventInfo);
            }
        }
    }
}
