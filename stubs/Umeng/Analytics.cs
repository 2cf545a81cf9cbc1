// Stand-in for Umeng's analytics SDK (Analytics, GA): each call is logged as one line; nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static void Start()
        {
            Write("Start");
        }

        /// <summary>
        /// False turns nothing off in this stub: every call, this one included, is still written to
        /// the console and to GA.log, unlike the SDK, where this switches its own logging.
        /// </summary>
        public static void SetLogEnabled(bool value)
        {
            Write("SetLogEnabled " + value);
        }

        public static void Event(string eventId)
        {
            Write("Event " + eventId);
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Write("Event " + eventId + string.Concat(attributes.Select(a => " " + a.Key + "=" + a.Value)));
        }

        public static void onPause()
        {
            Write("onPause");
        }

        public static void onResume()
        {
            Write("onResume");
        }

        public static void onKillProcess()
        {
            Write("onKillProcess");
        }

        protected static void Write(string call)
        {
            string line = "[Umeng] " + call;
            Debug.Log(line);
            GA.log.Add(line);
        }
    }

    public class GA : Analytics
    {
        // Every line written so far, for the host and tests to read.
        public static readonly List<string> log = new List<string>();

        static GA()
        {
            EngineLoop.OnReset += log.Clear;
        }

        public static void ProfileSignIn(string puid)
        {
            Write("ProfileSignIn " + puid);
        }

        public static void ProfileSignOff()
        {
            Write("ProfileSignOff");
        }

        public static void SetUserLevel(int level)
        {
            Write("SetUserLevel " + level);
        }

        public static void StartLevel(string level)
        {
            Write("StartLevel " + level);
        }

        public static void FinishLevel(string level)
        {
            Write("FinishLevel " + level);
        }

        public static void FailLevel(string level)
        {
            Write("FailLevel " + level);
        }
    }
}
