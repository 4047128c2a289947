// Android stand-in: Android.Views.View, the base of every view: state (visibility, enabled, tag...) and events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.StandIn;
using Android.Util;
using Android.Views.InputMethods;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public interface IViewParent : Android.Runtime.IJavaObject
    {
        IViewParent Parent { get; }
    }

    public class View : Java.Lang.Object
    {
        private ViewStates _visibility = ViewStates.Visible;
        private bool _enabled = true;
        private IOnClickListener _clickListener;
        private ClickImplementor _clickImplementor;
        private IOnLongClickListener _longClickListener;
        private LongClickImplementor _longClickImplementor;
        private Dictionary<int, Java.Lang.Object> _keyedTags;
        private int _paddingLeft, _paddingTop, _paddingRight, _paddingBottom;
        private int _measuredWidth, _measuredHeight;

        public View(Context context) : this(context, null) { }

        public View(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }

        /// <summary>
        /// Of the XML attributes only id, visibility, enabled, clickable, selected, tag,
        /// contentDescription, background and the paddings are read. defStyleAttr and defStyleRes
        /// are ignored, so styles and themes add nothing here, unlike in Android.
        /// </summary>
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
        {
            Context = context;
            if (attrs != null) ReadAttributes(attrs);
        }

        /// <summary>
        /// Context stays null and no attributes are read, so Resources falls back to Resources.App.
        /// </summary>
        protected View(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        private void ReadAttributes(IAttributeSet attrs)
        {
            var a = XmlAttributes.Of(attrs);
            Id = AppResources.ResolveReference(a.Android("id"), "id");
            switch (a.Android("visibility"))
            {
                case "gone": _visibility = ViewStates.Gone; break;
                case "invisible": _visibility = ViewStates.Invisible; break;
            }
            if (a.Android("enabled") == "false") _enabled = false;
            if (a.Android("clickable") == "true") Clickable = true;
            if (a.Android("selected") == "true") Selected = true;
            var tag = a.Android("tag");
            if (tag != null) Tag = AppResources.ResolveText(tag);
            var description = a.Android("contentDescription");
            if (description != null) ContentDescription = AppResources.ResolveText(description);
            var background = a.Android("background");
            if (background != null) _background = XmlAttributes.DrawableOf(background);
            var padding = a.Android("padding");
            if (padding != null) { var p = (int)AppResources.ParseDimension(padding); _paddingLeft = _paddingTop = _paddingRight = _paddingBottom = p; }
            if (a.Android("paddingLeft") != null) _paddingLeft = (int)AppResources.ParseDimension(a.Android("paddingLeft"));
            if (a.Android("paddingRight") != null) _paddingRight = (int)AppResources.ParseDimension(a.Android("paddingRight"));
            if (a.Android("paddingTop") != null) _paddingTop = (int)AppResources.ParseDimension(a.Android("paddingTop"));
            if (a.Android("paddingBottom") != null) _paddingBottom = (int)AppResources.ParseDimension(a.Android("paddingBottom"));
        }

        public Context Context { get; }
        public Resources Resources => Context?.Resources ?? Resources.App;

        public virtual int Id { get; set; } = -1;

        /// <summary>The parent view group (null for a root view).</summary>
        public IViewParent Parent => ParentGroup;
        internal ViewGroup ParentGroup { get; set; }
        public View RootView { get { var v = this; while (v.ParentGroup != null) v = v.ParentGroup; return v; } }

        public virtual ViewStates Visibility
        {
            get => _visibility;
            set
            {
                if (_visibility == value) return;
                _visibility = value;
                // Only this view's OnVisibilityChanged runs, while Android also calls it on each
                // descendant.
                OnVisibilityChanged(this, value);
            }
        }

        protected virtual void OnVisibilityChanged(View changedView, ViewStates visibility) { }

        /// <summary>Visible, and every parent visible.</summary>
        public bool IsShown
        {
            get
            {
                // A visible view with no parent counts as shown here, whereas Android's isShown
                // returns false for a view that is not attached to a window.
                for (var v = this; v != null; v = v.ParentGroup) if (v._visibility != ViewStates.Visible) return false;
                return true;
            }
        }

        public virtual bool Enabled { get => _enabled; set => _enabled = value; }
        public virtual bool Selected { get; set; }
        public virtual bool Activated { get; set; }
        public virtual bool Pressed { get; set; }
        public virtual bool Clickable { get; set; }
        public virtual bool LongClickable { get; set; }
        /// <summary>
        /// Focusable defaults to true, while a plain Android View is not focusable by default.
        /// </summary>
        public virtual bool Focusable { get; set; } = true;
        public virtual bool FocusableInTouchMode { get; set; }
        public virtual bool HapticFeedbackEnabled { get; set; } = true;
        public virtual bool SaveFromParentEnabled { get; set; } = true;
        public virtual bool SaveEnabled { get; set; } = true;
        public virtual bool SoundEffectsEnabled { get; set; } = true;
        public virtual string ContentDescription { get; set; }
        public virtual Java.Lang.Object Tag { get; set; }
        public virtual float Alpha { get; set; } = 1f;
        public virtual float Rotation { get; set; }
        public virtual float TranslationX { get; set; }
        public virtual float TranslationY { get; set; }
        public virtual float ScaleX { get; set; } = 1f;
        public virtual float ScaleY { get; set; } = 1f;
        public virtual float Elevation { get; set; }
        public virtual float GetX() => Left + TranslationX;
        public virtual float GetY() => Top + TranslationY;

        public Java.Lang.Object GetTag(int key) => _keyedTags != null && _keyedTags.TryGetValue(key, out var v) ? v : null;
        public void SetTag(int key, Java.Lang.Object tag) => (_keyedTags ??= new Dictionary<int, Java.Lang.Object>())[key] = tag;

        // ---- background ----

        private Drawable _background;
        public virtual Drawable Background { get => _background; set => _background = value; }
        public virtual void SetBackgroundResource(int resid) => _background = resid == 0 ? null : Drawable.FromResource(resid);
        public virtual void SetBackgroundColor(Color color) => _background = new ColorDrawable(color);
        public virtual void SetBackgroundDrawable(Drawable background) => _background = background;
        public virtual ColorStateList BackgroundTintList { get; set; }

        // ---- layout ----

        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width => Right - Left;
        public int Height => Bottom - Top;
        public int MeasuredWidth => _measuredWidth;
        public int MeasuredHeight => _measuredHeight;
        public virtual int PaddingLeft => _paddingLeft;
        public virtual int PaddingRight => _paddingRight;
        public virtual int PaddingTop => _paddingTop;
        public virtual int PaddingBottom => _paddingBottom;
        protected virtual int SuggestedMinimumWidth => 0;
        protected virtual int SuggestedMinimumHeight => 0;
        public virtual int MinimumHeight { get; set; }
        public virtual int MinimumWidth { get; set; }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            _paddingLeft = left; _paddingTop = top; _paddingRight = right; _paddingBottom = bottom;
        }

        /// <summary>
        /// Only the bounds are stored. Android's layout also calls OnSizeChanged when the size
        /// changes and then calls OnLayout; neither runs here.
        /// </summary>
        public void Layout(int l, int t, int r, int b) { Left = l; Top = t; Right = r; Bottom = b; }
        /// <summary>
        /// Nothing checks that OnMeasure called SetMeasuredDimension, which Android enforces with
        /// an IllegalStateException.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
            => SetMeasuredDimension(GetDefaultSize(SuggestedMinimumWidth, widthMeasureSpec), GetDefaultSize(SuggestedMinimumHeight, heightMeasureSpec));
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { _measuredWidth = measuredWidth; _measuredHeight = measuredHeight; }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnDraw(Canvas canvas) { }
        /// <summary>
        /// Only OnDraw runs, whereas Android's draw also paints the background and, for a group,
        /// its children.
        /// </summary>
        public virtual void Draw(Canvas canvas) => OnDraw(canvas);
        protected virtual void OnFinishInflate() { }
        internal void FinishInflate() => OnFinishInflate();
        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }
        /// <summary>
        /// Invalidate, PostInvalidate, RequestLayout and ForceLayout do nothing, so no redraw or
        /// new layout follows a change.
        /// </summary>
        public void Invalidate() { }
        public void PostInvalidate() { }
        public virtual void RequestLayout() { }
        public void ForceLayout() { }

        public static int GetDefaultSize(int size, int measureSpec)
        {
            var mode = MeasureSpec.GetMode(measureSpec);
            var specSize = MeasureSpec.GetSize(measureSpec);
            return mode == MeasureSpecMode.Unspecified ? size : specSize;
        }

        /// <summary>
        /// This gives only the view's own Left and Top, relative to its parent. Unlike in Android,
        /// no parent offsets, translation or window position are added.
        /// </summary>
        public void GetLocationOnScreen(int[] location) { if (location != null && location.Length >= 2) { location[0] = Left; location[1] = Top; } }
        public void GetLocationInWindow(int[] location) => GetLocationOnScreen(location);

        public bool IsInEditMode => false;
        public bool IsAttachedToWindow => WindowOwner != null;
        public Android.OS.IBinder WindowToken => IsAttachedToWindow ? Token : null;
        private static readonly Android.OS.IBinder Token = new Android.OS.WindowToken();

        /// <summary>The activity or dialog whose window shows this view (null when not attached).</summary>
        internal object WindowOwner
        {
            get
            {
                var root = RootView;
                return root.AttachedTo;
            }
        }

        internal object AttachedTo { get; set; }

        // ---- events ----

        public interface IOnClickListener : Android.Runtime.IJavaObject { void OnClick(View v); }
        public interface IOnLongClickListener : Android.Runtime.IJavaObject { bool OnLongClick(View v); }
        public interface IOnTouchListener : Android.Runtime.IJavaObject { bool OnTouch(View v, MotionEvent e); }
        public interface IOnFocusChangeListener : Android.Runtime.IJavaObject { void OnFocusChange(View v, bool hasFocus); }
        public interface IOnKeyListener : Android.Runtime.IJavaObject { bool OnKey(View v, Keycode keyCode, KeyEvent e); }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
            public bool Handled { get; set; }
            public Keycode KeyCode { get; }
            public KeyEvent Event { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        private sealed class ClickImplementor : Java.Lang.Object, IOnClickListener
        {
            public EventHandler Handler;
            public void OnClick(View v) => Handler?.Invoke(v, EventArgs.Empty);
        }

        private sealed class LongClickImplementor : Java.Lang.Object, IOnLongClickListener
        {
            public EventHandler<LongClickEventArgs> Handler;
            public bool OnLongClick(View v)
            {
                var args = new LongClickEventArgs(true);
                Handler?.Invoke(v, args);
                return args.Handled;
            }
        }

        public event EventHandler Click
        {
            add
            {
                if (_clickImplementor == null || _clickListener != _clickImplementor) { _clickImplementor = new ClickImplementor(); SetOnClickListener(_clickImplementor); }
                _clickImplementor.Handler += value;
            }
            remove
            {
                if (_clickImplementor != null) _clickImplementor.Handler -= value;
            }
        }

        public event EventHandler<LongClickEventArgs> LongClick
        {
            add
            {
                if (_longClickImplementor == null || _longClickListener != _longClickImplementor) { _longClickImplementor = new LongClickImplementor(); SetOnLongClickListener(_longClickImplementor); }
                _longClickImplementor.Handler += value;
            }
            remove
            {
                if (_longClickImplementor != null) _longClickImplementor.Handler -= value;
            }
        }

        public event EventHandler<KeyEventArgs> KeyPress;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<TouchEventArgs> Touch;

        private IOnFocusChangeListener _focusListener;
        private IOnKeyListener _keyListener;
        private IOnTouchListener _touchListener;

        public virtual void SetOnClickListener(IOnClickListener l)
        {
            _clickListener = l;
            if (l != null) Clickable = true;
        }

        public virtual void SetOnLongClickListener(IOnLongClickListener l)
        {
            _longClickListener = l;
            if (l != null) LongClickable = true;
        }

        public void SetOnFocusChangeListener(IOnFocusChangeListener l) => _focusListener = l;
        public void SetOnKeyListener(IOnKeyListener l) => _keyListener = l;
        public void SetOnTouchListener(IOnTouchListener l) => _touchListener = l;

        public bool HasOnClickListeners => _clickListener != null;
        internal bool HasLongClickListener => _longClickListener != null;

        /// <summary>Calls the click listener (the Click event). True when there was one.</summary>
        public virtual bool PerformClick()
        {
            var listener = _clickListener;
            if (listener == null) return false;
            listener.OnClick(this);
            return true;
        }

        public bool CallOnClick() => PerformClick();

        public virtual bool PerformLongClick()
        {
            var listener = _longClickListener;
            return listener != null && listener.OnLongClick(this);
        }

        /// <summary>
        /// This always returns false. Android's default handles the press and click of a clickable
        /// view and returns true; here the click comes from the tap dispatch instead.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        /// <summary>
        /// A touch on this view at (x, y), by default its middle: touch listener, OnTouchEvent, then the click.
        /// A view that draws itself is first measured, laid out and drawn at its screen's size.
        /// </summary>
        internal bool DispatchTap(float? x = null, float? y = null)
        {
            if (GetType().GetMethod("OnDraw", BindingFlags.Instance | BindingFlags.NonPublic, new[] { typeof(Canvas) }).DeclaringType.Assembly != typeof(View).Assembly)
            {
                var screen = Resources.DisplayMetrics;
                Measure(MeasureSpec.MakeMeasureSpec(screen.WidthPixels, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(screen.HeightPixels, MeasureSpecMode.AtMost));
                Layout(0, 0, MeasuredWidth, MeasuredHeight);
                Draw(new Canvas());
            }
            var down = MotionEvent.Obtain(0, 0, MotionEventActions.Down, x ?? Width / 2f, y ?? Height / 2f, 0);
            var up = MotionEvent.Obtain(0, 0, MotionEventActions.Up, x ?? Width / 2f, y ?? Height / 2f, 0);
            if (Touch != null)
            {
                var a = new TouchEventArgs(true, down);
                Touch(this, a);
                var b = new TouchEventArgs(true, up);
                Touch(this, b);
                if (a.Handled || b.Handled) return true;
            }
            if (_touchListener != null && (_touchListener.OnTouch(this, down) | _touchListener.OnTouch(this, up))) return true;
            var custom = GetType().GetMethod("OnTouchEvent", new[] { typeof(MotionEvent) });
            if (custom != null && custom.DeclaringType != typeof(View) && custom.DeclaringType.Assembly != typeof(View).Assembly)
            {
                OnTouchEvent(down);
                return OnTouchEvent(up);
            }
            return PerformClick();
        }

        /// <summary>A key press: KeyPress event (Handled defaults to true, as in Xamarin), then the key listener.</summary>
        internal bool DispatchKey(Keycode keyCode, KeyEvent e)
        {
            if (KeyPress != null)
            {
                var args = new KeyEventArgs(true, keyCode, e);
                KeyPress(this, args);
                if (args.Handled) return true;
            }
            return _keyListener != null && _keyListener.OnKey(this, keyCode, e);
        }

        internal bool HasKeyHandlers => KeyPress != null || _keyListener != null;

        // ---- focus ----

        public bool IsFocused => FocusTracker.Focused == this;
        public virtual bool HasFocus => FocusTracker.Focused != null && (FocusTracker.Focused == this || FocusTracker.Focused.IsDescendantOf(this));

        internal bool IsDescendantOf(View ancestor)
        {
            for (var v = ParentGroup; v != null; v = v.ParentGroup) if (v == ancestor) return true;
            return false;
        }

        public bool RequestFocus()
        {
            // Only Focusable and this view's own visibility are checked. Android also refuses a
            // disabled view, a view under an ancestor that blocks descendant focus and, in touch
            // mode, a view that is not focusable in touch mode.
            if (!Focusable || _visibility != ViewStates.Visible) return false;
            FocusTracker.MoveTo(this);
            return true;
        }

        public virtual void ClearFocus()
        {
            if (FocusTracker.Focused == this) FocusTracker.MoveTo(null);
        }

        internal void RaiseFocusChange(bool hasFocus)
        {
            OnFocusChanged(hasFocus, FocusSearchDirection.Forward, null);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus));
            _focusListener?.OnFocusChange(this, hasFocus);
        }

        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect) { }

        // ---- lookup ----

        public View FindViewById(int id) => id == -1 || id == 0 ? null : FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View
        {
            var view = FindViewById(id);
            if (view == null) return null;
            if (view is T t) return t;
            throw new InvalidCastException("Unable to convert instance of type '" + view.GetType().FullName + "' to type '" + typeof(T).FullName + "'.");
        }

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public View FindViewWithTag(Java.Lang.Object tag) => FindWithTagTraversal(tag);
        internal virtual View FindWithTagTraversal(Java.Lang.Object tag) => Equals(Tag, tag) ? this : null;

        // ---- posting ----

        public bool Post(Action action)
        {
            // The action is queued on the main thread at once, even for a view that is not
            // attached, whereas Android holds it until the view is attached to a window.
            MainThread.Current.Post(action);
            return true;
        }

        public bool Post(Java.Lang.IRunnable action) => Post(action.Run);

        public bool PostDelayed(Action action, long delayMillis)
        {
            MainThread.Current.PostDelayed(action, delayMillis);
            return true;
        }

        public bool RemoveCallbacks(Action action)
        {
            MainThread.Current.RemoveCallbacks(action);
            return true;
        }

        // ---- input ----

        public virtual IInputConnection OnCreateInputConnection(EditorInfo outAttrs) => null;
        public virtual bool OnCheckIsTextEditor() => false;

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public override string ToString() => GetType().Name + (Id > 0 ? "{" + AppResources.IdName(Id) + "}" : "");

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xC0000000));
            public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF;
        }
    }

    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }

    public enum FocusSearchDirection { Backward = 1, Forward = 2, Left = 17, Up = 33, Right = 66, Down = 130 }

    /// <summary>View.Animate(): the end values are applied at once (no animation).</summary>
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        private readonly View _view;
        private Action _endAction;
        internal ViewPropertyAnimator(View view) { _view = view; }
        public ViewPropertyAnimator Alpha(float value) { _view.Alpha = value; return this; }
        public ViewPropertyAnimator Rotation(float value) { _view.Rotation = value; return this; }
        public ViewPropertyAnimator TranslationX(float value) { _view.TranslationX = value; return this; }
        public ViewPropertyAnimator TranslationY(float value) { _view.TranslationY = value; return this; }
        public ViewPropertyAnimator ScaleX(float value) { _view.ScaleX = value; return this; }
        public ViewPropertyAnimator ScaleY(float value) { _view.ScaleY = value; return this; }
        public ViewPropertyAnimator SetDuration(long duration) => this;
        public ViewPropertyAnimator SetStartDelay(long delay) => this;
        public ViewPropertyAnimator WithEndAction(Action action) { _endAction = action; return this; }
        /// <summary>
        /// The end action is posted only when Start is called, and the property values were already
        /// set by the calls above. On Android the animation also starts by itself on the next
        /// frame.
        /// </summary>
        public void Start() { if (_endAction != null) MainThread.Current.Post(_endAction); }
    }

    /// <summary>The one focused view of the device (the stand-in keeps a single focus).</summary>
    internal static class FocusTracker
    {
        public static View Focused { get; private set; }

        public static void Reset() => Focused = null;

        public static void MoveTo(View view)
        {
            var old = Focused;
            if (old == view) return;
            Focused = view;
            old?.RaiseFocusChange(false);
            view?.RaiseFocusChange(true);
        }
    }
}
