/*
 * Tracks a monster's hit points and runs its death and respawn. Start caches the Rigidbody2D,
 * subscribes to hit and respawn events on EventManager, and looks up an EnemysControlScript for
 * this object. Hit handlers act only when the event's eventObject is this GameObject, and each hit
 * takes away one point. Update sees the points reach zero once, guarded by alive, and then either
 * swaps in a shell prefab or plays the death effect before hiding or destroying the object. A
 * RespawnObject event restores hit points, layers and gravity.
 */
using UnityEngine;
using System.Collections;
using BaseFramework;

namespace  GameFramework
{
    public class MonsterHealth : MonoBehaviour
    {
        /// <summary>
        /// Starting hit points. They are copied into currentHp in Start and on respawn, so the
        /// default of 1 means one hit kills.
        /// </summary>
        public int hp = 1;
        /// <summary>
        /// deadForceX and deadForceY are passed to DieForce when the death effect plays.
        /// </summary>
        public float deadForceX = 750;
        public float deadForceY = 750;
        public float deadGravity = 5;
        /// <summary>
        /// Lets the death branch in Update run once per life. OnRespawnObject sets it back to true.
        /// </summary>
        public bool alive = true;
        private Rigidbody2D body2D;
        public bool needRespawn = true;
        public int currentHp;
        /// <summary>
        /// Read after Start forces gravityScale to 0.1, so a respawn restores 0.1 and not the
        /// prefab's value.
        /// </summary>
        private float defaultGravityScale;

        private EnemysControlScript enemysControlScript;

        /// <summary>
        /// One-shot guard that keeps the shell replacement from spawning twice.
        /// </summary>
        private bool died;
        // Use this for initialization
        void Start()
        {
            body2D = GetComponent<Rigidbody2D>();
            // Set before defaultGravityScale is captured, so 0.1 becomes the value that respawn
            // restores.
            body2D.gravityScale = 0.1f;
            currentHp = hp;
            defaultGravityScale = body2D.gravityScale;


            // Every instance hears every event. The hit handlers filter on eventObject themselves.
            EventManager.StartListening("HitByJump",new UnityEngine.Events.UnityAction<EventInfo>(OnHitByJump));
            EventManager.StartListening("HitByJumpHard", new UnityEngine.Events.UnityAction<EventInfo>(OnHitByJumpHard));
            EventManager.StartListening("RespawnObject", new UnityEngine.Events.UnityAction<EventInfo>(OnRespawnObject));
            EventManager.StartListening("HitByRoll", new UnityEngine.Events.UnityAction<EventInfo>(OnHitByRoll));
            EventManager.StartListening("HitByWudi",new UnityEngine.Events.UnityAction<EventInfo>(OnHitByWudi));
            Animator anim = GetComponent<Animator>();
            if (anim != null)
            {
                // The animator keeps running off screen but stops writing transforms there.
                anim.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            }

            // May be null, which is why DeadEffect checks it before use.
            enemysControlScript = new CommonEnemy().GetEnemyContent(gameObject);
        }

        // Update is called once per frame
        void Update()
        {
            // Example: with hp = 1, one HitByJump aimed here drops currentHp to 0, and the next
            // frame takes this branch.
            if(alive && currentHp <= 0)
            {
                alive = false;

                // Objects whose name contains "Nokonokoa" are replaced by a shell instead of
                // playing the death effect.
                if (transform.gameObject.name.Contains("Nokonokoa"))
                {
                    if (died)   return;
                    died = true;

                    SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_trample, this.transform.position);
                    GameObject enemy = Instantiate(Resources.Load("FinishedObjects/Nokonokoa_shell")) as GameObject;
                    // The shell goes under the same parent at the same local position, so it
                    // appears where the monster was.
                    enemy.transform.SetParent(transform.parent, false);
                    enemy.transform.localPosition = this.transform.localPosition;

                    GameObject.Find("Player").GetComponent<PlayerController>().alreadyDead = false;
                    GameObjectUtil.Destroy(gameObject);
                }
                else
                {
                    DeadEffect();
                    // The death effect and the delayed removal also run from OnHitByWudi, which
                    // does not use hit points.
                    StartCoroutine(Destroy());
                }

            }
        }

        /// <summary>
        /// Asks the enemy controller, if one was found, to play its death and push the body with
        /// the configured force.
        /// </summary>
        private void DeadEffect()
        {
            if (enemysControlScript != null)
            {
                enemysControlScript.DoDie();
                enemysControlScript.DieForce(deadForceX, deadForceY);
            }
        }

        /// <summary>
        /// Waits one second so the death effect can play. With needRespawn the object is only
        /// deactivated, so a later respawn can enable it again; otherwise it is destroyed.
        /// </summary>
        IEnumerator Destroy()
        {
            yield return new WaitForSeconds(1f);

            if (needRespawn)
                gameObject.SetActive(false);
            else
                GameObjectUtil.Destroy(gameObject);

        }

        private void OnHitByJump(EventInfo eventInfo)
        {
            if (eventInfo.eventObject == gameObject)
            {
                currentHp--;
            }
        }

        /// <summary>
        /// Same effect as OnHitByJump: one hit point is lost when the event targets this object.
        /// </summary>
        private void OnHitByJumpHard(EventInfo eventInfo)
        {
            float x, y;
            eventInfo.eventFloat.TryGetValue("X", out x);
            eventInfo.eventFloat.TryGetValue("Y", out y);
            if(eventInfo.eventObject == gameObject)
            {
                currentHp--;
            }
        }

        /// <summary>
        /// Not filtered by eventObject, so every RespawnObject event resets every monster. The root
        /// goes back to the Monster layer, and only direct children go to Default.
        /// </summary>
        private void OnRespawnObject(EventInfo eventIfo)
        {
            alive = true;
            currentHp = hp;
            gameObject.layer = LayerMask.NameToLayer("Monster");
            foreach (Transform child in transform)
            {
                child.gameObject.layer = LayerMask.NameToLayer("Default");
            }
            body2D.gravityScale = defaultGravityScale;
        }

        private void OnHitByRoll(EventInfo eventinfo)
        {
            if(eventinfo.eventObject == gameObject)
            {
                currentHp--;
            }
        }

        /// <summary>
        /// Kills at once without touching currentHp or alive.
        /// </summary>
        private void OnHitByWudi(EventInfo eventinfo)
        {
            if(eventinfo.eventObject == gameObject)
            {
                DeadEffect();
                StartCoroutine(Destroy());
            }
        }
        /// <summary>
        /// Physics stops while no camera sees the renderer, and OnBecameVisible turns it back on.
        /// </summary>
        void OnBecameInvisible()
        {
            Rigidbody2D rb = GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                rb.simulated = false;
            } 
        }
        void OnBecameVisible()
        {
            Rigidbody2D rb = GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                rb.simulated = true;
            }
        }
    }
}
