/*
 * Shell left by a defeated monster. It dies one second after touching a PlayerWudi- or
 * Bullet-tagged collider.
 */
using UnityEngine;

public class Nokonokoa_shellScripts : MonoBehaviour {

	public EnemysControlScript enemysControlScript;

	bool canDie;

	void Start () {
		enemysControlScript = new CommonEnemy().GetEnemyContent(gameObject);
		// Triggers in the first 0.1 s after Start are ignored.
		Invoke ("BecomeCamDie", .1f);
	}

	void BecomeCamDie()
	{
		canDie = true;
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if(canDie == false)return;
		if(collision.gameObject.CompareTag("PlayerWudi"))
		{
			enemysControlScript.DoDie ();
			Invoke ("DoDie", 1f);
		}

		if(collision.gameObject.CompareTag("Bullet"))
		{
			enemysControlScript.DoDie ();
			Invoke ("DoDie", 1f);
		}
	}

	void DoDie()
	{
		Destroy (this.gameObject);
	}
}
