/*
 * Moves an enemy sideways in a repeating cycle: wait OnceTime, slide, pause stayTimes, slide back,
 * restart. GetStart sets the direction from MonsterLeft, mirrors the object when it is false, and
 * sets the parent's BoxCollider2D to 6 by 2. Only after that does it let FixedUpdate add v to the
 * world position.
 */
using UnityEngine;
using System.Collections;

public class MoveLeftAndRight : MonoBehaviour
{
    float temp;
    
    bool isBegin;
    [Tooltip("速度")]public float speed = 3;
    [Tooltip("停留时间")]public float stayTimes = 2;
    public Vector3 v = new Vector3();
    public float OnceTime = 1f;

    public bool isMonster = true;
    public bool MonsterLeft = true;
    void Start()
    {
        GetStart();
    }


    public void GetStart()
    {


        if (MonsterLeft)
        {
            temp = speed;

        }
        else
        {
			transform.localPosition = new Vector3(-transform.localPosition.x,transform.localPosition.y, transform.localPosition.z);
			transform.localEulerAngles = new Vector3(180, 180,90);
			temp =- speed;
            
        }
        // When isMonster is false the object is hidden and the movement coroutine is never
        // started.
        transform.gameObject.SetActive(isMonster);
        if (isMonster)
        {
            StartCoroutine(Updown(MonsterLeft));
        }
        transform.parent.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);
        transform.parent.GetComponent<BoxCollider2D>().size = new Vector2(6, 2);

        isBegin = true;
    }


    IEnumerator Updown( bool topOrbottom)
    {
        v.x = 0;
        yield return new WaitForSeconds(OnceTime);
        // Each slide moves 0.01*speed per physics step for 4.5/speed seconds. At a 0.02 s fixed
        // step that is 2.25 units whatever the speed.
        v.x = -0.01f * temp;
        yield return new WaitForSeconds(4.5f / speed);
        v.x = 0;
        yield return new WaitForSeconds(stayTimes);
        v.x = 0.01f * temp;
        yield return new WaitForSeconds(4.5f / speed);
        
        StartCoroutine(Updown(topOrbottom));

    }
    

    void FixedUpdate()
    {
        if (isBegin)
        {
            transform.position += v;
        }
        
    }
}
