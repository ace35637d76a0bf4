/*
 * Holds only public float and Vector2 tuning values, with no behaviour of its own; values saved on
 * the component in a scene or prefab replace the defaults written here.
 */
using UnityEngine;

public class GameNumPool : MonoBehaviour {
    public float RunEffectColdTime = 0.3f;
    public float SlideEffectColdTime = 0.2f;
    public float jmp_speed = 5;
    [Tooltip("滑墙速度")]
    public float slide_speed = 3;
    [Tooltip("墙跳X方向附加力")]
    public float wallJump_XaddtionForce = 2f;
    [Tooltip("墙左跳力，重力系数，响应时间")]
    public float leftJump_YForce = 18f;
    public float leftJump_YScale = 7f;
    public float leftJump_jumpTime = 0.08f;
    [Tooltip("墙右跳力，重力系数，响应时间")]
    public float rightJump_YForce = 18f;
    public float rightJump_YScale = 7f;
    public float rightJump_jumpTime = 0.08f;
    [Tooltip("下落附加力")]
    public float fall_YaddtionForce = 10f;
    [Tooltip("以人物方块碰撞体的中心为中心位置,往下的距离中间随机,最低不超过0.5")]
    public float runeffectReduis;
    public Vector2 monsterDeadPlayerForce;
    public float specialBlockAddtionForce = 10;
    /// <summary>
    /// Hidden from the Inspector but still public, so it is set only from code or serialized data;
    /// with no initializer it starts at (0, 0).
    /// </summary>
    [HideInInspector]
    public Vector2 specialBlockForce;
    public float monsterPopSpeed = 8;
    public float monsterPopYForce = 16.5f;
    public float stringPopYForce = 36.5f;
    /// <summary>
    /// minHeight, maxHeight, minTime, maxTime and jumpV0 have no initializer, so they are 0 unless
    /// set in the Inspector.
    /// </summary>
    public float minHeight;
    public float maxHeight;
    public float minTime;
    public float maxTime;
    public float monsterJumpTime = 0.15f;
    public float monsterYJumpScale = 3.9f;
    public float springYJumpScale = 8f;
    public float jumpV0;
    public float deadPauseTime = 1.0f;
    public float deadUpDistance = 1.0f;
    public float deadUpTime = 1.0f;

    public float deadDownDistance = 3.0f;
    public float deadDownTime = 1.0f;
}
