/*
 * Runs one flame cycle when a SensePlayer event names this object. It waits timeStartTurnOn and
 * sets the Animator's TurnOn, then after timeToTurnOn shows the Flame child for blazingTime and
 * hides it. After timeToTurnOff it clears TurnOn. The activated flag ignores further events until
 * the cycle ends: with 0.5, 0.3, 1 and 0.3 seconds, a new cycle can start 2.1 seconds after the
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BaseFramework;

namespace GameFramework
{

    public class FlameTile : MonoBehaviour
    {

        public float timeStartTurnOn;
        public float timeToTurnOn;
        public float blazingTime;
        public float timeToTurnOff;

        private GameObject flame;
        private bool activated;

        // Use this for initialization
        void Start()
        {

            flame = transform.FindChild("Flame").gameObject;

            EventManager.StartListening("SensePlayer", OnSensePlayer);
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnSensePlayer(EventInfo eventInfo)
        {
            if (activated == false && gameObject == eventInfo.eventObject)
            {
                activated = true;
                StartCoroutine(FlameCoroutine());
            }
        }

        IEnumerator FlameCoroutine()
        {

            yield return new WaitForSeconds(timeStartTurnOn);

            GetComponent<Animator>().SetBool("TurnOn", true);

            yield return new WaitForSeconds(timeToTurnOn);
            flame.SetActive(true);

            yield return new WaitForSeconds(blazingTime);
            flame.SetActive(false);

            yield return new WaitForSeconds(timeToTurnOff);
            GetComponent<Animator>().SetBool("TurnOn", false);

            activated = false;

        }
    }
}
