/*
 * A trigger that raises SensePlayer when a live object tagged Player enters it, and names its
 * parent as the event's object.
 */
using UnityEngine;
using BaseFramework;

namespace GameFramework
{
    public class PlayerSensor : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                PlayerController playerController = other.gameObject.GetComponent<PlayerController>();
                if (playerController.alive)
                {
                    EventInfo eventInfo = new EventInfo();
                    // Reports the parent rather than the sensor, so listeners can match it against
                    // their own GameObject.
                    eventInfo.eventObject = transform.parent.gameObject;
                    EventManager.TriggerEvent("SensePlayer", eventInfo);
                }
            }
        }
    }
}
