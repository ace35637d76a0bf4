/*
 * Keeps a life count, saved in PlayerPrefs as "Current_Life", and regenerates it toward 5. Start
 * loads the count and credits lives earned since the "BeginRecover" timestamp. From then on,
 * FixedUpdate shows a mm:ss countdown and adds one life each cd seconds. Other code reaches the
 * component through the lazily found _Instance, changes the count with AddLife, and can receive
 * the countdown text through act.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BaseFramework;

public class LifePanelScript : MonoBehaviour
{
	/// <summary>
	/// Static, so every caller shares one count; each change writes it back to PlayerPrefs.
	/// </summary>
	static public int lifenum = 0;
	
	Button addlife;
	Text time, numText;
	/// <summary>
	/// Receives the countdown text on each display tick, or an empty string once lives are full.
	/// </summary>
	public Action<string> act;
	static LifePanelScript _instance;
	public static LifePanelScript  _Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<LifePanelScript>();
			}
			return _instance;
		}
		
	}

	float timer;
	int currentTime, beginTime;
	void Start()
	{
		DontUnLoadScript._Instance.AddInstance(_Instance);

		addlife = transform.FindChild("AddButton").GetComponent<Button>();
		time = transform.FindChild("Time").GetComponent<Text>();
		numText = transform.FindChild("Text").GetComponent<Text>();
		time.text = "";
		// Defaults to 5 when nothing is saved, so a first run starts full.
		lifenum = int.Parse(PlayerPrefs.GetString("Current_Life",5 + ""));
		
		
		if (lifenum < 5)
		{
			UnityForAndroid._instance.PushToFullLife(5-lifenum);
			
		}
		
		if (!PlayerPrefs.HasKey("canTime"))
			PlayerPrefs.SetInt("canTime", 0);
		
		CheckTimes();
	}

	private void CheckTimes()
	{
		if (lifenum < 5)
		{
			// Lives earned while away are whole cd periods since recovery began. For example, 2000
			// elapsed seconds / 900 gives 2.
			var add = (TimeUtils.ConvertDateTimeInt(DateTime.Now) - PlayerPrefs.GetInt("BeginRecover")) / cd;
			Debug.Log("addlife "+add);
			AddLife(add,false);
			PlayerPrefs.SetInt("BeginRecover", PlayerPrefs.GetInt("BeginRecover") + add * cd);
		}
		// Adding zero still refreshes the label and saves the count.
		AddLife(0,false);
	}
	
	
	/// <summary>
	/// With bol true the amount is added without the cap, so the count can pass 5. Otherwise the
	/// count only changes while below 5 and is clamped to 5. It never ends below 0.
	/// </summary>
	public void AddLife(int num = 1, bool bol = false)
	{
		if (bol)
		{
			lifenum = lifenum + num;
		}
		else
		{
			if (lifenum < 5)
			{
				if (lifenum + num >= 5)
				{
					lifenum = 5;

				}
				else
					lifenum = lifenum + num;
			}
		}

		if (lifenum < 0)
			lifenum = 0;
		
		numText.text = "x " + lifenum + "";
		PlayerPrefs.SetString("Current_Life", lifenum.ToString());
	}
	
	
	
	int cd = 900;
	private float showTime=0.2f;
	string fen = string.Empty;
	string miao = string.Empty;
	void FixedUpdate()
	{
		

		if (lifenum >= 5)
		{
			PlayerPrefs.SetInt("canTime", 0);
			time.text = "";
			if (act != null)
			{
				act("");
			}
			return;
		}
		
		
		
		if (lifenum < 5)
		{
			if (PlayerPrefs.GetInt("canTime") == 0)
				PlayerPrefs.SetInt("canTime", 1);
		}
		if (PlayerPrefs.GetInt("canTime") == 1)
		{
			beginTime = PlayerPrefs.GetInt("BeginRecover");
			timer += Time.fixedDeltaTime;
			if (timer > showTime)
			{
				currentTime = TimeUtils.ConvertDateTimeInt(DateTime.Now);
				// Remaining seconds. For example, 125 becomes "02:05" through the division and
				// remainder below, each padded to two digits.
				if (cd - (currentTime - beginTime) > 0)
				{
					if ((cd - (currentTime - beginTime)) / 60 < 10)
					{
						fen = "0" + (cd - (currentTime - beginTime)) / 60;
					}
					else
						fen = string.Empty + (cd - (currentTime - beginTime)) / 60;
					
					if ((cd - (currentTime - beginTime)) % 60 < 10)
					{
						miao = "0" + (cd - (currentTime - beginTime)) % 60;
					}
					else
						miao = string.Empty + (cd - (currentTime - beginTime)) % 60;
					
					time.text = fen + ":" + miao;
					if (act != null)
					{
						act(time.text);
					}
					timer = 0;
				}
				else
				{
					// The period has run out, so one life is added and the recovery start moves to
					// now, beginning the next period.
					lifenum++;
					PlayerPrefs.SetString("Current_Life", lifenum.ToString());
					numText.text = "x " + lifenum;

					
					PlayerPrefs.SetInt("BeginRecover", TimeUtils.ConvertDateTimeInt(DateTime.Now));
				}
			}
		}
	}

	void OnDestroy()
	{
		PlayerPrefs.SetString("Current_Life", lifenum.ToString());
	}
	
	
	
	public void AddOneLife()
	{
		GameObject bg = Instantiate(Resources.Load("UI_Items/buylife")) as GameObject;
		bg.transform.SetParent(transform.parent, false);
	}
	
	public int GetLifeNUm()
	{
		return lifenum;
	}
	
	private int GetTimeStamp(DateTime dt)

	{
		
		DateTime dtStart = new DateTime(1970, 1, 1, 8, 0, 0); 
		
		return System.Convert.ToInt32((dt - dtStart).TotalSeconds);

		
	}
}
