/*
 * A component whose Start and Update do nothing.
 */
using UnityEngine;

public class MapEditorUtils : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
