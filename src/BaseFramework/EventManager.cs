/*
 * A static bus of named events. StartListening adds a listener to a name, StopListening removes
 * it, and TriggerEvent calls every listener of that name with the info, which may be null.
 * Listeners whose target is a destroyed object are dropped instead of called.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace BaseFramework
{
    public static class EventManager
    {
        private static readonly Dictionary<string, List<UnityAction<EventInfo>>> listeners =
            new Dictionary<string, List<UnityAction<EventInfo>>>();

        public static void StartListening(string eventName, UnityAction<EventInfo> listener)
        {
            List<UnityAction<EventInfo>> list;
            if (!listeners.TryGetValue(eventName, out list))
            {
                list = new List<UnityAction<EventInfo>>();
                listeners.Add(eventName, list);
            }
            list.Add(listener);
        }

        public static void StopListening(string eventName, UnityAction<EventInfo> listener)
        {
            List<UnityAction<EventInfo>> list;
            if (listeners.TryGetValue(eventName, out list))
            {
                list.RemoveAll(item => item.Equals(listener));
            }
        }

        public static void TriggerEvent(string eventName, EventInfo eventInfo)
        {
            List<UnityAction<EventInfo>> list;
            if (!listeners.TryGetValue(eventName, out list))
            {
                return;
            }
            // A copy is raised, so listeners may start or stop listening while the event runs;
            // such changes apply from the next trigger on.
            UnityAction<EventInfo>[] current = list.ToArray();
            for (int i = 0; i < current.Length; i++)
            {
                UnityAction<EventInfo> listener = current[i];
                // A component that was destroyed without stopping compares equal to null.
                if (listener.Target is UnityEngine.Object && (UnityEngine.Object)listener.Target == null)
                {
                    list.Remove(listener);
                    continue;
                }
                listener(eventInfo);
            }
        }
    }
}
