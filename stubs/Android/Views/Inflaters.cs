// Android stand-in: LayoutInflater, MenuInflater and the options menu (IMenu, IMenuItem) read from the app's XML.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.StandIn;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        protected LayoutInflater(Context context) { Context = context; }

        public Context Context { get; }

        /// <summary>
        /// Each call makes a new inflater, whereas Android returns the system inflater service of
        /// the context.
        /// </summary>
        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public static LayoutInflater FromContext(Context context) => new LayoutInflater(context);
        public virtual LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(newContext);

        public virtual View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>Builds the view tree of Resources/layout/NAME.xml.</summary>
        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
            => LayoutBuilder.Inflate(Context, resource, root, attachToRoot);
    }

    public class MenuInflater : Java.Lang.Object
    {
        private readonly Context _context;
        public MenuInflater(Context context) { _context = context; }

        /// <summary>Adds the items of Resources/menu/NAME.xml to the menu (with their action layouts inflated).</summary>
        public virtual void Inflate(int menuRes, IMenu menu)
        {
            var file = AppResources.FindFile(menuRes) ?? throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + menuRes.ToString("x"));
            var root = LayoutBuilder.Load(file).Root;
            AddItems(root, menu, 0);
        }

        /// <summary>
        /// Only group and item elements are read here. Submenus nested in an item are skipped, and
        /// so are group attributes such as visible, enabled and checkableBehavior. Of an item's
        /// attributes only id, title, orderInCategory, visible, enabled and actionLayout are used,
        /// so icon, checkable, checked and showAsAction have no effect, unlike in Android's
        /// MenuInflater.
        /// </summary>
        private void AddItems(XElement parent, IMenu menu, int groupId)
        {
            foreach (var element in parent.Elements())
            {
                switch (element.Name.LocalName)
                {
                    case "group":
                        AddItems(element, menu, AppResources.ResolveReference((string)element.Attribute(AppResources.AndroidNs + "id"), "id"));
                        break;
                    case "item":
                        var a = new XmlAttributeSet(element);
                        var id = AppResources.ResolveReference(a.GetAttributeValue(AppResources.AndroidNs.NamespaceName, "id"), "id");
                        var title = AppResources.ResolveText(a.GetAttributeValue(AppResources.AndroidNs.NamespaceName, "title")) ?? "";
                        var order = a.GetAttributeIntValue(AppResources.AndroidNs.NamespaceName, "orderInCategory", 0);
                        var item = menu.Add(groupId, id, order, title);
                        if (a.GetAttributeValue(AppResources.AndroidNs.NamespaceName, "visible") == "false") item.SetVisible(false);
                        if (a.GetAttributeValue(AppResources.AndroidNs.NamespaceName, "enabled") == "false") item.SetEnabled(false);
                        var actionLayout = a.GetAttributeValue(null, "actionLayout") ?? a.GetAttributeValue(AppResources.AndroidNs.NamespaceName, "actionLayout");
                        if (actionLayout != null)
                        {
                            var layout = AppResources.ResolveReference(actionLayout, "layout");
                            if (layout != 0) item.SetActionView(layout);
                        }
                        break;
                }
            }
        }
    }

    public interface IMenu : Android.Runtime.IJavaObject
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        IMenuItem Add(string title);
        IMenuItem Add(int titleRes);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        void RemoveItem(int id);
        void Clear();
        bool HasVisibleItems { get; }
        void SetGroupVisible(int group, bool visible);
    }

    public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4, CollapseActionView = 8 }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        string Title { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetTitle(int title);
        bool IsVisible { get; }
        IMenuItem SetVisible(bool visible);
        bool IsEnabled { get; }
        IMenuItem SetEnabled(bool enabled);
        bool IsChecked { get; }
        IMenuItem SetChecked(bool isChecked);
        View ActionView { get; }
        IMenuItem SetActionView(View view);
        IMenuItem SetActionView(int resId);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetIcon(Android.Graphics.Drawables.Drawable icon);
        IMenuItem SetShowAsAction(ShowAsAction actionEnum);
        void SetShowAsActionFlags(ShowAsAction actionEnum);
    }
}

namespace Android.StandIn
{
    /// <summary>The options menu of an activity (shown in its toolbar).</summary>
    public sealed class OptionsMenu : Java.Lang.Object, Android.Views.IMenu
    {
        private readonly List<MenuItem> _items = new List<MenuItem>();
        private readonly Context _context;

        internal OptionsMenu(Context context) { _context = context; }

        public IReadOnlyList<Android.Views.IMenuItem> Items => _items;

        public int Size() => _items.Count;
        public Android.Views.IMenuItem GetItem(int index) => _items[index];
        public Android.Views.IMenuItem FindItem(int id) => _items.FirstOrDefault(i => i.ItemId == id);
        public Android.Views.IMenuItem Add(string title) => Add(0, 0, 0, title);
        public Android.Views.IMenuItem Add(int titleRes) => Add(0, 0, 0, AppResources.GetString(titleRes));

        public Android.Views.IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(_context, groupId, itemId, order, title);
            var at = _items.FindLastIndex(i => i.Order <= order) + 1;
            _items.Insert(at, item);
            return item;
        }

        /// <summary>
        /// Every item with this id is removed, while Android's menu removes only the first match.
        /// </summary>
        public void RemoveItem(int id) => _items.RemoveAll(i => i.ItemId == id);
        public void Clear() => _items.Clear();
        public bool HasVisibleItems => _items.Any(i => i.IsVisible);
        public void SetGroupVisible(int group, bool visible) { foreach (var i in _items.Where(i => i.GroupId == group)) i.SetVisible(visible); }

        private sealed class MenuItem : Java.Lang.Object, Android.Views.IMenuItem
        {
            private readonly Context _context;
            private string _title;

            public MenuItem(Context context, int groupId, int itemId, int order, string title)
            {
                _context = context; GroupId = groupId; ItemId = itemId; Order = order; _title = title ?? "";
            }

            public int ItemId { get; }
            public int GroupId { get; }
            public int Order { get; }
            public string Title => _title;
            public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.CharSequence(_title);
            public Android.Views.IMenuItem SetTitle(string title) { _title = title ?? ""; return this; }
            public Android.Views.IMenuItem SetTitle(int title) { _title = AppResources.GetString(title) ?? ""; return this; }
            public bool IsVisible { get; private set; } = true;
            public Android.Views.IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
            public bool IsEnabled { get; private set; } = true;
            public Android.Views.IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
            public bool IsChecked { get; private set; }
            public Android.Views.IMenuItem SetChecked(bool isChecked) { IsChecked = isChecked; return this; }
            public Android.Views.View ActionView { get; private set; }
            public Android.Views.IMenuItem SetActionView(Android.Views.View view) { ActionView = view; return this; }
            public Android.Views.IMenuItem SetActionView(int resId) { ActionView = Android.Views.LayoutInflater.From(_context).Inflate(resId, null, false); return this; }
            /// <summary>
            /// Icons and show-as-action settings are dropped, and no getter returns them, unlike
            /// Android, which keeps them on the item.
            /// </summary>
            public Android.Views.IMenuItem SetIcon(int iconRes) => this;
            public Android.Views.IMenuItem SetIcon(Android.Graphics.Drawables.Drawable icon) => this;
            public Android.Views.IMenuItem SetShowAsAction(Android.Views.ShowAsAction actionEnum) => this;
            public void SetShowAsActionFlags(Android.Views.ShowAsAction actionEnum) { }
        }
    }
}
