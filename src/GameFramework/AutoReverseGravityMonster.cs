/*
 * Drives a monster that aims, then flies vertically at flySpeed and flips its gravity on nearing
 * ground. Aim freezes it in the Aim state and after timeAim switches to Fly. Each Fly physics step
 * re-applies the velocity and casts a row of short rays in the flight direction. A hit negates
 * gravityScale, toggles currentGravity, mirrors the vertical scale and returns the state to Run
 * half a second later. Respawn restores downward gravity and scale.
 */
using UnityEngine;
using System.Collections;

namespace GameFramework
{
    public class AutoReverseGravityMonster : MonoBehaviour, IRespawn
    {
        public LayerMask groundLayerMask;
        Rigidbody2D body2D;
        StateController stateController;
        BoxCollider2D boxCollider2D;

        float defaultGravityScale;
        private Vector3 initialPos;

        [Header("SenseGround")]
        public int numberOfRay = 5;
        public float senseGroundRayLength = 0.5f;
        [Space]
        public float timeAim = 0.3f;
        public float flySpeed = 20f;

        void Start()
        {
            stateController = GetComponent<StateController>();
            body2D = GetComponent<Rigidbody2D>();
            boxCollider2D = GetComponent<BoxCollider2D>();
            defaultGravityScale = body2D.gravityScale;
            initialPos = this.transform.position;
        }

        public void KickStart()
        {

        }

        void Update()
        {

        }

        void FixedUpdate()
        {
            if (stateController.state == State.Fly)
            {
                // Overwriting the velocity each step holds the flight at flySpeed regardless of
                // gravity.
                body2D.velocity = new Vector2(0, flySpeed * -(int)stateController.currentGravity);

                SenseGroundToReverse();
            }
        }

        void SenseGroundToReverse()
        {
            bool grounded = false;
            int totalContactPoints = 0;
            float anchorY = 0;

            // Rays start on the top edge when gravity is DOWN, otherwise on the bottom edge, and
            // cast with the same sign as the flight velocity.
            if (stateController.currentGravity == Gravity.DOWN)
            {
                anchorY = boxCollider2D.bounds.max.y;
            }
            else
            {
                anchorY = boxCollider2D.bounds.min.y;
            }

            // Shifted by one frame of velocity so the probe checks where the collider is about to
            // be.
            Vector2 start = new Vector2(boxCollider2D.bounds.min.x + body2D.velocity.x * Time.deltaTime, anchorY + body2D.velocity.y * Time.deltaTime);
            Vector2 end = new Vector2(boxCollider2D.bounds.max.x + body2D.velocity.x * Time.deltaTime, anchorY + body2D.velocity.y * Time.deltaTime);

            RaycastHit2D[] hits = new RaycastHit2D[numberOfRay];

            for (int i = 0; i < numberOfRay; i++)
            {
                // Origins are spread evenly from edge to edge; with 5 rays the fractions are 0,
                // 0.25, 0.5, 0.75 and 1.
                Vector2 castOrigin = Vector2.Lerp(start, end, i / ((float)numberOfRay - 1));
                hits[i] = Physics2D.Raycast(castOrigin, Vector2.up * (-(int)stateController.currentGravity), senseGroundRayLength, groundLayerMask);
                Debug.DrawRay(new Vector3(castOrigin.x, castOrigin.y, 0), new Vector3(0, senseGroundRayLength * -(int)stateController.currentGravity, 0), Color.cyan);

                if (hits[i])
                {
                    ReverseGravity();
                    // Stopping at the first hit flips gravity only once per step.
                    break;
                }
            }
        }

        public void Aim()
        {
            stateController.state = State.Aim;
            body2D.velocity = Vector2.zero;
            // Clears a pending FlyRoutine or BackToRun so it cannot override this new aim.
            StopAllCoroutines();
            StartCoroutine(FlyRoutine());
        }

        IEnumerator FlyRoutine()
        {
            yield return new WaitForSeconds(timeAim);
            stateController.state = State.Fly;
            body2D.velocity = new Vector2(0, flySpeed * -(int)stateController.currentGravity);
        }

        private void ReverseGravity()
        {
            // Leaving Fly stops FixedUpdate from sensing and flipping again until BackToRun sets
            // Run.
            stateController.state = State.Aim;
            // Negating gravityScale flips physics gravity; currentGravity mirrors it for the ray
            // and velocity signs.
            body2D.gravityScale = -body2D.gravityScale;
            if (stateController.currentGravity == Gravity.DOWN)
            {
                stateController.currentGravity = Gravity.UP;
            }
            else
            {
                stateController.currentGravity = Gravity.DOWN;
            }
            transform.localScale = new Vector3(transform.localScale.x, -transform.localScale.y, transform.localScale.z);

            StartCoroutine(BackToRun());
        }

        IEnumerator BackToRun()
        {
            yield return new WaitForSeconds(0.5f);
            stateController.state = State.Run;
        }

        public void Respawn()
        {
            stateController.currentGravity = Gravity.DOWN;
            body2D.gravityScale = defaultGravityScale;
            transform.localScale = new Vector3(transform.localScale.x, Mathf.Abs(transform.localScale.y), transform.localScale.z);
        }

        public Vector3 GetInitialPosition()
        {
            return initialPos;
        }

        public void MyStopCoroutine()
        {
            StopAllCoroutines();
        }

    }
}
