/*
 * Rolls the player at a fixed height for a short time. Entering freezes vertical position, starts
 * the roll animation and sound, and adds an upward constant force of mass × 10 × gravityScale. In
 * mode 1 it also dashes at 7 units per second in the facing direction. Each frame counts down 0.3
 * seconds while steering horizontal speed, ending in a fall on timeout or a slide on wall contact.
 * Leaving restores rotation and constraints, removes the force and sets Roll_ColdTime.
 */
using UnityEngine;
using BaseFramework;
using GameFramework;

/* 子状态类*/
public class RollState : PlayerState
{
    /* 玩家对象*/
    GameObject Player;

    Vector2 defaultForce      ;

    Rigidbody2D rd;

    AllSiderCheckScript asc;

    PlayerController pc;

    float time;

    public RollState(GameObject Player)
    {
        this.Player = Player;
        stateID = StateID.Roll;
    }

    public override void DoBeforeEntering()
    {
        base.DoBeforeEntering();

        rd = Player.GetComponent<Rigidbody2D>();
        asc = Player.GetComponent<AllSiderCheckScript>();
        pc = Player.GetComponent<PlayerController>();

        if (GameController.Instance.isGuideMode)
        {
            GameController.Instance.SessionCount(2);
        }
        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_roll, Player.transform.position, 1);
        Player.GetComponentInChildren<SpineController>().SetAnimator("roll_all", true, 2f);
        // Assigning replaces any previous constraints, so rotation is not frozen while rolling.
        rd.constraints = RigidbodyConstraints2D.FreezePositionY;
		if (UiManager.model == 1)
		{
            if (Player.GetComponent<PlayerController>().direction == PlayerController.Direction.Right)
            {
                rd.velocity = new Vector2(7f, 0);
            }
            else
            {
                rd.velocity = new Vector2(-7f, 0);
            }
		}
        time = 0.3f;
        Player.GetComponent<ConstantForce2D>().force = new Vector2(0f, rd.mass *(10)* rd.gravityScale) + Player.GetComponent<ConstantForce2D>().force;

    }
    /// <summary>
    /// Requests the fall transition when a ConstantForce2D is present. The extra force itself is
    /// subtracted in DoBeforeLeaving.
    /// </summary>
    void DeleteConstForce()
    {
        if (Player.GetComponent<ConstantForce2D>() != null)
        {
            fsm.PerformTransition(Transition.RollToFall);
        }
    }

    public override void DoUpdate()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            DeleteConstForce();
            // Constraints are cleared, rotation is reset to zero and rotation is frozen again.
            // This also lifts the Y freeze set on entry.
            rd.constraints = RigidbodyConstraints2D.None;
            Player.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            rd.constraints = RigidbodyConstraints2D.FreezeRotation;
            return;
			
        }
        // Wall contact ends the roll early with a slide before the timer runs out.
        if (asc.isTouched)
        {
            fsm.PerformTransition(Transition.RollToSlide);

        }

		// Mode 1 holds 5 units per second toward the facing direction, replacing the 7 set on
		// entry after the first frame. Other modes copy UiManager.speedx and zero vertical speed.
		if (UiManager.model == 1)
		{
            if (pc.direction == PlayerController.Direction.Left)
            {
                rd.velocity = new Vector2(-5f, rd.velocity.y);
            }
            else
            {
                rd.velocity = new Vector2(5f, rd.velocity.y);
            }
		}else{
            rd.velocity = new Vector2(UiManager.speedx, 0f);
		}
    }

    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
		
        rd.constraints = RigidbodyConstraints2D.None;
        Player.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        rd.constraints = RigidbodyConstraints2D.FreezeRotation;

        Player.GetComponent<ConstantForce2D>().force = Player.GetComponent<ConstantForce2D>().force - new Vector2(0f, rd.mass * (10)* rd.gravityScale);
        // Roll_ColdTime is set to 1 on every exit from the roll.
        pc.Roll_ColdTime = 1f;
    }

    public override void OnClick()
    {
        /*滑道上不用松手即可滑走*/
        if (Player.GetComponent<AllSiderCheckScript>().isTouched)
        {
            // Rolling into a wall jumps away from the facing direction: facing left leads to the
            // right jump, facing right to the left jump.
            if (pc.direction == PlayerController.Direction.Left)
            {
                fsm.PerformTransition(Transition.RollToRightJump);
            }
            else
            {
                fsm.PerformTransition(Transition.RollToLeftJump);
            }
        }
    }
}
