/*
 * Hides its own sprite and keeps the parent's AutoMoveDirection disabled until an object tagged
 * Player enters this trigger, then enables it.
 */
using BaseFramework;
using UnityEngine;

namespace GameFramework
{
    public class TriggerKiller : MonoBehaviour
    {
        private AutoMoveDirection autoMove;

        public int Distance = 5;

        // Use this for initialization
        void Start()
        {
            transform.GetComponent<SpriteRenderer>().enabled = false;
            autoMove = transform.parent.GetComponent<AutoMoveDirection>();
            // If the parent has no AutoMoveDirection, the trigger has nothing to start.
            if (autoMove != null)
            {
                autoMove.enabled = false;
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                if (autoMove != null)
                {
                    autoMove.enabled = true;
                }
            }
        }
    }
}
