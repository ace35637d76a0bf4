/*
 * Passes collisions from Player-layer bodies to the parent FireMoveScript's HertPlayer, which
 * rate-limits PlayerDie.
 */
using UnityEngine;

public class FireScript : MonoBehaviour {

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            transform.parent.GetComponent<FireMoveScript>().HertPlayer();
        }
    }
}
