// Android stand-in: Android.Views.ViewGroup (children, layout params) and the view-related enums and small types.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.StandIn;
using Android.Util;

namespace Android.Views
{
    /// <summary>
    /// Imitates Android's view container: a child list with parent links and layout params, plus
    /// the view enums and small event, window and stub types. AddView and the removal methods set
    /// and clear each child's ParentGroup, and removal moves focus away from a removed subtree.
    /// </summary>
    public abstract class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }
        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        public int ChildCount => _children.Count;
        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;
        public int IndexOfChild(View child) => _children.IndexOf(child);
        internal IReadOnlyList<View> Children => _children;

        /// <summary>The children the screen shows (all of them; a ViewPager shows one page).</summary>
        internal virtual IEnumerable<View> ScreenChildren => _children;

        public bool ClipToPadding { get; private set; } = true;
        public virtual void SetClipToPadding(bool clipToPadding) => ClipToPadding = clipToPadding;
        /// <summary>
        /// An empty body, so the value is dropped; Android stores it and uses it when drawing the
        /// children.
        /// </summary>
        public virtual void SetClipChildren(bool clipChildren) { }
        public DescendantFocusability DescendantFocusability { get; set; }

        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index) => AddView(child, index, child?.LayoutParameters ?? GenerateDefaultLayoutParams());
        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);
        public virtual void AddView(View child, int width, int height) => AddView(child, -1, new LayoutParams(width, height));

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child == null) throw new Java.Lang.IllegalArgumentException("Cannot add a null child view to a ViewGroup");
            if (child.ParentGroup != null) throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.LayoutParameters = @params;
            child.ParentGroup = this;
            if (index < 0 || index > _children.Count) _children.Add(child); else _children.Insert(index, child);
            OnViewAdded(child);
        }

        public virtual void RemoveView(View view)
        {
            if (view == null || !_children.Remove(view)) return;
            Detach(view);
        }

        public virtual void RemoveViewAt(int index)
        {
            if (index < 0 || index >= _children.Count) return;
            var view = _children[index];
            _children.RemoveAt(index);
            Detach(view);
        }

        public virtual void RemoveAllViews()
        {
            var all = _children.ToArray();
            _children.Clear();
            foreach (var view in all) Detach(view);
        }

        public void RemoveAllViewsInLayout() => RemoveAllViews();

        private void Detach(View view)
        {
            view.ParentGroup = null;
            if (FocusTracker.Focused != null && (FocusTracker.Focused == view || FocusTracker.Focused.IsDescendantOf(view))) FocusTracker.MoveTo(null);
            OnViewRemoved(view);
        }

        public virtual void OnViewAdded(View child) { }
        public virtual void OnViewRemoved(View child) { }

        /// <summary>
        /// An empty body here; in Android this method is abstract, so every ViewGroup subclass must
        /// implement it.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b) { }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var child in _children)
            {
                var found = child.FindViewTraversal(id);
                if (found != null) return found;
            }
            return null;
        }

        internal override View FindWithTagTraversal(Java.Lang.Object tag)
        {
            if (Equals(Tag, tag)) return this;
            foreach (var child in _children)
            {
                var found = child.FindWithTagTraversal(tag);
                if (found != null) return found;
            }
            return null;
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        /// <summary>
        /// Gives MarginLayoutParams, whereas Android's ViewGroup gives plain LayoutParams and
        /// leaves margins to subclasses that override this.
        /// </summary>
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new MarginLayoutParams(Context, attrs);

        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1;
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) { Width = source?.Width ?? WrapContent; Height = source?.Height ?? WrapContent; }

            public LayoutParams(Context c, IAttributeSet attrs)
            {
                var a = XmlAttributes.Of(attrs);
                Width = XmlAttributes.LayoutSize(a.Android("layout_width"));
                Height = XmlAttributes.LayoutSize(a.Android("layout_height"));
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams m) SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
            }

            public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                var a = XmlAttributes.Of(attrs);
                var all = a.Android("layout_margin");
                if (all != null) { var m = (int)AppResources.ParseDimension(all); SetMargins(m, m, m, m); }
                if (a.Android("layout_marginLeft") != null) LeftMargin = (int)AppResources.ParseDimension(a.Android("layout_marginLeft"));
                if (a.Android("layout_marginStart") != null) LeftMargin = (int)AppResources.ParseDimension(a.Android("layout_marginStart"));
                if (a.Android("layout_marginRight") != null) RightMargin = (int)AppResources.ParseDimension(a.Android("layout_marginRight"));
                if (a.Android("layout_marginEnd") != null) RightMargin = (int)AppResources.ParseDimension(a.Android("layout_marginEnd"));
                if (a.Android("layout_marginTop") != null) TopMargin = (int)AppResources.ParseDimension(a.Android("layout_marginTop"));
                if (a.Android("layout_marginBottom") != null) BottomMargin = (int)AppResources.ParseDimension(a.Android("layout_marginBottom"));
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            /// <summary>
            /// Start and end are the left and right margins here; Android keeps them apart and
            /// resolves them by layout direction.
            /// </summary>
            public int MarginStart { get => LeftMargin; set => LeftMargin = value; }
            public int MarginEnd { get => RightMargin; set => RightMargin = value; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom;
            }
        }
    }

    public enum DescendantFocusability { BeforeDescendants = 131072, AfterDescendants = 262144, BlockDescendants = 393216 }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterHorizontal = 1, CenterVertical = 16, Center = 17,
        Start = 8388611, End = 8388613, FillHorizontal = 7, FillVertical = 112, Fill = 119
    }

    public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }

    public enum Keycode { Unknown = 0, Back = 4, Del = 67, Enter = 66, Search = 84, Tab = 61, Menu = 82 }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4 }

    public sealed class MotionEvent : Java.Lang.Object
    {
        private readonly float _x, _y;
        private MotionEvent(MotionEventActions action, float x, float y) { Action = action; _x = x; _y = y; }
        /// <summary>
        /// Keeps only the action and position; the down time, event time and meta state are
        /// dropped.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent(action, x, y);
        public MotionEventActions Action { get; }
        public MotionEventActions ActionMasked => Action;
        public float GetX() => _x;
        public float GetY() => _y;
        /// <summary>
        /// Equals the view-relative X; in Android the raw values are screen coordinates.
        /// </summary>
        public float RawX => _x;
        public float RawY => _y;
        public void Recycle() { }
    }

    public enum WindowFeatures { NoTitle = 1, ActionBar = 8 }

    [Flags]
    public enum SoftInput { StateHidden = 2, StateVisible = 4, AdjustResize = 16, AdjustPan = 32 }

    [Flags]
    public enum WindowManagerFlags { Fullscreen = 1024, KeepScreenOn = 128, Secure = 8192 }

    /// <summary>A window (activity or dialog): only takes the calls.</summary>
    public class Window : Java.Lang.Object
    {
        internal Window() { }
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        public View DecorView { get; internal set; }
        public void SetLayout(int width, int height) { Attributes.Width = width; Attributes.Height = height; }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable drawable) { }
        public void SetBackgroundDrawableResource(int resId) { }
        public void SetSoftInputMode(SoftInput mode) { }
        public void AddFlags(WindowManagerFlags flags) { }
        public void ClearFlags(WindowManagerFlags flags) { }
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { }
        public void SetGravity(GravityFlags gravity) { }
        public bool RequestFeature(WindowFeatures featureId) => true;
        public void SetStatusBarColor(Android.Graphics.Color color) { }
        public void SetDimAmount(float amount) { }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
        public GravityFlags Gravity { get; set; }
        public float DimAmount { get; set; }
    }

    /// <summary>&lt;ViewStub android:layout="@layout/x"/&gt;: inflates its layout in its place on Inflate() or when made visible.</summary>
    public sealed class ViewStub : View
    {
        private readonly int _layout;
        private readonly int _inflatedId;

        public ViewStub(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var a = XmlAttributes.Of(attrs);
            _layout = AppResources.ResolveReference(a.Android("layout"), "layout");
            _inflatedId = AppResources.ResolveReference(a.Android("inflatedId"), "id");
            base.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Starts at 0 and does not reflect android:layout, which is held apart; Android's getter
        /// returns the layout read from XML.
        /// </summary>
        public int LayoutResource { get; set; }

        public override ViewStates Visibility
        {
            get => base.Visibility;
            set { if (value != ViewStates.Gone && ParentGroup != null) Inflate(); else base.Visibility = value; }
        }

        public View Inflate()
        {
            var parent = ParentGroup ?? throw new Java.Lang.IllegalStateException("ViewStub must have a non-null ViewGroup viewParent");
            var index = parent.IndexOfChild(this);
            var view = LayoutInflater.From(Context).Inflate(LayoutResource != 0 ? LayoutResource : _layout, parent, false);
            if (_inflatedId != 0) view.Id = _inflatedId;
            parent.RemoveViewAt(index);
            parent.AddView(view, index, LayoutParameters ?? view.LayoutParameters);
            return view;
        }
    }
}
