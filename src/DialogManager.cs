/*
 * Opens a new copy of the shop dialog prefab under the scene's "Canvas" and centres it on top of
 * the other UI.
 */
using UnityEngine;
using BaseFramework;

public class DialogManager : Singleton<DialogManager>
{
    public GameObject canvasObj;
    public GameObject m_ShopDialog;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }



    public void ShowShopDialog()
    {
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~ShowShopDialog~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        // The canvas is looked up on first use and then cached.
        if (canvasObj == null)
        {
            canvasObj = GameObject.Find("Canvas");
        }
        // Each call makes a new instance, so repeated calls stack several dialogs.
        GameObject dialog = Object.Instantiate(m_ShopDialog) as GameObject;
        dialog.transform.SetParent(canvasObj.transform);
        SetupTransform(dialog.GetComponent<RectTransform>());
    }

    protected override void Initialize()
    {
    }

    /// <summary>
    /// SetParent keeps the world position, so the anchors, position, scale and rotation are reset
    /// here. SetAsLastSibling draws the dialog above its siblings.
    /// </summary>
    private void SetupTransform(RectTransform rectTransform)
    {
        rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
        rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
        rectTransform.localPosition = Vector3.zero;
        rectTransform.anchoredPosition = Vector3.zero;
        rectTransform.localScale = Vector3.one;
        rectTransform.localRotation = Quaternion.identity;
        rectTransform.SetAsLastSibling();
    }


}
