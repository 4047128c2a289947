// Android stand-in: ViewPager, PagerAdapter, FragmentPagerAdapter and TabLayout (pages are created as Android does; the screen shows the current one).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.StandIn;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        private readonly List<Android.Database.DataSetObserver> _observers = new List<Android.Database.DataSetObserver>();

        protected PagerAdapter() { }

        public abstract int Count { get; }
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.UnsupportedOperationException("Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new Java.Lang.UnsupportedOperationException("Required method destroyItem was not overridden");
        public virtual void StartUpdate(ViewGroup container) { }
        public virtual void FinishUpdate(ViewGroup container) { }
        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public string GetPageTitle(int position) => GetPageTitleFormatted(position)?.ToString();
        public virtual float GetPageWidth(int position) => 1f;

        public virtual void NotifyDataSetChanged() { foreach (var o in _observers.ToArray()) o.OnChanged(); }
        public virtual void RegisterDataSetObserver(Android.Database.DataSetObserver observer) { if (!_observers.Contains(observer)) _observers.Add(observer); }
        public virtual void UnregisterDataSetObserver(Android.Database.DataSetObserver observer) => _observers.Remove(observer);
    }

    public class ViewPager : ViewGroup
    {
        private PagerAdapter _adapter;
        private AdapterObserver _observer;
        private int _current;
        private int _offscreenLimit = 1;
        private bool _firstLayoutDone;
        private readonly SortedDictionary<int, Java.Lang.Object> _items = new SortedDictionary<int, Java.Lang.Object>();
        private readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();
        private IOnPageChangeListener _legacyListener;

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public interface IOnPageChangeListener : Android.Runtime.IJavaObject
        {
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageScrollStateChanged(int state);
            void OnPageSelected(int position);
        }

        public interface IPageTransformer : Android.Runtime.IJavaObject
        {
            void TransformPage(Android.Views.View page, float position);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public virtual PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null)
                {
                    if (_observer != null) _adapter.UnregisterDataSetObserver(_observer);
                    _adapter.StartUpdate(this);
                    foreach (var kv in _items.ToList()) _adapter.DestroyItem(this, kv.Key, kv.Value);
                    _adapter.FinishUpdate(this);
                    _items.Clear();
                    RemoveAllViews();
                }
                _adapter = value;
                _current = 0;
                _firstLayoutDone = false;
                if (_adapter != null)
                {
                    _observer ??= new AdapterObserver(this);
                    _adapter.RegisterDataSetObserver(_observer);
                    LayoutScheduler.Request(this);
                }
                AdapterChanged?.Invoke(this);
            }
        }

        internal event Action<ViewPager> AdapterChanged;
        internal event Action<ViewPager, int> PageChanged;

        public virtual int CurrentItem
        {
            get => _current;
            set => SetCurrentItem(value, true);
        }

        /// <summary>Selects a page: OnPageSelected, and the pages around it are created (now, or at the first layout).</summary>
        public virtual void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || _adapter.Count <= 0) { _current = item; return; }
            if (item < 0) item = 0;
            if (item >= _adapter.Count) item = _adapter.Count - 1;
            var dispatch = item != _current;
            _current = item;
            if (_firstLayoutDone) Populate();
            else LayoutScheduler.Request(this);
            if (dispatch) DispatchSelected(item);
        }

        public void SetCurrentItem(int item) => SetCurrentItem(item, true);

        private void DispatchSelected(int item)
        {
            _legacyListener?.OnPageSelected(item);
            foreach (var l in _listeners.ToArray()) l.OnPageSelected(item);
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            PageChanged?.Invoke(this, item);
        }

        public virtual int OffscreenPageLimit
        {
            get => _offscreenLimit;
            set { _offscreenLimit = Math.Max(1, value); if (_firstLayoutDone) Populate(); }
        }

        public virtual int PageMargin { get; set; }
        /// <summary>
        /// Empty in this stub, so no margin drawable is drawn, unlike Android's ViewPager.
        /// </summary>
        public void SetPageMarginDrawable(int resId) { }
        /// <summary>
        /// Empty in this stub, so the transformer is never called; Android calls TransformPage for
        /// each page while scrolling.
        /// </summary>
        public void SetPageTransformer(bool reverseDrawingOrder, IPageTransformer transformer) { }

        public virtual void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);
        public virtual void RemoveOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Remove(listener);
        public virtual void ClearOnPageChangeListeners() => _listeners.Clear();
        [Obsolete] public virtual void SetOnPageChangeListener(IOnPageChangeListener listener) => _legacyListener = listener;

        internal void DoLayout()
        {
            _firstLayoutDone = true;
            DataSetChanged();
        }

        private void DataSetChanged()
        {
            if (_adapter == null) return;
            var count = _adapter.Count;
            var changed = false;
            foreach (var kv in _items.ToList())
            {
                var pos = _adapter.GetItemPosition(kv.Value);
                if (pos == PagerAdapter.PositionNone || kv.Key >= count)
                {
                    if (!changed) { _adapter.StartUpdate(this); changed = true; }
                    _items.Remove(kv.Key);
                    _adapter.DestroyItem(this, kv.Key, kv.Value);
                }
            }
            if (changed) _adapter.FinishUpdate(this);
            if (_current >= count) _current = Math.Max(0, count - 1);
            Populate();
        }

        private void Populate()
        {
            if (_adapter == null) return;
            var count = _adapter.Count;
            _adapter.StartUpdate(this);
            var first = Math.Max(0, _current - _offscreenLimit);
            var last = Math.Min(count - 1, _current + _offscreenLimit);
            foreach (var kv in _items.ToList())
            {
                if (kv.Key >= first && kv.Key <= last) continue;
                _items.Remove(kv.Key);
                _adapter.DestroyItem(this, kv.Key, kv.Value);
            }
            for (var i = first; i <= last; i++)
                if (!_items.ContainsKey(i)) _items[i] = _adapter.InstantiateItem(this, i);
            if (count > 0 && _items.TryGetValue(_current, out var primary)) _adapter.SetPrimaryItem(this, _current, primary);
            _adapter.FinishUpdate(this);
        }

        /// <summary>The screen shows the current page only.</summary>
        internal override IEnumerable<Android.Views.View> ScreenChildren
        {
            get
            {
                if (_adapter == null || !_items.TryGetValue(_current, out var page)) return Enumerable.Empty<Android.Views.View>();
                return Children.Where(v => _adapter.IsViewFromObject(v, page)).ToList();
            }
        }
    }

    public static class ViewCompat
    {
        public static void SetElevation(Android.Views.View view, float elevation) => view.Elevation = elevation;
        /// <summary>
        /// Empty in this stub; Android changes the view's nested scrolling flag where the platform
        /// supports it.
        /// </summary>
        public static void SetNestedScrollingEnabled(Android.Views.View view, bool enabled) { }
    }
}

namespace Android.Support.V4.App
{
    /// <summary>Pages are fragments added to the pager's fragment manager with Android's tag.</summary>
    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        private readonly FragmentManager _manager;
        private FragmentTransaction _transaction;
        private Fragment _primary;

        protected FragmentPagerAdapter(FragmentManager fm) { _manager = fm; }

        public abstract Fragment GetItem(int position);
        public virtual long GetItemId(int position) => position;

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            _transaction ??= _manager.BeginTransaction();
            var name = "android:switcher:" + container.Id + ":" + GetItemId(position);
            var fragment = _manager.FindFragmentByTag(name);
            if (fragment != null) _transaction.Attach(fragment);
            else
            {
                fragment = GetItem(position);
                _transaction.Add(container.Id, fragment, name);
            }
            if (fragment != _primary)
            {
                fragment.SetMenuVisibility(false);
                fragment.UserVisibleHint = false;
            }
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _transaction ??= _manager.BeginTransaction();
            _transaction.Detach((Fragment)@object);
        }

        public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            var fragment = (Fragment)@object;
            if (fragment == _primary) return;
            if (_primary != null) { _primary.SetMenuVisibility(false); _primary.UserVisibleHint = false; }
            fragment?.SetMenuVisibility(true);
            if (fragment != null) fragment.UserVisibleHint = true;
            _primary = fragment;
        }

        public override void FinishUpdate(ViewGroup container)
        {
            if (_transaction == null) return;
            var t = _transaction;
            _transaction = null;
            t.CommitNowAllowingStateLoss();
        }
    }

    /// <summary>
    /// Unlike Android's FragmentStatePagerAdapter, this stub keeps no saved fragment state across
    /// DestroyItem and InstantiateItem. It also has no SetPrimaryItem override, so menu visibility
    /// and user visible hints are never changed here.
    /// </summary>
    public abstract class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        private readonly FragmentManager _manager;
        private FragmentTransaction _transaction;
        private readonly Dictionary<int, Fragment> _fragments = new Dictionary<int, Fragment>();

        protected FragmentStatePagerAdapter(FragmentManager fm) { _manager = fm; }

        public abstract Fragment GetItem(int position);
        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (_fragments.TryGetValue(position, out var existing)) return existing;
            _transaction ??= _manager.BeginTransaction();
            var fragment = GetItem(position);
            _fragments[position] = fragment;
            _transaction.Add(container.Id, fragment);
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _transaction ??= _manager.BeginTransaction();
            _fragments.Remove(position);
            _transaction.Remove((Fragment)@object);
        }

        public override void FinishUpdate(ViewGroup container)
        {
            if (_transaction == null) return;
            var t = _transaction;
            _transaction = null;
            t.CommitNowAllowingStateLoss();
        }
    }
}

namespace Android.Support.Design.Widget
{
    /// <summary>Tabs; SetupWithViewPager makes one tab per page and follows the pager.</summary>
    public class TabLayout : HorizontalScrollView
    {
        private readonly List<Tab> _tabs = new List<Tab>();
        private readonly List<IOnTabSelectedListener> _listeners = new List<IOnTabSelectedListener>();
        private Android.Support.V4.View.ViewPager _pager;
        private int _selected = -1;

        public TabLayout(Context context) : base(context) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public const int ModeScrollable = 0, ModeFixed = 1, GravityFill = 0, GravityCenter = 1;

        public int TabCount => _tabs.Count;
        public int SelectedTabPosition => _selected;
        public int TabMode { get; set; }
        public int TabGravity { get; set; }
        public Tab GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;
        public Tab NewTab() => new Tab(this);
        internal IReadOnlyList<Tab> Tabs => _tabs;

        public void AddTab(Tab tab) => AddTab(tab, _tabs.Count == 0);
        public void AddTab(Tab tab, bool setSelected)
        {
            tab.Position = _tabs.Count;
            _tabs.Add(tab);
            if (setSelected) SelectTab(tab);
        }

        public void RemoveAllTabs() { _tabs.Clear(); _selected = -1; }
        /// <summary>
        /// Empty in this stub; Android recolors the selection indicator.
        /// </summary>
        public void SetSelectedTabIndicatorColor(int color) { }
        /// <summary>
        /// Empty in this stub; Android applies these colors to the tab text.
        /// </summary>
        public void SetTabTextColors(int normalColor, int selectedColor) { }

        public class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab) { Tab = tab; }
            public Tab Tab { get; }
        }

        public class TabUnselectedEventArgs : EventArgs
        {
            public TabUnselectedEventArgs(Tab tab) { Tab = tab; }
            public Tab Tab { get; }
        }

        public class TabReselectedEventArgs : EventArgs
        {
            public TabReselectedEventArgs(Tab tab) { Tab = tab; }
            public Tab Tab { get; }
        }

        public interface IOnTabSelectedListener : Android.Runtime.IJavaObject
        {
            void OnTabSelected(Tab tab);
            void OnTabUnselected(Tab tab);
            void OnTabReselected(Tab tab);
        }

        public event EventHandler<TabSelectedEventArgs> TabSelected;
        public event EventHandler<TabUnselectedEventArgs> TabUnselected;
        public event EventHandler<TabReselectedEventArgs> TabReselected;
        public void AddOnTabSelectedListener(IOnTabSelectedListener listener) => _listeners.Add(listener);
        public void RemoveOnTabSelectedListener(IOnTabSelectedListener listener) => _listeners.Remove(listener);

        internal void SelectTab(Tab tab)
        {
            var old = _selected >= 0 && _selected < _tabs.Count ? _tabs[_selected] : null;
            if (old == tab)
            {
                foreach (var l in _listeners.ToArray()) l.OnTabReselected(tab);
                TabReselected?.Invoke(this, new TabReselectedEventArgs(tab));
                return;
            }
            _selected = tab.Position;
            if (old != null)
            {
                foreach (var l in _listeners.ToArray()) l.OnTabUnselected(old);
                TabUnselected?.Invoke(this, new TabUnselectedEventArgs(old));
            }
            foreach (var l in _listeners.ToArray()) l.OnTabSelected(tab);
            TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
            if (_pager != null && _pager.CurrentItem != tab.Position) _pager.CurrentItem = tab.Position;
        }

        public void SetupWithViewPager(Android.Support.V4.View.ViewPager viewPager) => SetupWithViewPager(viewPager, true);

        /// <summary>
        /// In this stub autoRefresh is ignored and tabs are rebuilt only when the pager's adapter
        /// is replaced. In Android, a true value also rebuilds the tabs when the adapter calls
        /// NotifyDataSetChanged.
        /// </summary>
        public void SetupWithViewPager(Android.Support.V4.View.ViewPager viewPager, bool autoRefresh)
        {
            if (_pager != null)
            {
                _pager.AdapterChanged -= OnPagerAdapterChanged;
                _pager.PageChanged -= OnPagerPageChanged;
            }
            _pager = viewPager;
            if (_pager == null) return;
            _pager.AdapterChanged += OnPagerAdapterChanged;
            _pager.PageChanged += OnPagerPageChanged;
            Refresh();
        }

        private void OnPagerAdapterChanged(Android.Support.V4.View.ViewPager pager) => Refresh();

        private void OnPagerPageChanged(Android.Support.V4.View.ViewPager pager, int position)
        {
            if (position >= 0 && position < _tabs.Count && position != _selected) SelectTab(_tabs[position]);
        }

        private void Refresh()
        {
            _tabs.Clear();
            _selected = -1;
            var adapter = _pager?.Adapter;
            if (adapter == null) return;
            for (var i = 0; i < adapter.Count; i++)
            {
                var tab = NewTab();
                tab.SetText(adapter.GetPageTitle(i));
                tab.Position = i;
                _tabs.Add(tab);
            }
            // This stub sets the selection directly, so no tab-selected listeners or events fire.
            // Android selects the pager's current tab through the normal selection path, which
            // notifies them.
            if (_pager.CurrentItem < _tabs.Count) _selected = _pager.CurrentItem;
        }

        public sealed class Tab : Java.Lang.Object
        {
            private readonly TabLayout _parent;
            internal Tab(TabLayout parent) { _parent = parent; }

            public string Text { get; private set; }
            public int Position { get; internal set; } = -1;
            public Java.Lang.Object Tag { get; set; }
            public Android.Views.View CustomView { get; private set; }
            public bool IsSelected => _parent._selected == Position;

            public Tab SetText(string text) { Text = text; return this; }
            public Tab SetText(int resId) { Text = _parent.Context.GetString(resId); return this; }
            /// <summary>
            /// The resource id is ignored in this stub; Android sets the tab's icon.
            /// </summary>
            public Tab SetIcon(int resId) => this;
            public Tab SetCustomView(Android.Views.View view) { CustomView = view; return this; }
            public Tab SetCustomView(int layoutResId) { CustomView = LayoutInflater.From(_parent.Context).Inflate(layoutResId, null, false); return this; }
            public Tab SetTag(Java.Lang.Object tag) { Tag = tag; return this; }
            public void Select() => _parent.SelectTab(this);
        }
    }
}
