/*
 * Plays the shared touch-top sound effect at this object's position whenever a collider tagged
 * PlayerHead enters its trigger.
 */
using BaseFramework;
using UnityEngine;

public class StoneBonesScripts : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "PlayerHead") {
            SoundManager.GetInstance().PlayClipAtPoint( GameFramework.SoundGame.GetInstance().sfx_touchtop ,transform.position);
        }
    }
}
