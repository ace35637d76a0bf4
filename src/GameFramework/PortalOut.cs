using UnityEngine;

namespace GameFramework
{
    public class PortalOut : MonoBehaviour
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
