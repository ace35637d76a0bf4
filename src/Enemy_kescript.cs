/*
 * A placeholder that, one second after Start, replaces itself with an Enemy_Nokonokoa instance at
 * its own local position, passing speed and avoidhol to AutoMoveMonster and chufa to the Distance
 * of the TriggerSnall child.
 */
using UnityEngine;

public class Enemy_kescript:MonoBehaviour
{
	public int chufa=18;

    public float speed = 1.5f;

    public bool avoidhol = true;

    void Start()
    {
        Invoke("Makeobj", 1f);

        // This runs before the invoked Makeobj, so Makeobj passes 1.5 unless speed changes during
        // that second.
        speed = 1.5f;
    }

    void Makeobj()
    {
        GameObject obj = Instantiate(Resources.Load("FinishedObjects/Enemies/Enemy_Nokonokoa"))as GameObject;

        obj.transform.SetParent(transform.parent, false);

        obj.transform.localPosition = transform.localPosition;

        obj.GetComponent<GameFramework.AutoMoveMonster>().speedX = speed;

        obj.GetComponent<GameFramework.AutoMoveMonster>().avoidHoles = avoidhol;
		
		obj.transform.FindChild("TriggerSnall").GetComponent<GameFramework.TriggerSnall>().Distance=chufa;
		
        Destroy(gameObject);
    }
}
