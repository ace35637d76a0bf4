/*
 * Player state for a big jump that sets the Rigidbody2D velocity directly. On entry it plays the
 * rise animation and jump sound and records the start position. Each physics step then applies a
 * fixed horizontal speed and a vertical speed that keeps dropping. It hands over to the fall state
 * once the player is maxWidth right of the start, hits its head, or the side check reports
 * canSlider.
 */
using BaseFramework;
using GameFramework;
using UnityEngine;

public class BigJumpState : PlayerState
{
    GameObject Player;
    Rigidbody2D pRigidbody;
    PlayerController playerController;
    AllSiderCheckScript asc;

    Vector2 startPoint;
    float maxWidth = 10f;
    float maxHeight = 5f;
    float speedX = 15f;
    float speedY = 20f;
    bool jump;

    public BigJumpState(GameObject player)
    {
        Player = player;
        stateID = StateID.BigJump;
        pRigidbody = Player.GetComponent<Rigidbody2D>();
        playerController = Player.GetComponent<PlayerController>();
        asc = Player.GetComponent<AllSiderCheckScript>();
    }

    public override void DoBeforeEntering()
    {
        base.DoBeforeEntering();
        Player.GetComponentInChildren<SpineController>().SetAnimator("jump_big_rise", true, 1, 0);

        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_jump, Player.transform.position, 1);

        startPoint = Player.transform.position;
        // Reset on each entry because DoFixUpdate lowers it for as long as the jump lasts.
        speedY = 20f;
        jump = true;
    }

    public override void DoUpdate()
    {
    }

    public override void DoFixUpdate()
    {
        if (Player.transform.position.x < startPoint.x + maxWidth && jump)
        {
            // Vertical speed falls by 50 per second of fixed time, so from 20 it reaches zero
            // after 0.4 s. Covering 10 units at 15 per second takes about 0.67 s, by which point
            // speedY is near -13.
            speedY -= Time.fixedDeltaTime * 50;
            pRigidbody.velocity = new Vector2(speedX, speedY);
        }
        else
        {
            pRigidbody.velocity = new Vector2(pRigidbody.velocity.x, pRigidbody.velocity.y);
            fsm.PerformTransition(Transition.BigJumpToFall);
            jump = false;
        }

        // Checked after the distance test, so a head bump ends the jump even while the player is
        // still inside maxWidth.
        if (playerController.headTouched)
        {
            jump = false;
            fsm.PerformTransition(Transition.BigJumpToFall);
        }

        if (asc.canSlider)
        {
            fsm.PerformTransition(Transition.BigJumpToFall);
            jump = false;
        }
    }

    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
    }

    public override void OnClick()
    {
    }
}
