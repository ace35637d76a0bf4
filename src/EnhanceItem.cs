/*
 * One cell of the EnhanceScrollView carousel. The view gives each cell its curve offset and list
 * index, sorts the cells by x into RealIndex, and on each update hands the cell its x, y, scale and
 * depth: the cell sets its local position and scale and takes its depth as its place under its
 * parent, so that deeper ones (nearer the centre) are drawn last, on top. SetSelectState shows the
 * centre cell at full colour and dims the others.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnhanceItem : MonoBehaviour
{
    // Offset of this cell on the view's curves.
    public float CenterOffSet { get; set; }
    // Index of this cell in the view's listEnhanceItems.
    public int CurveOffSetIndex { get; set; }
    // Place of this cell in the row sorted by x.
    public int RealIndex { get; set; }

    public void SetSelectState(bool isCenter)
    {
        Image image = GetComponent<Image>();
        if (image != null)
        {
            image.color = isCenter ? new Color(1f, 1f, 1f, 1f) : new Color(0.6f, 0.6f, 0.6f, 1f);
        }
    }

    public void UpdateScrollViewItems(float xValue, float depthCurveValue, int depthFactor, int itemCount, float yValue, float scaleValue)
    {
        transform.localPosition = new Vector3(xValue, yValue, 0);
        transform.localScale = new Vector3(scaleValue, scaleValue, 1);
        // UGUI draws later siblings on top, so a deeper cell takes a later place under its parent.
        transform.SetSiblingIndex(Mathf.RoundToInt(depthCurveValue * depthFactor * itemCount));
    }
}
