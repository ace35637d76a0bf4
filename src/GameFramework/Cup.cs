/*
 * Raises the Win event the first time an object tagged Player enters the trigger; the activated
 * flag stops later entries from raising it again.
 */
using UnityEngine;
using BaseFramework;

namespace GameFramework
{
    public class Cup : MonoBehaviour
    {

        private bool activated;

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
            if (activated == false && other.gameObject.tag == "Player")
            {
                activated = true;
                EventManager.TriggerEvent("Win", null);

            }
        }
    }
}
