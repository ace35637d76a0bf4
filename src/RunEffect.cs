/*
 * Returns itself to EffectsPool one second after each enable, so every reuse is timed afresh.
 */
using UnityEngine;


public class RunEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	void OnEnable() {
		
		Invoke("DestroySelf" , 1);
	}
	
	void DestroySelf()
	{
		EffectsPool._instance.DestroyRunEffect(this.gameObject);
	}
	// Update is called once per frame
	void Update () {
	
	}


	
}
