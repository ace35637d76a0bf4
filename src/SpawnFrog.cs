/*
 * Marker that spawns Enemy_Frog at its spot under its parent, hands waitTime and groudH to the
 * frog's AutoMoveUpToDown component, then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class SpawnFrog : MonoBehaviour {
	
	private GameObject objs;
	public int waitTime = 2;
	public int groudH = 5;
	// Use this for initialization
	void Start () {
		StartCoroutine (Spawn ());
	}
	
	IEnumerator Spawn(){
		objs = Resources.Load ("FinishedObjects/Enemies/Enemy_Frog") as GameObject;
		yield return objs;
		GameObject Enemy_Frog = Instantiate (objs);
		Enemy_Frog.transform.SetParent (transform.parent, false);
		Enemy_Frog.transform.position = transform.position;
		Enemy_Frog.name = "Enemy_Frog";
		yield return Enemy_Frog;
		// Values are copied once; the marker is gone afterwards, so only the frog's own fields
		// matter from here.
		Enemy_Frog.GetComponent<GameFramework.AutoMoveUpToDown> ().waitTime = waitTime;
		Enemy_Frog.GetComponent<GameFramework.AutoMoveUpToDown> ().groudH = groudH;
		Destroy (this.gameObject);
	}
}
