/*
 * A shell that turns harmful after 0.2 s. On its first player contact it hurts the player unless
 * playerwudi is set, stops the parent enemy and removes itself 2 s later. If untouched, after 4 s
 * it plays "strike2", and 2 s after that it replaces itself with a walking Enemy_Nokonokoa that
 * avoids holes.
 */
using UnityEngine;
using GameFramework;

public class Nokonokoa_shellScript : MonoBehaviour
{

    bool isDie;
    bool candie;
    // Use this for initialization
    void Start()
    {
        Invoke("DoReLive", 4);
        Invoke("EnemyCandie",0.2f);
    }
    void EnemyCandie()
    {
        candie = true;
    }
    void DoReLive()
    {
        GetComponentInParent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "strike2", false);
        Invoke("DoDie2", 2);
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            // isDie makes a hit count once; candie ignores contacts in the first 0.2 s.
            if (isDie || !candie)
            {
                return;
            }
            isDie = true;

            if (GameObject.Find("Player").GetComponent<PlayerController>().playerwudi)
            {
                
            }
            else
                collision.gameObject.GetComponent<PlayerController>().PopByMonster();

            transform.parent.GetComponent<Nokonokoa_shellScripts>().enemysControlScript.DoDie();//停止播放动画

            Invoke("DoDie", 2);
        }
    }
    
    void DoDie()
    {
        Destroy(transform.parent.gameObject);
    }

    void DoDie2()
    {
        // A shell that was hit is already being removed by DoDie, so it does not revive.
        if (isDie)
            return;
        GameObject obj = Instantiate(Resources.Load("FinishedObjects/Enemies/Enemy_Nokonokoa")) as GameObject;
        obj.transform.SetParent(transform.parent.parent, false);
        obj.transform.localPosition = transform.parent.localPosition + new Vector3(0, 0.6f, 0);
        Destroy(obj.transform.FindChild("TriggerSnall").gameObject);
        obj.GetComponent<AutoMoveMonster>().enabled = true;
        obj.GetComponent<AutoMoveMonster>().avoidHoles = true;
        Destroy(transform.parent.gameObject);

    }
}
