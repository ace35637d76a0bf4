/*
 * Base of the game's single-instance components. GetInstance returns the live instance, else the
 * one found in the scene, else a new GameObject named after T with T added; each instance gets
 * its Initialize call once, on its first GetInstance.
 */
using UnityEngine;

namespace BaseFramework
{
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;
        private bool initialized;

        public static T GetInstance()
        {
            // A destroyed instance compares equal to null, so a new scene finds or makes its own.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            Singleton<T> single = instance;
            if (!single.initialized)
            {
                single.initialized = true;
                single.Initialize();
            }
            return instance;
        }

        protected virtual void Initialize()
        {
        }
    }
}
