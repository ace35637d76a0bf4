/*
 * Launch block reached by physical collision: on contact with the player it plays any Active
 * animation and tweens the player's x to the block's x over one second. When the SensePlayer event
 * names this object, it sets the player to horizontal running speed, adds force and marks
 * springInteracted until cooldown seconds later, when ResetActivated clears it.
 */
using UnityEngine;
using System.Collections;
using BaseFramework;
using DG.Tweening;

namespace GameFramework
{
	public class BlockJumpUp : MonoBehaviour
	{
		public SpringType type;
		public float cooldown;
		public Vector2 force;
		PlayerController playerController;
		Rigidbody2D playerBody2D;
		bool activated;

		bool Touched;
		public enum SpringType
		{
			Forward,
			Backward,
		}

		void Start () {
			GameObject player = GameObject.Find("Player");
			playerController = player.GetComponent<PlayerController>(); 
			playerBody2D = player.GetComponent<Rigidbody2D>();
			EventManager.StartListening("SensePlayer", OnSensePlayer);
		}
		
		void Update () {
		}

		void OnCollisionEnter2D(Collision2D other) {
			if (Touched)
			{
				return;
			}
            if (other.gameObject.tag == "Player")
			{
                var animator = GetComponent<Animator>();
                if (animator != null)
                {
                    animator.SetTrigger("Active");
                }
                GameObject player = GameObject.Find("Player");
                player.transform.DOMoveX(transform.position.x, 1);

                if (!playerController.springInteracted)
				{
				}
			}
		}
		void OnCollisionExit2D(Collision2D other)
		{
		}
        void OnSensePlayer(EventInfo eventInfo)
        {
            if (gameObject != eventInfo.eventObject)
                return;
                playerBody2D.velocity = new Vector2((int)playerController.direction * playerController.speedX, 0f);
                playerBody2D.AddForce(force);
            // The coroutine runs on this block, so deactivating or destroying the block before
            // cooldown ends leaves springInteracted set.
            StartCoroutine(ResetActivated());
            playerController.springInteracted = true;
          }

		IEnumerator ResetActivated()
		{
			yield return new WaitForSeconds(cooldown);
			activated = false;
			playerController.springInteracted = false;
		}
	}
}
