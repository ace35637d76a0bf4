/*
 * An enemy that moves between path points and kills the player by crushing. MovingRoutine
 * overrides the base routine: it pauses before each leg, alternates between a normal and an angry
 * speed, and Move records each frame's displacement in currentVelocity. On every physics step,
 * four face checks look just past each side of the box, shifted by that displacement, for the
 * player. When the player is found, a second ray tests for ground beyond them, and a hit fires the
 * global PlayerDie event.
 */
using UnityEngine;
using System.Collections;
using BaseFramework;

namespace GameFramework
{
    public class MonsterBox : MovingAlongPath
    {

        /// <summary>
        /// Normal: Moving like auto move monster
        /// Angry: when the player come across with the monsterbox, monsterbox add more speed,
        /// throught the center of mass of the player
        /// </summary>
        /// 
        #region public variables
        [Header("Monster Box")]
        public float normalSpeed;
        /// <summary>
        /// Both speeds are in world units per second along the path, because Move divides them by
        /// the leg length.
        /// </summary>
        public float angrySpeed;

        /// <summary>
        /// Length of the first ray from each face, which looks for the player past the box edge.
        /// </summary>
        public float checkPlayerRayLength;
        public LayerMask playerLayerMask;
        public LayerMask groundLayerMask;

        /// <summary>
        /// Inset from each corner along a face, so a face's end rays do not sit on the corner it
        /// shares with the next face.
        /// </summary>
        public float offset; //the length from corner to box start check player whether it has collided or not

        /// <summary>
        /// numberOfRay has to be at least 2, because each face spaces its rays by dividing by
        /// numberOfRay - 1.
        /// </summary>
        [Header("RayCast")]
        public int numberOfRay = 5;//number of ray on the collider horzintally and vertically
        public enum BoxState
        {
            NORMAL,
            ANGRY
        }

        [Header("State")]
        public BoxState boxState;
        /// <summary>
        /// Each pause before a leg lasts timeChangeState seconds. The first tenth passes before the
        /// warning animation, and the other nine tenths pass before the state flips, so 1 second
        /// gives 0.1 and then 0.9.
        /// </summary>
        public float timeChangeState; //0.1 time for trigger change
                                      //rest time for change state      
        #endregion
        #region private variables
        [Space]
        public Vector2 currentVelocity;
        GameObject player;
        float horizontalRayLength = 0, verticalRayLength = 0;
        BoxCollider2D collider2Ds;
        #endregion

        // Use this for initialization
        void Start()
        {
            base.Start();

            // Finds the player by the object name Player. The height of its box collider becomes
            // the length of the second ray on every face.
            player = GameObject.Find("Player");
            horizontalRayLength = player.GetComponent<BoxCollider2D>().bounds.size.x;
            verticalRayLength = player.GetComponent<BoxCollider2D>().bounds.size.y;

            collider2Ds = GetComponent<BoxCollider2D>();
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// These checks run on every step in both states. Each one stops at its first crush, but
        /// more than one face can fire PlayerDie in the same step.
        /// </summary>
        void FixedUpdate()
        {
            CastRayAbove();
            CastRayBelow();
            CastRayLeft();
            CastRayRight();
        }

        private void CastRayBelow()
        {
            bool hitSomething = false;

            // The rays start on the bottom edge, shifted by the last frame's displacement toward
            // where the box is heading, and inset by offset at both ends.
            Vector2 originRayPosFirst = new Vector2(collider2Ds.bounds.min.x + currentVelocity.x + offset, collider2Ds.bounds.min.y + currentVelocity.y);

            Vector2 originRayPosLast = new Vector2(collider2Ds.bounds.max.x + currentVelocity.x - offset, collider2Ds.bounds.min.y + currentVelocity.y);

            RaycastHit2D[] hits = new RaycastHit2D[numberOfRay];
            for (int i = 0; i < numberOfRay; i++)
            {
                Vector2 rayPos = Vector2.Lerp(originRayPosFirst, originRayPosLast, (float)i / (float)(numberOfRay - 1));
                hits[i] = Physics2D.Raycast(rayPos, Vector2.down, checkPlayerRayLength, playerLayerMask);
                Debug.DrawRay(new Vector3(rayPos.x, rayPos.y, 0), new Vector3(0, -checkPlayerRayLength, 0), Color.black);
                if (hits[i])
                {
                    // The second ray starts where the first one met the player and goes on down
                    // for one player height. Ground in that span means the player is pinned
                    // between the box and the ground.
                    RaycastHit2D finalHit = Physics2D.Raycast(hits[i].point, Vector2.down, verticalRayLength, groundLayerMask);
                    Debug.DrawRay(new Vector3(hits[i].point.x, hits[i].point.y, 0), new Vector3(0, -verticalRayLength, 0), Color.cyan);
                    if (finalHit)
                    {
                        Debug.Log(finalHit.collider.gameObject);
                        EventManager.TriggerEvent("PlayerDie", null);

                        break;
                    }
                }
            }
        }

        private void CastRayAbove()
        {
            bool hitSomething = false;

            Vector2 originRayPosFirst = new Vector2(collider2Ds.bounds.min.x + currentVelocity.x + offset, collider2Ds.bounds.max.y + currentVelocity.y);

            Vector2 originRayPosLast = new Vector2(collider2Ds.bounds.max.x + currentVelocity.x - offset, collider2Ds.bounds.max.y + currentVelocity.y);

            RaycastHit2D[] hits = new RaycastHit2D[numberOfRay];
            for (int i = 0; i < numberOfRay; i++)
            {
                Vector2 rayPos = Vector2.Lerp(originRayPosFirst, originRayPosLast, (float)i / (float)(numberOfRay - 1));
                hits[i] = Physics2D.Raycast(rayPos, Vector2.up, checkPlayerRayLength, playerLayerMask);
                Debug.DrawRay(new Vector3(rayPos.x, rayPos.y, 0), new Vector3(0, checkPlayerRayLength, 0), Color.black);
                if (hits[i])
                {
                    // The same test upward: a player above the box with ground within one player
                    // height above them is crushed.
                    RaycastHit2D finalHit = Physics2D.Raycast(hits[i].point, Vector2.up, verticalRayLength, groundLayerMask);
                    Debug.DrawRay(new Vector3(hits[i].point.x, hits[i].point.y, 0), new Vector3(0, verticalRayLength, 0), Color.cyan);
                    if (finalHit)
                    {
                        Debug.Log(finalHit.collider.gameObject);
                        EventManager.TriggerEvent("PlayerDie", null);

                        break;
                    }
                }
            }
        }

        private void CastRayLeft()
        {
            bool hitSomething = false;

            Vector2 originRayPosFirst = new Vector2(collider2Ds.bounds.min.x + currentVelocity.x, collider2Ds.bounds.min.y + currentVelocity.y + offset);

            Vector2 originRayPosLast = new Vector2(collider2Ds.bounds.min.x + currentVelocity.x, collider2Ds.bounds.max.y + currentVelocity.y - offset);

            RaycastHit2D[] hits = new RaycastHit2D[numberOfRay];
            for (int i = 0; i < numberOfRay; i++)
            {
                Vector2 rayPos = Vector2.Lerp(originRayPosFirst, originRayPosLast, (float)i / (float)(numberOfRay - 1));
                hits[i] = Physics2D.Raycast(rayPos, Vector2.left, checkPlayerRayLength, playerLayerMask);
                Debug.DrawRay(new Vector3(rayPos.x, rayPos.y, 0), new Vector3(-checkPlayerRayLength, 0, 0), Color.black);
                if (hits[i])
                {
                    // The side faces also use the player's height, not its width, as the second
                    // ray's length.
                    RaycastHit2D finalHit = Physics2D.Raycast(hits[i].point, Vector2.left, verticalRayLength, groundLayerMask);
                    Debug.DrawRay(new Vector3(hits[i].point.x, hits[i].point.y, 0), new Vector3(-verticalRayLength, 0, 0), Color.cyan);
                    if (finalHit)
                    {
                        Debug.Log(finalHit.collider.gameObject);
                        EventManager.TriggerEvent("PlayerDie", null);

                        break;
                    }
                }
            }
        }

        private void CastRayRight()
        {
            bool hitSomething = false;

            Vector2 originRayPosFirst = new Vector2(collider2Ds.bounds.max.x + currentVelocity.x, collider2Ds.bounds.min.y + currentVelocity.y + offset);

            Vector2 originRayPosLast = new Vector2(collider2Ds.bounds.max.x + currentVelocity.x, collider2Ds.bounds.max.y + currentVelocity.y - offset);

            RaycastHit2D[] hits = new RaycastHit2D[numberOfRay];
            for (int i = 0; i < numberOfRay; i++)
            {
                Vector2 rayPos = Vector2.Lerp(originRayPosFirst, originRayPosLast, (float)i / (float)(numberOfRay - 1));
                hits[i] = Physics2D.Raycast(rayPos, Vector2.right, checkPlayerRayLength, playerLayerMask);
                Debug.DrawRay(new Vector3(rayPos.x, rayPos.y, 0), new Vector3(checkPlayerRayLength, 0, 0), Color.black);
                if (hits[i])
                {
                    RaycastHit2D finalHit = Physics2D.Raycast(hits[i].point, Vector2.right, verticalRayLength, groundLayerMask);
                    Debug.DrawRay(new Vector3(hits[i].point.x, hits[i].point.y, 0), new Vector3(verticalRayLength, 0, 0), Color.cyan);
                    if (finalHit)
                    {
                        Debug.Log(finalHit.collider.gameObject);
                        EventManager.TriggerEvent("PlayerDie", null);

                        break;
                    }
                }
            }
        }

        protected override IEnumerator MovingRoutine()
        {
            // Each leg runs from one point to the next, so n points give n - 1 legs, and fewer
            // than two points give none.
            int numPoint = myPoints.Count;
            for (int i = 0; i < numPoint - 1; i++)
            {
                // Zeroed during the pause, so the face checks are not shifted while the box stands
                // still.
                currentVelocity = Vector2.zero;
                yield return new WaitForSeconds(timeChangeState * 0.1f);
                PrepareChangeState();
                yield return new WaitForSeconds(timeChangeState * 0.9f);
                // The state flips before every leg, so the legs alternate in speed. For example, a
                // box starting NORMAL runs its first leg at angrySpeed and its second at
                // normalSpeed.
                ChangeState();
                if (boxState == BoxState.NORMAL)
                {
                    yield return Move(myPoints[i], myPoints[i + 1], normalSpeed);
                }
                else
                {
                    yield return Move(myPoints[i], myPoints[i + 1], angrySpeed);
                    if (GameHelper.CheckPosInCamera(transform))
                    {
                    }
                }
            }
            // A looping box restarts from the first point, so unless the last point equals the
            // first, the box jumps back to the first point.
            if (loop && numPoint > 1)
            {
                StartCoroutine(MovingRoutine());
            }
        }

        /// <summary>
        /// Picks the animator value for the pause from the state that is about to end; ChangeState
        /// then sets the value for the state that begins.
        /// </summary>
        private void PrepareChangeState()
        {
            if (boxState == BoxState.NORMAL)
            {
                GetComponent<Animator>().SetInteger("animState", 2);
            }
            else if (boxState == BoxState.ANGRY)
            {
                GetComponent<Animator>().SetInteger("animState", 3);
            }
        }
        private void ChangeState()
        {
            if (boxState == BoxState.NORMAL)
            {
                boxState = BoxState.ANGRY;
                GetComponent<Animator>().SetInteger("animState", 4);
            }
            else
            {
                boxState = BoxState.NORMAL;
                GetComponent<Animator>().SetInteger("animState", 1);
            }
        }

        protected override IEnumerator Move(Vector3 pos1, Vector3 pos2, float speed)
        {
            float tPos = 0;
            while (tPos < 1)
            {
                // tPos grows by the fraction of the leg covered this frame. For example, a 4-unit
                // leg at speed 2 grows by 0.5 per second and ends after 2 seconds. Vector3.Lerp
                // clamps an overshoot to pos2, and a zero-length leg gives an infinite step that
                // finishes in one frame.
                tPos += Time.deltaTime * speed / (pos2 - pos1).magnitude;
                Vector3 newPosition = Vector3.Lerp(pos1, pos2, tPos);
                //we need this code segment to know where the hold player position
                currentVelocity = newPosition - transform.position;
                transform.position = newPosition;
                yield return false;
            }
        }
    }
}
