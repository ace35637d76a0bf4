/*
 * On touching the Player, plays the gem sound, calls GoToRewardLevels on the player's
 * PlayerController and destroys itself.
 */
using UnityEngine;
using BaseFramework;
using GameFramework;

public class Props_RunScript : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_gem, this.transform.position, 1);
            other.transform.GetComponent<PlayerController>().GoToRewardLevels();
            Destroy(this.gameObject);
        }
    }
}
