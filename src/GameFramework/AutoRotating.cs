using UnityEngine;

namespace GameFramework
{
    public class AutoRotating : MonoBehaviour
    {
        float Angle;
        public float Speed = 1;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            Angle = Speed * Time.deltaTime;
            transform.Rotate(Vector3.up, Angle);
        }
    }
}
