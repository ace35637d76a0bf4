/*
 * Trigger sensor on a child of the player: a collider on layer 8 entering it tells the parent
 * PlayerController that wall jumping is allowed, and leaving it withdraws that.
 */
using UnityEngine;

public class FallWallTouchScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 8)
        {
            transform.parent.GetComponent<PlayerController>().CanWallJump();
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 8)
        {
            transform.parent.GetComponent<PlayerController>().CanNotWallJump();
        }
    }
}
