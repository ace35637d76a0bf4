/*
 * Handles a collectible coin: the first touch by the player pays it out through the UI, an event,
 * sounds and pooled effects, then destroys it. Coins of value 1 or 5 can also fly to the player
 * while the player's suck-coins state is on. That check runs once half a second after Start and
 * again on each PlayerSuckCoins event. A successful check starts a DOTween move, and Update keeps
 * re-aiming it at the player until it completes.
 */
using System.Collections;
using System.Collections.Generic;
using BaseFramework;
using DG.Tweening;
using UnityEngine;

namespace GameFramework
{
    public class Coin : MonoBehaviour
    {
        public bool moving;
        [Tooltip("1,5,10,代表小中大")]
        public int value;
        /// <summary>
        /// Set on the first Player trigger so overlapping or repeated contacts cannot pay out
        /// twice.
        /// </summary>
        private bool eaten;
        private Animator ator;
        /// <summary>
        /// Non-null once the coin has started flying to the player, which also blocks a second
        /// flight from starting.
        /// </summary>
        private Tweener tween;
        private GameObject player;
        private bool CanDoUpdate = false;
        /// <summary>
        /// Cleared by the tween's OnComplete so Update stops moving the end point after arrival.
        /// </summary>
        private bool isFollow = true; 


        // Use this for initialization
        void Start()
        { 
            if (value == 1)
            {
                ator = GetComponent<Animator>();
                GetComponent<CircleCollider2D>().radius = 0.4f;
            }

            player = GameObject.FindGameObjectWithTag("Player");

           
                // Gives one delayed check, so a coin spawned while the suck state is already on
                // still flies without waiting for the next event.
                StartCoroutine(SuckCoinsCoroutine());

                EventManager.StartListening("PlayerSuckCoins", OnInSuckCoins);

        }

        void OnDestroy()
        {
            EventManager.StopListening("PlayerSuckCoins", OnInSuckCoins);
        }

        void OnBecameInvisible()
        {

            CanDoUpdate = false;

        }
        private void OnBecameVisible()
        {
            CanDoUpdate = true;
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.CompareTag("Platform"))
            {
                // On touching a Platform, lifts the coin half a unit and freezes its body so it
                // rests on top instead of falling further.
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            }

            if (other.gameObject.CompareTag("Player") && eaten == false)
            {
                eaten = true;
                if (GetComponent<SpriteRenderer>() != null)
                {
                    GetComponent<SpriteRenderer>().enabled = false;
                }
                StartCoroutine(FruitEffect());

                SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_coinget,transform.position, 1);
                EventInfo eventInfo = new EventInfo();
                eventInfo.eventInteger.Add("FruitValue", value);
                EventManager.TriggerEvent("PlayerEatFruit", eventInfo);

                if (value == 1)
                {
                    UiManager._instance.EatOneCons(1, 1);

                    GameObject effect = EffectsPool._instance.GetEatConEffect();
                    if (effect != null)
                    {
                        effect.SetActive(true);
                        effect.transform.position = transform.position;
                    }
                }
                else if (value == 5)
                {
                    UiManager._instance.EatOneCons(2, 1);

                    GameObject effect = EffectsPool._instance.GetMidCoinEffect();

                    if (effect != null)
                    {
                        effect.SetActive(true);
                        effect.transform.position = transform.position;
                    }

                    GameObject effect1 = EffectsPool._instance.GetCoinGetEffect(3);
                    if (effect1 != null)
                    {
                        effect1.SetActive(true);
                        effect1.transform.SetParent(GameObject.Find("Canvas").transform, false);
                        // Converts the coin's world position to a Canvas-local point measured from
                        // the screen centre: on a 1920x1080 screen a coin at pixel (960, 540)
                        // lands at (0, 0). The label then rises to local y 100 over one second.
                        effect1.transform.localPosition = Camera.main.WorldToScreenPoint(transform.position)
                            - new Vector3(Screen.width / 2, Screen.height / 2, 0);
                        effect1.transform.DOLocalMoveY(100, 1f);
                    }

                }
                else
                {
                    
                    // Name checks run in order, so a name containing both 1 and 2 counts as 1. A
                    // name with none of the three digits makes no EatOneCons call but still fires
                    // the event and effects.
                    if (transform.name.Contains("1"))
                    {
                        UiManager._instance.EatOneCons(3, 1);

                    }else if (transform.name.Contains("2"))
                    {
                        UiManager._instance.EatOneCons(3, 2);
                    }else if (transform.name.Contains("3"))
                    {
                        UiManager._instance.EatOneCons(3, 3);
                    }

                    

                    GameObject effect = EffectsPool._instance.GetBigCoinEffect();

                    if (effect != null)
                    {
                        effect.transform.localPosition = new Vector3(transform.position.x, transform.position.y, 0);
                        effect.SetActive(true);
                    }

                    SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_gem,transform.position, 1);

                    GameObject effect2 = EffectsPool._instance.GetCoinGetEffect(10);

                    if (effect2 != null)
                    {
                        effect2.SetActive(true);
                        effect2.transform.SetParent(GameObject.Find("Canvas").transform, false);
                        effect2.transform.localPosition = Camera.main.WorldToScreenPoint(transform.position)
                            - new Vector3(Screen.width / 2, Screen.height / 2, 0);
                        effect2.transform.DOLocalMoveY(100, 1f);

                    }


                }

            }
        }
        IEnumerator FruitEffect()
        {
            yield return new WaitForSeconds(0f);
            GameObjectUtil.Destroy(gameObject);
        }

        IEnumerator SuckCoinsCoroutine()
        {
            yield return new WaitForSeconds(0.5f);

            PlayerInSuckCoins();
        }

        void PlayerInSuckCoins()
        {
            if (value == 1 || value == 5)
            {
                if (player.GetComponent<PlayerController>().playerInSuckCoinsState == false)
                {
                    return;
                }

                
                // The tween null check makes the pull start at most once. A coin farther than 6
                // units ignores this call and waits for a later PlayerSuckCoins event.
                if (tween == null && Vector3.Distance(transform.position, player.transform.position) <= 6f)
                {
                    GameObject g = Instantiate(Resources.Load("EffectPool/jinbi_tuowei")) as GameObject;
                    g.transform.SetParent(transform, false);

                    // Duration scales with distance at 0.07 seconds per unit, so a coin 6 units
                    // away takes 0.42 seconds and one 2 units away takes 0.14 seconds.
                    tween = transform.DOMove(player.transform.position, 0.07f*Vector3.Distance(player.transform.position, transform.position)).OnComplete(() => {
                        isFollow = false;
                    });
                    
                }
            }
        }

        void OnInSuckCoins(EventInfo info)
        {
            PlayerInSuckCoins();

        }
        void Update()
        {
            if (tween != null)
            {
                if (isFollow == true)
                {

                    // Moves the tween's target to the player's current position each frame. The
                    // true argument takes the start from where the coin is now, so the coin homes
                    // in on a moving player.
                    tween.ChangeEndValue(player.transform.position,true);
                }

            }
          
        }

       
    }
}
