/*
 * Marks a checkpoint. On the first player contact it spawns the save point2 effect as a child half
 * a unit above and plays the animation clip. It also passes a point two units above itself to
 * SetSavePoint, shows the saved text for two seconds and plays the checkpoint sound.
 */
using UnityEngine;
using Spine.Unity;
using BaseFramework;
using GameFramework;

public class SavePoint : MonoBehaviour {

	private GameObject effect;
	private SkeletonAnimation animation;
	private GameObject save;


	private UnityEngine.UI.Text savetext;

	private bool cantrigger = true;

	// Use this for initialization
	void Start () {
		animation = transform.FindChild ("duihao").GetComponent<SkeletonAnimation> ();
		animation.state.SetAnimation (0, "daiji", false);
		effect = Resources.Load ("EffectPool/save point2")as GameObject;
		save = GameObject.Find ("Canvas/UI/saved");
		savetext = save.GetComponent<UnityEngine.UI.Text>();
	}
	
	void OnTriggerEnter2D (Collider2D other)
	{

		if(other.gameObject.CompareTag ("Player") && cantrigger)
		{
			GameObject effect1 = Instantiate(effect);
			effect1.transform.position = transform.position + new Vector3(0 , 0.5f , 0);
					effect1.transform.SetParent (transform);
			animation.state.SetAnimation (0, "animation", false);
			other.gameObject.GetComponent<PlayerController> ().SetSavePoint (transform.position + new Vector3(0 , 2 , 0));
			if(cantrigger)
			{
				savetext.enabled = true;
			    Invoke("SetSaveText", 2);
			}

			// Cleared after the first contact, so later entries do nothing.
			cantrigger = false;
		    SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_checkPoint, transform.position);
		}	
	}

	void SetSaveText()
	{
		savetext.enabled = false;
	}
}
