/*
 * Plays the Collide animation trigger and broadcasts CollideWithSpecialWall when an object tagged
 * Player hits this wall, then ignores further hits for 0.2 seconds.
 */
using System.Collections;
using BaseFramework;
using UnityEngine;

namespace GameFramework
{
    public class SpecialWall : MonoBehaviour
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

        void OnCollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.tag == "Player" && !activated)
            {
                // Set before the coroutine starts, so contacts in the next 0.2 seconds are skipped
                // until ResetActivated clears it.
                activated = true;
                StartCoroutine(ResetActivated());

                GetComponent<Animator>().SetTrigger("Collide");

                EventManager.TriggerEvent("CollideWithSpecialWall", null);
            }
        }

        IEnumerator ResetActivated()
        {
            yield return new WaitForSeconds(0.2f);

            activated = false;
        }
    }
}
