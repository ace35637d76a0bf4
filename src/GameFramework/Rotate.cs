/*
 * Spins the object around z every frame. The direction comes from a StateController when one is
 * present.
 */
using UnityEngine;

namespace GameFramework
{
    public class Rotate : MonoBehaviour
    {

        public float rotateSpeed;
        StateController stateController;
        Direction direction = Direction.Left;

        // Use this for initialization
        void Start()
        {
            stateController = GetComponent<StateController>();
        }

        // Update is called once per frame
        void Update()
        {
            if(stateController != null)
            {
                direction = stateController.direction;
            }
            // The int value of the direction multiplies the negated speed, so it sets the sign of
            // the spin.
            transform.Rotate(Vector3.forward * (int)direction * -rotateSpeed * Time.deltaTime);
        }
    }
}
