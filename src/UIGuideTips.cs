/*
 * Shows a one-off guide tip over the game and hands control back on the next click. ShowTips fills
 * the mask's text and image and blocks player input. Update then waits for a mouse press to
 * restore input, hide the mask and set the time scale to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuideTips : MonoBehaviour
{
    public static UIGuideTips _instance;
    public GameObject mask;
    public Text _text;
    public Image _sprite;
    bool isShow;
    PlayerController playerController;
    bool canCtrl = false;
    void Start()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        mask.SetActive(false);
        playerController = GameObject.Find("Player").GetComponent<PlayerController>();
    }
    public void ShowTips(string text,Sprite sprite)
    {
        // isShow is never cleared, so each instance shows at most one tip.
        if (isShow == false)
        {
            mask.SetActive(true);
            playerController.canControl = false;
            _text.text = text;
            _sprite.sprite = sprite;
            _sprite.SetNativeSize();
            isShow = true;
            canCtrl = true;
        }
        
    }

    void Update()
    {
        if (canCtrl)
        {
            // The press must come after ShowTips, because canCtrl is false until then.
            if (Input.GetMouseButtonDown(0))
            {
                playerController.canControl = true;
                mask.SetActive(false);
                Time.timeScale = 1;
                canCtrl = false;
            }
        }
    }
}
