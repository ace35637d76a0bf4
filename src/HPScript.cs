/*
 * Heart pickup: on touching the player it hides and disables itself and plays a sound. It adds one
 * HP, capped at 3, and refreshes the HP display. It spawns an effect parented to itself, then is
 * destroyed 2 s later with that effect.
 */
using UnityEngine;
using BaseFramework;
using GameFramework;

public class HPScript : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.gameObject.tag == "Player")
        {
            this.GetComponent<SpriteRenderer>().enabled = false;
            GetComponent<BoxCollider2D>().enabled = false;
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_heart, transform.position);
            // At 2 HP the pickup raises HP to 3; at 3 it is still consumed, but HP stays at 3.
            if(collider.gameObject.GetComponent<PlayerController>().ChangeHP < 3)
            {
                collider.gameObject.GetComponent<PlayerController>().ChangeHP += 1;
                UIHPScript._instance.SetHPUI(collider.gameObject.GetComponent<PlayerController>().ChangeHP);
            }
            GameObject tao = Instantiate(Resources.Load("EffectPool/chitaoxin")) as GameObject;
            tao.transform.position = transform.position;
            tao.transform.SetParent(transform);
            Destroy(gameObject, 2f);
        }
    }
}
