/*
 * The world-input drag controller that EnhanceScrollView adds in the NGUIAndWorldInput mode:
 * SetTargetCameraAndMask gives it the camera to cast drags from and the layers it may hit. The
 * skills panel uses the UGUI mode, so only the camera and mask are kept.
 */
using UnityEngine;

public class EnhanceScrollViewDragController : MonoBehaviour
{
    private Camera targetCamera;
    private int layerMask;

    public void SetTargetCameraAndMask(Camera camera, int mask)
    {
        targetCamera = camera;
        layerMask = mask;
    }
}
