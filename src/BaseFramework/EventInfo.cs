/*
 * The payload of an EventManager event. The constructor makes the four dictionaries, so callers
 * can add values right after new; eventObject names the object the event is about.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BaseFramework
{
    public class EventInfo
    {
        public Dictionary<string, float> eventFloat;
        public Dictionary<string, int> eventInteger;
        public Dictionary<string, bool> eventBool;
        public Dictionary<string, string> eventString;
        public GameObject eventObject;

        public EventInfo()
        {
            eventFloat = new Dictionary<string, float>();
            eventInteger = new Dictionary<string, int>();
            eventBool = new Dictionary<string, bool>();
            eventString = new Dictionary<string, string>();
        }
    }
}
