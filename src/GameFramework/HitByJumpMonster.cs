/*
 * Decides how a monster reacts when the player lands on it or touches it. Start caches the
 * monster's physics body, box or circle collider and health, and finds the player object by the
 * name Player. CastRayAbove fans upward rays across the collider's top edge; a rolling player's
 * foot raises HitByRoll, otherwise the first player body that is not rising goes to Hitting, which
 * zeroes the player's vertical speed and raises a hit event, with a cooldown held in activated.
 * OnCollisionEnter2D handles body contact, showing a pooled effect and raising HitByJump, and
 * blocks repeat contacts for 0.1 s through alreadyDead.
 */
using UnityEngine;
using System.Collections;
using BaseFramework;

namespace GameFramework
{

	public class HitByJumpMonster : MonoBehaviour
	{
		/// <summary>
		/// Only colliders on these layers are tested by the upward rays.
		/// </summary>
		public LayerMask playerMask;
		/// <summary>
		/// Seconds before a stomped monster can be stomped again.
		/// </summary>
		public float cooldownTime = 0.2f;
		public int numberOfRay = 5;
		public float rayLength = 0.6f;
		/// <summary>
		/// Upward force applied to the player, instead of a hit event, when a monster tagged
		/// Monster10 is stomped.
		/// </summary>
		[Header("For Monster 10")]
		public float forceStrength;

		private Rigidbody2D body2D;
		private Collider2D collider2Ds;
		/// <summary>
		/// True during the cooldown after Hitting; CastRayAbove does nothing while it is set.
		/// </summary>
		private bool activated;
		private MonsterHealth monsterHealth;
		private bool isHitByRoll;
		private PlayerController controller;
		private Vector2 monsterDeadPlayerForce;
		private GameObject touchEnemyeff;

		// Use this for initialization
		void Start()
		{
			body2D = GetComponent<Rigidbody2D>();
			// Uses the box collider when present, else the circle collider; the ray fan needs one
			// of them.
			if(GetComponent<BoxCollider2D>()!=null){
				collider2Ds = GetComponent<BoxCollider2D>();
			}else{
				collider2Ds = GetComponent<CircleCollider2D>(); 
			}
			monsterHealth = GetComponent<MonsterHealth>();
			monsterDeadPlayerForce = GameObject.Find ("Player").GetComponent <GameNumPool>().monsterDeadPlayerForce;
			controller = GameObject.Find ("Player").GetComponent<PlayerController>();
		}

		void CastRayAbove()
		{
			if (!activated)
			{
				if (monsterHealth!=null && monsterHealth.alive == false)
					return;

				bool hit = false;
				int ii = 0;
				isHitByRoll = false;

                // Both corners are moved by one frame of the monster's own velocity, so the rays
                // start where the top edge will be.
                Vector2 left = new Vector2(collider2Ds.bounds.min.x + body2D.velocity.x * Time.deltaTime, collider2Ds.bounds.max.y + body2D.velocity.y * Time.deltaTime);
                Vector2 right = new Vector2(collider2Ds.bounds.max.x + body2D.velocity.x * Time.deltaTime, collider2Ds.bounds.max.y + body2D.velocity.y * Time.deltaTime);

                RaycastHit2D[] rayResult = new RaycastHit2D[numberOfRay];
                for (int i = 0; i < numberOfRay; i++)
                {
                    // With the default 5 rays, t is 0, 0.25, 0.5, 0.75 and 1: both top corners and
                    // three evenly spaced points between them.
                    Vector2 lerpVector = Vector2.Lerp(left, right, i / (float)(numberOfRay - 1));

                    rayResult[i] = Physics2D.Raycast(lerpVector, Vector2.up, rayLength, playerMask);

                    Debug.DrawRay(new Vector3(lerpVector.x, lerpVector.y, 0), new Vector3(0, rayLength, 0), Color.black);

                    if (rayResult[i])
                    {
                        var target = rayResult[i].collider.gameObject;
                        controller = target.GetComponentInParent<PlayerController>();
                        var targetRigidbody = target.GetComponent<Rigidbody2D>();
                        // A hit on a PlayerFoot collider is noted even if no ray ends the loop; it
                        // is checked before the stomp below.
                        if (rayResult[i].collider.tag == "PlayerFoot")
                        {
                            isHitByRoll = true;
                        }

                        if (targetRigidbody != null)
                        {
                            // Only a player that is falling or still counts; the first such ray
                            // ends the search and ii keeps its index.
                            if (targetRigidbody.velocity.y <= 0)
                            {
                                hit = true;
                                ii = i;
                                break;
                            }
                        }
                    }
                }

                // A foot hit while the player's state machine is in Roll raises HitByRoll and
                // skips the stomp.
                if (isHitByRoll && controller.fsm.CurrentState.ID == StateID.Roll)
                {
                    EventInfo newEventInfo = new EventInfo();
                    newEventInfo.eventObject = this.gameObject;
                    EventManager.TriggerEvent("HitByRoll", newEventInfo);
                    return;
                }

				if (hit)
				{
                    var targetTmp = rayResult[ii].collider.gameObject;
                    Hitting(targetTmp,false);
                }
			}
		}

		public void Hitting(GameObject player,bool SuperStrength)
		{
			// Monsters tagged Monster1 never start the cooldown, so they can be stomped on every
			// check.
			if (this.gameObject.tag != "Monster1") {
				activated = true;
				StartCoroutine (ResetActivated ());
			}
            Rigidbody2D targetRigidbody = player.GetComponent<Rigidbody2D>();

            if (targetRigidbody != null)
            {
                PlayerController playerController = player.GetComponent<PlayerController>();
                //player's velocity y= 0 due to hitting by jump
                targetRigidbody.velocity = new Vector2(targetRigidbody.velocity.x, 0);

                // Because y was just zeroed, the Y sent in every event below is 0. Passing
                // SuperStrength true raises HitByJump, false raises HitByJumpHard; CastRayAbove
                // passes false.
                if (playerController.TimeStar > 0f)
                {
                    EventInfo newEventInfo = new EventInfo();
                    newEventInfo.eventObject = this.gameObject;
                    newEventInfo.eventFloat.Add("X", targetRigidbody.velocity.x);
                    newEventInfo.eventFloat.Add("Y", targetRigidbody.velocity.y);
                    if (SuperStrength)
                    {
                        EventManager.TriggerEvent("HitByJump", newEventInfo);
                    }
                    else
                    {
                        EventManager.TriggerEvent("HitByJumpHard", newEventInfo);
                    }
                }
                else if (player.GetComponent<PlayerController>().alive)
                {
					// With no star time, a Monster10 pushes the player up by forceStrength and
					// raises no event; while TimeStar is positive it gets the event like any
					// monster.
					if (this.gameObject.tag != "Monster10") {
						EventInfo newEventInfo = new EventInfo ();
						newEventInfo.eventObject = this.gameObject;
						newEventInfo.eventFloat.Add ("X", targetRigidbody.velocity.x);
						newEventInfo.eventFloat.Add ("Y", targetRigidbody.velocity.y);
						if (SuperStrength) {
							EventManager.TriggerEvent ("HitByJump", newEventInfo);
						} else {
							EventManager.TriggerEvent ("HitByJumpHard", newEventInfo);
						}
					}else{
						targetRigidbody.AddForce (new Vector2 (0, forceStrength));
					}
                }
            }
		}

		IEnumerator ResetActivated()
		{
			yield return new WaitForSeconds (cooldownTime);
			this.activated = false;
		}

		//Used by monster10 deal with stiking player.
		void OnCollisionEnter2D (Collision2D collision)
		{
			if(collision.gameObject.tag == "Player"){
				// alreadyDead is set below for 0.1 s, so contacts in that window are ignored.
				if(collision.gameObject.GetComponent<PlayerController>().alreadyDead){
					return;
				}
				touchEnemyeff = EffectsPool._instance.GetTouchEnemyEffect ();
				if(touchEnemyeff!=null){
					touchEnemyeff.SetActive (true);
					touchEnemyeff.transform.position = this.transform.position + new Vector3(0,0.5f,0);
				}
				// DestroyTouchEnemyEffect returns whatever touchEnemyeff holds one second later.
				Invoke ("DestroyTouchEnemyEffect", 1f);
				// With playerwudi on, collisions between the player and this monster are turned
				// off and HitByJump is sent with a fixed (5, 0).
				if (collision.gameObject.GetComponent<PlayerController> ().playerwudi) {
					if (this.gameObject.GetComponent<Collider2D> () != null) {
						Physics2D.IgnoreCollision (collision.gameObject.GetComponent<Collider2D> (), this.gameObject.GetComponent<Collider2D> (), true);
					}
					EventInfo newEventInfo = new EventInfo ();
					newEventInfo.eventObject = this.gameObject;
					newEventInfo.eventFloat.Add ("X", 5.0f);
					newEventInfo.eventFloat.Add ("Y", 0);
					EventManager.TriggerEvent ("HitByJump", newEventInfo);
				} else {
					collision.gameObject.GetComponent<PlayerController> ().PopByMonster ();
					//the player's force is from the monster's velocity.
					EventInfo newEventInfo = new EventInfo ();
					newEventInfo.eventObject = this.gameObject;
					newEventInfo.eventFloat.Add ("X", collision.gameObject.GetComponent<Rigidbody2D> ().velocity.x);
					newEventInfo.eventFloat.Add ("Y", collision.gameObject.GetComponent<Rigidbody2D> ().velocity.y);
					EventManager.TriggerEvent ("HitByJump", newEventInfo);
				}
				//防止鲁棒性测试
				collision.gameObject.GetComponent<PlayerController>().alreadyDead = true;
				Invoke ("resetAlreadyDead", 0.1f);
			}
		}
		//剔除鲁棒性测试
		void resetAlreadyDead()
		{
			// Clears the flag on the object named Player, not on the object that collided.
			GameObject.Find ("Player").GetComponent<PlayerController> ().alreadyDead = false;
		}

		void DestroyTouchEnemyEffect()
		{
			EffectsPool._instance.DestroyTouchEnemyEffect (touchEnemyeff);
		}
	}
}
