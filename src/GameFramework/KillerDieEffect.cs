/*
 * Once the MonsterHealth on the same object reports exactly zero hit points, this hides the
 * monster's sprite, sets its automatic move speed to zero and spawns the optional effect prefab at
 * its position. The check runs every frame but acts only while the sprite is still shown, so the
 * effect is instantiated once.
 */
using UnityEngine;

namespace GameFramework
{
    public class KillerDieEffect : MonoBehaviour
    {

        MonsterHealth monsterHealth;
        AutoMoveDirection autoMove;
        public GameObject effectPrefab;

        // Use this for initialization
        void Start()
        {
            monsterHealth = transform.GetComponent<MonsterHealth>();
            autoMove = transform.GetComponent<AutoMoveDirection>();
        }

        // Update is called once per frame
        void Update()
        {
            if (monsterHealth.currentHp == 0 && transform.GetComponent<SpriteRenderer>().enabled)
            {
                transform.GetComponent<SpriteRenderer>().enabled = false;
                autoMove.Speed = 0;
                if (effectPrefab != null)
                {
                    BaseFramework.GameObjectUtil.Instantiate(effectPrefab, transform.position, null);
                }
            }
        }
    }
}
