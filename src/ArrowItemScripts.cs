/*
 * Arrow pickup: when the Player-tagged collider touches its trigger and PlayingPanenScript allows
 * more arrows, it plays the gem sound, adds ArrowCounts arrows and destroys itself.
 */
using UnityEngine;
using GameFramework;

public class ArrowItemScripts : MonoBehaviour {

    public int ArrowCounts=10;

    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.tag == "Player" && PlayingPanenScript._instance.GetCanAddArrows())
        {
            BaseFramework.SoundManager.GetInstance().PlayClipAtPoint(BaseFramework.Singleton<SoundGame>.GetInstance().sfx_gem, transform.position, 1);
            PlayingPanenScript._instance.AddArrowCounts(ArrowCounts);
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Repeating the check every step while the player overlaps lets an item that was touched while
    /// arrows were blocked still be collected once adding is allowed again.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {

        if (other.gameObject.tag == "Player" && PlayingPanenScript._instance.GetCanAddArrows())
        {
            BaseFramework.SoundManager.GetInstance().PlayClipAtPoint(BaseFramework.Singleton<SoundGame>.GetInstance().sfx_gem, transform.position, 1);
            PlayingPanenScript._instance.AddArrowCounts(ArrowCounts);
            Destroy(gameObject);
        }
    }
}
