// Android stand-in: adapters (BaseAdapter, ArrayAdapter, Filter) and adapter views (Spinner, ListView, AutoCompleteTextView).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.StandIn;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    /// <summary>
    /// Imitates Android's adapters and adapter views: adapters hand out row views and notify
    /// registered observers of changes, and adapter views rebuild rows through a scheduled layout
    /// pass. ArrayAdapter filters synchronously and publishes on the main thread.
    /// AutoCompleteTextView only tracks whether its suggestion list is showing.
    /// </summary>
    public interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        int GetItemViewType(int position);
        int ViewTypeCount { get; }
        bool HasStableIds { get; }
        bool IsEmpty { get; }
        void RegisterDataSetObserver(Android.Database.DataSetObserver observer);
        void UnregisterDataSetObserver(Android.Database.DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
        bool AreAllItemsEnabled();
        bool IsEnabled(int position);
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public interface IFilterable : Android.Runtime.IJavaObject
    {
        Filter Filter { get; }
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        private readonly List<Android.Database.DataSetObserver> _observers = new List<Android.Database.DataSetObserver>();

        protected BaseAdapter() { }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual int GetItemViewType(int position) => 0;
        public virtual int ViewTypeCount => 1;
        public virtual bool HasStableIds => false;
        public virtual bool IsEmpty => Count == 0;
        public virtual bool AreAllItemsEnabled() => true;
        public virtual bool IsEnabled(int position) => true;

        public void RegisterDataSetObserver(Android.Database.DataSetObserver observer) { if (!_observers.Contains(observer)) _observers.Add(observer); }
        public void UnregisterDataSetObserver(Android.Database.DataSetObserver observer) => _observers.Remove(observer);

        public virtual void NotifyDataSetChanged() { foreach (var o in _observers.ToArray()) o.OnChanged(); }
        public virtual void NotifyDataSetInvalidated() { foreach (var o in _observers.ToArray()) o.OnInvalidated(); }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter() { }
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.Box(this[position]);
    }

    /// <summary>An adapter over a list of items shown with item.ToString() in a TextView.</summary>
    public class ArrayAdapter : BaseAdapter, IFilterable
    {
        private readonly Context _context;
        private readonly int _resource;
        private readonly int _fieldId;
        private int _dropDownResource;
        internal List<object> Items;
        internal List<object> OriginalItems;
        private ArrayFilter _filter;

        public ArrayAdapter(Context context, int resource) : this(context, resource, 0, (IEnumerable<object>)null) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : this(context, resource, textViewResourceId, (IEnumerable<object>)null) { }
        public ArrayAdapter(Context context, int resource, IList<Java.Lang.Object> objects) : this(context, resource, 0, objects) { }
        public ArrayAdapter(Context context, int resource, Java.Lang.Object[] objects) : this(context, resource, 0, objects) { }

        internal ArrayAdapter(Context context, int resource, int textViewResourceId, IEnumerable<object> objects)
        {
            _context = context;
            _resource = resource;
            _dropDownResource = resource;
            _fieldId = textViewResourceId;
            Items = objects == null ? new List<object>() : objects.Cast<object>().ToList();
        }

        public Context Context => _context;
        public bool NotifyOnChange { get; set; } = true;
        public void SetNotifyOnChange(bool notifyOnChange) => NotifyOnChange = notifyOnChange;

        public override int Count => Items.Count;
        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.Box(Items[position]);
        public override long GetItemId(int position) => position;

        public virtual void SetDropDownViewResource(int resource) => _dropDownResource = resource;

        public override View GetView(int position, View convertView, ViewGroup parent) => CreateView(position, convertView, parent, _resource);
        public override View GetDropDownView(int position, View convertView, ViewGroup parent) => CreateView(position, convertView, parent, _dropDownResource);

        private View CreateView(int position, View convertView, ViewGroup parent, int resource)
        {
            var view = convertView ?? LayoutInflater.From(_context).Inflate(resource, parent, false);
            TextView text;
            // When no field ID is given, Android casts the whole row to TextView and throws if it
            // is not one; this stub also accepts the first TextView found among the descendants.
            if (_fieldId != 0) text = view.FindViewById<TextView>(_fieldId);
            else text = view as TextView ?? Screen.Descendants(view).OfType<TextView>().FirstOrDefault();
            if (text == null) throw new IllegalStateException("ArrayAdapter requires the resource ID to be a TextView");
            text.Text = Items[position]?.ToString() ?? "";
            return view;
        }

        internal void AddItem(object item) { Items.Add(item); OriginalItems?.Add(item); Changed(); }
        internal void InsertItem(object item, int index) { Items.Insert(index, item); OriginalItems?.Insert(index, item); Changed(); }
        internal void RemoveItem(object item) { Items.Remove(item); OriginalItems?.Remove(item); Changed(); }
        public void Clear() { Items.Clear(); OriginalItems?.Clear(); Changed(); }

        private void Changed() { if (NotifyOnChange) NotifyDataSetChanged(); }

        public Filter Filter => _filter ??= new ArrayFilter(this);

        /// <summary>Android's ArrayAdapter filter: items whose text, or a word of it, starts with the constraint.</summary>
        private sealed class ArrayFilter : Filter
        {
            private readonly ArrayAdapter _adapter;
            public ArrayFilter(ArrayAdapter adapter) { _adapter = adapter; }

            protected override FilterResults PerformFiltering(ICharSequence constraint)
            {
                var all = _adapter.OriginalItems ?? _adapter.Items.ToList();
                _adapter.OriginalItems ??= all;
                var prefix = constraint?.ToString().ToLowerInvariant() ?? "";
                var values = prefix.Length == 0 ? all.ToList() : all.Where(i =>
                {
                    var text = (i?.ToString() ?? "").ToLowerInvariant();
                    return text.StartsWith(prefix, StringComparison.Ordinal) || text.Split(' ').Any(w => w.StartsWith(prefix, StringComparison.Ordinal));
                }).ToList();
                return new FilterResults { Values = new Android.Runtime.JavaList<object>(values), Count = values.Count };
            }

            protected override void PublishResults(ICharSequence constraint, FilterResults results)
            {
                _adapter.Items = ((Android.Runtime.JavaList<object>)results.Values).ToList();
                if (results.Count > 0) _adapter.NotifyDataSetChanged(); else _adapter.NotifyDataSetInvalidated();
            }
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId) : base(context, textViewResourceId, 0, (IEnumerable<object>)null) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : base(context, resource, textViewResourceId, (IEnumerable<object>)null) { }
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, 0, objects?.Cast<object>()) { }
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : base(context, textViewResourceId, 0, objects?.Cast<object>()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId, objects?.Cast<object>()) { }

        public new T GetItem(int position) => (T)Items[position];
        public int GetPosition(T item) => Items.IndexOf(item);
        public void Add(T item) => AddItem(item);
        /// <summary>
        /// Adds only to the shown items and notifies even with NotifyOnChange off; Android also
        /// adds to the unfiltered list while a filter is active and honours the flag.
        /// </summary>
        public void AddAll(ICollection<T> collection) { foreach (var item in collection) Items.Add(item); NotifyDataSetChanged(); }
        public void Insert(T item, int index) => InsertItem(item, index);
        public void Remove(T item) => RemoveItem(item);
    }

    public abstract class Filter : Java.Lang.Object
    {
        protected Filter() { }

        protected abstract FilterResults PerformFiltering(ICharSequence constraint);
        protected abstract void PublishResults(ICharSequence constraint, FilterResults results);

        public virtual ICharSequence ConvertResultToStringFormatted(Java.Lang.Object resultValue) => resultValue == null ? new CharSequence("") : new CharSequence(resultValue.ToString());

        public void InvokeFilter(string constraint) => InvokeFilter(constraint == null ? null : new CharSequence(constraint));

        /// <summary>Filters now and publishes the results on the main thread (Android filters on a worker thread).</summary>
        public void InvokeFilter(ICharSequence constraint)
        {
            var results = PerformFiltering(constraint);
            MainThread.Current.Post(() => PublishResults(constraint, results));
        }

        public class FilterResults : Java.Lang.Object
        {
            public FilterResults() { }
            public Java.Lang.Object Values { get; set; }
            public int Count { get; set; }
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; }
            public AdapterView Parent { get; }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
            public bool Handled { get; set; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        internal abstract IAdapter RawAdapter { get; }

        public virtual int Count => RawAdapter?.Count ?? 0;
        public virtual int SelectedItemPosition => InvalidPosition;
        public virtual long SelectedItemId => SelectedItemPosition < 0 || RawAdapter == null ? long.MinValue : RawAdapter.GetItemId(SelectedItemPosition);
        public virtual Java.Lang.Object SelectedItem => SelectedItemPosition < 0 || RawAdapter == null || SelectedItemPosition >= RawAdapter.Count ? null : RawAdapter.GetItem(SelectedItemPosition);
        public virtual View SelectedView => null;
        public abstract void SetSelection(int position);
        public Java.Lang.Object GetItemAtPosition(int position) => RawAdapter == null || position < 0 ? null : RawAdapter.GetItem(position);
        public long GetItemIdAtPosition(int position) => RawAdapter == null || position < 0 ? long.MinValue : RawAdapter.GetItemId(position);

        public virtual bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        internal bool HasItemClickHandlers => ItemClick != null;

        internal void RaiseItemSelected(View view, int position)
            => ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, RawAdapter?.GetItemId(position) ?? position));

        internal void RaiseNothingSelected() => NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));

        public override void AddView(View child, int index, LayoutParams @params) => throw new UnsupportedOperationException("addView(View, LayoutParams) is not supported in AdapterView");
        internal void AddItemView(View child) => base.AddView(child, -1, child.LayoutParameters ?? GenerateDefaultLayoutParams());
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public abstract T Adapter { get; set; }
        internal override IAdapter RawAdapter => Adapter;
    }

    /// <summary>Watches an adapter for NotifyDataSetChanged and asks its view for a new layout pass.</summary>
    internal sealed class AdapterObserver : Android.Database.DataSetObserver
    {
        private readonly View _view;
        public AdapterObserver(View view) { _view = view; }
        public override void OnChanged() => LayoutScheduler.Request(_view);
        public override void OnInvalidated() => LayoutScheduler.Request(_view);
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        private ISpinnerAdapter _adapter;
        private AdapterObserver _observer;
        private int _selected = InvalidPosition;
        private int _notified = InvalidPosition;
        private View _selectedView;

        protected AbsSpinner(Context context) : base(context) { }
        protected AbsSpinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var entries = XmlAttributes.Of(attrs).Android("entries");
            if (entries != null)
            {
                var values = AppResources.GetStringArray(AppResources.ResolveReference(entries, "array"));
                var adapter = new ArrayAdapter<string>(context, Android.Resource.Layout.SimpleSpinnerItem, values);
                adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                Adapter = adapter;
            }
        }

        public override ISpinnerAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null && _observer != null) _adapter.UnregisterDataSetObserver(_observer);
                _adapter = value;
                _observer ??= new AdapterObserver(this);
                _adapter?.RegisterDataSetObserver(_observer);
                _selected = _adapter != null && _adapter.Count > 0 ? 0 : InvalidPosition;
                _notified = InvalidPosition;
                LayoutScheduler.Request(this);
            }
        }

        public override int SelectedItemPosition => _selected;
        public override View SelectedView => _selectedView;

        /// <summary>Selects an item; ItemSelected follows in the next layout pass if the selection changed.</summary>
        public override void SetSelection(int position)
        {
            _selected = position;
            LayoutScheduler.Request(this);
        }

        /// <summary>
        /// The animate argument is ignored.
        /// </summary>
        public void SetSelection(int position, bool animate) => SetSelection(position);

        internal override IEnumerable<View> ScreenChildren => _selectedView == null ? Enumerable.Empty<View>() : new[] { _selectedView };

        /// <summary>The drop-down rows (GetDropDownView of every item), built for the screen.</summary>
        internal IEnumerable<View> DropDownViews()
        {
            var adapter = _adapter;
            if (adapter == null) yield break;
            for (var i = 0; i < adapter.Count; i++) yield return adapter.GetDropDownView(i, null, this);
        }

        internal void DoLayout()
        {
            var count = _adapter?.Count ?? 0;
            if (count == 0)
            {
                _selected = InvalidPosition;
                if (_selectedView != null) { RemoveAllViews(); _selectedView = null; }
                if (_notified != InvalidPosition) { _notified = InvalidPosition; RaiseNothingSelected(); }
                return;
            }
            if (_selected < 0) _selected = 0;
            if (_selected >= count) _selected = count - 1;
            var view = _adapter.GetView(_selected, _selectedView, this);
            if (view != _selectedView)
            {
                RemoveAllViews();
                _selectedView = view;
                if (view.ParentGroup == null) AddItemView(view);
            }
            if (_selected != _notified)
            {
                _notified = _selected;
                RaiseItemSelected(_selectedView, _selected);
            }
        }
    }

    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Drops defStyleAttr, which Android applies as the default style.
        /// </summary>
        public Spinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }

        public string Prompt { get; set; }
        /// <summary>
        /// An empty body; the popup background is not changed.
        /// </summary>
        public virtual void SetPopupBackgroundResource(int resId) { }
        public virtual int DropDownVerticalOffset { get; set; }
    }

    public class ListView : AdapterView<IListAdapter>
    {
        private IListAdapter _adapter;
        private AdapterObserver _observer;
        private int _selected = InvalidPosition;

        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var entries = XmlAttributes.Of(attrs).Android("entries");
            if (entries != null)
                Adapter = new ArrayAdapter<string>(context, Android.Resource.Layout.SimpleListItem1, AppResources.GetStringArray(AppResources.ResolveReference(entries, "array")));
        }

        public override IListAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null && _observer != null) _adapter.UnregisterDataSetObserver(_observer);
                _adapter = value;
                _observer ??= new AdapterObserver(this);
                _adapter?.RegisterDataSetObserver(_observer);
                LayoutScheduler.Request(this);
            }
        }

        public override int SelectedItemPosition => _selected;
        /// <summary>
        /// Only stores the position; Android also scrolls the list to that row.
        /// </summary>
        public override void SetSelection(int position) => _selected = position;
        public Android.Graphics.Drawables.Drawable Divider { get; set; }
        public int DividerHeight { get; set; }

        /// <summary>
        /// Builds a row for every item, not just the visible ones as Android does, reusing old rows
        /// by index as convert views.
        /// </summary>
        internal void DoLayout()
        {
            var old = Children.ToList();
            RemoveAllViews();
            if (_adapter == null) return;
            for (var i = 0; i < _adapter.Count; i++)
            {
                var convert = i < old.Count ? old[i] : null;
                var view = _adapter.GetView(i, convert, this);
                if (view.ParentGroup != null) ((ViewGroup)view.ParentGroup).RemoveView(view);
                AddItemView(view);
            }
        }
    }

    public class AutoCompleteTextView : EditText
    {
        private IListAdapter _adapter;
        private bool _blockCompletion;

        public AutoCompleteTextView(Context context) : this(context, null) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            var threshold = XmlAttributes.Of(attrs).Android("completionThreshold");
            if (threshold != null && int.TryParse(threshold, out var t)) Threshold = t;
        }

        public IListAdapter Adapter
        {
            get => _adapter;
            set => _adapter = value;
        }

        public void SetAdapter<T>(T adapter) where T : IListAdapter, IFilterable => _adapter = adapter;

        public virtual int Threshold { get; set; } = 2;
        public bool IsPopupShowing { get; private set; }
        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;
        /// <summary>
        /// Nothing in this stub raises ItemSelected; Android raises it when a drop-down row becomes
        /// selected.
        /// </summary>
        public event EventHandler<AdapterView.ItemSelectedEventArgs> ItemSelected;

        public bool EnoughToFilter() => Text.Length >= Threshold;
        public void ShowDropDown() => IsPopupShowing = true;
        public void DismissDropDown() => IsPopupShowing = false;

        protected override void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            base.OnTextChanged(text, start, lengthBefore, lengthAfter);
            if (_blockCompletion) return;
            if (_adapter is IFilterable filterable && text.Length() >= Threshold)
            {
                filterable.Filter?.InvokeFilter(text);
                IsPopupShowing = IsFocused;
            }
            else IsPopupShowing = false;
        }

        /// <summary>The suggestions show while the field has the focus (as on Android).</summary>
        protected override void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Android.Graphics.Rect previouslyFocusedRect)
        {
            base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
            if (!gainFocus) IsPopupShowing = false;
        }

        /// <summary>The suggestions shown under the field (for the screen).</summary>
        internal IEnumerable<View> SuggestionViews()
        {
            if (!IsPopupShowing || _adapter == null) yield break;
            for (var i = 0; i < _adapter.Count; i++) yield return _adapter.GetView(i, null, null);
        }

        /// <summary>The user picks suggestion <paramref name="position"/>: the text is replaced, ItemClick raised.</summary>
        internal void PickSuggestion(int position)
        {
            var item = _adapter.GetItem(position);
            _blockCompletion = true;
            try
            {
                var filterable = _adapter as IFilterable;
                Text = filterable?.Filter != null ? filterable.Filter.ConvertResultToStringFormatted(item).ToString() : item?.ToString() ?? "";
            }
            finally { _blockCompletion = false; }
            IsPopupShowing = false;
            // The parent and view arguments are null here; Android passes the popup's list and the
            // clicked row.
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, null, position, _adapter.GetItemId(position)));
        }
    }
}

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
        public virtual void OnInvalidated() { }
    }
}
