/*
 * Launches the player upward after a bounce off a monster and holds the rise until upward speed
 * runs out. Entering reads tuning from GameNumPool, adds extra downward pull to the
 * ConstantForce2D and applies one upward impulse. Each physics step counts the click timers down
 * and hands over to falling at the apex. Leaving removes the pull and sets the exit velocity. A
 * click moves to the combination state over a monster, or wall-jumps once the wall window is open.
 */
using UnityEngine;
using GameFramework;

/* 子状态类*/
public class PopByMonsterState : PlayerState
{
    /* 玩家对象*/
    GameObject Player;

    /* 玩家刚体*/
    Rigidbody2D pRigidbody;

    /* 玩家跳起的力度 */
    public Vector2 force;

    float yforceStart;

    float coldtime;

    float yJumpScale;

    float yForceV0;

    float jmpspeed;

    float wallJumpXAddtionForce;

    float jumpCanRollTime = 0.1f;

    float jumpCanLeftTime = 0.05f;

    int twoJump;

    // 技能冷却时间
    float time = 0.08f;

    public PopByMonsterState(GameObject Player)
    {
        this.Player = Player;
        stateID = StateID.PopByMonster;
    }
    public override void DoBeforeEntering()
    {
        // The click timers are reset on every entry. Each physics step subtracts 0.02, so the
        // wall-jump timer reaches zero after three steps (0.05 − 0.06 < 0) and the roll timer
        // after about five.
        jumpCanRollTime = 0.1f;
        jumpCanLeftTime = 0.05f;
        base.DoBeforeEntering();
        wallJumpXAddtionForce = Player.GetComponent<GameNumPool>().wallJump_XaddtionForce;
        twoJump = 0;
        pRigidbody = Player.GetComponent<Rigidbody2D>();
        jmpspeed = Player.GetComponent<GameNumPool>().monsterPopSpeed;
        yforceStart = Player.GetComponent<GameNumPool>().monsterPopYForce;
        yForceV0 = yforceStart;
        coldtime = Player.GetComponent<GameNumPool>().monsterJumpTime;
        yJumpScale = Player.GetComponent<GameNumPool>().monsterYJumpScale;
        // A BlockJumpForward on the ground object replaces the launch impulse with that block's
        // own y force.
        if (Player.GetComponent<PlayerController>().groundObject != null && Player.GetComponent<PlayerController>().groundObject.GetComponent<BlockJumpForward>() != null)
        {
            yforceStart = Player.GetComponent<PlayerController>().groundObject.GetComponent<BlockJumpForward>().force.y;
        }
        int dir = 1;
        if (Player.GetComponent<PlayerController>().direction == PlayerController.Direction.Right)
        {
            dir = 1;
        }
        else
        {
            dir = -1;
        }
        // Adds mass × −10 × yJumpScale × gravityScale to the constant force. For example, mass 1,
        // scale 0.5 and gravity scale 2 give an extra (0, −10) pull. DoBeforeLeaving subtracts the
        // same expression, which cancels only while those values are unchanged.
        Player.GetComponent<ConstantForce2D>().force = new Vector2(0f, Player.GetComponent<Rigidbody2D>().mass * (-10) * yJumpScale * Player.GetComponent<Rigidbody2D>().gravityScale) + Player.GetComponent<ConstantForce2D>().force;

        pRigidbody.AddForce(new Vector2(0, yforceStart), ForceMode2D.Impulse);
        time = coldtime;
        twoJump ++;
    }

    public override void DoUpdate()
    {
    }

    public override void DoFixUpdate()
    {
        /* 刷新 */
        jumpCanRollTime -= 0.02f;
        jumpCanLeftTime -= 0.02f;

        time -= 0.02f;
        // Vertical velocity at or below zero marks the top of the rise and ends the state.
        if (pRigidbody.velocity.y <= 0)
        {
            fsm.PerformTransition(Transition.PopToFall);
        }
    }

    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
        Player.GetComponent<ConstantForce2D>().force = Player.GetComponent<ConstantForce2D>().force - new Vector2(0f, Player.GetComponent<Rigidbody2D>().mass * (-10) * yJumpScale * Player.GetComponent<Rigidbody2D>().gravityScale);
        twoJump = 0;

        if (Player.GetComponent<PlayerController>().isSkyReduce)
        {
            pRigidbody.velocity = new Vector2(pRigidbody.velocity.x, 0f);
        }
        else
        {
            // Horizontal exit speed is 5 times the integer value of the direction enum, with
            // vertical speed zeroed.
            pRigidbody.velocity = new Vector2(5f * (int)Player.GetComponent<PlayerController>().direction, 0f);
        }
    }

    public override void OnClick()
    {
        if (GameObject.Find("Player").GetComponent<AllSiderCheckScript>().inOnMonster)
        {
            fsm.PerformTransition(Transition.PopToComb);
        }
        else
        {
            // Touching a wall turns the player around before the left-jump transition, but only
            // after the wall timer has expired.
            if (Player.GetComponent<AllSiderCheckScript>().isTouched)
            { 
                if (jumpCanLeftTime <= 0)
                {
                    Player.GetComponent<PlayerController>().RevertDirection();
                    fsm.PerformTransition(Transition.PopToLeftJump);
                }
            }
            else
            {
                if (jumpCanRollTime <= 0)
                {
                }
            }
        }
    }
}
