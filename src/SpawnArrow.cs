/*
 * Marker that loads the Enemy_KillerBlack prefab, puts a copy at its own position under its own
 * parent, sets the copy's TriggerKiller distance, then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class SpawnArrow : MonoBehaviour {

	private GameObject objs;

	public float triggetDistance = 18f;
	// Use this for initialization
	void Start () {
		StartCoroutine (Spawn ());
	}
	
	IEnumerator Spawn(){
		objs = Resources.Load ("FinishedObjects/Enemy_KillerBlack")as GameObject;
		yield return objs;
		GameObject Enemy_KillerBlack = Instantiate (objs);
		// Parenting comes first so that the world position set next is the one that sticks.
		Enemy_KillerBlack.transform.SetParent (transform.parent, false);
		Enemy_KillerBlack.transform.position = transform.position;
		Enemy_KillerBlack.name = "Enemy_KillerBlack";
		yield return Enemy_KillerBlack;
		// Distance is an int, so the float is truncated: 18.9 becomes 18.
		Enemy_KillerBlack.transform.FindChild ("TriggerKiller").GetComponent<GameFramework.TriggerKiller> ().Distance = (int)triggetDistance;
		Destroy (this.gameObject);
	}
}
