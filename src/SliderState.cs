/*
 * Slides the player down a wall at a steady speed. Entering reads slide speed and effect timing
 * from GameNumPool and starts the glide animation. It adds an upward constant force equal to the
 * body's weight, so gravity stops changing the (0, −slideSpeed) velocity it sets. Each frame drops
 * a dust effect beside the player at an interval, falls when wall contact is lost, and runs once
 * grounded. Leaving removes the weight-cancelling force, and a click turns the player and jumps
 * away.
 */
using UnityEngine;
using GameFramework;

/* 子状态类*/
public class SliderState : PlayerState
{
    /* 玩家对象*/
    GameObject Player;

    AllSiderCheckScript ply;
    
    float slideSpeed;

    float wallJumpXAddtionForce;

    bool animHasChanged;

    float animChangeTime = 0.5f;

    float runeffecttime;
    float runeffectre;

    float timetoruneffect;

    public SliderState(GameObject Player)
    {
        this.Player = Player;
        stateID = StateID.Slider;
    }

    public override void DoBeforeEntering()
    {
        base.DoBeforeEntering();
        animChangeTime = 0.5f;
        animHasChanged = false;
        if (UiManager.model == 1)
        {
            wallJumpXAddtionForce = Player.GetComponent<GameNumPool>().wallJump_XaddtionForce;
            slideSpeed = Player.GetComponent<GameNumPool>().slide_speed;
            runeffecttime = Player.GetComponent<GameNumPool>().SlideEffectColdTime;
            runeffectre = Player.GetComponent<GameNumPool>().runeffectReduis;
            Player.GetComponentInChildren<SpineController>().SetAnimator("glide_02", true,1f,1);
            // The added force is mass × −gravity.y × gravityScale, the body's full weight. With
            // mass 1, gravity −9.81 and scale 2, it is (0, 19.62).
            Player.GetComponent<ConstantForce2D>().force = new Vector2(0f, Player.GetComponent<Rigidbody2D>().mass * (-UnityEngine.Physics2D.gravity.y) * Player.GetComponent<Rigidbody2D>().gravityScale) + Player.GetComponent<ConstantForce2D>().force;
            // With gravity cancelled, this downward speed is kept until something else changes it.
            Player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -slideSpeed);
            ply = Player.GetComponent<AllSiderCheckScript>();
        }
        else
        {
            wallJumpXAddtionForce = Player.GetComponent<GameNumPool>().wallJump_XaddtionForce;
            slideSpeed = Player.GetComponent<GameNumPool>().slide_speed;
            runeffecttime = Player.GetComponent<GameNumPool>().SlideEffectColdTime;
            runeffectre = Player.GetComponent<GameNumPool>().runeffectReduis;
            Player.GetComponentInChildren<SpineController>().SetAnimator("glide_02", true,1f,1);
            Player.GetComponent<ConstantForce2D>().force = new Vector2(0f, Player.GetComponent<Rigidbody2D>().mass * (-UnityEngine.Physics2D.gravity.y) * Player.GetComponent<Rigidbody2D>().gravityScale) + Player.GetComponent<ConstantForce2D>().force;
            Player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -slideSpeed);
            ply = Player.GetComponent<AllSiderCheckScript>();

        }


    }

    public override void DoUpdate()
    {
        timetoruneffect += Time.deltaTime;
        if (timetoruneffect >= runeffecttime)
        {
            timetoruneffect = 0;
            GameObject effectobj = EffectsPool._instance.GetRunEffect();
            if (effectobj != null)
            {
                effectobj.SetActive(true);
                int temp = Random.Range(0, 11);
                if (Player.GetComponent<PlayerController>().direction == PlayerController.Direction.Right)
                {
                    // Effects sit half a unit to the facing side and 0 to 10 steps of 0.1 ×
                    // runeffectReduis below the player. With radius 1 and a roll of 4, that is 0.4
                    // below.
                    effectobj.transform.position = Player.transform.position + new Vector3(0.5f, -temp * 0.1f * runeffectre, -1f);
                }
                else
                {
                    effectobj.transform.position = Player.transform.position + new Vector3(-0.5f, -temp * 0.1f * runeffectre, -1f);
                }

            }
        }
        // The slide ends as soon as canSlider is cleared or AllSiderCheckScript reports no touched
        // object.
        if (!ply.canSlider || ply.TouchedGameObject == null)
        {
            fsm.PerformTransition(Transition.SliderToFall);
        }
        animChangeTime -= Time.deltaTime;
        // After 0.5 seconds the glide animation is set once more. animHasChanged limits this to
        // once per entry.
        if (animChangeTime <= 0 && !animHasChanged)
        {
            Player.GetComponentInChildren<SpineController>().SetAnimator("glide_02", true,1f,1);
            animHasChanged = true;
        }


        /*run down*/
        if (Player.GetComponent<PlayerController>().isGround)
        {
            // This check runs after the fall check in the same frame, so both transitions can be
            // requested together.
            fsm.PerformTransition(Transition.SliderToRun);
        }
    }

    public override void DoBeforeLeaving()
    {
        /*delete the const force*/
        base.DoBeforeLeaving();
        // Subtracts the weight-cancelling force. It balances only if mass, gravity and
        // gravityScale match their values at entry.
        Player.GetComponent<ConstantForce2D>().force = Player.GetComponent<ConstantForce2D>().force - new Vector2(0f, Player.GetComponent<Rigidbody2D>().mass * (-UnityEngine.Physics2D.gravity.y) * Player.GetComponent<Rigidbody2D>().gravityScale);
    }

    public override void OnClick()
    {
        Player.GetComponent<PlayerController>().RevertDirection();
        // canSlider and canClimb are cleared on the shared AllSiderCheckScript before jumping. The
        // fall check above reads canSlider, and RunState's climb check reads canClimb.
        Player.GetComponent<AllSiderCheckScript>().canSlider = false;
        Player.GetComponent<AllSiderCheckScript>().canClimb = false;
        // Direction is read after RevertDirection, so a player facing left ends up jumping right
        // and vice versa.
        if (Player.GetComponent<PlayerController>().direction == PlayerController.Direction.Right)
        {
            fsm.PerformTransition(Transition.SliderToRightJump);
        }
        else
        {
            fsm.PerformTransition(Transition.SliderToLeftJump);

        }
    }
}
