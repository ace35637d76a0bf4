/*
 * Start caches this object's solid, non-trigger box collider and the object tagged Player. The
 * other methods compare the player's height with this object's position to decide whether
 * collisions between layers 11 and 16 are ignored, and whether that collider is turned back on.
 */
using UnityEngine;

/// <summary>
/// 穿越平台脚本，双向箭头跳板将此顶点挂载到物体的 0点上
/// </summary>
public class ThroughScript : MonoBehaviour {
    BoxCollider2D bol2d;
    GameObject Player;
    // 用来标记是否触底
    bool isTouchBottom = false;

    // Use this for initialization
    void Start() {
        // 获取边界碰撞盒
        BoxCollider2D[] bolarr = GetComponents<BoxCollider2D>();
        // If several non-trigger colliders exist, the last one in the array wins; if there are
        // none, bol2d stays null.
        foreach (BoxCollider2D bol in bolarr) {
            if (!bol.isTrigger) {
                bol2d = bol;
            }
        }

        // This is looked up once, so a player spawned after Start is not found.
        Player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update() {

    }

    void OnTriggerEnter2D1(Collider2D collision) {
        // 到达顶部
        if (collision.transform.CompareTag("Player")) {
            // The player counts as on top only above 1.615 units over this pivot; with the pivot
            // at y 2, a player at 3.7 is on and one at 3.5 is not.
            if (collision.transform.position.y > transform.position.y + 1.615f) {
                Debug.Log("on");
                isTouchBottom = false;
            }
            else {
                Debug.Log("off" + collision.transform.position.y + ":" + (transform.position.y + 1.615f));

                isTouchBottom = true;
                Physics2D.IgnoreLayerCollision(11, 16, true);
            }
        }
    }

    private void OnCollisionEnter2D1(Collision2D collision) {
        if (collision.transform.CompareTag("Player")) {
            if (collision.contacts.Length > 0) {
                if (collision.contacts[0].point.y <= transform.position.y) {
                    isTouchBottom = true;
                    Physics2D.IgnoreLayerCollision(11, 16, true);
                }
                else {
                    Debug.Log("on");
                    isTouchBottom = false;
                    Physics2D.IgnoreLayerCollision(11, 16, false);
                }
            }
        }
    }

    void OnTriggerExit2D1(Collider2D collision) {
        if (collision.transform.CompareTag("Player")) {
            if (isTouchBottom) {
                Debug.Log("///");
                bol2d.enabled = true;
            }
        }
    }
}
