/*
 * On start, logs loading_pressToStart and calls ReCam(0). It copies the sibling LevelOptions/Text
 * into the child TextWorld, then activates gams entries one by one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Spine.Unity;
using BaseFramework;
using GameFramework;

public class RunEffMaker : MonoBehaviour {

	public GameObject[] gams;
	
	private float time = 0.5f;
	Text textworld;



	// Use this for initialization
	void Start () {

		UnityForAndroid._instance.CustonFullary("loading_pressToStart");	
		
		UiManager._instance.ReCam(0);
			
		StartCoroutine(DoRunEffect());
		

		textworld = transform.FindChild ("TextWorld").GetComponent<Text> ();
		textworld.text = transform.parent.FindChild ("LevelOptions").FindChild("Text").GetComponent<Text>().text;
	}


	
	IEnumerator DoRunEffect()
	{
		
		yield return new WaitForSeconds(0.3f);
		// gams needs at least three entries; they appear at 0.3, 0.6 and 0.9 seconds.
		gams[0].SetActive(true);
		yield return new WaitForSeconds(0.3f);
		gams[1].SetActive(true);
		yield return new WaitForSeconds(0.3f);
		gams[2].SetActive(true);

	}
}
