/*
 * Runs the player character through a state machine of movement states that StartRun builds and
 * StateToStart starts. Each frame, Update faces the sprite the right way, refreshes the collider
 * rectangle and casts rays downward to find ground, conveyors and MonsterBox objects. It then
 * updates the current state and passes mouse clicks to it. Handlers registered with EventManager
 * in Start add to power-up timers and lives, halt the component on a win and set the Stand state.
 * StartRun must run before Update, because Update reads fsm.CurrentState.
 */
using UnityEngine;
using DG.Tweening;
using BaseFramework;
using GameFramework;
using UnityEngine.Events;

public class Players : MonoBehaviour
{
    [SerializeField]
    public string state = string.Empty;

    /// <summary>
    /// Update runs state logic only while CurrentState is set.
    /// </summary>
    private StateSystem fsm;

    /// <summary>
    /// Right and Left carry +1 and -1, the sign of the x scale. Update tests only for Right, so
    /// None faces left like Left.
    /// </summary>
    public enum Direction
    {
        None,
        Right = 1,
        Left = -1
    };

    public enum PlayerStates
    {
        Run,
        Jump,
        Slide,
        Roll,
        Fall,
        ReadyClimb,
        StartClimb,
        CanNotCtrl,
        Win = 100,
        Die = 200,
        Stand = 9999
    }


    /// <summary>
    /// Set on every frame by CastRayBelow: true when any downward ray hits a collider on
    /// myGroundLayerMask.
    /// </summary>
    public bool isGround;
    /// <summary>
    /// Number of downward rays spread evenly across the collider width. At 2 there is one ray at
    /// each inset edge.
    /// </summary>
    public int numOfBelowRay = 2;
    private BoxCollider2D boxCollider2D;
    /// <summary>
    /// Last conveyor stood on. Unlike onConveyor, it is not cleared when the player steps off.
    /// </summary>
    private GameObject currentOnConveyor;
    /// <summary>
    /// MonsterBox hit by the last ground cast. Its velocity shifts the next cast's ray origins, and
    /// it is cleared after the rays are cast.
    /// </summary>
    private GameObject currentOnMonsterBox;

    /// <summary>
    /// Lives start at 3 and go up by one for each PlayerEatLife event.
    /// </summary>
    public int Live = 3;
    public bool onConveyor;
    public Direction direction = Direction.Right;
    public PlayerStates states = PlayerStates.Stand;

    [Space]
    public bool alive = true;
    Rigidbody2D playerBody2D;
    [Header("LayerMask")]
    public LayerMask myGroundLayerMask;
    public GameObject eagle;
    public eagleController eagleCtrl;
    public float TimeCountdown;

    float defaultGravityScale;
    Rect colliderRect;

    /// <summary>
    /// Star pickups start collideFlash only while this is false.
    /// </summary>
    bool isFlash;
    /// <summary>
    /// Power-up durations. Each pickup event adds the configured amount from GameManager, so
    /// pickups stack.
    /// </summary>
    public float TimeStar;
    public float TimeGrown;
    public float TimeMagnet;
    public float TimeFlower;
    // Use this for initialization
    void Start()
    {
        StartRun();
        boxCollider2D = GetComponent<BoxCollider2D>();
        CalculateColliderRect();

        playerBody2D = GetComponent<Rigidbody2D>();
        // Pushes up with mass × 9.81 × gravityScale, which cancels the body's weight when 2D
        // gravity is 9.81 downward. This holds the player still until StateToStart destroys the
        // component. For example, mass 1 and gravityScale 2 give a force of (0, 19.62).
        GetComponent<ConstantForce2D>().force = new Vector2(0,playerBody2D.mass * 9.81f * playerBody2D.gravityScale);
        eagle = GameObject.Find("Eagle");
        eagleCtrl = eagle.GetComponent<eagleController>();
        // The countdown starts at the game's configured default time.
        TimeCountdown = GameManager.GetInstance().gameInformation.TimeDefault;
        boxCollider2D = GetComponent<BoxCollider2D>();
        CalculateColliderRect();

        defaultGravityScale = playerBody2D.gravityScale;
        // Each event name must match the string its sender triggers, or the handler never runs.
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
    }

    void CalculateColliderRect()
    {
        // Snapshot of the collider's world-space bounds, rebuilt every frame so the rays follow
        // the moving player.
        colliderRect = new Rect(boxCollider2D.bounds.min.x, boxCollider2D.bounds.min.y, boxCollider2D.bounds.size.x, boxCollider2D.bounds.size.y);
    }

    void Update()
    {
        if (fsm != null && fsm.CurrentState != null)
        {
            state = fsm.CurrentState.ID.ToString();
        }
        if (direction == Direction.Right)
        {
            if(this.transform.localScale != new Vector3(1,1,1))
                this.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            if (this.transform.localScale != new Vector3(-1, 1, 1))
                this.transform.localScale = new Vector3(-1, 1, 1);
        }

        // The rectangle is refreshed before the rays so they use this frame's bounds. Ground
        // detection runs before DoUpdate so states see the current isGround.
        CalculateColliderRect();
        CastRayBelow();
        if(fsm.CurrentState!=null)
        {
            fsm.CurrentState.DoUpdate();
            // A left mouse press in this frame goes to the current state's OnClick, after its
            // DoUpdate.
            if (Input.GetMouseButtonDown(0))
            {
                fsm.CurrentState.OnClick();
            }
        }
    }

    /// <summary>
    /// Rays start at the collider's vertical centre and reach half its height plus 0.2, so they end
    /// 0.2 below the bottom edge. Origins are inset 0.1 from each side and moved ahead by this
    /// frame's horizontal travel. For example, xMin 0, xMax 1, height 2, velocity.x 5 and deltaTime
    /// 0.02 give origins at x 0.2 and 0.8 and a length of 1.2.
    /// </summary>
    void CastRayBelow()
    {
        bool flag = false;
        int tindex = 0;
        float rayLenght = colliderRect.height / 2.0f + 0.2f;

        Vector2 rayOriginLeft = new Vector2
            (colliderRect.xMin + playerBody2D.velocity.x * Time.deltaTime + 0.1f, colliderRect.center.y);
        Vector2 rayOriginRight = new Vector2
            (colliderRect.xMax + playerBody2D.velocity.x * Time.deltaTime - 0.1f, colliderRect.center.y);
        // While on a MonsterBox, the box's current velocity is added to both origins so the rays
        // follow the moving box.
        if(currentOnMonsterBox)
        {
            rayOriginLeft = new Vector2
            (colliderRect.xMin + playerBody2D.velocity.x * Time.deltaTime + 0.1f + currentOnMonsterBox.GetComponent<MonsterBox>().currentVelocity.x,
            colliderRect.center.y + currentOnMonsterBox.GetComponent<MonsterBox>().currentVelocity.y);
            rayOriginRight = new Vector2
            (colliderRect.xMax + playerBody2D.velocity.x * Time.deltaTime - 0.1f + currentOnMonsterBox.GetComponent<MonsterBox>().currentVelocity.x,
            colliderRect.center.y + currentOnMonsterBox.GetComponent<MonsterBox>().currentVelocity.y);
        }

        RaycastHit2D[] hitAll = new RaycastHit2D[numOfBelowRay];
        for (int i = 0; i < numOfBelowRay; i++)
        {
            // t runs from 0 to 1 in steps of 1/(n-1). With three rays, t is 0, 0.5 and 1.
            Vector2 rayOrigin = Vector2.Lerp(rayOriginLeft, rayOriginRight, (float)i / ((float)numOfBelowRay - 1));
            hitAll[i] = Physics2D.Raycast(rayOrigin, -Vector2.up, rayLenght, myGroundLayerMask);
            if (hitAll[i])
            {
                flag = true;
                tindex = i;
                // The first ray that hits ends the search, so only that ray's collider decides the
                // conveyor or MonsterBox result.
                break;
            }
        }

        // Reset on each cast so that leaving a conveyor or box clears them.
        onConveyor = false;
        currentOnMonsterBox = null;
        if (flag)
        {
            isGround = true;
            if (hitAll[tindex].collider.gameObject.tag == "Conveyor")
            {
                onConveyor = true;
                currentOnConveyor = hitAll[tindex].collider.gameObject;
            }
            else if (hitAll[tindex].collider.gameObject.tag == "MonsterBox")
            {
                currentOnMonsterBox = hitAll[tindex].collider.gameObject;
            }
        }
        else
        {
            isGround = false;
        }
    }



    /// <summary>
    /// Builds a new state machine and registers eight states, each with the transitions it may
    /// take. Calling it again replaces fsm and drops the previous current state. No state is
    /// entered here.
    /// </summary>
    public void StartRun()//开始时的设置
    {
        fsm = new StateSystem();




        // Create the states
        RunState run = new RunState(gameObject);
        run.AddTransition(Transition.RunAndClick, StateID.Jump);
        run.AddTransition(Transition.RunToFall, StateID.Fall);
        run.AddTransition(Transition.RunToClimb, StateID.Climb);
        fsm.AddState(run);

        JumpState Jump = new JumpState(gameObject);
        // This transition targets Jump itself.
        Jump.AddTransition(Transition.JumpToComb, StateID.Jump);
        Jump.AddTransition(Transition.JumpToFall, StateID.Fall);
        fsm.AddState(Jump);

        RollState Roll = new RollState(gameObject);
        Roll.AddTransition(Transition.RollToFall, StateID.Fall);
        fsm.AddState(Roll);

        FallState Fall = new FallState(gameObject);
        Fall.AddTransition(Transition.FallToRun, StateID.Run);
        Fall.AddTransition(Transition.FallToRoll, StateID.Roll);
        Fall.AddTransition(Transition.FallToSlider, StateID.Slider);
        Fall.AddTransition(Transition.FallToFlyTouch, StateID.FlyTouch);
        fsm.AddState(Fall);

        SliderState Slider = new SliderState(gameObject);
        Slider.AddTransition(Transition.SliderToLeftJump, StateID.LeftJump);
        Slider.AddTransition(Transition.SliderToRightJump, StateID.RightJump);
        Slider.AddTransition(Transition.SliderToRun, StateID.Run);
        Slider.AddTransition(Transition.SliderToFall, StateID.Fall);
        fsm.AddState(Slider);

        ClimbState Climb = new ClimbState(gameObject);
        Climb.AddTransition(Transition.ClimbToRun, StateID.Run);
        fsm.AddState(Climb);

        LittleJumpState LittleJump = new LittleJumpState(gameObject);
        LittleJump.AddTransition(Transition.JumpToFall, StateID.Fall);
        fsm.AddState(LittleJump);

        FlyTouchState FlyTouch = new FlyTouchState(gameObject);
        FlyTouch.AddTransition(Transition.FlyTouchToLittleJump, StateID.LittleJump);
        fsm.AddState(FlyTouch);
    }

    public void StateToStart()
    {
        // Removes the counterweight force so gravity acts on the body, then enters Run.
        if(GetComponent<ConstantForce2D>() != null)
        {
            Destroy(GetComponent<ConstantForce2D>());
        }
        fsm.Start(StateID.Run);
    }

    public void reStartPlayerPos()
    {

    }

    void OnPlayerEatStar(EventInfo eventInfo)
    {
        if(!isFlash)
        {
            // A string argument makes Unity look up a coroutine method named collideFlash on this
            // component.
            StartCoroutine("collideFlash");
        }

        // For example, with a configured TimeStar of 10, two star pickups add 20.
        TimeStar +=  GameManager.GetInstance().gameInformation.TimeStar;
    }

    void PlayerEatGrown(EventInfo eventInfo)
    {
        TimeGrown += GameManager.GetInstance().gameInformation.TimeGrown;
    }

    void PlayerEatLife(EventInfo eventInfo)
    {
        Live++;
    }

    void PlayerEatFlower(EventInfo eventInfo)
    {
        TimeFlower += GameManager.GetInstance().gameInformation.TimeFlower;
    }

    void PlayerEatMagnet(EventInfo eventInfo)
    {
        TimeMagnet += GameManager.GetInstance().gameInformation.TimeMagnet;
    }

    void OnPlayerWin(EventInfo eventInfo)
    {
        // Disabling the component stops Update, so the state machine stops updating and clicks are
        // ignored. Zeroing the velocity halts current motion.
        this.enabled = false;
        this.states = PlayerStates.Win;
        playerBody2D.velocity = Vector2.zero;
    }

    void OnPlayerDie(EventInfo eventInfo)
    {
        if(alive == true)
        {
            
        }
    }

    void OnResponePlayerRespawn(EventInfo eventInfo)
    {
       
    }

    void OnColliderWithSpecialWall(EventInfo eventInfo)
    {
    }

    void OnBlockStand(EventInfo eventInfo)
    {
        states = PlayerStates.Stand;
        if(eventInfo!=null)
        {
            float x;
            // TryGetValue leaves the value at 0 when the key is absent.
            eventInfo.eventFloat.TryGetValue("X", out x);
            float y;
            eventInfo.eventFloat.TryGetValue("Y", out y);
        }
    }
}
