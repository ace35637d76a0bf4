/*
 * Property attribute that carries a lower bound for a serialized field, kept read-only in min.
 */
namespace UnityStandardAssets.CinematicEffects
{
    using UnityEngine;

    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;

        public MinAttribute(float min)
        {
            this.min = min;
        }
    }
}
