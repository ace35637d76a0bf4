/*
 * An enemy that stays idle until the player comes into its line of sight, and then starts rolling.
 * On each physics step, while it is not yet activated and is still alive, three horizontal rays
 * cast in its facing direction look for the Player layer. The first hit sets activated and, after
 * 0.2 seconds, switches the state to Run and enables the AutoMoveMonster and Rotate components.
 * Start records position, facing, scale and rotation so that Respawn can restore them and disable
 * both movers again.
 */
using UnityEngine;
using System.Collections;

namespace GameFramework
{
    public class Monster11 : MonoBehaviour, IRespawn
    {

        private StateController stateController;
        private Rigidbody2D body2D;
        private Vector3 initialPos;
        private Direction initialDirection;
        private Vector3 initialScale;
        private Vector3 initialRotation;
        private bool activated = false;

        [Header("On Sight")]
        public float playerOnSightDistance = 10f;
        public float rayOffsetY = 0.5f;

        // Use this for initialization
        void Start()
        {
            stateController = GetComponent<StateController>();
            body2D = GetComponent<Rigidbody2D>();
            initialDirection = stateController.direction;

            initialScale = transform.localScale;
            initialRotation = transform.eulerAngles;
            initialPos = transform.position;
        }

        public void KickStart()
        {
        }

        void FixedUpdate()
        {
            if (!activated && GetComponent<MonsterHealth>().alive)
            {
                // The rays start rayOffsetY below the centre, at the centre and rayOffsetY above
                // it, because i / 2f gives Lerp factors of 0, 0.5 and 1.
                Vector2 firstRayPosition = new Vector2(transform.position.x, transform.position.y - rayOffsetY);
                Vector2 lastRayPosition = new Vector2(transform.position.x, transform.position.y + rayOffsetY);

                RaycastHit2D[] hits = new RaycastHit2D[3];
                for (int i = 0; i < 3; i++)
                {
                    Vector2 myRayPosition = Vector2.Lerp(firstRayPosition, lastRayPosition, i / 2f);

                    // The int value of the facing multiplies Vector2.right, which picks the side
                    // the sight ray points to.
                    hits[i] = Physics2D.Raycast(myRayPosition, (int)stateController.direction * Vector2.right, playerOnSightDistance, (1 << LayerMask.NameToLayer("Player")));

                    Debug.DrawRay(myRayPosition, new Vector3((int)stateController.direction * playerOnSightDistance, 0, 0), Color.yellow);
                    if (hits[i])
                    {
                        GameObject hitObj = hits[i].collider.gameObject;

                        if (hitObj.tag == "Player")
                        {
                            // Setting activated before the coroutine starts stops later physics
                            // steps from casting again or starting a second Roll.
                            activated = true;
                            Aim();
                            break;
                        }
                    }
                }
            }
        }

        private void Aim()
        {
            StartCoroutine(Roll());
        }

        private IEnumerator Roll()
        {
            yield return new WaitForSeconds(0.2f);
            stateController.state = State.Run;
            GetComponent<AutoMoveMonster>().enabled = true;
            GetComponent<Rotate>().enabled = true;
        }

        #region IRespawn methods
        public void Respawn()
        {
            transform.position = initialPos;
            stateController.direction = initialDirection;
            transform.localScale = initialScale;
            transform.eulerAngles = initialRotation;
            GetComponent<AutoMoveMonster>().enabled = false;
            GetComponent<Rotate>().enabled = false;
            activated = false;
        }

        public Vector3 GetInitialPosition()
        {
            return initialPos;
        }

        /// <summary>
        /// Zeroes the body's velocity and stops the Roll delay if it is still waiting.
        /// </summary>
        public void MyStopCoroutine()
        {
            body2D.velocity = Vector2.zero;
            StopAllCoroutines();
        }
        #endregion
    }
}
