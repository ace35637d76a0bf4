/*
 * Moves an object along a list of waypoints and draws the path in the editor. In edit mode, Start
 * only makes sure there is one point and shifts the points. In play mode it builds myPoints, which
 * is either a ping-pong or a closed path, records the starting pose and, if autoMove is set,
 * starts MovingRoutine. MovingRoutine chains Move and optional Rotate steps between consecutive
 * points, then starts itself again to loop. Respawn and ResetPosition restore the recorded pose,
 * and StopMove and MyStopCoroutine end every coroutine on this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BaseFramework;

namespace GameFramework
{
    [ExecuteInEditMode]
    public class MovingAlongPath : MonoBehaviour, IRespawn
    {
        /// <summary>
        /// Adds the first point to the end of myPoints so the path returns to its start. Ignored
        /// when reverse is set.
        /// </summary>
        public bool closure = true;
        public bool loop = true;
        public bool autoMove = true;
        public float speed = 3;

        [Header("Points along Path")]
        public List<Vector3> points = new List<Vector3>();
        public Vector2 tileSizeInUnit;
        public PointSnap pointSnapTo;

        /// <summary>
        /// reverse plays the points forward and then back along the same route. LoopReverse instead
        /// runs each lap back down myPoints, with sprite flips at both ends.
        /// </summary>
        [Space]
        public bool reverse;
        public bool LoopReverse;

        /// <summary>
        /// Turns the object around z at each waypoint so it matches the next segment's direction.
        /// </summary>
        public bool rotateAtCorner;



        protected TileMap tileMap;

        /// <summary>
        /// The play-mode route. Example: points A, B, C give A, B, C, B, A with reverse, or A, B,
        /// C, A with closure.
        /// </summary>
        protected List<Vector3> myPoints;
        protected Vector3 initialScale;
        protected Vector3 initialRotation;

        /// <summary>
        /// Holds myPoints[0], not the transform's position at Start.
        /// </summary>
        protected Vector3 initialPos;


        // Use this for initialization
        protected virtual void Start()
        {
            if (!Application.isPlaying)
            {
                if (points.Count == 0)
                    points.Add(transform.position);

                for (int j = 0; j < points.Count; j++)
                {
                    // Adds the grandparent's world x to every stored point. The y and z values are
                    // left as they are.
                    if (transform.parent != null && transform.parent.parent != null)
                        points[j] = points[j] + new Vector3(transform.parent.parent.position.x, 0, 0);
                }
                	
                tileMap = (TileMap)FindObjectOfType(typeof(TileMap));
                tileSizeInUnit = new Vector2(tileMap.tileSize.x / tileMap.pixelsToUnits, tileMap.tileSize.y / tileMap.pixelsToUnits);

                tileSizeInUnit = new Vector2(1, 1);

            }
            else
            {
                for (int i = 0; i < points.Count; i++)
                {
                    if (transform.parent != null && transform.parent.parent != null)
                        points[i] = points[i] + new Vector3(transform.parent.parent.position.x, 0, 0);
                }
                myPoints = new List<Vector3>(points);
                if (reverse)
                {
                    if (points.Count >= 2)
                    {
                        // Starts at Count - 2 so the last point is not repeated at the turnaround.
                        for (int i = points.Count - 2; i >= 0; i--)
                        {
                            myPoints.Add(points[i]);
                        }
                    }
                }
                else if (closure)
                {
                    if (points.Count > 0)
                        myPoints.Add(points[0]);
                }
                   


                initialScale = transform.localScale;
                initialRotation = transform.eulerAngles;


                if (autoMove)
                {
                    StartCoroutine(MovingRoutine());
                }

                // Respawn teleports here, and Respawn.cs spawns its effect here.
                initialPos = myPoints[0];

            }
        }

        /// <summary>
        /// Starts the route by hand for objects without autoMove. When autoMove is set, nothing
        /// happens, so a second routine is not started.
        /// </summary>
        public void KickStart()
        {
            if (!autoMove)
                StartCoroutine(MovingRoutine());
        }
        public void StopMove()
        {
            StopAllCoroutines();
        }
    	
        /// <summary>
        /// In the editor, keeps at least one point in the list, taken from the current position.
        /// </summary>
        void Update()
        {
            if (!Application.isPlaying)
            {
                if (points.Count == 0)
                    points.Add(transform.position);
                    
            }
        }

        /// <summary>
        /// Draws the authored points, not myPoints. The closing line is drawn only when the path is
        /// closed and not reversed.
        /// </summary>
        void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            if (points.Count >= 2)
            {
                for (int i = 0; i < points.Count - 1; i++)
                {
                    Gizmos.DrawLine(points[i], points[i + 1]);
                }
                if (!reverse && closure)
                    Gizmos.DrawLine(points[points.Count - 1], points[0]);
            }
        }

        /// <summary>
        /// tPos grows by the fraction of the segment covered each frame. Example: speed 3, length
        /// 6, 1/60 s frames gives about 0.0083 per frame, or about 2 s in all. Lerp clamps at 1, so
        /// the last frame lands exactly on pos2. A zero-length segment gives an infinite step and
        /// ends after one frame.
        /// </summary>
        protected virtual IEnumerator Move(Vector3 pos1, Vector3 pos2, float speed)
        {

            float tPos = 0;

            while (tPos < 1)
            {
                tPos += Time.deltaTime * speed / (pos2 - pos1).magnitude;
                Vector3 newPosition = Vector3.Lerp(pos1, pos2, tPos);
                transform.position = newPosition;
                yield return false;
            }
        }

        /// <summary>
        /// Yielding a nested IEnumerator makes Unity wait for it, so moves and rotations run in
        /// sequence. Each lap ends by starting a fresh MovingRoutine.
        /// </summary>
        protected virtual IEnumerator MovingRoutine()
        {
            int numPoint = myPoints.Count;
            for (int i = 0; i < numPoint - 1; i++)
            {
                if (rotateAtCorner && i > 0)
                {
                    // The turn angle between the incoming segment and the outgoing segment.
                    float angle = MathUtil.CalculateAngleBetweenTwoVectors(myPoints[i] - myPoints[i - 1], myPoints[i + 1] - myPoints[i]);
                    yield return Rotate(transform.eulerAngles.z, angle);
                }
                yield return Move(myPoints[i], myPoints[i + 1], speed);
            }

            if (loop && numPoint > 1)
            {
                if (LoopReverse == true)
                {

                    // Rotate treats 180 as a flip of the x scale, so this mirrors the sprite
                    // before the return trip. The i == 1 step flips it back.
                    yield return Rotate(transform.eulerAngles.y, 180);

                    // Walks from the last point down to the first, moving from i to i - 1.
                    for (int i = numPoint - 1; i > 0; i--)
                    {
                        if (rotateAtCorner && i > 0 && i < numPoint - 1)
                        {
                            float angle = MathUtil.CalculateAngleBetweenTwoVectors(myPoints[i + 1] - myPoints[i], myPoints[i] - myPoints[i - 1]);
                            yield return Rotate(transform.eulerAngles.z, angle);

                        }
                        yield return Move(myPoints[i], myPoints[i - 1], speed);

                        if (i == 1)
                        {
                            yield return Rotate(transform.eulerAngles.y, 180);
                        }
                    }
                    StartCoroutine(MovingRoutine());
                }
                else
                {
                    //Go back to initial state
                    if (rotateAtCorner  )
                    {
                        if (closure)
                        {
                            // On a closed path, turns from the last segment into the first segment
                            // of the next lap.
                            float angle = MathUtil.CalculateAngleBetweenTwoVectors(myPoints[numPoint - 1] - myPoints[numPoint - 2], myPoints[1] - myPoints[0]);
                            yield return Rotate(transform.eulerAngles.z, angle);
                        }
                        else
                        {
                            // On an open path, snaps back to the starting scale and rotation
                            // instead of turning.
                            transform.localScale = initialScale;
                            transform.eulerAngles = initialRotation;
                        }
                    }
                    // The next lap's first Move starts at myPoints[0], so the object jumps there
                    // if it is elsewhere.
                    StartCoroutine(MovingRoutine());
                }
            }
        }


        /// <summary>
        /// Any angle other than 0 or 180 is eased onto z over 0.2 s. An angle of 180 mirrors the x
        /// scale at once, and 0 does nothing.
        /// </summary>
        IEnumerator Rotate(float startAngle, float angle)
        {
            float tAngle = 0;
            if (angle != 0 && angle != 180)
            {
                while (tAngle < 1f)
                {
                    tAngle += Time.deltaTime / 0.2f;
                    float newAngle = Mathf.Lerp(startAngle, startAngle + angle, tAngle);
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, newAngle);
                    yield return false;
                }
            }
            else if (angle == 180)
            {
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
        }

        /// <summary>
        /// Restores the recorded pose and starts a new lap from the beginning.
        /// </summary>
        public void Respawn()
        {
            transform.position = initialPos;
            transform.localScale = initialScale;
            transform.eulerAngles = initialRotation;

            StartCoroutine(MovingRoutine());
        }

        public void ResetPosition()
        {
            transform.position = initialPos;
            transform.localScale = initialScale;
            transform.eulerAngles = initialRotation;
        }

        public Vector3 GetInitialPosition()
        {
            return initialPos;
        }

        /// <summary>
        /// IRespawn hook. Respawn.cs calls it before hiding the object.
        /// </summary>
        public void MyStopCoroutine()
        {
            StopAllCoroutines();
        }
    }
}
