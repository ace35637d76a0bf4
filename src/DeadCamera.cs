using UnityEngine;

public class DeadCamera : MonoBehaviour {

	public Transform mainCameraTrans;
	// Use this for initialization
	void Start () {
		GameObject gameObject = GameObject.Find ("Main Camera");
		mainCameraTrans = gameObject.transform;
		this.gameObject.SetActive (false);
	}



	// Update is called once per frame
	void Update () {
	
	}
}
