// Android stand-in: Android.Content.Res (Resources reading the app's Resources/values, TypedArray, Configuration, assets).
using System;
using System.Globalization;
using System.Linq;
using Android.Graphics;
using Android.StandIn;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources App = new Resources();
        private readonly Configuration _configuration = new Configuration();
        private readonly Android.Util.DisplayMetrics _metrics = new Android.Util.DisplayMetrics();
        internal readonly Theme AppTheme;

        internal Resources() { AppTheme = new Theme(this); }

        public static Resources System => App;

        public Configuration Configuration => _configuration;
        public Android.Util.DisplayMetrics DisplayMetrics => _metrics;

        private static NotFoundException NotFound(int id) => new NotFoundException("Resource ID #0x" + id.ToString("x"));

        public string GetString(int id) => AppResources.GetString(id) ?? throw NotFound(id);

        /// <summary>
        /// Unlike Android, which formats with the configuration's locale and throws on a missing
        /// argument or unknown conversion, this stub formats with the invariant culture, honours
        /// only the precision of %f, prints any other conversion such as %x or %5d as the
        /// argument's plain text, and leaves a missing argument empty.
        /// </summary>
        public string GetString(int id, params Java.Lang.Object[] formatArgs)
        {
            var format = GetString(id);
            var args = formatArgs?.Select(a => Java.Lang.Object.Unbox(a)).ToArray() ?? Array.Empty<object>();
            return JavaFormat(format, args);
        }

        /// <summary>Formats a Java format string (%s, %d, %1$s, %.2f) with .NET values.</summary>
        internal static string JavaFormat(string format, object[] args)
        {
            var sb = new global::System.Text.StringBuilder();
            var next = 0;
            for (var i = 0; i < format.Length; i++)
            {
                if (format[i] != '%' || i + 1 >= format.Length) { sb.Append(format[i]); continue; }
                if (format[i + 1] == '%') { sb.Append('%'); i++; continue; }
                var j = i + 1;
                var index = -1;
                var digits = "";
                while (j < format.Length && char.IsDigit(format[j])) digits += format[j++];
                if (j < format.Length && format[j] == '$' && digits.Length > 0) { index = int.Parse(digits) - 1; j++; digits = ""; }
                var spec = digits;
                while (j < format.Length && (char.IsDigit(format[j]) || format[j] == '.' || format[j] == '-' || format[j] == ',')) spec += format[j++];
                if (j >= format.Length) { sb.Append(format, i, format.Length - i); break; }
                var conversion = format[j];
                var arg = index >= 0 ? (index < args.Length ? args[index] : null) : (next < args.Length ? args[next++] : null);
                var dot = spec.IndexOf('.');
                switch (conversion)
                {
                    case 'f':
                        sb.Append(Convert.ToDouble(arg, CultureInfo.InvariantCulture).ToString("F" + (dot >= 0 ? spec.Substring(dot + 1) : "6"), CultureInfo.InvariantCulture));
                        break;
                    default:
                        sb.Append(Convert.ToString(arg, CultureInfo.InvariantCulture));
                        break;
                }
                i = j;
            }
            return sb.ToString();
        }

        public string[] GetStringArray(int id) => AppResources.GetStringArray(id);
        public Java.Lang.ICharSequence GetText(int id) => new Java.Lang.CharSequence(GetString(id));

        public Color GetColor(int id) => new Color(AppResources.GetColor(id));
        /// <summary>
        /// The theme is ignored, unlike Android, which resolves theme-dependent colors through it.
        /// </summary>
        public Color GetColor(int id, Theme theme) => GetColor(id);
        public ColorStateList GetColorStateList(int id) => new ColorStateList(AppResources.GetColor(id));

        public float GetDimension(int id) => AppResources.GetDimension(id);
        public int GetDimensionPixelSize(int id)
        {
            var f = GetDimension(id);
            var px = (int)(f + 0.5f);
            return px == 0 && f > 0 ? 1 : px;
        }
        public int GetDimensionPixelOffset(int id) => (int)GetDimension(id);

        /// <summary>
        /// Returns 0 for an unknown id or an unparsable value, where Android throws
        /// NotFoundException.
        /// </summary>
        public int GetInteger(int id)
        {
            var name = AppResources.Name(id);
            var e = name == null ? null : AppResources.ValueElement("integer", name);
            return e != null && int.TryParse(e.Value.Trim(), out var v) ? v : 0;
        }

        /// <summary>
        /// Returns false for an unknown id, where Android throws NotFoundException.
        /// </summary>
        public bool GetBoolean(int id)
        {
            var name = AppResources.Name(id);
            var e = name == null ? null : AppResources.ValueElement("bool", name);
            return e != null && e.Value.Trim() == "true";
        }

        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Android.Graphics.Drawables.Drawable.FromResource(id);
        public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);

        /// <summary>The id of a resource by name and type ("drawable", "string"...), 0 when there is none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            var type = defType;
            var n = name;
            var colon = n.IndexOf(':');
            if (colon >= 0) n = n.Substring(colon + 1);
            var slash = n.IndexOf('/');
            if (slash >= 0) { type = n.Substring(0, slash); n = n.Substring(slash + 1); }
            return type == null ? 0 : AppResources.GetId(type, n);
        }

        public string GetResourceName(int id) => AppResources.TryGetName(id, out var type, out var name) ? AndroidDevice.PackageName + ":" + type + "/" + name : throw NotFound(id);
        public string GetResourceEntryName(int id) => AppResources.TryGetName(id, out _, out var name) ? name : throw NotFound(id);

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException() { }
            public NotFoundException(string message) : base(message) { }
        }

        public sealed class Theme : Java.Lang.Object
        {
            private readonly Resources _resources;
            internal Theme(Resources resources) { _resources = resources; }
            public Resources Resources => _resources;
            public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray(null, attrs);
            /// <summary>
            /// defStyleAttr and defStyleRes are ignored, so unlike Android no default style fills
            /// attributes missing from the set.
            /// </summary>
            public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(set, attrs);
        }
    }

    public sealed class Configuration : Java.Lang.Object
    {
        public Configuration() { Locale = Java.Util.Locale.Default; }
        /// <summary>
        /// Copies only Locale, where Android copies every configuration field.
        /// </summary>
        public Configuration(Configuration other) { Locale = other?.Locale; }
        public Java.Util.Locale Locale { get; set; }
        public void SetLocale(Java.Util.Locale locale) { Locale = locale; }
        /// <summary>
        /// Fixed at 411 by 731 dp, where Android reports the current screen size.
        /// </summary>
        public int ScreenWidthDp => 411;
        public int ScreenHeightDp => 731;
    }

    /// <summary>Attribute values of a view (its XML attributes) or of the theme, read by index of a styleable array.</summary>
    public class TypedArray : Java.Lang.Object
    {
        private readonly Android.Util.IAttributeSet _set;
        private readonly int[] _attrs;

        internal TypedArray(Android.Util.IAttributeSet set, int[] attrs)
        {
            _set = set;
            _attrs = attrs ?? Array.Empty<int>();
        }

        public int Length() => _attrs.Length;
        public int IndexCount => _attrs.Length;

        private string Raw(int index)
        {
            if (index < 0 || index >= _attrs.Length) return null;
            if (_set == null)
            {
                // The theme: the stand-in knows the action bar height only.
                return _attrs[index] == Android.Resource.Attribute.ActionBarSize ? "56dp" : null;
            }
            var name = AppResources.StyleableAttributeName(_attrs, index);
            if (name == null)
            {
                var attrName = AppResources.Name(_attrs[index]);
                name = attrName;
            }
            if (name == null) return null;
            if (name.StartsWith("android:", StringComparison.Ordinal))
                return _set.GetAttributeValue(AppResources.AndroidNs.NamespaceName, name.Substring(8));
            return _set.GetAttributeValue(null, name);
        }

        public bool HasValue(int index) => Raw(index) != null;
        public string GetString(int index) { var r = Raw(index); return r == null ? null : AppResources.ResolveText(r); }
        public Java.Lang.ICharSequence GetText(int index) { var s = GetString(index); return s == null ? null : new Java.Lang.CharSequence(s); }
        public Color GetColor(int index, int defValue) { var r = Raw(index); return new Color(r == null ? defValue : AppResources.ParseColor(r)); }
        public float GetDimension(int index, float defValue) { var r = Raw(index); return r == null ? defValue : AppResources.ParseDimension(r); }
        /// <summary>
        /// Rounds to nearest without Android's rule that a positive nonzero size never becomes 0
        /// pixels.
        /// </summary>
        public int GetDimensionPixelSize(int index, int defValue) { var r = Raw(index); return r == null ? defValue : (int)(AppResources.ParseDimension(r) + 0.5f); }
        public int GetDimensionPixelOffset(int index, int defValue) { var r = Raw(index); return r == null ? defValue : (int)AppResources.ParseDimension(r); }
        public int GetInt(int index, int defValue) { var r = Raw(index); return r != null && int.TryParse(AppResources.ResolveText(r), out var v) ? v : defValue; }
        public int GetInteger(int index, int defValue) => GetInt(index, defValue);
        public float GetFloat(int index, float defValue) { var r = Raw(index); return r != null && float.TryParse(AppResources.ResolveText(r), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defValue; }
        public bool GetBoolean(int index, bool defValue) { var r = Raw(index); return r == null ? defValue : AppResources.ResolveText(r) == "true"; }
        public int GetResourceId(int index, int defValue) { var r = Raw(index); var id = AppResources.ResolveReference(r); return id == 0 ? defValue : id; }
        /// <summary>
        /// Does nothing; Android returns the array to a pool, after which it must not be read.
        /// </summary>
        public void Recycle() { }
    }

    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int color) { DefaultColor = color; }
        public int DefaultColor { get; }
        public static ColorStateList ValueOf(Color color) => new ColorStateList(color.ToArgb());
        public override string ToString() => new Color(DefaultColor).ToString();
    }

    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();
        private AssetManager() { }

        public global::System.IO.Stream Open(string fileName)
        {
            var path = AssetPath(fileName);
            if (path == null) throw new Java.IO.FileNotFoundException(fileName);
            return global::System.IO.File.OpenRead(path);
        }

        public string[] List(string path)
        {
            var dir = AppResources.Directory == null ? null : global::System.IO.Path.Combine(global::System.IO.Path.GetDirectoryName(AppResources.Directory), "Assets", path ?? "");
            return dir != null && global::System.IO.Directory.Exists(dir) ? global::System.IO.Directory.GetFileSystemEntries(dir).Select(global::System.IO.Path.GetFileName).ToArray() : Array.Empty<string>();
        }

        internal static string AssetPath(string fileName)
        {
            if (AppResources.Directory == null) return null;
            var path = global::System.IO.Path.Combine(global::System.IO.Path.GetDirectoryName(AppResources.Directory), "Assets", fileName);
            return global::System.IO.File.Exists(path) ? path : null;
        }
    }

    public sealed class AssetFileDescriptor : Java.Lang.Object
    {
        internal AssetFileDescriptor(Java.IO.FileDescriptor descriptor) { FileDescriptor = descriptor; }
        public Java.IO.FileDescriptor FileDescriptor { get; }
        public long Length => global::System.IO.File.Exists(FileDescriptor.FilePath) ? new global::System.IO.FileInfo(FileDescriptor.FilePath).Length : 0;
        /// <summary>
        /// Does nothing, unlike Android, which closes the underlying file descriptor.
        /// </summary>
        public void Close() { }
    }
}
