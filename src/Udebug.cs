/*
 * The game's logger: Log and LogError write to the Unity log. _instance is the scene's Udebug, or
 * one made on first use, so code can log before (or without) a placed one.
 */
using UnityEngine;

public class Udebug : MonoBehaviour
{
    private static Udebug instance;

    public static Udebug _instance
    {
        get
        {
            // A destroyed instance compares equal to null, so each scene finds or makes its own.
            if (instance == null)
            {
                instance = FindObjectOfType<Udebug>();
                if (instance == null)
                {
                    instance = new GameObject("Udebug").AddComponent<Udebug>();
                }
            }
            return instance;
        }
    }

    public void Log(string message)
    {
        Debug.Log(message);
    }

    public void LogError(string message)
    {
        Debug.LogError(message);
    }
}
