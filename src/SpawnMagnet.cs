/*
 * Marker that places a Prop_Magnet copy at its own spot under its parent and then destroys itself;
 * the local named Enemy_KillerBlack holds the magnet.
 */
using UnityEngine;
using System.Collections;

public class SpawnMagnet : MonoBehaviour {

	private GameObject objs;

	// Use this for initialization
	void Start () {
		StartCoroutine (Spawn ());
	}
	
	IEnumerator Spawn(){
		objs = Resources.Load ("FinishedObjects/Prop_Magnet")as GameObject;
		yield return objs;
		GameObject Enemy_KillerBlack = Instantiate (objs);
		Enemy_KillerBlack.transform.SetParent (transform.parent, false);
		Enemy_KillerBlack.transform.position = transform.position;
		Enemy_KillerBlack.name = "Prop_Magnet";
		yield return Enemy_KillerBlack;
		Destroy (this.gameObject);
	}
}
