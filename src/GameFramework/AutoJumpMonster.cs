/*
 * Launches the monster with a set upward speed and its AutoMoveMonster's horizontal speed, and
 * sets the StateController state to Jump.
 */
using UnityEngine;

namespace GameFramework
{
    public class AutoJumpMonster : MonoBehaviour
    {
        Rigidbody2D body2D;
        public float jumpY = 21;
        StateController stateController;


        void Start()
        {
            body2D = GetComponent<Rigidbody2D>();
            stateController = GetComponent<StateController>();
        }
        void Update()
        {
        }

        public void Jump()
        {
            if (stateController != null)
            {
                stateController.state = State.Jump;
            }
            // Replaces the whole velocity: the direction's integer value scales
            // AutoMoveMonster.speedX, and the vertical part is jumpY.
            body2D.velocity = new Vector2((int)stateController.direction * GetComponent<AutoMoveMonster>().speedX, jumpY);
        }
    }
}
