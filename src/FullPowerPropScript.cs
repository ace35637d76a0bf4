/*
 * Pickup that, on touching the Player-tagged object, plays the gem sound, calls Player_Wudi on its
 * PlayerController and removes itself.
 */
using UnityEngine;
using BaseFramework;
using GameFramework;
public class FullPowerPropScript : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.CompareTag("Player")) {
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_gem, transform.position);
            other.transform.GetComponent<PlayerController>().Player_Wudi();
            Destroy(gameObject);
		}
	}
}
