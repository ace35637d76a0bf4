/*
 * Turns a row of tagged blocks into one jump-boost zone. On enable, and every frame while visible,
 * each block casts to its right. If a "BackOrForward" collider lies within one unit, the block
 * becomes passive (doMethod). Otherwise it is the rightmost block and stretches its box collider
 * leftward over the tagged blocks within eight units. The active block passes its force to the
 * player's GameNumPool and sets PlayerController.hasUseSpecialBlock on trigger enter, and clears
 * both on exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockStandOnOrUp : MonoBehaviour
{
    public GameObject gam;
    public Vector2 force;
    bool doMethod = false;
    public int nums = 1;
    public int count;
    Rigidbody2D player;

    private void Start()
    {
        player = GameObject.Find("Player").GetComponent<Rigidbody2D>();
        gameObject.layer = LayerMask.NameToLayer("Default");
    }

    /// <summary>
    /// Only ever set to true, so once a right-hand neighbour is seen the block stays passive for
    /// good.
    /// </summary>
    public bool righthas = false;
    BoxCollider2D box2d;

    bool canUpdate = false;

    void OnEnable()
    {
        box2d = GetComponent<BoxCollider2D>();
        DoCast();
    }

    void DoCast()
    {
        var hitAlls = Physics2D.RaycastAll(transform.position, Vector2.right, 1f);
        Debug.DrawRay(new Vector3(transform.position.x, transform.position.y, 0), new Vector3(1f, 0f, 0), Color.blue);
        for (int i = 0; i < hitAlls.Length; i++)
        {
            if (hitAlls[i] && hitAlls[i].collider.tag == "BackOrForward")
            {
                righthas = true;
            }
        }
        if (righthas)
        {
            doMethod = true;
            return;
        }
        var hits = Physics2D.RaycastAll(transform.position, Vector2.left, 8f);
        Debug.DrawRay(new Vector3(transform.position.x, transform.position.y, 0), new Vector3(-8f, 0f, 0), Color.blue);
        // Starts at one and adds one per tagged hit. For example, two hits give nums 3, size (3,
        // 0.5) and offset x -1, so the box spans from -2.5 to 0.5 local units.
        int count = 1;
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i] && hits[i].collider.tag == "BackOrForward")
            {
                count++;
            }
        }
        nums = count;
        box2d.size = new Vector2(nums, 0.5f);
        box2d.offset = new Vector2((-nums * 0.5f + 0.5f), 0.52f);
    }

    void Update()
    {
        // canUpdate follows renderer visibility, so off-screen blocks skip all casting.
        if (canUpdate)
        {
            CastRay();
            DoCast();
        }
    }

    void OnBecameVisible()
    {
        canUpdate = true;
    }

    void OnBecameInvisible()
    {
        canUpdate = false;
    }

    RaycastHit2D[] hits;
    /// <summary>
    /// gam is hidden for every non-player hit met before the player. It is left as it was when
    /// nothing is hit within 0.8 units.
    /// </summary>
    void CastRay()
    {
        hits = Physics2D.RaycastAll(transform.position, Vector2.up, 0.8f);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i] && hits[i].collider.CompareTag("Player"))
            {
                gam.SetActive(true);
                break;
            }
            else
            {
                gam.SetActive(false);
            }
        }
    }

    void JumpOnSelf(GameObject gam)
    {
        if (Input.GetMouseButtonDown(0))
        {
        }
    }

    IEnumerator GiveForce(GameObject gam)
    {
        yield return new WaitForSeconds(0.1f);
        gam.GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (doMethod)
            return;
        if (collision.gameObject.tag == "Player" && Input.GetMouseButtonDown(0))
        {
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (doMethod)
            return;
        if (collision.tag == "Player")
        {
            collision.GetComponent<GameNumPool>().specialBlockForce = force;
            collision.GetComponent<PlayerController>().hasUseSpecialBlock = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (doMethod)
            return;
        if (collision.tag == "Player")
        {
            // Setting the force back to Vector2.zero removes the boost once the player leaves the
            // zone.
            collision.GetComponent<GameNumPool>().specialBlockForce = Vector2.zero;
            collision.GetComponent<PlayerController>().hasUseSpecialBlock = false;
        }
    }
}
