/*
 * Performs a jump off a wall toward the left. Entry sets the player facing left, starts from
 * velocity (-4, 0), adds a leftward impulse and an upward impulse of leftJump_YForce, and shows a
 * hit effect on the right. It also adds an extra ConstantForce2D force for the jump's duration,
 * which DoBeforeLeaving takes off again. The jump falls once vertical speed is 0 or below, and a
 * click while touching a side chains into a right wall jump after a short cooldown.
 */
using UnityEngine;
using GameFramework;
using BaseFramework;

public class LeftJumpState : PlayerState
{
    private GameObject Player;
    private Rigidbody2D pRigidbody;
    private float jumpCanRollTime = 0.1f;
    private float jumpCanSlideTime = 0.05f;
    private float wallJumpXAddtionForce;
    private float yForceStart;
    private float yForceV0;
    private float yJumpScale;
    private float yJumpTime;
    private Vector2 yJumpForce;
    private float time = 0.08f;
    private float coldtime = 0.01f;
    public LeftJumpState(GameObject Player)
    {
        this.Player = Player;
        this.stateID = StateID.LeftJump;
    }
    private int twoJump;
    public override void DoBeforeEntering()
    {
        // Timers are reset on every entry because the same state object is reused.
        this.coldtime = 0.01f;
        this.jumpCanRollTime = 0.1f;
        this.jumpCanSlideTime = 0.05f;
        base.DoBeforeEntering();
        Player.GetComponent<PlayerController>().setLeftDirection();
        //add sound
        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_jump, Player.transform.position);
        // Leaving a wall restores PlayerController.fallCanRoll, so FallState allows one air roll
        // again.
        Player.GetComponent<PlayerController>().fallCanRoll = true;
        wallJumpXAddtionForce = Player.GetComponent<GameNumPool>().wallJump_XaddtionForce;
        pRigidbody = Player.GetComponent<Rigidbody2D>();
        Player.GetComponentInChildren<SpineController>().SetAnimator("jump_s_rise", false);

        Player.GetComponent<Rigidbody2D>().velocity = new Vector2(-4, 0);
        Player.GetComponent<Rigidbody2D>().AddForce(new Vector2(-wallJumpXAddtionForce, 0), ForceMode2D.Impulse);

        //钉子碰触效果
        GameObject effect = EffectsPool._instance.GetTouchEnemyEffect();
        if (effect != null)
        {
            effect.SetActive(true);
            effect.transform.position = this.Player.transform.position + new Vector3(0.5f, 0, 0);
        }

        this.yForceStart = Player.GetComponent<GameNumPool>().leftJump_YForce;

        this.yForceV0 = yForceStart;

        //将角色的力度变小（关掉固定施力） 在二段跳和落地之后施加回去
        this.yJumpScale = Player.GetComponent<GameNumPool>().leftJump_YScale;
        this.yJumpTime = Player.GetComponent<GameNumPool>().leftJump_jumpTime;
        //nvs 处理重力
        yJumpForce = new Vector2(0, (Player.GetComponent<Rigidbody2D>().mass * -10) * yJumpScale * Player.GetComponent<Rigidbody2D>().gravityScale);
        // Added on top of any existing constant force; DoBeforeLeaving subtracts the same stored
        // yJumpForce, so each entry must be matched by exactly one leave.
        Player.GetComponent<ConstantForce2D>().force = yJumpForce + Player.GetComponent<ConstantForce2D>().force;

        //施加向上的力 跳跃
        pRigidbody.AddForce(new Vector2(0, yForceStart), ForceMode2D.Impulse);
        pRigidbody.gravityScale = 1;
        time = yJumpTime;
        twoJump++;

    }
    public override void DoUpdate()
    {
        // coldtime drops with real frame time; clicks are ignored until it goes below zero, about
        // 0.01 s after entry.
        coldtime -= Time.deltaTime;
    }
    public override void DoFixUpdate()
    {
   
            jumpCanRollTime -= 0.02f;
            time -= 0.02f;
            if (pRigidbody.velocity.y <= 0)
            {
                fsm.PerformTransition(Transition.LeftJumpToFall);

            }
        if(Player.GetComponent<AllSiderCheckScript>().isTouched)
        {
            if(jumpCanSlideTime <= 0)
            {
                fsm.PerformTransition(Transition.LeftJumpToSlide);
            }
        }
       
    }

    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
        Player.GetComponent<ConstantForce2D>().force = Player.GetComponent<ConstantForce2D>().force - yJumpForce;
        twoJump = 0;
        if(UiManager.model == 1)
        {

        }
        else
        {
            // Outside mode 1, UiManager.speedx is zeroed on leaving, so a following state that
            // reads it, as FallState does in those modes, starts with no horizontal speed.
            UiManager.speedx = 0;
        }
       
    }
    public override void OnClick()
    {
        //没接触墙壁不允许接触
        if (Player.GetComponent<AllSiderCheckScript>().isTouched)
        {
            if(coldtime >= 0)
            {
                return;
            }
            // A click while still touching a wall chains straight into a right wall jump.
            fsm.PerformTransition(Transition.LeftJumpToRightJump);
        }
        else
        {
          
        }

    }
}
