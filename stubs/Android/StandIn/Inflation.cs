// Android stand-in: builds view trees from the app's layout XML (tags -> stand-in or app view classes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.StandIn
{
    /// <summary>The XML attributes of one element, as the IAttributeSet handed to view constructors.</summary>
    internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        private readonly XAttribute[] _attributes;

        public XmlAttributeSet(XElement element)
        {
            Element = element;
            _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
        }

        public XElement Element { get; }
        public int AttributeCount => _attributes.Length;
        public string IdAttribute => GetAttributeValue(AppResources.AndroidNs.NamespaceName, "id");
        public string ClassAttribute => (string)Element.Attribute("class");
        /// <summary>
        /// Gives only the element's tag name, where Android's XML parser describes the position by
        /// its line in the binary XML file.
        /// </summary>
        public string PositionDescription => Element.Name.LocalName;
        public string GetAttributeName(int index) => _attributes[index].Name.LocalName;
        public string GetAttributeValue(int index) => _attributes[index].Value;

        public string GetAttributeValue(string namespaceUri, string name)
        {
            if (namespaceUri == AppResources.AndroidNs.NamespaceName)
                return (string)Element.Attribute(AppResources.AndroidNs + name);
            var android = AppResources.AndroidNs.NamespaceName;
            return _attributes.FirstOrDefault(a => a.Name.LocalName == name && a.Name.NamespaceName != android
                && (namespaceUri == null || a.Name.NamespaceName == namespaceUri || a.Name.NamespaceName.StartsWith("http://schemas.android.com/apk/res", StringComparison.Ordinal)))?.Value;
        }

        public bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue)
        {
            var v = GetAttributeValue(namespaceUri, attribute);
            return v == null ? defaultValue : AppResources.ResolveText(v) == "true";
        }

        public int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue)
        {
            var v = GetAttributeValue(namespaceUri, attribute);
            return v != null && int.TryParse(AppResources.ResolveText(v), out var i) ? i : defaultValue;
        }

        public int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue)
        {
            var id = AppResources.ResolveReference(GetAttributeValue(namespaceUri, attribute));
            return id == 0 ? defaultValue : id;
        }
    }

    /// <summary>Reads android:/app: attributes from any IAttributeSet.</summary>
    internal readonly struct XmlAttributes
    {
        private readonly IAttributeSet _set;
        private XmlAttributes(IAttributeSet set) { _set = set; }

        public static XmlAttributes Of(IAttributeSet set) => new XmlAttributes(set);

        public string Android(string name) => _set?.GetAttributeValue(AppResources.AndroidNs.NamespaceName, name);
        public string App(string name) => _set?.GetAttributeValue(null, name);
        public string Text(string name) { var v = Android(name); return v == null ? null : AppResources.ResolveText(v); }

        public static int LayoutSize(string value)
        {
            switch (value)
            {
                case null: return ViewGroup.LayoutParams.WrapContent;
                case "match_parent":
                case "fill_parent": return ViewGroup.LayoutParams.MatchParent;
                case "wrap_content": return ViewGroup.LayoutParams.WrapContent;
                default: return (int)AppResources.ParseDimension(value);
            }
        }

        /// <summary>A placeholder drawable for "@drawable/x", "@mipmap/x", "@color/x" or "#RRGGBB".</summary>
        public static Drawable DrawableOf(string value)
        {
            if (value == null) return null;
            if (value.StartsWith("#", StringComparison.Ordinal) || value.StartsWith("@color/", StringComparison.Ordinal) || value.StartsWith("@android:color/", StringComparison.Ordinal))
                return new ColorDrawable(new Android.Graphics.Color(AppResources.ParseColor(value)));
            var id = AppResources.ResolveReference(value);
            return id != 0 ? Drawable.FromResource(id) : new ColorDrawable { Source = value };
        }
    }

    /// <summary>LayoutInflater's work: XML element -> view, recursively, with &lt;include&gt; and &lt;merge&gt;.</summary>
    internal static class LayoutBuilder
    {
        private static readonly Dictionary<string, XDocument> Documents = new Dictionary<string, XDocument>();
        private static readonly Dictionary<string, Type> TypeCache = new Dictionary<string, Type>();
        private static readonly HashSet<string> Warned = new HashSet<string>();

        private static readonly Dictionary<string, Type> JavaNames = new Dictionary<string, Type>
        {
            ["androidx.recyclerview.widget.RecyclerView"] = typeof(Android.Support.V7.Widget.RecyclerView),
            ["androidx.cardview.widget.CardView"] = typeof(Android.Support.V7.Widget.CardView),
            ["androidx.appcompat.widget.Toolbar"] = typeof(Android.Support.V7.Widget.Toolbar),
            ["androidx.viewpager.widget.ViewPager"] = typeof(Android.Support.V4.View.ViewPager),
            ["androidx.core.widget.NestedScrollView"] = typeof(Android.Support.V4.Widget.NestedScrollView),
            ["com.google.android.material.tabs.TabLayout"] = typeof(Android.Support.Design.Widget.TabLayout),
            ["com.google.android.gms.maps.MapView"] = typeof(Android.Gms.Maps.MapView),
            ["com.daimajia.swipe.SwipeLayout"] = typeof(AndroidSwipeLayout.SwipeLayout),
            ["android.support.v7.widget.AppCompatTextView"] = typeof(TextView),
            ["android.support.v7.widget.AppCompatButton"] = typeof(Button),
            ["android.support.v7.widget.AppCompatImageView"] = typeof(ImageView),
            ["android.support.v7.widget.AppCompatImageButton"] = typeof(ImageButton),
            ["android.support.v7.widget.AppCompatSpinner"] = typeof(Spinner),
            ["android.support.v7.widget.AppCompatCheckBox"] = typeof(CheckBox),
            ["android.support.v7.widget.AppCompatRadioButton"] = typeof(RadioButton),
            ["android.support.v7.widget.AppCompatAutoCompleteTextView"] = typeof(AutoCompleteTextView),
            ["android.support.v7.widget.SwitchCompat"] = typeof(Switch),
            ["android.support.design.widget.TextInputEditText"] = typeof(EditText),
            ["android.support.design.widget.FloatingActionButton"] = typeof(ImageButton),
            ["EditText"] = typeof(EditText),
        };

        public static View Inflate(Context context, int layoutId, ViewGroup root, bool attachToRoot)
        {
            // Every framework layout id (package byte 0x01) becomes one full-width TextView with
            // id text1 in this stub, whichever layout was asked for. Android inflates the named
            // framework layout itself.
            if (layoutId >> 24 == 0x01) return FrameworkLayout(context, root, attachToRoot);
            var file = AppResources.FindFile(layoutId);
            if (file == null)
            {
                var name = AppResources.Name(layoutId);
                throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + layoutId.ToString("x") + (name == null ? "" : " (layout/" + name + ".xml not found in " + AppResources.Directory + ")"));
            }
            return InflateFile(context, file, root, attachToRoot);
        }

        internal static XDocument Load(string file)
        {
            lock (Documents)
            {
                if (!Documents.TryGetValue(file, out var doc)) Documents[file] = doc = XDocument.Load(file);
                return doc;
            }
        }

        private static View InflateFile(Context context, string file, ViewGroup root, bool attachToRoot)
        {
            var element = Load(file).Root;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot) throw new Android.Views.InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(context, element, root);
                return root;
            }
            var view = CreateView(context, element, root);
            if (view is ViewGroup group) AddChildren(context, element, group);
            view.FinishInflate();
            if (root != null && attachToRoot)
            {
                root.AddView(view, view.LayoutParameters);
                return root;
            }
            return view;
        }

        private static View FrameworkLayout(Context context, ViewGroup root, bool attachToRoot)
        {
            var text = new TextView(context) { Id = Android.Resource.Id.Text1 };
            text.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            if (root != null && attachToRoot) { root.AddView(text); return root; }
            return text;
        }

        private static void AddChildren(Context context, XElement parent, ViewGroup group)
        {
            foreach (var element in parent.Elements())
            {
                var tag = element.Name.LocalName;
                // In this stub, requestFocus and tag elements are dropped, where Android requests
                // focus for the enclosing view or sets its tag from them.
                if (tag == "requestFocus" || tag == "tag") continue;
                if (tag == "include")
                {
                    Include(context, element, group);
                    continue;
                }
                var child = CreateView(context, element, group);
                if (child is ViewGroup childGroup) AddChildren(context, element, childGroup);
                group.AddView(child, child.LayoutParameters);
                // FinishInflate runs after AddView here, where Android calls onFinishInflate once
                // a child's own children are inflated, before adding the child to its parent.
                child.FinishInflate();
            }
        }

        private static void Include(Context context, XElement include, ViewGroup group)
        {
            var layoutId = AppResources.ResolveReference((string)include.Attribute("layout"), "layout");
            var file = AppResources.FindFile(layoutId);
            if (file == null) throw new Android.Views.InflateException("You must specify a valid layout reference: " + (string)include.Attribute("layout"));
            var element = Load(file).Root;
            if (element.Name.LocalName == "merge")
            {
                AddChildren(context, element, group);
                return;
            }
            var view = CreateView(context, element, group);
            if (view is ViewGroup childGroup) AddChildren(context, element, childGroup);
            var attrs = new XmlAttributeSet(include);
            var a = XmlAttributes.Of(attrs);
            if (a.Android("layout_width") != null && a.Android("layout_height") != null) view.LayoutParameters = group.GenerateLayoutParams(attrs);
            var id = AppResources.ResolveReference(a.Android("id"), "id");
            if (id != 0) view.Id = id;
            switch (a.Android("visibility"))
            {
                case "gone": view.Visibility = ViewStates.Gone; break;
                case "invisible": view.Visibility = ViewStates.Invisible; break;
                case "visible": view.Visibility = ViewStates.Visible; break;
            }
            group.AddView(view, view.LayoutParameters);
            view.FinishInflate();
        }

        private static View CreateView(Context context, XElement element, ViewGroup parent)
        {
            var tag = element.Name.LocalName;
            if (tag == "view") tag = (string)element.Attribute("class") ?? "View";
            var attrs = new XmlAttributeSet(element);
            var type = Resolve(tag, element.HasElements);
            View view;
            try
            {
                view = (View)Activator.CreateInstance(type, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { context, attrs }, null);
            }
            catch (MissingMethodException)
            {
                throw new Android.Views.InflateException("Binary XML: Error inflating class " + tag + ": " + type.FullName + " has no (Context, IAttributeSet) constructor");
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            // With no parent, this stub still builds layout params from the element's attributes.
            // Android leaves a view inflated without a root ViewGroup with no layout params.
            view.LayoutParameters = parent != null ? parent.GenerateLayoutParams(attrs) : new ViewGroup.LayoutParams(null, attrs);
            return view;
        }

        /// <summary>The class for an XML tag: a stand-in view ("TextView", "android.support.v7.widget.RecyclerView") or an app view by full name.</summary>
        internal static Type Resolve(string tag, bool hasChildren)
        {
            lock (TypeCache)
            {
                if (TypeCache.TryGetValue(tag, out var cached)) return cached;
                var type = Find(tag);
                if (type == null)
                {
                    // An unknown tag falls back to FrameLayout or View and writes one log line,
                    // where Android's LayoutInflater throws InflateException.
                    type = hasChildren ? typeof(FrameLayout) : typeof(View);
                    if (Warned.Add(tag)) DeviceLog.Write("LayoutInflater", "unknown view class " + tag + ", shown as " + type.Name);
                }
                TypeCache[tag] = type;
                return type;
            }
        }

        private static Type Find(string tag)
        {
            var standIn = typeof(View).Assembly;
            if (JavaNames.TryGetValue(tag, out var known)) return known;
            if (!tag.Contains('.'))
            {
                foreach (var ns in new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." })
                {
                    var t = standIn.GetType(ns + tag);
                    if (t != null && typeof(View).IsAssignableFrom(t)) return t;
                }
                return null;
            }
            var exact = standIn.GetType(tag);
            if (exact != null && typeof(View).IsAssignableFrom(exact)) return exact;
            var pascal = string.Join(".", tag.Split('.').Select((s, i) => s.Length == 0 ? s : char.ToUpperInvariant(s[0]) + s.Substring(1)));
            var converted = standIn.GetType(pascal);
            if (converted != null && typeof(View).IsAssignableFrom(converted)) return converted;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly == standIn || assembly.IsDynamic) continue;
                var t = assembly.GetType(tag, false, true);
                if (t != null && typeof(View).IsAssignableFrom(t)) return t;
            }
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly == standIn || assembly.IsDynamic) continue;
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                {
                    if (!typeof(View).IsAssignableFrom(t)) continue;
                    var register = t.GetCustomAttribute<Android.Runtime.RegisterAttribute>(false);
                    if (register != null && register.Name.Replace('/', '.') == tag) return t;
                    if (string.Equals(Java.Lang.Class.Of(t).Name, tag, StringComparison.OrdinalIgnoreCase)) return t;
                }
            }
            return null;
        }
    }
}

namespace Android.Views
{
    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException() { }
        public InflateException(string message) : base(message) { }
    }
}
