/*
 * Returns the hit effect to EffectsPool 0.5 seconds after each enable except the first.
 */
using UnityEngine;

public class touchEnemyEffect : MonoBehaviour {
	private int times;
	void OnEnable(){
		times++;
		if(times > 1)
		    Invoke ("DestroySelf", .5f);
	}
	void DestroySelf(){
		EffectsPool._instance.DestroyTouchEnemyEffect (gameObject);
	}
}
