/*
 * Turns a placed marker into a live coin or enemy. In play mode, Start runs a coroutine that loads
 * the prefab chosen by enname from Resources. It parents the spawn beside the marker at the
 * marker's world position, copies this marker's tuning fields onto named components or children of
 * the spawn, then destroys the marker. Because the class also runs in edit mode, Start only spawns
 * while playing. Geticon uses the same enum to copy the prefab's sprite onto the marker and, for
 * trigger-based enemies, to shift the marker's box collider by the trigger distance.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using GameFramework;


/// <summary>
/// Start also fires in the editor because of this attribute, which is why spawning is guarded by
/// Application.isPlaying.
/// </summary>
[ExecuteInEditMode]
public class ObjectsMakerScripts : MonoBehaviour {
	//定义枚举变量
	public enum MyEnum{
		coin,
		middlecoin,
		bigcoin,
		xiaoji,
		woniu,
		ciwei,
		bianfu,
		huangfeng,
		xianrenzhang1,
		xianrenzhang2,
        frog
		
	}
	//创建枚举变量；
	public MyEnum enname;

	//刺猬===========1
	[Header("刺猬")]
	public bool avoidHoles_tog;//大的刺猬触发移动后，移动方式
	//蝙蝠===========2
	[Header("蝙蝠")]
	[Tooltip("触发半径")]
	[SerializeField] public float chu_Radios=8.0f;//参数，触发后到移动到自身位置开始运动的距离。
	/// <summary>
	/// Private but serialized, so it is set in the Inspector and copied to the bat's
	/// DeadColliderscript along with the public bat fields.
	/// </summary>
	[SerializeField]
	[Tooltip("移动速度")]
	float movespeedY=2.5f;//最终速度乘子。
	[Tooltip("波浪差值x")]
	public float b_x=3.0f;//波浪x： 从运行起点到 x-b_x 位置的运动轨迹
	[Tooltip("波浪差值y")]
	public float b_y=3.0f;//波浪y； 从运行起点到 b-y + Y 位置的运动轨迹
	[Tooltip("波浪运行时间")]
	public float b_time=1.5f;//波浪的运动时间；
	//黄蜂===========3
	[Header("黄蜂")]
	public float triggetDistance;//一条轴的长度
	/// <summary>
	/// avoidHoles_kur goes to the Kuribo (xiaoji) spawn and avoidHoles_nok to the Nokonokoa (woniu)
	/// spawn.
	/// </summary>
	public bool avoidHoles_kur;
	public bool avoidHoles_nok;
	//小鸡========4
	[Header("小鸡")]
	public float Distance_xiaoji=18.0f;//前进距离
	public float speed_x=2.5f;//前进速度
	//huwniu====5
	[Header("蜗牛")]
	public float Distance_woniu=18.0f;
	public float speed_x_woniu=1.5f;
    //仙人掌====6
    [Header("仙人掌")]
    public bool uptobotton=true;
	/// <summary>
	/// The vertical pipe group goes to MoveUpAndDown on the Enemy_BlackPakkun child; uptobotton is
	/// passed inverted as MonsterTop.
	/// </summary>
	public Vector3 vo=Vector3.zero;//vo是速度矢量
	public float oncetime=1.0f;//运动一次一共需要的时间。
	public float staytime=2.0f;//到达顶点或者底部后停留的时间。
	public float speed=3.0f;//运动速度的倍数
	//仙人掌左右====7 
	[Header("仙人掌横向")]
	public bool left_horizon=true;
	/// <summary>
	/// The horizontal pipe group goes to MoveLeftAndRight; unlike the vertical case, left_horizon
	/// is passed unchanged as MonsterLeft.
	/// </summary>
	public Vector3 vo_horizon=Vector3.zero;//vo是速度矢量
	public float oncetime_horizon=1.0f;//运动一次一共需要的时间。
	public float staytime_horizon=2.0f;//到达顶点或者底部后停留的时间。
	public float speed_horizon=3.0f;//运动速度的倍数
    //地底青蛙===============
	[Header("青蛙")]
    public int waitTime =2;
    /// <summary>
    /// waitTime and groudH are copied onto AutoMoveUpToDown on the frog's root object.
    /// </summary>
    public int groudH=5;

    /// <summary>
    /// Cached in Start, in edit mode as well; Geticon skips the offset step when the marker has no
    /// BoxCollider2D.
    /// </summary>
    private BoxCollider2D boxCollider;
	void Start () {
		//在游戏的时候执行
		if (Application.isPlaying) {
			// The coroutine runs up to its first yield right away, then finishes over later
			// frames.
			StartCoroutine (CreatEnemy ());
		}
        boxCollider = GetComponent<BoxCollider2D>();


    }
	// Update is called once per frame
	void Update () {

	}
    

    //根据需求生成每一个怪物，
    IEnumerator CreatEnemy(){
		// Every case follows the same order: load, wait a frame, instantiate, parent and place,
		// name, wait again, copy settings, then destroy the marker.
		switch (enname) {
		//小怪物1 金币

		case MyEnum.coin:
			Object objs = Resources.Load ("FinishedObjects/Coin");
			// Yielding a plain object makes the coroutine resume on the next frame.
			yield return objs;
			GameObject gam =(GameObject)Instantiate (objs);
			// Parenting to the marker's parent keeps the spawn in the same hierarchy group; the
			// world-position assignment that follows puts it exactly on the marker whatever the
			// parent's transform.
			gam.transform.SetParent (this.transform.parent, false);
			gam.transform.position = this.transform.position;
			gam.name = "Coin";
			yield return gam;
			// The marker removes itself once the spawn is set up, so each marker spawns only once;
			// Destroy takes effect at the end of the frame, after the break.
			Destroy (this.gameObject);
			break;

            //小怪物2 边幅
		case MyEnum.bianfu:
			Object objs2 = Resources.Load ("FinishedObjects/Bianfu");
			yield return objs2;
			GameObject bianfu =(GameObject)Instantiate (objs2);
			bianfu.transform.SetParent (this.transform.parent, false);
			bianfu.transform.position = this.transform.position;
			bianfu.name = "Bianfu";
			yield return bianfu;		
			// The bat's trigger and wave settings live on its DeadCollider child, found by name;
			// if that child is renamed, FindChild returns null and these lines throw.
			bianfu.transform.FindChild ("DeadCollider").GetComponent<DeadColliderscript> ().chu_Radios = this.chu_Radios;
			bianfu.transform.FindChild ("DeadCollider").GetComponent<DeadColliderscript> ().movespeedY = this.movespeedY;
			bianfu.transform.FindChild ("DeadCollider").GetComponent<DeadColliderscript> ().b_x = this.b_x;
			bianfu.transform.FindChild ("DeadCollider").GetComponent<DeadColliderscript> ().b_y = this.b_y;
			bianfu.transform.FindChild ("DeadCollider").GetComponent<DeadColliderscript> ().b_time = this.b_time;
			Destroy (this.gameObject);
			break;
		//小怪物3 大金币
		case MyEnum.bigcoin:
			Object objs3 = Resources.Load ("FinishedObjects/bigCons");
			yield return objs3;
			GameObject bigcoin =(GameObject)Instantiate (objs3);
			bigcoin.transform.SetParent (this.transform.parent, false);
			bigcoin.transform.position = this.transform.position;
			bigcoin.name = "bigCons";
			yield return bigcoin;		

			Destroy (this.gameObject);
			break;
		//小怪物4  刺猬
		case MyEnum.ciwei:
			Object objs4 = Resources.Load ("FinishedObjects/Enemy_Togezo");
			yield return objs4;
			GameObject ciwei =(GameObject)Instantiate (objs4);
			ciwei.transform.SetParent (this.transform.parent, false);
			ciwei.transform.position = this.transform.position;
			// Here avoidHoles is set before the second frame wait, while the other cases copy
			// their settings after it.
			ciwei.GetComponent<AutoMoveMonster> ().avoidHoles = this.avoidHoles_tog;
			ciwei.name = "Enemy_Togezo";
			yield return ciwei;		

			Destroy (this.gameObject);
			break;
		//小怪物5  金币2
		case MyEnum.middlecoin:
			Object objs5 = Resources.Load ("FinishedObjects/middleCons");
			yield return objs5;
			GameObject middlecoin =(GameObject)Instantiate (objs5);
			middlecoin.transform.SetParent (this.transform.parent, false);
			middlecoin.transform.position = this.transform.position;
			middlecoin.name = "middleCons";
			yield return middlecoin;		

			Destroy (this.gameObject);
			break;
		//小怪物6 woniu
		case MyEnum.woniu:
			{Object objs6 = Resources.Load ("FinishedObjects/Enemy_Nokonokoa");
			yield return objs6;
			GameObject woniu =(GameObject)Instantiate (objs6);
			woniu.transform.SetParent (this.transform.parent, false);
			woniu.transform.position = this.transform.position;
			woniu.GetComponent<AutoMoveMonster> ().avoidHoles = this.avoidHoles_nok;
			woniu.name = "Enemy_Nokonokoa";
			yield return woniu;		
			// The snail's trigger child is named "TriggerSnall (1)" and the chick's is
			// "GameObject"; both carry TriggerSnall.
			woniu.transform.FindChild ("TriggerSnall (1)").GetComponent<TriggerSnall> ().Distance = (int)Distance_woniu;
			woniu.transform.GetComponent<AutoMoveMonster>().speedX = speed_x_woniu;

			Destroy (this.gameObject);
			break;}//小怪物7 xiaoji
		case MyEnum.xiaoji:
			{Object objs7 = Resources.Load ("FinishedObjects/Enemy_Kuribo");
			yield return objs7;
			GameObject xiaoji =(GameObject)Instantiate (objs7);
			xiaoji.transform.SetParent (this.transform.parent, false);
			xiaoji.transform.position = this.transform.position;
			xiaoji.GetComponent<AutoMoveMonster> ().avoidHoles = this.avoidHoles_kur;
			xiaoji.name = "Enemy_Kuribo";
			yield return xiaoji;		
			xiaoji.transform.FindChild ("GameObject").GetComponent<TriggerSnall> ().Distance = (int)Distance_xiaoji;
			xiaoji.transform.GetComponent<AutoMoveMonster>().speedX = speed_x;	
			Destroy (this.gameObject);
			break;}
		//小怪物8 huangfeng
		case MyEnum.huangfeng:
			{Object objs7 = Resources.Load ("FinishedObjects/Enemy_huangfeng");
			yield return objs7;
			GameObject Enemy_huangfeng =(GameObject)Instantiate (objs7);
			Enemy_huangfeng.transform.SetParent (this.transform.parent, false);
			Enemy_huangfeng.transform.position = this.transform.position;
			Enemy_huangfeng.name = "Enemy_huangfeng";
			yield return Enemy_huangfeng;		
			// Only the trigger distance is passed; the wasp gets no speed setting from the marker.
			Enemy_huangfeng.transform.FindChild ("TriggerFly").GetComponent<TriggerKiller> ().Distance = (int)triggetDistance;
			
			Destroy (this.gameObject);
			break;}
		//小怪物9 xianrenzhang
		case MyEnum.xianrenzhang1:
			{Object objs9 = Resources.Load ("FinishedObjects/Enemy_Pipe1");
			yield return objs9;
			GameObject Enemy_Pipe1 =(GameObject)Instantiate (objs9);
			Enemy_Pipe1.transform.SetParent (this.transform.parent, false);
			Enemy_Pipe1.transform.position = this.transform.position;
			Enemy_Pipe1.name = "Enemy_Pipe1";
			yield return Enemy_Pipe1;		
			// GetStart is called only after all five fields are set from this marker.
			Enemy_Pipe1.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveUpAndDown> ().v = vo;
			Enemy_Pipe1.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveUpAndDown> ().OnceTime = oncetime;
			// Inverted: uptobotton true gives MonsterTop false.
			Enemy_Pipe1.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveUpAndDown> ().MonsterTop = !uptobotton;
			Enemy_Pipe1.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveUpAndDown> ().stayTimes = staytime;
			Enemy_Pipe1.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveUpAndDown> ().speed = speed;
			Enemy_Pipe1.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveUpAndDown> ().GetStart ();
			Destroy (this.gameObject);
			break;}
		case MyEnum.xianrenzhang2:
			{Object objs10 = Resources.Load ("FinishedObjects/Enemy_Pipe2");
			yield return objs10;
			GameObject Enemy_Pipe2 =(GameObject)Instantiate (objs10);
			Enemy_Pipe2.transform.SetParent (this.transform.parent, false);
			Enemy_Pipe2.transform.position = this.transform.position;
			Enemy_Pipe2.name = "Enemy_Pipe2";
			yield return Enemy_Pipe2;		
			Enemy_Pipe2.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveLeftAndRight> ().v = vo_horizon;
			Enemy_Pipe2.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveLeftAndRight> ().OnceTime = oncetime_horizon;
			// Passed straight through, unlike MonsterTop in the vertical case.
			Enemy_Pipe2.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveLeftAndRight> ().MonsterLeft = left_horizon;
			Enemy_Pipe2.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveLeftAndRight> ().stayTimes = staytime_horizon;
			Enemy_Pipe2.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveLeftAndRight> ().speed = speed_horizon;
			Enemy_Pipe2.transform.FindChild ("Enemy_BlackPakkun").GetComponent<MoveLeftAndRight> ().GetStart ();
			Destroy (this.gameObject);
			break;}
        
            case MyEnum.frog:
            {
                Object objsfrog = Resources.Load("FinishedObjects/Enemy_Frog");
               yield return objsfrog;
                GameObject Enemy_Frog= (GameObject)Instantiate(objsfrog);
                Enemy_Frog.transform.SetParent(transform.parent, false);
                Enemy_Frog.transform.position = transform.position;
                Enemy_Frog.name = "Enemy_Frog";
                yield return Enemy_Frog;
                // The frog's settings sit on its root object rather than a child.
                Enemy_Frog.GetComponent<AutoMoveUpToDown>().waitTime = waitTime;
                Enemy_Frog.GetComponent<AutoMoveUpToDown>().groudH = groudH;

              
                Destroy(this.gameObject);
                break;
            }


        }

	}
		/// <summary>
		/// Mirrors CreatEnemy's enum-to-prefab mapping but only reads each prefab: its
		/// SpriteRenderer sprite is copied onto the marker, which needs a SpriteRenderer of its
		/// own.
		/// </summary>
		void Geticon(){
			switch (enname) {
				case MyEnum.coin:
					GameObject gamcoin = Resources.Load ("FinishedObjects/Coin") as GameObject;
					this.GetComponent<SpriteRenderer> ().sprite = gamcoin.GetComponent<SpriteRenderer> ().sprite;
					
					
					break;
				//小怪物2 边幅
				case MyEnum.bianfu:

					GameObject gammbi = Resources.Load ("FinishedObjects/Bianfu") as GameObject;
					this.GetComponent<SpriteRenderer> ().sprite = gammbi.GetComponent<SpriteRenderer> ().sprite;
					break;
				//小怪物3 大金币
				case MyEnum.bigcoin:

					GameObject gambigc = Resources.Load ("FinishedObjects/bigCons") as GameObject;
					this.GetComponent<SpriteRenderer> ().sprite = gambigc.GetComponent<SpriteRenderer> ().sprite;
					break;
				//小怪物4  刺猬
				case MyEnum.ciwei:
					GameObject gamCIWEI = Resources.Load ("FinishedObjects/Enemy_Togezo") as GameObject;
					this.GetComponent<SpriteRenderer> ().sprite = gamCIWEI.GetComponent<SpriteRenderer> ().sprite;

					break;
				//小怪物5  金币2
				case MyEnum.middlecoin:
					GameObject gamMC = Resources.Load ("FinishedObjects/middleCons") as GameObject;
					this.GetComponent<SpriteRenderer> ().sprite = gamMC.GetComponent<SpriteRenderer> ().sprite;

					break;
				//小怪物6 woniu
				case MyEnum.woniu:
					GameObject objs6 = Resources.Load ("FinishedObjects/Enemy_Nokonokoa") as GameObject;
					this.GetComponent<SpriteRenderer> ().sprite = objs6.GetComponent<SpriteRenderer> ().sprite;
					if (boxCollider) {
						// Moves the collider's centre left by the walk distance; with the default
						// 18 the offset is (-18, 0) in local units.
						boxCollider.offset = new Vector2 ( -Distance_woniu,0);
					}
					break;
				//小怪物7 xiaoji
				case MyEnum.xiaoji:
					GameObject objs7 = Resources.Load ("FinishedObjects/Enemy_Kuribo") as GameObject;
					this.GetComponent<SpriteRenderer> ().sprite = objs7.GetComponent<SpriteRenderer> ().sprite;
					if (boxCollider) {
						boxCollider.offset = new Vector2 ( -Distance_xiaoji,0);
					}
					break;
				//小怪物8 huangfeng
				case MyEnum.huangfeng:
					GameObject objs8 = Resources.Load ("FinishedObjects/Enemy_huangfeng") as GameObject;
					this.GetComponent<SpriteRenderer> ().sprite = objs8.GetComponent<SpriteRenderer> ().sprite;
					if (boxCollider) {
						// Uses the float triggetDistance, whereas the spawn receives its truncated
						// int.
						boxCollider.offset = new Vector2 ( -triggetDistance,0);
					}
					break;
			case MyEnum.xianrenzhang1:
				// Pipe and frog markers only change sprite; their collider offset is left as it
				// is.
				GameObject objs9 = Resources.Load ("FinishedObjects/Enemy_Pipe1") as GameObject;
				this.GetComponent<SpriteRenderer> ().sprite = objs9.GetComponent<SpriteRenderer> ().sprite;
				break;
			case MyEnum.xianrenzhang2:
				GameObject objs10 = Resources.Load ("FinishedObjects/Enemy_Pipe2") as GameObject;
				this.GetComponent<SpriteRenderer> ().sprite = objs10.GetComponent<SpriteRenderer> ().sprite;
					break;
                case MyEnum.frog:
                GameObject objs11 = Resources.Load("FinishedObjects/Enemy_Frog") as GameObject;
                this.GetComponent<SpriteRenderer>().sprite = objs11.GetComponent<SpriteRenderer>().sprite;
                break;

            }



		}
}
