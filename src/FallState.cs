/*
 * Handles the player falling, with two control modes chosen by UiManager.model. In mode 1,
 * horizontal speed is fixed at ±8 by facing direction, and a left-facing landing pauses briefly
 * before running. In the other modes, horizontal speed is pinned to UiManager.speedx every frame.
 * DoFixUpdate caps the fall speed, and DoUpdate watches ground contact and the side checker to
 * switch to run or slide. OnClick handles jumping from the ground, rolling in the air and wall
 * jumps.
 */
using UnityEngine;
using GameFramework;
using BaseFramework;

public class FallState : PlayerState
{
    private GameObject Player;
    private bool fallCanRoll = true;
    public FallState(GameObject Player)
    {
        this.Player = Player;
        this.stateID = StateID.Fall;
        // PlayerController and AllSiderCheckScript are cached once here, so both must already be
        // on the player when the state is built.
        player = Player.GetComponent<PlayerController>();
        asc = Player.GetComponent<AllSiderCheckScript>();
    }
    PlayerController player;
    Rigidbody2D rd;
    float fallAddtionForce;
    float specialBlockAddtionForce;
    Vector2 ve = new Vector2(0, 0);
    AllSiderCheckScript asc;
    float time;
    /// <summary>
    /// Length of the pause after a left-facing landing before switching to run; it is reset to 0.3
    /// on each such landing.
    /// </summary>
    float doruntime = 0.3f;
    public override void DoBeforeEntering()
    {
        base.DoBeforeEntering();
      
        if (UiManager.model == 1)
        {
            {
                fallCanRoll = true;
                rd = Player.GetComponent<Rigidbody2D>();
                fallAddtionForce = Player.GetComponent<GameNumPool>().fall_YaddtionForce;
                specialBlockAddtionForce = Player.GetComponent<GameNumPool>().specialBlockAddtionForce;
                Player.GetComponentInChildren<SpineController>().SetAnimator("jump_big_fall_02", true);
                // Mode 1 discards any incoming horizontal speed: facing left gives x=-8, otherwise
                // x=8, and y is kept.
                if(Player.GetComponent<PlayerController>().direction == PlayerController.Direction.Left)
                {
                    rd.velocity = new Vector2(-8, rd.velocity.y);
                }
                else
                {
                    rd.velocity = new Vector2(8, rd.velocity.y);
                }
            }

        }
        else
        {
            fallCanRoll = true;
            rd = Player.GetComponent<Rigidbody2D>();
            fallAddtionForce = Player.GetComponent<GameNumPool>().fall_YaddtionForce;
            specialBlockAddtionForce = Player.GetComponent<GameNumPool>().specialBlockAddtionForce;
            Player.GetComponentInChildren<SpineController>().SetAnimator("jump_big_fall_02", true);
            // In other modes, x comes from the shared UiManager.speedx, so a previous state that
            // zeroed it leaves the fall straight down.
            rd.velocity = new Vector2(UiManager.speedx, rd.velocity.y);
        }
        // Gravity is set back to 1 in case the previous state zeroed it, as ClimbState does.
        rd.gravityScale = 1;
    }
    public override void DoFixUpdate()
    {
        // Caps the fall speed: any y below -10 becomes exactly -10, while rising or slower falls
        // are untouched.
        if (rd.velocity.y <= -10)
        {
            rd.velocity = new Vector2(rd.velocity.x, -10);
        }

    }
    /// <summary>
    /// True between a left-facing landing and its delayed run transition; OnClick also reads it to
    /// flip direction when jumping out of that pause.
    /// </summary>
    bool dorun = false;
    public override void DoUpdate()
    {
        time -= Time.deltaTime;
        doruntime -= Time.deltaTime;
        if (UiManager.model == 1)
        {
            // Once 0.3 s have passed since a left-facing landing, this spawns the dust effect half
            // a unit below the player and switches to run.
            if (dorun && doruntime <= 0)
            {
                GameObject effect = EffectsPool._instance.GetdownLoadEffect();
                if (effect != null)
                {
                    effect.SetActive(true);
                    effect.transform.position = this.Player.transform.position - new Vector3(0, 0.5f, 0);
                }
                fsm.PerformTransition(Transition.FallToRun);
                dorun = false;
            }
            // Right-facing landings switch to run in the same frame.
            if (player.isGround && player.direction == PlayerController.Direction.Right)
            {
                GameObject effect = EffectsPool._instance.GetdownLoadEffect();
                if (effect != null)
                {
                    effect.SetActive(true);
                    effect.transform.position = this.Player.transform.position - new Vector3(0, 0.5f, 0);
                }
                fsm.PerformTransition(Transition.FallToRun);
            }
            // A left-facing landing starts the pause only once: it plays the stop animation, sets
            // velocity to (-0.5, 0) and starts the 0.3 s timer.
            if (player.isGround && player.direction == PlayerController.Direction.Left)
            {
                if(dorun == false)
                {
                    Player.GetComponentInChildren<SpineController>().SetAnimator("stop", true);
                    dorun = true;
                    doruntime = 0.3f;
                    this.rd.velocity = new Vector2(-0.5f, 0);
                }
              
            }
            // The slide check runs every frame regardless of the ground checks above.
            if (asc.canSlider)
            {
                fsm.PerformTransition(Transition.FallToSlider);
            }
        }
        else
        {
            // Horizontal speed is re-applied every frame, so it follows any change to
            // UiManager.speedx during the fall.
            rd.velocity = new Vector2(UiManager.speedx, rd.velocity.y);
            if (player.isGround)
            {
                GameObject effect = EffectsPool._instance.GetdownLoadEffect();
                if (effect != null)
                {
                    effect.SetActive(true);
                    effect.transform.position = this.Player.transform.position - new Vector3(0, 0.5f, 0);
                }
                fsm.PerformTransition(Transition.FallToRun);
            }
            if (asc.canSlider)
            {
                fsm.PerformTransition(Transition.FallToSlider);
            }
        }
    }
    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
      
    }
    public override void OnClick()
    {
        // A grounded click always jumps and returns, so the roll and wall-jump checks below only
        // run in the air; the player is found by tag here and by name below, not through the
        // cached fields.
        if (GameObject.FindWithTag("Player").GetComponent<PlayerController>().isGround)
        {
            GameObject effect = EffectsPool._instance.GetdownLoadEffect();
            if (effect != null)
            {
                effect.SetActive(true);
                effect.transform.position = this.Player.transform.position - new Vector3(0, 0.5f, 0);
            }
            // A click during the left-landing pause cancels the delayed run and flips direction
            // before jumping.
            if (dorun)
            {
                dorun = false;
                Player.GetComponent<PlayerController>().RevertDirection();
                fsm.PerformTransition(Transition.FallToJump);
            }
            else
            {
                fsm.PerformTransition(Transition.FallToJump);
            }
            return;
        }
        if (!GameObject.Find("Player").GetComponent<PlayerController>().isGround)
        {
            // An air roll needs either PlayerController.fallCanRoll still set or the roll cooldown
            // expired, plus canRoll and no side contact; using it clears fallCanRoll, so a second
            // air roll waits on Roll_ColdTime.
            if (Player.GetComponent<PlayerController>().fallCanRoll || Player.GetComponent<PlayerController>().Roll_ColdTime <= 0)
            {

                if (Player.GetComponent<PlayerController>().canRoll && !Player.GetComponent<AllSiderCheckScript>().isTouched)
                {
                    fsm.PerformTransition(Transition.FallToRoll);
                    Player.GetComponent<PlayerController>().fallCanRoll = false;
                }
            }
        }


        // This check also runs after a roll transition was requested in the same click; a wall
        // jump always flips direction first, with right-facing going to LeftJump and left-facing
        // to RightJump plus the dust effect.
        if (Player.GetComponent<PlayerController>().canWallJump)
        {
            if (Player.GetComponent<PlayerController>().direction == PlayerController.Direction.Right)
            {
                Player.GetComponent<PlayerController>().RevertDirection();
                fsm.PerformTransition(Transition.FallToLeftJump);

            }
            else
            {
                Player.GetComponent<PlayerController>().RevertDirection();
               
                GameObject effect = EffectsPool._instance.GetdownLoadEffect();
                if (effect != null)
                {
                    effect.SetActive(true);
                    effect.transform.position = this.Player.transform.position - new Vector3(0, 0.5f, 0);
                }
                fsm.PerformTransition(Transition.FallToRightJump);
            }
            
        }
    }

}
