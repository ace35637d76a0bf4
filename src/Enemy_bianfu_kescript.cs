/*
 * A placeholder that, one second after Start, replaces itself with a Bianfu prefab instance at its
 * own local position and passes chufa to that enemy's DeadCollider as chu_Radios.
 */
using UnityEngine;

public class Enemy_bianfu_kescript:MonoBehaviour
{
	public int chufa=18;
	
    void Start ()
    {
        Invoke("Makeobj", 1f);
    }

    void Makeobj()
    {
        GameObject obj = Instantiate(Resources.Load("FinishedObjects/Enemies/Bianfu"))as GameObject;

        obj.transform.SetParent(transform.parent, false);

        obj.transform.localPosition = transform.localPosition;
		
		obj.transform.FindChild("DeadCollider").GetComponent<DeadColliderscript>().chu_Radios=chufa;
		
        Destroy(gameObject);
    }
}
