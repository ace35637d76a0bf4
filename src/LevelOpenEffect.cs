/*
 * Destroys its object one second of scaled time after each enable; disabling the object first
 * stops the countdown.
 */
using UnityEngine;
using System.Collections;

public class LevelOpenEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable ()
	{



		StartCoroutine(Destroyself());

	}

	IEnumerator Destroyself()
	{
		
		yield return new WaitForSeconds(1);

		
		Destroy(gameObject);
		
		
	}
	
	
}
