/*
 * Tutorial panel for five tips. ResetPanel(n) slides the panel out to the left while
 * GreatHandScripts plays its hand animation. The hand's slide-out then calls PanelSlideIn, which
 * brings the panel back from the right with the picture for tip n. ResetPanel(5) ends the tutorial
 * instead. The public methods are reached through the static _instance, which keeps the first
 * enabled panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using BaseFramework;
using GameFramework;
public class GuidePanelScripts : MonoBehaviour
{
    public static GuidePanelScripts _instance = null;
    Transform GuideClick;
    Transform GuideTouch;
    Transform GuideDoubleClick;
    Transform GuidePic1;
    Transform GuidePic2;
    Transform GuideText;
    Transform Correct1;
    Transform Correct2;
    Transform Correct3;
    Transform handSprite;
    public bool isfinished = false;
    /// <summary>
    /// Indexed by step 0 to 4; ResetPanel(n) shows entry n.
    /// </summary>
    string[] GuideTips = { "Tap to jump", "Press and hold to jump higher", "Double tap to roll", "Jump to climb", "Tap to kick" };
    int nowTipsNum;
    void OnEnable()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }
    // Use this for initialization
    void Start()
    {
        GuidePic1 = transform.FindChild("guide1");
        GuidePic2 = transform.FindChild("guide2");
        GuideClick = transform.FindChild("GuideClick");
        GuideTouch = transform.FindChild("TouchGuide");
        GuideDoubleClick = transform.FindChild("DoubleClickGuide");
        GuideText = transform.FindChild("GuideText");
        GuideText.GetComponent<Text>().text = GuideTips[0];
        Correct1 = transform.FindChild("CorrectAni");
        Correct2 = transform.FindChild("CorrectAni (1)");
        Correct3 = transform.FindChild("CorrectAni (2)");
        handSprite = transform.FindChild("hand");
        // nowTipsNum is still 0 here, so the first slide-in shows the GuideClick picture with the
        // first tip.
        PanelSlideIn();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void RefreshCondition()
    {

    }

    /// <summary>
    /// 1 and 2 pick the first and second check mark; every other value, not only 3, plays the
    /// third.
    /// </summary>
    public void PlayCorrectAnimation(int n)
    {
        if(n == 1)
        {
            Correct1.GetComponent<Animator>().SetBool("PlayAni", true);
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_right_01, transform.position);
        }
        else if(n == 2)
        {
            Correct2.GetComponent<Animator>().SetBool("PlayAni", true);
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_right_02, transform.position);
        }
        else
        {
            Correct3.GetComponent<Animator>().SetBool("PlayAni", true);
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_right_03, transform.position);
        }
    }
    /// <summary>
    /// n must be 0 to 5: 0 to 4 index GuideTips, and 5 finishes the tutorial.
    /// </summary>
    public void ResetPanel(int n)
    {
        PanelSlideOut();
        if (n == 5)
        {
            // isfinished turns later PanelSlideIn calls into no-ops and no hand animation runs, so
            // the panel stays off screen.
            isfinished = true;
            SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_turorialdone, transform.position);
            GreatHandScripts._instance.ShowFinishText();
            UiManager._instance.fromGuideMode = true;

        }
        else
        {
            // The panel's 1 s slide-out ends before the hand's 0.2 + 0.2 + 0.5 + 0.5 = 1.4 s
            // sequence calls PanelSlideIn, so the panel is already parked on the right.
            GreatHandScripts._instance.PlayHandAnimation();
            GuideText.GetComponent<Text>().text = GuideTips[n];
            nowTipsNum = n;
            Correct1.GetComponent<Animator>().SetBool("PlayAni", false);
            Correct2.GetComponent<Animator>().SetBool("PlayAni", false);
            Correct3.GetComponent<Animator>().SetBool("PlayAni", false);
        }
    }

    public void PanelSlideIn()
    {
        if (!isfinished)
        {
            ChangeTipsPic(nowTipsNum);
            transform.DOLocalMoveX(0, 1f);
        }
    }
    public void PanelSlideOut()
    {
        transform.DOLocalMoveX(-Screen.width, 1f).OnComplete(() =>
         {
             // Parking one screen width to the right makes the next PanelSlideIn enter from the
             // right.
             transform.localPosition = new Vector3(Screen.width, transform.localPosition.y, transform.localPosition.z);
         });
    }

    /// <summary>
    /// Step 0, and any value outside 1 to 4, shows GuideClick; all pictures are hidden first, so
    /// only one is visible.
    /// </summary>
    public void ChangeTipsPic(int n)
    {
        if (n == 1)
        {
            SetTipsPicNull();
            GuideTouch.GetComponent<Image>().enabled = true;
        }
        else if (n == 2)
        {
            SetTipsPicNull();
            GuideDoubleClick.GetComponent<Image>().enabled = true;
        }
        else if (n == 3)
        {
            SetTipsPicNull();
            GuidePic1.GetComponent<Image>().enabled = true;
        }
        else if (n == 4)
        {
            SetTipsPicNull();
            GuidePic2.GetComponent<Image>().enabled = true;
        }
        else
        {
            SetTipsPicNull();
            GuideClick.GetComponent<Image>().enabled = true;
        }
    }

    public void SetTipsPicNull()
    {
        GuideClick.GetComponent<Image>().enabled = false;
        GuideDoubleClick.GetComponent<Image>().enabled = false;
        GuideTouch.GetComponent<Image>().enabled = false;
        GuidePic1.GetComponent<Image>().enabled = false;
        GuidePic2.GetComponent<Image>().enabled = false;

    }
}
