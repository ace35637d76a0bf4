/*
 * Builds analytics events as JSON and hands each to
 * UnityForAndroid._instance.UnityReportDictionary. Every method creates a JsonData with an
 * eventName key. Level-bound events also get an info object holding world, level and the absolute
 * level that CalculateAbslevel derives from a "world,level" string. Each send sits in a try with
 * an empty catch, so a bad level string or a missing UnityForAndroid instance drops the event
 * without reaching the caller. The class keeps no state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class UnityReportData {
	
	/// <summary>
	/// Top-level JSON key under which every method stores the event name.
	/// </summary>
	private const string Reportname = "eventName";
	
	/// <summary>
	/// Key for the nested object of event details; events with no details omit it entirely.
	/// </summary>
	private const string Reportinfo = "info";
	
	public UnityReportData() {
		
	}
	
	/// <summary>
	/// strLevel must look like "world,level", for example "2,3". strCoins is passed through as a
	/// string, so it appears quoted in the JSON.
	/// </summary>
	public static void WinCoins(string strLevel , string strCoins) {
		try {
			// Only strs[0] and strs[1] are used. A string without a comma makes strs[1] throw, and
			// the catch swallows it.
			string[] strs   = strLevel.Split(',');
			JsonData atData = new JsonData();                        //建立报点的数据结构
			atData[Reportname] = "win_coins";                        //报点的名字
			atData[Reportinfo] = new JsonData();
			atData[Reportinfo]["world"]= strs[0];
            atData[Reportinfo]["level"]= strs[1];                    //关卡
			// World and level are stored as raw strings; abslevel is the only derived value. If
			// either part is not numeric, int.Parse throws here and nothing is sent.
			atData[Reportinfo]["abslevel"]= CalculateAbslevel(strs[0],strs[1]);  
			atData[Reportinfo]["coins"]= strCoins;                   //获得金币数值；
			// With "2,3" and "40" this yields eventName win_coins and info holding world "2",
			// level "3", abslevel "7" and coins "40", all strings.
			string str = atData.ToJson();                            //报点
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}	
	}
	
	
	/// <summary>
	/// Same payload as WinCoins without the coins field, under the win_popupgift name.
	/// </summary>
	public static void WinPopupGift(string strLevel) {
		try {
            string[] strs = strLevel.Split(',');
			JsonData atData =new JsonData();
			atData[Reportname] ="win_popupgift";
			atData[Reportinfo] = new JsonData();
			atData[Reportinfo]["world"]= strs[0];
            atData[Reportinfo]["level"]= strs[1];
			atData[Reportinfo]["abslevel"]= CalculateAbslevel(strs[0],strs[1]);
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}

	}
	
	public static void WinPopupGiftAd(string strLevel) {
		try {
            string[] strs = strLevel.Split(',');
			JsonData atData =new JsonData();
			atData[Reportname] ="win_popupgift_ad";
			atData[Reportinfo] = new JsonData();
			atData[Reportinfo]["world"]= strs[0];
            atData[Reportinfo]["level"]= strs[1];
			atData[Reportinfo]["abslevel"]= CalculateAbslevel(strs[0],strs[1]);
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}

	}
	/// <summary>
	/// Parameterless events like this one send only the eventName key, with no info object.
	/// </summary>
	public static void WinPopupGiftAdPlayed() {
		try {
			JsonData atData =new JsonData();
			atData[Reportname] ="win_popupgift_adPlayed";
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}
		
	}
	public static void WinPopupGiftAdNotReady() {
		try {
			JsonData atData =new JsonData();
			atData[Reportname] ="win_popupgift_adnotready";
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}
		
	}
	
	public static void AdTipsLiveUiPopup() {
		try {
			JsonData atData =new JsonData();
			atData[Reportname] ="adtips_lives_popup";
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}
		
	}

	/// <summary>
	/// Its info object holds only abslevel, not the raw world and level that the win and lose
	/// events include.
	/// </summary>
	public static void AdWallIsBroken(string strLevel) {
		try {
            string[] strs = strLevel.Split(',');
			JsonData atData =new JsonData();
			atData[Reportname] ="gameplay_ADwall";
			atData[Reportinfo] = new JsonData();
			atData[Reportinfo]["abslevel"]= CalculateAbslevel(strs[0],strs[1]);
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}
		
	}	

	public static void BuyLivesSuccess() {      
		try {
			JsonData atData =new JsonData();
			atData[Reportname] ="lives_btn_buylivesdone";
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}
	}


	/// <summary>
	/// LoseNotArchive and LoseHasArchive build the same payload and differ only in name,
	/// lose_popup1 versus lose_popup2. The two give-up methods below pair the same way.
	/// </summary>
	public static void LoseNotArchive(string strLevel) {
		try {
            string[] strs = strLevel.Split(',');
			JsonData atData =new JsonData();
			atData[Reportname] ="lose_popup1";
			atData[Reportinfo] = new JsonData();
			atData[Reportinfo]["world"]= strs[0];
			atData[Reportinfo]["level"]= strs[1];
			atData[Reportinfo]["abslevel"]= CalculateAbslevel(strs[0],strs[1]);
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}
	}


	public static void LoseHasArchive(string strLevel) {
		try {
             string[] strs = strLevel.Split(',');
			JsonData atData =new JsonData();
			atData[Reportname] ="lose_popup2";
			atData[Reportinfo] = new JsonData();
			atData[Reportinfo]["world"]= strs[0];
			atData[Reportinfo]["level"]= strs[1];
			atData[Reportinfo]["abslevel"]= CalculateAbslevel(strs[0],strs[1]);
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}
	}


	public static void LoseGiveUpNotArchive(string strLevel) {
		try {
            string[] strs = strLevel.Split(',');
			JsonData atData =new JsonData();
			atData[Reportname] ="lose_btn_giveup1";
			atData[Reportinfo] = new JsonData();
			atData[Reportinfo]["world"]= strs[0];
			atData[Reportinfo]["level"]= strs[1];
			atData[Reportinfo]["abslevel"]= CalculateAbslevel(strs[0],strs[1]);
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}
	}


	public static void LoseGiveUpHasArchive(string strLevel) {
		try {
			string[] strs = strLevel.Split(',');
			JsonData atData =new JsonData();
			atData[Reportname] ="lose_btn_giveup2";
			atData[Reportinfo] = new JsonData();
			atData[Reportinfo]["world"]= strs[0];
			atData[Reportinfo]["level"]= strs[1];
			atData[Reportinfo]["abslevel"]= CalculateAbslevel(strs[0],strs[1]);
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}
	}


	public static void LosePopupGift(string strLevel) {
		try {
            string[] strs = strLevel.Split(',');
			JsonData atData =new JsonData();
			atData[Reportname] ="lose2_popupgift";
			atData[Reportinfo] = new JsonData();
			atData[Reportinfo]["world"]= strs[0];
			atData[Reportinfo]["level"]= strs[1];
			atData[Reportinfo]["abslevel"]= CalculateAbslevel(strs[0],strs[1]);
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}
	}


	public static void LosePopupGiftaAd(string strLevel) {
		try {
            string[] strs = strLevel.Split(',');
			JsonData atData =new JsonData();
			atData[Reportname] ="lose2_popupgift_ad";
			atData[Reportinfo] = new JsonData();
			atData[Reportinfo]["world"]= strs[0];
			atData[Reportinfo]["level"]= strs[1];
			atData[Reportinfo]["abslevel"]= CalculateAbslevel(strs[0],strs[1]);
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}
	}
	public static void LosePopupGiftaAdPlayed() {
		try {
			JsonData atData =new JsonData();
			atData[Reportname] ="lose2_popupgift_adPlayed";
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}
	}
	

	public static void SkillBtnDownInHomeScene() {
		try {
			JsonData atData =new JsonData();
			atData[Reportname] ="skill_btn";			
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}

	}

	/// <summary>
	/// Nothing is parsed here, so both strings reach the JSON unchanged. The level key in this
	/// payload holds lv, not a map level.
	/// </summary>
	public static void SkillUpGrade(string strSkill,string lv) {
		try {			
			JsonData atData =new JsonData();
			atData[Reportname] ="skill_upgrade";		
			atData[Reportinfo] = new JsonData();
			atData[Reportinfo]["witchskill"]= strSkill;				//哪个技能
			atData[Reportinfo]["level"]= lv;						//几级
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}
	}
	
	public static void SkillUpGradeTipsUi() {
		try {
			JsonData atData =new JsonData();
			atData[Reportname] ="skill_tippopup";			
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}
	}
	public static void SkillUpGradeTipsUiBtnDown() {
		try {
			JsonData atData =new JsonData();
			atData[Reportname] ="skill_tippopup_btnupgrade";			
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
			
		}
	}
	
	/// <summary>
	/// Assumes four levels per world: (row - 1) * 4 + column. World 1, level 1 gives 1; world 2,
	/// level 3 gives 4 + 3 = 7. The inputs are not range-checked. int.Parse throws on non-numeric
	/// text, and only the callers' catch blocks absorb that.
	/// </summary>
	public static string CalculateAbslevel(string row , string column) {
		return((int.Parse(row)*4 - 4 +int.Parse(column)).ToString());      //计算出  绝对地图
	}
	
	
	/// <summary>
	/// The event name is whatever string the caller passes, so each gift kind names its own event;
	/// no info object is added.
	/// </summary>
	public static void GiftsGetUIButton(string gift) {//奖励领取
		try {
				JsonData atData =new JsonData();
				atData[Reportname] =gift;
				string str = atData.ToJson();
				UnityForAndroid._instance.UnityReportDictionary(str);
		}
		catch {
		
		}
		
	}
	/// <summary>
	/// eventName is sent as the event name as it is, never split or parsed.
	/// </summary>
	public static void ShopClickOrDone(string eventName){
		try {
			JsonData atData =new JsonData();
			atData[Reportname] =eventName;
			string str = atData.ToJson();
			UnityForAndroid._instance.UnityReportDictionary(str);
		}catch
		{
			
		}
	}
}
