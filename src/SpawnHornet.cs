/*
 * While editing, holds a list of hornet path points and draws it as yellow lines; in play mode,
 * copies the path and movement settings onto the hornet prefab's MovingAlongPath, spawns the
 * hornet at the marker, sets its fly trigger distance, and removes the marker. ExecuteInEditMode
 * makes Start and Update run in the editor too, so both branch on Application.isPlaying.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework;
using System.Collections;

[ExecuteInEditMode]
public class SpawnHornet : MonoBehaviour {

	private GameObject objs;

	public float triggetDistance = 18f;

	public PointSnap pointSnapTo;
	public bool reverse = false;
	public bool loop = true;
	public bool LoopReverse = true;
	public bool autoMove = true;
	public bool closure = false;
	public bool rotateAtCorner = false;
	public float speed = 2.5f;

	public List<Vector3> points = new List<Vector3>();

	void Start()
	{
		if (!Application.isPlaying)
		{
			// Seeds an empty path with the marker's position so it always has a start point.
			if (points.Count == 0)
			{
				points.Add(transform.position);
			}
			for (int i = 0; i < points.Count;i++)
			{
				if(transform.parent != null && transform.parent.parent != null){
					// Shifts only x by the grandparent's x; with the grandparent at x = 10, a
					// point (2, 1, 0) becomes (12, 1, 0).
					points[i] = points[i] + new Vector3(transform.parent.parent.position.x,0,0);
				}
			}
		}
		else
		{
			StartCoroutine (Spawn ());
		}
	}

	IEnumerator Spawn(){
		objs = Resources.Load ("FinishedObjects/Enemies/Enemy_huangfeng") as GameObject;
		yield return objs;

		// Settings go onto the loaded prefab before Instantiate, so the new copy starts with them.
		objs.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

		// A new list is built so the component holds its own copy of the points.
		objs.GetComponent<MovingAlongPath>().points = new List<Vector3>(points);
		objs.GetComponent<MovingAlongPath>().reverse = reverse;
		objs.GetComponent<MovingAlongPath>().closure = closure;
		objs.GetComponent<MovingAlongPath>().loop = loop;
		objs.GetComponent<MovingAlongPath>().LoopReverse = LoopReverse;
		objs.GetComponent<MovingAlongPath>().rotateAtCorner = rotateAtCorner;
		objs.GetComponent<MovingAlongPath>().autoMove = autoMove;
		objs.GetComponent<MovingAlongPath>().speed = speed;
		objs.GetComponent<MovingAlongPath>().pointSnapTo = pointSnapTo;

		GameObject Enemy_huangfeng = Instantiate (objs);
		Enemy_huangfeng.transform.SetParent (transform.parent, false);
		Enemy_huangfeng.transform.position = transform.position;
		Enemy_huangfeng.name = "Enemy_huangfeng";
		yield return Enemy_huangfeng;
		Enemy_huangfeng.transform.FindChild ("TriggerFly").GetComponent<GameFramework.TriggerFly> ().Distance = (int)triggetDistance;
		Destroy (this.gameObject);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		if (points.Count >= 2)
		{
			for (int i = 0; i < points.Count - 1; i++)
			{
				Gizmos.DrawLine(points[i], points[i + 1]);
			}

			// The closing segment back to the first point is drawn only for a closed path that is
			// not reversed.
			if (!reverse && closure)
			{
				Gizmos.DrawLine(points[points.Count - 1], points[0]);
			}
		}
	}

	void Update()
	{
		if (!Application.isPlaying)
		{
			// Keeps the path non-empty while editing, even after all points are deleted in the
			// Inspector.
			if (points.Count == 0)
			{
				points.Add(transform.position);
			}
		}
	}
}
