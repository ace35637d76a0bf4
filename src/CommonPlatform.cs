/*
 * Moves an object along a list of points. In the editor, Start seeds and offsets the points and
 * gizmos draw the path. At play time, Start builds the route in myPoints and runs MovingRoutine,
 * which lerps from point to point and starts itself again when looping. Landing on the platform
 * parents the player to it, so the player rides along, and the "mubanRestart" event sends the
 * platform back to its first point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;
using BaseFramework;

/// <summary>
/// Lets Start, Update and gizmo drawing run in the editor, where Start seeds the points instead of
/// moving anything.
/// </summary>
[ExecuteInEditMode]
public class CommonPlatform : MonoBehaviour
{

    /*
     * 通用路径移动平台脚本（升级版）。
     * 只需要在脚本属性面板上设置多个路径点， 物体就可以沿着路径点移动
     * Points 属性中设置多个空的GameObject对象。
     * 设置多个路径点，在Unity 3d渲染窗口显示路径
     * 
     * 支持圆角移动
     * pointSnapTo， 物体的位置对其方式，可选左上、中间、右下已经其他原点。 默认是中间  CENTER，原来版本sprite的pivot已经弃用。
     */
    [Header("Points along Path")]
    public List<Vector3> points = new List<Vector3>();
    public PointSnap pointSnapTo = PointSnap.CENTER;  //路径点对齐方式
    public Vector2 tileSizeInUnit;
    public bool autoMove = true;           //是否让物体自动移动，默认是true
    public float speed = 3f;             //沿着路径移动的速度
    public bool closure = true;          //是否封闭，默认是true
    public bool reverse;                //往返的意思
    public bool loop = true;               //路径是否循环
    public bool LoopReverse = false;
    //对角建议转方向
    private bool rotateAtCorner = false;
    
    protected TileMap tileMap;
    protected List<Vector3> myPoints;

    protected Vector3 initialScale;
    protected Vector3 initialRotation;
    protected Vector3 initialPos;

    PlayerController playerController;
    bool startMove; //开始移动

    protected virtual void Start()
    {
        //如果 智能游戏对象还没有启动，需要设置初始值
        if (!Application.isPlaying)
        {
            if (points.Count == 0)
            {
                // Seeds the first point at the current position so a new platform always has a
                // path to draw.
                points.Add(transform.position);
            }
            // Each point is shifted by the grandparent's world x only; y and z stay as set.
            for (int i = 0; i < points.Count; i++)
            {
                if(this.transform.parent != null && transform.parent.parent != null)
                    points[i] = points[i] + new Vector3(transform.parent.parent.position.x, 0, 0);
            }
            tileMap = (TileMap)FindObjectOfType(typeof(TileMap));
            tileSizeInUnit = new Vector2(tileMap.tileSize.x / tileMap.pixelsToUnits, tileMap.tileSize.y / tileMap.pixelsToUnits);
            tileSizeInUnit = new Vector2(1f,1f);
        }
        else
        {
            GameObject player = GameObject.Find("Player");
            playerController = player.GetComponent<PlayerController>();
            EventManager.StartListening("mubanRestart", Reset);
            for (int i = 0; i < points.Count; i++)
            {
                if (this.transform.parent != null && transform.parent.parent != null)
                    points[i] = points[i] + new Vector3(transform.parent.parent.position.x, 0, 0);
            }
            // The route is built from the points A, B, C. With reverse it becomes A, B, C, B, A.
            // With closure and no reverse it becomes A, B, C, A. Reverse takes precedence over
            // closure.
            myPoints = new List<Vector3>(points);
            if (reverse)
            {
                if (points.Count >= 2)
                {
                    for (int j = (points.Count - 2); j >= 0; j--)
                    {
                        myPoints.Add(points[j]);
                    }
                }
            }
            else if (closure == true && points.Count > 0)
            {
                myPoints.Add(points[0]);//把第一个点再添加回去
            }
            initialScale = this.transform.localScale;
            initialRotation = this.transform.eulerAngles;
            if (autoMove)
            {
                StartCoroutine(MovingRoutine());
            }
            // Requires at least one point; this is the position Reset sends the platform back to.
            initialPos = myPoints[0];
        }
    }

    private void Reset(EventInfo info)
    {
        // Stops the running route and clears startMove so the next landing can kick the route off
        // again; with autoMove the route starts over at once.
        StopMove();
        startMove = false;
        transform.position = initialPos;
        if (autoMove)
        {
            StartCoroutine(MovingRoutine());
        }
    }
    // 启动运动
    public void KickStart()
    {
        // Has no effect when autoMove is on, since Start has already begun the route.
        if (!autoMove)
        {
            StartCoroutine(MovingRoutine());
        }
    }
    // 停止运动
    public void StopMove()
    {
        StopAllCoroutines();
    }
    void Update()
    {
        if (!Application.isPlaying && points.Count == 0)
        {
            points.Add(transform.position);
        }
    }
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // Draws only the points as set, plus the closing line when closure is on and reverse is
        // off.
        if (points.Count >= 2)
        {
            for (int i = 0; i < (points.Count - 1); i++)
            {
                Gizmos.DrawLine(points[i], points[i + 1]);
            }
            if (reverse == false && closure == true)
            {
                Gizmos.DrawLine(points[points.Count - 1], points[0]);
            }
        }
    }
    // 移动协程
    protected virtual IEnumerator Move(Vector3 pos1, Vector3 pos2, float speed)
    {
        float tPos = 0f;
        while (tPos < 1)
        {
            // tPos grows by the fraction of the segment covered this frame. For example, a 6-unit
            // segment at speed 3 takes 2 seconds. Lerp clamps, so an overshoot past 1 still ends
            // exactly on pos2.
            tPos += Time.deltaTime * speed / (pos2 - pos1).magnitude;
            Vector3 newPosition = Vector3.Lerp(pos1, pos2, tPos);
            transform.position = newPosition;
            yield return false;
        }
    }
    // MovingRoutine协程
    protected virtual IEnumerator MovingRoutine()
    {
        // Walks myPoints pair by pair; with loop off, or with no leg to walk, the platform stops at
        // the last point.
        int numPoint = myPoints.Count;
        for (int i = 0; i < numPoint - 1; i++)
        {
            if (rotateAtCorner && i > 0)
            {
                float angle = MathUtil.CalculateAngleBetweenTwoVectors(myPoints[i] - myPoints[i - 1], myPoints[i + 1] - myPoints[i]);
                yield return Rotate(transform.eulerAngles.z, angle);
            }
            yield return Move(myPoints[i], myPoints[i + 1], speed);
        }
        //对反返特化
        if (loop && numPoint > 1)
        {
            // For the route A, B, C, it runs A to B to C, flips, runs C to B to A, flips back
            // after the last leg, and starts over.
            if (LoopReverse)
            {
                yield return Rotate(this.transform.eulerAngles.y, 180f);
                for (int i = numPoint - 1; i > 0; i--)
                {
                    if (rotateAtCorner && (i > 0 && i < numPoint - 1))
                    {
                        float angle = MathUtil.CalculateAngleBetweenTwoVectors(myPoints[i + 1] - myPoints[i], myPoints[i] - myPoints[i - 1]);
                        yield return Rotate(transform.eulerAngles.z, angle);
                    }
                    yield return Move(myPoints[i], myPoints[i - 1], speed);
                    if (i == 1)
                    {
                        yield return Rotate(this.transform.eulerAngles.y, 180f);
                    }
                }
                // Starting a fresh coroutine lets this one finish, and StopMove's
                // StopAllCoroutines ends whichever coroutine is current.
                StartCoroutine(MovingRoutine());
            }
            else
            {
                // Rotate transform at corner between last point and first point if closure is true
                if (rotateAtCorner)
                {
                    if (closure)
                    {
                        float angle = MathUtil.CalculateAngleBetweenTwoVectors(myPoints[numPoint - 1] - myPoints[numPoint - 2], myPoints[1] - myPoints[0]);
                        yield return Rotate(transform.eulerAngles.z, angle);
                    }
                    // revert back to initial scale and rotation
                    else
                    {
                        transform.localScale = initialScale;
                        transform.eulerAngles = initialRotation;
                    }
                }
                StartCoroutine(MovingRoutine());
            }
        }
    }
    // 需要转圈时候才用
    private IEnumerator Rotate(float startAngle, float angle)
    {
        // An angle of 0 does nothing. An angle of 180 flips scale x at once and ignores
        // startAngle. Any other angle is eased on z over 0.2 seconds.
        float tAngle = 0f;
        // Rotate transform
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
        // Flip transform by changing direction
        else if (angle == 180)
        {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            Debug.Log("player in dropdown");
            // Parenting the player makes it move with every position change of the platform.
            playerController.transform.SetParent(this.transform);
            // Starts the route only when the player is the platform's only child and the route has
            // not been kicked off yet.
            if ( !startMove && transform.childCount == 1)
            {
                KickStart();
                startMove = true;
            }

        }
    }
    void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player" && !startMove)
        {
            Debug.Log("player in move" + this.transform.childCount);
            // Here the kick-off needs exactly three children.
            if (transform.childCount == 3 && !startMove)
            {
                KickStart();
                startMove = true;
            }
        }
    }

    void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            Debug.Log("player live stop drop");
            // Detaches the player to the scene root.
            playerController.transform.parent = null;
        }
    }
}
