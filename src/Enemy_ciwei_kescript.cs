/*
 * A placeholder that, one second after Start, replaces itself with an Enemy_Togezo instance at its
 * own local position under the same parent, scaled to 1.3, with speed and avoidhol copied to
 * AutoMoveMonster.
 */
using UnityEngine;

public class Enemy_ciwei_kescript:MonoBehaviour
{
    public float speed = 1.5f;

    public bool avoidhol = true;

    void Start()
    {
        Invoke("Makeobj", 1f);
    }

    void Makeobj()
    {
        GameObject obj = Instantiate(Resources.Load("FinishedObjects/Enemies/Enemy_Togezo"))as GameObject;

        obj.transform.SetParent(transform.parent, false);

        obj.transform.localPosition = transform.localPosition;

        obj.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);

        obj.GetComponent<GameFramework.AutoMoveMonster>().speedX = speed;

        obj.GetComponent<GameFramework.AutoMoveMonster>().avoidHoles = avoidhol;

        Destroy(gameObject);
    }
}
