/*
 * Does nothing yet: both Unity hooks are empty.
 */
using UnityEngine;
public class PlayerSpawnTimer : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
