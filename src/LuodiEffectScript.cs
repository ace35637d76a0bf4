/*
 * From the second enable on, this effect returns itself to EffectsPool two seconds later; the
 * first enable does nothing.
 */
using UnityEngine;

public class LuodiEffectScript : MonoBehaviour {

    int times;
    void OnEnable()
    {
        times++;
        if (times > 1)
        {
            Invoke("DestroySelf", 2f); 
            
        }
    }
    void DestroySelf()
    {
        EffectsPool._instance.DestroydownLoadEffect(gameObject);
    }
	
}
