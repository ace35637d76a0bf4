/*
 * Puts the player into a plain run at 5 units per second with animator state 0. It does nothing
 * per frame, and on a click asks the owning state machine for the RunAndClick transition.
 */
using UnityEngine;
using GameFramework;

/* 子状态类*/
public class AnyState : PlayerState
{
    /* 玩家对象*/
    GameObject Player;

    public AnyState(GameObject Player)
    {
        this.Player = Player;
        stateID = StateID.Run;
    }
    public override void DoBeforeEntering()
    {
        base.DoBeforeEntering();
        Debug.Log("run start");
        Player.GetComponent<Animator>().SetInteger("animState", 0);
        Player.GetComponent<Rigidbody2D>().velocity = new Vector2(5f, 0);
    }

    public override void DoUpdate()
    {
        /*run and wait for event*/
    }

    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
    }

    public override void OnClick()
    {
        fsm.PerformTransition(Transition.RunAndClick);
    }
}
