/*
 * Hides its own sprite at start. Once a "CameraCollider"-tagged collider enters its trigger, it
 * sets up on the CameraController of the same object.
 */
using UnityEngine;
using GameFramework;

public class CameraDeadScript : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
        GetComponent<SpriteRenderer>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "CameraCollider")
        {
            GetComponent<CameraController>().up = true;
        }
    }

}
