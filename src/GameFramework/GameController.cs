/*
 * Builds the playable map for the level saved under the currentlevel preference and tracks
 * progress inside that level. Awake lays sublevel prefabs end to end under one Maps root, keeping
 * the next free x position in maplength, while coroutines place reward sublevels in a separate run
 * starting at x = 500. The level named "0,0" instead starts a guided tutorial: SessionCount counts
 * successful moves per task, InitNewGuideSession appends the next tutorial segment and
 * InitEndSublevel closes the run. Start subscribes to Win and PlayerEatFruit; a win, like a failed
 * death, ends through EndGameCoroutine, which raises EndGame with the fruit total.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BaseFramework;
using UnityEngine.SceneManagement;
using CreativeSpore.SuperTilemapEditor;

namespace GameFramework
{
    public class GameController : MonoBehaviour
	{
        public int coin;
        public int fruit;
        private List<CheckPoint> checkPoints;
        public int currentCheckPointIndex = -1;
		public GameObject player;
		public PlayerController PlayerController;
        private int fruitAtCheckPoint;
        private GameObject mapTempObj;
        public Dictionary<string, Level> levescon;
        /// <summary>
        /// Holds the reward-level config after MakeRewardLevels, then is overwritten in Awake with
        /// the current level's config.
        /// </summary>
        public Level lel;
        GameObject maps;
        //引导关卡控制
        public bool isGuideMode = false;
        public bool isGuideFinish = false;
        /// <summary>
        /// Index of the tutorial task currently laid out; SessionCount only counts moves whose task
        /// id equals it.
        /// </summary>
        int sessionCountsIndex = 0;
        /// <summary>
        /// Successful-move counts for the five tutorial tasks; a task finishes when its count
        /// reaches 3.
        /// </summary>
        int[] sessionCounts = new int[5] {0,0,0,0,0};
        bool[] sessionFinished = new bool[5] {false,false,false,false,false};
        Vector3 birthPoint;
        /// <summary>
        /// Running right edge of the main map on x, starting at 0; each segment adds its tilemap
        /// width minus a 3-unit overlap.
        /// </summary>
        float maplength;
        /// <summary>
        /// Next free x for reward sublevels, which are laid far from the main map and without
        /// overlap.
        /// </summary>
        float rewardLevelsLength = 500;
        GameObject levels_step;
        public int resetPanelNum = 0;
        float resetPanelTime = 0.3f;
        //Game Controller 实例
        public static GameController Instance = null;

        void Awake()
		{
			Instance = this;

			// All map building depends on GameManager; without it the scene gets no Maps root.
			if (GameManager.GetInstance() != null) {
				if (GameManager.GetInstance().gameObject.GetComponent<MyPlayerManager>() == null) {
					GameManager.GetInstance().gameObject.AddComponent<MyPlayerManager>();
				}
                //生成奖励关卡
                MakeRewardLevels();
				string currentpos = PlayerPrefs.GetString("currentlevel");
				// Splits "main,sub": for "3,2" mainli is 3 and subli is 2; subli reads only the
				// single character after the comma, and a value without a comma makes Substring
				// throw.
				int mainli = int.Parse(currentpos.Substring (0, currentpos.IndexOf (',')));
				int subli = int.Parse(currentpos.Substring (currentpos.IndexOf (',') + 1, 1));
				levescon = UiManager._instance.levelcon.GetActorConfig_Dic ();
				maps = new GameObject("Maps");
				levescon.TryGetValue (currentpos,out lel);
				if (lel != null) {
					// "0,0" is the tutorial level; every other level is built from its parts list.
					if (lel.Name != "0,0") {
						//Load Start sublevel
						if (lel.backgroundPic == 1) {
							// backgroundPic 1, 2 and 3 select the forest, desert and castle start
							// areas at x = -6; any other value loads no start area.
							GameObject mapBackgroundRes_forest = GameObject.Instantiate (Resources.Load ("SubLevel/Startarea_forest")) as GameObject;
							mapBackgroundRes_forest.transform.position =  new Vector3(-6.0f,0,0);
							mapBackgroundRes_forest.transform.SetParent (maps.transform);
						} else if(lel.backgroundPic == 2){
							GameObject mapBackgroundRes_desert = GameObject.Instantiate (Resources.Load ("SubLevel/Startarea_desert")) as GameObject;
							mapBackgroundRes_desert.transform.position =  new Vector3(-6.0f,0,0);
							mapBackgroundRes_desert.transform.SetParent (maps.transform);
						}else if(lel.backgroundPic == 3){
							GameObject mapBackgroundRes_castle= GameObject.Instantiate (Resources.Load ("SubLevel/Startarea_castle")) as GameObject;
							mapBackgroundRes_castle.transform.position =  new Vector3(-6.0f,0,0);
							mapBackgroundRes_castle.transform.SetParent (maps.transform);
						}
						//Load Mid sublevel
						for(int j = 0; j < lel.parts.Length; j++){
	                        // Each middle part goes at the current right edge. Example: widths 40
	                        // and 30 place the parts at 0 and 37, leaving maplength at 64.
	                        GameObject mapResSubLevel= GameObject.Instantiate (Resources.Load ("SubLevel/" + lel.parts [j].ToString())) as GameObject;
	                        mapResSubLevel.transform.position = new Vector3 (maplength, 0, 0);
							// A part without a GroundAndWall child adds no width but still takes
							// the 3-unit overlap, so the next part starts 3 units further left.
							if(mapResSubLevel.transform.FindChild ("GroundAndWall")!=null){
	                            maplength += mapResSubLevel.transform.FindChild ("GroundAndWall").GetComponent<Tilemap>().MapBounds.size.x;
							} 
	                        maplength -= 3.0f;
	                        mapResSubLevel.transform.SetParent (maps.transform);
	                    }
						//Load End sublevel
						if(lel.backgroundPic == 1){
							GameObject mapBackgroundRes_forest = GameObject.Instantiate (Resources.Load ("SubLevel/Endarea_forest")) as GameObject;
							// maplength + 3 undoes the last overlap, putting the end area at the
							// last part's right edge; in the example above, x = 67.
							mapBackgroundRes_forest.transform.position =  new Vector3(maplength+ 3.0f,0,0);
							mapBackgroundRes_forest.transform.SetParent (maps.transform);
						} else if(lel.backgroundPic == 2){
							GameObject mapBackgroundRes_desert = GameObject.Instantiate (Resources.Load ("SubLevel/Endarea_desert")) as GameObject;
							mapBackgroundRes_desert.transform.position =  new Vector3(maplength+ 3.0f,0,0);
							mapBackgroundRes_desert.transform.SetParent (maps.transform);
						}else if(lel.backgroundPic == 3){
							GameObject mapBackgroundRes_castle= GameObject.Instantiate (Resources.Load ("SubLevel/Endarea_castle")) as GameObject;
							mapBackgroundRes_castle.transform.position =  new Vector3(maplength+ 3.0f,0,0);
							mapBackgroundRes_castle.transform.SetParent (maps.transform);
						}
					}else{
						GameObject greatHandLogo = (GameObject)Instantiate(Resources.Load("UI_Items/GreatHandLogo"));
						// Both UI prefabs need Canvas/UI/"PlayingPanel (1)" in the scene;
						// SetParent with false keeps their layout relative to that panel.
						greatHandLogo.transform.SetParent(GameObject.Find("Canvas").transform.FindChild("UI").FindChild("PlayingPanel (1)").transform, false);
						GameObject guidePanel = (GameObject)Instantiate(Resources.Load("UI_Items/GuidePanel"));
						guidePanel.transform.SetParent(GameObject.Find("Canvas").transform.FindChild("UI").FindChild("PlayingPanel (1)").transform, false);
						InitGuideMission();
					}
				}else{
					Udebug._instance.LogError("是null的");
				}
			}
		}
		//生成奖励关卡
		void MakeRewardLevels()
		{
			// Reward parts come from the same config dictionary; "2,1" gets a fixed-order set,
			// every other level six random parts.
			Dictionary<string, Level> levelDic = UiManager._instance.levelcon.GetActorConfig_Dic ();
			string currentpos = PlayerPrefs.GetString("currentlevel");
			if (currentpos == "2,1") {
				// Writes the field lel; Awake overwrites it right after, but the coroutine keeps
				// its own parameter.
				levelDic.TryGetValue ("RewardLevels_newer", out lel);
				if (lel != null) {
					StartCoroutine (MakeLevel_step_low (lel));
				}

			} else {
				levelDic.TryGetValue ("RewardLevels", out lel);
				if (lel != null) {
					StartCoroutine (MakeLevel_step (lel));
				} 
			}

		}

		/// <summary>
		/// Picks six distinct parts at random by removing each chosen index from the pool, so the
		/// config needs at least six parts.
		/// </summary>
		IEnumerator MakeLevel_step(Level lel)
		{
			//小关卡数量
			List<int> listSubLevel = new List<int> ();
			//初始化列表
			for(int j = 0; j < lel.parts.Length; j++){
				listSubLevel.Add (j);
			}
			// This first yield defers the work past Awake, which creates the Maps root only after
			// starting this coroutine.
			yield return new WaitForSeconds (0);
			//迭代生成小关卡
			for(int i = 0; i < 6; i++){
				// Reseeds from whole seconds of game time before every draw.
				Random.seed = (int)Time.time;
				int ran = Random.Range (0, listSubLevel.Count);
				// Yielding the new object waits one frame before it is positioned and parented.
				yield return levels_step = Instantiate (Resources.Load ("SubLevel/" + lel.parts [listSubLevel[ran]].ToString ()), new Vector3 (rewardLevelsLength, 0, 0), Quaternion.identity) as GameObject;
				levels_step.transform.position = new Vector3 (rewardLevelsLength, 0, 0);
				levels_step.transform.SetParent (maps.transform,false);
				// Every reward part must have a GroundAndWall child with a Tilemap; its width
				// advances the run with no overlap.
				rewardLevelsLength += levels_step.transform.FindChild ("GroundAndWall").GetComponent<Tilemap>().MapBounds.size.x;
				listSubLevel.RemoveAt (ran);
				yield return new WaitForSeconds (0.1f);
			}

		}

		/// <summary>
		/// Lays every part of the config once, in list order, with the same spacing as
		/// MakeLevel_step.
		/// </summary>
		IEnumerator MakeLevel_step_low(Level lel)
		{
			//小关卡数量
			List<int> listSubLevel = new List<int> ();
			//初始化列表
			for(int j = 0; j < lel.parts.Length; j++){
				listSubLevel.Add (j);
			}
			yield return new WaitForSeconds (0);
			//迭代生成小关卡
			for(int i = 0; i < listSubLevel.Count; i++){
				yield return levels_step = Instantiate (Resources.Load ("SubLevel/" + lel.parts [listSubLevel[i]].ToString ()), new Vector3 (rewardLevelsLength, 0, 0), Quaternion.identity) as GameObject;
				levels_step.transform.position = new Vector3 (rewardLevelsLength, 0, 0);
				levels_step.transform.SetParent (maps.transform,false);
				rewardLevelsLength += levels_step.transform.FindChild ("GroundAndWall").GetComponent<Tilemap>().MapBounds.size.x;
				yield return new WaitForSeconds (0.1f);
			}

		}

		/// <summary>
		/// Runs only for level "0,0", while maplength is still 0, so Tutorial_0 sits at x = 0 after
		/// a forest start area at -6.
		/// </summary>
		void InitGuideMission(){
			isGuideMode = true;
			GameObject mapBackgroundRes_forest = GameObject.Instantiate (Resources.Load ("SubLevel/Startarea_forest")) as GameObject;
			mapBackgroundRes_forest.transform.position =  new Vector3(-6.0f,0,0);
			mapBackgroundRes_forest.transform.SetParent (maps.transform);
			GameObject tutorialMap = (GameObject) GameObject.Instantiate(Resources.Load("SubLevel/Tutorial_"+ sessionCountsIndex.ToString()));
			tutorialMap.transform.position = new Vector3(maplength, 0, 0);
			maplength += tutorialMap.transform.FindChild ("GroundAndWall").GetComponent<Tilemap>().MapBounds.size.x;
			maplength -= 3.0f;
			tutorialMap.transform.SetParent (maps.transform);
			sessionCountsIndex = 0;

		}

        //操作提示
        public void CallToResetPanel()
        {
            // Value 2 is shown as panel 4, matching InitNewGuideSession, which moves the tutorial
            // from task 2 straight to task 4.
            if (resetPanelNum == 2){
                resetPanelNum += 2;
            }            
            GuidePanelScripts._instance.ResetPanel(resetPanelNum);
        }

        /// <summary>
        /// Each case repeats the same steps for its task id: count the move only while that task's
        /// tutorial is current, play the animation for the new count, report the count through
        /// UnityForAndroid the first time this device reaches it (remembered in PlayerPrefs per key
        /// and count), and after 3 counts mark the task done and schedule CallToResetPanel by name.
        /// Example: the third counted move of task 0 sets resetPanelNum to 1 and resets the panel
        /// 0.3 s later.
        /// </summary>
        public void SessionCount(int taskid)
        {
            switch (taskid) {
            case 0:
                if (sessionFinished [0] == false) {
                    if (sessionCountsIndex == 0) {
                        sessionCounts [0]++;
                        GuidePanelScripts._instance.PlayCorrectAnimation (sessionCounts [0]);
                        if(PlayerPrefs.GetInt("xiaotiao"+sessionCounts [0],0)==0){
                            UnityForAndroid._instance.CustonFullary("tutorial_jump"+sessionCounts [0]);
                            PlayerPrefs.SetInt("xiaotiao"+sessionCounts [0],1);
                        }
                    }
                    if (sessionCounts [0] >= 3) {
                        sessionFinished [0] = true;
                        resetPanelNum = 1;
                        Invoke ("CallToResetPanel",resetPanelTime);
                    }
                }
                break;
            case 1:
                if (sessionFinished [1] == false) {
                    if (sessionCountsIndex == 1) {
                        sessionCounts [1]++;
                        GuidePanelScripts._instance.PlayCorrectAnimation (sessionCounts [1]);
                        if(PlayerPrefs.GetInt("datiao"+sessionCounts [1],0)==0){
                            UnityForAndroid._instance.CustonFullary("tutorial_highJump"+sessionCounts [1]);
                            PlayerPrefs.SetInt("datiao"+sessionCounts [1],1);
                        }
                    }
                    if (sessionCounts [1] >= 3) {
                        sessionFinished [1] = true;
                        resetPanelNum = 2;
                        Invoke ("CallToResetPanel",resetPanelTime);
                    }
                }
                break;
            case 2:
                if (sessionFinished [2] == false) {
                    if (sessionCountsIndex == 2) {
                        sessionCounts [2]++;
                        GuidePanelScripts._instance.PlayCorrectAnimation (sessionCounts [2]);
                        if(PlayerPrefs.GetInt("fangun"+sessionCounts [2],0)==0){
                            UnityForAndroid._instance.CustonFullary("tutorial_roll"+sessionCounts [2]);
                            PlayerPrefs.SetInt("fangun"+sessionCounts [2],1);
                        }
                    }
                    if (sessionCounts [2] >= 3) {
                        sessionFinished [2] = true;
                        resetPanelNum = 3;
                        Invoke ("CallToResetPanel",resetPanelTime);
                    }
                }
                break;
            case 3:
                if (sessionFinished [3] == false) {
                    if (sessionCountsIndex == 3) {
                        sessionCounts [3]++;
                        GuidePanelScripts._instance.PlayCorrectAnimation (sessionCounts [3]);
                        if(PlayerPrefs.GetInt("panpa"+sessionCounts [3],0)==0){
                            UnityForAndroid._instance.CustonFullary("tutorial_climb"+sessionCounts [3]);
                            PlayerPrefs.SetInt("panpa"+sessionCounts [3],1);
                        }
                    }
                    if (sessionCounts [3] >= 3) {
                        sessionFinished [3] = true;
                        resetPanelNum = 4;
                        Invoke ("CallToResetPanel",resetPanelTime);
                    }
                }
                break;
            case 4:
                if (sessionFinished [4] == false) {
                    if (sessionCountsIndex == 4) {
                        sessionCounts [4]++;
                        GuidePanelScripts._instance.PlayCorrectAnimation (sessionCounts [4]);
                        if(PlayerPrefs.GetInt("zuoyoutiao"+sessionCounts [4],0)==0){
                            UnityForAndroid._instance.CustonFullary("tutorial_kick"+sessionCounts [4]);
                            PlayerPrefs.SetInt("zuoyoutiao"+sessionCounts [4],1);
                        }
                    }
                    if (sessionCounts [4] >= 3) {
                        sessionFinished [4] = true;
                        resetPanelNum = 5;
                        Invoke ("CallToResetPanel",resetPanelTime);
                        // Finishing task 4 ends the tutorial: InitNewGuideSession stops adding
                        // segments and the end area is placed.
                        isGuideFinish = true;
                        InitEndSublevel ();
                    }
                }
                break;
            }
        }

        /// <summary>
        /// Moves to the next task only once the current one has 3 counts; otherwise it appends
        /// another copy of the same tutorial. Example: index 1 with 3 counts becomes 2, then 4, so
        /// Tutorial_4 is loaded and Tutorial_2 and Tutorial_3 are not.
        /// </summary>
        public void InitNewGuideSession()
        {
            // isGuideFinish is set in the same SessionCount call that completes task 4, which
            // keeps the index from passing 4 and leaving the five-entry arrays.
            if (!isGuideFinish) {
                if (sessionCounts [sessionCountsIndex] >= 3) {
                    sessionCountsIndex += 1;
                }
                if (sessionCountsIndex == 2) {
                    sessionCountsIndex += 2;
                }
                GameObject tutorialMap = (GameObject)GameObject.Instantiate (Resources.Load ("SubLevel/Tutorial_" + sessionCountsIndex.ToString ()));
                tutorialMap.transform.position = new Vector3 (maplength, 0, 0);
                maplength += tutorialMap.transform.FindChild ("GroundAndWall").GetComponent<Tilemap>().MapBounds.size.x;
                maplength -= 3.0f;
                tutorialMap.transform.SetParent (maps.transform);
            }
        }

        /// <summary>
        /// Closes the tutorial run with the forest end area at the last segment's right edge
        /// (maplength + 3).
        /// </summary>
        public void InitEndSublevel()
        {
            GameObject mapBackgroundRes_forest = GameObject.Instantiate (Resources.Load ("SubLevel/Endarea_forest")) as GameObject;
            mapBackgroundRes_forest.transform.position =  new Vector3(maplength + 3.0f,0,0);
            mapBackgroundRes_forest.transform.SetParent (maps.transform);
        }
        //跳过关卡 test
        public void changeToNextSession()
		{
			Instance = this;
			// Records the coins eaten so far and a cleared flag, then reports a win for the
			// current level through the same path as finishing it.
			LvevlSelectScript.LevelConfig lc = new LvevlSelectScript.LevelConfig ();
			lc.getcons = PlayingPanenScript._instance.GetConsEatNum()[0];
			lc.isThrough = true;
			// GameObject.Find only finds active objects, so EasyTouchControlsCanvas must be active
			// when this runs.
			PlayerController.isInWuDi = true;
			GameObject.Find ("EasyTouchControlsCanvas").SetActive (false);
			UiManager._instance.Win_Game (UiManager._instance.level_name, DoClass.ToStringWithCon (lc));

			UnityReportData.WinCoins (UiManager._instance.level_name, lc.getcons.ToString ());

		}
		//初始化游戏数值以及事件监听
		void Start()
		{
			UiManager._instance.ReCam (1);
			UiManager._instance.OpenPingmu (1);
			// The scene needs an active object named Player with a PlayerController.
			player = GameObject.Find ("Player");
			PlayerController = player.GetComponent<PlayerController> ();
			EventManager.StartListening("Win",OnPlayerWin);
            EventManager.StartListening("PlayerEatFruit",OnPlayerEatFruit);
		}

		// 测试  专用代码  ******
		private void Update()
		{
			// Pressing N runs the same win path as finishing the level.
			if (Input.GetKeyDown(KeyCode.N))
			{
				changeToNextSession ();
			}
		}

		//玩家赢得关卡
		private void OnPlayerWin(EventInfo eventInfo)
		{
			Camera.main.GetComponent<CameraController>().TunrOffFollow();
			StartCoroutine(EndGameCoroutine());
		}
		//玩家死亡
		private void OnPlayerDie(EventInfo eventInfo)
		{

			// When UseOneEngle returns true the run continues and the player controller gets
			// deadOpt; otherwise the game fails and the death counter goes up.
			if (UiManager._instance.UseOneEngle ()) {
				if (PlayerController != null) {
					PlayerController.deadOpt = true;
				}
			} else {
				UiManager._instance.FailedGame ();
				GameManager.GetInstance ().gameInformation.numberDead++;
				if (GameManager.GetInstance ().gameInformation.numberDead % GameManager.GetInstance ().gameInformation.numberDeadPerInterstitial == 0) {
				}
				Camera.main.GetComponent<CameraController> ().TunrOffFollow();
				StartCoroutine(EndGameCoroutine());
			}
		}
		//玩家吃水果
		private void OnPlayerEatFruit(EventInfo eventInfo)
		{
            int fruitValue = 0;
			// A missing FruitValue leaves fruitValue at 0, so the total is unchanged but
			// UpdateFruit still fires. Example: fruit 10 plus value 5 sends Fruit = 15.
			eventInfo.eventInteger.TryGetValue ("FruitValue", out fruitValue);
            fruit += fruitValue;
			EventInfo newEventInfo = new EventInfo ();
			newEventInfo.eventInteger.Add ("Fruit", fruit);
			EventManager.TriggerEvent ("UpdateFruit", newEventInfo);
		}

		private void OnPlayerEatCoin(EventInfo eventInfo)
		{
			int coinValue = 0;
			eventInfo.eventInteger.TryGetValue ("CoinValue", out coinValue);
			fruit += coinValue;
			EventInfo newEventInfo = new EventInfo ();
			newEventInfo.eventInteger.Add ("Coin", fruit);
			EventManager.TriggerEvent ("UpdateCoin", newEventInfo);
		}

        IEnumerator EndGameCoroutine()
        {
            yield return new WaitForSeconds(1.0f);
            EventInfo newEventInfo = new EventInfo();
            newEventInfo.eventInteger.Add("coin", fruit);
            EventManager.TriggerEvent("EndGame", newEventInfo);

        }
	}
}
