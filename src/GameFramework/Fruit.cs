/*
 * A pickup that bobs 0.25 units up and back unless marked as moving. On first contact with the
 * player it hides its sprite and raises PlayerEatFruit with its value. 0.2 seconds later it spawns
 * fruitDisappearAnim at its position and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BaseFramework;

namespace GameFramework
{

    public class Fruit : MonoBehaviour
    {
        public bool moving;

        public GameObject fruitDisappearAnim;

        public int value;

        private bool eaten;

        // Use this for initialization
        void Start()
        {

            if (moving == false)
            {
                StartCoroutine(GetComponent<AnimationUtil>().MoveAndBackPosition(transform.localPosition, transform.localPosition + new Vector3(0, 0.25f, 0), true));
            }

            

        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player" && eaten == false)
            {
                // Set first so repeated trigger contacts during the 0.2-second delay pay out only
                // once.
                eaten = true;
                GetComponent<SpriteRenderer>().enabled = false;
                StartCoroutine(FruitEffect());

                EventInfo eventInfo = new EventInfo();
                eventInfo.eventInteger.Add("FruitValue", value);
                EventManager.TriggerEvent("PlayerEatFruit", eventInfo);
            }
        }

        IEnumerator FruitEffect()
        {
            yield return new WaitForSeconds(0.2f);

            GameObjectUtil.Instantiate(fruitDisappearAnim, transform.position, null);

            GameObjectUtil.Destroy(gameObject);
        }
    }
}
