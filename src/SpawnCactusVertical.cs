/*
 * Marker that loads Enemy_Pipe1, places a copy at its own spot under its parent, and passes its
 * timing, speed and top flag to the MoveUpAndDown component on the Enemy_BlackPakkun child, then
 * removes itself.
 */
using UnityEngine;
using System.Collections;

public class SpawnCactusVertical : MonoBehaviour {
	
	private GameObject objs;
	
	public float oncetime = 1.0f;
	public float staytime = 2.0f;
	public float speed = 3.0f;
	public bool monsterTop = true;
	// Use this for initialization
	void Start () {
		StartCoroutine (Spawn ());
	}
	
	IEnumerator Spawn(){
		objs = Resources.Load ("FinishedObjects/Enemy_Pipe1")as GameObject;
		yield return objs;
		GameObject Enemy_Pipe1 = Instantiate (objs);
		Enemy_Pipe1.transform.SetParent (transform.parent,false);
		Enemy_Pipe1.transform.position = transform.position;
		Enemy_Pipe1.name = "Enemy_Pipe1";
		yield return Enemy_Pipe1;
		Enemy_Pipe1.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveUpAndDown> ().OnceTime = oncetime;
		Enemy_Pipe1.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveUpAndDown> ().MonsterTop = monsterTop;
		Enemy_Pipe1.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveUpAndDown> ().stayTimes = staytime;
		Enemy_Pipe1.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveUpAndDown> ().speed = speed;
		// Called last so the component already holds the marker's values; add new settings above
		// it.
		Enemy_Pipe1.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveUpAndDown> ().GetStart ();
		Destroy (this.gameObject);
	}
}
