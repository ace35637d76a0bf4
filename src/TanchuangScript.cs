/*
 * A pop-up message box: Start caches the Text under its Image child, SetString replaces the
 * message, and Close destroys the whole pop-up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TanchuangScript : MonoBehaviour {
    Text text;

    // Use this for initialization
    void Start() {
        text = transform.FindChild("Image").FindChild("Text").GetComponent<Text>();
    }

    public void SetString(string str) {
        text.text = str;
    }

    // Update is called once per frame
    void Update() {

    }

    public void Close() {
        Destroy(gameObject);
    }
}
