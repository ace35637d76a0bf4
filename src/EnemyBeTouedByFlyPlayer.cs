/*
 * Lets an object hit from the air raise the "HitByJump" event with zero X and Y values, unless the
 * object is named exactly "bianfu".
 */
using UnityEngine;
using BaseFramework;

public class EnemyBeTouedByFlyPlayer : MonoBehaviour {

	public void BeTouchedByFlyPnayer()
	{
		if(transform.gameObject.name!="bianfu")
		{
			EventInfo back=new EventInfo();
			back.eventObject=gameObject;
			back.eventFloat.Add("X",0);
			back.eventFloat.Add("Y",0);
			EventManager.TriggerEvent("HitByJump",back);
		}
	}
}
