/*
 * Spawns copies of Prefab the first time an object tagged Player enters this object's 2D trigger,
 * then removes its own component so that later entries do nothing. The two position modes each
 * place every copy at this point's position under this point's parent.
 */
using System;
using BaseFramework;
using Spine;
using Spine.Unity;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GameFramework
{
    public class SpawnPoint : MonoBehaviour
    {
        public GameObject Prefab;
        public int SpawnCount = 1;
        public SpawnType SpawnType = SpawnType.FixedPosition;

        // Use this for initialization
        void Start()
        {
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                if (SpawnType == SpawnType.FixedPosition)
                {
                    // A SpawnCount of zero or less spawns nothing.
                    for (int i = 0; i < SpawnCount; i++)
                    {
                        var enemy = GameObjectUtil.Instantiate(Prefab, transform.position, transform.parent);
                    }
                }
                else if (SpawnType == SpawnType.RandomPosition)
                {
                    for (int i = 0; i < SpawnCount; i++)
                    {
                        var enemy = GameObjectUtil.Instantiate(Prefab, transform.position, transform.parent);
                    }
                }
                else if (SpawnType == SpawnType.ByChildSetup)
                {
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        var enemy = transform.GetChild(i).gameObject;
                    }
                }

                // Destroy(this) removes only this component, so the GameObject and its children
                // stay in the scene.
                Destroy(this);
            }
        }
    }
}
