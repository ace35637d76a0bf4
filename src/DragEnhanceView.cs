/*
 * The drag handle of an EnhanceScrollView cell in the NGUIAndWorldInput mode (UDragEnhanceView
 * is the UGUI one): SetScrollView tells it which view its drags move. Nothing sends NGUI drag
 * messages here, so it keeps nothing.
 */
using UnityEngine;

public class DragEnhanceView : MonoBehaviour
{
    public void SetScrollView(EnhanceScrollView view)
    {
    }
}
