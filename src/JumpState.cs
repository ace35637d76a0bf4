/*
 * Runs a variable-height jump. Entry records the start height, the launch speed v0 and s2 =
 * v0²/(2g). Each physics step, vertical speed is held at v0 while the player is below a ceiling:
 * startY + maxHeight + s2 while the touch is held, startY + minHeight + s2 once released. The jump
 * hands off to Fall once vertical speed reaches 0 or below. Mode 1 also keeps x at least 10 and
 * ends the jump on a head hit, while other modes drive x from UiManager.speedx and stop extending
 * toward the high ceiling after the first release. A click while touching a side turns the jump
 * into a wall jump.
 */
using UnityEngine;
using GameFramework;
using BaseFramework;

public class JumpState : PlayerState
{
    private GameObject Player;
    private Rigidbody2D pRigidbody;
    private float jumpCanRollTime = 0.1f;
    private float jumpCanLeftTime = 0.05f;
    public Vector2 force;
    private float yforceStart;
    private float coldtime;
    private float yJumpScale;
    private float yForceV0;
    private float jmpspeed;
    private float wallJumpXAddtionForce;
    private bool canAddVel = true;
    private float minHeight;
    private float maxHeight;
    private float minTime;
    private float maxTime;
    private float time = 0.08f;
    private float startYpos;
    private float v0;
    private float s2;
    private float defaultG;
    private PlayerController playerController;
    public JumpState(GameObject Player)
    {
        this.Player = Player;
        this.stateID = StateID.Jump;
    }
    private int twoJump;
    public override void DoBeforeEntering()
    {
        // The timers are reset before base.DoBeforeEntering so every entry starts with fresh
        // windows.
        this.jumpCanRollTime = 0.1f;
        this.jumpCanLeftTime = 0.05f;
        base.DoBeforeEntering();
        this.canAddVel = true;
        playerController = Player.GetComponent<PlayerController>();
        if (UiManager.model == 1)
        {
            //add sound
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_jump, Player.transform.position);

            minHeight = Player.GetComponent<GameNumPool>().minHeight;
            maxHeight = Player.GetComponent<GameNumPool>().maxHeight;

            minTime = Player.GetComponent<GameNumPool>().minTime;
            maxTime = Player.GetComponent<GameNumPool>().maxTime;

            this.defaultG = Physics2D.gravity.y;

            this.pRigidbody = Player.GetComponent<Rigidbody2D>();
            this.v0 = Player.GetComponent<GameNumPool>().jumpV0;
            this.startYpos = Player.transform.position.y;
            // With downward (negative) gravity, s2 is negative and equals the rise still coasted
            // after v0 stops being held; lowering the ceiling by it makes the apex land near
            // startY plus the chosen height.
            this.s2 = (v0 * v0) / (2 * defaultG);
         
            Player.GetComponentInChildren<SpineController>().SetAnimator("jump_big_rise", true);
            // Mode 1 applies the launch velocity at once; other modes leave it to the first
            // physics step.
            pRigidbody.velocity = new Vector2(10, v0); //第一次必须加速

        }
        else
        {
            //add sound
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_jump, Player.transform.position);

            minHeight = Player.GetComponent<GameNumPool>().minHeight;
            maxHeight = Player.GetComponent<GameNumPool>().maxHeight;

            minTime = Player.GetComponent<GameNumPool>().minTime;
            maxTime = Player.GetComponent<GameNumPool>().maxTime;

            this.defaultG = Physics2D.gravity.y;

            this.pRigidbody = Player.GetComponent<Rigidbody2D>();
            this.v0 = Player.GetComponent<GameNumPool>().jumpV0;
            this.startYpos = Player.transform.position.y;
            this.s2 = (v0 * v0) / (2 * defaultG);

            Player.GetComponentInChildren<SpineController>().SetAnimator("jump_big_rise", true);
          
        }
        pRigidbody.gravityScale = 1;
    }
    public override void DoUpdate()
    {
    }
    public override void DoFixUpdate()
    {
        if (UiManager.model == 1)
        {
            // The timers drop by a fixed 0.02 per physics step, not by Time.fixedDeltaTime, so
            // they only track seconds when the fixed step is 0.02.
            this.jumpCanRollTime -= 0.02f;
            this.jumpCanLeftTime -= 0.02f;
            this.time -= 0.02f;
            if (playerController.MouseOnTouch)
            {
                if (Player.transform.position.y < startYpos + maxHeight + s2)
                {
                    pRigidbody.velocity = new Vector2(pRigidbody.velocity.x, v0);
                }
            }
            if (!playerController.MouseOnTouch)
            {
                if (Player.transform.position.y < startYpos + minHeight + s2)
                {
                    pRigidbody.velocity = new Vector2(pRigidbody.velocity.x, v0);
                }
            }
            // A head hit requests Fall, but the checks below still run in the same step.
            if (playerController.headTouched)
            {
                fsm.PerformTransition(Transition.JumpToFall);
            }
            // Mode 1 never lets horizontal speed drop below 10.
            if (pRigidbody.velocity.x < 10)
            {
                pRigidbody.velocity = new Vector2(10, pRigidbody.velocity.y);
            }
            if (pRigidbody.velocity.y <= 0)
            {
                // In guide mode, at the apex a height within 1 unit of the high ceiling counts as
                // a HighJump tip, and anything lower counts as a LowJump.
                if (GameController.Instance.isGuideMode)
                {
                    if (Player.transform.position.y >= (startYpos + maxHeight + s2) - 1)
                    {
                        GameController.Instance.SessionCount((int)TipCount.HighJump);
                    }
                    else
                    {
                        GameController.Instance.SessionCount((int)TipCount.LowJump);
                    }
                }
                fsm.PerformTransition(Transition.JumpToFall);
            }
        }
        else
        {
            this.jumpCanRollTime -= 0.02f;
            this.jumpCanLeftTime -= 0.02f;
            this.time -= 0.02f;
            if (playerController.MouseOnTouch)
            {
                // canAddVel turns false on the first step without touch, so pressing again mid-air
                // cannot resume the climb toward maxHeight.
                if (Player.transform.position.y < startYpos + maxHeight + s2 && canAddVel)
                {
                    pRigidbody.velocity = new Vector2(UiManager.speedx, v0);
                }
            }
            if (!playerController.MouseOnTouch)
            {
                if (Player.transform.position.y < startYpos + minHeight + s2)
                {
                    pRigidbody.velocity = new Vector2(UiManager.speedx, v0);
                }
            }
            if (!playerController.MouseOnTouch)
            {
                canAddVel = false;
            }

            // This runs after the two branches above, so x is always speedx no matter which branch
            // set the velocity.
            pRigidbody.velocity = new Vector2(UiManager.speedx, pRigidbody.velocity.y);
            if (pRigidbody.velocity.y <= 0)
            {
                if (GameController.Instance.isGuideMode)
                {
                    if (Player.transform.position.y >= (startYpos + maxHeight + s2) - 1)
                    {
                        GameController.Instance.SessionCount((int)TipCount.HighJump);
                    }
                    else
                    {
                        GameController.Instance.SessionCount((int)TipCount.LowJump);
                    }
                }
                fsm.PerformTransition(Transition.JumpToFall);
            }


        }
    }

    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
        // With isSkyReduce, leaving keeps x and drops only vertical speed; otherwise velocity
        // becomes (5, 0).
        if (playerController.isSkyReduce)
        {
            {
                pRigidbody.velocity = new Vector2(pRigidbody.velocity.x, 0);
            }
        }
        else
        {
            pRigidbody.velocity = new Vector2(5, 0);
        }
    }
    public override void OnClick()
    {
        // Once 0.05 s of steps have passed, a click while touching a side flips direction and then
        // picks the wall jump matching the new facing.
        if (Player.GetComponent<AllSiderCheckScript>().isTouched)
        {
            if (jumpCanLeftTime <= 0)
            {

                playerController.RevertDirection();
                if (playerController.direction == PlayerController.Direction.Left)
                {
                    fsm.PerformTransition(Transition.jumpToLeftJump);
                }
                else
                {
                    fsm.PerformTransition(Transition.jumpToRightJump);
                }

            }
        }//去掉二段跳
        else
        {
           
                if (playerController.canRoll && this.jumpCanRollTime <= 0)
                {

                }
            
        }

    }
}
