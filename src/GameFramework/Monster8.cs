/*
 * An enemy that tips end over end. It waits sleepTime seconds, then turns a quarter turn about a
 * pivot at its leading bottom corner over rotateTime seconds, and repeats. It turns back when a
 * wall or a hole lies ahead. FixedUpdate keeps the walled and detectHoles flags current, and the
 * coroutine reads them only between tips. Respawn shows the child sprites again, restores the
 * recorded position, rotation and facing, and starts a new cycle, so MyStopCoroutine has to end
 * the old cycle first.
 */
using UnityEngine;
using System.Collections;

namespace GameFramework
{
    public class Monster8 : StateController, IRespawn
    {
        public float rotateTime; //Sec
        public float moveDistance;
        public float sleepTime; //Sec

        [Space]
        public GameObject destroyEffect;

        [Header("Avoid Holes")]
        public Vector3 holeDetectionOffset;

        Transform pivotPosition;
        float backSpeed;

        Vector3 initialRotation;
        Vector3 initialPos;
        Direction initialDirection;

        float holeDetectionRayLength;
        bool detectHoles = false;

        // Use this for initialization
        void Start()
        {
            boxCollider2D = GetComponent<BoxCollider2D>();
            circleCollider2D = GetComponent<CircleCollider2D>();
            hits1 = new RaycastHit2D[numOfSideRay];

            initialPos = transform.position;
            initialRotation = transform.eulerAngles;
            initialDirection = direction;
            pivotPosition = transform.FindChild("Pivot");
            CalculateColliderRect();
            CalculatePivotPosition();
            // Over one tip the body slides width minus moveDistance units against its facing. For
            // example, width 2, moveDistance 0.5 and rotateTime 1 give backSpeed 1.5, so the body
            // slides 1.5 units back during the tip.
            backSpeed = ((boxCollider2D.bounds.size.x) - moveDistance) / rotateTime;

            StartCoroutine(MonsterCoroutine());

            holeDetectionRayLength = GetComponent<Collider2D>().bounds.size.y;
        }

        public void KickStart()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }

        void FixedUpdate()
        {
            CalculateColliderRect();
            CastRaySide();
            CheckForHoles();
        }

        private void CalculatePivotPosition()
        {
            if (direction == Direction.Right)
            {
                // The pivot sits on the bottom corner of the facing side, so the quarter turn
                // rolls the body forward over that corner.
                pivotPosition.transform.position = new Vector3(boxCollider2D.bounds.max.x, boxCollider2D.bounds.min.y, transform.position.z);
            }
            else pivotPosition.transform.position = new Vector3(boxCollider2D.bounds.min.x, boxCollider2D.bounds.min.y, transform.position.z);
        }

        private IEnumerator RotateAroundPivot(float startAngle, float angle)
        {
            float tAngle = 0;
            while (tAngle < 1)
            {
                // tAngle goes from 0 to 1 over rotateTime seconds. The last step may pass 1, but
                // Mathf.Lerp clamps it, so the angle stops at startAngle + angle.
                tAngle += Time.deltaTime / rotateTime;
                float currentAngle = transform.eulerAngles.z;
                float newAngle = Mathf.Lerp(startAngle, startAngle + angle, tAngle);


                // Turning by target minus current angle sets the angle each frame, instead of
                // summing separate per-frame increments.
                transform.RotateAround(pivotPosition.position, Vector3.forward, newAngle - currentAngle);
                transform.position -= new Vector3(backSpeed * (int)direction * Time.deltaTime, 0, 0);

                yield return false;
            }
        }

        private IEnumerator MonsterCoroutine()
        {
            yield return new WaitForSeconds(sleepTime);
            // The int value of the facing sets the sign of the quarter turn.
            yield return RotateAroundPivot(transform.eulerAngles.z, -90 * (int)direction);

            if (GameHelper.CheckPosInCamera(transform))
            {
            }

            // After a tip, a wall or hole ahead flips the direction, and the pivot then moves to
            // the new leading corner before the next cycle starts.
            if (walled || detectHoles)
            {
                TurnBack();
            }
            CalculatePivotPosition();
            // Each cycle starts the next one as a new coroutine instead of looping, so only
            // StopAllCoroutines ends the chain.
            StartCoroutine(MonsterCoroutine());
        }

        private void CheckForHoles()
        {
            // The probe point lies holeDetectionOffset.x past half the collider width on the
            // facing side and is raised by holeDetectionOffset.y. If no ground or platform lies
            // within one collider height below it, detectHoles is set.
            Vector2 holeDetectionPos = new Vector2(transform.position.x + (int)direction * (holeDetectionOffset.x + (GetComponent<BoxCollider2D>().bounds.size.x / 2f)), transform.position.y + holeDetectionOffset.y);
            RaycastHit2D hit = Physics2D.Raycast(holeDetectionPos, Vector2.down, holeDetectionRayLength, (1 << LayerMask.NameToLayer("GroundAndWall")) | (1 << LayerMask.NameToLayer("Platform")));
            Debug.DrawRay(holeDetectionPos, new Vector3(0, -holeDetectionRayLength, 0), Color.yellow);
            detectHoles = false;
            if (!hit)
            {

                detectHoles = true;
            }
        }

        private void TurnBack()
        {
            if (direction == Direction.Right)
            {
                direction = Direction.Left;
            }
            else direction = Direction.Right;
        }

        #region IRespawn methods
        public void Respawn()
        {
            SpriteRenderer[] sps = transform.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sp in sps)
            {
                sp.enabled = true;
            }

            transform.position = initialPos;
            transform.eulerAngles = initialRotation;
            direction = initialDirection;
            CalculatePivotPosition();

            StartCoroutine(MonsterCoroutine());
        }

        public Vector3 GetInitialPosition()
        {
            return initialPos;
        }

        public void MyStopCoroutine()
        {
            StopAllCoroutines();
        }
        #endregion
    }
}
