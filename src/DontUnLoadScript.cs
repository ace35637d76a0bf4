/*
 * Holds static flags and a counter for other code, plus a list of components. When this object is
 * destroyed while the active scene is "main", every listed component is destroyed too.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;
using UnityEngine.SceneManagement;
public class DontUnLoadScript : MonoBehaviour {
	public static bool isFromGame = false;

	private List<MonoBehaviour> classs = new List<MonoBehaviour>();
    public static int FailedPanelTimes = 0;

	// Use this for initialization
	private static DontUnLoadScript _instance;

	public static bool isfirst = true;
	/// <summary>
	/// Registers whatever _Instance resolves to, so the singleton lists itself.
	/// </summary>
	void Start () {
		AddInstance (_Instance);
	}

	public static DontUnLoadScript _Instance {
		get {
			// Falls back to a scene search; stays null if no instance exists.
			if (_instance == null)
			{
				// 需要保证场景在满足单例存在的条件之前，场景中就已经存在相关的实例存在了。
				_instance = FindObjectOfType<DontUnLoadScript>();
			}
			return _instance;
		}
	}
	public void  AddInstance( MonoBehaviour mo)
	{
		// Skips duplicates so each component is destroyed once.
		if (!classs.Contains(mo))
		{
			classs.Add(mo);
		}
	}
	void OnDestroy(){
		if (SceneManager.GetActiveScene ().name == "main") {

			for (int i = 0; i < classs.Count; i++) {
				Destroy (classs [i]);
			}
		}
	}
}
