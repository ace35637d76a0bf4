using UnityEngine;

public class DeadCamera : MonoBehaviour {

	public Transform mainCameraTrans;
	// Use this for initialization
	void Start () {
		mainCameraTrans = GameObject.Find ("Main Camera").transform;
		this.gameObject.SetActive (false);
	}



	// Update is called once per frame
	void Update () {
	
	}
}
