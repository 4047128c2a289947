// Android stand-in: the app's resources: the generated Resource class (ids <-> names) and the Resources folder (XML).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Android.StandIn
{
    /// <summary>
    /// What the stand-in knows of the app's resources. The host registers the app's generated Resource class
    /// (for example ZalmeRex.Droid.Resource) and the app's Resources folder (copied next to the app assembly).
    /// Framework resources (Android.Resource.*) are known from the start.
    /// </summary>
    public static class AppResources
    {
        public static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        private static readonly object Lock = new object();
        private static readonly Dictionary<int, (string Type, string Name)> ById = new Dictionary<int, (string, string)>();
        private static readonly Dictionary<string, Dictionary<string, int>> ByName = new Dictionary<string, Dictionary<string, int>>();
        private static readonly Dictionary<string, Dictionary<string, XElement>> Values = new Dictionary<string, Dictionary<string, XElement>>();
        private static readonly Dictionary<string, Dictionary<string, string>> Files = new Dictionary<string, Dictionary<string, string>>();
        private static Type _styleable;

        static AppResources()
        {
            AddClass(typeof(Android.Resource), "android:");
        }

        /// <summary>The app's Resources folder (null until registered).</summary>
        public static string Directory { get; private set; }

        /// <summary>The app's generated Resource class (null until registered).</summary>
        public static Type ResourceClass { get; private set; }

        /// <summary>
        /// Registers the app's resources: <paramref name="resourceClass"/> is the generated class with nested
        /// Layout, Id, String... classes; <paramref name="resourcesDirectory"/> is the folder with layout/, values/...
        /// </summary>
        public static void Register(Type resourceClass, string resourcesDirectory)
        {
            lock (Lock)
            {
                ResourceClass = resourceClass;
                if (resourceClass != null)
                {
                    AddClass(resourceClass, "");
                    _styleable = resourceClass.GetNestedType("Styleable");
                }
                Directory = resourcesDirectory;
                Values.Clear();
                Files.Clear();
                if (resourcesDirectory != null && System.IO.Directory.Exists(resourcesDirectory)) LoadFolder(resourcesDirectory);
            }
        }

        /// <summary>Finds the generated Resource class of an app assembly (a class named Resource with a nested Id or Layout class).</summary>
        public static Type FindResourceClass(Assembly app)
        {
            Type[] types;
            try { types = app.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            var candidates = types.Where(t => t.Name == "Resource" && (t.GetNestedType("Id") != null || t.GetNestedType("Layout") != null)).ToList();
            var rootNamespace = app.GetName().Name;
            return candidates.FirstOrDefault(t => t.Namespace == rootNamespace) ?? candidates.FirstOrDefault();
        }

        private static string AndroidType(string nestedClassName)
        {
            switch (nestedClassName)
            {
                case "Animation": return "anim";
                case "Animator": return "animator";
                case "Attribute": return "attr";
                case "Boolean": return "bool";
                case "Dimension": return "dimen";
                case "Styleable": return null;
                default: return nestedClassName.ToLowerInvariant();
            }
        }

        private static void AddClass(Type resourceClass, string prefix)
        {
            foreach (var nested in resourceClass.GetNestedTypes())
            {
                var type = AndroidType(nested.Name);
                if (type == null) continue;
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (field.FieldType != typeof(int)) continue;
                    var value = (int)field.GetValue(null);
                    var name = prefix + (prefix.Length > 0 ? FrameworkName(field.Name) : field.Name);
                    ById[value] = (type, name);
                    if (!ByName.TryGetValue(type, out var names)) ByName[type] = names = new Dictionary<string, int>();
                    names[name] = value;
                }
            }
        }

        private static string FrameworkName(string xamarinName)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < xamarinName.Length; i++)
            {
                var c = xamarinName[i];
                if (char.IsUpper(c) && i > 0 && !char.IsDigit(xamarinName[i - 1])) sb.Append('_');
                sb.Append(char.ToLowerInvariant(c));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Folder qualifiers such as locale, density or API level are never matched against a
        /// device configuration in this stub, unlike Android, which picks the best-matching variant
        /// of each resource at runtime.
        /// </summary>
        private static void LoadFolder(string dir)
        {
            // Unqualified folders first (values, layout...), then qualified ones (values-v21...) only fill gaps.
            foreach (var sub in System.IO.Directory.GetDirectories(dir).OrderBy(d => Path.GetFileName(d).Contains('-') ? 1 : 0).ThenBy(d => d, StringComparer.Ordinal))
            {
                var folder = Path.GetFileName(sub);
                var type = folder.Split('-')[0];
                if (type == "values")
                {
                    foreach (var file in System.IO.Directory.GetFiles(sub, "*.xml").OrderBy(f => f, StringComparer.Ordinal)) LoadValues(file);
                    continue;
                }
                if (!Files.TryGetValue(type, out var files)) Files[type] = files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var file in System.IO.Directory.GetFiles(sub))
                {
                    var name = Path.GetFileName(file);
                    var dot = name.IndexOf('.');
                    if (dot > 0) name = name.Substring(0, dot);
                    if (!files.ContainsKey(name)) files[name] = file;
                }
            }
        }

        private static void LoadValues(string file)
        {
            XDocument doc;
            try { doc = XDocument.Load(file); }
            catch (System.Exception e) { DeviceLog.Write("Resources", "cannot read " + file + ": " + e.Message); return; }
            if (doc.Root == null) return;
            foreach (var element in doc.Root.Elements())
            {
                var name = (string)element.Attribute("name");
                if (name == null) continue;
                var type = element.Name.LocalName;
                switch (type)
                {
                    case "item": type = (string)element.Attribute("type") ?? "item"; break;
                    case "string-array":
                    case "integer-array": type = "array"; break;
                    case "declare-styleable": type = "styleable"; break;
                }
                if (!Values.TryGetValue(type, out var values)) Values[type] = values = new Dictionary<string, XElement>(StringComparer.Ordinal);
                if (!values.ContainsKey(name)) values[name] = element;
            }
        }

        // ---- ids and names ----

        public static bool TryGetName(int id, out string type, out string name)
        {
            lock (Lock)
            {
                if (ById.TryGetValue(id, out var entry)) { type = entry.Type; name = entry.Name; return true; }
            }
            type = null; name = null;
            return false;
        }

        /// <summary>The name of an id for the screen ("btn_login", or "button1" for android:id/button1), or null.</summary>
        public static string IdName(int id)
        {
            if (id == 0 || id == -1) return null;
            if (!TryGetName(id, out _, out var name)) return null;
            return name.StartsWith("android:", StringComparison.Ordinal) ? name.Substring(8) : name;
        }

        public static string Name(int id) => TryGetName(id, out _, out var name) ? name : null;

        /// <summary>The id of a resource by type ("layout", "id", "string"...) and name; 0 when unknown.</summary>
        public static int GetId(string type, string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            lock (Lock)
            {
                if (!ByName.TryGetValue(type, out var names)) return 0;
                if (names.TryGetValue(name, out var id)) return id;
                var key = names.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(k, name.Replace('.', '_'), StringComparison.OrdinalIgnoreCase));
                return key == null ? 0 : names[key];
            }
        }

        /// <summary>Resolves "@+id/x", "@id/x", "@layout/x", "@android:id/x" to an id; 0 when unknown.</summary>
        public static int ResolveReference(string reference, string defaultType = null)
        {
            if (string.IsNullOrEmpty(reference)) return 0;
            var r = reference.Trim();
            if (!r.StartsWith("@", StringComparison.Ordinal)) return 0;
            r = r.TrimStart('@').TrimStart('+');
            var framework = false;
            if (r.StartsWith("android:", StringComparison.Ordinal)) { framework = true; r = r.Substring(8); }
            var slash = r.IndexOf('/');
            var type = slash < 0 ? defaultType : r.Substring(0, slash);
            var name = slash < 0 ? r : r.Substring(slash + 1);
            if (type == null) return 0;
            return GetId(type, framework ? "android:" + name : name);
        }

        /// <summary>The file of a file-based resource (layout, menu, drawable...) by its id, or null.</summary>
        public static string FindFile(int id)
        {
            if (!TryGetName(id, out var type, out var name)) return null;
            return FindFile(type, name);
        }

        public static string FindFile(string type, string name)
        {
            lock (Lock)
            {
                if (Files.TryGetValue(type, out var files) && files.TryGetValue(name, out var path)) return path;
            }
            return null;
        }

        // ---- values ----

        internal static XElement ValueElement(string type, string name)
        {
            lock (Lock)
            {
                if (Values.TryGetValue(type, out var values))
                {
                    if (values.TryGetValue(name, out var e)) return e;
                    var key = values.Keys.FirstOrDefault(k => string.Equals(k.Replace('.', '_'), name, StringComparison.OrdinalIgnoreCase));
                    if (key != null) return values[key];
                }
            }
            return null;
        }

        /// <summary>The text of a string resource, with Android's escapes and references resolved; null when unknown.</summary>
        public static string GetString(int id)
        {
            if (!TryGetName(id, out var type, out var name)) return null;
            if (name.StartsWith("android:", StringComparison.Ordinal)) return FrameworkString(name.Substring(8));
            var element = ValueElement(type, name);
            return element == null ? null : ResolveText(StringValue(element));
        }

        /// <summary>
        /// Only ok, cancel, yes and no get English text here, and any other framework string comes
        /// back as its own name, where Android returns the framework's localised text.
        /// </summary>
        private static string FrameworkString(string name)
        {
            switch (name)
            {
                case "ok": return "OK";
                case "cancel": return "Cancel";
                case "yes": return "Yes";
                case "no": return "No";
                default: return name;
            }
        }

        /// <summary>Resolves an XML attribute value: "@string/x" to its text, other literals as they are.</summary>
        public static string ResolveText(string value)
        {
            for (var depth = 0; depth < 10 && value != null && value.StartsWith("@", StringComparison.Ordinal) && value.Contains('/'); depth++)
            {
                var id = ResolveReference(value);
                if (id == 0) return value;
                if (!TryGetName(id, out var type, out var name)) return value;
                if (name.StartsWith("android:", StringComparison.Ordinal)) return FrameworkString(name.Substring(8));
                var element = ValueElement(type, name);
                if (element == null) return value;
                value = type == "string" ? StringValue(element) : element.Value.Trim();
            }
            return value;
        }

        internal static string StringValue(XElement element)
        {
            var raw = string.Concat(element.Nodes().Select(n => n is XText t ? t.Value : n is XElement e ? e.Value : ""));
            var sb = new StringBuilder();
            var quoted = false;
            var lastSpace = false;
            for (var i = 0; i < raw.Length; i++)
            {
                var c = raw[i];
                if (c == '\\' && i + 1 < raw.Length)
                {
                    var n = raw[++i];
                    switch (n)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 't': sb.Append('\t'); break;
                        case 'u':
                            if (i + 4 < raw.Length && int.TryParse(raw.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var code))
                            { sb.Append((char)code); i += 4; }
                            break;
                        default: sb.Append(n); break;
                    }
                    lastSpace = false;
                    continue;
                }
                if (c == '"') { quoted = !quoted; continue; }
                if (!quoted && char.IsWhiteSpace(c))
                {
                    if (!lastSpace) sb.Append(' ');
                    lastSpace = true;
                    continue;
                }
                sb.Append(c);
                lastSpace = false;
            }
            return sb.ToString().Trim(' ');
        }

        /// <summary>
        /// An unknown id or array gives an empty array in this stub, where Android's getStringArray
        /// throws Resources.NotFoundException.
        /// </summary>
        public static string[] GetStringArray(int id)
        {
            if (!TryGetName(id, out _, out var name)) return Array.Empty<string>();
            var element = ValueElement("array", name);
            if (element == null) return Array.Empty<string>();
            return element.Elements("item").Select(i => ResolveText(StringValue(i))).ToArray();
        }

        /// <summary>A colour resource as ARGB (a selector in res/color gives its default colour); 0xFF000000 when unknown.</summary>
        public static int GetColor(int id)
        {
            if (!TryGetName(id, out var type, out var name)) return unchecked((int)0xFF000000);
            if (name.StartsWith("android:", StringComparison.Ordinal)) return ParseColor("@android:color/" + name.Substring(8));
            return ParseColor("@color/" + name);
        }

        /// <summary>Parses "#RGB", "#ARGB", "#RRGGBB", "#AARRGGBB", "@color/x" and framework colour names.</summary>
        public static int ParseColor(string value)
        {
            for (var depth = 0; depth < 10 && value != null; depth++)
            {
                value = value.Trim();
                if (value.StartsWith("#", StringComparison.Ordinal)) return ParseHexColor(value);
                if (value.StartsWith("@android:color/", StringComparison.Ordinal))
                {
                    // Only white, transparent and holo_red_dark have their framework values in
                    // this stub, and every other framework colour, such as holo_blue_light, reads
                    // as opaque black.
                    switch (value.Substring(15))
                    {
                        case "white": return unchecked((int)0xFFFFFFFF);
                        case "transparent": return 0;
                        case "holo_red_dark": return unchecked((int)0xFFCC0000);
                        default: return unchecked((int)0xFF000000);
                    }
                }
                if (value.StartsWith("@color/", StringComparison.Ordinal))
                {
                    var name = value.Substring(7);
                    var element = ValueElement("color", name);
                    if (element != null) { value = element.Value; continue; }
                    var file = FindFile("color", name);
                    if (file != null) { value = SelectorDefault(file); continue; }
                    return unchecked((int)0xFF000000);
                }
                break;
            }
            return unchecked((int)0xFF000000);
        }

        private static string SelectorDefault(string file)
        {
            try
            {
                var items = XDocument.Load(file).Root?.Elements().Where(e => e.Name.LocalName == "item").ToList();
                if (items == null || items.Count == 0) return null;
                var plain = items.LastOrDefault(i => !i.Attributes().Any(a => a.Name.LocalName.StartsWith("state_", StringComparison.Ordinal))) ?? items.Last();
                return (string)plain.Attribute(AndroidNs + "color");
            }
            catch
            {
                return null;
            }
        }

        private static int ParseHexColor(string value)
        {
            var hex = value.Substring(1);
            if (hex.Length == 3 || hex.Length == 4) hex = string.Concat(hex.Select(c => new string(c, 2)));
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v)) return unchecked((int)0xFF000000);
            if (hex.Length == 6) v |= 0xFF000000;
            return unchecked((int)v);
        }

        /// <summary>A dimension resource in pixels (density 1: 1dp = 1sp = 1px).</summary>
        public static float GetDimension(int id)
        {
            if (!TryGetName(id, out _, out var name)) return 0;
            return ParseDimension("@dimen/" + name);
        }

        public static float ParseDimension(string value)
        {
            for (var depth = 0; depth < 10 && value != null; depth++)
            {
                value = value.Trim();
                if (value.StartsWith("@dimen/", StringComparison.Ordinal))
                {
                    value = ValueElement("dimen", value.Substring(7))?.Value;
                    continue;
                }
                var number = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
                var unit = value.Substring(number.Length).Trim();
                if (!float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) return 0;
                switch (unit)
                {
                    // Inches are a fixed 160 px here, and millimetres and points follow from that:
                    // 1pt = 160/72 ≈ 2.22 px. Android uses the display's measured xdpi for these
                    // units.
                    case "in": return f * 160;
                    case "mm": return f * 160 / 25.4f;
                    case "pt": return f * 160 / 72;
                    default: return f;
                }
            }
            return 0;
        }

        /// <summary>The index constants of a styleable array: attribute name by index (for TypedArray).</summary>
        internal static string StyleableAttributeName(int[] styleable, int index)
        {
            if (_styleable == null || styleable == null) return null;
            string arrayName = null;
            foreach (var field in _styleable.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.FieldType == typeof(int[]) && ReferenceEquals(field.GetValue(null), styleable)) { arrayName = field.Name; break; }
            }
            if (arrayName == null) return null;
            foreach (var field in _styleable.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.FieldType != typeof(int) || !field.Name.StartsWith(arrayName + "_", StringComparison.Ordinal)) continue;
                if ((int)field.GetValue(null) != index) continue;
                var attr = field.Name.Substring(arrayName.Length + 1);
                return attr.StartsWith("android_", StringComparison.Ordinal) ? "android:" + attr.Substring(8) : attr;
            }
            return null;
        }
    }
}
