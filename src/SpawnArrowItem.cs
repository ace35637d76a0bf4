/*
 * Marker that swaps itself for the arrow pickup prefab whose name ends in ArrowCounts, then copies
 * that count onto the pickup's ArrowItemScripts.
 */
using UnityEngine;
using System.Collections;

public class SpawnArrowItem : MonoBehaviour {

	private GameObject objs;

	public int ArrowCounts = 1;

	// Use this for initialization
	void Start () {
		// Only 1 and 5 have prefabs here; any other value spawns nothing and the marker stays,
		// since it is destroyed only at the end of Spawn.
		if (ArrowCounts == 1 || ArrowCounts == 5) {
			StartCoroutine (Spawn ());
		}

	}
	
	IEnumerator Spawn(){
		objs = Resources.Load ("FinishedObjects/ArrowItem_"+ArrowCounts) as GameObject;
		yield return objs;
		GameObject ArrowItem = Instantiate (objs);
		ArrowItem.transform.SetParent (transform.parent, false);
		ArrowItem.transform.position = transform.position;
		ArrowItem.name = "ArrowItem_"+ArrowCounts;
		yield return ArrowItem;
		ArrowItem.GetComponent<ArrowItemScripts> ().ArrowCounts = ArrowCounts;
		Destroy (this.gameObject);
	}
}
