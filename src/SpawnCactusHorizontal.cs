/*
 * Marker that loads Enemy_Pipe2, places a copy at its own spot under its parent, and hands its
 * timing, speed and side settings to the MoveLeftAndRight component on the copy's
 * Enemy_BlackPakkun child before removing itself.
 */
using UnityEngine;
using System.Collections;

public class SpawnCactusHorizontal : MonoBehaviour {

	private GameObject objs;

	public float oncetime_horizon = 1.0f;
	public float staytime_horizon = 2.0f;
	public float speed_horizon = 3.0f;
	public bool monsterLeft = true;

	// Use this for initialization
	void Start () {
		StartCoroutine (Spawn ());
	}
	
	IEnumerator Spawn(){
		objs = Resources.Load ("FinishedObjects/Enemy_Pipe2")as GameObject;
		yield return objs;
		GameObject Enemy_Pipe2 = Instantiate (objs);
		Enemy_Pipe2.transform.SetParent (transform.parent,false);
		Enemy_Pipe2.transform.position = transform.position;
		Enemy_Pipe2.name = "Enemy_Pipe2";
		yield return Enemy_Pipe2;
		// Each line looks the child up again; if Enemy_BlackPakkun is missing, FindChild returns
		// null and the call throws.
		Enemy_Pipe2.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveLeftAndRight> ().OnceTime = oncetime_horizon;
		Enemy_Pipe2.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveLeftAndRight> ().MonsterLeft = monsterLeft;
		Enemy_Pipe2.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveLeftAndRight> ().stayTimes = staytime_horizon;
		Enemy_Pipe2.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveLeftAndRight> ().speed = speed_horizon;
		// GetStart runs only after all four values are copied, so any new setting must be assigned
		// above this line.
		Enemy_Pipe2.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveLeftAndRight> ().GetStart ();
		Destroy (this.gameObject);
	}
}
