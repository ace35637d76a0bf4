using UnityEngine;
using GameFramework;
public class InitNewGuideSession : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<SpriteRenderer>().enabled = false;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            GameController.Instance.InitNewGuideSession();
            GetComponent<Collider2D>().enabled = false;
        }
    }
}
