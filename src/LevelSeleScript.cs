/*
 * Drives the world-select screen. OnEnable, which Unity runs before Start, recounts the diamonds
 * saved in PlayerPrefs and flies any new ones toward the skill button. It also scrolls the world
 * list to the saved current world and caches the sound toggles and skill notice, which Start then
 * fills in from PlayerPrefs. The remaining public methods handle rating, sound, shop, help and the
 * skill panel. DiamondFly, ShowTipPanel and GetVe3Path together animate the diamonds and show a
 * one-time skill tip.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GameFramework;
using BaseFramework;
using DG.Tweening;

public class LevelSeleScript : MonoBehaviour {

	GameObject soundButton;
	GameObject sfxSoundButton;
	
	Text world1;
	Text world2;
	Text world3;
	Text world4;
	Text world5;

	RectTransform content;

	GameObject panel_skill;

	GameObject skill_notice;

	Animator ani_skill;
	void Start () 
	{


		Invoke("DoPingjiaCheck",0.8f);

		world1 = transform.FindChild("ScBacGround/Scroll View/Viewport/Content/LevelItem1/Text").GetComponent<Text>();

		world2 = transform.FindChild("ScBacGround/Scroll View/Viewport/Content/LevelItem2/Text").GetComponent<Text>();

		world3 = transform.FindChild("ScBacGround/Scroll View/Viewport/Content/LevelItem3/Text").GetComponent<Text>();

		world4 = transform.FindChild("ScBacGround/Scroll View/Viewport/Content/LevelItem4/Text").GetComponent<Text>();

		world5 = transform.FindChild("ScBacGround/Scroll View/Viewport/Content/LevelItem5/Text").GetComponent<Text>();

		world1.text = "WORLD 1";
		world2.text = "WORLD 2";
		world3.text = "WORLD 3";
		world4.text = "WORLD 4";
		world5.text = "WORLD 5";


		panel_skill = transform.parent.FindChild("Panel_skill").gameObject;

		ani_skill = transform.FindChild("btn_skill").GetComponent<Animator>();
		
		// soundButton is already set here because OnEnable runs before Start; a missing key counts
		// as sound on.
		if (PlayerPrefs.GetInt("SoundOn",1)==1)
		{
			
			
			soundButton.GetComponent<Toggle>().isOn = true;

			BaseFramework.Singleton<SoundManager>.GetInstance().PlayClipAtPoint(BaseFramework.Singleton<GameFramework.SoundGame>.GetInstance().sfx_buttonnormal,this.transform.position,1);
			
		}
		else
		{
			soundButton.GetComponent<Toggle>().isOn = false;
		}
		
		
		
		if (PlayerPrefs.GetInt("sfxSoundOn",1)==1)
		{
			
			
			sfxSoundButton.GetComponent<Toggle>().isOn = true;

			BaseFramework.Singleton<SoundManager>.GetInstance().PlayClipAtPoint(BaseFramework.Singleton<GameFramework.SoundGame>.GetInstance().sfx_buttonnormal,this.transform.position,1);
			
		}
		else
		{
			sfxSoundButton.GetComponent<Toggle>().isOn = false;
		}


		RefreshBlueMoney();
		
		
	}

	void RefreshBlueMoney()
	{

		transform.FindChild("Diamond").FindChild("Text").GetComponent<Text>().text = PlayerData.GetBlueMoneyNum().ToString();

	}

	public void DoPingjiaCheck()
	{
		// Only an exact count of 3 shows the prompt; a count of 2 or 4 does not.
		if (PlayerData.GetPingfen_WInTimes()==3)
		{
			GameObject pingfen = Instantiate(Resources.Load("UI_Items/Pingjia")) as GameObject;

			GameObject canvas = GameObject.Find("Canvas");

			pingfen.transform.SetParent(canvas.transform,false);




		}
	}

	public void ClickPingjia()
	{





		UnityForAndroid._instance.CustonFullary("world_btn_rate");
		
			
		UnityForAndroid._instance.Pingjia();


	}

	public void SetSound(bool bol)
	{


		UnityForAndroid._instance.CustonFullary("world_btn_sound");
		
		
		if (bol)
		{
			PlayerPrefs.SetInt("SoundOn",1);
		}
		else
		{
			PlayerPrefs.SetInt("SoundOn",0);
		}
		
		// Called after the PlayerPrefs write, so any setting SoundManager reads from there is
		// already the new one.
		SoundManager.GetInstance().ReGetSound();
		
		
	}
	
	public void SetSFXSound(bool bol)
	{
		
		
		if (bol)
		{
			PlayerPrefs.SetInt("sfxSoundOn",1);
		}
		else
		{
			PlayerPrefs.SetInt("sfxSoundOn",0);
		}
		
		SoundManager.GetInstance().ReGetSound();
		
		
	}

	void OnEnable()
	{

		GetDiamondData();
		
		content = transform.FindChild("ScBacGround/Scroll View/Viewport/Content").GetComponent<RectTransform>();
		
		if (content!=null)
		{
			
			
			// The saved level is "row,column", and the row before the comma picks the scroll
			// offset. For example, "4,2" gives row 4 and an offset of (4-3)*250 = 250, while rows
			// below 3, including the "0,0" written by ClickHelpButton, leave the list at 0.
			string curLevel = PlayerPrefs.GetString("currentlevel","1,1");
			
			int currow = int.Parse(curLevel.Substring(0,curLevel.IndexOf(',')));
			
			int curcol = int.Parse(curLevel.Substring(curLevel.IndexOf(',')+1,1));

			float movevalue = 0;

			int seleValue = 0;

			if (currow>=3)
			{
				movevalue = (currow-3)*250;	
			}


			
				content.localPosition = new Vector3(content.localPosition.x,movevalue,content.localPosition.z);
			
			
		}




		skill_notice = transform.FindChild("btn_skill/Image").gameObject;

		soundButton = transform.FindChild("Sound").FindChild("Toggle").gameObject;

		sfxSoundButton = transform.FindChild("sfxSound").FindChild("Toggle").gameObject;



		if (SkillManager._Instance.CheckAllSkillHasChange()){
			skill_notice.SetActive(true);
		}
		else{
			skill_notice.SetActive(false);
		}




	}

	public void Check_Skill_Notice()
	{
	
			
		
		if (SkillManager._Instance.CheckAllSkillHasChange()){
			
			skill_notice.SetActive(true);
			
		}
		else{
			skill_notice.SetActive(false);
		}
		
		
	}

	public void ClickShop()
	{


		
        BaseFramework.Singleton<DialogManager>.GetInstance().ShowShopDialog();


	}

	public void ClickHelpButton()
	{




		
		UnityForAndroid._instance.CustonFullary("world_btn_help");
		
		
		
		
		// Marks the help level as "0,0" before play scene 1 loads after the 0.5 s screen close.
		PlayerPrefs.SetString("currentlevel","0,0");
		
		
		
		UiManager._instance.ClosePingmu();
		
		
		Invoke("ChangePlayScene",0.5f);
		
		
		
		
	}
	
	public void ChangePlayScene()
	{
		
		UnityEngine.SceneManagement.SceneManager.LoadScene(1);
		
	}

	public void ShowPanelSkill()
	{
		BaseFramework.Singleton<BaseFramework.SoundManager>.GetInstance().PlayClipAtPoint(BaseFramework.Singleton<GameFramework.SoundGame>.GetInstance().sfx_buttonnormal,transform.position,1);

		UnityReportData.SkillBtnDownInHomeScene();

		panel_skill.SetActive(true);
	}

	void GetDiamondData()
	{



		 
		//判断位



		int num = 0;

		int temp = 0;

		// Each level's Diamonds key is a bitmask of up to three diamonds, and only the low three
		// bits are counted; for example, a stored 5 (binary 101) adds 2.
		for (int i=1;i<=PlayerData.worlds;i++)
		{


			for (int m=1;m<=4;m++)
			{

				temp = PlayerPrefs.GetInt(i+","+m+"Diamonds",0);

				for (int j=0;j<3;j++)
				{
				if ((temp & 1)>0)
					num++;

						temp >>= 1; // 最右侧一位丢弃

				}


			}

		}


		Debug.Log(SkillModule.Instance().DiamondGet+"/"+num);

		// DiamondInit defaults to 2, so the full count flies only when it has been set to 1, and
		// it is reset to 2 so this happens once.
		if (PlayerPrefs.GetInt("DiamondInit",2)==1 && num>0)
		{


			StartCoroutine("DiamondFly",num);

			PlayerPrefs.SetInt("DiamondInit",2);

			Debug.Log("首次获得宝石");
		}


		// Later visits fly only newly earned diamonds: with DiamondGet 4 and num 6, two fly. A
		// stored DiamondGet of 0 skips this branch.
		if (SkillModule.Instance().DiamondGet > 0 && num>SkillModule.Instance().DiamondGet )
		{

			StartCoroutine("DiamondFly",num-SkillModule.Instance().DiamondGet);


		}

		// Stores the total so the next OnEnable can compare against it.
		SkillModule.Instance().DiamondGet = num;

		SkillModule.Instance().DiamondCount = 120;




	
	}

	IEnumerator DiamondFly(int count)
	{
		

		yield return new WaitForSeconds(0.7f);

		int callnum = 0;

		for (int i=0;i<count;i++)
		{



			GameObject jinbi = Instantiate(Resources.Load("UI_Items/diamondFly")) as GameObject;
			
			jinbi.transform.SetParent(transform, false);

			jinbi.transform.localPosition = new Vector3(-100,-300,0);

			float delayStep = 0.05f;

		
			// A 0.1 s move to its own position acts as a short wait before the path tween starts.
			jinbi.transform.DOLocalMove(new Vector3(-100,-300,0),0.1f).OnComplete(

				()=>{

					// callnum rises as each wait ends, so the paths start 0, 0.05, 0.1 s and so on
					// apart and the diamonds trail one another.
					jinbi.transform.DOLocalPath(GetVe3Path(jinbi.transform.localPosition,new Vector3(773,30,0)),1f,PathType.CatmullRom,PathMode.Sidescroller2D,10).SetDelay(delayStep*(callnum++)).OnWaypointChange((int callnum2)=>{

						// DOTween counts the start as waypoint 0, so index 6 is the last given
						// point, (773,30), where the diamond is removed.
						if (callnum2==6)
						{


							BaseFramework.Singleton<SoundManager>.GetInstance().PlayClipAtPoint(BaseFramework.Singleton<SoundGame>.GetInstance().sfx_coinget,transform.position,0.5f);

							GameObject.Destroy(jinbi.gameObject);

							// Each arriving diamond schedules this; the TipPanelhasShow flag
							// limits the tip to a single panel.
							Invoke("ShowTipPanel",1f);

							ani_skill.enabled = true;

							GameObject eff = Instantiate(Resources.Load("EffectPool/ui402_par_getGem")) as GameObject;
							
							eff.transform.SetParent(ani_skill.gameObject.transform);
							
							eff.transform.localPosition = Vector3.zero;
							
							eff.transform.localScale = Vector3.one;
							
							
							Destroy(eff,3);
							
							


						}




					});

				}
				);





		}




	}


	void ShowTipPanel()
	{


		// Stops the button animation that each arriving diamond switched on.
		ani_skill.enabled = false;

		// The tip is shown only if the flag is unset and CheckAllSkillHasChange is true, and
		// setting the flag keeps it from showing again.
		if (!SkillModule.Instance().TipPanelhasShow && SkillManager._Instance.CheckAllSkillHasChange())
		{

			SkillModule.Instance().TipPanelhasShow = true;


			
			UnityReportData.SkillUpGradeTipsUi();


			GameObject tipPanel = Instantiate(Resources.Load("UI_Items/skillTipsPanel")) as GameObject;

			tipPanel.transform.SetParent(transform,false);

			tipPanel.transform.FindChild("Button").GetComponent<Button>().onClick.AddListener(()=>

				{


				BaseFramework.Singleton<SoundManager>.GetInstance().PlayClipAtPoint(BaseFramework.Singleton<GameFramework.SoundGame>.GetInstance().sfx_buttonnormal,transform.position,1);

				
				UnityReportData.SkillUpGradeTipsUiBtnDown();

				panel_skill.SetActive(true);

				GameObject.Destroy(tipPanel);

			});








		}









	}


	Vector3[] GetVe3Path(Vector3 ve1,Vector3 tarpos)
	{

		// Splits the climb into five equal vertical steps. From y -300 to y 30 each step is 66,
		// giving y -234, -168, -102, -36 and 30 at x -100, 100, 300, 500 and 700, followed by the
		// target itself.
		float stepY = (tarpos.y - ve1.y)/5f;
		
		int x = -2;
		
		Vector3[] vrr = new Vector3[6];
		
		
		vrr[0] = new Vector3(-100,(ve1.y+stepY),0);
		
		vrr[1] = new Vector3(100,(vrr[0].y+stepY),0);
		
		vrr[2] = new Vector3(300,(vrr[1].y+stepY),0);
		
		vrr[3] = new Vector3(500,(vrr[2].y+stepY),0);
		
		vrr[4] = new Vector3(700,(vrr[3].y+stepY),0);
		
		vrr[5] = tarpos;
		
		
		return vrr;




	}











}
