// Stand-in for Firebase Analytics (Firebase.Analytics.FirebaseAnalytics): no service; each event is
// written with Debug.Log and kept in loggedEvents as "name key=value", for tests to read.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static List<string> loggedEvents = new List<string>();

        public static void LogEvent(string name)
        {
            Record(name);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Record(name + " " + parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Record(name + " " + parameterName + "=" + parameterValue);
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Record("screen_view screen_name=" + screenName + " screen_class=" + screenClass);
        }

        static void Record(string line)
        {
            loggedEvents.Add(line);
            Debug.Log("Firebase Analytics: " + line);
        }
    }
}
