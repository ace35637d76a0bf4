/*
 * Reacts to the player's jump. On each PlayerJump event it invokes monsterAction if the monster is
 * active, grounded, alive when it has MonsterHealth, and vertically within the main camera's
 * orthographic size of the player.
 */
using UnityEngine;
using UnityEngine.Events;
using BaseFramework;

namespace GameFramework
{
    public class AutoSensePlayerJumpMonster : MonoBehaviour
    {
        public UnityEvent monsterAction;
        Rigidbody2D body2D;
        StateController stateController;
        private GameObject player;
        private float offsetToActive;

        void Awake()
        {
            // Found by object name in Awake, so Player must already exist at that point.
            this.player = GameObject.Find("Player");
        }

        void Start()
        {
            body2D = GetComponent<Rigidbody2D>();
            stateController = GetComponent<StateController>();
            // Orthographic size is half the view height, so the window spans one screen height
            // centred on the player.
            this.offsetToActive = Camera.main.orthographicSize;
            EventManager.StartListening("PlayerJump", this.OnPlayerJump);
        }

        void Update()
        {

        }

        private void OnPlayerJump(EventInfo eventInfo)
        {
            if (CheckToActive() && gameObject.activeSelf && stateController.grounded)
            {
                if (GetComponent<MonsterHealth>() != null)
                {
                    if (GetComponent<MonsterHealth>().alive == false)
                    {
                        return;
                    }
                }
                monsterAction.Invoke();
            }
        }

        bool CheckToActive()
        {
            // The bounds are strict: with size 5 and player y 0, y 4.9 qualifies but y 5 does not.
            if (player.transform.position.y + offsetToActive > this.transform.position.y)
            {
                if (player.transform.position.y - offsetToActive < this.transform.position.y)
                {
                    return true;
                }
            }
            return false;
        }




    }
}
