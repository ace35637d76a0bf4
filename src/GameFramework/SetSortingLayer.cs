/*
 * Applies a chosen sorting layer and order to a renderer, in the editor as well as in play mode.
 */
using UnityEngine;

namespace GameFramework
{
    [ExecuteInEditMode]
    public class SetSortingLayer : MonoBehaviour
    {
        public Renderer MyRenderer;
        public string MySortingLayer;
        public int MySortingOrderInLayer;

        void Start()
        {
            if (MyRenderer == null)
            {
                MyRenderer = GetComponent<Renderer>();
            }
            SetLayer();
        }

        /// <summary>
        /// Can be called directly. It finds the renderer itself if Start has not yet run.
        /// </summary>
        public void SetLayer()
        {
            if (MyRenderer == null)
            {
                MyRenderer = GetComponent<Renderer>();
            }
            MyRenderer.sortingLayerName = MySortingLayer;
            MyRenderer.sortingOrder = MySortingOrderInLayer;
        }
    }
}
