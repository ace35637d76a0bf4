/*
 * Moves an enemy up and down in the same repeating cycle: wait OnceTime, move, pause stayTimes,
 * move back, restart. GetStart loads a default animator controller if none is set and flips the
 * object below its parent when MonsterTop is false. It then sets the parent's BoxCollider2D to 2
 * by 6 and enables movement.
 */
using UnityEngine;
using System.Collections;

public class MoveUpAndDown : MonoBehaviour
{
    float temp;
    
    bool isBegin;
    [Tooltip("速度")]public float speed = 3;
    [Tooltip("停留时间")]public float stayTimes = 2;
    public Vector3 v = new Vector3();
    public float OnceTime = 1f;

    public bool isMonster = true;
    public bool MonsterTop = true;
	void Start()
	{
		GetStart();
		// Order -1 against the parent's 0 draws this sprite behind the parent.
		GetComponent<SpriteRenderer>().sortingOrder = -1;
		transform.parent.GetComponent<SpriteRenderer>().sortingOrder = 0;
	}

	public void GetStart()
    {
		if (GetComponent<Animator>().runtimeAnimatorController == null)
		{
			GetComponent<Animator>().runtimeAnimatorController = Resources.Load("xianrenzhang 1") as RuntimeAnimatorController;
		}

        if (MonsterTop)
        {
            temp = - speed;


        }
        else
        {
			transform.localPosition = new Vector3(transform.localPosition.x,-transform.localPosition.y, transform.localPosition.z);
			transform.localEulerAngles = new Vector3(0, 0,180);
            temp =   speed;
        }
        transform.gameObject.SetActive(isMonster);

        if (isMonster)
        {
            StartCoroutine(Updown(MonsterTop));
        }
        transform.parent.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);
        transform.parent.GetComponent<BoxCollider2D>().size = new Vector2(2, 6);

        isBegin = true;
        
    }

    IEnumerator Updown(bool topOrbottom)
    {
        v.y = 0;
        yield return new WaitForSeconds(OnceTime);
        v.y = -0.01f * temp;
        yield return new WaitForSeconds(4.5f / speed);
        v.y = 0;
        yield return new WaitForSeconds(stayTimes);
        // About 2.25 units per move at a 0.02 s fixed step (0.01*speed per step for 4.5/speed
        // seconds). The move is in local space, so it follows the parent.
        v.y = 0.01f * temp;
        yield return new WaitForSeconds(4.5f / speed);

        StartCoroutine(Updown(topOrbottom));

    }

    void FixedUpdate()
    {
        if (isBegin)
        {
            transform.localPosition += v;
        }

    }
}
