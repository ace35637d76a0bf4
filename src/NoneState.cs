/*
 * Handles being launched by a special block: entry applies the stored
 * GameNumPool.specialBlockForce once as an impulse. For the first 0.3 s the ground is ignored so
 * the launch can clear it. After that the stored force is cleared and touching the ground returns
 * to run. A click while touching a side, after 0.05 s of physics steps, flips direction and
 * wall-jumps to the left.
 */
using DG.Tweening;
using UnityEngine;
using GameFramework;

public class NoneState : PlayerState
{
    private GameObject Player;
    private Rigidbody2D pRigidbody;
    private float jumpCanRollTime = 0.1f;
    private float jumpCanLeftTime = 0.05f;
    private float doruntime = 0.3f;
    public Vector2 force;
    private float yforceStart;
    private float coldtime;
    private float yJumpScale;
    private float yForceV0;
    private float jmpspeed;
    private float wallJumpXAddtionForce;
    private PlayerController player;
    private float time = 0.08f;
    private bool canCheckGround = false;
    private float canCheckGroundTime = 0.3f;
    public NoneState(GameObject Player)
    {
        this.Player = Player;
        this.stateID = StateID.NoneState;
        player = Player.GetComponent<PlayerController>();
    }
    private int twoJump;
    public override void DoBeforeEntering()
    {
        base.DoBeforeEntering();
        // The ground-check delay and the landing flag are reset on each entry, but doruntime is
        // not.
        canCheckGroundTime = 0.3f;
        canCheckGround = false;
        dorun = false;
        jumpCanLeftTime = 0.05f;
        // The impulse is applied once here; specialBlockForce keeps its value until the
        // ground-check delay ends.
        Player.GetComponent<Rigidbody2D>().AddForce(Player.GetComponent<GameNumPool>().specialBlockForce, ForceMode2D.Impulse);
    }
    public override void DoUpdate()
    {
        doruntime -= Time.deltaTime;
        canCheckGroundTime -= Time.deltaTime;
        if (dorun && doruntime <= 0)
        {
            GameObject effect = EffectsPool._instance.GetdownLoadEffect();
            if (effect != null)
            {
                effect.SetActive(true);
                effect.transform.position = this.Player.transform.position - new Vector3(0, 0.5f, 0);
            }
            fsm.PerformTransition(Transition.NoneStateToRun);
            dorun = false;
        }
        // Once ground checks are on, a grounded frame starts the standby animation and the pause
        // flag, and the check below switches to run in that same frame.
        if (player.isGround && !dorun && canCheckGround)
        {
            Player.GetComponentInChildren<SpineController>().SetAnimator("standby", true);
            dorun = true;
            doruntime = 0.3f;
        }
        if (canCheckGroundTime <= 0)
        {
            // Zeroing the stored force every frame after the delay keeps a later entry from
            // reusing this launch unless something sets it again.
            Player.GetComponent<GameNumPool>().specialBlockForce = Vector2.zero;
            canCheckGround = true;
        }
        if (player.isGround && canCheckGround)
        {
            fsm.PerformTransition(Transition.NoneStateToRun);
        }
    }
    bool dorun = false;
    public override void DoFixUpdate()
    {
        // Drops by a fixed 0.02 per physics step, so the wall-jump window opens after about 0.05 s
        // only at a 0.02 step.
        jumpCanLeftTime -= 0.02f;
    }
    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
    }
    public override void OnClick()
    {
        //没接触墙壁不允许接触
        if (Player.GetComponent<AllSiderCheckScript>().isTouched)
        {
            if (jumpCanLeftTime <= 0)
            {
                // Direction is flipped before the transition, so the jump starts facing away from
                // the wall.
                Player.GetComponent<PlayerController>().RevertDirection();
                fsm.PerformTransition(Transition.NoneStateToLeftJump);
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
