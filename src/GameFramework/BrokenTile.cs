/*
 * Tile that breaks when the PlayerHead collider leaves its trigger. It spawns the effect prefab at
 * its position, pushes the children named Crack1 and Crack2 with their own forces and deactivates
 * itself. The CameraMoveBeforeRespawn event reactivates it and re-arms it.
 */
using UnityEngine;
using DG.Tweening;
using BaseFramework;


namespace GameFramework
{
	public class BrokenTile : MonoBehaviour
	{
		public GameObject brokenEffectPrefab;
		public Vector2 brokenForce1;
		public Vector2 brokenForce2;

		GameObject brokenEffect;
		bool broken;

		void Start()
		{
			EventManager.StartListening("CameraMoveBeforeRespawn", OnCameraMoveBeforeRespawn);
		}

		void Update()
		{

		}

		void OnTriggerExit2D(Collider2D col)
		{
			if (col.gameObject.tag == "PlayerHead" && !broken)
			{
				broken = true;
				brokenEffect = GameObjectUtil.Instantiate(brokenEffectPrefab, transform.position, null);

				Transform crack1 = brokenEffect.transform.FindChild("Crack1");
				if (crack1 != null)
				{
					Rigidbody2D rb1 = crack1.gameObject.GetComponent<Rigidbody2D>();
					// AddForce uses the default Force mode here, so the push is spread over one
					// physics step and is not an impulse.
					rb1.AddForce(brokenForce1);
				}

				Transform crack2 = brokenEffect.transform.FindChild("Crack2");
				if (crack2 != null)
				{
					Rigidbody2D rb2 = crack2.gameObject.GetComponent<Rigidbody2D>();
					rb2.AddForce(brokenForce2);
				}

                gameObject.SetActive(false);
			}
		}

		void OnCameraMoveBeforeRespawn(EventInfo eventInfo)
		{
			broken = false;
			gameObject.SetActive(true);
		}
	}
}
