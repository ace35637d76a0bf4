using UnityEngine;

public class ScrowBarScript : MonoBehaviour {
    CanvasGroup ag;
    float time = 0.5f;
	// Use this for initialization
	void Start () {
        ag = GetComponent<CanvasGroup>();
    }
	
	// Update is called once per frame
	void Update () {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            ag.alpha = 0.01f;
        }
        else {
            ag.alpha = 0.5f;
        }
	}


    public void Timer(Vector2 v2) {
        time = 0.5f;
    }
}
