/*
 * Plays the clip in au as a one-shot sound on request; OnEnable stores this component in _instance
 * only while that field is still empty.
 */
using UnityEngine;

public class SoundPlayerScript : MonoBehaviour {

	public SoundPlayerScript _instance;

	public AudioClip au;

	// Use this for initialization
	void Start () {

	}

	public void PlaySoundAtPoint()
	{

		Debug.LogError("playsound");
		//创建一个空的GameObject并挂载上AudioSource，然后将实例化出来的AudioSource播放到指定位置
		AudioSource.PlayClipAtPoint (au, new Vector3 (0, 0, -10), 100f);
	}

	void OnEnable()
	{
		if (_instance == null) {
			_instance = this;
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
	//封装函数，加载对应的音效完成后返回
	private AudioClip GetClip(string name){
		// Looks under a Sounds folder in Resources; the as cast yields null when nothing is found
		// or the asset is not an AudioClip.
		return Resources.Load("Sounds/" + name) as AudioClip;
	}
}
