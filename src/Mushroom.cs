/*
 * A power-up that waits 0.5 s, then walks along the ground at initSpeed and turns around at walls.
 * When the player touches it, it plays a sound, raises "MushroomEvent" and destroys itself. Each
 * physics step CastRayBelow refreshes colliderRect and grounded before Check4Wall reads that rect,
 * so the call order matters.
 */
using UnityEngine;
using GameFramework;
using BaseFramework;

public class Mushroom : MonoBehaviour {
	
	public Vector2 initVecter;
	public bool grounded = false;
	public LayerMask myGroundLayerMask; //地面LayerMask
	private GameObject player;
	private Rigidbody2D body2D;
	private Direction direction;
	public Rect colliderRect;
	private BoxCollider2D boxCollider2D;
	private RaycastHit2D[] hits1; // 检测墙
	private RaycastHit2D[] hits2; // 检测地面
	private float initSpeed = 4f;
	private float startCheck;
    void Start()
    {
		transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		GetComponent<Rigidbody2D>().gravityScale = 0.1f;
        body2D = GetComponent<Rigidbody2D>();
        boxCollider2D = GetComponent<BoxCollider2D>();
        direction = Direction.Right;
        // A global setting: every Monster-layer and Through-layer collider stops touching, not
        // only this object.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Monster"), LayerMask.NameToLayer("Through"), true);
        hits2 = new RaycastHit2D[5];
    }
    void FixedUpdate()
    {
		startCheck += Time.fixedDeltaTime;
		if (startCheck > 0.5f)
		{
			CastRayBelow();
			Check4Wall();
			if (grounded)
			{
				MoveForward();
			}
		}
    }
	
	//向前方移动
	void MoveForward()
	{
		// Scales initSpeed by (int)direction and keeps the vertical velocity, so gravity still
		// acts.
		body2D.velocity = new Vector2(initSpeed * (int)direction,
		                              body2D.velocity.y
		                              );
	}
	
	//检测身体正前方是否有墙壁
	void Check4Wall() {
		// Starts at the collider's horizontal centre, so the ray ends 0.1 beyond the facing edge.
		float rayDistance = colliderRect.width / 2 + 0.1f;
		Vector2 lineCastPos = new Vector2(colliderRect.center.x, transform.position.y);
		
		RaycastHit2D hit2D = Physics2D.Raycast(lineCastPos, Vector2.right * (int)direction, rayDistance, (int)myGroundLayerMask);
		Debug.DrawRay(lineCastPos, new Vector2(rayDistance, 0), Color.blue);
		
		if (hit2D) {
			
			TurnBack();
		}
	}
	//转身反向行走
	void TurnBack() {
		if (direction == Direction.Right) {
			direction = Direction.Left;
		} else {
			direction = Direction.Right;
		}
		body2D.velocity = new Vector2(initSpeed * ((int)direction), body2D.velocity.y);
	}
	
	void OnCollisionEnter2D(Collision2D collider)
	{
		if (collider.gameObject.CompareTag("Player"))
		{
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_mushrom, transform.position);
            EventManager.TriggerEvent("MushroomEvent",null);
			Destroy(gameObject);
		}
	}
	
	//向下检测地面
	void CastRayBelow() {
        bool success = false;
		int index = 0;
		colliderRect = new Rect(boxCollider2D.bounds.min.x,
		                        boxCollider2D.bounds.min.y,
		                        boxCollider2D.bounds.size.x,
		                        boxCollider2D.bounds.size.y );
		float rayDistance = colliderRect.height / 2 + 0.1f;
		
		// Five rays are spread evenly from 0.1 inside the left edge to 0.1 inside the right edge
		// (i/4 = 0, 0.25 … 1). They start at mid-height and reach 0.1 below the bottom, and the
		// first hit marks the mushroom grounded.
		Vector2 lineCastPos = new Vector2(colliderRect.xMin + 0.1f, colliderRect.center.y);
		Vector2 to = new Vector2(colliderRect.xMax - 0.1f, colliderRect.center.y);
		
		for (int i = 0 ; i < 5 ; i ++)
		{
			// 提示：绘制检测射线
			Vector2 from = Vector2.Lerp(lineCastPos, to, i / 4f);
			hits2[i] = Physics2D.Raycast(from, Vector2.down, rayDistance, (int)myGroundLayerMask);
			
			Debug.DrawRay(from, new Vector2(0, -rayDistance), Color.blue);
			
			if (hits2[i]) {
				success = true;
				index = i;
				break;
			}
			
		}
		
		if (success) {
			grounded = true;
		} else {
			grounded = false;
		}
	}

}
