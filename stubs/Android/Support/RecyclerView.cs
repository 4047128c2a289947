// Android stand-in: RecyclerView: calls its adapter for every item (create + bind), so the items are real views in the tree.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;
        public const long NoId = -1;
        public const int Horizontal = 0, Vertical = 1;
        public const int ScrollStateIdle = 0, ScrollStateDragging = 1, ScrollStateSettling = 2;

        private Adapter _adapter;
        private LayoutManager _layoutManager;
        private ItemAnimator _itemAnimator = new DefaultItemAnimator();
        private readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
        private readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
        private List<ViewHolder> _holders = new List<ViewHolder>();
        private bool _inLayout;

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public virtual Adapter GetAdapter() => _adapter;

        public virtual void SetAdapter(Adapter adapter)
        {
            if (_adapter == adapter) return;
            if (_adapter != null)
            {
                _adapter.Observers.Remove(this);
                foreach (var h in _holders) _adapter.OnViewRecycled(h);
                _adapter.OnDetachedFromRecyclerView(this);
            }
            _holders = new List<ViewHolder>();
            RemoveAllViews();
            _adapter = adapter;
            if (_adapter != null)
            {
                _adapter.Observers.Add(this);
                _adapter.OnAttachedToRecyclerView(this);
            }
            LayoutScheduler.Request(this);
        }

        /// <summary>
        /// The second argument is ignored and this simply calls SetAdapter. In Android, that flag
        /// decides whether the existing views are removed and recycled or kept for the new adapter.
        /// </summary>
        public virtual void SwapAdapter(Adapter adapter, bool removeAndRecycleExistingViews) => SetAdapter(adapter);

        public virtual LayoutManager GetLayoutManager() => _layoutManager;

        public virtual void SetLayoutManager(LayoutManager layout)
        {
            _layoutManager = layout;
            if (layout != null) layout.RecyclerView = this;
            LayoutScheduler.Request(this);
        }

        public virtual ItemAnimator GetItemAnimator() => _itemAnimator;
        public virtual void SetItemAnimator(ItemAnimator animator) => _itemAnimator = animator;
        /// <summary>
        /// Decorations are only stored in this list. The layout pass never asks them for offsets or
        /// calls their draw methods, unlike Android, which applies both.
        /// </summary>
        public virtual void AddItemDecoration(ItemDecoration decor) => _decorations.Add(decor);
        public virtual void AddItemDecoration(ItemDecoration decor, int index) => _decorations.Insert(Math.Min(index, _decorations.Count), decor);
        public virtual void RemoveItemDecoration(ItemDecoration decor) => _decorations.Remove(decor);
        public virtual int ItemDecorationCount => _decorations.Count;
        public virtual void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);
        public virtual void RemoveOnScrollListener(OnScrollListener listener) => _scrollListeners.Remove(listener);
        public virtual void ClearOnScrollListeners() => _scrollListeners.Clear();
        public virtual bool HasFixedSize { get; set; }
        public virtual void SetHasFixedSize(bool hasFixedSize) => HasFixedSize = hasFixedSize;
        public virtual bool NestedScrollingEnabled { get; set; } = true;
        /// <summary>
        /// This stub always reports idle. Android reports dragging or settling while a scroll is in
        /// progress.
        /// </summary>
        public virtual int ScrollState => ScrollStateIdle;

        /// <summary>Every item is laid out, so scrolling only tells the scroll listeners.</summary>
        public virtual void ScrollToPosition(int position) { }
        /// <summary>
        /// This stub does nothing, unlike Android, which animates the list toward the position.
        /// </summary>
        public virtual void SmoothScrollToPosition(int position) { }
        /// <summary>
        /// The scroll listeners are called at once with the requested amounts, and no child moves.
        /// In Android, the layout manager performs the scroll and listeners hear only the distance
        /// it actually moved.
        /// </summary>
        public virtual void ScrollBy(int x, int y) => DispatchScrolled(x, y);
        public virtual void SmoothScrollBy(int dx, int dy) => DispatchScrolled(dx, dy);

        internal void DispatchScrolled(int dx, int dy)
        {
            foreach (var l in _scrollListeners.ToArray()) l.OnScrolled(this, dx, dy);
        }

        internal bool HasScrollListeners => _scrollListeners.Count > 0;

        public virtual ViewHolder FindViewHolderForAdapterPosition(int position) => position >= 0 && position < _holders.Count ? _holders[position] : null;
        public virtual ViewHolder FindViewHolderForLayoutPosition(int position) => FindViewHolderForAdapterPosition(position);
        public virtual ViewHolder FindViewHolderForItemId(long id) => _holders.FirstOrDefault(h => h.ItemId == id);

        public virtual ViewHolder GetChildViewHolder(Android.Views.View child)
        {
            var holder = _holders.FirstOrDefault(h => h.ItemView == child);
            if (holder == null && child != null && child.ParentGroup != this) throw new Java.Lang.IllegalArgumentException("View " + child + " is not a direct child of " + this);
            return holder;
        }

        public virtual int GetChildAdapterPosition(Android.Views.View child) => GetChildViewHolder(child)?.AdapterPosition ?? NoPosition;
        public virtual int GetChildLayoutPosition(Android.Views.View child) => GetChildViewHolder(child)?.LayoutPosition ?? NoPosition;
        /// <summary>
        /// This stub always gives null. Android returns the child whose bounds contain the point.
        /// </summary>
        public virtual Android.Views.View FindChildViewUnder(float x, float y) => null;

        internal IReadOnlyList<ViewHolder> Holders => _holders;

        /// <summary>The layout pass: one holder per item (reused when the view type matches), each bound to its position.</summary>
        internal void DoLayout()
        {
            if (_adapter == null)
            {
                RemoveAllViews();
                _holders = new List<ViewHolder>();
                return;
            }
            _inLayout = true;
            try
            {
                var count = _adapter.ItemCount;
                var old = _holders;
                var pool = new List<ViewHolder>();
                var result = new List<ViewHolder>(count);
                for (var position = 0; position < count; position++)
                {
                    var type = _adapter.GetItemViewType(position);
                    ViewHolder holder = null;
                    if (position < old.Count && old[position].ItemViewType == type) { holder = old[position]; old[position] = null; }
                    else
                    {
                        if (position < old.Count && old[position] != null) { pool.Add(old[position]); old[position] = null; }
                        var reused = pool.FirstOrDefault(h => h.ItemViewType == type);
                        if (reused != null) { pool.Remove(reused); holder = reused; }
                    }
                    if (holder == null)
                    {
                        holder = _adapter.OnCreateViewHolder(this, type) ?? throw new Java.Lang.IllegalStateException("OnCreateViewHolder returned null");
                        holder.ItemViewType = type;
                    }
                    holder.SetPosition(position, _adapter.HasStableIds ? _adapter.GetItemId(position) : NoId, this);
                    _adapter.OnBindViewHolder(holder, position, new List<Java.Lang.Object>());
                    result.Add(holder);
                }
                foreach (var leftover in old.Where(h => h != null).Concat(pool))
                {
                    leftover.SetPosition(NoPosition, NoId, null);
                    _adapter.OnViewRecycled(leftover);
                }
                RemoveAllViews();
                foreach (var holder in result)
                {
                    if (holder.ItemView.ParentGroup != null) ((ViewGroup)holder.ItemView.ParentGroup).RemoveView(holder.ItemView);
                    base.AddView(holder.ItemView, -1, holder.ItemView.LayoutParameters ?? GenerateDefaultLayoutParams());
                }
                _holders = result;
            }
            finally
            {
                _inLayout = false;
            }
        }

        internal void OnAdapterChanged()
        {
            if (_inLayout) throw new Java.Lang.IllegalStateException("Cannot call this method while RecyclerView is computing a layout or scrolling " + this);
            LayoutScheduler.Request(this);
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            /// <summary>
            /// This stub always gives NoPosition, even for a bound item. Android returns the
            /// position of the holder that owns the view.
            /// </summary>
            public int ViewAdapterPosition => NoPosition;
            public int ViewLayoutPosition => NoPosition;
        }

        public class State : Java.Lang.Object
        {
            internal State(int itemCount) { ItemCount = itemCount; }
            public int ItemCount { get; }
            /// <summary>
            /// This stub is fixed to false because there is never a pre-layout pass. Android sets
            /// it to true during the pre-layout step of predictive animations.
            /// </summary>
            public bool IsPreLayout => false;
            public bool WillRunPredictiveAnimations() => false;
        }

        public abstract class AdapterDataObserver : Java.Lang.Object
        {
            public virtual void OnChanged() { }
            public virtual void OnItemRangeChanged(int positionStart, int itemCount) { }
            public virtual void OnItemRangeInserted(int positionStart, int itemCount) { }
            public virtual void OnItemRangeRemoved(int positionStart, int itemCount) { }
            public virtual void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) { }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Observers = new List<RecyclerView>();
            private readonly List<AdapterDataObserver> _observers = new List<AdapterDataObserver>();

            protected Adapter() { }
            protected Adapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => NoId;
            public bool HasStableIds { get; private set; }
            public virtual void SetHasStableIds(bool hasStableIds) => HasStableIds = hasStableIds;
            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }
            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView) { }
            public virtual void OnViewRecycled(Java.Lang.Object holder) { }
            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder) { }
            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder) { }

            public void RegisterAdapterDataObserver(AdapterDataObserver observer) => _observers.Add(observer);
            public void UnregisterAdapterDataObserver(AdapterDataObserver observer) => _observers.Remove(observer);

            private void Changed(Action<AdapterDataObserver> tell)
            {
                foreach (var rv in Observers.ToArray()) rv.OnAdapterChanged();
                foreach (var o in _observers.ToArray()) tell(o);
            }

            /// <summary>Every change rebinds all items in the next layout pass.</summary>
            public void NotifyDataSetChanged() => Changed(o => o.OnChanged());
            public void NotifyItemChanged(int position) => Changed(o => o.OnItemRangeChanged(position, 1));
            /// <summary>
            /// The payload is dropped here. DoLayout always binds with an empty payload list,
            /// whereas Android passes the collected payloads to OnBindViewHolder.
            /// </summary>
            public void NotifyItemChanged(int position, Java.Lang.Object payload) => Changed(o => o.OnItemRangeChanged(position, 1));
            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Changed(o => o.OnItemRangeChanged(positionStart, itemCount));
            public void NotifyItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => Changed(o => o.OnItemRangeChanged(positionStart, itemCount));
            public void NotifyItemInserted(int position) => Changed(o => o.OnItemRangeInserted(position, 1));
            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Changed(o => o.OnItemRangeInserted(positionStart, itemCount));
            public void NotifyItemRemoved(int position) => Changed(o => o.OnItemRangeRemoved(position, 1));
            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Changed(o => o.OnItemRangeRemoved(positionStart, itemCount));
            public void NotifyItemMoved(int fromPosition, int toPosition) => Changed(o => o.OnItemRangeMoved(fromPosition, toPosition, 1));
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            private RecyclerView _owner;

            protected ViewHolder(Android.Views.View itemView)
            {
                ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null");
            }

            public Android.Views.View ItemView { get; set; }
            public int LayoutPosition { get; private set; } = NoPosition;
            public int AdapterPosition => _owner == null ? NoPosition : LayoutPosition;
            public int Position => LayoutPosition;
            public int OldPosition { get; private set; } = NoPosition;
            public long ItemId { get; private set; } = NoId;
            public int ItemViewType { get; internal set; }
            public bool IsRecyclable { get; private set; } = true;
            public void SetIsRecyclable(bool recyclable) => IsRecyclable = recyclable;

            internal void SetPosition(int position, long id, RecyclerView owner)
            {
                OldPosition = LayoutPosition;
                LayoutPosition = position;
                ItemId = id;
                _owner = owner;
            }

            public override string ToString() => GetType().Name + "{position=" + LayoutPosition + "}";
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView { get; set; }
            public virtual int ItemCount => RecyclerView?.GetAdapter()?.ItemCount ?? 0;
            public virtual int ChildCount => RecyclerView?.ChildCount ?? 0;
            public virtual Android.Views.View GetChildAt(int index) => RecyclerView?.GetChildAt(index);
            public virtual Android.Views.View FindViewByPosition(int position) => RecyclerView?.FindViewHolderForAdapterPosition(position)?.ItemView;
            public virtual bool CanScrollVertically() => false;
            public virtual bool CanScrollHorizontally() => false;
            public virtual void ScrollToPosition(int position) { }
            public virtual bool AutoMeasureEnabled { get; set; } = true;
            public virtual int GetPosition(Android.Views.View view) => RecyclerView?.GetChildLayoutPosition(view) ?? NoPosition;
        }

        public abstract class ItemAnimator : Java.Lang.Object
        {
            public virtual long AddDuration { get; set; } = 120;
            public virtual long RemoveDuration { get; set; } = 120;
            public virtual long ChangeDuration { get; set; } = 250;
            public virtual long MoveDuration { get; set; } = 250;
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, Android.Views.View view, RecyclerView parent, State state) => outRect.Set(0, 0, 0, 0);
            public virtual void OnDraw(Canvas c, RecyclerView parent, State state) { }
            public virtual void OnDrawOver(Canvas c, RecyclerView parent, State state) { }
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0, Vertical = 1, InvalidOffset = int.MinValue;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; ReverseLayout = reverseLayout; }
        /// <summary>
        /// The attribute set is ignored, so the manager is always vertical and not reversed.
        /// Android reads orientation, reverse layout and stack-from-end from these attributes.
        /// </summary>
        public LinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }

        public virtual int Orientation { get; set; }
        public virtual bool ReverseLayout { get; set; }
        public virtual bool StackFromEnd { get; set; }
        public override bool CanScrollVertically() => Orientation == Vertical;
        public override bool CanScrollHorizontally() => Orientation == Horizontal;

        /// <summary>Every item counts as visible (the stand-in lays out all of them).</summary>
        public virtual int FindFirstVisibleItemPosition() => ItemCount > 0 ? 0 : RecyclerView.NoPosition;
        public virtual int FindFirstCompletelyVisibleItemPosition() => FindFirstVisibleItemPosition();
        public virtual int FindLastVisibleItemPosition() => ItemCount - 1;
        public virtual int FindLastCompletelyVisibleItemPosition() => ItemCount - 1;
        /// <summary>
        /// This stub does nothing, unlike Android, which scrolls the position to the given offset.
        /// </summary>
        public virtual void ScrollToPositionWithOffset(int position, int offset) { }
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }
        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout) { SpanCount = spanCount; }

        public virtual int SpanCount { get; set; }
        /// <summary>
        /// This starts as null here. In Android, the default lookup gives every item one span.
        /// </summary>
        public SpanSizeLookup SpanSizeLookupValue { get; private set; }
        public virtual void SetSpanSizeLookup(SpanSizeLookup spanSizeLookup) => SpanSizeLookupValue = spanSizeLookup;

        public abstract class SpanSizeLookup : Java.Lang.Object
        {
            public abstract int GetSpanSize(int position);
        }
    }

    public class StaggeredGridLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0, Vertical = 1;
        /// <summary>
        /// The orientation argument is ignored in this stub, whereas Android stores it.
        /// </summary>
        public StaggeredGridLayoutManager(int spanCount, int orientation) { SpanCount = spanCount; }
        public int SpanCount { get; set; }
    }

    public abstract class SimpleItemAnimator : RecyclerView.ItemAnimator
    {
        public bool SupportsChangeAnimations { get; set; } = true;
    }

    public class DefaultItemAnimator : SimpleItemAnimator
    {
        public DefaultItemAnimator() { }
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = 0, Vertical = 1;

        public DividerItemDecoration(Context context, int orientation) { Orientation = orientation; }

        public int Orientation { get; set; }
        /// <summary>
        /// This stays null until SetDrawable is called. Android starts with the theme's list
        /// divider.
        /// </summary>
        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }
        public virtual void SetDrawable(Android.Graphics.Drawables.Drawable drawable) => Drawable = drawable ?? throw new Java.Lang.IllegalArgumentException("Drawable cannot be null.");
        public void SetOrientation(int orientation) => Orientation = orientation;
    }
}
