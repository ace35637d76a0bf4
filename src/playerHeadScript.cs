/*
 * Tells the parent PlayerController when the head trigger touches a layer-8 collider.
 */
using UnityEngine;

public class playerHeadScript : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.layer == 8)
        {
            transform.parent.GetComponent<PlayerController>().ChangeFallBecauseHeadTouch();
        }
    }
}
