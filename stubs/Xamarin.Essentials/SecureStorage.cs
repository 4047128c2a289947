// Stand-in for Xamarin.Essentials.SecureStorage: secrets kept (unencrypted) in securestorage.json in the device data folder, apart from Preferences.
using System;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private static readonly JsonFileStore Store = new JsonFileStore("securestorage.json");

        /// <summary>The stored value, or null when the key is not there.</summary>
        public static Task<string> GetAsync(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException(nameof(key));
            var node = Store.Read(key) as JsonValue;
            return Task.FromResult(node != null && node.TryGetValue(out string value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException(nameof(key));
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            // Completes before returning and stores plain text; on Android, Xamarin.Essentials
            // encrypts the value with a Keystore key first.
            Store.Write(key, JsonValue.Create(value));
            return Task.CompletedTask;
        }

        /// <summary>True when the key was there and is now gone.</summary>
        public static bool Remove(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException(nameof(key));
            return Store.Remove(key);
        }

        public static void RemoveAll()
        {
            Store.Clear();
        }
    }
}
