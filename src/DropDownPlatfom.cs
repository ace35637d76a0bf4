/*
 * Moves a platform vertically toward y = end at speed units per second while the player stands on
 * it. The player is parented to it so they ride along. Leaving stops the motion, and the
 * "mubanRestart" event puts it back at its play-start position. In edit mode, Update keeps start
 * and startPoint matched to the transform, and a gizmo draws the travel line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BaseFramework;
using GameFramework;

[ExecuteInEditMode]
public class DropDownPlatfom : MonoBehaviour 
{
	public float start;
	public float end;
	public float speed;
	PlayerController playerController;
	Rigidbody2D playerBody2D;
	
	Vector3 startPoint;
	Vector3 endPoint;
	
	// Use this for initialization
	void Start () 
	{
		if (Application.isPlaying)
		{
			GameObject player = GameObject.Find("Player");
			playerController = player.GetComponent<PlayerController>();
			playerBody2D = player.GetComponent<Rigidbody2D>();
			
			start = this.transform.position.y;
			startPoint = this.transform.position;

			// Registered only in play mode.
			EventManager.StartListening("mubanRestart", Restart);
		}
		else
		{
			
		}
	}

	void Restart(EventInfo eventInfo)
	{
		this.transform.position = startPoint;
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		if (!Application.isPlaying)
		{
			start = this.transform.position.y;
			startPoint = this.transform.position;
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		
		if (other.gameObject.tag == "Player")
		{
			Debug.Log("player in dropdown");
			// Parenting makes the player move with the platform.
			playerController.transform.SetParent(transform);
			
			this.KickStart();
		}
	}
	
	void OnCollisionStay2D(Collision2D other)
	{
		
	}
	
	void OnCollisionExit2D(Collision2D other)
	{
		if (other.gameObject.tag == "Player")
		{
			Debug.Log("player live stop drop");
			
			playerController.transform.parent = null;
			
			this.StopMove();
		}
	}
	
	public void KickStart() 
	{
		// Only y changes; x and z stay as they are now.
		endPoint = new Vector3(transform.position.x,end,transform.position.z);
		StartCoroutine(Move(transform.position, endPoint, speed));
	}
	
	public void StopMove() 
	{
		// Stops every coroutine on this component, which here means Move.
		this.StopAllCoroutines();
	}
	
	protected virtual IEnumerator Move( Vector3 pos1, Vector3 pos2,float _speed)
	{
		float tPos = 0;
		while( tPos < 1 ) 
		{
			// tPos grows by speed/distance per second: distance 4 at speed 2 finishes in 2
			// seconds. Zero distance gives infinity, which Lerp clamps to the end.
			tPos += Time.deltaTime * _speed / (pos2 - pos1).magnitude;
			
			Vector3 newPosition = Vector3.Lerp( pos1 , pos2, tPos );

			transform.position = newPosition;
			yield return false;                
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(new Vector2(transform.position.x,transform.position.y), new Vector2(transform.position.x,end));
	}
}
