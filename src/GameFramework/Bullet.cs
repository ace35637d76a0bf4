/*
 * Projectile that moves horizontally at speed units per second, with the sign taken from the
 * direction enum cast to int. It stays still until SetSpeed and SetDirection are called. Hitting
 * any trigger explodes and destroys it, and a hit on a living player also raises PlayerDie.
 */
using UnityEngine;
using BaseFramework;

namespace GameFramework
{
	public class Bullet : MonoBehaviour
	{
		public GameObject explosionEffect;

		float speed;
		Direction direction;


		void Start()
		{
		
		}

		
		void Update()
		{
			transform.position += new Vector3(speed, 0, 0) * (int)direction * Time.deltaTime;
		}

		public void SetDirection(Direction dir)
		{
			direction = dir;
		}

		public void SetSpeed(float bulletSpeed)
		{
            speed = bulletSpeed;
		}

		void OnTriggerEnter2D(Collider2D other)
		{
			if (other.gameObject.tag == "Player" && other.gameObject.GetComponent<PlayerController>().alive)
			{
				EventManager.TriggerEvent("PlayerDie", null);
			}

			GameObjectUtil.Instantiate(explosionEffect, transform.position, null);
			GameObjectUtil.Destroy(gameObject);
		}
	}
}
