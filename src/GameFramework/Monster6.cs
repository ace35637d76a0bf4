/*
 * A bouncing enemy that stays still until it is on camera, then launches with startVelocity and
 * reflects off surfaces. Start sets its facing from the sign of startVelocity.x and flips the x
 * scale when that facing differs from originalDirection. Once the enemy is active, each physics
 * step refreshes the collider rectangle and runs the side and below ray checks from
 * StateController plus its own ceiling check. Each flag that changes from false to true negates
 * the matching velocity component and fires the Collide animator trigger; a side hit also reverses
 * the facing.
 */
using UnityEngine;

namespace GameFramework
{
    public class Monster6 : StateController
    {

        [Header("Ceil Check")]
        public bool ceiled;

        public Vector2 startVelocity;
        bool active = false;

        [Space]
        public Direction originalDirection = Direction.Left;

        // Use this for initialization
        void Start()
        {
            body2D = GetComponent<Rigidbody2D>();
            boxCollider2D = GetComponent<BoxCollider2D>();
            circleCollider2D = GetComponent<CircleCollider2D>();
            hits1 = new RaycastHit2D[numOfSideRay];
            hits2 = new RaycastHit2D[numOfBelowRay];
            // A zero horizontal start velocity counts as Right.
            if (startVelocity.x >= 0)
            {
                direction = Direction.Right;
            }
            else
            {
                direction = Direction.Left;
            }

            if (originalDirection != direction)
            {
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }

            CalculateColliderRect();
        }

        void Update()
        {

            if (!active && GameHelper.CheckPosInCamera(transform))
            {
                active = true;
                body2D.velocity = startVelocity;
            }

        }

        void FixedUpdate()
        {
            if (active)
            {
                CalculateColliderRect();

                // Comparing with the previous step's flag makes the code react only on first
                // contact, so a body that is still touching a wall is not reversed back into it on
                // the next step.
                bool wasWalled = walled;

                CastRaySide();

                if (walled && !wasWalled)
                {
                    body2D.velocity = new Vector2(-body2D.velocity.x, body2D.velocity.y);
                    GetComponent<Animator>().SetTrigger("Collide");
                    ReverseFacing();
                }

                bool wasGrounded = grounded;

                CastRayBelow();

                if (grounded && !wasGrounded)
                {
                    body2D.velocity = new Vector2(body2D.velocity.x, -body2D.velocity.y);
                    GetComponent<Animator>().SetTrigger("Collide");
                }

                bool wasCeiling = ceiled;
                CastRayAbove();
                if (ceiled && !wasCeiling)
                {
                    body2D.velocity = new Vector2(body2D.velocity.x, -body2D.velocity.y);
                    GetComponent<Animator>().SetTrigger("Collide");
                }
            }
        }

        private void CastRayAbove()
        {
            bool hitSomething = false;
            int raySetNumberHit = 0;

            float rayDistance = colliderRect.height / 2f + rayOffset;

            // The rays start at the collider's centre height and are spread across its width. They
            // are shifted by this frame's horizontal movement, so the check looks where the body
            // is about to be.
            Vector2 originRayPosFirst = new Vector2(colliderRect.xMin + (body2D.velocity.x * Time.deltaTime), colliderRect.center.y);

            Vector2 originRayPosLast = new Vector2(colliderRect.xMax + (body2D.velocity.x * Time.deltaTime), colliderRect.center.y);

            RaycastHit2D[] hits = new RaycastHit2D[numOfBelowRay];
            for (int i = 0; i < numOfBelowRay; i++)
            {
                Vector2 rayPos = Vector2.Lerp(originRayPosFirst, originRayPosLast, (float)i / (float)(numOfBelowRay - 1));
                hits[i] = Physics2D.Raycast(rayPos, Vector2.up, rayDistance, myGroundLayerMask);
                Debug.DrawRay(new Vector3(rayPos.x, rayPos.y, 0), new Vector3(0, rayDistance, 0), Color.cyan);
                // Each ray reaches half the height plus rayOffset, and only hits at least half the
                // height away count, which ignores surfaces inside the body's own rectangle. For
                // example, with height 1 and rayOffset 0.1, only hits between 0.5 and 0.6 units up
                // set ceiled.
                if (hits[i] && hits[i].distance >= colliderRect.height / 2f)
                {
                    hitSomething = true;
                    raySetNumberHit = i;
                    break;
                }
            }

            if (hitSomething)
            {
                ceiled = true;
            }
            else
            {
                ceiled = false;
            }
        }
    }
}
