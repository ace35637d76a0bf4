/*
 * Shows a temporary injured form when MonsterHealth reaches 1 HP, then restores the normal form
 * and full health after waitUndoTime seconds. Child 0 must hold the normal look and child 1 the
 * injured look.
 */
using BaseFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameFramework
{

    public class EnemySnall : MonoBehaviour
    {
        private MonsterHealth monsterHealth;

        private HpType hP;

        public int waitUndoTime = 3;

        // Use this for initialization
        void Start()
        {

            monsterHealth = transform.GetComponent<MonsterHealth>();

            hP = HpType.Normal;
        }

        // Update is called once per frame
        void Update()
        {

            if (monsterHealth.currentHp == 1 && transform.GetChild(0).gameObject.activeSelf)
            {
                transform.GetChild(0).gameObject.SetActive(false);

                transform.GetChild(1).gameObject.SetActive(true);

                hP = HpType.Injured;
            }

            // hP is set to Injured and cleared in the same frame, so the restore coroutine starts
            // once per swap. The child-0 activeSelf check keeps the swap from repeating while
            // injured.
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

            monsterHealth.currentHp = monsterHealth.hp;
        }
    }
}
