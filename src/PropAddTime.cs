/*
 * Pickup that, on touching the Player, plays the gem sound and adds time seconds to the countdown
 * UI if one exists. It then destroys itself.
 */
using UnityEngine;
using BaseFramework;
using GameFramework;

public class PropAddTime : MonoBehaviour
{
    public int time = 30;
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_gem, this.transform.position, 1);
            if (UICountDown._Instance != null)
                UICountDown._Instance.AddTime(time, false);

            Destroy(this.gameObject);
        }
    }
}
