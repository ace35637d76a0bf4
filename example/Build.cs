// Small helpers for the scene builders: make a named object under a parent with the given components.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    static class Build
    {
        /// <summary>A new active object named name under parent (null = scene root) with these components, in order.</summary>
        public static GameObject Obj(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            foreach (Type t in components)
                go.AddComponent(t);
            return go;
        }

        /// <summary>The component T of a new object (see Obj); T is added last.</summary>
        public static T Add<T>(string name, Transform parent, params Type[] others) where T : Component
        {
            GameObject go = Obj(name, parent, others);
            return go.AddComponent<T>();
        }

        /// <summary>A Text label.</summary>
        public static Text Label(string name, Transform parent, string text = "")
        {
            Text t = Add<Text>(name, parent);
            t.text = text;
            return t;
        }

        /// <summary>A Button whose click runs onClick (the scene file's persistent listener).</summary>
        public static Button Button(string name, Transform parent, UnityAction onClick)
        {
            Button b = Add<Button>(name, parent);
            if (onClick != null)
                b.onClick.AddListener(onClick);
            return b;
        }

        public static GameObject Inactive(GameObject go)
        {
            go.SetActive(false);
            return go;
        }
    }
}
