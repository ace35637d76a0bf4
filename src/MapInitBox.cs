/*
 * A component with an empty constructor, Start and Update that perform no work.
 */
using UnityEngine;
using GameFramework;

public class MapInitBox : MonoBehaviour {

	public MapInitBox()
	{

	}

	void Start () {
		
	}
	
	void Update () {
		
	}
}
