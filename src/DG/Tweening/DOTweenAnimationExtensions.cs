using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins;
using UnityEngine;
#pragma warning disable 1591

namespace DG.Tweening {
    /// <summary>
    /// Adds a type check to any Component.
    /// </summary>
    public static class DOTweenAnimationExtensions {
        /// <summary>
        /// Used internally to get T components in an optimized way
        /// </summary>
        public static bool IsSameOrSubclassOf<T>(this Component t) {
            // True when the component is a T or derives from T. A null component gives false.
            return t is T;
        }
    }
}
