/*
 * Returns this pooled effect to EffectsPool 0.5 seconds after every enable but the first.
 */
using UnityEngine;

public class DingCoinEffect : MonoBehaviour {

	int times = 0;
	void OnEnable()
	{
		times++;
		if (times > 1) {
			Invoke ("DestroySelf", 0.5f);
		}
	}

	void DestroySelf()
	{
		EffectsPool._instance.DestroyDingCoinEffect (this.gameObject);
	}

}
