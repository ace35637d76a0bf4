/*
 * Crumbles a wooden platform one stage per second. Stages 1 to 3 play woodBoardBroken_01 to _03,
 * and stage 4 plays _04 and disables the collider. The next step turns off the animation and the
 * particle child. Update drives the stages while the player stands on the platform, and KickStart
 * drives them from a coroutine instead. The mubanRestart event restores the platform.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

using BaseFramework;

public class RottenPlatform : MonoBehaviour {

	PlayerController playerController;
	BoxCollider2D box2D;
	SkeletonAnimation ani;
	GameObject effect;
	Vector3 initPosition;

	//timer
	float timeCount;
	/// <summary>
	/// Next stage to play, starting at 1; Update and Rot both advance it.
	/// </summary>
	int index = 1;

	bool playerOnPlatform = false;

	void Start ()
	{
		initPosition = transform.position;
		box2D = GetComponent<BoxCollider2D>();
		ani = GetComponent<SkeletonAnimation>();
		effect = transform.FindChild("item_603_par").gameObject;
		EventManager.StartListening("mubanRestart", Reset);

	}

	/// <summary>
	/// Restores stage 1, the collider, the animation, the effect and the start position; timeCount
	/// and playerOnPlatform are left unchanged.
	/// </summary>
	void Reset(EventInfo info)
	{
		ani.enabled = true;
		box2D.enabled = true;
		effect.SetActive(true);

		ani.state.SetEmptyAnimation (0, 0.1f);
		index = 1;
		transform.position = initPosition;
	}
	
	// Update is called once per frame
	void Update () {

		if(playerOnPlatform)
		{
			// timeCount is kept when the player steps off, so stepping back on resumes the
			// countdown to the next stage instead of restarting it.
			timeCount += Time.deltaTime;
			if(timeCount >= 1f)
			{
				if(index <= 3)
				{
					ani.state.SetAnimation (0, "woodBoardBroken_0" + index, false);
				}
				else if(index == 4)
				{
					ani.state.SetAnimation (0, "woodBoardBroken_0" + index, false);
					box2D.enabled = false;
				}
				else
				{
					playerOnPlatform = false;
					ani.enabled = false;
					effect.SetActive(false);
				}
				index++;
				timeCount = 0f;
			}
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		if(other.gameObject.tag == "Player")
		{
			Debug.Log("player in dropdown");
			playerOnPlatform = true;
		}
	}

	void OnCollisionStay2D(Collision2D other)
	{
	}

	void OnCollisionExit2D(Collision2D other)
	{
		if(other.gameObject.tag == "Player")
		{
			Debug.Log("player live stop drop");
			playerOnPlatform = false;
		}
	}
	
	public void KickStart()
	{		
		StartCoroutine(Rot());
	}
	
	public void StopMove()
	{
		StopAllCoroutines();	
	}
	
	protected IEnumerator Rot()
	{
		while (true)
		{		
			
			yield return new WaitForSeconds(1f);
			if(index <= 3)
			{
				ani.state.SetAnimation (0, "woodBoardBroken_0" + index, false);
				index += 1;
			}
			else if(index == 4)
			{
				ani.state.SetAnimation (0, "woodBoardBroken_0" + index, false);
				box2D.enabled = false;
				index += 1;
			}
			else
			{
				StopAllCoroutines();
				ani.enabled = false;
				effect.SetActive(false);
				yield return false;
			}


		}
	}
}
