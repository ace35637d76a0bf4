/*
 * Keeps a pool of inactive effect objects for each kind, loaded from Resources/EffectPool and
 * filled in Start under the scene object "Effects". Each Get method hands out the oldest pooled
 * object, or a fresh inactive instance when its pool is empty, and leaves activation to the
 * caller. Each Destroy method deactivates the object and returns it to its pool while that pool is
 * under its cap, and otherwise destroys it. Callers reach the pool through _instance, which
 * OnEnable sets.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EffectsPool : MonoBehaviour {

	/// <summary>
	/// Set by the first EffectsPool to be enabled; later instances do not replace it.
	/// </summary>
	public static  EffectsPool _instance=null;

	private Transform parentTrans;
	/// <summary>
	/// Cap for returning run effects in DestroyRunEffect.
	/// </summary>
	private const int runListnum=5;
	/// <summary>
	/// 奔跑灰色特效
	/// </summary>
	private  List<GameObject> runEffectlist=new List<GameObject> ();
	/// <summary>
	/// 落地特效
	/// </summary>
	private  List<GameObject> downLoadEffectlist=new List<GameObject> ();
	/// <summary>
	/// Cap on eatconEffectlist, used by both AddEatConEffect and DestroyEatConEffect.
	/// </summary>
	private const int littleEateffect=5;
	/// <summary>
	/// 吃砖出现的闪光特效
	/// </summary>
	private  List<GameObject> eatconEffectlist=new List<GameObject> ();

	/// <summary>
	/// 碰到金币怪出现特效
	/// </summary>
	private  List<GameObject> TouchEnemyEffectlist=new List<GameObject> ();

	private const int woodAppareListNum=2;

	private List<GameObject> woodAppareEffectList=new List<GameObject> ();

	private const int fakeCaoduoNum=2;

	private List<GameObject> fakeCaoduoEffectList=new List<GameObject> ();
	/// <summary>
	/// 撞中方块出现金币的特效
	/// </summary>
	private  List<GameObject> dingCoinEffectList=new List<GameObject> ();

	private const int dingCoinNum=2;

	/// <summary>
	/// 吃到中型金币出现的特效
	/// </summary>
	private  List<GameObject> midCoinEffectList=new List<GameObject> ();
	private const int midCoinNum=3;
	/// <summary>
	/// 碰到大型金币出现的特效
	/// </summary>
	private  List<GameObject> bigCoinEffectList=new List<GameObject> ();
	private const int bigCoinNum=2;

	///普通金币出现的特效
	/// </summary>
	private  List<GameObject> coinGetEffectList=new List<GameObject> ();
	/// <summary>
	/// Number of coinGet objects AddCoinGetEffect creates in Start; the return cap in
	/// DestroyCoinGetEffect is 5 instead.
	/// </summary>
	private const int coinGetNum=3;	

	/// <summary>
	/// Nothing in this class sets it to false; when false, Start fills nothing and every Get method
	/// returns null, which BianfuState.DoDie checks for.
	/// </summary>
	private bool hasEffect=true;

	// Use this for initialization
	void Start () {		
		if (!hasEffect) {
			return;
		}
		// Start needs a scene object named "Effects"; every pooled instance is parented under it
		// with its local transform kept, because SetParent is called with worldPositionStays
		// false.
		parentTrans=GameObject.Find("Effects").transform;
		AddRunEffect ();
		AddwoodAppareEffect ();
		AddDingCoinEffect ();
		AddTouchEnemyEffect ();
		AddMidCoinEffect ();
		AddBigCoinEffect ();
		AddCoinGetEffect ();
		AddEatConEffect ();
	}
		
	private void AddCoinGetEffect()
	{
		// The while loop tops the pool up to coinGetNum, so an empty list gets 3 objects.
		while (coinGetEffectList.Count<coinGetNum) {
			GameObject obj=Instantiate(Resources.Load ("EffectPool/coinGet"))as GameObject;
			obj.transform.SetParent(parentTrans,false);
			obj.SetActive(false);
			coinGetEffectList.Add(obj);
		}
	}

	private void AddRunEffect()
	{
		// Each check is an if, so one call adds at most one run effect and one downLoadEffectlist
		// object, although the caps are 5 and 2.
		if (runEffectlist.Count<runListnum) {
			GameObject obj=Instantiate(Resources.Load ("EffectPool/RunEffect"))as GameObject;
			obj.transform.SetParent(parentTrans,false);
			obj.SetActive(false);
			runEffectlist.Add(obj);
		}

		if (downLoadEffectlist.Count<2) {
			GameObject obj=Instantiate(Resources.Load ("EffectPool/luodiEffect"))as GameObject;
			obj.transform.SetParent(parentTrans,false);
			obj.SetActive(false);
			downLoadEffectlist.Add(obj);
		}
	}


	private void AddwoodAppareEffect()
	{
		// Both pools are filled to 5 objects.
		while(woodAppareEffectList.Count<5)
		{		
			GameObject obj=Instantiate(Resources.Load("EffectPool/woodAppare"))as GameObject;
			obj.transform.SetParent(parentTrans,false);
			obj.SetActive(false);
			woodAppareEffectList.Add(obj);
		}

		while(fakeCaoduoEffectList.Count<5)
		{		
			GameObject obj=Instantiate(Resources.Load("EffectPool/fakeCaoduo"))as GameObject;
			obj.transform.SetParent(parentTrans,false);
			obj.SetActive(false);
			fakeCaoduoEffectList.Add(obj);
		}
	}

	private void AddDingCoinEffect()
	{
		// Adds dingCoinNum objects on every call without checking the current count.
		for (int i = 0; i < dingCoinNum; i++) {
			GameObject obj=Instantiate(Resources.Load("EffectPool/dingCoin"))as GameObject;
			obj.transform.SetParent(parentTrans,false);
			obj.SetActive(false);
			dingCoinEffectList.Add(obj);
		}
	}

	private void AddMidCoinEffect()
	{
		for (int i = 0; i < midCoinNum; i++) {
			GameObject obj=Instantiate(Resources.Load("EffectPool/eatMidCoin"))as GameObject;
			obj.transform.SetParent(parentTrans,false);
			obj.SetActive(false);
			midCoinEffectList.Add(obj);
		}
	}

	private void AddBigCoinEffect()
	{
		for (int i = 0; i < bigCoinNum ; i++) {
			GameObject obj=Instantiate(Resources.Load("EffectPool/eatBigCoin"))as GameObject;
			obj.transform.SetParent(parentTrans,false);
			obj.SetActive(false);
			bigCoinEffectList.Add(obj);
		}
	}

	private void AddTouchEnemyEffect()
	{
		while (TouchEnemyEffectlist.Count<5) {
			GameObject obj=Instantiate(Resources.Load ("EffectPool/TouchEnemy"))as GameObject;
			obj.transform.SetParent(parentTrans,false);
			obj.SetActive(false);
			TouchEnemyEffectlist.Add(obj);
		}
	}

	/// <summary>
	/// Fills the child "consNum" Text with "x" plus the count before handing the object out; for
	/// example, coinNum 3 shows "x3".
	/// </summary>
	public GameObject GetCoinGetEffect(int coinNum)
	{
		if (!hasEffect) {
			return null;
		}

		if (coinGetEffectList.Count>0) {
			// Get takes index 0 and the Destroy methods append at the end, so pooled objects are
			// reused oldest-returned first.
			GameObject back=coinGetEffectList[0];
			back.transform.FindChild("consNum").GetComponent<Text>().text="x"+coinNum.ToString();
			coinGetEffectList.Remove(back);
			return back;
		}else{		
			// A fresh instance is not stored in the pool; it joins the pool only if it comes back
			// through DestroyCoinGetEffect while the pool has room.
			GameObject back =Instantiate( Resources.Load("EffectPool/coinGet"))as GameObject;	
			back.transform.FindChild("consNum").GetComponent<Text>().text="x"+coinNum.ToString();
			// Uses the parent setter, which keeps the world transform, unlike the SetParent(...,
			// false) calls in the fill methods.
			back.transform.parent=parentTrans;
			back.SetActive(false);
			return back;
		}	
	}

	public GameObject GetTouchEnemyEffect()
	{
		if (!hasEffect) {
			return null;
		}

		if (TouchEnemyEffectlist.Count>0) {
			GameObject back=TouchEnemyEffectlist[0];		
			TouchEnemyEffectlist.Remove(back);
			return back;
		}else{		
			GameObject back =Instantiate( Resources.Load("EffectPool/TouchEnemy"))as GameObject;		
			back.transform.parent=parentTrans;
			back.SetActive(false);
			return back;
		}	
	}

	public GameObject GetMidCoinEffect()
	{
		if (!hasEffect) {
			return null;
		}

		if (midCoinEffectList.Count>0) {
			GameObject back=midCoinEffectList[0];		
			midCoinEffectList.Remove(back);
			return back;
		}else{		
			GameObject back =Instantiate( Resources.Load("EffectPool/eatMidCoin"))as GameObject;		
			back.transform.parent=parentTrans;
			back.SetActive(false);
			return back;
		}	
	}

	/// <summary>
	/// Returns an effect to midCoinEffectList while the list holds fewer than 5, and otherwise
	/// destroys it; the other Destroy methods follow the same rule with their own caps.
	/// </summary>
	public void DestroyMidCinEffect(GameObject gam)
	{
		if (midCoinEffectList.Count<5) {
			gam.SetActive(false);
			midCoinEffectList.Add(gam);
		}else{
			Destroy(gam);
		}
	}

	public GameObject GetBigCoinEffect()
	{
		if (!hasEffect) {
			return null;
		}

		if (bigCoinEffectList.Count>0) {
			GameObject back=bigCoinEffectList[0];		
			bigCoinEffectList.Remove(back);
			return back;
		}else{		
			GameObject back =Instantiate( Resources.Load("EffectPool/eatBigCoin"))as GameObject;		
			back.transform.parent=parentTrans;
			back.SetActive(false);
			return back;
		}	
	}
	public void DestroyCoinGetEffect(GameObject gam)
	{
		// This method does not reparent the object, so a coin effect that BianfuState moved under
		// the Canvas stays there while pooled.
		if (coinGetEffectList.Count<5) {
			gam.SetActive(false);
			coinGetEffectList.Add(gam);
		}else{
			Destroy(gam);
		}
	}

	public void DestroyBigCinEffect(GameObject gam)
	{
		if (bigCoinEffectList.Count<5) {
			gam.SetActive(false);
			bigCoinEffectList.Add(gam);
		}else{
			Destroy(gam);
		}
	}

	public void DestroyTouchEnemyEffect(GameObject gam)
	{
		if (TouchEnemyEffectlist.Count<5) {
			// Null is ignored only while the pool has room; once the pool is at its cap, the
			// object goes straight to Destroy.
			if (gam!=null) {
				gam.SetActive(false);
				TouchEnemyEffectlist.Add(gam);
			}
		}else{
			Destroy(gam);
		}
	}
	/// <summary>
	/// 奔跑特效
	/// </summary>
	public GameObject GetRunEffect()
	{
		if (!hasEffect) {
			return null;		
		}

		// runEffectlist starts with a single object, so a second request before any return
		// instantiates a new one.
		if (runEffectlist.Count>0) {
			GameObject back=runEffectlist[0];
			runEffectlist.Remove(back);
			return back;
		}else{
			GameObject back =Instantiate (Resources.Load ("EffectPool/RunEffect"))as GameObject;
			back.transform.parent=parentTrans;
			back.SetActive(false);
			return back;
		}
	}

	/// <summary>
	/// 吃到木头特效
	/// </summary>
	public GameObject GetWoodAppareEffect()
	{
		if (!hasEffect) {
			return null;		
		}

		if (woodAppareEffectList.Count>0) {
			GameObject back=woodAppareEffectList[0];
			// Unlike the other Get methods, this one also deactivates the pooled object on the way
			// out.
			back.SetActive(false);
			woodAppareEffectList.Remove(back);
			return back;
		}else{
			GameObject back =Instantiate (Resources.Load ("EffectPool/woodAppare"))as GameObject;
			back.transform.parent=parentTrans;
			back.SetActive(false);
			return back;
		}
	}

	public GameObject FakeCaoDuoAppareEffect()
	{
		if (!hasEffect) {
			return null;		
		}

		if (fakeCaoduoEffectList.Count>0) {
			GameObject back=fakeCaoduoEffectList[0];
			fakeCaoduoEffectList.Remove(back);
			return back;
		}else{
			GameObject back =Instantiate (Resources.Load ("EffectPool/fakeCaoduo"))as GameObject;
			back.transform.SetParent(parentTrans,false);
			back.SetActive(false);
			return back;
		}
	}

	/// <summary>
	/// 落地烟特效
	/// </summary>
	public GameObject GetdownLoadEffect()
	{
		if (!hasEffect) {
			return null;		
		}

		if (downLoadEffectlist.Count>0) {
			GameObject back=downLoadEffectlist[0];
			downLoadEffectlist.Remove(back);
			return back;
		}else{
			GameObject back =Instantiate (Resources.Load ("EffectPool/luodiEffect"))as GameObject;
			back.transform.SetParent(parentTrans,false);
			back.SetActive(false);
			return back;
		}
	}
	/// <summary>
	/// 销毁吃砖的光线特效 
	/// </summary>
	public void DestroyEatConEffect(GameObject gam)
	{
		if (eatconEffectlist.Count<littleEateffect) {
			gam.SetActive(false);
			eatconEffectlist.Add(gam);
		}else{
			Destroy(gam);
		}	
	}

	public void DestroyRunEffect(GameObject gam)
	{
		if (runEffectlist.Count<runListnum) {
			runEffectlist.Add(gam);
			gam.SetActive(false);
		}else{
			Destroy(gam);
		}	
	}

	/// <summary>
	/// 销毁吃到木头特效
	/// </summary>
	public void DestroyWoodAppareEffect(GameObject gam)
	{
		if (woodAppareEffectList.Count<5) {
			gam.SetActive(false);
			woodAppareEffectList.Add(gam);
		}else{
			Destroy(gam);
		}	
	}

	public void DestroyFakeAppareEffect(GameObject gam)
	{
		if (fakeCaoduoEffectList.Count<5) {
			gam.SetActive(false);
			fakeCaoduoEffectList.Add(gam);
		}else{
			Destroy(gam);
		}	
	}

	public void DestroydownLoadEffect(GameObject gam)
	{
		// Accepts up to 5 returned downLoadEffectlist objects, although Start creates only one.
		if (downLoadEffectlist.Count<5) {
			gam.SetActive(false);
			downLoadEffectlist.Add(gam);
		}else{
			Destroy(gam);
		}	
	}
		
	private void OnEnable()
	{
		if (_instance==null) {
			_instance=this;
		}
	}

	private void AddEatConEffect()
	{
		// There are two if blocks, so each call adds up to two objects and Start leaves the pool
		// at 2, below littleEateffect.
		if (eatconEffectlist.Count<littleEateffect) {
			GameObject obj=Instantiate(Resources.Load("EffectPool/EatConEffects"))as GameObject;
			obj.transform.SetParent(parentTrans,false);
			obj.SetActive(false);
			eatconEffectlist.Add(obj);
		}

		if (eatconEffectlist.Count<littleEateffect) {
			GameObject obj=Instantiate(Resources.Load("EffectPool/EatConEffects"))as GameObject;
			obj.transform.SetParent(parentTrans,false);
			obj.SetActive(false);
			eatconEffectlist.Add(obj);
		}
	}

	/// <summary>
	/// 获取吃砖的光线特效 
	/// </summary>
	public GameObject GetEatConEffect()
	{
		if (!hasEffect) {
			return null;		
		}
		if (eatconEffectlist.Count>0) {
			GameObject back=eatconEffectlist[0];
			eatconEffectlist.Remove(back);
			return back;
		}else{
			GameObject back =Instantiate (Resources.Load ("EffectPool/EatConEffects"))as GameObject;
			back.transform.SetParent(parentTrans,false);
			back.SetActive(false);
			return back;
		}
	}

	public GameObject GetDingCoinEffect()
	{
		if (!hasEffect) {
			return null;		
		}
		if (dingCoinEffectList.Count>0) {
			GameObject back=dingCoinEffectList[0];
			dingCoinEffectList.Remove(back);
			return back;
		}else{
			GameObject back =Instantiate (Resources.Load ("EffectPool/dingCoin"))as GameObject;
			back.transform.SetParent(parentTrans,false);
			back.SetActive(false);
			return back;
		}
	}

	public void DestroyDingCoinEffect(GameObject gam)
	{
		// The Contains check keeps one object from being listed twice in the pool.
		if (dingCoinEffectList.Count<5&&!dingCoinEffectList.Contains(gam)) {
			gam.SetActive(false);
			dingCoinEffectList.Add(gam);
		}else{
			Destroy(gam);
		}	
	}

}
