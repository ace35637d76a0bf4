using UnityEngine;
using DG.Tweening;
using BaseFramework;
using GameFramework;


[ExecuteInEditMode]
public class EditorLine : MonoBehaviour {

	public int[] Y_distance;

	private LineRenderer[] linerenders;


	public EditorLine(){
	}

	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

}
