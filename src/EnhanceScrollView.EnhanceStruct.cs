/*
 * Declares which input mode the scroll view uses; Start and EnableDrag branch on this value.
 */
using UnityEngine;

public partial class EnhanceScrollView : MonoBehaviour {

    public enum InputSystemType {
        /// <summary>  /// NGUI World Input 原NGUI World Input  /// </summary>
        NGUIAndWorldInput = 0,

        /// <summary>    /// UGUI Source Camera Input  /// </summary>
        UGUIInput = 1
    }
}
