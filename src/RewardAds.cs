/*
 * Runs the pre-level chest. Start decides whether to show the Daoju2 panel and, if it does, pauses
 * play. WatchMovie shows an ad with MovieSuccessed as its callback; MovieSuccessed opens the
 * chest, rolls a start reward into Reward and reveals it. Continue or Play_Skip then closes the
 * panel and resumes play.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using BaseFramework;
using GameFramework;

public class RewardAds : MonoBehaviour {

	private GameObject TouchCtrl;
	private Transform daoju2;
	
	//dif reward gameObject
	private GameObject icon_arrow,icon_coin,icon_time;
	//rewardText
	private Text rewardText;

	private GameObject icon;
	private GameObject btn_continue;
	private GameObject skip;

	private PlayerController playercontroller;
	private SkeletonAnimation animation;

	private Image adImage;
	// Use this for initialization
	void Start ()
	{
		daoju2 = transform.FindChild ("Daoju2");
		icon = daoju2.FindChild ("Icon").gameObject;
		btn_continue = daoju2.FindChild ("continue").gameObject;
		skip = daoju2.Find ("Skip").gameObject;
		//Get reward gameobject and reward text
		icon_arrow = daoju2.FindChild ("Icon/Icon/Image_arrow").gameObject;
		icon_coin = daoju2.FindChild ("Icon/Icon/Image_coin").gameObject;
		icon_time = daoju2.FindChild ("Icon/Icon/Image_time").gameObject;
		rewardText = daoju2.FindChild ("Icon/Text").GetComponent<Text> ();

		adImage = daoju2.FindChild ("Image").GetComponent<Image> ();

		TouchCtrl = GameObject.Find ("EasyTouchControlsCanvas");
		animation = daoju2.FindChild ("Button/treasurechests").GetComponent<SkeletonAnimation> ();
		playercontroller = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ();

		bool CheckIsReady = UnityForAndroid._instance.GetSiIronsourceIntersReady();

		// currentlevel is read as "row,column", and column takes only the single character after
		// the comma, so "1,2" gives row 1, column 2. A missing comma, or a non-digit in either
		// part, throws.
		string levelname = PlayerPrefs.GetString( "currentlevel" );
		int row = int.Parse(levelname.Substring(0,levelname.IndexOf(',')));
		int column = int.Parse (levelname.Substring (levelname.IndexOf (',') + 1, 1));
		// No chest is shown without a connection or a ready interstitial. None is shown for row 1,
		// columns 1 and 2.
		if (Application.internetReachability == NetworkReachability.NotReachable || !CheckIsReady) {
			return;
		}
		if (row == 1 && column < 3) {
			return;
		}
	

		// A ready native ad or a ready interstitial shows the panel and logs levelready_boxPopup.
		// The pause follows 0.2 seconds later through PauseGame.
		if (UnityForAndroid._instance.DoAndroidMethodForBack ("GetIsReadyNativeAD")
		    || UnityForAndroid._instance.GetSiIronsourceIntersReady ()) {
			UnityForAndroid._instance.CustonFullary ("levelready_boxPopup");
			daoju2.gameObject.SetActive (true);
			Invoke ("PauseGame", 0.2f);
		} else {
			UnityForAndroid._instance.ShowFBBanner ();
		}
	}

	/// <summary>
	/// Disables the touch control canvas and pauses the countdown; Continue and Play_Skip undo
	/// both.
	/// </summary>
	void PauseGame ()
	{
		TouchCtrl.SetActive (false);
		UICountDown._Instance.CountPause (true);
	}

	void PlayAnimation ()
	{
		icon.SetActive (true);
		btn_continue.SetActive (true);
	}
	
	public void WatchMovie ()
	{
		skip.SetActive (false);
		// The native ad is preferred when ready, otherwise the interstitial is used; both use
		// MovieSuccessed as the callback. Skip is hidden first.
		if (UnityForAndroid._instance.DoAndroidMethodForBack ("GetIsReadyNativeAD")) {
			Debug.Log("Unity 显示rewardnew");
			UnityForAndroid._instance.ShowNativeAd("RewardNew", MovieSuccessed);
		}else {
			Debug.Log("Unity 显示ironsource");
			UnityForAndroid._instance.ShowAD_chaping(MovieSuccessed, true, "StartReward");
		}
		//获得道具
		UnityForAndroid._instance.CustonFullary ("levelready_boxClick");
		
		SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_buttonnormal, transform.position);

	}

	void OnDestroy ()
	{
	}

	//开启宝箱
	public void MovieSuccessed ()
	{
		SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_openbox, transform.position);


		animation.state.SetAnimation (0, "open", false);
		skip.SetActive (false);
		adImage.enabled = false;
		// Range 3 limits the start reward to arrow, time or coin, so the switch below has no hp
		// case.
		Reward.startRewardType = Reward.GetRewardType(3);
		Reward.startRewardNumber = Reward.GetRewardNumber (Reward.startRewardType);
		Reward.hasStartReward = true;

		//show the reward icon
		switch(Reward.startRewardType)
		{
		case Reward.RewardType.arrow:
			icon_arrow.SetActive(true);
			break;
		case Reward.RewardType.coin:
			icon_coin.SetActive(true);
			break;
		case Reward.RewardType.time:
			icon_time.SetActive (true);
			break;
		}
		rewardText.text = Reward.startRewardNumber.ToString ();
		// The icon and the continue button appear half a second after the open animation starts.
		Invoke ("PlayAnimation", 0.5f);;
	}
	
	/// <summary>
	/// Unlike Play_Skip, this also calls SetStartReward(false) on the player. Both restore time
	/// scale, touch controls, the countdown and the banner, and both recheck the arrow button.
	/// </summary>
	public void Continue ()
	{
		SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_buttonnormal, transform.position);

		Time.timeScale = 1f;
		playercontroller.SetStartReward (false);
		daoju2.gameObject.SetActive (false);
		TouchCtrl.SetActive (true);
		UICountDown._Instance.CountPause (false);
		UnityForAndroid._instance.ShowFBBanner ();
		PlayingPanenScript._instance.CheckArrowButtonEnable();

	}
	
	public void Play_Skip ()
	{
		SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_buttonnormal, transform.position);
		Time.timeScale = 1f;
		daoju2.gameObject.SetActive (false);
		UnityForAndroid._instance.CustonFullary ("levelready_skip");
		TouchCtrl.SetActive (true);
		UICountDown._Instance.CountPause (false);
		UnityForAndroid._instance.ShowFBBanner ();
		PlayingPanenScript._instance.CheckArrowButtonEnable();
	}
}
