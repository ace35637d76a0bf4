// Stand-in for Unity's Standard Assets: the image effect VignetteAndChromaticAberration
// (namespace UnityStandardAssets.ImageEffects), which holds its intensity (nothing is rendered), and the namespace
// UnityStandardAssets._2D, which the game imports without using a type from it.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float intensity;
    }
}

namespace UnityStandardAssets._2D
{
    /// <summary>Only makes the imported namespace exist.</summary>
    public static class NamespacePlaceholder
    {
    }
}
