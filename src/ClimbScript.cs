/*
 * Runs in edit mode too: at Start every BoxCollider2D is made 0.61 wide and centred on x, and each
 * enable hides the SpriteRenderer and makes its colour nearly transparent.
 */
using UnityEngine;
using GameFramework;


[ExecuteInEditMode]
public class ClimbScript : MonoBehaviour {

	SpriteRenderer spr;
	
	void Start () {
		BoxCollider2D[] box2DS = GetComponents<BoxCollider2D>();
		foreach (var box in box2DS)
		{
			box.offset = new Vector2(0f, box.offset.y);
			box.size = new Vector2(0.61f, box.size.y);
		}
	}
	void OnEnable()
	{
		spr = GetComponent<SpriteRenderer>();
		spr.color = new Color(1.000f, 1.000f, 1.000f, 0.01f);
		spr.enabled = false;
	}
	
	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.tag == "Climb")
		{
		}
		
	}
	
	void Update () {
		
	}
}
