/*
 * Plays the parent's Spine spring animation once, on track 0, each time an object on the Player
 * layer enters this trigger.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class SpringHigher : MonoBehaviour
{

    private SkeletonAnimation skeletonAnimation;
    // Use this for initialization
    void Start()
    {
        skeletonAnimation = transform.parent.GetComponent<SkeletonAnimation>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            // SetAnimation replaces whatever is on track 0, so each entry restarts the animation.
            TrackEntry tra = skeletonAnimation.state.SetAnimation(0, "item606_spi_spring", false);
        }

    }
}
