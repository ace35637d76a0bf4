/*
 * Returns this pooled effect to EffectsPool two seconds after it is enabled, unless it is disabled
 * first.
 */
using UnityEngine;

public class EatConEffect : MonoBehaviour {

	void OnEnable(){
		Invoke ("DestroySelf", 2f);
	}

	void OnDisable(){
		CancelInvoke ("DestroySelf");
	}

	void DestroySelf()
	{
		EffectsPool._instance.DestroyEatConEffect (this.gameObject);
	}
}
