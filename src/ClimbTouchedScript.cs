/*
 * Sits on a child of the player and starts a climb on the parent's PlayerController when it
 * touches a "PlayerClimb" trigger, with a short cooldown between repeated triggers.
 */
using UnityEngine;

public class ClimbTouchedScript : MonoBehaviour
{

    public GameObject gam;

    /// <summary>
    /// Counts down every frame and goes negative. Any positive value blocks both enter and stay
    /// handling.
    /// </summary>
    float time = 0f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        time -= (Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (time > 0)
        {
            return;
        }
        if (collision.tag == "PlayerClimb")
        {
            time = 0;
            gam = null;
            gam = collision.gameObject;
            // On entry the climb starts only while the player faces right.
            if (transform.parent.GetComponent<PlayerController>().direction == PlayerController.Direction.Right)
            {
                transform.parent.GetComponent<PlayerController>().ReadyClimb();
            }
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (time > 0)
        {
            return;
        }
        if (collision.tag == "PlayerClimb" && transform.parent.GetComponent<PlayerController>().fsm.CurrentState.ID == StateID.Slider)
        {
            // While sliding, ReadyClimb fires at most once every 0.2 seconds for as long as
            // contact lasts.
            time = 0.2f;
            gam = null;
            gam = collision.gameObject;
            transform.parent.GetComponent<PlayerController>().ReadyClimb();
        }

    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "PlayerClimb")
        {

        }
    }

}
