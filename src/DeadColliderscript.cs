/*
 * Drives an enemy through its parent transform. Update waits until the enemy's x is within
 * chu_Radios of the player, then StartMove runs once: after a short delay it dives to the player's
 * height and then zigzags left in DOTween legs until the player is 8 units past it. Touching the
 * Player knocks the enemy away, bounces the player, awards 1 to 3 via UiManager and destroys the
 * parent. A "PlayerWudi" trigger only raises a "HitByWudi" event.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using DG.Tweening;
using BaseFramework;
[ExecuteInEditMode]
public class DeadColliderscript : MonoBehaviour {
	[SerializeField]
	[Tooltip("触发半径")]
	public float chu_Radios = 8;
	[SerializeField]
	[Tooltip("移动速度")]
	public float movespeedY = 2.5f;
	/// <summary>
	/// Used as the delay in seconds before StartMove tweens.
	/// </summary>
	float yMoveSpeed = 0.2f;
	[Tooltip("波浪差值x")]
	public float b_x = 3;
	[Tooltip("波浪差值y")]
	public float b_y = 3;
	[Tooltip("波浪运行时间")]
	public float b_time = 1.5f;
	private GameObject player;
	/// <summary>
	/// Latches on first trigger so StartMove starts only once.
	/// </summary>
	private bool nofly = false;
	private SkeletonAnimation bianfuanim;
	private bool isrun = false;
	private bool fly = false;

	private bool isDie = false;

	// Use this for initialization
	void Start () {
		player = GameObject.Find ("Player");
		bianfuanim = this.transform.parent.GetComponentInChildren<SkeletonAnimation>();
	}

	// Update is called once per frame
	void Update () {
		// Only x is compared, so an enemy at or behind the player's x also passes.
		if (this.transform.position.x - player.transform.position.x <= chu_Radios && !nofly) {
			nofly = true;
			StartCoroutine (StartMove ());

		}
	}

	IEnumerator StartMove()
	{
		yield return new WaitForSeconds (yMoveSpeed);
		if (!isrun) {
			bianfuanim.state.SetAnimation (0, "down", true);
			isrun = true;
		}
		// With the default movespeedY of 2.5, the dive lasts 0.5 seconds.
		this.transform.parent.DOLocalMoveY (player.transform.position.y,movespeedY/5).OnComplete(delegate 
			{
				DoMoveXpower(player.transform.position.y,-1);
			});
	}

	void DoMoveXpower(float y,int i )
	{
		if (!fly) {
			bianfuanim.state.SetAnimation (0, "fly", true);
			fly = true;
		}
		// With the first call's i = -1, the y offset i*-1*b_y is +b_y, so defaults give 3 left and
		// 3 up, then 3 left and 3 down, alternating through recursion.
		transform.parent.DOMove(new Vector3(transform.parent.position.x-b_x,transform.parent.position.y+i*-1*b_y),b_time).SetEase(Ease.Linear).OnComplete(delegate 
			{

			if(player.transform.position.x-this.transform.parent.position.x>=8)
				{
					Destroy(this.transform.parent.gameObject);
				}
				else
				{
					DoMoveXpower(y,-i);
				}
			});
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if (collision.collider.CompareTag ("Player") && !isDie) {
			// isDie keeps a second contact from repeating the reward.
			isDie = true;
			Destroy (this.transform.parent.gameObject.GetComponent <GameFramework.MovingAlongPath> ());
			GameObject particleEffect = EffectsPool._instance.GetTouchEnemyEffect();
			if(particleEffect != null)
			{
				particleEffect.SetActive(true);
				particleEffect.transform.parent = transform;
				particleEffect.transform.position = collision.contacts[0].point;
			}
			TransJump(collision.gameObject.GetComponent<PlayerController> ());
			Rigidbody2D rigidbody2d = this.transform.parent.gameObject.AddComponent <Rigidbody2D> ();
			rigidbody2d.AddForce (new Vector2 (4, 4), ForceMode2D.Impulse);
			// Integer Random.Range excludes its max, giving 1 to 3.
			int randomNum = Random.Range (1, 4);
			UiManager._instance.EatOneCons (1, randomNum);
			GameObject getcoin = EffectsPool._instance.GetCoinGetEffect (randomNum);
			if (getcoin != null) {
				getcoin.SetActive (true);
				getcoin.transform.SetParent (GameObject.Find ("Canvas").transform, false);
				// Subtracting half the screen turns pixel coordinates into centre-based local
				// ones: on 1920x1080, pixel (960,540) becomes (0,0).
				getcoin.transform.localPosition = Camera.main.WorldToScreenPoint(this.transform.position)-new Vector3(Screen.width/2,Screen.height/2,0);
				getcoin.transform.DOLocalMoveY (100,1);

			}
			Destroy (this.transform.parent.gameObject,0.5f);
		}
	}

	void OnTriggerEnter2D(Collider2D collision){
		if (collision.gameObject.CompareTag ("PlayerWudi")) {
			EventInfo eventInfo = new EventInfo ();
			if (this.transform.parent != null) {
				eventInfo.eventObject = this.transform.parent.gameObject;
			} else {
				eventInfo.eventObject = this.gameObject;
			}
			eventInfo.eventFloat.Add ("X", 5);
			eventInfo.eventFloat.Add ("Y", 0);
			EventManager.TriggerEvent("HitByWudi", eventInfo);
		}
	}


	void TransJump(PlayerController playerController){

		playerController.PopByMonster ();

	}
}
