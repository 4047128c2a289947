// Stand-in for Xamarin.Essentials.Preferences: string/bool/int settings kept in preferences.json in the device data folder.
using System;
using System.Text.Json.Nodes;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Only string, bool and int are kept here; Xamarin.Essentials Preferences also takes double,
    /// float, long and DateTime, and overloads naming a shared container.
    /// </summary>
    public static class Preferences
    {
        private static readonly JsonFileStore Store = new JsonFileStore("preferences.json");

        public static string Get(string key, string defaultValue)
        {
            var node = Store.Read(CheckKey(key)) as JsonValue;
            return node != null && node.TryGetValue(out string value) ? value : defaultValue;
        }

        public static bool Get(string key, bool defaultValue)
        {
            var node = Store.Read(CheckKey(key)) as JsonValue;
            return node != null && node.TryGetValue(out bool value) ? value : defaultValue;
        }

        public static int Get(string key, int defaultValue)
        {
            var node = Store.Read(CheckKey(key)) as JsonValue;
            return node != null && node.TryGetValue(out int value) ? value : defaultValue;
        }

        /// <summary>As on Android, setting a null string removes the key.</summary>
        public static void Set(string key, string value)
        {
            if (value == null)
                Store.Remove(CheckKey(key));
            else
                Store.Write(CheckKey(key), JsonValue.Create(value));
        }

        public static void Set(string key, bool value)
        {
            Store.Write(CheckKey(key), JsonValue.Create(value));
        }

        public static void Set(string key, int value)
        {
            Store.Write(CheckKey(key), JsonValue.Create(value));
        }

        public static void Remove(string key)
        {
            Store.Remove(CheckKey(key));
        }

        public static void Clear()
        {
            Store.Clear();
        }

        private static string CheckKey(string key)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            return key;
        }
    }
}
