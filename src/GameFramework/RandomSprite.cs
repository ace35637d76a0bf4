/*
 * Chooses this object's sprite. With no depenOnObject it picks a random entry from sprites;
 * otherwise it copies the other object's sprite.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameFramework
{
    public class RandomSprite : MonoBehaviour
    {
        public List<Sprite> sprites;
        public GameObject depenOnObject;

        void Awake()
        {
            // Random.Range with ints excludes the maximum, so the index runs from 0 to Count - 1.
            if (depenOnObject == null)
                GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Count)];
        }

        // Use this for initialization
        void Start()
        {
            // Copying happens in Start, after every Awake, so the other object has already picked
            // its random sprite.
            if (depenOnObject != null)
                if (depenOnObject.GetComponent<SpriteRenderer>() != null)
                    GetComponent<SpriteRenderer>().sprite =
                        depenOnObject.GetComponent<SpriteRenderer>().sprite;
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
