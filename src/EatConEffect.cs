using UnityEngine;

public class EatConEffect : MonoBehaviour {

	void OnEnable(){
		Invoke ("DestroySelf", 2f);
	}

	void DestroySelf()
	{
		EffectsPool._instance.DestroyEatConEffect (this.gameObject);
	}
}
