/*
 * Drives a patrolling monster that walks at speedX in its StateController's facing. It turns
 * around when walled, when it has moved under 0.01 units in half a second, or, with avoidHoles,
 * when no ground lies ahead. Start sets the facing and sprite mirroring and records position,
 * facing and scale for Respawn to restore. FixedUpdate skips all of this while the state is Fly.
 */
using UnityEngine;

namespace GameFramework
{
    public class AutoMoveMonster : MonoBehaviour, IRespawn
    {
        Rigidbody2D body2D;

        public float speedX = 4.5f;
        /// <summary>
        /// The way the unflipped art faces. Start negates the x scale when the start direction
        /// differs, for example Left art with initialRight set.
        /// </summary>
        public Direction originalDirection = Direction.Left;
        public bool initialRight;
        public bool avoidHoles;

        private float holeDetectionRayLength;
        /// <summary>
        /// The x part pushes the hole probe further ahead of the leading edge, and the y part
        /// shifts it vertically.
        /// </summary>
        public Vector3 holeDetectionOffset;

        Vector3 lastPosition = Vector3.zero;
        StateController stateController;

        private Vector3 initialPos;
        private Direction initialDirection;
        private Vector3 initialScale;


        void Start()
        {
            body2D = GetComponent<Rigidbody2D>();
            stateController = GetComponent<StateController>();
            initialPos = this.transform.position;

            if (initialRight)
            {
                stateController.direction = Direction.Right;
            }
            else
            {
                stateController.direction = Direction.Left;
            }

            if (originalDirection != stateController.direction)
            {
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }

            initialDirection = stateController.direction;
            // Captured after the flip, so Respawn restores the mirrored scale.
            initialScale = transform.localScale;
            Run();

            // Without a BoxCollider2D a CircleCollider2D is required, and its height becomes the
            // probe length.
            if (GetComponent<BoxCollider2D>() != null)
            {
                holeDetectionRayLength = GetComponent<BoxCollider2D>().bounds.size.y;
            }
            else
            {
                holeDetectionRayLength = GetComponent<CircleCollider2D>().bounds.size.y;
            }
        }
        public void KickStart()
        {

        }

        float lastTimePoint;
        void Update()
        {
            // Samples every half second; movement under 0.01 units since the last sample counts as
            // stuck.
            if (this.lastTimePoint < Time.time - 0.5f)
            {
                this.lastTimePoint = Time.time;
                if (Vector3.Distance(this.lastPosition, this.transform.position) < 0.01)
                {
                    TurnBack();
                }
                lastPosition = this.transform.position;
            }
        }

        void FixedUpdate()
        {
            if (stateController.state != State.Fly)
            {
                if (stateController.walled)
                {
                    TurnBack();
                }

                if (stateController.grounded && avoidHoles)
                {
                    CheckForHoles();
                }
                if (stateController.state == State.Idle)
                {
                    Run();
                }
            }
        }

        internal void Run()
        {
            if (stateController != null)
            {
                stateController.state = State.Run;
            }

            // Vertical velocity is kept so running does not cancel a fall. The horizontal part is
            // the direction's integer value times speedX.
            body2D.velocity = new Vector2((int)stateController.direction * speedX, body2D.velocity.y);
        }

        internal void TurnBack()
        {
            stateController.ReverseFacing();
            body2D.velocity = new Vector2((int)stateController.direction * speedX, body2D.velocity.y);
        }

        void CheckForHoles()
        {
            // The probe starts half the collider width plus holeDetectionOffset.x ahead. For
            // example, x 10, width 1, offset 0.2 and a direction value of 1 give x 10.7.
            Vector2 start = new Vector2(transform.position.x + (int)stateController.direction * (holeDetectionOffset.x + GetComponent<Collider2D>().bounds.size.x / 2), transform.position.y + holeDetectionOffset.y);
            // Casts along currentGravity's sign against the GroundAndWall and Platform layers
            // only. No hit within the collider height means a drop ahead.
            RaycastHit2D hit = Physics2D.Raycast(start, Vector2.up * (int)stateController.currentGravity, holeDetectionRayLength,
                                                      1 << LayerMask.NameToLayer("GroundAndWall") | 1 << LayerMask.NameToLayer("Platform"));
            Debug.DrawRay(start, new Vector3(0, holeDetectionRayLength * (int)stateController.currentGravity, 0), Color.yellow);

            if (!hit)
            {
                TurnBack();
            }
        }

        public void Respawn()
        {
            // Disabled instances keep their current position, facing and scale.
            if (enabled)
            {
                transform.position = initialPos;
                stateController.direction = initialDirection;
                transform.localScale = initialScale;
            }
        }

        public Vector3 GetInitialPosition()
        {
            return initialPos;
        }

        public void MyStopCoroutine()
        {
        }

    }
}
