/*
 * Tutorial hand shown between steps: it pops to scale 7, settles to 5, waits 0.5 s and slides off
 * left, then resets and asks GuidePanelScripts to slide the next tip in. The static _instance
 * keeps the first hand enabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using BaseFramework;
using GameFramework;
public class GreatHandScripts : MonoBehaviour
{
    private Text finishText;

    public static GreatHandScripts _instance = null;

    // Use this for initialization
    void OnEnable()
    {
        GetComponent<Image>().enabled = false;
        if(_instance == null)
        {
            _instance = this;
        }


    }
    public void PlayHandAnimation()
    {
        GetComponent<Image>().enabled = true;
        transform.DOScale(new Vector3(7, 7, 7), 0.2f).OnComplete(() =>
        {
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_goodjob, transform.position);
            transform.DOScale(new Vector3(5, 5, 5), 0.2f).OnComplete(() =>
            {
                Invoke("HandSlideOut", 0.5f);

            });
        });
    }
    public void ShowFinishText()
    {
        finishText.enabled = true;
    }
    public void HandSlideOut()
    {
        transform.DOLocalMoveX(-Screen.width, 0.5f).OnComplete(() =>
        {
            GetComponent<Image>().enabled = false;
            // Scale 0 and x = -190 restore the start state, so the next PlayHandAnimation grows
            // the hand from nothing.
            transform.localScale = new Vector3(0, 0, 0);
            transform.localPosition = new Vector3(-190, transform.localPosition.y, transform.localPosition.z);
            GuidePanelScripts._instance.PanelSlideIn();
        });
    }
    void Start()
    {
        // ShowFinishText uses this sibling Text, so it must not run before Start.
        finishText = transform.parent.FindChild("Text").GetComponent<Text>();
    }
    void Update()
    {

    }
}
