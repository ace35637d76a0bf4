/*
 * Marker for an ad-reward item: if a video ad is ready it spawns Item_TV_AD here with the chosen
 * daoju, otherwise it just removes itself.
 */
using UnityEngine;
using System.Collections;

public class SpawnTV : MonoBehaviour {

	private GameObject objs;

	public Item_TV_ADScript.MyEnum daoju;

	// Use this for initialization
	void Start () {
		// Checked once in Start; an ad that becomes ready later does not bring the item back.
		if (UnityForAndroid._instance.GetVideoAdIsReady ()) {
			StartCoroutine (Spawn ());
		} else {
			Destroy (this.gameObject);
		}
	}
	
	IEnumerator Spawn(){
			objs = Resources.Load ("FinishedObjects/Item_TV_AD")as GameObject;
			yield return objs;
			GameObject dici = Instantiate (objs);
			dici.transform.SetParent(transform.parent, false);
			dici.transform.position = transform.position;
			dici.name = "TV";
			dici.GetComponent<Item_TV_ADScript>().daoju = daoju;
			yield return dici;
			Destroy (this.gameObject);
	}
}
