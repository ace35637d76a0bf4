/*
 * Moves its local x with the parent Scroll_Mapping offset.
 */
using UnityEngine;

public class ScrollFire : MonoBehaviour {

	private float x_pos;

	// Use this for initialization
	void Start () {
		x_pos = transform.localPosition.x;
		transform.parent.GetComponent<GameFramework.Scroll_Mapping>().OffsetAction+=SetActionFirePos;
	}
	
	public void SetActionFirePos(float xpos)
	{
	   // Offset times 10 plus start x, wrapped once: start 2 with offset 0.4 gives 6, which
	   // becomes -4.
	   float s = xpos * 10 + x_pos;
		
		if(s>5) s-=10;
		
		transform.localPosition = new Vector3(s , transform.localPosition.y , transform.localPosition.z);
	}

	private float GetTrans(float num)
	{
		return num;
	}
}
