/*
 * When the player stays inside this trigger, the script switches the player's state machine and
 * carries the player sideways through a pipe with chained DOTween moves. At the end it hands
 * control back through StateToStart. A counter makes the sequence start only on the first stay
 * callback.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class EnterOrOutPipe : MonoBehaviour
{
    GameObject go;
    PlayerController playerController;
    bool isStay;
    int count;
    // Use this for initialization
    void Start()
    {
        count = 0;
        go = GameObject.Find("Player");
        playerController = go.GetComponent<PlayerController>();

    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // count is set back to zero only in Start, so the pipe sequence starts once per
            // component lifetime however many stay frames follow.
            count++;
            if (count == 1)
            {
                collision.gameObject.GetComponent<PlayerController>().FSMTransState();
                StartCoroutine(MoveInPipe(collision.gameObject));
            }
        }
    }

    IEnumerator MoveInPipe(GameObject player)
    {
        yield return new WaitForSeconds(0.2f);
        // Each target is built from the position at the moment that tween starts. The chain moves
        // +1, +4 and +1 on x, which is 6 units in 3 seconds after the 0.2 second wait, with z
        // forced to 0.
        player.transform.DOMove(new Vector3(player.transform.position.x + 1, player.transform.position.y, 0), 0.5f).OnComplete(() =>
        {
            player.transform.DOMove(new Vector3(player.transform.position.x + 4, player.transform.position.y, 0), 2f).OnComplete(() =>
            {
                player.transform.DOMove(new Vector3(player.transform.position.x + 1, player.transform.position.y, 0), 0.5f).OnComplete(() =>
                {
                    player.GetComponent<PlayerController>().StateToStart();
                });
            });
        });
    }
}
