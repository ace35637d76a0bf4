/*
 * A placeholder that, one second after Start, replaces itself with an Enemy_Kuribo instance at its
 * own local position, passing speed and avoidhol to AutoMoveMonster and chufa to the Distance of
 * the TriggerSnall on the child named "GameObject".
 */
using UnityEngine;

public class Enemy_xiaojiscript:MonoBehaviour
{
	
	public int chufa=18;
	
    public float speed = 2.5f;

    public bool avoidhol = true;

    void Start()
    {
        Invoke("Makeobj", 1f);
    }

    void Makeobj()
    {
        GameObject obj = Instantiate(Resources.Load("FinishedObjects/Enemies/Enemy_Kuribo"))as GameObject;

        obj.transform.SetParent(transform.parent, false);

        obj.transform.localPosition = transform.localPosition;

        obj.GetComponent<GameFramework.AutoMoveMonster>().speedX = speed;

        obj.GetComponent<GameFramework.AutoMoveMonster>().avoidHoles = avoidhol;
		
		obj.transform.FindChild("GameObject").GetComponent<GameFramework.TriggerSnall>().Distance=chufa;
        Destroy(gameObject);
    }
}
