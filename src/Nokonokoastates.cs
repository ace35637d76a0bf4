/*
 * Handles an enemy's death with no coin reward. On its first call, DoDie plays a stomp sound and
 * the Spine die animation, and sets the StateController to Die. It then moves the object and its
 * direct children to the Dead layer, and stops the body before pushing it up and right under
 * gravity 0.6.
 */
using UnityEngine;
using BaseFramework;
using GameFramework;

public class Nokonokoastates : EnemysControlScript
{
    public Nokonokoastates(GameObject gam, bool canRelive = false)
    {
        currentGameObject = gam;
        this.canRelive = canRelive;
        if (currentGameObject != null)
        {
            CurrentRigidbody2D = currentGameObject.GetComponent<Rigidbody2D>();
        }
    }

    public override void DoDie()
    {
        base.DoDie();
        // Repeated calls stop here, after base.DoDie.
        if (isdie)
        {
            return;
        }
        else
        {
            isdie = true;
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_trample, currentGameObject.transform.position, 1);
            // The die clip plays once on track 0 of the child named spine.
            currentGameObject.transform.FindChild("spine").GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "die", false);
            currentGameObject.GetComponent<StateController>().state = State.Die;
            CurrentRigidbody2D.velocity = Vector2.zero;
            currentGameObject.layer = LayerMask.NameToLayer("Dead");
            foreach (Transform child in currentGameObject.transform)
            {
                child.gameObject.layer = currentGameObject.layer;
            }
            CurrentRigidbody2D.gravityScale = 0.6f;
            // This is the same body as CurrentRigidbody2D whenever one existed at construction.
            currentGameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(100, 300));
        }
        
    }

    public override void DieForce(float deadForceX, float deadForceY)
    {
        CurrentRigidbody2D.AddForce(new Vector2(deadForceX, deadForceY));
    }
}
