using UnityEngine;

namespace GameFramework
{
    public class RotateRight : MonoBehaviour
    {
        public float rotateSpeed;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            transform.Rotate(Vector3.forward * rotateSpeed * Time.deltaTime);

        }
    }
}
