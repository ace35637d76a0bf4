/*
 * Marker that places a dici copy at its own position and rotation, then removes itself; the copy
 * stays at the scene root.
 */
using UnityEngine;
using System.Collections;

public class SpawnDIci : MonoBehaviour {
	
	private GameObject objs;
	
	// Use this for initialization
	void Start () {
		StartCoroutine (Spawn ());
	}
	
	IEnumerator Spawn(){
		objs = Resources.Load ("FinishedObjects/dici")as GameObject;
		yield return objs;
		GameObject dici = Instantiate (objs);
		dici.transform.position = transform.position;
		dici.transform.rotation = transform.rotation;
		dici.name = "dici";
		yield return dici;
		Destroy (this.gameObject);
	}
}
