/*
 * Fires monsterAction when a Player-tagged collider lies over a monster that is Idle or Wait. Each
 * physics step in those states, it casts numberOfRay parallel rays of rayLength from the
 * collider's top edge when gravity is DOWN, or from the bottom edge otherwise. The rays are spread
 * evenly across the collider's width and shifted by one frame of velocity. The first Player hit
 * invokes the action once and ends the scan.
 */
using UnityEngine;
using UnityEngine.Events;
using BaseFramework;

namespace GameFramework
{
    public class AutoSenseOverHead : MonoBehaviour
    {
        public UnityEvent monsterAction;

        Rigidbody2D body2D;
        BoxCollider2D boxCollider2D;
        StateController stateController;

        [Header("SensePlayer")]
        public int numberOfRay = 5;
        public float rayLength = 30f;
        public LayerMask senseLayerMask;

        void Start()
        {
            stateController = GetComponent<StateController>();
            body2D = GetComponent<Rigidbody2D>();
            boxCollider2D = GetComponent<BoxCollider2D>();
        }

        void FixedUpdate()
        {
            // If monsterAction moves the state out of Idle or Wait, sensing stops after one
            // firing.
            if (stateController.state == State.Idle || stateController.state == State.Wait)
            {
                SensePlayerOverHead();
            }
        }

        void SensePlayerOverHead()
        {
            bool grounded = false;
            int totalContactPoints = 0;
            float anchorY = 0;

            if (stateController.currentGravity == Gravity.DOWN)
            {
                anchorY = boxCollider2D.bounds.max.y;
            }
            else
            {
                anchorY = boxCollider2D.bounds.min.y;
            }

            Vector2 start = new Vector2(boxCollider2D.bounds.min.x + body2D.velocity.x * Time.deltaTime, anchorY + body2D.velocity.y * Time.deltaTime);
            Vector2 end = new Vector2(boxCollider2D.bounds.max.x + body2D.velocity.x * Time.deltaTime, anchorY + body2D.velocity.y * Time.deltaTime);

            RaycastHit2D[] hits = new RaycastHit2D[numberOfRay];

            for (int i = 0; i < numberOfRay; i++)
            {
                Vector2 castOrigin = Vector2.Lerp(start, end, i / ((float)numberOfRay - 1));
                // A ray stops at the first collider on senseLayerMask, so a non-player object in
                // between hides a player behind it.
                hits[i] = Physics2D.Raycast(castOrigin, Vector2.up * (-(int)stateController.currentGravity), rayLength, senseLayerMask);
                Debug.DrawRay(new Vector3(castOrigin.x, castOrigin.y, 0), new Vector3(0, rayLength * -(int)stateController.currentGravity, 0), Color.black);

                if (hits[i])
                {
                    var other = hits[i].collider.gameObject;
                    // Other hits are ignored and the next ray is tried.
                    if (other.tag == "Player")
                    {
                        monsterAction.Invoke();
                        break;
                    }
                }
            }
        }
    }
}
