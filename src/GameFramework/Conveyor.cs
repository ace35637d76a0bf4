/*
 * At Start, sets the Animator trigger left or right to match the direction field; any other
 * direction sets no trigger.
 */
using UnityEngine;

namespace GameFramework
{
    public class Conveyor : MonoBehaviour
    {
        public float speed;
        public Direction direction;

        // Use this for initialization
        void Start()
        {
            if (direction == Direction.Left)
            {
                GetComponent<Animator>().SetTrigger("left");
            }

            if (direction == Direction.Right)
            {
                GetComponent<Animator>().SetTrigger("right");
            }
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
