/*
 * Standing state of the player. Entering it clears the constant force and velocity, sets gravity
 * scale 1 and loops the standby animation. Each update applies UiManager.speedx horizontally and
 * leaves for Run on any non-zero input, and OnClick jumps when grounded.
 */
using UnityEngine;
using DG.Tweening;
using BaseFramework;
using GameFramework;
public class StandState : PlayerState {
	GameObject Player;
	Rigidbody2D rd;
	public StandState (GameObject Player) {
		this.Player = Player;
		stateID = StateID.Stand;
	}
	public override void DoBeforeEntering() {
		base.DoBeforeEntering ();
		rd = Player.GetComponent<Rigidbody2D> ();
		Player.GetComponent<ConstantForce2D> ().force = new Vector2 (0, 0);
        Player.GetComponentInChildren<SpineController>().SetAnimator("standby", true, 1f, 0);
		rd.velocity = new Vector2 (0, 0);
		rd.gravityScale = 1;
	}

	public override void DoUpdate () {
		rd.velocity = new Vector2 (UiManager.speedx, rd.velocity.y);
		// Both branches issue StandToRun, so any non-zero speedx, even under 0.5, starts running.
		if (UiManager.speedx >= 0.5f || UiManager.speedx <= -0.5f) {
			fsm.PerformTransition (Transition.StandToRun);
		}
		else if (UiManager.speedx != 0) {
			fsm.PerformTransition (Transition.StandToRun);
		}
	}
	public override void DoBeforeLeaving () {
		base.DoBeforeLeaving ();
	}
    /// <summary>
    /// 跳跃
    /// </summary>
	public override void OnClick() {
        // A pending special block gives a big jump and is consumed. The grounded check below still
        // issues StandToJump, which the state system resolves against whichever state is current
        // by then.
        if (GameObject.FindWithTag("Player").GetComponent<PlayerController>().hasUseSpecialBlock && GameObject.FindWithTag("Player").GetComponent<PlayerController>().isGround)
        {
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_bigjump, Player.transform.position, 1f);
            fsm.PerformTransition(Transition.StandToBigJump);
            GameObject.FindWithTag("Player").GetComponent<PlayerController>().hasUseSpecialBlock = false;
        }
        if (GameObject.FindWithTag("Player").GetComponent<PlayerController>().isGround)
        {
            fsm.PerformTransition(Transition.StandToJump);
        }
    }


}
