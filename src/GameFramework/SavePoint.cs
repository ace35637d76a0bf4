using UnityEngine;

namespace GameFramework
{
    public class SavePoint : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void RespawnAt(GameObject player)
        {
            player.transform.position = new Vector3(transform.position.x, transform.position.y, player.transform.position.z);
        }
    }
}
