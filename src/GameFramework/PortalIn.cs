using UnityEngine;

namespace GameFramework
{
    public class PortalIn : MonoBehaviour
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
