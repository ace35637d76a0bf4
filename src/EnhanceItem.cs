/*
 * One cell of the EnhanceScrollView carousel. The view gives each cell its curve offset and list
 * index, sorts the cells by x into RealIndex, and on each update hands the cell its x, y, scale and
 * depth: the cell sets its local position and scale and reorders the cells under its parent so
 * that deeper ones (nearer the centre) are drawn last, on top. SetSelectState shows the centre
 * cell at full colour and dims the others.
 */
using System.Collections.Generic;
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

    private int depth;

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
        depth = Mathf.RoundToInt(depthCurveValue * depthFactor * itemCount);
        SortCellsByDepth();
    }

    // UGUI draws later siblings on top, so the cells are moved to the end in rising depth.
    private void SortCellsByDepth()
    {
        Transform parent = transform.parent;
        if (parent == null)
        {
            return;
        }
        List<EnhanceItem> cells = new List<EnhanceItem>();
        for (int i = 0; i < parent.childCount; i++)
        {
            EnhanceItem cell = parent.GetChild(i).GetComponent<EnhanceItem>();
            if (cell != null)
            {
                cells.Add(cell);
            }
        }
        cells.Sort(CompareDepth);
        for (int i = 0; i < cells.Count; i++)
        {
            cells[i].transform.SetAsLastSibling();
        }
    }

    private static int CompareDepth(EnhanceItem a, EnhanceItem b)
    {
        // Equal depths keep a fixed order, so cells do not swap back and forth between updates.
        int byDepth = a.depth.CompareTo(b.depth);
        return byDepth != 0 ? byDepth : a.CurveOffSetIndex.CompareTo(b.CurveOffSetIndex);
    }
}
