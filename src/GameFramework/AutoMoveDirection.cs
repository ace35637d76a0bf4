using UnityEngine;

namespace GameFramework
{
    public class AutoMoveDirection : MonoBehaviour
    {
        public Vector3 Direction;
        public float Speed;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            transform.position += Direction * Speed * Time.deltaTime;
        }
    }
}
