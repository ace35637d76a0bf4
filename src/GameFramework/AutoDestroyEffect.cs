/*
 * Destroys its game object through GameObjectUtil, either when AutoDestroy is called or, if
 * destroyByTime is set at start, after time seconds.
 */
using UnityEngine;
using System.Collections;
using BaseFramework;

namespace GameFramework
{
    public class AutoDestroyEffect : MonoBehaviour
    {
        public bool destroyByTime = false;
        public float time = 0;

        void Start()
        {
            if (destroyByTime)
            {
                StartCoroutine(AutoDestroyByTime());
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void AutoDestroy()
        {
            GameObjectUtil.Destroy(gameObject);
        }

        IEnumerator AutoDestroyByTime()
        {
            // This waits in scaled game time, so a zero time scale pauses the countdown.
            yield return new WaitForSeconds(time);
            GameObjectUtil.Destroy(gameObject);
        }

    }
}
