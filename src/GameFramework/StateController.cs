/*
 * Tracks a character's facing, gravity direction and state, and every 0.2 seconds casts two fans
 * of rays. One fan sets walled (a wall just past the side it faces) and the other sets grounded
 * (ground just past the side gravity points to). FixedUpdate drives each pass and turns a
 * false-to-true change in grounded into the Run state. Both casts read colliderRect and the hit
 * arrays built in Start.
 */
using BaseFramework;
using UnityEngine;

namespace GameFramework
{
    public class StateController : MonoBehaviour
    {
        public State state;

        public Direction direction = Direction.Left;
        public Gravity currentGravity = Gravity.DOWN;

        [Header("LayerMaks")] public LayerMask myWallLayerMask;
        public LayerMask myGroundLayerMask;

        [Header("WallCheck")] public bool walled;
        [Header("Raycast")] public int numOfSideRay = 5;
        public int numOfBelowRay = 5;
        public float rayOffset = 0.15f;

        [Header("GroundCheck")] public bool grounded = true;
        protected Rigidbody2D body2D;
        protected BoxCollider2D boxCollider2D;
        protected CircleCollider2D circleCollider2D;
        protected Rect colliderRect;

        private bool prevGrounded;
        /// <summary>
        /// Raycd is the time between ray passes. raytime counts down to the next pass and also
        /// starts at 0.2, so the first pass runs about 0.2 seconds after start.
        /// </summary>
        private float Raycd = 0.2f;
        private float raytime = 0.2f;
        protected RaycastHit2D[] hits1;
        protected RaycastHit2D[] hits2;

        private Vector2 horizontalRayBot = new Vector2();
        private Vector2 horizontalRayTop = new Vector2();

        // Use this for initialization
        void Start()
        {
            body2D = GetComponent<Rigidbody2D>();
            boxCollider2D = GetComponent<BoxCollider2D>();
            circleCollider2D = GetComponent<CircleCollider2D>();
            CalculateColliderRect();
            body2D.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            // The hit arrays are sized once, here, so raising numOfSideRay or numOfBelowRay after
            // Start makes the cast loops index past their ends.
            hits1 = new RaycastHit2D[numOfSideRay];
            hits2 = new RaycastHit2D[numOfBelowRay];
        }


        /// <summary>
        /// Maps each state to an animation index: Idle 0, Jump 1, Aim 5, Shoot 6, Fly 7. Wait and
        /// unlisted states change nothing.
        /// </summary>
        void Update0()
        {
            if (state == State.Idle)
            {
                ChangeAnimationState(0);
            }
            else if (state == State.Jump)
            {
                ChangeAnimationState(1);
            }
            else if (state == State.Aim)
            {
                ChangeAnimationState(5);
            }
            else if (state == State.Shoot)
            {
                ChangeAnimationState(6);
            }
            else if (state == State.Fly)
            {
                ChangeAnimationState(7);
            }
            else if (state == State.Wait)
            {
            }
        }

        void FixedUpdate()
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so with a 0.02 s step a
            // pass runs every 10 steps.
            raytime -= Time.deltaTime;
            if (raytime <= 0)
            {
                CalculateColliderRect();
                CastRaySide();
                // Saved before CastRayBelow so that the check below can see grounded change from
                // false to true.
                prevGrounded = grounded;
                CastRayBelow();
                raytime = Raycd;
            }

            // Landing switches to Run. Setting prevGrounded here makes this fire once per landing,
            // not on every step until the next pass.
            if (grounded == true && prevGrounded == false)
            {
                state = State.Run;
                prevGrounded = true;
            }
        }

        private void ChangeAnimationState(int value)
        {
            if (GetComponent<Animator>() != null)
            {
            }
        }

        public void ReverseFacing()
        {
            if (direction == Direction.Right)
            {
                direction = Direction.Left;
            }
            else
            {
                direction = Direction.Right;
            }

            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }

        protected virtual void CastRaySide()
        {
            bool hasHit = false;
            int hitIndex = 0;

            // Rays start at the center, so half the width plus rayOffset reaches rayOffset past
            // the side. Width 1 and offset 0.15 give a length of 0.65.
            float rayLength = colliderRect.width / 2 + rayOffset;
            horizontalRayBot.x = colliderRect.center.x;
            horizontalRayBot.y = colliderRect.yMin;

            horizontalRayBot = new Vector2(colliderRect.center.x, colliderRect.yMin);
            horizontalRayTop = new Vector2(colliderRect.center.x, colliderRect.yMax);

            for (int i = 0; i < numOfSideRay; i++)
            {
                //依据射线数量对射线位置进行Lerp插值
                Vector2 point = Vector2.Lerp((horizontalRayBot), (horizontalRayTop), (float) i / (numOfSideRay - 1));
                // The ray points along x, scaled by the integer value of direction, so that value
                // decides which side is probed.
                hits1[i] = Physics2D.Raycast(point, (int) direction * Vector2.right, rayLength, myWallLayerMask);
                if (hits1[i])
                {
                    // Only hits at least half the width away count, meaning at or past the
                    // collider's edge. With width 1, a hit at 0.55 sets walled and a hit at 0.3 is
                    // ignored.
                    if (hits1[i].distance >= colliderRect.width / 2)
                    {
                        hasHit = true;
                        hitIndex = i;
                        break;
                    }
                }
            }

            if (hasHit)
            {
                walled = true;
            }
            else
            {
                walled = false;
            }
        }


        protected virtual void CastRayBelow()
        {
            bool hasHit = false;
            int hitIndex = 0;

            float rayLength = colliderRect.height / 2 + rayOffset;

            // Both endpoints shift by one frame of horizontal velocity, so the fan probes ahead of
            // the collider's current position.
            Vector2 horizontalRayLeft = new Vector2(colliderRect.xMin + body2D.velocity.x * Time.deltaTime,
                colliderRect.center.y);
            Vector2 horizontalRayRight = new Vector2(colliderRect.xMax + body2D.velocity.x * Time.deltaTime,
                colliderRect.center.y);

            for (int i = 0; i < numOfBelowRay; i++)
            {
                Vector2 point = Vector2.Lerp(horizontalRayLeft, horizontalRayRight, (float) i / (numOfBelowRay - 1));
                // Rays point along y, scaled by the integer value of currentGravity. With height 2
                // and offset 0.15, the length is 1.15, and only hits between 1.0 and 1.15 set
                // grounded.
                hits2[i] = Physics2D.Raycast(point, Vector2.up * (int) currentGravity, rayLength, myGroundLayerMask);
                Debug.DrawRay(new Vector3(point.x, point.y, 0), new Vector3(0, rayLength * (int) currentGravity, 0),
                    Color.blue);
                if (hits2[i])
                {
                    //碰撞距离大于人物一半才让grounded为真
                    if (hits2[i].distance >= colliderRect.height / 2)
                    {
                        hasHit = true;
                        hitIndex = i;
                        break;
                    }
                }
            }

            if (hasHit)
            {
                grounded = true;
            }
            else
            {
                grounded = false;
            }
        }


        /// <summary>
        /// Uses the world bounds of the box collider if there is one, else those of the circle
        /// collider. With neither, colliderRect keeps its last value.
        /// </summary>
        protected virtual void CalculateColliderRect()
        {
            if (boxCollider2D != null)
            {
                colliderRect = new Rect(boxCollider2D.bounds.min.x, boxCollider2D.bounds.min.y,
                    boxCollider2D.bounds.size.x, boxCollider2D.bounds.size.y);
            }
            else if (circleCollider2D != null)
            {
                colliderRect = new Rect(circleCollider2D.bounds.min.x, circleCollider2D.bounds.min.y,
                    circleCollider2D.bounds.size.x, circleCollider2D.bounds.size.y);
            }
        }
    }
}
