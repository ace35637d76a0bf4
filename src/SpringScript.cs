/*
 * Launches the player off a spring. At Start, an object whose name contains Spwan replaces itself
 * with a MechanicalSpring loaded from Resources. Otherwise, Player-layer contact is handled at
 * most once per 0.4 seconds. The first contact requests pop transitions and adds an upward
 * impulse; another within 0.8 seconds requests the spring-pop transitions instead.
 */
using UnityEngine;

public class SpringScript : MonoBehaviour
{
    public bool canAddForce = false;
    public bool playertouch = false;

    private Transform playerTransform;
    float normalForces = 2f;
    float JumpForces = 5f;
    bool canup = true;
    // Use this for initialization
    void Start()
    {
        if (transform.name.Contains("Spwan"))
        {
            GameObject child = (GameObject)Instantiate(Resources.Load("FinishedObjects/MechanicalSpring"));
            // Parenting without keeping the world position, then copying localPosition, puts the
            // new spring where this one stood.
            child.transform.SetParent(transform.parent, false);
            child.transform.localPosition = transform.localPosition;
            Destroy(gameObject);
            return;
        }
        playerTransform = GameObject.Find("Player").transform;
    }
    void ReState()
    {
        playertouch = false;
    }
    void ReStateip()
    {
        canup = true;
    }
    void OnTriggerStay2D(Collider2D collision)
    {
        // While canup is false, every call returns here, including calls for other colliders,
        // until ReStateip runs 0.4 seconds later.
        if (canup && collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            canup = false;
            Invoke("ReStateip", 0.4f);
        }
        else
        {
            return;
        }
        if (collision.gameObject.layer == (LayerMask.NameToLayer("Player")) && canAddForce)
        {
            if (playertouch)
            {
                playerTransform.gameObject.GetComponent<PlayerController>().fsm.PerformTransition(Transition.FallToSpringPopMonster);
                playerTransform.gameObject.GetComponent<PlayerController>().fsm.PerformTransition(Transition.RunToSpringPopMonster);
                playertouch = false;
            }
            else
            {
                playerTransform.gameObject.GetComponent<PlayerController>().fsm.PerformTransition(Transition.FallToPopByMonster);
                playerTransform.gameObject.GetComponent<PlayerController>().fsm.PerformTransition(Transition.RunToPopMonster);
                playerTransform.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 10), ForceMode2D.Impulse);
                playertouch = true;
                // For example, contact at 0 s pops the player. If the player stays in the trigger,
                // the next handled contact at 0.4 s finds playertouch still set and takes the
                // spring-pop branch.
                Invoke("ReState", 0.8f);
            }

        }
    }

}
