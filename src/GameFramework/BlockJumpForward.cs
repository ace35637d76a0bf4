/*
 * Spring block that pushes the player with an impulse of force. A click is latched in Update and
 * spent while the player stays in the trigger, and a click in the same frame the player leaves
 * also fires it. On entry the block dips 0.1 units, snaps back and plays any Active animation.
 * When the SensePlayer event names this object and activated is false, the player is set to
 * running speed with no vertical velocity and force is added.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using BaseFramework;

namespace GameFramework
{
	public class BlockJumpForward : MonoBehaviour
	{
		public SpringType type;
		public float cooldown;
		public Vector2 force;
		PlayerController playerController;
		Rigidbody2D playerBody2D;
		public bool activated;

		bool Touched;
		bool clicked;
		GameObject player;


		void Start () {
            player =  GameObject.Find("Player");
            playerController = player.GetComponent<PlayerController>(); 
			playerBody2D = player.GetComponent<Rigidbody2D>();
			EventManager.StartListening("SensePlayer", OnSensePlayer);
		}

		/// <summary>
		/// The click is latched because OnTriggerStay2D runs on the physics step, which may not run
		/// in the frame the click is reported.
		/// </summary>
		void Update () {
			if (Input.GetMouseButtonDown(0))
				clicked = true;
		}

		void OnTriggerEnter2D(Collider2D other) {
			if (Touched)
			{
				return;
			}
            if (other.gameObject.tag == "Player")
			{
				activated = false;
				// Clearing the latch discards any click made before the player arrived.
				clicked = false;
				transform.DOMoveY(transform.position.y - 0.1f, 0.01f).OnComplete(() => {
					transform.DOMoveY(transform.position.y + 0.1f, 0f);
				});

                var animator = GetComponent<Animator>();
                if (animator != null)
                {
                    animator.SetTrigger("Active");
                }

                if (!playerController.springInteracted&&type == SpringType.Backward)
				{


				}
			}
		}
			void OnTriggerStay2D(Collider2D collision)
		{
            if (	collision.gameObject.tag == "Player" 	&& clicked)
            {
                clicked = false;
                collision.gameObject.GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
            }
		}
		void OnTriggerExit2D(Collider2D collision)
		{
            if (collision.gameObject.tag == "Player" && Input.GetMouseButtonDown(0) )
            {
                collision.gameObject.GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
            }
		}

		void OnSensePlayer(EventInfo eventInfo)
		{
			if (activated || gameObject != eventInfo.eventObject)
			{
				return;
			}

			// Direction cast to int gives the sign of the speed: direction 1 with speedX 5 gives
			// velocity (5, 0).
			playerBody2D.velocity = new Vector2((int)playerController.direction * playerController.speedX, 0f);
			playerBody2D.AddForce(force);
		}

		IEnumerator ResetActivated()
		{
			yield return new WaitForSeconds(cooldown);
			activated = false;
			playerController.springInteracted = false;
		}
	    public enum SpringType
		{
			Forward,
			Backward,
			up,
		}
	}
}
