using UnityEngine;

public class FailedScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void Quit()
    {
        UiManager._instance.EndGame();
    }
    public void Continue()
    {
        UiManager._instance.EndGame();
    }
}
