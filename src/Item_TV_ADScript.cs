/*
 * A prop that reacts to the player's head touching it: the first touch plays one Spine animation
 * and effect, and the second plays another and then offers a rewarded video ad. Whether or not an
 * ad plays, FinishedMovie runs the ending animation, hides the prop, spawns beside it the reward
 * prefab chosen by daoju, and destroys the prop. Time.timeScale is set to 0 while an ad shows and
 * set back to 1 in FinishedMovie.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;

public class Item_TV_ADScript : MonoBehaviour {

	/// <summary>
	/// Selects which reward prefab FinishedMovie spawns; every value has its own case in that
	/// switch.
	/// </summary>
	public enum MyEnum{ARROW,SHOES,Magnet,Shield,HP,Mushroom};

	public MyEnum daoju;

	/// <summary>
	/// Indexes 0, 1 and 2 are switched on by the first touch, the second touch and the ending, so
	/// the array needs at least three entries.
	/// </summary>
	public GameObject[] effects;

	/// <summary>
	/// Counts PlayerHead trigger entries; only the values 1 and 2 do anything, so a third or later
	/// touch is ignored.
	/// </summary>
	int headTouchNums;

	void OnTriggerEnter2D(Collider2D collision)
	{
		Debug.Log(collision.gameObject.tag);
		if (collision.gameObject.CompareTag("PlayerHead"))
		{
			headTouchNums++;

			if (headTouchNums==1)
			{
				effects[0].SetActive(true);

				TrackEntry te = GetComponentInChildren<SkeletonAnimation>().state.SetAnimation(0, "push1", false);

				// Ending the entry at the clip's own end makes End fire once push1 finishes, which
				// hands over to the looping idle.
				te.trackEnd = te.AnimationEnd;
				
				te.End += delegate (TrackEntry a)
				{
					GetComponentInChildren<SkeletonAnimation>().state.SetAnimation(0, "push1_idle", true);
				};


			}

			if (headTouchNums==2)
			{
				effects[1].SetActive(true);

				TrackEntry te = GetComponentInChildren<SkeletonAnimation>().state.SetAnimation(0, "push2", false);

				te.trackEnd = te.AnimationEnd;
				
				te.End += delegate (TrackEntry a)
				{
					GetComponentInChildren<SkeletonAnimation>().state.SetAnimation(0, "push2_idle", true);


					Debug.Log("播放广告");


					// Runs ShowAd on a later frame, outside the Spine End callback.
					Invoke("ShowAd",0f);

				};

			 }


		}


	}

	void ShowAd()
	{
		// When no video is ready the reward is granted at once, so the player gets the item either
		// way.
		if (UnityForAndroid._instance.GetVideoAdIsReady())
		{
			// Pauses gameplay during the video; FinishedMovie restores the scale to 1 when the ad
			// callback runs.
			Time.timeScale = 0;

			UnityForAndroid._instance.ShowAds(FinishedMovie);
		}
		else
		{
			DoMissAndGiveItem(false);
			Time.timeScale = 1;
		}


	}

	void DoMissAndGiveItem(bool bol)
	{
		FinishedMovie(bol);
	}


	void FinishedMovie(bool bol)
	{

		UnityReportData.AdWallIsBroken(UiManager._instance.level_name);

		Time.timeScale = 1;

		effects[2].SetActive(true);




		TrackEntry te = GetComponentInChildren<SkeletonAnimation>().state.SetAnimation(0, "ending", false);
		// End fires at 40% of the ending clip, for example 0.4 s into a 1 s clip, so the prop
		// hides and the reward appears before the clip would finish.
		te.trackEnd = te.AnimationEnd*0.4f;
		te.End += delegate (TrackEntry a)
		{

			GetComponentInChildren<MeshRenderer>().enabled = false;


			



			switch (daoju)
			{
			case MyEnum.ARROW:
				GameObject ARROW = Instantiate(Resources.Load("FinishedObjects/ArrowItem")) as GameObject;
				// Parented to this prop's parent with local values kept, so it lands at the prop's
				// local position and is not removed by the Destroy below.
				ARROW.transform.SetParent(transform.parent, false);
				ARROW.transform.localPosition = transform.localPosition;
				ARROW.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
				// Pop-in: scale 0.6 grows to 1.2 in 0.15 s, then settles at 1 over 0.3 s; every
				// other case repeats this with its own prefab.
				ARROW.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.15f).OnComplete(
					()=>{ARROW.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);}
				);
				break;
			case MyEnum.Magnet:
				GameObject Magnet = Instantiate(Resources.Load("FinishedObjects/Prop_Magnet")) as GameObject;
				Magnet.transform.SetParent(transform.parent, false);
				Magnet.transform.localPosition = transform.localPosition;
				Magnet.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
				Magnet.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.15f).OnComplete(
					()=>{Magnet.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);}
				);
				break;
			case MyEnum.SHOES:
				GameObject SHOES = Instantiate(Resources.Load("FinishedObjects/Props_Run")) as GameObject;
				SHOES.transform.SetParent(transform.parent, false);
				SHOES.transform.localPosition = transform.localPosition;
				SHOES.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
				SHOES.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.15f).OnComplete(
					()=>{SHOES.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);}
				);
				break;
			case MyEnum.Shield:
				GameObject Shield = Instantiate(Resources.Load("FinishedObjects/FullPowerProp")) as GameObject;
				Shield.transform.SetParent(transform.parent, false);
				Shield.transform.localPosition = transform.localPosition;
				Shield.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
				Shield.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.15f).OnComplete(
					()=>{Shield.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);}
				);
				break;
			case MyEnum.HP:
				GameObject HP = Instantiate(Resources.Load("FinishedObjects/HP")) as GameObject;
				HP.transform.SetParent(transform.parent, false);
				HP.transform.localPosition = transform.localPosition;
				HP.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
					HP.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.15f).OnComplete(
						()=>{HP.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);}
					);
				break;
			case MyEnum.Mushroom:
				GameObject Mushroom = Instantiate(Resources.Load("FinishedObjects/Mushroom")) as GameObject;
				Mushroom.transform.SetParent(transform.parent, false);
				Mushroom.transform.localPosition = transform.localPosition;
				Mushroom.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
				Mushroom.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.15f).OnComplete(
					()=>{Mushroom.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);}
				);
				break;
			}

			// The 0.3 s delay is shorter than the 0.45 s pop-in, which works because the spawned
			// item is not a child of this object.
			Destroy(gameObject,0.3f);
		};






	}




}
