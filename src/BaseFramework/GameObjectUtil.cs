/*
 * Makes and removes level objects: Instantiate copies a prefab at a world position under an
 * optional parent, and Destroy removes an object.
 */
using UnityEngine;

namespace BaseFramework
{
    public static class GameObjectUtil
    {
        public static GameObject Instantiate(GameObject prefab, Vector3 position, Transform parent)
        {
            GameObject go = Object.Instantiate(prefab, position, Quaternion.identity);
            if (parent != null)
            {
                // The copy keeps its world position under the parent.
                go.transform.SetParent(parent);
            }
            return go;
        }

        public static void Destroy(GameObject go)
        {
            Object.Destroy(go);
        }
    }
}
