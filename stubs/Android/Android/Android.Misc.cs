// Android stand-in: Android.Net.Uri, Android.Util, Android.Database, Android.Provider, Android.Media and placeholder namespaces.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.StandIn;

namespace Android.Net
{
    /// <summary>An Android URI (scheme:[//authority]path[?query][#fragment]), parsed without System.Uri's rules.</summary>
    public abstract class Uri : Java.Lang.Object, Android.OS.IParcelable, IComparable
    {
        public static readonly Uri Empty = Parse("");

        internal Uri() { }

        public abstract string Scheme { get; }
        public abstract string Authority { get; }
        public abstract string Path { get; }
        public abstract string Query { get; }
        public abstract string Fragment { get; }
        public virtual string Host => Authority == null ? null : Authority.Split('@').Last().Split(':')[0];
        public virtual IList<string> PathSegments => (Path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries).ToList();
        public virtual string LastPathSegment => PathSegments.LastOrDefault();
        public virtual string SchemeSpecificPart { get; internal set; }

        public virtual string GetQueryParameter(string key)
        {
            if (Query == null) return null;
            foreach (var pair in Query.Split('&'))
            {
                var eq = pair.IndexOf('=');
                var k = Decode(eq < 0 ? pair : pair.Substring(0, eq));
                if (k == key) return eq < 0 ? "" : Decode(pair.Substring(eq + 1));
            }
            return null;
        }

        public static Uri Parse(string uriString) => new StringUri(uriString ?? "");
        public static Uri FromFile(Java.IO.File file) => new StringUri("file://" + file.AbsolutePath);
        /// <summary>
        /// Android's Uri.encode leaves !, *, ', ( and ) as they are, but EscapeDataString escapes
        /// them, so those characters come out percent-encoded here.
        /// </summary>
        public static string Encode(string s) => s == null ? null : global::System.Uri.EscapeDataString(s);
        /// <summary>
        /// Android's Uri.decode leaves '+' as it is, but this stub turns each '+' into a space
        /// before unescaping. Path and query parameters are decoded through it too.
        /// </summary>
        public static string Decode(string s) => s == null ? null : global::System.Uri.UnescapeDataString(s.Replace('+', ' '));

        public int CompareTo(object obj) => string.CompareOrdinal(ToString(), obj?.ToString());
        public override bool Equals(object obj) => obj is Uri u && u.ToString() == ToString();
        public override int GetHashCode() => ToString().GetHashCode();

        private sealed class StringUri : Uri
        {
            private readonly string _text;
            private readonly string _scheme, _authority, _path, _query, _fragment;

            public StringUri(string text)
            {
                _text = text;
                var rest = text;
                var hash = rest.IndexOf('#');
                if (hash >= 0) { _fragment = rest.Substring(hash + 1); rest = rest.Substring(0, hash); }
                var colon = rest.IndexOf(':');
                var slash = rest.IndexOf('/');
                if (colon > 0 && (slash < 0 || colon < slash)) { _scheme = rest.Substring(0, colon); rest = rest.Substring(colon + 1); }
                SchemeSpecificPart = rest;
                var question = rest.IndexOf('?');
                if (question >= 0) { _query = rest.Substring(question + 1); rest = rest.Substring(0, question); }
                if (rest.StartsWith("//", StringComparison.Ordinal))
                {
                    rest = rest.Substring(2);
                    var end = rest.IndexOf('/');
                    _authority = end < 0 ? rest : rest.Substring(0, end);
                    rest = end < 0 ? "" : rest.Substring(end);
                }
                // For an opaque URI such as mailto:a, Android's getPath gives null. Here the rest
                // after the scheme, minus any query, is decoded into Path instead.
                _path = Decode(rest);
            }

            public override string Scheme => _scheme;
            public override string Authority => _authority;
            public override string Path => _path;
            public override string Query => _query;
            public override string Fragment => _fragment;
            public override string ToString() => _text;
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }
        string IdAttribute { get; }
        string ClassAttribute { get; }
        string PositionDescription { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        /// <summary>The raw value of an attribute; a null or app namespace matches any non-android namespace.</summary>
        string GetAttributeValue(string namespaceUri, string name);
        bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue);
        int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue);
        int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue);
    }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                // Android scales points, inches and millimetres by the metrics' xdpi, but this
                // stub uses a fixed 160 dpi and ignores metrics for them, so 72 pt gives 160.
                case ComplexUnitType.Pt: return value * 160 / 72;
                case ComplexUnitType.In: return value * 160;
                case ComplexUnitType.Mm: return value * 160 / 25.4f;
                // Px and Sp also land here. Android returns Px unchanged and scales Sp by
                // ScaledDensity, while this stub multiplies both by Density, or by 1 when metrics
                // is null.
                default: return value * (metrics?.Density ?? 1);
            }
        }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 1f;
        public float ScaledDensity { get; set; } = 1f;
        public int DensityDpi { get; set; } = 160;
        public int WidthPixels { get; set; } = 411;
        public int HeightPixels { get; set; } = 731;
    }

    /// <summary>logcat: every call is written to the device's log.</summary>
    public sealed class Log
    {
        /// <summary>
        /// Android's Log methods return the number of bytes written. Every method in this stub
        /// returns 0, and all of them write the same way whatever the level.
        /// </summary>
        public static int Debug(string tag, string msg) { DeviceLog.Write(tag, msg); return 0; }
        public static int Info(string tag, string msg) { DeviceLog.Write(tag, msg); return 0; }
        public static int Warn(string tag, string msg) { DeviceLog.Write(tag, msg); return 0; }
        public static int Error(string tag, string msg) { DeviceLog.Write(tag, msg); return 0; }
        public static int Verbose(string tag, string msg) { DeviceLog.Write(tag, msg); return 0; }
        public static int Wtf(string tag, string msg) { DeviceLog.Write(tag, msg); return 0; }
    }
}

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject
    {
        int Count { get; }
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        long GetLong(int columnIndex);
        int GetInt(int columnIndex);
        void Close();
    }

    /// <summary>A cursor over rows of strings.</summary>
    internal sealed class ListCursor : Java.Lang.Object, ICursor
    {
        private readonly string[] _columns;
        private readonly string[][] _rows;
        private int _position = -1;

        public ListCursor(string[] columns, string[][] rows) { _columns = columns; _rows = rows; }

        public int Count => _rows.Length;
        public bool MoveToFirst() { _position = 0; return _rows.Length > 0; }
        public bool MoveToNext() { _position++; return _position < _rows.Length; }
        public int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);
        public int GetColumnIndexOrThrow(string columnName)
        {
            var i = GetColumnIndex(columnName);
            if (i < 0) throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist");
            return i;
        }
        public string GetString(int columnIndex) => _rows[_position][columnIndex];
        public long GetLong(int columnIndex) => long.TryParse(GetString(columnIndex), out var v) ? v : 0;
        public int GetInt(int columnIndex) => int.TryParse(GetString(columnIndex), out var v) ? v : 0;
        public void Close() { }
    }
}

namespace Android.Provider
{
    public static class DocumentsContract
    {
        /// <summary>The stand-in's pickers answer with file:// URIs, never document URIs.</summary>
        public static bool IsDocumentUri(Android.Content.Context context, Android.Net.Uri uri)
            => uri != null && uri.Scheme == "content" && uri.Authority != null && uri.Authority.EndsWith(".documents", StringComparison.Ordinal);

        public static string GetDocumentId(Android.Net.Uri documentUri) => documentUri?.LastPathSegment;
    }

    public sealed class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";

        public sealed class Images
        {
            public sealed class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");
            }
        }

        public sealed class Video
        {
            public sealed class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/video/media");
            }
        }

        public sealed class Audio
        {
            public sealed class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/audio/media");
            }
        }
    }
}

namespace Android.Media
{
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        public const int OrientationNormal = 1;
        public const int OrientationRotate90 = 6;
        public const int OrientationRotate180 = 3;
        public const int OrientationRotate270 = 8;

        public ExifInterface(string filename) { FileName = filename; }
        internal string FileName { get; }

        /// <summary>The stand-in reads no EXIF data: every image is upright.</summary>
        public int GetAttributeInt(string tag, int defaultValue) => tag == TagOrientation ? OrientationNormal : defaultValue;
        /// <summary>
        /// Every tag gives null here, while Android returns the tag's value as read from the file.
        /// </summary>
        public string GetAttribute(string tag) => null;
    }

    public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4, All = 7 }

    public sealed class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/" + type.ToString().ToLowerInvariant() + "_sound");
    }
}

namespace Android.Locations
{
    /// <summary>Present so `using Android.Locations;` resolves.</summary>
    public class LocationManager : Java.Lang.Object { }
}

namespace Android.Telephony
{
    /// <summary>Present so `using Android.Telephony;` resolves.</summary>
    public class TelephonyManager : Java.Lang.Object { }
}

namespace Android.Opengl
{
    /// <summary>Present so `using Android.Opengl;` resolves.</summary>
    public class GLES20 : Java.Lang.Object { }
}

namespace Android.Preferences
{
    /// <summary>Present so `using Android.Preferences;` resolves.</summary>
    public class PreferenceManager : Java.Lang.Object { }
}
