/*
 * Small animations for pickups. MoveAndBackPosition moves the object's local position from one
 * point to another and back, over and over when loop is true.
 */
using System.Collections;
using UnityEngine;

namespace GameFramework
{
    public class AnimationUtil : MonoBehaviour
    {
        // Seconds for one leg of the move.
        private const float LegTime = 0.5f;

        public IEnumerator MoveAndBackPosition(Vector3 from, Vector3 to, bool loop)
        {
            do
            {
                yield return MoveLocal(from, to);
                yield return MoveLocal(to, from);
            }
            while (loop);
        }

        private IEnumerator MoveLocal(Vector3 from, Vector3 to)
        {
            float t = 0f;
            while (t < 1f)
            {
                t = Mathf.Clamp(t + Time.deltaTime / LegTime, 0f, 1f);
                transform.localPosition = Vector3.Lerp(from, to, t);
                yield return null;
            }
        }
    }
}
