/*
 * Runs the player's climb onto a ledge with a chain of DOTween tweens instead of per-frame
 * updates. On entry it freezes the rigidbody and picks a target point. After a 0.2 s delay, a 0.4
 * s counter tween opens a window in which a jump press cancels the climb into a left wall jump.
 * When that window completes, two 0.25 s moves lift the player up and then across onto the ledge,
 * and the last move restores gravity and transitions to run. The fields tween, tw and tw2 are
 * shared by all the callbacks, so any callback can kill the whole chain when the player dies, and
 * every tween uses SetUpdate(true) so it ignores Time.timeScale.
 */
using DG.Tweening;
using UnityEngine;
using GameFramework;
using BaseFramework;

public class ClimbState : PlayerState
{
    private GameObject Player;
    private Tweener tween;
    private float wallJumpXAddtionForce;

    public ClimbState(GameObject Player)
    {
        this.Player = Player;
        this.stateID = StateID.Climb;
    }
    public override void DoBeforeEntering()
    {
        base.DoBeforeEntering();
        // Velocity and gravity are zeroed so the tweens alone move the body; gravity is only set
        // back to 1 on death, on a jump, or at the end of the second move.
        Player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        Player.GetComponent<Rigidbody2D>().gravityScale = 0;
        // The target is the position of the gam object held by the ClimbCollider child's
        // ClimbTouchedScript.
        Vector3 pos = Player.transform.FindChild("ClimbCollider").GetComponent<ClimbTouchedScript>().gam.transform.position;

        wallJumpXAddtionForce = Player.GetComponent<GameNumPool>().wallJump_XaddtionForce;
        // A target more than 3 units away is replaced by a point one unit right of the player,
        // with y rounded to the nearest whole unit: y=4.6 truncates to 4, the remainder 0.6 > 0.5
        // gives 5; y=-4.6 truncates to -4, its remainder -0.6 fails the test, so it stays -4.
        if (Vector3.Distance(pos, Player.transform.position) > 3)
        {
            float temp = (int)Player.transform.position.y / 1;
            if (Player.transform.position.y % 1 > 0.5)
            {
                temp = temp + 1;
            }
            pos = new Vector3(Player.transform.position.x + 1, temp, 0);
        }
        else
        {
            // A near target instead has the player slide in 0.2 s to one unit left of it, which
            // runs during the 0.2 s delay before the counter tween starts.
            Player.transform.DOMove(new Vector3(pos.x - 1, pos.y, 0), 0.2f);
        }
        int count = 0;
        // count is only the tween's target and its 0-to-10 value is never read; the tween serves
        // as a 0.4 s timer whose OnUpdate polls for death and jump input.
        tween = DOTween.To(() =>
        {
            return count;
        }, x =>
        {
            count = x;
        }, 10, 0.4f).OnUpdate(() =>
        {
            // On death, gravity is restored and all three tweens are killed, but no transition is
            // made here.
            if (!Player.GetComponent<PlayerController>().alive)
            {
                Player.GetComponent<Rigidbody2D>().gravityScale = 1;
                if (tw != null)
                {
                    tw.Kill();
                }
                if (tw2 != null)
                {
                    tw2.Kill();
                }
                if (tween != null)
                {
                    tween.Kill();
                }
            }
            // Killing tween first means its OnComplete never runs, so the ledge moves never start;
            // the body is then given a leftward impulse of wallJump_XaddtionForce, and the
            // direction is flipped before ClimbToLeftJump.
            if (ETCInput.GetButtonDown("jump"))
            {

                if (tween != null)
                {
                    tween.Kill();
                    Player.GetComponent<Rigidbody2D>().gravityScale = 1;
                    Player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                    Player.GetComponent<Rigidbody2D>().AddForce(new Vector2(-wallJumpXAddtionForce, 0), ForceMode2D.Impulse);
                    Player.GetComponent<PlayerController>().RevertDirection();
                    fsm.PerformTransition(Transition.ClimbToLeftJump);
                }
            }
        }).OnComplete(() =>
        {
            if (GameController.Instance.isGuideMode)
            {
                // In guide mode, a finished climb window counts toward the ClimbWall tip.
                GameController.Instance.SessionCount((int)TipCount.ClimbWall);
            }
            Player.GetComponentInChildren<SpineController>().SetAnimator("climb_all_02", false, 2f);
            //add sound
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_climb, Player.transform.position);

            // Both moves stay one unit left of the target while rising one unit, then shift right
            // onto the target x at that raised height.
            tw = Player.transform.DOMove(new Vector3(pos.x - 1, pos.y + 1, 0), 0.25f).OnComplete(() =>
            {
                tw2 = Player.transform.DOMove(new Vector3(pos.x, pos.y + 1, 0), 0.25f).OnComplete(() =>
                {
                    // This is the only success path that restores gravity, so the climb has to
                    // reach this point for the run state to start with normal gravity.
                    Player.GetComponent<Rigidbody2D>().gravityScale = 1;
                    fsm.PerformTransition(Transition.ClimbToRun);
                }).OnUpdate(() =>
                {
                    // The same death check repeats in each move's OnUpdate because the counter
                    // tween has already finished once these moves run.
                    if (!Player.GetComponent<PlayerController>().alive)
                    {
                        Udebug._instance.LogError("ignoreTime");
                        Player.GetComponent<Rigidbody2D>().gravityScale = 1;
                        if (tw != null)
                        {
                            tw.Kill();
                        }
                        if (tw2 != null)
                        {
                            tw2.Kill();
                        }
                        if (tween != null)
                        {
                            tween.Kill();
                        }
                    }
                }).SetUpdate(true);
            }).OnUpdate(() =>
            {
                if (!Player.GetComponent<PlayerController>().alive)
                {
                    Udebug._instance.LogError("ignoreTime");
                    Player.GetComponent<Rigidbody2D>().gravityScale = 1;
                    if (tw != null)
                    {
                        tw.Kill();
                    }
                    if (tw2 != null)
                    {
                        tw2.Kill();
                    }
                    if (tween != null)
                    {
                        tween.Kill();
                    }
                }
            }).SetUpdate(true);
        }).OnPlay(() =>
        {
            // The first climb animation starts when the counter tween starts playing; the second
            // replaces it when the window completes.
            Player.GetComponentInChildren<SpineController>().SetAnimator("climb_all_01", false, 4f);
        }).SetDelay(0.2f).SetUpdate(true);
    }
    /// <summary>
    /// tw and tw2 hold the two ledge moves as fields so that the death checks inside any tween can
    /// reach and kill them.
    /// </summary>
    Tweener tw;
    Tweener tw2;
    /// <summary>
    /// Empty because every climb step is driven by tween callbacks.
    /// </summary>
    public override void DoUpdate()
    {
    }

    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
      
    }
    public override void OnClick()
    {
        
    }
}
