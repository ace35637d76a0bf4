/*
 * Probes the player's surroundings with short raycasts every 0.25 s and exposes the results as
 * public flags that other scripts read. FixedUpdate rebuilds an axis-aligned box from the
 * BoxCollider2D, then casts a column of rays sideways in the facing direction taken from
 * PlayerController, then a row of rays downward. The side pass sets canSlider, canClimb, isTouched
 * and TouchedGameObject. The below pass sets canFlyTouch, inOnMonster and OnMonsterGam. Both
 * passes write into reused hit arrays sized once in Start.
 */
using UnityEngine;

public class AllSiderCheckScript : MonoBehaviour
{
    private Rigidbody2D playerBody2D;
    private Rect colliderRect;
    private BoxCollider2D boxCollider2D;

    [Header("LayerMask")] public LayerMask myGroundLayerMask;
    [Header("LayerMask")] public LayerMask myBelowLayerMask;
    /// <summary>
    /// Ray count for both the side column and the below row; Start sizes both hit arrays from it,
    /// so changing it after Start leaves the arrays at the old length.
    /// </summary>
    public int numOfBelowRay = 2;

    public bool canFlyTouch;
    public bool isTouched;
    public GameObject TouchedGameObject;
    public bool canClimb;
    public bool inOnMonster;
    public GameObject OnMonsterGam;
    public bool canSlider;
    private PlayerController pcoller;
    RaycastHit2D[] hits1;
    RaycastHit2D[] hits2;
    /// <summary>
    /// The first probe runs after RayTime's initial 0.1 s, and each later probe runs RayCastCD
    /// (0.25 s) after the previous one.
    /// </summary>
    private float RayCastCD = 0.25f;
    private float RayTime = 0.1f;

    private void Start()
    {
        boxCollider2D = GetComponent<BoxCollider2D>();
        playerBody2D = GetComponent<Rigidbody2D>();

        hits1 = new RaycastHit2D[numOfBelowRay];
        hits2 = new RaycastHit2D[numOfBelowRay];
        pcoller = this.GetComponent<PlayerController>();
    }

    // Check Touch Onground and Touched 
    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so this countdown
        // advances once per physics step.
        RayTime -= Time.deltaTime;
        if (RayTime <= 0)
        {
            // The rectangle must be rebuilt before either cast, because both read its edges and
            // center. The below pass runs last, so its canFlyTouch result overrides the reset done
            // by side-ray misses.
            CalculateColliderRect();
            CastRayright();
            CastRayBelow();
            RayTime = RayCastCD;
        }
    }

    void CalculateColliderRect()
    {
        // build an AABB so we can do our own collision detection
        colliderRect = new Rect(
            boxCollider2D.bounds.min.x,
            boxCollider2D.bounds.min.y,
            boxCollider2D.bounds.size.x,
            boxCollider2D.bounds.size.y
        );
    }

    void CastRayright()
    {
        var isHitted = false;
        var hitIndex = 0;
        // The side rays are a sixth of the collider width, for example 0.2 for a width of 1.2.
        float rayLength = colliderRect.width / 6f;
        Vector2 point1 = new Vector2(0, 0);
        Vector2 point2 = new Vector2(0, 0);
        if (pcoller.direction == PlayerController.Direction.Right)
        {
            // The two end points sit 0.35 above and below the box center on the leading edge. Both
            // are shifted by this step's predicted vertical movement, velocity.y times the
            // timestep.
            point1 =
                new Vector2(colliderRect.xMax,
                    colliderRect.center.y + playerBody2D.velocity.y * Time.deltaTime + 0.35f);
            point2 =
                new Vector2(colliderRect.xMax,
                    colliderRect.center.y + playerBody2D.velocity.y * Time.deltaTime - 0.35f);
        }
        else
        {
            point1 = new Vector2(colliderRect.xMin,
                colliderRect.center.y + playerBody2D.velocity.y * Time.deltaTime + 0.35f);
            point2 = new Vector2(colliderRect.xMin,
                colliderRect.center.y + playerBody2D.velocity.y * Time.deltaTime - 0.35f);
        }


        for (var i = 0; i < numOfBelowRay; i++)
        {
            // The fraction i/(numOfBelowRay-1) spreads the rays evenly from point1 to point2. With
            // the default of 2 rays the fractions are 0 and 1, so the rays start exactly at the
            // two end points.
            var pointE = Vector2.Lerp(point1, point2, (float) i / (float) (numOfBelowRay - 1));
            int dir = 1;
            if (pcoller.direction != PlayerController.Direction.Right)
            {
                dir = -1;
            }
            hits1[i] = Physics2D.Raycast(pointE, Vector2.right * dir, rayLength, myBelowLayerMask);

            Debug.DrawRay(new Vector3(pointE.x, pointE.y, 0), new Vector3(rayLength, 0, 0), Color.red);
            // The loop stops at the first ray that hits. Each miss before that clears the flags,
            // so they end up describing only the first hit, or cleared if nothing was hit.
            if (hits1[i])
            {
                isHitted = true;
                canSlider = true;
                hitIndex = i;
                if (hits1[hitIndex].collider.gameObject.CompareTag("PlayerClimb"))
                {
                    canClimb = true;
                }

                if (hits1[hitIndex].collider.gameObject.layer == 8)
                {
                    isTouched = true;
                    TouchedGameObject = hits1[hitIndex].collider.gameObject;
                }

                break;
            }
            else
            {
                canSlider = false;
                canClimb = false;
                canFlyTouch = false;
                isTouched = false;
            }
        }

        // Sliding is kept only against layer-8 objects. Any other hit turns canSlider back off
        // after the loop set it.
        if (isHitted)
        {
            if (hits1[hitIndex].collider.gameObject.layer == 8)
            {
                canSlider = true;
            }
            else
            {
                canSlider = false;
            }
        }
        else
        {
        }
    }


    void CastRayBelow()
    {
        var isHitted = false;
        var hitIndex = 0;
        // ray length is based on the player collider size
        float rayLength = colliderRect.height / 2f + 1.5f;

        // The row extends 0.4 past each side of the box and leads by the predicted horizontal
        // movement, velocity.x times the timestep.
        Vector2 point1 = new Vector2(colliderRect.xMin - 0.5f + playerBody2D.velocity.x * Time.deltaTime + 0.1f,
            colliderRect.center.y);
        Vector2 point2 = new Vector2(colliderRect.xMax + 0.5f + playerBody2D.velocity.x * Time.deltaTime - 0.1f,
            colliderRect.center.y);


        for (var i = 0; i < numOfBelowRay; i++)
        {
            var pointE = Vector2.Lerp(point1, point2, (float) i / (float) (numOfBelowRay - 1));
            hits2[i] = Physics2D.Raycast(pointE, -Vector2.up, rayLength, myBelowLayerMask);

            Debug.DrawRay(new Vector3(pointE.x, pointE.y, 0), new Vector3(0, -rayLength, 0), Color.red);
            if (hits2[i])
            {
                isHitted = true;
                hitIndex = i;
                if (hits2[hitIndex].collider.gameObject.layer == 13)
                {
                    canFlyTouch = true;
                }

                break;
            }
            else
            {
                inOnMonster = false;
                canFlyTouch = false;
            }
        }


        if (isHitted)
        {
            // Layer 13 marks something to stand on. OnMonsterGam is cleared on a non-monster hit,
            // but it keeps its previous value when no ray hits at all.
            if (hits2[hitIndex].collider.gameObject.layer == 13) //OnMonster
            {
                inOnMonster = true;
                OnMonsterGam = hits2[hitIndex].collider.gameObject;
            }
            else
            {
                inOnMonster = false;
                OnMonsterGam = null;
            }
        }
        else
        {
        }
    }
}
