/*
 * Plays the intro story and waits for a press. A press in the first 8 seconds jumps to the second
 * storyboard animation and marks the story finished. A later press saves the first-level progress
 * keys and loads scene 1 asynchronously.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StoryPanel : MonoBehaviour {
    SkeletonAnimation skeletonAnimation;
    bool isStoryFinished = false;
    bool isloading = false;

    // Use this for initialization
    void Start() {
        skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
        Invoke("SetAnimTrue", 8f);
    }

    private void SetAnimTrue() {
        isStoryFinished = true;
    }
    // Update is called once per frame
    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            if (isStoryFinished) {
                // A press while the scene is loading must not start the load again.
                if (isloading) {
                    return;
                }
                isloading = true;
                PlayerPrefs.SetString("currentlevel", "1,1");
                PlayerPrefs.SetInt("isFirstPlay", 1);
                PlayerPrefs.SetInt("DiamondInit", 1);
                SceneManager.LoadSceneAsync(1, LoadSceneMode.Single);
            }
            else {
                skeletonAnimation.state.SetAnimation(0, "Storyboard_ani2", false);
                isStoryFinished = true;
            }
        }
    }
}
