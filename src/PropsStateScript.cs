/*
 * Sets the fill of the child named Image. Calls that arrive before Start has found the image are
 * ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropsStateScript : MonoBehaviour
{

    // Use this for initialization
    Image image;
    void Start()
    {
        image = this.transform.FindChild("Image").GetComponent<Image>();

    }

    public void SetAmont(float num)
    {
        if (image != null)
        {
            image.fillAmount = num;
        }
    }
}
