/*
 * Pickup that, on its first player contact, hides its sprite, raises PlayerEatLife with no event
 * data and destroys itself 0.2 seconds later; eaten blocks repeat triggers during that delay.
 */
using UnityEngine;
using System.Collections;
using BaseFramework;

namespace  GameFramework
{
	public class BonusLife : MonoBehaviour {
		public bool moving = false;
		public int value;
		bool eaten;
		void Start () {
		}
		void Update () {
		}

		void OnTriggerEnter2D(Collider2D other) {
			if (other.gameObject.tag == "Player" && !eaten)
			{
				eaten = true;
				GetComponent<SpriteRenderer>().enabled = false;
				StartCoroutine(FruitEffect());
				EventManager.TriggerEvent("PlayerEatLife", null);
			}
		}

		IEnumerator FruitEffect()
		{
			yield return new WaitForSeconds(0.2f);
			GameObjectUtil.Destroy(gameObject);
		}
	}
}
