/*
 * On entry, removes the player's vertical speed while keeping speedX, then looks just below the
 * box collider for a layer-13 surface. If one of the two downward rays finds it, the player's y is
 * tweened onto the hit point in 0.1 s and the state moves to LittleJump. DoUpdate and OnClick are
 * empty, so without a hit the state does not leave by itself.
 */
using UnityEngine;
using GameFramework;
using DG.Tweening;
/// <summary>
/// state:FlyTouch//碰到特殊物体时，将角色定在特殊物体
/// </summary>
public class FlyTouchState : PlayerState
{
    private GameObject Player;
    Rigidbody2D playerBody2D;
    BoxCollider2D boxCollider2D;
    Rect colliderRect;
    public FlyTouchState(GameObject Player)
    {
        this.Player = Player;
        this.stateID = StateID.FlyTouch;
    }
    public override void DoBeforeEntering()
    {
        base.DoBeforeEntering();
        playerBody2D = Player.GetComponent<Rigidbody2D>();
        boxCollider2D = Player.GetComponent<BoxCollider2D>();
        Player.GetComponent<Animator>().SetInteger("animState", 1);
        Player.GetComponent<Rigidbody2D>().velocity = new Vector2(Player.GetComponent<PlayerController>().speedX, 0);
        // The rectangle must be computed before the rays, since CastRayBelow reads colliderRect.
        CalculateColliderRect();
        CastRayBelow();
    }

    public override void DoUpdate()
    {
    }

    public override void DoBeforeLeaving()
    {
        base.DoBeforeLeaving();
    }
    public override void OnClick()
    {
    }

    void CastRayBelow()
    {
        int temp = 0;
        // Rays start at the collider's vertical center, so half its height plus 0.5 reaches 0.5
        // below its bottom edge.
        float colliderRayLength = (colliderRect.height / 2) + 0.5f;
        // Both starts are shifted by one frame of horizontal travel and inset 0.1 from the left
        // and right edges.
        Vector2 start1 = new Vector2(colliderRect.xMin + (playerBody2D.velocity.x * Time.deltaTime) + 0.1f, colliderRect.center.y);
        Vector2 start2 = new Vector2(colliderRect.xMax + (playerBody2D.velocity.x * Time.deltaTime) - 0.1f, colliderRect.center.y);

        RaycastHit2D[] results = new RaycastHit2D[2];
        for (int i = 0; i < 2; i++)
        {
            // i/1.0 gives t=0 and then t=1, so the left start is tried before the right, and the
            // first hit ends the loop.
            Vector2 ray = Vector2.Lerp(start1, start2, i / 1.0f);
            // The mask 1 << 13 limits hits to layer 13, so the layer test below passes for any
            // hit.
            results[i] = Physics2D.Raycast(ray, -Vector2.up, colliderRayLength, 1 << 13);
            if (results[i])
            {
                temp = i;
                if (results[temp].collider.gameObject.layer == 13)
                {
                    Player.transform.DOMoveY(results[temp].point.y, 0.1f).OnComplete(()=> {
                        fsm.PerformTransition(Transition.FlyTouchToLittleJump);
                    });
                }
                break;
            }
        }
    }
    private void CalculateColliderRect()
    {
        colliderRect = new Rect(boxCollider2D.bounds.min.x, boxCollider2D.bounds.min.y,
                                boxCollider2D.bounds.size.x, boxCollider2D.bounds.size.y);
    }
}
