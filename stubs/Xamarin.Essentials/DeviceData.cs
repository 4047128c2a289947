// Stand-in for Xamarin.Essentials: the phone's data folder and the small JSON files that Preferences and SecureStorage keep there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The device's data folder: the environment variable ZALMEREX_DEVICE_DATA, or
    /// "zalmerex-device" under the system temp folder. Read on every use, created on demand.
    /// </summary>
    internal static class DeviceData
    {
        internal const string FolderVariable = "ZALMEREX_DEVICE_DATA";

        internal static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable(FolderVariable);
                if (string.IsNullOrWhiteSpace(folder))
                    folder = Path.Combine(Path.GetTempPath(), "zalmerex-device");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }

    /// <summary>
    /// A key/value store kept in one JSON object file in the data folder. Every call reads the file
    /// and every change rewrites it (through a temporary file), so a new process sees what an old one wrote.
    /// </summary>
    internal sealed class JsonFileStore
    {
        private readonly string _fileName;
        private readonly object _lock = new object();

        internal JsonFileStore(string fileName)
        {
            _fileName = fileName;
        }

        private string FilePath => Path.Combine(DeviceData.Folder, _fileName);

        internal JsonNode Read(string key)
        {
            lock (_lock)
            {
                var values = Load(FilePath);
                return values.TryGetPropertyValue(key, out var node) ? node : null;
            }
        }

        internal void Write(string key, JsonNode value)
        {
            lock (_lock)
            {
                var path = FilePath;
                var values = Load(path);
                values[key] = value;
                Save(path, values);
            }
        }

        internal bool Remove(string key)
        {
            lock (_lock)
            {
                var path = FilePath;
                var values = Load(path);
                if (!values.Remove(key))
                    return false;
                Save(path, values);
                return true;
            }
        }

        internal void Clear()
        {
            lock (_lock)
            {
                Save(FilePath, new JsonObject());
            }
        }

        private static JsonObject Load(string path)
        {
            if (!File.Exists(path))
                return new JsonObject();
            var text = File.ReadAllText(path);
            if (string.IsNullOrWhiteSpace(text))
                return new JsonObject();
            return JsonNode.Parse(text) as JsonObject ?? new JsonObject();
        }

        private static void Save(string path, JsonObject values)
        {
            var temp = path + ".tmp";
            File.WriteAllText(temp, values.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temp, path, true);
        }
    }
}
