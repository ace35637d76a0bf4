/*
 * Counts every object leaving its trigger. On the second or later exit, when that object is the
 * player, it marks the parent's BlockJumpForward as activated and resets the count.
 */
using UnityEngine;
namespace GameFramework
{
    public class BlockJumpExit : MonoBehaviour
    {
        private PlayerController playerController;
        private GameObject player;
        private int exitNum;
        private BlockJumpForward blockJump;

        // Use this for initialization
        void Start()
        {
            player = GameObject.Find("Player");
            playerController = player.GetComponent<PlayerController>();
            exitNum = 0;
            blockJump = this.transform.parent.GetComponent<BlockJumpForward>();
        }

        void OnTriggerExit2D(Collider2D other)
        {
            // Any collider counts, not only the player, so non-player exits also advance the
            // counter.
            exitNum++;
            if (exitNum >= 2)
            {
                if (other.gameObject.tag == "Player")
                {
                    blockJump.activated = true;
                    exitNum = 0;
                }
            }
        }
    }
}
