/*
 * The game's logger: Log and LogError write to the Unity log. _instance is the scene's Udebug, or
 * one made on first use, so code can log before (or without) a placed one.
 */
using UnityEngine;
using BaseFramework;

public class Udebug : Singleton<Udebug>
{
    public static Udebug _instance
    {
        get { return GetInstance(); }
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
