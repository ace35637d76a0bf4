/*
 * Tests whether a transform lies strictly between the main camera's bottom and top viewport edges
 * in world y; x and depth are ignored.
 */
using UnityEngine;

namespace GameFramework
{
    public class GameHelper
    {
        public static bool CheckPosInCamera(Transform pos)
        {
            float minY = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.0f, 0.0f)).y;
            float maxY = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 1.0f, 0.0f)).y;
            if (pos.position.y > minY && pos.position.y < maxY)
            {
                return true;
            }
            else
                return false;
        }

    }
}
