/*
 * Tells the player controller to record the camera death position whenever a collider tagged
 * "CameraCollider" enters this trigger.
 */
using UnityEngine;

public class CamNotFollowScript : MonoBehaviour
{
    PlayerController playercontroller;
    // Use this for initialization
    void Start()
    {
        // Requires an object named "Player" with a PlayerController when the scene starts.
        playercontroller = GameObject.Find("Player").GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "CameraCollider")
        {
            playercontroller.setCameraDiePos();
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "CameraCollider")
        {
        }
    }


}
