/*
 * Calls BackToNormalLevels on the player the first time it enters; isTriggered blocks repeats.
 */
using UnityEngine;

using GameFramework;

public class RunModel_EndScript : MonoBehaviour {

	private bool isTriggered;
	void OnTriggerEnter2D (Collider2D other)
	{
		if(other.gameObject.CompareTag ("Player") && !isTriggered)
		{
			other.transform.GetComponent<PlayerController>().BackToNormalLevels();
			isTriggered = true;
		}
		
	}

}
