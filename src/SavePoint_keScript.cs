/*
 * At start, replaces itself with a SavePoint prefab at the same position and parent, then destroys
 * itself.
 */
using UnityEngine;

public class SavePoint_keScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GameObject savepoint = Instantiate (Resources.Load ("FinishedObjects/SavePoint") )as GameObject;
		savepoint.transform.SetParent (transform.parent, false);
		savepoint.transform.position = transform.position;
		Destroy(gameObject);
	}
}
