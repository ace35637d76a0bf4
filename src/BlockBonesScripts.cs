/*
 * Breakable block behaviour: it forces itself onto layer 8, the layer AllSiderCheckScript treats
 * as a touchable wall. When struck by the player's head or a bullet, it plays the top-hit and
 * question-stone sounds, shows a pooled coin effect one unit above, and swaps child move for
 * move2.
 */
using DG.Tweening;
using UnityEngine;

public class BlockBonesScripts : MonoBehaviour
{
    public GameObject move;
    public GameObject move2;

    void Start()
    {
        // The layer is set in code at Start, so the layer chosen in the inspector is overridden.
        transform.gameObject.layer = 8;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "PlayerHead")
        {
            BaseFramework.SoundManager.GetInstance()
                .PlayClipAtPoint(BaseFramework.Singleton<GameFramework.SoundGame>.GetInstance().sfx_touchtop,
                    transform.position, 1);
			BaseFramework.SoundManager.GetInstance()
                .PlayClipAtPoint(BaseFramework.Singleton<GameFramework.SoundGame>.GetInstance().sfx_questionstone,
                    transform.position, 1);
			
            // The pool can return null. In that case no effect appears, but the sounds and the
            // child swap still happen.
            var oj = EffectsPool._instance.GetDingCoinEffect();
            if (oj != null)
            {
                oj.SetActive(true);
                oj.transform.position = transform.position + new Vector3(0, 1, 0);
            }


            // Nothing disables the trigger, so each later head or bullet hit repeats the sounds,
            // the effect and the swap.
            move.SetActive(false);
            move2.SetActive(true);
        }
		else  if (other.gameObject.tag == "Bullet")
        {
            BaseFramework.SoundManager.GetInstance()
                .PlayClipAtPoint(BaseFramework.Singleton<GameFramework.SoundGame>.GetInstance().sfx_touchtop,
                    transform.position, 1);
			BaseFramework.SoundManager.GetInstance()
                .PlayClipAtPoint(BaseFramework.Singleton<GameFramework.SoundGame>.GetInstance().sfx_questionstone,
                    transform.position, 1);
			
			var oj = EffectsPool._instance.GetDingCoinEffect();
            if (oj != null)
            {
                oj.SetActive(true);
                oj.transform.position = transform.position + new Vector3(0, 1, 0);
            }


            move.SetActive(false);
            move2.SetActive(true);
        }
    }
}
