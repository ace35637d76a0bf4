/*
 * Makes a platform that moves along a path vanish once the player leaves it, and optionally brings
 * it back. The script sits on a child of the platform. Update treats a parent with two children as
 * the player riding on it. When the player jumps, or the child count drops back to one, it stops
 * the tween and the path movement, disables the platform's second collider and shrinks the parent.
 * After WaitSecondsApper seconds a pooled effect plays at the path's start, and 0.6 s later the
 * platform is restored and moved back.
 */
using UnityEngine;
using DG.Tweening;

public class JunpAndDismiss : MonoBehaviour {

	[Tooltip("player站在上面多久之后自身消失，不设置请填写-1")]
	public float StandWaitSecons=30;

	[Tooltip("消失等待几秒之后再次出现,不需要此功能请填写-1")]
	public float WaitSecondsApper=2;

	BoxCollider2D[] boxCollider2Ds;


	Vector3 initPosition;

	PlayerController player;

	bool ison;

	/// <summary>
	/// Set while the player is a child of the parent, so each ride dismisses the platform only
	/// once.
	/// </summary>
	bool isonme;

	public Tweener woodManMove;

	GameObject woodeff;

	bool isTouchBottom;

	// Use this for initialization
	void Start () {

		boxCollider2Ds = transform.parent.gameObject.GetComponents<BoxCollider2D>();


		
		initPosition = transform.parent.gameObject.GetComponent<GameFramework.MovingAlongPath>().GetInitialPosition();

		
		player = GameObject.Find("Player").GetComponent<PlayerController>();

	}

	// Update is called once per frame
	void Update () 
	{
		if (transform.parent.childCount == 2 && !isonme)
		{
			isonme = true;

		}




		if(transform.parent.childCount==2 && isonme && ETCInput.GetButtonDown("jump"))
		{
			woodManMove.Kill(false);

			GameObject eff = EffectsPool._instance.FakeCaoDuoAppareEffect();

			if (eff!=null)
			{
				eff.SetActive(true);
				eff.transform.position = transform.position + new Vector3(0,0.1f,0);
			}

			int n = transform.parent.GetComponents<BoxCollider2D>().Length;
			if (n==2)
			transform.parent.GetComponents<BoxCollider2D>()[1].enabled = false;
						
			
			

			transform.parent.GetComponent<GameFramework.MovingAlongPath>().MyStopCoroutine();


			// Detaches the player before the parent is shrunk to 0.01, so the player is not scaled
			// down with it.
			transform.parent.FindChild("Player").transform.parent = null;

			GameObject.Find("Player").GetComponent<PlayerController>().fsm.PerformTransition(Transition.RunAndClick);

			Invoke("DisMissSelf",0);

			isonme = false;
		}

		// The player left without pressing jump (child count back to 1 while isonme), so the same
		// teardown runs without unparenting.
		if (transform.parent.childCount == 1 && isonme)
		{
			woodManMove.Kill(false);
			
			GameObject eff = EffectsPool._instance.FakeCaoDuoAppareEffect();
			
			if (eff!=null)
			{
				eff.SetActive(true);
				eff.transform.position = transform.position + new Vector3(0,0.1f,0);
			}
			
			int n = transform.parent.GetComponents<BoxCollider2D>().Length;
			if (n==2)
			transform.parent.GetComponents<BoxCollider2D>()[1].enabled = false;
			
			
			
			transform.parent.GetComponent<GameFramework.MovingAlongPath>().MyStopCoroutine();
			
			Invoke("DisMissSelf",0);
			
			isonme = false;
	
		}
	
	}


	void DisMissSelf()
	{

		// A scale of 0.01 marks the platform as already dismissed, so a second call does not
		// schedule another reappearance.
		if (transform.parent.localScale==new Vector3(0.01f,0.01f,0.01f))
		{

			return;

		}


		transform.parent.localScale = new Vector3(0.01f,0.01f,0.01f);

		if (WaitSecondsApper!=-1)
		Invoke("AppearSelfEffect",WaitSecondsApper);

	}

	void AppearSelfEffect()
	{
		woodeff = EffectsPool._instance.GetWoodAppareEffect();
		
	
		// If the pool returns no effect, the platform stays hidden.
		if (woodeff!=null && woodeff!=null)
		{
			woodeff.SetActive(true);
			woodeff.transform.position = initPosition;
			
			Invoke("AppearSelf",0.6f);
		}



	}

	void AppearSelf()
	{


		int n = transform.parent.GetComponents<BoxCollider2D>().Length;
		if (n==2)
		transform.parent.GetComponents<BoxCollider2D>()[1].enabled = true;
		
		// Platforms with autoMove restart their path; the others are only put back at their start
		// position.
		if (transform.parent.GetComponent<GameFramework.MovingAlongPath>().autoMove)
		{
			transform.parent.GetComponent<GameFramework.MovingAlongPath>().Respawn();
		}
		else
		{
			
			
			transform.parent.GetComponent<GameFramework.MovingAlongPath>().ResetPosition();
		}

		// Returns the effect to the pool and then hides it.
		EffectsPool._instance.DestroyWoodAppareEffect(woodeff);

		woodeff.SetActive(false);

	}

	void OnTriggerExit2D1(Collider2D collision)
	{
		if (collision.transform.CompareTag("Player") && isTouchBottom)
		{
			foreach(BoxCollider2D boxCollider2D in boxCollider2Ds)
			{
				boxCollider2D.enabled = true;
			}
		}

	}





	
}
