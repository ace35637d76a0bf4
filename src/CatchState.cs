/*
 * Player state that stops the player and plays the catch animation on entry, then waits for a
 * click to move to the fall state.
 */
using UnityEngine;

public class CatchState : PlayerState
{
    GameObject Player;

    public CatchState(GameObject Player)
    {
        this.Player = Player;
        stateID = StateID.CatchState;
    }

    public override void DoBeforeEntering()
    {
        base.DoBeforeEntering();
        Player.GetComponentInChildren<SpineController>().SetAnimator("catch", false, 1, 1);
        // Zeroes velocity so the player holds still while catching.
        Player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
    }

    public override void DoUpdate()
    {
    }

    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
    }

    public override void OnClick()
    {
        fsm.PerformTransition(Transition.CatchToFall);
    }
}
