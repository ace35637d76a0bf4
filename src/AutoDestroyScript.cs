/*
 * Removes its own game object as soon as it starts running.
 */
using UnityEngine;

public class AutoDestroyScript : MonoBehaviour
{
    void Start()
    {
        Destroy(this.gameObject);
    }
}
