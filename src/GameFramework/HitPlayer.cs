/*
 * Makes an enemy hitbox react to bullets, invincible players and player contact by raising events
 * or killing the enemy. Start finds the EnemysControlScript through CommonEnemy: from the parent
 * for objects whose name contains AttackP (none when the parent's name contains Frog), and from
 * the object itself otherwise. While enabled, the object listens for HitByJump and deactivates
 * itself when the event names it.
 */
using UnityEngine;
using BaseFramework;

namespace GameFramework
{
	public class HitPlayer : MonoBehaviour {
        public EnemysControlScript enemysControlScript;
		// Use this for initialization
		void Start () {
            if (gameObject.name.Contains("AttackP"))
            {
                if (!this.transform.parent.name.Contains("Frog"))
                {
                    enemysControlScript = new CommonEnemy().GetEnemyContent(this.transform.parent.gameObject);
                }
            }
            else {
                enemysControlScript = new CommonEnemy().GetEnemyContent(this.gameObject);
            }
		}

		void OnEnable(){
			EventManager.StartListening ("HitByJump", DoDis);
		}

		void OnDisable(){
			EventManager.StopListening ("HitByJump", DoDis);
		}

		void DoDis(EventInfo en)
		{
			// Events that name the parent do not deactivate a child hitbox here.
			if (en.eventObject==this.gameObject) {
				transform.gameObject.SetActive (false);
			}
		}

		void OnTriggerEnter2D(Collider2D other){
            
            if (other.gameObject.CompareTag("Bullet"))
            {
                //不让枪打死大嘴花

                if (this.transform.parent != null && this.transform.parent.name.Contains("Enemy_Nokonokoa"))
                {
                    // A bullet does not kill an enemy under an Enemy_Nokonokoa parent; that parent
                    // gets HitByJump with (5, 0), while other enemies die through DoDie when a
                    // control script was found.
                    EventInfo newEventInfo = new EventInfo();
                    if (this.transform.parent != null)
                    {
                        newEventInfo.eventObject = this.transform.parent.gameObject;
                    }
                    else
                    {
                        newEventInfo.eventObject = this.gameObject;
                    }
                    newEventInfo.eventFloat.Add("X", 5.0f);
                    newEventInfo.eventFloat.Add("Y", 0);
                    EventManager.TriggerEvent("HitByJump", newEventInfo);
                }
                else if(enemysControlScript!= null)
                {
                    enemysControlScript.DoDie();
                }
            }
            // A PlayerWudi collider raises HitByWudi for the parent, or for this object when it
            // has no parent.
            if (other.gameObject.CompareTag("PlayerWudi"))
            {
                EventInfo newEventInfo = new EventInfo();
                if (this.transform.parent != null)
                {
                    newEventInfo.eventObject = this.transform.parent.gameObject;
                }
                else
                {
                    newEventInfo.eventObject = this.gameObject;
                }
                newEventInfo.eventFloat.Add("X", 5.0f);
                newEventInfo.eventFloat.Add("Y", 0);
                EventManager.TriggerEvent("HitByWudi", newEventInfo);
            }
			if (other.gameObject.tag == "Player") {
				// Contact with the player is ignored while isInWuDi is set, after death or while
				// TimeStar is positive.
				if(!other.gameObject.GetComponent<PlayerController>().isInWuDi){
					if (other.gameObject.GetComponent<PlayerController>().alive) {
						if (other.gameObject.GetComponent<PlayerController>().TimeStar > 0f)
							return;
						// A rolling or playerwudi player defeats the enemy; under
						// Enemy_BlackPakkun or Enemy_Togezo parents only playerwudi does, and
						// rolling into them does nothing. Any other contact raises PlayerDie with
						// no event data.
						if (other.gameObject.GetComponent<PlayerController>().state == StateID.Roll || other.gameObject.GetComponent<PlayerController>().playerwudi) {
							EventInfo newEventInfo = new EventInfo();
							if (this.transform.parent != null)
							{
								newEventInfo.eventObject = this.transform.parent.gameObject;
							}
							else
							{
								newEventInfo.eventObject = this.gameObject;
							}
							newEventInfo.eventFloat.Add("X", 5.0f);
							newEventInfo.eventFloat.Add("Y", 0);
							if ((this.transform.parent != null && this.transform.parent.name.Contains("Enemy_BlackPakkun")) || (this.transform.parent != null && this.transform.parent.name.Contains("Enemy_Togezo"))) {
								if (other.gameObject.GetComponent<PlayerController>().playerwudi) {
									EventManager.TriggerEvent("HitByJump", newEventInfo);
								}
							} else {
								EventManager.TriggerEvent("HitByJump", newEventInfo);
							}
						} else {
							EventManager.TriggerEvent("PlayerDie", null);
						}
					}
				}
			}
		}
	}
}
