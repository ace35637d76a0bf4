/*
 * When an object tagged Player enters, plays the gem sound, calls SuckCoins on its
 * PlayerController and destroys this pickup.
 */
using UnityEngine;
using BaseFramework;
using GameFramework;
public class MagnetScript : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.CompareTag("Player"))
		{

            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_gem, transform.position);
            collision.gameObject.GetComponent<PlayerController>().SuckCoins();
			Destroy(gameObject);
			
		}
	}
}
