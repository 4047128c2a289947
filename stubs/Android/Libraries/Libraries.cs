// Android stand-in: Firebase (app, instance id, messaging), Glide (records the image source), AndroidSwipeLayout, Android.Animation.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.StandIn;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Firebase
{
    public sealed class FirebaseApp : Java.Lang.Object
    {
        private static FirebaseApp _instance;
        private FirebaseApp() { }
        public static FirebaseApp Instance => _instance ??= new FirebaseApp();
        /// <summary>
        /// The context is ignored and no configuration is read, so the same instance always comes
        /// back, unlike Firebase, which builds the app from the project's options.
        /// </summary>
        public static FirebaseApp InitializeApp(Context context) => Instance;
    }
}

namespace Firebase.Iid
{
    public sealed class FirebaseInstanceId : Java.Lang.Object
    {
        private static readonly FirebaseInstanceId Single = new FirebaseInstanceId();
        private FirebaseInstanceId() { }
        public static FirebaseInstanceId Instance => Single;

        /// <summary>This device's push token (stable for the device's data folder).</summary>
        public string Token => AndroidDevice.PushToken;
        /// <summary>
        /// In this stub the ID is the first 11 characters of the push token, not a separate
        /// Firebase instance ID.
        /// </summary>
        public string Id => AndroidDevice.PushToken.Substring(0, 11);
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public FirebaseMessagingService() { }
        protected FirebaseMessagingService(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual void OnMessageReceived(RemoteMessage message) { }
        public virtual void OnNewToken(string token) { }
        public virtual void OnDeletedMessages() { }
        public override Android.OS.IBinder OnBind(Intent intent) => null;
    }

    public sealed class RemoteMessage : Java.Lang.Object
    {
        private readonly Notification _notification;

        /// <summary>A push message (made by the device host).</summary>
        public RemoteMessage(string title, string body, IDictionary<string, string> data = null)
        {
            _notification = title == null && body == null ? null : new Notification(title, body);
            Data = data ?? new Dictionary<string, string>();
            MessageId = Guid.NewGuid().ToString("N");
        }

        public IDictionary<string, string> Data { get; }
        /// <summary>
        /// This is fixed text in this stub, unlike Firebase, where From gives the sender ID or
        /// topic of the message.
        /// </summary>
        public string From => "stand-in";
        public string MessageId { get; }
        public Notification GetNotification() => _notification;

        public sealed class Notification : Java.Lang.Object
        {
            internal Notification(string title, string body) { Title = title; Body = body; }
            public string Title { get; }
            public string Body { get; }
        }
    }

    public sealed class FirebaseMessaging : Java.Lang.Object
    {
        private static readonly FirebaseMessaging Single = new FirebaseMessaging();
        public static FirebaseMessaging Instance => Single;
        /// <summary>
        /// Topic calls do nothing in this stub, unlike Firebase, which registers the subscription
        /// with the server.
        /// </summary>
        public void SubscribeToTopic(string topic) { }
        public void UnsubscribeFromTopic(string topic) { }
        public bool AutoInitEnabled { get; set; } = true;
    }
}

namespace Com.Bumptech.Glide.Load
{
    public interface IKey : Android.Runtime.IJavaObject { }
}

namespace Com.Bumptech.Glide.Load.Engine
{
    public sealed class DiskCacheStrategy : Java.Lang.Object
    {
        private DiskCacheStrategy() { }
        public static DiskCacheStrategy All { get; } = new DiskCacheStrategy();
        public static DiskCacheStrategy None { get; } = new DiskCacheStrategy();
        public static DiskCacheStrategy Data { get; } = new DiskCacheStrategy();
        public static DiskCacheStrategy Resource { get; } = new DiskCacheStrategy();
        public static DiskCacheStrategy Automatic { get; } = new DiskCacheStrategy();
    }
}

namespace Com.Bumptech.Glide.Signature
{
    public sealed class ObjectKey : Java.Lang.Object, Com.Bumptech.Glide.Load.IKey
    {
        public ObjectKey(Java.Lang.Object @object) { Object = @object; }
        public Java.Lang.Object Object { get; }
    }
}

namespace Com.Bumptech.Glide.Request
{
    public abstract class BaseRequestOptions : Java.Lang.Object
    {
        internal int PlaceholderId;
        internal int ErrorId;

        internal void CopyFrom(BaseRequestOptions other)
        {
            if (other == null) return;
            if (other.PlaceholderId != 0) PlaceholderId = other.PlaceholderId;
            if (other.ErrorId != 0) ErrorId = other.ErrorId;
        }
    }

    public class RequestOptions : BaseRequestOptions
    {
        public RequestOptions() { }

        public virtual RequestOptions Apply(BaseRequestOptions other) { CopyFrom(other); return this; }
        public virtual RequestOptions Placeholder(int resourceId) { PlaceholderId = resourceId; return this; }
        public virtual RequestOptions Error(int resourceId) { ErrorId = resourceId; return this; }
        /// <summary>
        /// These transformation, size, animation and cache options are ignored and return the same
        /// options, unlike Glide, where each one changes a setting.
        /// </summary>
        public virtual RequestOptions CenterCrop() => this;
        public virtual RequestOptions FitCenter() => this;
        public virtual RequestOptions CircleCrop() => this;
        public virtual RequestOptions CenterInside() => this;
        public virtual RequestOptions Override(int width, int height) => this;
        public virtual RequestOptions DontAnimate() => this;
        public virtual RequestOptions InvokeDiskCacheStrategy(Com.Bumptech.Glide.Load.Engine.DiskCacheStrategy strategy) => this;
        public virtual RequestOptions SkipMemoryCache(bool skip) => this;

        public static RequestOptions PlaceholderOf(int resourceId) => new RequestOptions().Placeholder(resourceId);
        public static RequestOptions ErrorOf(int resourceId) => new RequestOptions().Error(resourceId);
        /// <summary>
        /// The argument is ignored and the result is empty options.
        /// </summary>
        public static RequestOptions DiskCacheStrategyOf(Com.Bumptech.Glide.Load.Engine.DiskCacheStrategy strategy) => new RequestOptions();
        public static RequestOptions SignatureOf(Com.Bumptech.Glide.Load.IKey signature) => new RequestOptions();
        public static RequestOptions SkipMemoryCacheOf(bool skipMemoryCache) => new RequestOptions();
        public static RequestOptions CircleCropTransform() => new RequestOptions();
        public static RequestOptions CenterCropTransform() => new RequestOptions();
    }
}

namespace Com.Bumptech.Glide.Request.Target
{
    public class ViewTarget : Java.Lang.Object
    {
        internal ViewTarget(View view) { View = view; }
        public View View { get; }
    }
}

namespace Com.Bumptech.Glide
{
    public sealed class Glide : Java.Lang.Object
    {
        /// <summary>
        /// The argument is ignored, so no load is tied to an activity or fragment lifecycle as it
        /// is in Glide.
        /// </summary>
        public static RequestManager With(Context context) => new RequestManager();
        public static RequestManager With(Android.App.Activity activity) => new RequestManager();
        public static RequestManager With(Android.Support.V4.App.FragmentActivity activity) => new RequestManager();
        public static RequestManager With(Android.Support.V4.App.Fragment fragment) => new RequestManager();
        public static RequestManager With(View view) => new RequestManager();
    }

    public class RequestManager : Java.Lang.Object
    {
        internal RequestManager() { }
        public virtual RequestBuilder AsGif() => new RequestBuilder("gif");
        public virtual RequestBuilder AsBitmap() => new RequestBuilder("bitmap");
        public virtual RequestBuilder AsDrawable() => new RequestBuilder(null);
        public virtual RequestBuilder Load(string @string) => new RequestBuilder(null).Load(@string);
        public virtual RequestBuilder Load(Java.IO.File file) => new RequestBuilder(null).Load(file);
        public virtual RequestBuilder Load(Java.Lang.Object model) => new RequestBuilder(null).Load(model);
        public virtual RequestBuilder Load(Android.Net.Uri uri) => new RequestBuilder(null).Load(uri);
        public virtual RequestBuilder Load(int resourceId) => new RequestBuilder(null).Load(resourceId);
        public virtual RequestBuilder Load(byte[] model) => new RequestBuilder(null).Load(model);
        /// <summary>
        /// This does nothing in this stub, unlike Glide, which cancels the view's load and clears
        /// its image.
        /// </summary>
        public void Clear(View view) { }
    }

    /// <summary>Into(imageView) records what was loaded on the ImageView (no download, no decoding).</summary>
    public class RequestBuilder : Java.Lang.Object
    {
        private readonly string _kind;
        private string _model;
        private readonly Com.Bumptech.Glide.Request.RequestOptions _options = new Com.Bumptech.Glide.Request.RequestOptions();

        internal RequestBuilder(string kind) { _kind = kind; }

        public virtual RequestBuilder Load(string @string) { _model = @string; return this; }
        public virtual RequestBuilder Load(Java.IO.File file) { _model = file?.AbsolutePath; return this; }
        public virtual RequestBuilder Load(Java.Lang.Object model) { _model = model is Java.IO.File f ? f.AbsolutePath : model?.ToString(); return this; }
        public virtual RequestBuilder Load(Android.Net.Uri uri) { _model = uri?.ToString(); return this; }
        public virtual RequestBuilder Load(int resourceId) { _model = AppResources.TryGetName(resourceId, out var t, out var n) ? "@" + t + "/" + n : null; return this; }
        public virtual RequestBuilder Load(byte[] model) { _model = model == null ? null : "bytes[" + model.Length + "]"; return this; }
        public virtual RequestBuilder Apply(Com.Bumptech.Glide.Request.BaseRequestOptions options) { _options.Apply(options); return this; }
        /// <summary>
        /// Thumbnail and transition settings are ignored.
        /// </summary>
        public virtual RequestBuilder Thumbnail(float sizeMultiplier) => this;
        public virtual RequestBuilder Transition(Java.Lang.Object options) => this;

        public virtual Com.Bumptech.Glide.Request.Target.ViewTarget Into(ImageView view)
        {
            string source = _model;
            if (string.IsNullOrEmpty(source))
            {
                // With no model, the error image is chosen over the placeholder, as Glide does for
                // a null model when no fallback is set. For example, ErrorId 0 with a
                // PlaceholderId set shows the placeholder's resource name, and both 0 gives a null
                // source.
                var fallback = _options.ErrorId != 0 ? _options.ErrorId : _options.PlaceholderId;
                source = fallback != 0 && AppResources.TryGetName(fallback, out var t, out var n) ? "@" + t + "/" + n : null;
            }
            else if (_kind == "gif") source = "gif:" + source;
            if (view != null) view.Source = source;
            return new Com.Bumptech.Glide.Request.Target.ViewTarget(view);
        }
    }
}

namespace AndroidSwipeLayout
{
    /// <summary>A row with a surface (last child) over a menu (other children) revealed by a swipe.</summary>
    public class SwipeLayout : FrameLayout
    {
        private bool _open;
        private bool _notifiedOpen;
        private bool _settlePosted;

        public SwipeLayout(Context context) : base(context) { }
        public SwipeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public SwipeLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public enum DragEdge { Left = 0, Top = 1, Right = 2, Bottom = 3 }
        public enum ShowMode { LayDown = 0, PullOut = 1 }
        public enum Status { Middle = 0, Open = 1, Close = 2 }

        public class OpenedEventArgs : EventArgs
        {
            public OpenedEventArgs(SwipeLayout layout) { Layout = layout; }
            public SwipeLayout Layout { get; }
        }

        public class ClosedEventArgs : EventArgs
        {
            public ClosedEventArgs(SwipeLayout layout) { Layout = layout; }
            public SwipeLayout Layout { get; }
        }

        public class DoubleClickEventArgs : EventArgs
        {
            public DoubleClickEventArgs(SwipeLayout layout, bool surface) { Layout = layout; Surface = surface; }
            public SwipeLayout Layout { get; }
            public bool Surface { get; }
        }

        public event EventHandler<OpenedEventArgs> Opened;
        public event EventHandler<ClosedEventArgs> Closed;
        public event EventHandler<DoubleClickEventArgs> DoubleClick;

        public ShowMode CurrentShowMode { get; private set; } = ShowMode.PullOut;
        public DragEdge CurrentDragEdge { get; private set; } = DragEdge.Right;
        public bool SwipeEnabled { get; set; } = true;
        public Status OpenStatus => _open ? Status.Open : Status.Close;
        internal bool IsOpenNow => _open;

        public void SetShowMode(ShowMode mode) => CurrentShowMode = mode;
        /// <summary>
        /// This is ignored in this stub; the real library registers the child as the view revealed
        /// from that edge.
        /// </summary>
        public void AddDrag(DragEdge dragEdge, View child) { }

        /// <summary>Opens or closes; Opened/Closed follow on the main thread when the state really changed.</summary>
        public void Open() => Open(CurrentDragEdge);
        public void Open(DragEdge edge) { CurrentDragEdge = edge; _open = true; Settle(); }
        /// <summary>
        /// The smooth flag is ignored, and the state changes with no motion.
        /// </summary>
        public void Open(bool smooth) => Open();
        public void Close() { _open = false; Settle(); }
        public void Close(bool smooth) => Close();
        public void Toggle() { if (_open) Close(); else Open(); }

        private void Settle()
        {
            if (_settlePosted) return;
            _settlePosted = true;
            MainThread.Current.Post(() =>
            {
                _settlePosted = false;
                if (_open == _notifiedOpen) return;
                _notifiedOpen = _open;
                if (_open) { Opened?.Invoke(this, new OpenedEventArgs(this)); SwipeOpened?.Invoke(this); }
                else Closed?.Invoke(this, new ClosedEventArgs(this));
            });
        }

        internal event Action<SwipeLayout> SwipeOpened;

        internal void RaiseDoubleClick() => DoubleClick?.Invoke(this, new DoubleClickEventArgs(this, true));

        /// <summary>Closed: only the surface shows; open: the menu too.</summary>
        internal override IEnumerable<View> ScreenChildren => _open || ChildCount < 2 ? Children : new[] { Children[Children.Count - 1] };
    }
}

namespace AndroidSwipeLayout.Util
{
    public sealed class Attributes : Java.Lang.Object
    {
        public enum Mode { Single = 0, Multiple = 1 }
    }
}

namespace AndroidSwipeLayout.Implements
{
    /// <summary>Keeps which rows are open; in Single mode opening one closes the others.</summary>
    public class SwipeItemMangerImpl : Java.Lang.Object
    {
        private readonly AndroidSwipeLayout.Adapters.RecyclerSwipeAdapter _adapter;
        private readonly HashSet<SwipeLayout> _layouts = new HashSet<SwipeLayout>();

        public SwipeItemMangerImpl(AndroidSwipeLayout.Adapters.RecyclerSwipeAdapter adapter) { _adapter = adapter; }

        public AndroidSwipeLayout.Util.Attributes.Mode Mode { get; set; } = AndroidSwipeLayout.Util.Attributes.Mode.Single;

        public void BindView(View view, int position)
        {
            var swipe = view.FindViewById<SwipeLayout>(_adapter.GetSwipeLayoutResourceId(position));
            if (swipe == null || !_layouts.Add(swipe)) return;
            swipe.SwipeOpened += opened =>
            {
                if (Mode != AndroidSwipeLayout.Util.Attributes.Mode.Single) return;
                foreach (var other in _layouts.Where(l => l != opened && l.IsOpenNow).ToList()) other.Close();
            };
        }

        public void CloseAllItems() { foreach (var l in _layouts) l.Close(); }
        public void CloseAllExcept(SwipeLayout layout) { foreach (var l in _layouts.Where(l => l != layout)) l.Close(); }
        public IList<SwipeLayout> OpenLayouts => _layouts.Where(l => l.IsOpenNow).ToList();
    }
}

namespace AndroidSwipeLayout.Adapters
{
    public abstract class RecyclerSwipeAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        protected RecyclerSwipeAdapter() { MItemManager = new AndroidSwipeLayout.Implements.SwipeItemMangerImpl(this); }

        public AndroidSwipeLayout.Implements.SwipeItemMangerImpl MItemManager { get; set; }
        public abstract int GetSwipeLayoutResourceId(int position);

        public AndroidSwipeLayout.Util.Attributes.Mode Mode
        {
            get => MItemManager.Mode;
            set => MItemManager.Mode = value;
        }

        public void CloseAllItems() => MItemManager.CloseAllItems();
        public void CloseAllExcept(SwipeLayout layout) => MItemManager.CloseAllExcept(layout);
        public IList<SwipeLayout> OpenLayouts => MItemManager.OpenLayouts;
    }
}

namespace Android.Animation
{
    /// <summary>Animations jump to their end value on the main thread (update listeners see the last value).</summary>
    public abstract class Animator : Java.Lang.Object
    {
        public interface IAnimatorListener : Android.Runtime.IJavaObject
        {
            void OnAnimationStart(Animator animation);
            void OnAnimationEnd(Animator animation);
            void OnAnimationCancel(Animator animation);
            void OnAnimationRepeat(Animator animation);
        }

        private readonly List<IAnimatorListener> _listeners = new List<IAnimatorListener>();
        public event EventHandler AnimationStart;
        public event EventHandler AnimationEnd;
        public event EventHandler AnimationCancel;

        public virtual long Duration { get; set; } = 300;
        /// <summary>
        /// StartDelay is never waited for in this stub; Start posts the jump to the end value at
        /// once.
        /// </summary>
        public virtual long StartDelay { get; set; }
        public bool IsRunning { get; protected set; }
        public void AddListener(IAnimatorListener listener) => _listeners.Add(listener);
        public void RemoveAllListeners() => _listeners.Clear();
        public virtual void SetInterpolator(Java.Lang.Object interpolator) { }

        public virtual void Start()
        {
            IsRunning = true;
            foreach (var l in _listeners.ToArray()) l.OnAnimationStart(this);
            AnimationStart?.Invoke(this, EventArgs.Empty);
            MainThread.Current.Post(() =>
            {
                if (!IsRunning) return;
                Finish();
                IsRunning = false;
                foreach (var l in _listeners.ToArray()) l.OnAnimationEnd(this);
                AnimationEnd?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Only cancel listeners hear a cancel in this stub, unlike Android, where cancel is
        /// followed by onAnimationEnd.
        /// </summary>
        public virtual void Cancel()
        {
            if (!IsRunning) return;
            IsRunning = false;
            foreach (var l in _listeners.ToArray()) l.OnAnimationCancel(this);
            AnimationCancel?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// This jumps to the end value but tells no listener, unlike Android, whose end() calls
        /// onAnimationEnd.
        /// </summary>
        public virtual void End() { if (IsRunning) { Finish(); IsRunning = false; } }

        internal virtual void Finish() { }
    }

    public class ValueAnimator : Animator
    {
        private readonly List<IAnimatorUpdateListener> _updateListeners = new List<IAnimatorUpdateListener>();
        private object[] _values = Array.Empty<object>();

        public interface IAnimatorUpdateListener : Android.Runtime.IJavaObject
        {
            void OnAnimationUpdate(ValueAnimator animation);
        }

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; }
            public ValueAnimator Animation { get; }
        }

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public ValueAnimator() { }

        public Java.Lang.Object AnimatedValue { get; private set; }
        public float AnimatedFraction { get; private set; }
        /// <summary>
        /// This is never read, so animations do not repeat in this stub.
        /// </summary>
        public int RepeatCount { get; set; }

        public static ValueAnimator OfInt(params int[] values) => new ValueAnimator { _values = values.Cast<object>().ToArray() };
        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { _values = values.Cast<object>().ToArray() };
        public void SetIntValues(params int[] values) => _values = values.Cast<object>().ToArray();
        public void SetFloatValues(params float[] values) => _values = values.Cast<object>().ToArray();

        public virtual ValueAnimator SetDuration(long duration) { Duration = duration; return this; }
        public void AddUpdateListener(IAnimatorUpdateListener listener) => _updateListeners.Add(listener);
        public void RemoveAllUpdateListeners() => _updateListeners.Clear();

        public override void Start()
        {
            if (_values.Length > 0) AnimatedValue = Java.Lang.Object.Box(_values[0]);
            base.Start();
        }

        internal override void Finish()
        {
            if (_values.Length > 0) AnimatedValue = Java.Lang.Object.Box(_values[_values.Length - 1]);
            AnimatedFraction = 1f;
            Apply();
            foreach (var l in _updateListeners.ToArray()) l.OnAnimationUpdate(this);
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
        }

        internal virtual void Apply() { }
    }

    public sealed class ObjectAnimator : ValueAnimator
    {
        private Java.Lang.Object _target;
        private string _property;

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
        {
            var a = new ObjectAnimator { _target = target, _property = propertyName };
            a.SetFloatValues(values);
            return a;
        }

        public static ObjectAnimator OfInt(Java.Lang.Object target, string propertyName, params int[] values)
        {
            var a = new ObjectAnimator { _target = target, _property = propertyName };
            a.SetIntValues(values);
            return a;
        }

        public override ValueAnimator SetDuration(long duration) { Duration = duration; return this; }

        /// <summary>Sets the end value on the target view's property (alpha, rotation, translationX/Y, scaleX/Y).</summary>
        internal override void Apply()
        {
            // Only these six property names are applied and other names are ignored, unlike
            // Android, which calls any setter that matches the name.
            if (!(_target is View view) || AnimatedValue == null) return;
            var value = Convert.ToSingle(Java.Lang.Object.Unbox(AnimatedValue), System.Globalization.CultureInfo.InvariantCulture);
            switch (_property)
            {
                case "alpha": view.Alpha = value; break;
                case "rotation": view.Rotation = value; break;
                case "translationX": view.TranslationX = value; break;
                case "translationY": view.TranslationY = value; break;
                case "scaleX": view.ScaleX = value; break;
                case "scaleY": view.ScaleY = value; break;
            }
        }
    }

    public sealed class AnimatorSet : Animator
    {
        private readonly List<Animator> _items = new List<Animator>();
        public void PlayTogether(params Animator[] items) => _items.AddRange(items);
        /// <summary>
        /// This plays like PlayTogether in this stub, unlike Android, which chains the animators
        /// one after another.
        /// </summary>
        public void PlaySequentially(params Animator[] items) => _items.AddRange(items);
        /// <summary>
        /// The duration is not passed on to the child animators, unlike Android's
        /// AnimatorSet.setDuration.
        /// </summary>
        public AnimatorSet SetDuration(long duration) { Duration = duration; return this; }
        public override void Start() { foreach (var a in _items) a.Start(); base.Start(); }
    }
}

namespace Android.Views.Animations
{
    /// <summary>View animations (none run in the stand-in).</summary>
    public class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public bool FillAfter { get; set; }
    }

    public static class AnimationUtils
    {
        /// <summary>
        /// The resource ID is ignored and an empty Animation with zero duration comes back, unlike
        /// Android, which inflates the animation from the resource.
        /// </summary>
        public static Animation LoadAnimation(Android.Content.Context context, int id) => new Animation();
    }
}
