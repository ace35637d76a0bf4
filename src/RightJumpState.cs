/*
 * Performs a jump away from a wall toward the right. Entering faces the player right, plays the
 * jump sound and rise animation, and resets velocity to (4, 0). It then adds a sideways impulse
 * from wallJump_XaddtionForce and an upward impulse from rightJump_YForce, with extra downward
 * pull on the ConstantForce2D. The two UiManager.model branches differ only in that other modes
 * also zero UiManager.speedx. Each physics step checks for the apex, and a click while touching a
 * wall jumps back left.
 */
using UnityEngine;
using BaseFramework;
using GameFramework;

/* 子状态类  在墙壁上向右跳*/
public class RightJumpState : PlayerState
{
    /* 玩家对象*/
    GameObject Player;

    /* 玩家刚体*/
    Rigidbody2D pRigidbody;

    /*玩家跳起的力度 */
    float wallJumpXAddtionForce;

    float yForceStart;

    float yForceV0;

    float yJumpScale;

    float yJumpTime;

    // 技能冷却时间
    float time = 0.08f;

    float jumpCanRollTime = 0.1f;

    float jumpCanSlideTime = 0.05f;

    int twoJump;

    public RightJumpState(GameObject Player)
    {
        this.Player = Player;
        stateID = StateID.RightJump;
    }

    

    public override void DoBeforeEntering()
    {
        // Timers are reset on each entry. The fall check below does not depend on them.
        jumpCanRollTime = 0.1f;
        jumpCanSlideTime = 0.05f;
        base.DoBeforeEntering();
        if (UiManager.model == 1)
        {
            Player.GetComponent<PlayerController>().setRightDirection();
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_jump, Player.transform.position, 1f);
            Player.GetComponent<PlayerController>().fallCanRoll = true;
            wallJumpXAddtionForce = Player.GetComponent<GameNumPool>().wallJump_XaddtionForce;
            pRigidbody = Player.GetComponent<Rigidbody2D>();
            Player.GetComponentInChildren<SpineController>().SetAnimator("jump_s_rise", false,1f);
            // Overwriting velocity first discards whatever speed the player had, so the jump
            // starts from (4, 0) plus the impulses. An impulse of F changes velocity by F / mass,
            // so a force of 6 on mass 2 adds 3 units per second.
            Player.GetComponent<Rigidbody2D>().velocity = new Vector2(4f, 0f);
            Player.GetComponent<Rigidbody2D>().AddForce(new Vector2(wallJumpXAddtionForce, 0), ForceMode2D.Impulse);

            // The pool can return null, hence the check. When an effect is available, it is placed
            // half a unit to the left of the player.
            GameObject go = EffectsPool._instance.GetTouchEnemyEffect();
            if (go != null)
            {
                go.SetActive(true);
                go.transform.position = Player.transform.position - new Vector3(0.5f, 0, 0);
            }
            yForceStart = Player.GetComponent<GameNumPool>().rightJump_YForce;
            yForceV0 = yForceStart;
            yJumpScale = Player.GetComponent<GameNumPool>().rightJump_YScale;
            yJumpTime = Player.GetComponent<GameNumPool>().rightJump_jumpTime;
                /*力受保护的状态下不断被二跳状态所打断*/
            Player.GetComponent<ConstantForce2D>().force = new Vector2(0f, Player.GetComponent<Rigidbody2D>().mass * (-10) * yJumpScale * Player.GetComponent<Rigidbody2D>().gravityScale) + Player.GetComponent<ConstantForce2D>().force;
            // Together with the constant-force change above, the pull is mass × −10 ×
            // rightJump_YScale × gravityScale. This impulse raises vertical speed by
            // rightJump_YForce / mass, and DoBeforeLeaving subtracts the matching pull expression.
            pRigidbody.AddForce(new Vector2(0, yForceStart), ForceMode2D.Impulse);
            time = yJumpTime;
            twoJump ++;
        }else{
            // Other modes zero UiManager.speedx here and again on leaving. RunState and RollState
            // copy that value into the body's horizontal velocity in those modes.
            UiManager.speedx = 0f;
            Player.GetComponent<PlayerController>().setRightDirection();
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_jump, Player.transform.position, 1f);
            Player.GetComponent<PlayerController>().fallCanRoll = true;
            wallJumpXAddtionForce = Player.GetComponent<GameNumPool>().wallJump_XaddtionForce;
            pRigidbody = Player.GetComponent<Rigidbody2D>();
            Player.GetComponentInChildren<SpineController>().SetAnimator("jump_s_rise", false,1f);
            Player.GetComponent<Rigidbody2D>().velocity = new Vector2(4f, 0f);
            Player.GetComponent<Rigidbody2D>().AddForce(new Vector2(wallJumpXAddtionForce, 0), ForceMode2D.Impulse);

            GameObject go = EffectsPool._instance.GetTouchEnemyEffect();
            if (go != null)
            {
                go.SetActive(true);
                go.transform.position = Player.transform.position - new Vector3(0.5f, 0, 0);
            }
            yForceStart = Player.GetComponent<GameNumPool>().rightJump_YForce;
            yForceV0 = yForceStart;
            yJumpScale = Player.GetComponent<GameNumPool>().rightJump_YScale;
            yJumpTime = Player.GetComponent<GameNumPool>().rightJump_jumpTime;
            /*力受保护的状态下不断被二跳状态所打断*/
            Player.GetComponent<ConstantForce2D>().force = new Vector2(0f, Player.GetComponent<Rigidbody2D>().mass * (-10) * yJumpScale * Player.GetComponent<Rigidbody2D>().gravityScale) + Player.GetComponent<ConstantForce2D>().force;
            pRigidbody.AddForce(new Vector2(0, yForceStart), ForceMode2D.Impulse);
            time = yJumpTime;
            twoJump ++;
        }

        // Set after the impulses and constant force, so it governs gravity for the rest of the
        // jump but not the pull already added.
        pRigidbody.gravityScale = 1f;

    }

    public override void DoUpdate()
    {
    }

    public override void DoFixUpdate()
    {
        jumpCanRollTime -= 0.02f;
        time -= 0.02f;

        // Reaching zero or negative vertical speed hands control to the fall state.
        if (pRigidbody.velocity.y <= 0)
        {
            fsm.PerformTransition(Transition.RightJumpToFall);
        }

        if (Player.GetComponent<AllSiderCheckScript>().isTouched && jumpCanSlideTime <= 0)
        {
            fsm.PerformTransition(Transition.RightJumpToSlide);
        }
    }

    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
        Player.GetComponent<ConstantForce2D>().force = Player.GetComponent<ConstantForce2D>().force - new Vector2(0f, Player.GetComponent<Rigidbody2D>().mass * (-10) * yJumpScale * Player.GetComponent<Rigidbody2D>().gravityScale);
        twoJump = 0;
        if (UiManager.model == 1)
        {
        }else{
            UiManager.speedx = 0f;
        }
        
    }

    public override void OnClick()
    {

        if (Player.GetComponent<AllSiderCheckScript>().isTouched)
        {
            Debug.LogError("RightJumpToLeftJump");
            // Any click during wall contact requests the jump back to the left; no timer is
            // checked.
            fsm.PerformTransition(Transition.RightJumpToLeftJump);
        }
    }
}
