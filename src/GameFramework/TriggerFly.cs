/*
 * Hides its own sprite, disables the MovingAlongPath on its parent, and moves itself Distance
 * units to the parent's left in local space; with the default of 15, x becomes -15. The parent
 * starts moving when a Player-tagged collider touches this trigger.
 */
using UnityEngine.Serialization;

namespace GameFramework 
{
    using UnityEngine;

    public class TriggerFly : MonoBehaviour {

        private MovingAlongPath autoMove;
        public int Distance = 15;
        // Use this for initialization
        void Start() {
            if (transform.GetComponent<SpriteRenderer>() != null) {
                transform.GetComponent<SpriteRenderer>().enabled = false;
            }
            // The parent must carry a MovingAlongPath, or Start fails here.
            autoMove = transform.parent.GetComponent<MovingAlongPath>();
            autoMove.enabled = false;
            transform.localPosition = new Vector3(-1 * Distance, 0, 0);

        }

        // Update is called once per frame
        void Update() {

        }

        void OnTriggerEnter2D(Collider2D other) {
            if (other.gameObject.tag == "Player") {
                autoMove.enabled = true;
            }
        }
    }
}
