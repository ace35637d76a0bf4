/*
 * Performs a short hop. Entry moves the player horizontally at speedX in the facing direction with
 * a vertical speed of -2, then adds an upward force of 400 in the default Force mode, which acts
 * over a physics step rather than as an impulse. DoUpdate sends the state to Fall through the
 * JumpToFall transition once vertical speed is 0 or below.
 */
using UnityEngine;
using GameFramework;
using BaseFramework;
/// <summary>
/// state:LittleJump
/// </summary>
public class LittleJumpState : PlayerState
{
    private GameObject Player;
    private Rigidbody2D pRigidbody;

    public LittleJumpState(GameObject Player)
    {
        this.Player = Player;
        this.stateID = StateID.LittleJump;
    }
    public override void DoBeforeEntering()
    {
        base.DoBeforeEntering();

        {
            pRigidbody = Player.GetComponent<Rigidbody2D>();
            Player.GetComponentInChildren<SpineController>().SetAnimator("jump_s_rise", false);
            int v = 1;
            // v is the sign of horizontal travel: 1 when facing right, -1 otherwise.
            if (Player.GetComponent<PlayerController>().direction == PlayerController.Direction.Right)
            {
                v = 1;
            }
            else
            {
                v = -1;
            }
            pRigidbody.velocity = new Vector2(v * Player.GetComponent<PlayerController>().speedX, -2);

            // As a continuous force, 400 pushes with 400 × fixedDeltaTime per step: 8 units of
            // momentum at a 0.02 step.
            pRigidbody.AddForce(new Vector2(0,400));
        }
   
    }
    public override void DoUpdate()
    {
        if (pRigidbody.velocity.y <= 0)
        {
            // Uses the same JumpToFall transition as JumpState.
            fsm.PerformTransition(Transition.JumpToFall);

        }
    }

    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
    }
    public override void OnClick()
    {
        if (Player.GetComponent<PlayerController>().canRoll)
        {
        }
        else
        {
     
        }

    }
}
