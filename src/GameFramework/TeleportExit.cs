using UnityEngine;

namespace GameFramework
{
    public class TeleportExit : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
