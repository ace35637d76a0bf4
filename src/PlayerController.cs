/*
 * Drives the player character in two modes selected by UiManager.model, which appears to be a
 * normal level mode and a run mode (value 1) where a mode-1 click goes straight to the current
 * state. Start wires references and event listeners and holds the body still with an upward force
 * until StartRun, invoked one second later, has built the state machine. After that, each Update
 * feeds input to the current state and probes the ground with downward rays, and each FixedUpdate
 * runs the state's physics step. Damage, death, power-up and reward handlers share the HP
 * counters, the time scale, the collision layers and the facing sign kept in localScale.x.
 */
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GameFramework;
using BaseFramework;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// How many downward rays CastRayBelow spreads across the collider; it must be at least 2,
    /// because the spacing fraction divides by numOfBelowRay - 1.
    /// </summary>
    public int numOfBelowRay = 2;
    [SerializeField]
    public StateID state = StateID.Fall;//State System
    public StateSystem fsm;
    /// <summary>
    /// Written only by CastRayBelow, so it lags real contact by up to one ray interval.
    /// </summary>
    public bool isGround=false;//是否在地面上
    public GameObject groundObject;//所站立的地面物体
    public bool canControl = true;
    BoxCollider2D boxCollider2D;
    public bool deadOpt=false;//判断是否在坠落时死亡
    private GameObject currentOnConveyor;
    private GameObject currentOnMonsterBox;
    public bool onConveyor;
    public float speedX = 5f;
    private Rigidbody2D playerBody2D;
    public float jumptime = 0.08f;//长按跳跃时间
    [HideInInspector]
    public enum Direction { None, Right = 1, Left = -1 } ;
    /// <summary>
    /// The normal scale, restored after damage, death or restart; the sign of x is reapplied
    /// separately wherever facing must be kept.
    /// </summary>
    private Vector3 originScale = new Vector3(0.65f,0.65f,1f);
    private Vector3 bigScale = new Vector3(0.9f,0.9f,1f);
    [SerializeField]
    public int Live = 3; //玩家生命
    public float Roll_ColdTime = 1f;
    public bool fallCanRoll = true;
    public bool canDieToggle = true;
    /// <summary>
    /// Hit points for the mode other than 1, loaded from the NormalHP skill in Start. It ends the
    /// life in OnPlayerDie when it drops below 1, and it is exposed through ChangeHP.
    /// </summary>
    int normolHP=1;
    /// <summary>
    /// Hit points for mode 1, loaded from the RunModelHP skill in Start and again in
    /// GoToRewardLevels; at 0 or below, RunModeDie runs.
    /// </summary>
    int runModelHP = 1;
    [HideInInspector]
    public Direction direction = Direction.Left;//玩家暂时朝左,固定免受点击方向影响
    public enum PlayerStates { Run, Jump, Slide, Roll, Fall, ReadyClimb, StartClimb, CanNotCtrl, Win = 100, Die = 200, Stand = 9999 }
    public PlayerStates states = PlayerStates.Stand;

    [Header("LayerMask")]
    public LayerMask myGroundLayerMask;
    [Space]
    public bool alive = true;


    private bool canDrag = true;
    public Vector3 startPosition;//开始位置
    public float jumpSlideScaleNum = 3f;//根据贴边自动转身的速度
    /// <summary>
    /// The bound for UiManager.speedx: MaxRunSpeed (6) normally and playerWidiMaxspeed (7) while
    /// Player_Wudi is active.
    /// </summary>
    private float MaxSpeed = MaxRunSpeed;
    /// <summary>
    /// Seconds between ground ray casts; raycastTime counts down to the next cast and starts at 0.1
    /// so the first cast comes a little later.
    /// </summary>
    private float RaycastCD = 0.08f;
    private float raycastTime = 0.1f;
    #region 普通道具时间
    public float YJumpForce;
    public float YjumpScale;
    public bool springInteracted = false;//是否践踏过弹跳物体
    public System.Action<bool, Action> SwitchReward;
    private float defaultGravityScale;

    /// <summary>
    /// Set only while the collideFlash coroutine runs, so a second star adds time and does not
    /// start a second coroutine.
    /// </summary>
    private bool isFlash;//是否碰到金币星星
    /// <summary>
    /// Seconds of star power left, counted down in collideFlash with scaled time.
    /// </summary>
    public float TimeStar = 0f;
    /// <summary>
    /// The power-up timers below only add time from gameInformation when items are eaten.
    /// </summary>
    public float TimeGrown = 0f;
    public float TimeMagnet = 0f;
    public float TimeFlower= 0f;
    private float SuckCoinTime = 10f;
    public float wudiTimes = 2;
    public bool MouseOnTouch = false;
    public  bool isInWuDi = false;
    public  bool isDeadHoll = false;
    public  AudioSource FailAudioSource;
    public bool alreadyDead=false;//判断是否已经死亡
    public GameObject standBlock;//站立的砖块
    public bool  isRunBlock=false;//是否处于跑酷关卡砖块
    public bool canRoll = false;
    public bool isScaleChange = false;//是否处于变大状态
    private bool beginCountTime = false;
    public Vector3 saveVe3 =Vector3.zero;
    private Transform PlayerWudi;
    public bool canWallJump=false;
    public Vector3 playerDiePos;
    public Vector3 cameraDiePos;
    bool hasGriv = false;
    private Rect colliderRect;
    private Shader defaultshader;

    public bool headTouched;
    private AllSiderCheckScript allsliderchsc;
    #endregion
    #region 弹道道具时间
    public bool hasUseSpecialBlock = false;//是否碰到
    private GameObject TouchCtrl;
    private GameObject TouchCtrl_jump;
    private GameObject btn_pause;
    #endregion

    private Vector2 lastPos;
    private Vector2 currentPos;
    private slideVector currentVector;
    private float timer;
    private float jmpSpeed;
    public bool isSkyReduce;
    public bool isGameWin;
    private const float MaxRunSpeed = 6f;
    private const float playerWidiMaxspeed = 7f;

    private enum slideVector { nullVector, left, right }

    /// <summary>
    /// Runs the setup in an order that matters: WuDiState clears the ConstantForce2D force before
    /// it is set to cancel gravity, and event listeners are registered before StartRun is invoked
    /// after one second.
    /// </summary>
    void Start()
    {
        TouchCtrl = GameObject.Find("EasyTouchControlsCanvas");
        TouchCtrl_jump = GameObject.Find("EasyTouchControlsCanvas_forJump");
        btn_pause = GameObject.Find("Canvas/UI/PlayingPanel (1)/Pause");
        // The jump-only touch canvas stays hidden until GoToRewardLevels switches to it.
        TouchCtrl_jump.SetActive(false);
        DontUnLoadScript.FailedPanelTimes = 0;
        // Starts every level with Player and Monster colliding; WuDiState and Player_Wudi turn
        // this off for a while.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"),LayerMask.NameToLayer("Monster"),false);
        reStartPlayerPos();
        // Starts a level with the flashing, monster-ignoring grace period of WuDiState, without
        // pausing time.
        WuDiState();
        PlayerWudi = transform.FindChild("PlayerWudi").transform;
        // The child PlayerWudi collider is used only while Player_Wudi is active.
        PlayerWudi.GetComponent<BoxCollider2D>().enabled = false;
        // Lives are stored as a string under Current_Life, with "5" as the default. The
        // life-recovery timer in DoDie is armed only if the count was at least 5 when the level
        // started; int.Parse throws if the stored text is not an integer.
        if (int.Parse(PlayerPrefs.GetString("Current_Life", 5 + string.Empty)) >= 5)
        {
            beginCountTime=true;
        }
        boxCollider2D = GetComponent<BoxCollider2D>();
        CalculateColliderRect();


        playerBody2D = GetComponent<Rigidbody2D>();
        SkillInterface info = SkillManager._Instance.GetSkillInfo(SkillManager.SkillEnum.NormalHP);
        normolHP= (int)info.GetCurrentSkillNum();
        SkillModule.Instance().NormolHP = normolHP;
        UIHPScript._instance.SetHPUI(normolHP);

        // Sets an upward force equal to the body's weight so it hangs in place until StateToStart
        // clears the force. For example, mass 1 and gravityScale 1 give 9.81 upward.
        GetComponent<ConstantForce2D>().force = new Vector2(0, playerBody2D.mass * 9.81f * playerBody2D.gravityScale);
        boxCollider2D = GetComponent<BoxCollider2D>();
        CalculateColliderRect();
        this.defaultGravityScale = this.playerBody2D.gravityScale;
        jmpSpeed = GetComponent<GameNumPool>().jmp_speed;
        allsliderchsc = GetComponent<AllSiderCheckScript>();      
        EventManager.StartListening("PlayerDie", OnPlayerDie);
        EventManager.StartListening("Win", OnPlayerWin);
        EventManager.StartListening("ResponePlayerRespawn", OnResponePlayerRespawn);
        EventManager.StartListening("CollideWithSpecialWall", OnColliderWithSpecialWall);
        EventManager.StartListening("OnBlockStand", OnBlockStand);
        EventManager.StartListening("PlayerEatStar", OnPlayerEatStar);
        EventManager.StartListening("PlayerEatGrown", PlayerEatGrown);
        EventManager.StartListening("PlayerEatLife", PlayerEatLife);
        EventManager.StartListening("PlayerEatFlower", PlayerEatFlower);
        EventManager.StartListening("PlayerEatMagnet", PlayerEatMagnet);
        EventManager.StartListening("MushroomEvent", MushroomEvent);
        // The state machine is null until this call runs, so Update and FixedUpdate return early
        // for about the first second.
        Invoke("StartRun", 1f);
        MaxSpeed = MaxRunSpeed;
        runModelHP=(int)SkillManager._Instance.GetSkillInfo(SkillManager.SkillEnum.RunModelHP).GetCurrentSkillNum();
    }

    //玩家死亡丢下摄影机的位置
    public void setCameraDiePos()
    {
        // Records where the player stood at this moment, for use elsewhere when the camera stops
        // following on death.
        cameraDiePos = this.transform.position;
    }

    /// <summary>
    /// 改变面向方向
    /// </summary>
    public void RevertDirection()
    {
        // Left (-1) and Right (1) swap. None (0) stays None, but the sprite is still mirrored by
        // the next line.
        direction = (Direction)((int)direction * -1);
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
    }

    /// <summary>
    /// 固定向左面向
    /// </summary>
    public void setLeftDirection()
    {
        direction =  Direction.Left;
        // Forcing the sign, rather than negating it, makes repeated calls harmless.
        transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x),transform.localScale.y,transform.localScale.z);
    }
    /// <summary>
    /// 固定向右面向
    /// </summary>
    public void setRightDirection()
    {
        direction = Direction.Right;
        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
    }

    /// <summary>
    /// 计算碰撞体轮廓
    /// </summary>
    void CalculateColliderRect()
    {
        // Caches the world-space bounds as a Rect; CastRayBelow reads this cache, so it must be
        // refreshed right before each cast.
        colliderRect = new Rect(boxCollider2D.bounds.min.x, boxCollider2D.bounds.min.y, boxCollider2D.bounds.size.x, boxCollider2D.bounds.size.y);
    }


    #region FSM

    /// <summary>
    /// Snapshot of x, refreshed every fifth physics step.
    /// </summary>
    float positionx;//用于检测玩家是否移动
    int numbers;
    /// <summary>
    /// Caps the fall speed and then delegates to the current state's physics step; nothing runs
    /// until StartRun has built the machine and a state has been started.
    /// </summary>
    void FixedUpdate()
    {
        if (fsm == null || fsm.CurrentState == null)
            return;
        numbers++;
        if (numbers >= 5)
        {
            positionx = transform.position.x;
            numbers = 0;
                
        }
        //检测向下的最大掉落速度，防止穿透地面
        if (playerBody2D.velocity.y <= -10)
        {
            // Clamps only downward speed. For example, a velocity of (3, -14) becomes (3, -10),
            // and upward speed is left alone.
            playerBody2D.velocity = new Vector2(playerBody2D.velocity.x, -10);
        }


        if (fsm != null && fsm.CurrentState != null)
            fsm.CurrentState.DoFixUpdate();
    }


    
	// Update is called once per frame
    void Update()
    {
        // Key Z requests the spring transition from both Run and Fall; in StartRun, only Run and
        // Fall register these transitions.
        if(Input.GetKeyDown(KeyCode.Z))
        {
            fsm.PerformTransition(Transition.RunToSpringPopMonster);
            fsm.PerformTransition(Transition.FallToSpringPopMonster);
        }

        if(UiManager.model==1 && !canRoll)
        {
            canRoll=false;
        }
        else if(UiManager.model!=1 && canRoll)
        {
            canRoll =false;
        }

        if (fsm == null || fsm.CurrentState == null)
            return;


        if (fsm.CurrentState != null)
            fsm.CurrentState.DoUpdate();

        if (fsm != null && fsm.CurrentState != null)
            state = fsm.CurrentState.ID;

        // Counts down without a floor, so it goes more and more negative between resets made
        // elsewhere.
        Roll_ColdTime -= Time.deltaTime;


        // In mode 1 a click is passed straight to the current state; in other modes, horizontal
        // speed is built from buttons and the axis.
        if (UiManager.model == 1)
        {
            //新关卡模式
            if (fsm.CurrentState != null && Input.GetMouseButtonDown(0) && canControl)
            {
                fsm.CurrentState.OnClick();
            }


            if (Input.GetMouseButtonDown(0))
            {
                MouseOnTouch = true;
            }
            if (Input.GetMouseButtonUp(0))
            {
                MouseOnTouch = false;
            }



        }
        else
        {
            if (canControl)
            {
                // Each frame, a held right button adds 5 and a held left button takes 5, before
                // clamping. For example, holding right from 0 gives 5, then 10, which is clamped
                // to 6 (or to 7 while invincible).
                UiManager.speedx += -ETCInput.GetButtonValue("left") * 5 + ETCInput.GetButtonValue("right") * 5;
                UiManager.speedx += Input.GetAxis("Horizontal");
            }
            else
            {
                // Without control the player is pushed forward at full speed.
                UiManager.speedx = MaxSpeed;
            }

            if (UiManager.speedx >= MaxSpeed)
            {
                UiManager.speedx = MaxSpeed;
            }
            else if ((UiManager.speedx <= -MaxSpeed))
            {
                UiManager.speedx = -MaxSpeed;
            }
                
                

            // With no horizontal input, speed either decays by 10 per second toward ±1 (when
            // hasGriv is true) or snaps to 0. For example, at 3 and a frame time of 0.02 it falls
            // by 0.2 per frame.
            if (canControl && -ETCInput.GetButtonValue("left") + ETCInput.GetButtonValue("right") == 0 && Input.GetAxis("Horizontal") == 0 && UiManager.speedx != 0)
            {
                if (UiManager.speedx > 1 && hasGriv)
                {
                    UiManager.speedx -= Time.deltaTime * 10;
                }
                else if (UiManager.speedx < -1 && hasGriv)
                {
                    UiManager.speedx += Time.deltaTime * 10;
                }
                else if (canControl) //三级跳时不重置
                {
                    UiManager.speedx = 0;
                }
            }

            if (fsm.CurrentState != null)
            {


                // Turns the sprite to match the sign of speedx, except during the LeftJump and
                // RightJump states, so a wall jump keeps its own facing.
                if ((UiManager.speedx > 0 && transform.localScale.x < 0) || (UiManager.speedx < 0 && transform.localScale.x > 0))
                {
                    if (fsm.CurrentState.ID != StateID.RightJump && fsm.CurrentState.ID != StateID.LeftJump)
                    {
                        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    }
                }

                // Updates direction from the scale sign so it follows the turn above, again except
                // during wall jumps.
                if (transform.localScale.x > 0 && direction != Direction.Right && (fsm.CurrentState.ID != StateID.RightJump && fsm.CurrentState.ID != StateID.LeftJump))
                {
                    direction = Direction.Right;
                }
                if (transform.localScale.x < 0 && direction != Direction.Left && (fsm.CurrentState.ID != StateID.RightJump && fsm.CurrentState.ID != StateID.LeftJump))
                {
                    direction = Direction.Left;
                }

                if (fsm.CurrentState != null && ETCInput.GetButtonDown("jump") && canControl)
                {
                    fsm.CurrentState.OnClick();
                }
            }



            // MouseOnTouch tracks whether jump is held, for states that use a long press.
            if (ETCInput.GetButtonDown("jump"))
            {
                MouseOnTouch = true;
            }
            if (ETCInput.GetButtonUp("jump"))
            {
                MouseOnTouch = false;
            }
        }
        // After a win, the test death key and ground rays are skipped.
        if (isGameWin)
            return;


        // Key T calls the damage handler with null, which counts as one hit, not instant death.
        if (Input.GetKeyDown(KeyCode.T))
            OnPlayerDie(null);
        if (allsliderchsc.canSlider)
        {
            numOfBelowRay = 3;
        }
        else
        {
            numOfBelowRay = 3;
        }
        #region 光线触发
        // Ground rays are cast every RaycastCD seconds, not every frame; the collider rect is
        // refreshed first because the body has moved.
        raycastTime -= Time.deltaTime;
        if (raycastTime <= 0)
        {
            CalculateColliderRect();
            CastRayBelow();
            raycastTime = RaycastCD;
        }
        #endregion

    }

    //脚下光线检测
    void CastRayBelow()
    {
        
        bool hasTouchFloor = false;
        int touchedRayIndex = 0;
        // Half the height reaches the feet from the centre; the extra 0.3 lets ground slightly
        // below still count.
        float checkLength = (colliderRect.height / 2) + 0.3f;
        // Each endpoint is pushed 0.55 outward and led by velocity.x times deltaTime. For example,
        // with xMin 0, xMax 1 and no speed, the endpoints are at x -0.55 and 1.55.
        Vector2 rayPos1 = new Vector2(colliderRect.xMin - 0.65f + playerBody2D.velocity.x * Time.deltaTime+0.1f, colliderRect.center.y); 
        Vector2 rayPos2 = new Vector2(colliderRect.xMax + 0.65f + playerBody2D.velocity.x * Time.deltaTime -0.1f, colliderRect.center.y);
        // currentOnMonsterBox comes from the previous cast. While the player rides a box, the rays
        // start at the collider edges with no outward push and are moved by the box's
        // currentVelocity so they follow it.
        if (currentOnMonsterBox && currentOnMonsterBox.GetComponent<GameFramework.MonsterBox>() != null) 
        {
            rayPos1 = new Vector2(colliderRect.xMin + playerBody2D.velocity.x * Time.deltaTime + currentOnMonsterBox.GetComponent<GameFramework.MonsterBox>().currentVelocity.x, colliderRect.center.y + currentOnMonsterBox.GetComponent<GameFramework.MonsterBox>().currentVelocity.y);
           rayPos2 = new Vector2(colliderRect.xMax + playerBody2D.velocity.x * Time.deltaTime + currentOnMonsterBox.GetComponent<GameFramework.MonsterBox>().currentVelocity.x, colliderRect.center.y + currentOnMonsterBox.GetComponent<GameFramework.MonsterBox>().currentVelocity.y);
        }
        var hits = new RaycastHit2D[numOfBelowRay];
        for(int j = 0; j < numOfBelowRay; j++)
        {
            Vector2 lerpRayPos;
            if(numOfBelowRay <= 3)
            {
                //调整光线的检测位置
                lerpRayPos = Vector2.Lerp(rayPos1 + new Vector2(0.5f,0), rayPos2 + new Vector2(-0.5f, 0), j / (float)(numOfBelowRay - 1));
            }
            else
            {
                lerpRayPos = Vector2.Lerp(rayPos1, rayPos2, j / (float)(numOfBelowRay - 1));
            }
            hits[j] = Physics2D.Raycast(lerpRayPos, -Vector2.up, checkLength,myGroundLayerMask);
            Debug.DrawRay(new Vector3(lerpRayPos.x,lerpRayPos.y,0f),new Vector3(0,-checkLength,0),Color.gray);
            if (hits[j])
            {
                hasTouchFloor = true;
                touchedRayIndex = j;
                // The first hit in left-to-right order decides groundObject, even if another ray
                // would also hit.
                break;
            }
        }

        // These are cleared on every cast and set again only by a matching hit, so leaving a
        // conveyor or box is seen at the next cast.
        onConveyor = false;
        currentOnMonsterBox = null;
        if (hasTouchFloor)
        {
            isGround = true;
            groundObject = hits[touchedRayIndex].collider.gameObject;

            if(hits[touchedRayIndex].collider.gameObject.CompareTag("Conveyor"))
            {
                onConveyor = true;
                onConveyor = true;
                currentOnConveyor = hits[touchedRayIndex].collider.gameObject;
            }
            else if(hits[touchedRayIndex].collider.gameObject.CompareTag("MonsterBox"))
            {
                currentOnMonsterBox = hits[touchedRayIndex].collider.gameObject;
            }
        }
        else
        {
            isGround = false;
        }
        
    }



    /// <summary>
    /// 状态机执行
    /// </summary>
    public void StartRun()
    {
        Resources.UnloadUnusedAssets();
        fsm = new StateSystem();

        #region 自动运行状态绑定
        // Each AddTransition maps a Transition label to the target StateID; a state can leave only
        // through the labels it registers here.
        RunState run = new RunState(gameObject);
        run.AddTransition(Transition.RunAndClick, StateID.Jump);
        run.AddTransition(Transition.RunToFall, StateID.Fall);
        run.AddTransition(Transition.RunToClimb, StateID.Climb);
        run.AddTransition(Transition.RunToStand, StateID.Stand);
        run.AddTransition(Transition.RunToNoneState, StateID.NoneState);
        run.AddTransition(Transition.RunToBigJump, StateID.BigJump);
        run.AddTransition(Transition.RunToPopMonster, StateID.PopByMonster);
        run.AddTransition(Transition.RunToSpringPopMonster, StateID.springState);
        fsm.AddState(run);
        #endregion
        #region 
        StandState stand = new StandState(gameObject);
        stand.AddTransition(Transition.StandToJump, StateID.Jump);
        stand.AddTransition(Transition.StandToRun, StateID.Run);
        stand.AddTransition(Transition.StandToClimb, StateID.Climb);
        stand.AddTransition(Transition.StandToNoneState, StateID.NoneState);
        stand.AddTransition(Transition.StandToBigJump, StateID.BigJump);
        fsm.AddState(stand);

        #endregion
        #region 上升状态绑定
        JumpState jump = new JumpState(gameObject);
        jump.AddTransition(Transition.JumpToComb, StateID.Jump);
        jump.AddTransition(Transition.JumpToFall, StateID.Fall);
        jump.AddTransition(Transition.JumpToClimb, StateID.Climb);
        jump.AddTransition(Transition.JumpToSlide, StateID.Slider);
        jump.AddTransition(Transition.jumpToLeftJump, StateID.LeftJump);
        jump.AddTransition(Transition.jumpToRightJump, StateID.RightJump);
        fsm.AddState(jump);
        #endregion
        #region 自动跳跃状态绑定

        NoneState none = new NoneState(gameObject);
        none.AddTransition(Transition.NoneStateToRun, StateID.Run);
        none.AddTransition(Transition.NoneStateToComb, StateID.Jump);
        none.AddTransition(Transition.NoneStateToClimb, StateID.Climb);
        none.AddTransition(Transition.NoneStateToSlide, StateID.Slider);
        none.AddTransition(Transition.NoneStateToLeftJump, StateID.LeftJump);
        fsm.AddState(none);
        #endregion
        #region 被蘑菇怪等弹起停止仓空状态
        PopByMonsterState popMonsterState = new PopByMonsterState(gameObject);
        popMonsterState.AddTransition(Transition.PopToComb, StateID.Jump);
        popMonsterState.AddTransition(Transition.PopToRoll, StateID.Roll);
        popMonsterState.AddTransition(Transition.PopToFall, StateID.Fall);
        popMonsterState.AddTransition(Transition.PopToClimb, StateID.Climb);
        popMonsterState.AddTransition(Transition.PopToSlide, StateID.Slider);
        popMonsterState.AddTransition(Transition.PopToLeftJump, StateID.LeftJump);
        fsm.AddState(popMonsterState);


        PopBySpringState popBySpringState = new PopBySpringState(gameObject);
        popBySpringState.AddTransition(Transition.PopToComb, StateID.Jump);
        popBySpringState.AddTransition(Transition.PopToRoll, StateID.Roll);
        popBySpringState.AddTransition(Transition.PopToFall, StateID.Fall);
        popBySpringState.AddTransition(Transition.PopToClimb, StateID.Climb);
        popBySpringState.AddTransition(Transition.PopToSlide, StateID.Slider);
        popBySpringState.AddTransition(Transition.PopToLeftJump, StateID.LeftJump);
        fsm.AddState(popBySpringState);
        #endregion
        #region 下落状态绑定
        FallState fall = new FallState(gameObject);
        fall.AddTransition(Transition.FallToRun, StateID.Run);
        fall.AddTransition(Transition.FallToRoll, StateID.Roll);
        fall.AddTransition(Transition.FallToSlider, StateID.Slider);
        fall.AddTransition(Transition.FallToFlyTouch, StateID.FlyTouch);
        fall.AddTransition(Transition.FallToLeftJump, StateID.LeftJump);
        fall.AddTransition(Transition.FallToRightJump, StateID.RightJump);
        fall.AddTransition(Transition.FallToJump, StateID.Jump);
        fall.AddTransition(Transition.FallToPopByMonster, StateID.PopByMonster);
        fall.AddTransition(Transition.FallToClimb, StateID.Climb);
        fall.AddTransition(Transition.FallToCatch, StateID.CatchState);
        fall.AddTransition(Transition.FallToSpringPopMonster, StateID.springState);
        fsm.AddState(fall);
        #endregion
        #region 滑动状态绑定
        SliderState sli = new SliderState(gameObject);
        sli.AddTransition(Transition.SliderToRightJump, StateID.RightJump);
        sli.AddTransition(Transition.SliderToRun, StateID.Run);
        sli.AddTransition(Transition.SliderToFall, StateID.Fall);
        sli.AddTransition(Transition.SliderToLeftJump, StateID.LeftJump);
        sli.AddTransition(Transition.SliderToPopByMonster, StateID.PopByMonster);
        sli.AddTransition(Transition.SliderToClimb, StateID.Climb);
        fsm.AddState(sli);
        #endregion
        #region 爬楼梯状态绑定
        ClimbState climb = new ClimbState(gameObject);
        climb.AddTransition(Transition.ClimbToRun, StateID.Run);
        climb.AddTransition(Transition.ClimbToLeftJump, StateID.LeftJump);

        fsm.AddState(climb);
        #endregion
        #region 虚拟跳
        LittleJumpState little = new LittleJumpState(gameObject);
        little.AddTransition(Transition.JumpToFall, StateID.Fall);
        fsm.AddState(little);
        #endregion
        #region 头被顶触发状态
        FlyTouchState fly = new FlyTouchState(gameObject);
        fly.AddTransition(Transition.FlyTouchToLittleJump, StateID.LittleJump);
        fsm.AddState(fly);
        #endregion
        #region 跳跃破砖块状态
        BigJumpState big = new BigJumpState(gameObject);
        big.AddTransition(Transition.BigJumpToFall, StateID.Fall);
        fsm.AddState(big);
        #endregion
        #region 想左跳
        LeftJumpState left = new LeftJumpState(gameObject);
        left.AddTransition(Transition.LeftJumpToFall, StateID.Fall);
        left.AddTransition(Transition.LeftJumpToSlide, StateID.Slider);
        left.AddTransition(Transition.LeftJumpToRightJump, StateID.RightJump);
        fsm.AddState(left);
        #endregion
        #region 想右跳
        RightJumpState right = new RightJumpState(gameObject);
        right.AddTransition(Transition.RightJumpToFall, StateID.Fall);
        right.AddTransition(Transition.RightJumpToSlide, StateID.Slider);
        right.AddTransition(Transition.RightJumpToLeftJump, StateID.LeftJump);
        right.AddTransition(Transition.RightJumpToClimb, StateID.Climb);
        fsm.AddState(right);
        #endregion
        #region 不可控状态
        // NotControl registers no transitions; it is left only through fsm.Start, as in
        // StateToStart or FSMTransStand.
        NotControlState notControl = new NotControlState(gameObject);
        fsm.AddState(notControl);
        #endregion

        #region 跳跃抓取
        CatchState catchState = new CatchState(gameObject);
        catchState.AddTransition(Transition.CatchToFall, StateID.Fall);
        fsm.AddState(catchState);
        #endregion

        if (UiManager.model != 1)
        {
            UiManager._instance.PlayStart();
        }


    }

    /// <summary>
    /// Clears the gravity-cancelling force set in Start, so gravity acts, and then enters Run.
    /// </summary>
    public void StateToStart()
    {
        if (GetComponent<ConstantForce2D>() != null)
        {
            GetComponent<ConstantForce2D>().force = new Vector2(0, 0);
        }
        fsm.Start(StateID.Run);
    }

    /// <summary>
    /// Calls the current state's leave hook explicitly, then forces NotControl through fsm.Start
    /// and not through a transition.
    /// </summary>
    public void FSMTransState()
    {
        fsm.CurrentState.DoBeforeLeaving();
        fsm.Start(StateID.NotControl);

    }

    public void FSMTransStand()
    {
        fsm.Start(StateID.Stand);

    }
    #endregion

    //初始化开始位置
    public void reStartPlayerPos()
    {
        // Starts at x = -2 at the height given by the current level data.
        transform.position = new Vector3(-2, GameController.Instance.lel.playerHeight, 0);
    }

    #region 吃道具
    /// <summary>
    /// Starting collideFlash only when no flash is running stops two coroutines from draining
    /// TimeStar at twice the rate.
    /// </summary>
    private void OnPlayerEatStar(EventInfo eventInfo)
    {
        if (!isFlash)
        {
            StartCoroutine("collideFlash");
        }
        // Extra stars add their duration to what remains. For example, 3 s left plus a 10 s item
        // gives 13 s.
        TimeStar += GameManager.GetInstance().gameInformation.TimeStar; ;
    }
    // Star power: isFlash stays set while TimeStar runs down to zero.
    private IEnumerator collideFlash()
    {
        isFlash = true;
        do
        {
            // The loop yields first, so even a zero duration keeps isFlash set for one frame.
            yield return null;
            TimeStar -= Time.deltaTime;
        }
        while (TimeStar > 0f);
        TimeStar = 0f;
        isFlash = false;
    }
    private void PlayerEatGrown(EventInfo eventInfo)
    {
        TimeGrown += GameManager.GetInstance().gameInformation.TimeGrown;
    }

    private void PlayerEatLife(EventInfo eventInfo)
    {
        Live++;
    }

    private void PlayerEatFlower(EventInfo eventInfo)
    {
        TimeFlower += GameManager.GetInstance().gameInformation.TimeFlower;
    }

    private void PlayerEatMagnet(EventInfo eventInfo)
    {
        TimeMagnet += GameManager.GetInstance().gameInformation.TimeMagnet;
    }
    #endregion
    /// <summary>
    /// Disables this component, so Update stops running, and stops the body where it stands.
    /// </summary>
    private void OnPlayerWin(EventInfo eventInfo)
    {
        this.enabled = false;
        states = PlayerStates.Win;
        playerBody2D.velocity = Vector2.zero;
    }

    private void resetAlreadyDead()
    {
        alreadyDead = false;
    }
    //玩家死去
    private void OnPlayerDie(EventInfo eventInfo)
    {
        // alreadyDead is set by DoDie and cleared by resetAlreadyDead, which blocks a second death
        // trigger in quick succession.
        if (alreadyDead)
        {
            return;//防止碰触双击
        }
            if (UiManager.model == 1)
        {

            //新关卡模式只有失败一次就结束
            if (eventInfo != null)
            {
                runModelHP = 0;
                UIHPScript._instance.SetHPUI(runModelHP);
                RunModeDie();


            }
            else
            {
                runModelHP--;
                UIHPScript._instance.SetHPUI(runModelHP);
                Debug.Log("runModelHP" + runModelHP);
                // A surviving hit in mode 1 gets the flashing grace period without a pause.
                WuDiState(false);
                if (runModelHP <= 0)
                {
                    RunModeDie();
                }


            }
            
        }
        else
        {
            if (eventInfo != null)
            {
                normolHP = 0;
                UIHPScript._instance.SetHPUI(normolHP);
                DoDie();


            }
            else
            {

                // While enlarged, a hit costs only the size. The player shrinks, takes a grace
                // period with a short time freeze, and keeps all HP.
                if (isScaleChange)
                {
                    transform.localScale = originScale;
                    WuDiState(true);
                    isScaleChange = false;
                    SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_die, this.transform.position, 1.0f);
                    return;
                }
                GetComponentInChildren<SpineController>().SetAnimator("hurt", false);
                normolHP -= 1;
                UIHPScript._instance.SetHPUI(normolHP);
                // Death comes at 0 HP. For example, 2 HP takes two null hits, with a grace period
                // after the first.
                if (normolHP < 1)
                {
                    DoDie();


                }
                else
                {
                    WuDiState();
                    SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_die, this.transform.position, 1.0f);
                }
            }
        }
        

    }

    /// <summary>
    /// The mode-1 death: freezes time, plays the same fall-off-screen tween as PlayerDieEffect,
    /// then restores time, stops the body's physics and returns to the normal mode through
    /// BackToNormalLevels.
    /// </summary>
    private void RunModeDie()
    {
        Time.timeScale = 0f;
        // World y of the bottom edge of the screen, minus one unit, so the body ends just out of
        // view.
        float y = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).y - 1;

        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_die, this.transform.position, 1.0f);
        Sequence seq = DOTween.Sequence();
        // SetUpdate(true) makes each tween run on unscaled time, so the sequence plays while
        // Time.timeScale is 0.
        seq.Append(transform.DORotate(Vector3.zero, GetComponent<GameNumPool>().deadPauseTime).SetUpdate(true));
        seq.Append(transform.DOMoveY(transform.position.y + GetComponent<GameNumPool>().deadUpDistance, GetComponent<GameNumPool>().deadUpTime).SetEase(Ease.Linear).SetUpdate(true));//上升
        seq.Append(transform.DOMoveY(y, GetComponent<GameNumPool>().deadDownTime).OnStart(() =>
        {
        }).SetEase(Ease.Linear).SetUpdate(true));//下降
        seq.Play().SetUpdate(true).OnComplete(() =>
        {
            Time.timeScale = 1f;
            SoundManager.GetInstance().ChangeBgMusic(null);
            playerBody2D.simulated = false;
            BackToNormalLevels();
        });

    }
    /// <summary>
    /// Ends the life in the normal mode once, guarded by alive. It freezes time, disables input and
    /// colliders, plays the death effect, takes one stored life, and may start the life-recovery
    /// timer.
    /// </summary>
    private void DoDie()
    {
        if (alive)
        {

            TouchCtrl.SetActive(false);
            UnityForAndroid._instance.LevelFailed(((int)transform.position.x).ToString());
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<CircleCollider2D>().enabled = false;
            playerDiePos = transform.position;//玩家死亡的pos
            PlayerDieEffect();
            alreadyDead = true;
            // Invoke uses scaled time and time is frozen just below, so this reset comes due only
            // after PlayerDieEffect sets the time scale back to 1.
            Invoke("resetAlreadyDead", 0.1f);
            Time.timeScale = 0f;
            alive = false;
            // Restores the normal size and keeps the current facing sign.
            if (transform.localScale.x > 0)
            {
                transform.localScale = originScale;

            }
            else
            {
                transform.localScale = new Vector3(-originScale.x, originScale.y, originScale.z);
            }
            // Takes one stored life. For example, "5" becomes "4"; this drops below 5, so if
            // beginCountTime was armed in Start, the recovery start time is stored and counting is
            // enabled.
            PlayerPrefs.SetString("Current_Life", (int.Parse(PlayerPrefs.GetString("Current_Life", 5 + string.Empty))-1) + string.Empty);
            if (int.Parse(PlayerPrefs.GetString("Current_Life", 5 + string.Empty))<5 && beginCountTime)
            {
                PlayerPrefs.SetInt("BeginRecover",TimeUtils.ConvertDateTimeInt(DateTime.Now));
                PlayerPrefs.SetInt("canTime",1);
                
            }
            isScaleChange = false;
            UICountDown._Instance.CountPause(true);
        }
    }

    /// <summary>
    /// 玩家死亡特效
    /// </summary>
    public void PlayerDieEffect()
    {
        
        float y = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).y - 1;
        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_die, this.transform.position, 1.0f);
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DORotate(Vector3.zero, GetComponent<GameNumPool>().deadPauseTime).SetUpdate(true));
        seq.Append(transform.DOMoveY(transform.position.y + GetComponent<GameNumPool>().deadUpDistance, GetComponent<GameNumPool>().deadUpTime).SetEase(Ease.Linear).SetUpdate(true));//上升
        seq.Append(transform.DOMoveY(y, GetComponent<GameNumPool>().deadDownTime).OnStart(() =>
        {
        }).SetEase(Ease.Linear).SetUpdate(true));//下降
        seq.Play().SetUpdate(true).OnComplete(() =>
        {
            Time.timeScale = 1f;

            // The counter under level_name + "die" is increased only while the entry under
            // level_name + "died" is still 0.
            if (PlayerPrefs.GetInt(UiManager._instance.level_name+"died",0)==0)
            {
                PlayerPrefs.SetInt(UiManager._instance.level_name + "die", PlayerPrefs.GetInt(UiManager._instance.level_name + "die", 0)+1);
            }
            CheckMovieOut();
            UnityForAndroid._instance.OutFailedPanel(((int)transform.position.x).ToString());
            FailAudioSource = SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_lose, this.transform.position, 1.0f);

            SoundManager.GetInstance().ChangeBgMusic(null);
            playerBody2D.simulated = false;
        });
    }
    //玩家响应重生
    private void OnResponePlayerRespawn(EventInfo eventInfo)
    {
    }

    private void OnColliderWithSpecialWall(EventInfo eventInfo)
    {

    }

    /// <summary>
    /// Freezes the state machine in NotControl and snaps the player to the event's "Xpos" while
    /// keeping y and z; the block is kept in standBlock.
    /// </summary>
    private void OnBlockStand(EventInfo eventInfo)
    {
        FSMTransState();
        if (eventInfo != null)
        {
            standBlock = eventInfo.eventObject;
            float pos;
            eventInfo.eventFloat.TryGetValue("Xpos", out pos);
            transform.position = new Vector3(pos, transform.position.y, transform.position.z);
        }
    }

    public void ReadyClimb()
    {
        // Each check reads the current state again after any earlier transition, and Climb matches
        // none of them, so only one climb transition is taken.
        Udebug._instance.LogError("现在状态:"+fsm.CurrentState.ID.ToString());
        if (fsm.CurrentState.ID == StateID.Stand)
        {
            fsm.PerformTransition(Transition.StandToClimb);
        }
        if (fsm.CurrentState.ID == StateID.Run)
        {
            fsm.PerformTransition(Transition.RunToClimb);
        }
        if (fsm.CurrentState.ID == StateID.RightJump)
        {
            fsm.PerformTransition(Transition.RightJumpToClimb);
        }
        if (fsm.CurrentState.ID == StateID.Roll)
        {
            fsm.PerformTransition(Transition.RollToClimb);
        }
        if (fsm.CurrentState.ID == StateID.Fall)
        {
            fsm.PerformTransition(Transition.FallToClimb);

        }
        if (fsm.CurrentState.ID == StateID.Slider)
        {
            fsm.PerformTransition(Transition.SliderToClimb);
        }
    }
    public void PopByMonster()
    {
        // Each of Fall, Slider and Run registers exactly one of the three transitions below in
        // StartRun, so all three are requested and the current state's own label is the one it
        // has.
        if (fsm.CurrentState.ID == StateID.Fall || (fsm.CurrentState.ID == StateID.Slider) || fsm.CurrentState.ID == StateID.Run)
        {
            fsm.PerformTransition(Transition.FallToPopByMonster);

            fsm.PerformTransition(Transition.SliderToPopByMonster);
            fsm.PerformTransition(Transition.RunToPopMonster);
        }
    }
    public void CanWallJump()
    {
        canWallJump = true;
    }
    public void CanNotWallJump()
    {
        canWallJump = false;
    }
    #region 道具实现
    /// <summary>
    /// Grants a two-second grace period: it clears the ConstantForce2D force, ignores
    /// Player–Monster collisions and flashes the Spine meshes, then restores full opacity,
    /// collisions and isInWuDi when the tween ends. With timeScale true, game time is also held at
    /// 0 until more than one unscaled second has passed.
    /// </summary>
    public void WuDiState(bool timeScale = false)
    {
        GetComponent<ConstantForce2D>().force = new Vector2(0, 0);
        int num = 0;
        int nums = -1;
        float pauseTime = 0f;
        MeshRenderer[] ms = gameObject.transform.FindChild("SpineController").GetComponentsInChildren<MeshRenderer>();
        for (int j = 0; j < ms.Length; j++)
        {
            ms[j].material.color = new Color(1f, 1f, 1f, 1f);
        }
        float time = 0;
        isInWuDi = true;
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Monster"),true);
        // A dummy integer tween from 0 to 10 over 2 s serves only as a timer that carries the
        // OnUpdate and OnComplete callbacks.
        DOTween.To(() => { return num; }, x => { num = x; }, 10, 2f).OnUpdate(() =>
        {
            
            if(timeScale)
            {
                Time.timeScale = 0f;
                pauseTime +=Time.unscaledDeltaTime;
            }
            if(pauseTime >1)
            {
                Time.timeScale = 1f;
            }
            time += Time.unscaledDeltaTime;
            // Every 0.04 unscaled seconds the alpha alternates through 0.5 + nums × 0.4: nums -1
            // gives 0.1 and nums 1 gives 0.9.
            if (time >= 0.04f)
            {
                MeshRenderer[] m = gameObject.transform.FindChild("SpineController").GetComponentsInChildren<MeshRenderer>();
                for (int i = 0; i < m.Length; i++)
                {
                    m[i].material.color = new Color(1f, 1f, 1f, 0.5f + nums * 0.4f);
                }
                if (nums == -1)
                {
                    nums = 1;
                }
                else
                {
                    nums = -1;
                }
                time = 0;
            }
        }).OnComplete(() =>
        {
            MeshRenderer[] m = gameObject.transform.FindChild("SpineController").GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < m.Length; i++)
            {
                m[i].material.color = new Color(1f, 1f, 1f, 1f);
            }
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Monster"), false);
            isInWuDi = false;
        });

    }

    /// <summary>
    /// 蘑菇道具吃到后触发事件
    /// </summary>
    /// <param name="info"></param>
    public void MushroomEvent(EventInfo info)
    {
        // The first mushroom enlarges the player; another while enlarged gives coins instead.
        if (!isScaleChange)
        {
            StartCoroutine(DoScaleChange());
        }
        else
        {
            DoEatCoins();
        }
        
    }
    #region 放大蘑菇
    //放大方法
    private IEnumerator DoScaleChange()
    {
        // Set at once, so a mushroom eaten during the animation goes to DoEatCoins.
        isScaleChange = true;
        // The growth blink runs with time frozen and uses realtime waits, alternating the scales
        // every 0.15 s and ending enlarged after 0.6 s. bigScale has a positive x.
        Time.timeScale = 0f;
        transform.localScale = bigScale;
        yield return new WaitForSecondsRealtime(0.15f);
        transform.localScale = originScale;
        yield return new WaitForSecondsRealtime(0.15f);
        transform.localScale = bigScale;
        yield return new WaitForSecondsRealtime(0.15f);
        transform.localScale = originScale;
        yield return new WaitForSecondsRealtime(0.15f);
        transform.localScale = bigScale;
        Time.timeScale = 1f;
    }
    #endregion
    private void DoEatCoins()
    {
        // Awards coins through EatOneCons with arguments 1 and 5, and shows a world-space coin
        // effect at the player plus a UI popup that rises to y = 100 over one second.
        UiManager._instance.EatOneCons(1, 5);
        GameObject g = EffectsPool._instance.GetMidCoinEffect();
        if (g != null)
        {
            g.SetActive(true);
            g.transform.position = transform.position;
        }

        GameObject t = EffectsPool._instance.GetCoinGetEffect(5);
        if (t != null)
        {
            t.SetActive(true);
            t.transform.SetParent(GameObject.Find("Canvas").transform, false);
            // Converts the player's screen point to coordinates relative to the canvas centre. For
            // example, on a 1080×1920 screen the point (540, 960) becomes (0, 0).
            t.transform.localPosition = Camera.main.WorldToScreenPoint(transform.position) - new Vector3(Screen.width / 2, Screen.height / 2, 0);
            t.transform.DOLocalMoveY(100, 1f);
        }

    }
    /// <summary>
    /// 玩家无敌
    /// </summary>
    public void Player_Wudi()
    {
        if (playerwudi)
        {//如果已经在无敌状体——时间重置条件到底部
            // Restart rewinds the existing tween, giving a full duration again without stacking a
            // second effect or time bar.
            teTweenp.Restart();
        }
        else
        {
            wudiTimes = SkillManager._Instance.GetSkillInfo(SkillManager.SkillEnum.ShieldTime).GetCurrentSkillNum();
            MaxSpeed = playerWidiMaxspeed;
            PlayerWudi.GetComponent<BoxCollider2D>().enabled = true;
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"),LayerMask.NameToLayer("Monster"),true);
            GameObject wudiEffect = Instantiate(Resources.Load("EffectPool/wudi_02")) as GameObject;
            GameObject timebar = Instantiate(Resources.Load("UI_Items/PropsState")) as GameObject;

            timebar.transform.SetParent(PlayingPanenScript._instance.transform, false);
            state_timebar += timebar.GetComponent<PropsStateScript>().SetAmont;
            wudiEffect.transform.SetParent(transform, false);
            playerwudi = true;

            Vector3[] ve3s = { new Vector3(1f, 0.98f, 0.38f), new Vector3(0.38f, 1f, 0.84f), new Vector3(0.38f, 0.61f, 1f) };
            int num = 0;
            float time = 0.13f;
            int color = 0;
            // A 0→100 integer tween over wudiTimes seconds acts as the countdown. For example, at
            // num 25 the bar receives (100 - 25) × 0.01 = 0.75 of the time left.
            teTweenp = DOTween.To(() => { return num; }, x => { num = x; }, 100, wudiTimes).OnUpdate(() =>
             {
                 time -= Time.deltaTime;
                 // Every 0.13 s of scaled time, the bar is updated and the emission colour moves
                 // to the next of the three entries in ve3s, wrapping from index 2 back to 0.
                 if (time <= 0)
                 {
                     if (state_timebar != null)
                     {
                         state_timebar(((100 - num) * 0.01f));
                     }

                     MeshRenderer[] m = this.transform.FindChild("SpineController").GetComponentsInChildren<MeshRenderer>();
                     for (int i = 0; i < m.Length; i++)
                     {
                         m[i].material.shader = Shader.Find("Custom/Glass");
                         m[i].material.SetColor("_Emission", new Color(ve3s[color].x, ve3s[color].y, ve3s[color].z, 1));
                     }

                     if (color < 2)
                     {
                         color++;
                     }
                     else
                     {
                         color = 0; ;
                     }
                     time = 0.13f;
                 }
             }).OnComplete(() =>
            {
                if (wudiEffect != null)
                {
                    Destroy(wudiEffect);
                }
                MaxSpeed = MaxRunSpeed;
                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Monster"), false);
                PlayerWudi.GetComponent<BoxCollider2D>().enabled = false;
                // Unsubscribes the same bar's handler that was added with +=, so later shields do
                // not call a destroyed bar.
                state_timebar -= timebar.GetComponent<PropsStateScript>().SetAmont;
                Destroy(timebar.gameObject);
                playerwudi = false;

                MeshRenderer[] m = this.transform.FindChild("SpineController").GetComponentsInChildren<MeshRenderer>();
                for (int i = 0; i < m.Length; i++)
                {
                    // The Spine shader is put back because the update loop switched the meshes to
                    // the glass shader.
                    m[i].material.shader = Shader.Find("Spine/Skeleton Tint");
                }
            });


        }

    }
    #region 磁铁子弹吸附金币状态
    /// <summary>
    /// 吸金币
    /// </summary>
    public void SuckCoins()
    {
        SuckCoinTime = SkillManager._Instance.GetSkillInfo(SkillManager.SkillEnum.MagnetTime).GetCurrentSkillNum();
        playerInSuckCoinsState = true;
     
        GameObject timebar = Instantiate(Resources.Load("UI_Items/PropsState_suckCoin")) as GameObject;

        timebar.transform.SetParent(PlayingPanenScript._instance.transform, false);

        // Assigned with = and not +=, so each new magnet replaces the previous bar's handler.
        state_timebar_SuckCoins = timebar.GetComponent<PropsStateScript>().SetAmont;

        int num = 0;
        float time = 0.13f;
        DOTween.To(() => { return num; }, x => { num = x; }, 100, SuckCoinTime).OnUpdate(() =>
        {
            time -= Time.deltaTime;
         

            if (state_timebar_SuckCoins != null)
            {                
                state_timebar_SuckCoins(((100 - num) * 0.01f));
            }

            // time is never reset, so after the first 0.13 s the event fires on every later update
            // of the tween.
            if (time <= 0)
            {                
                EventManager.TriggerEvent("PlayerSuckCoins", new EventInfo());
            }
        }).OnComplete(() =>
        {
            playerInSuckCoinsState = false;
            Destroy(timebar.gameObject);
        });
    }

    System.Action<float> state_timebar_SuckCoins;//磁铁的时间条，继续吸金币状态
    public bool playerInSuckCoinsState = false;//玩家是否在吸金币状态
    #endregion
    System.Action<float> state_timebar;//子弹的时间条
    public bool playerwudi = false;//判断玩家是否进入无敌状态
    DG.Tweening.Tween teTweenp;//用来重定位玩家条时间条
    #endregion
    //返回玩家生命数
    public int ChangeHP
    {
        get { return normolHP; }
        set { normolHP = value; }
    }
    //玩家保存点设置方法
    public void SetSavePoint(Vector3 position)
    {
        this.saveVe3 = position;
    }
    //重新开始游戏设置;
    public void ReStart()
    {
        TouchCtrl.SetActive(true);
        WuDiState(false);
        // saveVe3 defaults to the world origin until SetSavePoint has been called.
        transform.position = saveVe3;
        FindObjectOfType<CameraController>().SwitchCamera();
        GetComponent<BoxCollider2D>().enabled = true;
        GetComponent<CircleCollider2D>().enabled = true;
        GetComponent<Rigidbody2D>().simulated = true;
        alive = true;
        transform.localScale = originScale;
        PlayingPanenScript._instance.CheckArrowButtonEnable();
        Invoke("SetFailReward", 0.5f);
        UICountDown._Instance.CountPause(false);
        //判断是否达到五条生命是否开始计时
        if (int.Parse(PlayerPrefs.GetString("Current_Life", 5 + string.Empty))<5)
        {
            // Once below five lives, this stops a later death from arming the recovery timer
            // again.
            beginCountTime = false;
        }
        //发送mubanRestart事件
        EventManager.TriggerEvent("mubanRestart", null);
       
    }
    /// <summary>
    /// 播放过视频后调用
    /// </summary>
    public void OnEndWatchVideo()
    {
        GameObject g= Instantiate(Resources.Load("UI_Items/ADAfterWaring")) as GameObject;
        g.transform.SetParent(GameObject.Find("Canvas").transform, false);
        Destroy(g.gameObject,5f);
        // Marks that the next CheckMovieOut must show an ad before the fail flow.
        isMovie = true;
    }
    bool isMovie = false;
    /// <summary>
    /// 撤退游戏查看是否要播放视频
    /// </summary>
    public void CheckMovieOut(bool iswin=false)
    {
        if (isMovie)
        {
            isMovie = false;
            Time.timeScale = 0;
            UnityForAndroid._instance.ShowAds((bool finished) =>
            {
                Time.timeScale = 1;
                if (!iswin)
                {
                    UiManager._instance.failedGame();
                }
            });
        }
        else
        {
            if (!iswin)
            {
                UiManager._instance.failedGame();
            }
        }
    }

    //弓箭
    public void playerRangeAttack()
    {
        // ReduceArrowCounts(0) is used as a read of the arrow count, and a non-positive result
        // aborts. The count is spent with an argument of 1 only after a bullet was obtained from
        // the pool.
        if (PlayingPanenScript._instance.ReduceArrowCounts(0) <= 0)
        {
            return;
        }
        GameObject g = BulletPool._instance.GetBullet();
        if (g != null)
        {
            PlayingPanenScript._instance.ReduceArrowCounts(1);
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_bowshoot, transform.position, 1f);
            // The attack animation is chosen from Jump, Run or Stand; other states fire with no
            // attack animation.
            if (fsm.CurrentState.ID == StateID.Jump)
            {
                GetComponentInChildren<SpineController>().SetAnimator("Spine_RangeAttack_Jump", false);
            }
            else if (fsm.CurrentState.ID == StateID.Run)
            {
                GetComponentInChildren<SpineController>().SetAnimator("Spine_RangeAttack_Run", false);
            }
            else if (fsm.CurrentState.ID == StateID.Stand)
            {
                GetComponentInChildren<SpineController>().SetAnimator("Spine_RangeAttack_Stand", false);
            }

            // The bullet spawns 1 unit ahead and 0.2 units up, with its x scale mirrored to match
            // the flight direction passed to bulletFly.
            if (direction == Direction.Right)
            {
                g.transform.position = transform.position + new Vector3(1f, .2f, 0);
                g.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                g.GetComponent<playerBullet>().bulletFly(true);
            }
            else
            {
                g.transform.position = transform.position + new Vector3(-1f, .2f, 0);
                g.transform.localScale = new Vector3(-0.2f, 0.2f, 0.2f);
                g.GetComponent<playerBullet>().bulletFly(false);

            }
        }
    }
    Vector3 posVector3;
    public GameObject spineAnim;
    Spine.Unity.SkeletonAnimation anim;
    /// <summary>
    /// Enters the mode-1 section. It swaps the touch controls, remembers the current position for
    /// the return, reloads runModelHP, moves to (501, 5, 0), and after the interlude animation
    /// starts the countdown that sets model 1.
    /// </summary>
    public void GoToRewardLevels()
    {
        TouchCtrl.SetActive(false);
        TouchCtrl_jump.SetActive(true);
        btn_pause.SetActive(false);
        posVector3 = transform.position;
        runModelHP = (int)SkillManager._Instance.GetSkillInfo(SkillManager.SkillEnum.RunModelHP).GetCurrentSkillNum();
        UIHPScript._instance.SetHPUI(runModelHP);

        playerBody2D.velocity = new Vector2(0, 0);
        transform.position = new Vector3(501, 5, 0);
        spineAnim.SetActive(true);
        // SwitchReward must have a subscriber here; it is invoked without a null check.
        SwitchReward(true, null);
        anim = spineAnim.GetComponent<Spine.Unity.SkeletonAnimation>();
        anim.state.SetAnimation(0, "interlude", false).Complete += trackEntry =>
        {
            CloseAnimation();
            Ui321Go();
           
            
        };

    }

    /// <summary>
    /// Spawns the countdown prefab; only when it completes is UiManager.model set to 1 and the Run
    /// state entered, so input takes effect after the countdown.
    /// </summary>
    void Ui321Go()
    {
        GameObject g = Instantiate(Resources.Load("UI_Items/321go")) as GameObject;
        g.GetComponent<M321goScript>().ReadyGo(() =>
        {
            UiManager.model = 1;
            fsm.Start(StateID.Run);
            SoundManager.GetInstance().ChangeGameBgMusic();
        });
    }
    /// <summary>
    /// 转换普通模式
    /// </summary>
    public void BackToNormalLevels()
    {
        playerBody2D.simulated = true;
        UiManager.model = 2;
        fsm.Start(StateID.Run);
        UIHPScript._instance.SetHPUI(normolHP);
        playerBody2D.velocity = new Vector2(0, 0);
        // posVector3 is written only by GoToRewardLevels, so that call must come first.
        transform.position = posVector3;
        spineAnim.SetActive(true);
        anim = spineAnim.GetComponent<Spine.Unity.SkeletonAnimation>();
        anim.state.SetAnimation(0, "interlude", false).Complete += trackEntry =>
        {
            SwitchReward(false, null);
            CloseAnimation();
            SoundManager.GetInstance().ChangeGameBgMusic();
            TouchCtrl.SetActive(true);
            TouchCtrl_jump.SetActive(false);
            btn_pause.SetActive(true);
            PlayingPanenScript._instance.CheckArrowButtonEnable();
       
        };

    }
    
    private void CloseAnimation()
    {
        spineAnim.SetActive(false);
    }


    public void ChangeFallBecauseHeadTouch()
    {
        // A head hit cuts an upward jump short only from the Jump state.
        if (fsm.CurrentState.ID == StateID.Jump)
        {
            fsm.PerformTransition(Transition.JumpToFall);
        }
    }

    void OnDestroy()
    {

    }

    /// <summary>
    /// Applies the pending start reward once, then clears the flag whatever the type. isfailed is
    /// passed through only for time rewards.
    /// </summary>
    public void SetStartReward(bool isfailed=false)
    {
        if(Reward.hasStartReward)
        { 
        switch(Reward.startRewardType)
        {
                case Reward.RewardType.arrow:
                    PlayingPanenScript._instance.AddArrowCounts(Reward.startRewardNumber);
                    break;
                case Reward.RewardType.coin:
                    UiManager._Instance.EatOneCons(1, Reward.startRewardNumber);
                    break;
                case Reward.RewardType.time:
                    UICountDown._Instance.AddTime(Reward.startRewardNumber, isfailed);

                    break;
        }
        }
        Reward.hasStartReward = false;
    }

    /// <summary>
    /// Applies the pending fail reward once, then clears the flag. An hp reward adds 2 and caps at
    /// 3, so 2 becomes 4, then 3.
    /// </summary>
    void SetFailReward()
    {
        if (Reward.hasFailReward)
        {
            switch (Reward.failRewardType)
            {
                case Reward.RewardType.arrow:
                    PlayingPanenScript._instance.AddArrowCounts(Reward.failRewardNumber);
                    break;
                case Reward.RewardType.coin:
                    UiManager._Instance.EatOneCons(1, Reward.failRewardNumber);
                    break;
                case Reward.RewardType.time:
                    UICountDown._Instance.AddTime(Reward.failRewardNumber);
                    break;
                case Reward.RewardType.hp:
                    ChangeHP += 2;
                    if (ChangeHP > 3)
                    {
                        ChangeHP = 3;
                    }
                    UIHPScript._instance.SetHPUI(ChangeHP);

                    break;
            }
        }

        Reward.hasFailReward = false;
    }
    private int GetTimeStamp(DateTime dt)
    {
        // Returns whole seconds from a fixed reference instant to dt; Convert.ToInt32 rounds the
        // double and throws OverflowException if the result does not fit in an int.
        DateTime dtStar = new DateTime(1970, 1, 1, 8, 0, 0);
        int result = Convert.ToInt32((dt - dtStar).TotalSeconds);
        //返回值  1415343445
        return result;
    }
}
