/*
 * Keeps its children hidden until an object tagged Player enters its trigger, then shows each
 * child and calls KickStart on any IRespawn component the child has.
 */
using BaseFramework;
using UnityEngine;

namespace GameFramework
{
    public class TemplateActive : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        // Update is called once per frame
        void Update()
        {
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(true);

                    var IRespawnObj = transform.GetChild(i).gameObject.GetComponent<IRespawn>();
                    if (IRespawnObj != null) IRespawnObj.KickStart();
                }

                // Removing the BoxCollider2D and this component makes the reveal happen once, and
                // the revealed children stay active.
                Destroy(this.gameObject.GetComponent<BoxCollider2D>());
                Destroy(this);
            }
        }
    }
}
