/*
 * Trigger zone that types out a hint when the player enters. The TextPanel text is captured at
 * Start and retyped over 1.5 s, and the icon appears 0.5 real seconds after entry. Leaving the
 * zone hides everything after showTime real seconds. With usePause set, the first entry also sends
 * the hint to UIGuideTips and sets Time.timeScale to 0.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class GuideTips : MonoBehaviour
{
    public GameObject TextPanel;
    public GameObject Icon;
    public bool usePause;
    public TextMesh text;
    public SpriteRenderer spriteIcon;
    private bool isShow;
    private BoxCollider2D boxcollider;
    private TextMesh textMesh;
    private string content;
    public float showTime = 3;
    public Text text2;

    // Use this for initialization
    void Start()
    {
        boxcollider = GetComponent<BoxCollider2D>();
        textMesh = TextPanel.GetComponentInChildren<TextMesh>();
        TextPanel.SetActive(false);
        Icon.SetActive(false);
        content = textMesh.text;
        textMesh.text = string.Empty;
        // Without an assigned Text, a new object supplies one; DOText types into it and OnUpdate
        // copies its text to the TextMesh each update.
        if (text2 == null)
        {
            GameObject obj = new GameObject("text2");
            text2 = obj.AddComponent<Text>();
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (!isShow)
            {
                if (usePause)
                {
                    UIGuideTips._instance.ShowTips(text.text, spriteIcon.sprite);
                    StartCoroutine("SetVincible");
                    // Cleared so the pause and the UIGuideTips hint happen only on the first
                    // entry.
                    usePause = false;
                    Time.timeScale = 0;
                    string tempstr = PlayerPrefs.GetString("currentlevel");
                    if (tempstr == "1,1")
                    {
                        UnityForAndroid._instance.CustonFullary(Icon.transform.FindChild("Icon").GetComponent<SpriteRenderer>().name);
                    }
                }
                else
                {
                    StartCoroutine("SetVincible");
                }

            }
        }
    }
    private IEnumerator SetVincible()
    {
        isShow = true;
        TextPanel.SetActive(true);

        text2.DOText(content, 1.5f, true).OnUpdate(()=> 
        {
            textMesh.text = text2.text;
        });
        // Realtime waits keep counting while timeScale is 0.
        yield return new WaitForSecondsRealtime(0.5f);
        Icon.SetActive(true);
    }
    private IEnumerator SetInvincible()
    {
        yield return new WaitForSecondsRealtime(showTime);
        TextPanel.SetActive(false);
        Icon.SetActive(false);
        isShow = false;
        textMesh.text = string.Empty;
        text2.text = string.Empty;
        boxcollider.enabled = true;
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Disabling the collider stops re-entry from restarting the hint during the showTime
            // delay; SetInvincible enables it again at the end.
            boxcollider.enabled = false;
            StartCoroutine("SetInvincible");
        }
    }

    private void OnDestroy()
    {

    }
}
