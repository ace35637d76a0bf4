/*
 * Keeps a platform non-solid until the player touches its trigger. Then, 0.2 seconds later, the
 * parent's collider switches on, this trigger switches off and the parent's spine child appears.
 */
using GameFramework;
using UnityEngine;

public class PlatformCollider : MonoBehaviour{
	PlayerController playerController;
	BoxCollider2D parentBox;
	BoxCollider2D selfBox;
	GameObject spine;

	void Start () {
		GameObject player = GameObject.Find ("Player");
		playerController = player.GetComponent<PlayerController>();
		parentBox =transform.parent.GetComponent<BoxCollider2D>();
		selfBox = GetComponent <BoxCollider2D>();
		spine = transform.parent.FindChild ("spine").gameObject;
		parentBox.enabled = false;
	}


	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.tag == "Player") {
			Invoke ("InitParent", 0.2f);
		}
	}

	void InitParent() {
		parentBox.enabled = true;
		selfBox.enabled = false;
		spine.SetActive (true);
	}
}
