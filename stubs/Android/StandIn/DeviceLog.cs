// Android stand-in: the device's log (logcat): Android.Util.Log, intents to other apps, notifications, crashes.
using System;
using System.Collections.Generic;

namespace Android.StandIn
{
    public static class DeviceLog
    {
        private static readonly object Lock = new object();
        private static readonly List<string> AllLines = new List<string>();

        /// <summary>Raised for every line written (tag: message), on the writing thread.</summary>
        public static event Action<string, string> Written;

        public static IReadOnlyList<string> Lines
        {
            get { lock (Lock) return AllLines.ToArray(); }
        }

        public static void Write(string tag, string message)
        {
            var line = tag + ": " + message;
            lock (Lock) AllLines.Add(line);
            try { Written?.Invoke(tag, message); } catch { }
        }
    }
}
