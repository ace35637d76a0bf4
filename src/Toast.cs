/*
 * Shows a short message: ShowMessage puts a Text named "Toast" under the scene's "Canvas" and
 * removes it after the given seconds of real time (a paused game does not hold it), and logs the
 * message. instance is the scene's Toast, or one made on first use.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BaseFramework;

public class Toast : Singleton<Toast>
{
    public static Toast instance
    {
        get { return GetInstance(); }
    }

    public void ShowMessage(string message, float seconds)
    {
        Debug.Log("Toast: " + message);
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas == null)
        {
            return;
        }
        GameObject toast = new GameObject("Toast");
        toast.transform.SetParent(canvas.transform, false);
        toast.AddComponent<Text>().text = message;
        StartCoroutine(RemoveLater(toast, seconds));
    }

    private IEnumerator RemoveLater(GameObject toast, float seconds)
    {
        yield return new WaitForSecondsRealtime(seconds);
        Destroy(toast);
    }
}
