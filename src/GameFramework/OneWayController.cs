/*
 * Lets the parent character pass through Platform-layer colliders while this object's trigger
 * overlaps them. Awake collects the character's colliders. Entering a Platform trigger turns off
 * collisions between that platform and each collected collider, and leaving turns them back on.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameFramework
{
    public class OneWayController : MonoBehaviour
    {
        private List<Collider2D> characterCollider;
        Collider2D oneWayTrigger;
    	private PlayerController playerController;
        void Awake()
        {
            characterCollider = new List<Collider2D>();
            oneWayTrigger = GetComponent<Collider2D>();
            playerController = transform.parent.gameObject.GetComponent<PlayerController>();

            // Collects colliders on this object and all its ancestors. The trigger itself is left
            // out so it keeps detecting platforms.
            Collider2D[] allCollider = GetComponentsInParent<Collider2D>();
            for (int i = 0; i < allCollider.Length; i++)
            {
                if (allCollider[i] != oneWayTrigger)
                    characterCollider.Add(allCollider[i]);
            }
        }
        
        void Update()
        {
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            // Only Platform-layer objects are affected. Any other overlap leaves collisions as
            // they are.
            if (other.gameObject.layer == LayerMask.NameToLayer("Platform"))
            {
                for (int i = 0; i < characterCollider.Count; i++)
                {
                    Physics2D.IgnoreCollision(other, characterCollider[i], true);
                    if (playerController != null)
                    {
                    }
                }
            }
        }
        void OnTriggerExit2D(Collider2D other)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("Platform"))
            {
                for (int i = 0; i < characterCollider.Count; i++)
                {
                    Physics2D.IgnoreCollision(other, characterCollider[i], false);
                    if (playerController != null)
                    {
                    }
                }
            }
        }
    }
}
