// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics): no service; each custom event is
// written with Debug.Log and kept in sentEvents as "name key=value ...", for tests to read.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static List<string> sentEvents = new List<string>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string line = customEventName;
            foreach (KeyValuePair<string, object> pair in eventData)
                    line += " " + pair.Key + "=" + pair.Value;
            sentEvents.Add(line);
            Debug.Log("Unity Analytics: " + line);
        }
    }
}
