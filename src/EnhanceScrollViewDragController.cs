/*
 * The world-input drag controller that EnhanceScrollView adds in the NGUIAndWorldInput mode:
 * SetTargetCameraAndMask gives it the camera to cast drags from and the layers it may hit. The
 * skills panel uses the UGUI mode, so it keeps nothing.
 */
using UnityEngine;

public class EnhanceScrollViewDragController : MonoBehaviour
{
    public void SetTargetCameraAndMask(Camera camera, int mask)
    {
    }
}
