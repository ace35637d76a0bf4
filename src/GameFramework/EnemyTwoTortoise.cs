/*
 * Works like the snail form switch but also slows movement. At 1 HP it swaps child 0 for child 1
 * and drops AutoMoveMonster's speedX to 0.01. After waitUndoTime seconds it swaps back, restores
 * the speed and refills currentHp from hp.
 */
using BaseFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameFramework
{

    public class EnemyTwoTortoise : MonoBehaviour
    {
        private MonsterHealth monsterHealth;

        private AutoMoveMonster autoMove;

        private HpType hP;
        public int waitUndoTime = 3;

        /// <summary>
        /// The 4.5 default is replaced at Start by the speed set on AutoMoveMonster, so the restore
        /// uses that value.
        /// </summary>
        float normalSpeedX = 4.5f;


        // Use this for initialization
        void Start()
        {

            monsterHealth = transform.GetComponent<MonsterHealth>();

            autoMove = transform.GetComponent<AutoMoveMonster>();
            normalSpeedX = autoMove.speedX;

            hP = HpType.Normal;
        }

        // Update is called once per frame
        void Update()
        {

            if (monsterHealth.currentHp == 1 && transform.GetChild(0).gameObject.activeSelf)
            {
                transform.GetChild(0).gameObject.SetActive(false);

                transform.GetChild(1).gameObject.SetActive(true);

                // A small positive speed rather than zero; WaitAndNormal puts normalSpeedX back.
                autoMove.speedX = 0.01f;

                hP = HpType.Injured;
            }

            if (hP == HpType.Injured)
            {
                hP = HpType.Normal;

                StartCoroutine(WaitAndNormal());
            }

        }

        IEnumerator WaitAndNormal()
        {
            yield return new WaitForSeconds(waitUndoTime);

            transform.GetChild(1).gameObject.SetActive(false);

            transform.GetChild(0).gameObject.SetActive(true);

            autoMove.speedX =normalSpeedX;

            monsterHealth.currentHp = monsterHealth.hp;
        }
    }
}
