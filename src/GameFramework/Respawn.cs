/*
 * Hides an object before a respawn and restores it afterwards, working with its IRespawn
 * components. On CameraMoveBeforeRespawn, NORMAL objects stop their IRespawn coroutines, hide
 * their sprites, spawn an effect and deactivate after 0.5 s, while NO_RESPAWN objects are
 * destroyed. Only NORMAL objects subscribe to RespawnObjectEffect and RespawnObject, which
 * re-enable the object and its children, restore the saved state and call Respawn on each
 * IRespawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BaseFramework;

namespace GameFramework
{
    public class Respawn : MonoBehaviour
    {
        /// <summary>
        /// NO_RESPAWN objects are destroyed at the next respawn and never come back.
        /// </summary>
        public enum RespawnType { NORMAL, NO_RESPAWN };
        public RespawnType respawnType = RespawnType.NORMAL;
        public GameObject effectPrefab;

        private StateController stateController;

        private Vector3 initialPos;

        private List<IRespawn> listIRespawn;
        private State initialState;
        // Use this for initialization
        void Start()
        {
            EventManager.StartListening("CameraMoveBeforeRespawn", new UnityEngine.Events.UnityAction<EventInfo>(OnCameraMoveBeforeRespawn));
            stateController = GetComponent<StateController>();
            initialPos = transform.position;
            if (stateController != null)
                initialState = stateController.state;

            // Collects every IRespawn component on this GameObject, such as MovingAlongPath.
            listIRespawn = GetComponents<IRespawn>().ToList();
            
            if(respawnType == RespawnType.NORMAL)
            {
                EventManager.StartListening("RespawnObjectEffect", new UnityEngine.Events.UnityAction<EventInfo>(OnRespawnObjectEffect));
                EventManager.StartListening("RespawnObject",new UnityEngine.Events.UnityAction<EventInfo>(OnRespawnObject));
                
            }
           
        }

        void OnCameraMoveBeforeRespawn(EventInfo eventInfo)
        {
            // Already hidden objects are skipped, so they are not hidden or destroyed twice.
            if (gameObject.activeSelf)
            {
                if (respawnType == RespawnType.NORMAL)
                {
                    foreach (IRespawn obj in listIRespawn)
                    {
                        obj.MyStopCoroutine();
                    }
                    StartCoroutine(DestroyCoroutine());
                }
                else if (respawnType == RespawnType.NO_RESPAWN)
                {
                    GameObjectUtil.Destroy(this.gameObject);
                }
            }
        }

        /// <summary>
        /// Sprites are hidden at once, but deactivation waits 0.5 s so the effect and the Die state
        /// can play.
        /// </summary>
        IEnumerator DestroyCoroutine()
        {
            GetComponent<SpriteRenderer>().enabled = false;
            foreach (SpriteRenderer sRenderer in transform.GetComponentsInChildren<SpriteRenderer>())
            {
                sRenderer.enabled = false;
            }

            if (effectPrefab != null)
            {
                GameObjectUtil.Instantiate(effectPrefab, transform.position, null);
            }

            if (stateController != null)
            {
                stateController.state = State.Die;
            }
            yield return new WaitForSeconds(0.5f);
            gameObject.SetActive(false);
        }



        private void OnRespawnObjectEffect(EventInfo eventInfo)
        {
            if (effectPrefab != null)
            {
                // The effect spawns where the first IRespawn component will put the object, not at
                // its current position.
                GameObjectUtil.Instantiate(effectPrefab, GetComponent<IRespawn>().GetInitialPosition(), null);
            }
        }

        /// <summary>
        /// Reactivates the root and its direct children, shows all sprites, restores the state
        /// saved at Start, then lets each IRespawn reset itself.
        /// </summary>
        private void OnRespawnObject(EventInfo eventInfo)
        {
            gameObject.SetActive(true);
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(true);
            }
            foreach (SpriteRenderer sRenderer in transform.GetComponentsInChildren<SpriteRenderer>())
            {
                sRenderer.enabled = true;
            }
            if (stateController != null)
                stateController.state = initialState;
            foreach (IRespawn obj in listIRespawn)
            {
                obj.Respawn();
            }
        }
    }
}
