/*
 * Geometry helpers for the path movers: CalculateAngleBetweenTwoVectors gives the signed angle in
 * degrees (counter-clockwise positive, in the x-y plane) that turns the first direction into the
 * second, from -180 (exclusive) to 180.
 */
using System;
using UnityEngine;

namespace GameFramework
{
    public static class MathUtil
    {
        public static float CalculateAngleBetweenTwoVectors(Vector3 from, Vector3 to)
        {
            double cross = (double)from.x * to.y - (double)from.y * to.x;
            double dot = (double)from.x * to.x + (double)from.y * to.y;
            double angle = Math.Atan2(cross, dot) * 180.0 / Math.PI;
            // Opposite directions give 180, which the callers treat as a flip.
            if (angle <= -180.0)
            {
                angle = 180.0;
            }
            return (float)angle;
        }
    }
}
