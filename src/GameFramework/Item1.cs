/*
 * A bounce pickup that bobs up and down until a collider tagged Player enters its trigger. On that
 * contact it adds the force vector to the player's Rigidbody2D, hides its own sprite and spawns
 * the eaten effect. After respawnTime seconds it shows the sprite again. The isEaten flag is set
 * on pickup and cleared only by Respawn, so while the pickup is hidden, further contacts do
 * nothing.
 */
using UnityEngine;
using System.Collections;
using BaseFramework;

namespace GameFramework
{
    public class Item1 : MonoBehaviour
    {
        public Vector2 force;
        public float respawnTime;
        public GameObject eatenEffect;
        private bool isEaten;

        // Use this for initialization
        void Start()
        {
            StartCoroutine(GetComponent<AnimationUtil>().MoveAndBackPosition(transform.localPosition, transform.localPosition + new Vector3(0, 0.25f, 0), true));
        }

        // Update is called once per frame
        void Update()
        {
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (!isEaten && other.gameObject.tag == "Player")
            {
                Rigidbody2D rigid = other.gameObject.GetComponent<Rigidbody2D>();
                // The push is added on top of whatever velocity the player already has, so the
                // same force gives a different bounce when the player is falling.
                rigid.AddForce(force);
                isEaten = true;
                GetComponent<SpriteRenderer>().enabled = false;

                GameObjectUtil.Instantiate(eatenEffect, transform.position, null);

                //====== Respawn Code ===============
                StartCoroutine(Respawn());
            }
        }

        private IEnumerator Respawn()
        {
            yield return new WaitForSeconds(respawnTime);
            isEaten = false;
            GetComponent<SpriteRenderer>().enabled = true;
        }
    
    }
}
