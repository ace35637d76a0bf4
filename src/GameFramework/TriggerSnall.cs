/*
 * Keeps the parent's AutoMoveMonster disabled until an object tagged Player enters this trigger,
 * and places the trigger box at Start. With ExecuteInEditMode, Start also runs in the editor, so
 * the offset is set there too.
 */
using BaseFramework;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GameFramework
{
    [ExecuteInEditMode]
    public class TriggerSnall : MonoBehaviour
    {
        private AutoMoveMonster autoMove;

        public int Distance = 5;

        // Use this for initialization
        void Start()
        {
            if (transform.GetComponent<SpriteRenderer>() != null)
                transform.GetComponent<SpriteRenderer>().enabled = false;
            autoMove = transform.parent.GetComponent<AutoMoveMonster>();
            autoMove.enabled = false;

            if (!transform.parent.name.Contains("Kuribo"))
            {
                // Distance 5 puts the box 5 units toward negative x and 4 units up in local space.
                // A parent whose name contains Kuribo keeps the box centered in x.
                GetComponent<BoxCollider2D>().offset = new Vector2(-Distance, 4);
            }
            else
            {
                GetComponent<BoxCollider2D>().offset = new Vector2(0, 4);
            }
        }


        void Update()
        {
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                if (autoMove != null)
                {
                    autoMove.enabled = true;
                }
            }
        }
    }
}
