/*
 * Runs the level-complete screen. Start reports the win to the Android bridge and to analytics,
 * reads the coins and the three middle pickups gathered in play, saves the best pickup mask for
 * the level and schedules the reveal animations. If no video ad is ready, DoMovie4 counts the
 * level coins up and flies eight coin sprites into the wallet, then calls DoMovie5 to scale in the
 * buttons; if an ad is ready, DoMovie5 runs at once. The tweens go into tweenList, so a tap in
 * Update can kill them and jump to the final totals. Win_Play and Win_Play_go save the level as
 * passed and load scene 0, while the ad callbacks open gift panels that pay out coins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using GameFramework;
using BaseFramework;

public class WinScript : MonoBehaviour {
	
	/// <summary>
	/// Copied from UiManager in Start; the next-level paths go on only when it is non-null, and
	/// they invoke it after the closing tween ends.
	/// </summary>
	Action win_play;
	/// <summary>
	/// Holds the level key last given to SetLvevl.
	/// </summary>
	string str;

	public GameObject player;
	public PlayerController playerController;

	Transform numbers;
	public GameObject rewardPanel;
	Text levelCoinsText;
	Image Image;

	Transform button;
	Transform videoButton;

	Text videoButtonText;
	Text textcons;
	/// <summary>
	/// Wallet balance read in Start before any award. Final totals are shown as this plus the level
	/// coins, so they don't depend on the step-by-step text updates.
	/// </summary>
	int priConNum;
	/// <summary>
	/// Coin counts from PlayingPanenScript; only element 0, the coins gathered this level, is read
	/// here.
	/// </summary>
	int[] iss = new int[3];
	Transform fengexian;


	/// <summary>
	/// Set when the DoMovie4 fly-in credits the coins, so a later tap in Update doesn't credit them
	/// again.
	/// </summary>
	bool coinIsAdd;

	/// <summary>
	/// 1 on levels "1,1" and "1,2", 3 on every other level; below 2 the next button waits 3 seconds
	/// before scaling in.
	/// </summary>
	int firstNum;
	/// <summary>
	/// Flags for the three middle pickups; index i is worth bit 1, 2 or 4 in the saved mask.
	/// </summary>
	bool[] eatmidcoins = new bool[] { false, false, false };
	Tweener tween;
	/// <summary>
	/// Set by DoMovie5 or by the first tap; once it is set, Update ignores further taps.
	/// </summary>
	bool isadded;
	/// <summary>
	/// Set by the tap. The count tween then kills itself when it starts, and killed coin tweens
	/// destroy their sprites.
	/// </summary>
	bool isfinish;
	bool isDoubleCoin;
	bool hasWatchedVideo;
	/// <summary>
	/// Collects the scheduled tweens so that Update can kill them all in one pass.
	/// </summary>
	List<Tweener> tweenList = new List<Tweener>();
	bool canClick = true;
	bool iscanshowChaping = true;
	void Start () {
		UnityForAndroid._instance.HideBanner ();
		UnityForAndroid._instance.WinOut ();
		UnityForAndroid._instance.CustonFullarys ("win_time",UiManager._instance.level_name+","+UICountDown._Instance.GetNestTime().ToString());
		if (!UnityForAndroid._instance.GetVideoAdIsReady ()) {
			UnityForAndroid._instance.WinMovieNotReady ();
		} else {
			PlayerData.SetADVIDEOOutTimes ();
		}
		UnityForAndroid._instance.CloseFBBanner ();
		PlayerData.Pingfen_Win();
		SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_win, this.transform.position, 0.5f);
		SoundManager.GetInstance().ChangeBgMusic(null);
		win_play = UiManager._instance.Win_Play;
		// The "died" key makes LevelPass fire only on the first clear of a level; the "die" count
		// defaults to 1.
		if (PlayerPrefs.GetInt(UiManager._instance.level_name+"died",0)==0) {
			UnityForAndroid._instance.LevelPass( UiManager._instance.level_name+","+PlayerPrefs.GetInt(UiManager._instance.level_name+"die",1));
			PlayerPrefs.SetInt(UiManager._instance.level_name+"died",1);
		}
		player = GameObject.Find ("Player");
		playerController = player.GetComponent<PlayerController> ();
		iss = PlayingPanenScript._instance.GetConsEatNum ();
		UnityReportData.WinCoins (UiManager._instance.level_name, iss[0]+string.Empty);

		eatmidcoins = PlayingPanenScript._instance.GetMiddleCoinEatNum ();
		numbers = transform.FindChild ("Win").FindChild ("numbers");
		levelCoinsText = numbers.FindChild ("8").GetComponent<Text>();
		Image = transform.FindChild ("Win").FindChild ("Image").GetComponent<Image> ();
		button = transform.FindChild ("Win").FindChild ("button");
		videoButton = transform.FindChild ("Win").FindChild ("videoButton");
		string currentLevelString = PlayerPrefs.GetString ("currentlevel");
		if (currentLevelString!="1,1"&&currentLevelString!="1,2") {
			videoButton.gameObject.SetActive (false);
			firstNum = 3;

		} else {
			firstNum = 1;
		}
		if (firstNum>=2) {
			button.localScale = new Vector3 (1, 1, 1);
		}

		// With an ad ready, the coin count row is hidden; otherwise the pickup display is enlarged
		// and shifted down and left.
		if (UnityForAndroid._instance.GetVideoAdIsReady ()) {
			Image.gameObject.SetActive (false);
			numbers.gameObject.SetActive (false);
		} else {
			transform.FindChild ("Diamond").localScale = new Vector3 (1.2f, 1.2f, 1.2f);
			transform.FindChild ("Diamond").DOBlendableLocalMoveBy (new Vector3 (-10, -40, 0), 0.1f);
			transform.FindChild ("Diamond_bac").localScale = new Vector3 (1.2f, 1.2f, 1.2f);
			transform.FindChild ("Diamond_bac").DOBlendableLocalMoveBy (new Vector3 (-10, -40, 0), 0.1f);
		}
		videoButton.GetComponent<Button> ().interactable = true;


		if (!UnityForAndroid._instance.GetVideoAdIsReady()) {
			UnityForAndroid._instance.CustonFullary ("ad_lose_gonotready");
			videoButton.gameObject.SetActive (false);
		}
		textcons = transform.FindChild ("Win").FindChild ("ConBac").FindChild ("Text").GetComponent<Text>();
		textcons.text = PlayerData.GetHaveCons().ToString();


		fengexian = transform.FindChild ("Win").FindChild ("Fengexian");
		priConNum = PlayerData.GetHaveCons ();
		Invoke ("DoMoviefengexian",1.6f);
		// With no ad, DoMovie4 starts at 2 seconds and calls DoMovie5 itself when its count ends.
		if (!UnityForAndroid._instance.GetVideoAdIsReady()) {
			Invoke ("DoMovie4",2);
		} else {
			Invoke ("DoMovie5", 0);
		}

		Animator[] an1 = transform.FindChild ("Win/xingxing").GetComponentsInChildren<Animator> ();
		Animator[] an2 = transform.FindChild ("Win").FindChild ("xingxings").GetComponentsInChildren<Animator> ();
		StartCoroutine (XingxingMovie (an1, an2));

		// Builds a bitmask of the pickups: for example, pickups 0 and 2 give 1 + 4 = 5.
		int num = 0;
		for (int i = 0; i < 3; i++) {
			if (eatmidcoins[i]) {
				StartCoroutine (EatedBaoshiEffect(transform,i));
				switch (i) {
				case 0:
					num = num + 1;
					break;
				case 1:
					num = num + 2;
					break;
				case 2:
					num = num + 4;
					break;
				default:
					num = 0;
					break;
				}
			}
		}

		// Counts the set bits among the low three of the stored mask and of the new mask, and
		// saves the new mask only if it has at least as many pickups. Stored 3 (two bits) against
		// new 4 (one bit) keeps 3; against new 5 (two bits), 5 is saved.
		int numOld = PlayerPrefs.GetInt(currentLevelString+"Diamonds",0);
		int numTrue=0;
		int numNew=0;
		int numIfNew = num;
		for(int i=0;i<3;i++)
		{
			if((1&numOld)>0)
			{
				numTrue++;
			}
			numOld = numOld >>1;
		}
		for(int i=0;i<3;i++)
		{
			if((1&numIfNew)>0)
			{
				numNew++;
			}
			numIfNew = numIfNew >>1;
		}
		if (numNew>=numTrue) {
			PlayerPrefs.SetInt (currentLevelString + "Diamonds", num);
		}

		UICountDown._Instance.canstopTime = true;
	}

	/// <summary>
	/// Reveals pickup image Image_(i+1) with a sound at 1.0, 1.6 or 2.2 seconds for i = 0, 1, 2.
	/// </summary>
	IEnumerator EatedBaoshiEffect(Transform trans,int i){
		yield return new WaitForSeconds (i * 0.6f+1.0f);
		SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_winStar, this.transform.position, 1);
		transform.FindChild ("Diamond").FindChild ("Image_" + (i + 1)).gameObject.SetActive (true);
	}

	/// <summary>
	/// Enables two star animators from each group in sequence; each array needs at least two
	/// entries.
	/// </summary>
	IEnumerator XingxingMovie(Animator[] an1,Animator[] an2){
		yield return new WaitForSeconds (0.2f);
		an1 [0].enabled = true;
		yield return new WaitForSeconds (0.1f);
		an1 [1].enabled = true;
		yield return new WaitForSeconds (0.15f);
		an2 [0].enabled = true;
		yield return new WaitForSeconds (0.1f);
		an2 [1].enabled = true;
	}

	/// <summary>
	/// Slides the divider to local x 0 at 1.6 seconds and registers the tween for skipping.
	/// </summary>
	void DoMoviefengexian(){
		Tweener tw1 = fengexian.DOLocalMoveX (0, 0.2f);
		tweenList.Add (tw1);
	}

	/// <summary>
	/// After a 0.5 s delay, counts from 0 to the level coins over 1.5 s. When the count ends, it
	/// spawns eight coin sprites; each arrival adds ceil(coins × 0.05) to the wallet text, and the
	/// eighth arrival credits the real coins. For 50 coins each arrival adds 3, so the text rises
	/// by 24, then the eighth resets it to priConNum + 50.
	/// </summary>
	public void DoMovie4() {
		Image.GetComponent<Image> ().enabled = true;
		if (!isfinish) {
			Image.transform.localScale = new Vector3 (10, 10, 10);
		}
		Image.GetComponent<Animator> ().SetBool ("move",true);
		int shownCoins = 0;
		// The getter and setter close over the local shownCoins, and OnUpdate writes it
		// zero-padded into the level coin text.
		tween = DOTween.To (() => {
			return shownCoins;
		}, (x) => {
			shownCoins = x;
		}, iss[0], 1.5f).OnStart (delegate {
			// If a tap has already ended the screen, the delayed tween kills itself as soon as it
			// starts.
			if (isfinish) {
				tween.Kill ();
			}
		}).OnUpdate (delegate {
			levelCoinsText.text = GetThreeS(shownCoins).ToString ();
		}).SetDelay (0.5f).OnComplete(delegate {
			int n = 0;
			int n1=0;
			for (int i = 0; i < 8; i++) {
				GameObject jinbi = (GameObject)Instantiate (Resources.Load ("UI_Items/jinbiFly"));
				jinbi.transform.SetParent (transform, false);
				jinbi.transform.localPosition = new Vector3 (820, 517, 0);
				// The 0.1 s move to the same spot acts only as a timer, staggered by 0.06 × i; the
				// real flight starts in its callback.
				Tweener tw1=jinbi.transform.DOLocalMove (new Vector3 (820, 517, 0), 0.1f).OnComplete(delegate {
					// n++ gives each path an extra 0.05 s delay in the order the timers finish;
					// waypoint 6 is where the coin is counted and destroyed.
					jinbi.transform.DOLocalPath (GetVe3Path (jinbi.transform.localPosition, new Vector3 (1446, 963, 0)), 1, PathType.Linear,PathMode.Sideways2D,10).SetDelay(0.05f*n++).OnWaypointChange(delegate(int callnum){
						if(callnum==6){
							n1++;
							textcons.text = (Mathf.CeilToInt(iss[0]*0.05f)+int.Parse(textcons.text)).ToString();
							SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_coinget, this.transform.position, 0.5f);

							Destroy(jinbi.gameObject);
							if(n1==8){
								PlayerData.AddCoins(iss[0]);
								coinIsAdd = true;
								textcons.text = (Mathf.CeilToInt(iss[0]*1)+priConNum).ToString();
							}
						}
					});
				});
				// When a tap kills this timer, its sprite is destroyed so no coins are left stuck
				// on screen.
				tw1.OnKill (delegate {
					if (isfinish) {
						Destroy (jinbi.gameObject);
					}
				});
				tw1.SetDelay (0.06f * i);

				tweenList.Add (tw1);
			}
			Invoke ("DoMovie5", 0);
		});
		tweenList.Add (tween);
	}

	/// <summary>
	/// Spawns eight coin sprites 0.1 s apart, parented to the panel, without moving them.
	/// </summary>
	IEnumerator MakeCoins(){
		int n = 0;
		while (n<8) {
			yield return new WaitForSeconds(0.1f);
			GameObject jinbi = (GameObject)Instantiate (Resources.Load ("UI_Items/jinbiFly"));
			jinbi.transform.SetParent (transform, false);
			n++;
		}
	}

	/// <summary>
	/// Scales in the next button, 3 seconds later on the first two levels. It also scales the video
	/// button to 0.8 when an ad is ready, then starts each button's own DOTweenAnimation.
	/// </summary>
	public void DoMovie5() {
		if (firstNum < 2) {
			Tweener tw1 = button.DOScale (new Vector3 (1, 1, 1), 0.5f).SetEase (Ease.OutBack).OnComplete (delegate {
				button.GetComponent<DOTweenAnimation> ().DOPlay ();
			}).SetDelay (3);
			tweenList.Add (tw1);
		
		} else {
			Tweener tw1 = button.DOScale (new Vector3 (1, 1, 1), 0.5f).SetEase (Ease.OutBack).OnComplete (delegate {
				button.GetComponent<DOTweenAnimation> ().DOPlay ();
			});
			tweenList.Add (tw1);
		}

		isadded = true;
		if (UnityForAndroid._instance.GetVideoAdIsReady()) {
			Tweener tw2 = videoButton.DOScale (new Vector3 (0.8f, 0.8f, 0.8f), 0.5f).SetEase (Ease.OutBack).OnComplete (delegate {
				videoButton.GetComponent<DOTweenAnimation> ().DOPlay ();
			});
			tweenList.Add (tw2);
		}

	}

	/// <summary>
	/// The first press before DoMovie5 has run skips the reveal: it kills the tweens, credits the
	/// coins unless coinIsAdd is already set, and shows the final numbers.
	/// </summary>
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			if(isadded){
				return;
			}
			isadded = true;
			isfinish = true;
			if (isfinish&&tweenList.Count>0) {
				for(int i=0;i<tweenList.Count;i++)
				{
					tweenList [i].Kill ();
				}
			}
			if (!coinIsAdd) {
				PlayerData.AddCoins (iss [0]);
			}
			textcons.text = GetThreeS(iss[0]+priConNum).ToString();
			levelCoinsText.text = GetThreeS(iss[0]).ToString();
			if (!UnityForAndroid._instance.GetVideoAdIsReady()) {
				button.localScale = new Vector3 (1, 1, 1);
			} else {
				// With an ad ready, the next button appears only after 2 seconds, through
				// NestButton.
				StartCoroutine (NestButton());
				videoButton.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
				videoButton.GetComponent<DOTweenAnimation> ().DOPlay ();
			}

			textcons.text = (Mathf.CeilToInt(iss[0]*1)+priConNum).ToString();
			Image.GetComponent<Image> ().enabled = true;
			Image.GetComponent<Animator> ().enabled = false;
			Image.transform.localScale = new Vector3 (1, 1, 1);

		}
	}

	IEnumerator NestButton(){
		yield return new WaitForSeconds (2);
		button.transform.localScale = new Vector3 (1, 1, 1);
	}

	/// <summary>
	/// Saves the level key and passes it with the serialized config to PlayerData.
	/// </summary>
	public void SetLvevl(string str,string st) {
		this.str = str;
		PlayerData.PlayAndFinishLevel (str, st);
	}

	/// <summary>
	/// With an ad ready, this opens the gift2 panel in place of leaving. It moves textcons onto
	/// gift2's counter and flies the coins in through FlyJinBi. Otherwise it does the same as
	/// Win_Play_go.
	/// </summary>
	public void Win_Play() {
		if (!canClick) {
			return;
		}
		if (UnityForAndroid._instance.GetVideoAdIsReady()) {
			//视频
			transform.FindChild ("gift2").gameObject.SetActive (true); 
			Destroy (textcons.gameObject);
			textcons = transform.FindChild ("gift2").FindChild ("ConBac").FindChild ("Text").GetComponent<Text>();
			textcons.text = PlayerData.GetHaveCons().ToString();
			transform.FindChild ("gift2").FindChild ("Icon").FindChild ("Text").GetComponent<Text> ().text = iss [0].ToString();
			transform.FindChild ("gift2").FindChild ("Button").FindChild ("Text_addCoin").GetComponent<Text> ().text = "+ "+iss[0];
			transform.FindChild ("Win").gameObject.SetActive (false);
			UnityReportData.WinPopupGift (UiManager._instance.level_name);

			FlyJinBi ();
		} else {
			//无视频
			UnityReportData.WinPopupGiftAdNotReady ();
			Resources.UnloadUnusedAssets ();
			GC.Collect ();


			// The interstitial shows only if no video was watched on this screen.
			if (!hasWatchedVideo) {
				UnityForAndroid._instance.ShowChapingByAndroid ("GameOver");
			}

			UnityForAndroid._instance.CustonFullarys ("win_btn_next",UiManager._instance.level_name);
			UnityForAndroid._instance.WinContinue ();
			if (win_play != null) {
				SoundManager.GetInstance ().PlayClipAtPoint (SoundGame.GetInstance ().sfx_buttonnormal, this.transform.position, 1);

				DontUnLoadScript.isFromGame = true;
				// The level key is rebuilt from the first two comma-separated parts of level_name,
				// so the name needs at least two parts.
				string [] strArray = UiManager._instance.level_name.Split(new char[]{','});
				LvevlSelectScript.LevelConfig levelConfig = new LvevlSelectScript.LevelConfig ();
				levelConfig.getcons = PlayingPanenScript._instance.GetConsEatNum () [0];
				levelConfig.isThrough = true;
				SetLvevl (strArray[0]+","+strArray[1],DoClass.ToStringWithCon (levelConfig));
			
				// The 0.2 s scale tween only delays the exit; its callback resets the coin count,
				// ends the game and loads scene 0.
				transform.DOScale (new Vector3 (1, 1, 1), 0.2f).OnComplete (delegate {
					win_play.Invoke ();
					PlayingPanenScript._instance.ResetConsNum ();
					UiManager._instance.EndGame ();
					UnityForAndroid._instance.CloseFBBanner ();
					SceneManager.LoadSceneAsync (0);
				});
			}
		}
	}

	/// <summary>
	/// Leaves for the level select without the gift panel, saving the level as passed with this
	/// level's coins.
	/// </summary>
	public void Win_Play_go() {
		if (!canClick) {
			return;
		}
	
		Resources.UnloadUnusedAssets ();
		GC.Collect ();


		if (!hasWatchedVideo) {
			UnityForAndroid._instance.ShowChapingByAndroid ("GameOver");
		}

		UnityForAndroid._instance.CustonFullarys ("win_btn_next",UiManager._instance.level_name);
		UnityForAndroid._instance.WinContinue ();
		if (win_play != null) {
			SoundManager.GetInstance ().PlayClipAtPoint (SoundGame.GetInstance ().sfx_buttonnormal, this.transform.position, 1);

			DontUnLoadScript.isFromGame = true;
			string [] strArray = UiManager._instance.level_name.Split(new char[]{','});
			LvevlSelectScript.LevelConfig levelConfig = new LvevlSelectScript.LevelConfig ();
			levelConfig.getcons = PlayingPanenScript._instance.GetConsEatNum () [0];
			levelConfig.isThrough = true;
			SetLvevl (strArray[0]+","+strArray[1],DoClass.ToStringWithCon (levelConfig));

			transform.DOScale (new Vector3 (1, 1, 1), 0.2f).OnComplete (delegate {
				win_play.Invoke ();
				PlayingPanenScript._instance.ResetConsNum ();
				UiManager._instance.EndGame ();
				UnityForAndroid._instance.CloseFBBanner ();
				SceneManager.LoadSceneAsync (0);
			});
		}
	
	}

	/// <summary>
	/// The isDoubleCoin guard lets the ad be requested only once per screen.
	/// </summary>
	public void DoubleCoinClick() {
		if (isDoubleCoin) {
			return;
		}
		isDoubleCoin = true;


		UnityForAndroid._instance.ShowAds (MovieSuccessForGift2Panel);
		UnityReportData.WinPopupGiftAd (UiManager._instance.level_name);
	}

	/// <summary>
	/// Marks the video as watched before the ad plays, so a later next click skips the
	/// interstitial.
	/// </summary>
	public void Win_WatchVideo() {
		canClick = true;
		hasWatchedVideo = true;
		UnityForAndroid._instance.ShowAds (MovieSuccessed);
		UnityForAndroid._instance.CustonFullary ("win_btn_goAD");
	}

	void OnDestroy(){
	}

	/// <summary>
	/// Ad callback: closes gift2, opens the reward panel, hands it the same coin array and removes
	/// the current wallet text.
	/// </summary>
	public void MovieSuccessed(bool bol) {
		UnityReportData.WinPopupGiftAdPlayed ();
		canClick = true;

		transform.FindChild ("gift2").gameObject.SetActive (false);


		rewardPanel.SetActive (true);
		rewardPanel.GetComponent<RewardFor2> ().iss = iss;
		Destroy(textcons.gameObject);
	}

	/// <summary>
	/// Ad callback for gift2: opens gift1, moves textcons onto its counter and flies eight coins
	/// in. After the eighth arrival it credits iss[0] and shows priConNum plus twice iss[0].
	/// </summary>
	void MovieSuccessForGift2Panel(bool bol) {
		UnityReportData.WinPopupGiftAdPlayed ();
		canClick = true;
		transform.FindChild ("gift2").gameObject.SetActive (false);
		transform.FindChild ("gift1").gameObject.SetActive (true);
		transform.FindChild ("gift1").FindChild ("Icon").FindChild ("Text").GetComponent<Text> ().text = iss [0]+string.Empty;
		transform.FindChild ("gift1").FindChild ("Text").GetComponent<Text> ().text = "This gift is for you";
		textcons = transform.FindChild ("gift1").FindChild ("ConBac").FindChild ("Text").GetComponent<Text>();
		textcons.text = PlayerData.GetHaveCons().ToString();
		transform.FindChild ("Diamond").gameObject.SetActive(false);
		hasWatchedVideo = true;
		iscanshowChaping = false;

		videoButton.gameObject.SetActive (false);

		int n = 0;
		int n1=0;
		for (int i = 0; i < 8; i++) {
			GameObject jinbi = (GameObject)Instantiate (Resources.Load ("UI_Items/jinbiFly"));
			jinbi.transform.SetParent (transform, false);
			jinbi.transform.localPosition = new Vector3 (820, 517, 0);
			jinbi.transform.DOLocalMove (new Vector3 (820, 517, 0), 0.1f).OnComplete(delegate {
				jinbi.transform.DOLocalPath (GetVe3Path (jinbi.transform.localPosition, new Vector3 (1446, 963, 0)), 1, PathType.CatmullRom,PathMode.Sideways2D,10).SetDelay(0.05f*n++).OnWaypointChange(delegate(int callnum){
					if(callnum==6){
						n1++;
						textcons.text = (Mathf.CeilToInt(iss[0]*0.05f)+int.Parse(textcons.text)).ToString();
						SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_coinget, this.transform.position, 0.5f);

						Destroy(jinbi.gameObject);
						if(n1==8){
							PlayerData.AddCoins(iss[0]);
							textcons.text = (Mathf.CeilToInt(iss[0]*2)+priConNum).ToString();
						}
					}
				});
			});
		}

		UnityForAndroid._instance.CustonFullary ("win_btn_goAdPlayed");
	}


	//视频
	void FlyJinBi(){
		
		// Runs the gift2 fly-in, crediting iss[0] once after all eight coins arrive; it then
		// scales in gift2's close button.
		transform.FindChild ("Diamond").gameObject.SetActive(false);
		hasWatchedVideo = true;
		iscanshowChaping = false;

		videoButton.gameObject.SetActive (false);

		int n = 0;
		int n1=0;
		for (int i = 0; i < 8; i++) {
			GameObject jinbi = (GameObject)Instantiate (Resources.Load ("UI_Items/jinbiFly"));
			jinbi.transform.SetParent (transform, false);
			jinbi.transform.localPosition = new Vector3 (820, 517, 0);
			jinbi.transform.DOLocalMove (new Vector3 (820, 517, 0), 0.1f).OnComplete(delegate {
				jinbi.transform.DOLocalPath (GetVe3Path (jinbi.transform.localPosition, new Vector3 (1446, 963, 0)), 1, PathType.CatmullRom,PathMode.Sideways2D,10).SetDelay(0.05f*n++).OnWaypointChange(delegate(int callnum){
					if(callnum==6){
						n1++;
						textcons.text = (Mathf.CeilToInt(iss[0]*0.05f)+int.Parse(textcons.text)).ToString();
						SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_coinget, this.transform.position, 0.5f);

						Destroy(jinbi.gameObject);
						if(n1==8){
							PlayerData.AddCoins(iss[0]);
							textcons.text = (Mathf.CeilToInt(iss[0]*1)+priConNum).ToString();
							transform.FindChild("gift2").FindChild("closebutton").DOScale (new Vector3 (1, 1, 1), 0.2f);
						}
					}
				});
			});
		}
	}


	/// <summary>
	/// Pads to three digits: 7 gives "007", 42 gives "042", and 123 or more is left unchanged.
	/// </summary>
	string GetThreeS(int num) {
		string st;
		if (num < 10) {
			st = "00" + num;
		} else if (10 <= num && num <= 99) {
			st = "0" + num;
		} else {
			st = num+string.Empty;
		}
		return st;
	}

	/// <summary>
	/// Builds six waypoints, with x stepping from 900 to 1300 and y rising in fifths of the gap.
	/// From y 517 to 963 the step is 89.2, giving 606.2, 695.4, 784.6, 873.8 and 963, and then the
	/// target itself.
	/// </summary>
	Vector3[] GetVe3Path(Vector3 ve1,Vector3 tarpos){
		float cha = (tarpos.y - ve1.y) / 5;
		Vector3[] ve = new Vector3[6];
		ve[0] = new Vector3 (900, ve1.y+cha, 0);
		ve[1] = new Vector3 (1000, ve[0].y+cha, 0);
		ve[2] = new Vector3 (1100, ve[1].y+cha, 0);
		ve[3] = new Vector3 (1200, ve[2].y+cha, 0);
		ve[4] = new Vector3 (1300, ve[3].y+cha, 0);
		ve[5] = tarpos;
		return ve;
	}

	/// <summary>
	/// Leaves the gift panel without saving: it resets the coin count, ends the game and loads
	/// scene 0.
	/// </summary>
	public void CloseButtonClick() {
		PlayingPanenScript._instance.ResetConsNum ();
		UiManager._instance.EndGame ();
		UnityForAndroid._instance.CloseFBBanner ();
		SceneManager.LoadSceneAsync (0);
	}
}
