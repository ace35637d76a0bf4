/*
 * Title screen flow. On the first visit a loading bar fills over 2 s, then a blinking prompt waits
 * for a click. The click leads to the story screen for a first-time player, or to the main UI
 * otherwise. DoShowPress clears the static DontUnLoadScript.isfirst. A static field keeps its
 * value across scene loads, so later visits build the UI prefab at once.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BaseFramework;
using GameFramework;
public class FirstUiShowScript : MonoBehaviour {
    private float time = 2f;
    private GameObject loading;
    private GameObject touchme;
    private GameObject ui;
    private Image loadingImage;
    private float num;
    private Tweener tween;
	// Use this for initialization
	void Start () {

        if (DontUnLoadScript.isfirst)
        {
            ui = Instantiate(Resources.Load("UI_Items/FirstUi")) as GameObject;
            ui.transform.SetParent(transform,false);
            ui.name = "FirstUi";
            // Paths follow the FirstUi prefab hierarchy; the Image on loading/Text is the bar that
            // DOFillAmount fills from 0 to 1.
            loading = transform.FindChild("FirstUi/loading/Text").gameObject;
            touchme = transform.FindChild("FirstUi").FindChild("Touchme").gameObject;
            touchme.SetActive(false);
            loadingImage = loading.GetComponent<Image>();
            loadingImage.fillAmount = 0;
            StartCoroutine(Progress());
        }
        else
        {
            GameObject go = Instantiate(Resources.Load("UI_Items/UI")) as GameObject;
            go.transform.SetParent(transform,false);
        }

    }
    private IEnumerator Progress()
    {
        // The fill starts after a 0.1 s wait, reaches 1 after time (2 s) and then calls
        // DoShowPress.
        yield return new WaitForSeconds(0.1f);
        loadingImage.DOFillAmount(1, time).OnComplete(DoShowPress).SetEase(Ease.Linear);
    }
	// Update is called once per frame
	void Update () {
        
	}
    private void Jishi()
    {
        if (DontUnLoadScript.isfirst)
        {
            if (num <= 0)
            {
                num += 0.001f;
                loading.GetComponent<Image>().fillAmount = num;
            }
            else
            {
                loading.GetComponent<Image>().fillAmount = 1;
                DoShowPress();
            }
        }
    }
    private void DoShowPress()
    {
        DontUnLoadScript.isfirst = false;
        loading.transform.parent.gameObject.SetActive(false);
        touchme.SetActive(true);
        // Fades the prompt between its current alpha and 0.1 every 0.5 s; the click is polled
        // inside OnUpdate, so it is only noticed while this tween runs.
        tween = touchme.transform.FindChild("Text").GetComponent<Image>().DOFade(0.1f, 0.5f).SetLoops(-1, LoopType.Yoyo).OnUpdate(()=> 
        {
            if (Input.GetMouseButtonDown(0))
            {
                ClickTouch();
            }

        });
    }
    private void ClickTouch()
    {
        if(tween != null)
        {
            // Killing without completing ends the polling, so one click is handled once.
            tween.Kill(false);
        }
        UnityForAndroid._instance.ShowAD_chaping(null, false);
        SoundManager.GetInstance().ChangeBgMusic(SoundGame.GetInstance().music_menuName);
        SoundManager.GetInstance().PlayClipAtPoint(SoundGame.GetInstance().sfx_taptostart, transform.position);
        // isFirstPlay reads 0 when unset; it is only read here, so the story branch is taken until
        // some other code stores a non-zero value.
        int isFirstPlay = PlayerPrefs.GetInt("isFirstPlay",0);
        
        if (isFirstPlay == 0 )
        {
            GameObject story = Instantiate(Resources.Load("UI_Items/Story")) as GameObject;
            story.transform.SetParent(transform, false);
            Destroy(ui);
        }
        else
        {
            touchme.transform.FindChild("Text").GetComponent<Image>().color = new Color(1, 1, 1, 1);
            // Four 0.1 s fades flash the prompt for about 0.4 s before the main UI is created and
            // FirstUi is destroyed.
            touchme.transform.FindChild("Text").GetComponent<Image>().DOFade(0.1f, 0.1f).SetLoops(4).OnComplete(()=> 
            {
                touchme.transform.FindChild("Text").GetComponent<Image>().color = new Color(1, 1, 1, 1);
                GameObject go = Instantiate(Resources.Load("UI_Items/UI")) as GameObject;
                go.transform.SetParent(transform, false);
                Destroy(ui);
            });
        }
    }
	public void ChangePlayScene()
    {
        SceneManager.LoadScene(1);
    }
    private void OnDestroy()
    {
        StopCoroutine(Progress());
    }
}
