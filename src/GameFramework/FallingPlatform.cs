/*
 * A platform that drops after the player lands on it and later reappears where it started. A
 * Player collision with non-positive vertical velocity starts Fall. After timeToFall, Fall stops
 * any MovingAlongPath motion, makes the body dynamic with fallGravityScale and moves it to the
 * Dead layer. Once it leaves the camera view, Update hides it, and Respawn restores it after
 * respawnTime plus 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BaseFramework;

namespace GameFramework
{

    public class FallingPlatform : MonoBehaviour
    {

        [Header("Falling")]
        public float fallGravityScale;
        //受击后几秒开始活动
        public float timeToFall;

        [Header("Respawn")]
        public float respawnTime;
        public GameObject respawnEffect;

        private Rigidbody2D body2D;
        private bool activated;
        private Vector3 initialPos;
        private MovingAlongPath moving;

        // Use this for initialization
        void Start()
        {
            body2D = GetComponent<Rigidbody2D>();
            initialPos = transform.position;

            moving = GetComponent<MovingAlongPath>();
        }

        // Update is called once per frame
        void Update()
        {
            if(activated)
            {

                // Disabling the component stops Update, so this runs once per fall. Respawn is a
                // coroutine and keeps running while the component is disabled.
                if (GameHelper.CheckPosInCamera(transform) == false && enabled)
                {
                    enabled = false;

                    GetComponent<SpriteRenderer>().enabled = false;

                    StartCoroutine(Respawn());
                }
               
                

            }
        }

        void OnCollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.tag == "Player" && activated == false)
            {

                // Only a player with y velocity at or below zero, landing or standing, starts the
                // fall; a rising player does not.
                if (other.gameObject.GetComponent<Rigidbody2D>().velocity.y <= 0f)
                {
                    activated = true;

                    StartCoroutine(Fall());

                }
            }
        }

        IEnumerator Fall()
        {
           
            yield return new WaitForSeconds(timeToFall);
            if (moving != null)
            {
                moving.MyStopCoroutine();
            }

            body2D.velocity = Vector2.zero;
            body2D.gravityScale = fallGravityScale;
            body2D.isKinematic = false;
           
            gameObject.layer = LayerMask.NameToLayer("Dead");
        }

        IEnumerator Respawn()
        {
            yield return new WaitForSeconds(respawnTime);

            GameObjectUtil.Instantiate(respawnEffect, initialPos, null);

            // The effect spawns first and the platform reappears 0.2 seconds later, kinematic with
            // zero gravity on the Platform layer.
            yield return new WaitForSeconds(0.2f);
            enabled = true;
            activated = false;
            transform.position = initialPos;
            body2D.gravityScale = 0;
            body2D.isKinematic = true;
            body2D.velocity = Vector2.zero;
            gameObject.layer = LayerMask.NameToLayer("Platform");
            GetComponent<SpriteRenderer>().enabled = true;

            if (moving != null)
            {
                moving.Respawn();
            }
        }

    }
}
