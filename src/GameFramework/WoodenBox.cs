/*
 * Turns a box into a one-time bonus source when a collider tagged PlayerHead or Bullet enters its
 * trigger. Both tags take the same path: two crash sounds play at the box, then SpawnRandomBonus
 * runs. SpawnRandomBonus does its work only on the first hit, because isBoundBlock guards it. On
 * that hit it starts the Animator and removes the collider and sprite after short delays. Half the
 * time it also spawns the bonus at indexBonuse as a child of the box, and tweens the bonus to the
 * player while coin suction is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameFramework;
using BaseFramework;
using DG.Tweening;
using Random = UnityEngine.Random;
namespace GameFramework
{
    public class WoodenBox : MonoBehaviour
    {
        public GameObject[] Bonuses;
        public int indexBonuse;
        private float py = 1.2f;
        BoxCollider2D box;
        bool isBoundBlock = false;
        string isFireToPlay = "normal";
        private GameObject GO;

        private void Start()
        {
            box = gameObject.GetComponent<BoxCollider2D>();
            // Start resets the collider to a unit square centred on the object, replacing any size
            // or offset set in the editor.
            box.offset = new Vector2(0, 0);
            box.size = new Vector2(1f, 1f);

        }
        void Update2()
        {
        }
        private void OnTriggerEnter2D(Collider2D other)
        {
            // The sounds play on every qualifying hit, because the once-only guard is inside
            // SpawnRandomBonus.
            if (other.gameObject.tag == "PlayerHead")
            {
                SoundManager.GetInstance().PlayClipAtPoint(Singleton<SoundGame>.GetInstance().sfx_boxcrash, transform.position, 1);
                SoundManager.GetInstance().PlayClipAtPoint(Singleton<SoundGame>.GetInstance().sfx_questionstone, transform.position, 1);
                SpawnRandomBonus();

            }
            else if (other.gameObject.tag == "Bullet")
            {

                SoundManager.GetInstance().PlayClipAtPoint(Singleton<SoundGame>.GetInstance().sfx_boxcrash, transform.position, 1);
                SoundManager.GetInstance().PlayClipAtPoint(Singleton<SoundGame>.GetInstance().sfx_questionstone, transform.position, 1);
                SpawnRandomBonus();


            }
        }

        private void SpawnRandomBonus()
        {
            // isBoundBlock is set only at the end, so only the first hit spawns a bonus or starts
            // the removal.
            if (isBoundBlock) return;
            GetComponent<Animator>().enabled = true;
            // The collider goes at 0.2 s, which stops further triggers, while the sprite stays
            // visible until 0.8 s.
            Destroy(GetComponent<BoxCollider2D>(), 0.2f);
            Destroy(GetComponent<SpriteRenderer>(), 0.8f);

            // An out-of-range index skips the bonus, but the box is still marked as spent.
            if(indexBonuse < Bonuses.Length)
            {
                // Range(0, 100) on ints yields 0 to 99, so chance < 50 covers exactly half the
                // outcomes: 49 spawns a bonus and 50 does not.
                int chance = Random.Range(0, 100);
                if (chance < 50)
                {
                    GO = Instantiate(Bonuses[indexBonuse]);
                    GO.transform.position = this.transform.position;
                    GO.transform.SetParent(this.transform);
                    if (GameObject.Find("Player").GetComponent<PlayerController>().playerInSuckCoinsState)
                    {
                        // The first tween starts after 0.1 s and moves the bonus over 0.1 s toward
                        // the player's position taken now. On completion the callback reads the
                        // position again and closes the gap in 0.08 s. It first checks GO, in case
                        // the bonus was destroyed meanwhile.
                        GO.transform.DOMove(GameObject.Find("Player").transform.position, 0.1f).SetDelay(0.1f).OnComplete(
                             () => {
                                 if (GO != null)
                                 {
                                     GO.transform.DOMove(GameObject.Find("Player").transform.position, 0.08f);
                                 }
                             }
                            );
                    }
                }
            }
            
            isBoundBlock = true;
        }

        /// <summary>
        /// Waits 0.1 s, then, if the bonus exists and lies within MagnetRange of the player, moves
        /// it toward the player by 10 × deltaTime units, one step only.
        /// </summary>
        IEnumerator GoToPlayer()
        {
            yield return new WaitForSeconds(0.1f);

            if (GO != null)
            {
                Vector3 playerPos = GameController.Instance.PlayerController.transform.position;
                float distance = Vector3.Distance(GO.transform.position, GameController.Instance.PlayerController.transform.position);
                if (distance < GameManager.GetInstance().gameInformation.MagnetRange)
                {
                    Vector3 norm = GameController.Instance.PlayerController.transform.position - GO.transform.position;
                    GO.transform.position += norm.normalized * Time.deltaTime * 10;
                }
            }
        }
    }
}
