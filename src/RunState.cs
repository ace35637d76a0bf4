/*
 * Keeps the player running and decides what comes next. Entering caches the Rigidbody2D, picks the
 * fast or slow run animation from playerwudi and sets gravity scale 2; mode 1 also faces right and
 * sets speed 8. Each frame spawns a dust effect from the pool at an interval. Mode 1 then enforces
 * a minimum forward speed and watches ground, climb and wall contact. Other modes copy
 * UiManager.speedx and stand when it is zero. Clicks on the ground jump, or big-jump after a
 * special block.
 */
using UnityEngine;
using BaseFramework;
using GameFramework;

/* 子状态类*/
public class RunState : PlayerState
{
    /* 玩家对象*/
    GameObject Player;

    /* 玩家刚体*/
    Rigidbody2D rigi;

    float runeffecttime;
    float runeffectre;

    float timetoruneffect;

    PlayerController playerController;
    AllSiderCheckScript allSiderCheckScript;
    /// <summary>
    /// The controller and side-check components are looked up once here, so they must already be on
    /// the player when the state is built.
    /// </summary>
    public RunState(GameObject Player)
    {
        this.Player = Player;
        stateID = StateID.Run;
        playerController = Player.GetComponent<PlayerController>();
        allSiderCheckScript = Player.GetComponent<AllSiderCheckScript>();
    }
    public override void DoBeforeEntering()
    {
        base.DoBeforeEntering();
        if (UiManager.model == 1)
        {
			
            if (playerController.direction == PlayerController.Direction.Left)
            {
                playerController.RevertDirection();

            }

            playerController.isSkyReduce = false;
            runeffecttime = Player.GetComponent<GameNumPool>().RunEffectColdTime;
            runeffectre = Player.GetComponent<GameNumPool>().runeffectReduis;
            playerController.setRightDirection();
            if(playerController.playerwudi)
            {
                Player.GetComponentInChildren<SpineController>().SetAnimator("run_fast", true,1.5f);
            }else{
                Player.GetComponentInChildren<SpineController>().SetAnimator("run_slow", true,1f);    
            }

            rigi = Player.GetComponent<Rigidbody2D>();
            rigi.velocity = new Vector2(8f, 0f);
        }
        else
        {
            runeffecttime = Player.GetComponent<GameNumPool>().RunEffectColdTime;
            runeffectre = Player.GetComponent<GameNumPool>().runeffectReduis;
          if(playerController.playerwudi)
          {
              // In this branch a player with playerwudi set gets the fast animation at rate 1,
              // while mode 1 uses rate 1.5.
              Player.GetComponentInChildren<SpineController>().SetAnimator("run_fast", true,1f);
          }else{
                if(Player == null){
                    Debug.LogError("Player");
                }
                if(Player.GetComponentInChildren<SpineController>()==null){
                    Debug.LogError("SpineController");
                }
               if(playerController.playerwudi)
               {
                   Player.GetComponentInChildren<SpineController>().SetAnimator("run_fast", true,1.5f);
               }else{
                   Player.GetComponentInChildren<SpineController>().SetAnimator("run_slow", true,1f);    
               }
          }
          rigi = Player.GetComponent<Rigidbody2D>();
       
        }
        rigi.gravityScale = 2f;
    }

    private void TurnRight()
    {
        if (playerController.direction == PlayerController.Direction.Left)
        {
            playerController.setRightDirection();
        }
    }

    public override void DoUpdate()
    {
        // The timer accumulates across frames and resets when RunEffectColdTime is reached, so at
        // most one effect spawns per interval. It is not reset on entering.
        timetoruneffect += Time.deltaTime;
        if (timetoruneffect >= runeffecttime)
        {
            timetoruneffect = 0;
            GameObject effectobj = EffectsPool._instance.GetRunEffect();
            if (effectobj != null)
            {
                effectobj.SetActive(true);
                int temp = Random.Range(0, 5);
                // The effect drops below the player by 0.2 plus 0 to 4 steps of 0.01 ×
                // runeffectReduis. With a radius of 10 and a roll of 3, it sits 0.5 below.
                effectobj.transform.position = Player.transform.position + new Vector3(0, -temp * 0.01f * runeffectre - 0.2f, -1f);
            }
        }
        /*normal*/
        if (UiManager.model == 1)
        {
            //自由控制
            if(playerController.playerwudi){
                // This only raises speed: a player already faster than the floor (12 when
                // playerwudi is set, otherwise 8) keeps that speed.
                if (rigi.velocity.x < 12f)
                {
                    rigi.velocity = new Vector2(12f, rigi.velocity.y);
                }
            }else if (rigi.velocity.x < 8f)
            {
                rigi.velocity = new Vector2(8f, rigi.velocity.y);
            }

            /*跑下来会掉下去*/
            if ((playerController.isGround == false))
            {
                    // These checks do not exclude each other. If several hold in one frame, each
                    // requests its transition in turn, fall first.
                    fsm.PerformTransition(Transition.RunToFall);
            }
            /*run up wall*/
            if (allSiderCheckScript.canClimb)
            {
                fsm.PerformTransition(Transition.RunToClimb);

            }
            if (allSiderCheckScript.isTouched)
            {
                fsm.PerformTransition(Transition.RunToStand);
            }
        }
        /*guide*/
        else
        {
            // Speed comes entirely from UiManager.speedx, and vertical velocity is zeroed every
            // frame, discarding what gravity added.
            rigi.velocity = new Vector2(UiManager.speedx, 0f);
            if ((playerController.isGround == false))
            {
                fsm.PerformTransition(Transition.RunToFall);
            }
            if (allSiderCheckScript.canClimb)
            {
                fsm.PerformTransition(Transition.RunToClimb);
            }
            // A zero speedx, as RightJumpState sets in this mode, moves the player to the standing
            // state.
            if (UiManager.speedx == 0f)
            {
                fsm.PerformTransition(Transition.RunToStand);
            }
        }

    }

    public override void DoFixUpdate()
    {
        base.DoFixUpdate();

        // Caps falling speed at 10 units per second each physics step. For example, −14 becomes
        // −10, while −6 is left alone.
        if (rigi.velocity.y <= -10f)
        {
            rigi.velocity = new Vector2(rigi.velocity.x, -10f);
        }
    }

    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
        
    }

    public override void OnClick()
    {
        // Both modes handle clicks the same way.
        if (UiManager.model == 1)
        {
            /*can jump up*/
            if (playerController.hasUseSpecialBlock && playerController.isGround)
            {
                SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_bigjump, Player.transform.position, 1);
                fsm.PerformTransition(Transition.RunToBigJump);
                // The big jump clears the special-block flag. The plain-jump check that follows
                // still runs in the same click, so both transitions can be requested.
                playerController.hasUseSpecialBlock = false;
            }
            if (playerController.isGround)
            {
                fsm.PerformTransition(Transition.RunAndClick);
            }
        }
        else
        {
            if (playerController.hasUseSpecialBlock && playerController.isGround)
            {
                SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_bigjump, Player.transform.position, 1);
                fsm.PerformTransition(Transition.RunToBigJump);
                playerController.hasUseSpecialBlock = false;
            }
            if (playerController.isGround)
            {
                fsm.PerformTransition(Transition.RunAndClick);
            }
        }
    }
}
