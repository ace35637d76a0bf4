/*
 * When the player enters its trigger, starts this object's MovingAlongPath and makes the player a
 * child so it rides along. Leaving the trigger detaches the player.
 */
using UnityEngine;

namespace GameFramework
{
    public class BlockJumpDisappe : MonoBehaviour
    {
        PlayerController playerController;
        Rigidbody2D playerBody2D;

        void Start()
        {
            GameObject player = GameObject.Find("Player");
            playerController = player.GetComponent<PlayerController>();
            playerBody2D = player.GetComponent<Rigidbody2D>();
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                this.GetComponent<MovingAlongPath>().KickStart();
                // Passing true as worldPositionStays keeps the player's world position unchanged
                // when it is reparented.
                playerController.transform.SetParent(transform, true);
            }
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                playerController.transform.parent = null;
            }
        }


    }
}
