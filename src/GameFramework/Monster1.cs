/*
 * An enemy that, when it is hit by a jump, swaps itself for a separate head object. It listens for
 * the global HitByJump event. It spawns the head a quarter unit lower, gives the head the body's
 * facing, parents the head to the body's parent, and then deactivates the body.
 */
using UnityEngine;
using BaseFramework;

namespace GameFramework
{
    public class Monster1 : MonoBehaviour
    {
        public GameObject monsterHeadPrefab;

        // Use this for initialization
        void Start()
        {
            EventManager.StartListening("HitByJump", OnHitByJump);
        }

        // Update is called once per frame
        void Update()
        {
        }

        void OnHitByJump(EventInfo eventInfo)
        {
            // Every listening Monster1 gets every HitByJump event, so this identity check picks
            // out the one that was actually hit.
            if (eventInfo.eventObject == gameObject)
            {
                GameObject monsterHead = GameObjectUtil.Instantiate(monsterHeadPrefab, new Vector3(transform.position.x, transform.position.y - 0.25f, transform.position.z), null);
                Direction dir = gameObject.GetComponent<StateController>().direction;
                if (dir == Direction.Right)
                {
                    monsterHead.GetComponent<AutoMoveMonster>().initialRight = true;
                }
                else monsterHead.GetComponent<AutoMoveMonster>().initialRight = false;

                monsterHead.transform.SetParent(gameObject.transform.parent);

                gameObject.SetActive(false);
            }
        }
    }
}
