/*
 * Detects the player passing through a doorway. Going in is raised when the player, facing right,
 * leaves the trigger at or past the door's x. Going out is raised when the player, facing left,
 * enters it at or past that x. The two flags alternate, starting with going in allowed, so each
 * event can fire only after the other one.
 */
using UnityEngine;
using BaseFramework;

namespace GameFramework
{
    public class Door : MonoBehaviour
    {

        public Sprite doorSprite;

        private bool allowToLeft = false;
        private bool allowToRight = true;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                PlayerController p = other.gameObject.GetComponent<PlayerController>();
                if (p.direction == PlayerController.Direction.Right)
                {
                    if (p.gameObject.transform.position.x >= transform.position.x && allowToRight == true)
                    {

                        allowToRight = false;
                        allowToLeft = true;

                        EventManager.TriggerEvent("PlayerGoInCheckPointRoom", null);

                    }
                }
            }
        }
        void OnTriggerEnter2D(Collider2D other)
        {

            if (other.gameObject.tag == "Player")
            {
                PlayerController p = other.gameObject.GetComponent<PlayerController>();
                if (p.direction == PlayerController.Direction.Left)
                {
                    // Uses the same >= test as the exit side, so the player must still be at or
                    // right of the door when entering while facing left.
                    if (p.gameObject.transform.position.x >= transform.position.x && allowToLeft == true)
                    {

                        allowToRight = true;
                        allowToLeft = false;

                        EventManager.TriggerEvent("PlayerGoOutCheckPointRoom", null);


                    }
                }


            }
        }

    }
}
