// Android stand-in: Android.OS (Bundle, Build, Environment, Handler, Looper, IBinder, IParcelable).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.StandIn;

namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject { }

    public interface IBinder : Android.Runtime.IJavaObject { }

    internal sealed class WindowToken : Java.Lang.Object, IBinder { }

    public sealed class Bundle : Java.Lang.Object, IParcelable
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle() { }
        public Bundle(Bundle other) { if (other != null) foreach (var kv in other._values) _values[kv.Key] = kv.Value; }

        public bool IsEmpty => _values.Count == 0;
        public int Size() => _values.Count;
        public ICollection<string> KeySet() => _values.Keys.ToList();
        public bool ContainsKey(string key) => _values.ContainsKey(key);
        public void Remove(string key) => _values.Remove(key);
        public void Clear() => _values.Clear();
        public void PutAll(Bundle bundle) { if (bundle != null) foreach (var kv in bundle._values) _values[kv.Key] = kv.Value; }

        public void PutString(string key, string value) => _values[key] = value;
        public void PutInt(string key, int value) => _values[key] = value;
        public void PutLong(string key, long value) => _values[key] = value;
        public void PutBoolean(string key, bool value) => _values[key] = value;
        public void PutDouble(string key, double value) => _values[key] = value;
        public void PutFloat(string key, float value) => _values[key] = value;
        public void PutStringArray(string key, string[] value) => _values[key] = value;
        public void PutIntArray(string key, int[] value) => _values[key] = value;
        public void PutParcelable(string key, IParcelable value) => _values[key] = value;
        public void PutBundle(string key, Bundle value) => _values[key] = value;
        public void PutSerializable(string key, Java.Lang.Object value) => _values[key] = value;

        public string GetString(string key) => _values.TryGetValue(key, out var v) ? v as string : null;
        public string GetString(string key, string defaultValue) => _values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public int GetInt(string key) => GetInt(key, 0);
        public int GetInt(string key, int defaultValue) => _values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public long GetLong(string key) => GetLong(key, 0);
        public long GetLong(string key, long defaultValue) => _values.TryGetValue(key, out var v) && v is long l ? l : defaultValue;
        public bool GetBoolean(string key) => GetBoolean(key, false);
        public bool GetBoolean(string key, bool defaultValue) => _values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public double GetDouble(string key) => _values.TryGetValue(key, out var v) && v is double d ? d : 0;
        public float GetFloat(string key) => _values.TryGetValue(key, out var v) && v is float f ? f : 0;
        public string[] GetStringArray(string key) => _values.TryGetValue(key, out var v) ? v as string[] : null;
        public int[] GetIntArray(string key) => _values.TryGetValue(key, out var v) ? v as int[] : null;
        public Java.Lang.Object GetParcelable(string key) => _values.TryGetValue(key, out var v) ? v as Java.Lang.Object : null;
        public Bundle GetBundle(string key) => _values.TryGetValue(key, out var v) ? v as Bundle : null;
        public Java.Lang.Object GetSerializable(string key) => _values.TryGetValue(key, out var v) ? v as Java.Lang.Object : null;
        public Java.Lang.Object Get(string key) => _values.TryGetValue(key, out var v) ? Java.Lang.Object.Box(v) : null;

        internal IEnumerable<KeyValuePair<string, object>> Entries => _values;
    }

    public enum BuildVersionCodes
    {
        Base = 1, Base11 = 2, Cupcake = 3, Donut = 4, Eclair = 5, Eclair01 = 6, EclairMr1 = 7, Froyo = 8, Gingerbread = 9,
        GingerbreadMr1 = 10, Honeycomb = 11, HoneycombMr1 = 12, HoneycombMr2 = 13, IceCreamSandwich = 14,
        IceCreamSandwichMr1 = 15, JellyBean = 16, JellyBeanMr1 = 17, JellyBeanMr2 = 18, Kitkat = 19, KitkatWatch = 20,
        Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31, SV2 = 32, Tiramisu = 33,
        CurDevelopment = 10000
    }

    public sealed class Build
    {
        /// <summary>The stand-in plays an Android 9 phone (API 28).</summary>
        public sealed class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
            public static string Release => "9";
        }

        public static string Manufacturer => "StandIn";
        public static string Model => "ZalmeRex Device";
    }

    public sealed class Environment
    {
        public static string DirectoryDownloads => "Download";
        public static string DirectoryPictures => "Pictures";
        public static string DirectoryDocuments => "Documents";
        public static string DirectoryDcim => "DCIM";
        /// <summary>
        /// Fixed value: storage always reads as mounted here, whereas Android reports the external
        /// storage's actual state.
        /// </summary>
        public static string ExternalStorageState => MediaMounted;
        public const string MediaMounted = "mounted";

        /// <summary>The phone's shared storage: sdcard/ in the device's data folder.</summary>
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(AndroidDevice.StorageFolder("sdcard"));

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
            => new Java.IO.File(System.IO.Path.Combine(AndroidDevice.StorageFolder("sdcard"), type ?? ""));
    }

    public sealed class Looper : Java.Lang.Object
    {
        private static readonly Looper Main = new Looper();
        private Looper() { }
        public static Looper MainLooper => Main;
        public static Looper MyLooper() => MainThread.Current.IsCurrentThread ? Main : null;
        /// <summary>
        /// Empty body: on Android, Prepare gives the calling thread its own looper; here MyLooper
        /// still returns null off the main thread afterwards.
        /// </summary>
        public static void Prepare() { }
    }

    public class Handler : Java.Lang.Object
    {
        /// <summary>
        /// Unlike Android, which binds a new Handler to the calling thread's looper, every handler
        /// here posts to the main thread.
        /// </summary>
        public Handler() { }
        /// <summary>
        /// The looper argument is ignored; on Android, posts would run on that looper's thread.
        /// </summary>
        public Handler(Looper looper) { }

        public Looper Looper => Looper.MainLooper;

        public bool Post(Action action)
        {
            MainThread.Current.Post(action);
            return true;
        }

        public bool Post(Java.Lang.IRunnable runnable) => Post(runnable.Run);

        public bool PostDelayed(Action action, long delayMillis)
        {
            MainThread.Current.PostDelayed(action, delayMillis);
            return true;
        }

        public bool PostDelayed(Java.Lang.IRunnable runnable, long delayMillis) => PostDelayed(runnable.Run, delayMillis);

        public void RemoveCallbacks(Action action) => MainThread.Current.RemoveCallbacks(action);
        /// <summary>
        /// Empty body: Android removes pending callbacks and messages with this token, or all of
        /// them for a null token; here none are removed.
        /// </summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token) { }
    }

}
