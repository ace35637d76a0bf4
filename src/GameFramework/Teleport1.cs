/*
 * Moves an object tagged Player from this teleporter to the exit object when it enters. The player
 * is stopped, turned to face exitDirection, placed at the exit plus a mirrored offset, and pushed
 * along exitDirection. Both teleporters show activatedTeleport for 0.25 seconds, then both take
 * this teleporter's original sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameFramework
{
    public class Teleport1 : MonoBehaviour
    {
        public GameObject exit;
        public Sprite activatedTeleport;

        [Space()] public Direction exitDirection;
        public Vector2 offsetExit;

        public float forceStrength;
        private Sprite originalSprite;

        // Use this for initialization
        void Start()
        {
            originalSprite = GetComponent<SpriteRenderer>().sprite;
        }

        // Update is called once per frame
        void Update()
        {
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            if (col.gameObject.tag == "Player")
            {
                GetComponent<SpriteRenderer>().sprite = activatedTeleport;
                exit.GetComponent<SpriteRenderer>().sprite = activatedTeleport;

                var player = col.gameObject;
                player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

                // Multiplying the absolute x scale by the integer value of exitDirection sets the
                // facing without changing the size.
                player.transform.localScale = new Vector3((int) exitDirection * Mathf.Abs(player.transform.localScale.x),
                    player.transform.localScale.y, player.transform.localScale.z);
                // The x offset is mirrored by exitDirection. For example, offsetExit (1, 0.5) with
                // a value of -1 places the player 1 unit left of and 0.5 above the exit.
                player.transform.position = exit.transform.position +
                                            new Vector3((int) exitDirection * offsetExit.x, offsetExit.y, 0);
                player.GetComponent<Rigidbody2D>()
                    .AddForce(new Vector2((int) exitDirection * forceStrength, 0));
                StartCoroutine(Deactivate());
            }
        }

        IEnumerator Deactivate()
        {
            yield return new WaitForSeconds(0.25f);
            this.GetComponent<SpriteRenderer>().sprite = originalSprite;
            exit.GetComponent<SpriteRenderer>().sprite = originalSprite;
        }
    }
}
