/*
 * Marker that replaces itself with the single ArrowItem prefab and writes its own ArrowCounts onto
 * it, so one prefab serves every count.
 */
using UnityEngine;
using System.Collections;

public class SpawnArrowScript : MonoBehaviour {

	private GameObject objs;
	public int ArrowCounts = 3;
	// Use this for initialization
	void Start () {
		StartCoroutine (Spawn ());
	}
	
	IEnumerator Spawn(){
		objs = Resources.Load ("FinishedObjects/ArrowItem") as GameObject;
		// Yielding a plain object just makes the coroutine wait one frame before continuing.
		yield return objs;
		GameObject ArrowItem = Instantiate (objs);
		ArrowItem.transform.SetParent (transform.parent,false);
		ArrowItem.transform.position = transform.position;
		ArrowItem.name = "ArrowItem";
		yield return ArrowItem;
		ArrowItem.GetComponent<ArrowItemScripts> ().ArrowCounts = ArrowCounts;
		Destroy (this.gameObject);
	}
}
