/*
 * Hit box on a child of a flying enemy. A Player collision bounces the player and kills the enemy,
 * and a bullet trigger kills it as well. A PlayerWudi trigger raises HitByWudi instead. Dying
 * destroys the parent enemy object after 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using BaseFramework;
using UnityEngine;

public class FlyEHitByJump : MonoBehaviour {
    private GameObject player;
    private bool isDie;
	// Use this for initialization
	void Start () {
        player = GameObject.Find("Player");
	}
	
	private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.CompareTag("Player") && !isDie)
        {
            // isDie keeps further contacts in the 0.5 s before destruction from bouncing the
            // player again.
            isDie = true;
            collision.gameObject.GetComponent<PlayerController>().PopByMonster();
            transform.parent.GetComponent<GameFramework.HitPlayer>().enemysControlScript.DoDie();
            StartCoroutine(MoveAndDie());
        }
    }
    private IEnumerator MoveAndDie()
    {
        yield return new WaitForSeconds(0.5f);
        // Destroys the parent, so this object must sit under the enemy root.
        Destroy(transform.parent.gameObject);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Bullet")
        {
            transform.parent.GetComponent<GameFramework.HitPlayer>().enemysControlScript.DoDie();
            StartCoroutine(MoveAndDie());
        }
        if (other.gameObject.CompareTag("PlayerWudi"))
        {
            EventInfo eventInfo = new EventInfo();
            // Falls back to this object when unparented, so listeners always receive an object; 5
            // and 0 travel as floats under the keys X and Y.
            if(transform.parent != null)
            {
                eventInfo.eventObject = transform.parent.gameObject;
            }
            else
            {
                eventInfo.eventObject = gameObject;
            }
            eventInfo.eventFloat.Add("X", 5.0f);
            eventInfo.eventFloat.Add("Y", 0.0f);
            EventManager.TriggerEvent("HitByWudi", eventInfo);
        }
    }
}
