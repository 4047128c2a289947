// Android stand-in: the rest of the support libraries (AppCompatActivity, Toolbar, CardView, ContextCompat, FileProvider, NotificationCompat, V13 input content).
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.StandIn;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static int GetColor(Context context, int id) => AppResources.GetColor(id);
        public static ColorStateList GetColorStateList(Context context, int id) => new ColorStateList(AppResources.GetColor(id));
        public static Drawable GetDrawable(Context context, int id) => Drawable.FromResource(id);
        /// <summary>
        /// Every permission is reported as granted, whereas Android checks what the app actually
        /// holds.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission) => Permission.Granted;
        /// <summary>
        /// This stub returns a one-element array. Android returns one directory for each storage
        /// volume.
        /// </summary>
        public static Java.IO.File[] GetExternalFilesDirs(Context context, string type) => new[] { context.GetExternalFilesDir(type) };
        /// <summary>
        /// The options bundle is dropped in this stub.
        /// </summary>
        public static void StartActivity(Context context, Intent intent, Android.OS.Bundle options) => context.StartActivity(intent);
    }

    /// <summary>content://AUTHORITY/root/ABSOLUTE/PATH, which the stand-in's ContentResolver maps back to the file.</summary>
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
            => Android.Net.Uri.Parse("content://" + authority + "/root" + file.AbsolutePath);
    }

    public class LocalBroadcastManager : Java.Lang.Object
    {
        private static readonly LocalBroadcastManager Single = new LocalBroadcastManager();
        public static LocalBroadcastManager GetInstance(Context context) => Single;
        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => AndroidDevice.RegisterReceiver(null, receiver, filter);
        public void UnregisterReceiver(BroadcastReceiver receiver) => AndroidDevice.UnregisterReceiver(receiver);
        /// <summary>
        /// This stub always returns true. Android returns false when no registered receiver matched
        /// the intent.
        /// </summary>
        public bool SendBroadcast(Intent intent) { AndroidDevice.SendBroadcast(null, intent); return true; }
    }
}

namespace Android.Support.V4.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public const int PriorityDefault = 0, PriorityHigh = 1, PriorityMax = 2, PriorityLow = -1;

        public class Builder : Java.Lang.Object
        {
            private readonly string _channelId;
            private string _title, _text;

            public Builder(Context context) : this(context, null) { }
            public Builder(Context context, string channelId) { _channelId = channelId; }

            public Builder SetContentTitle(string title) { _title = title; return this; }
            public Builder SetContentText(string text) { _text = text; return this; }
            /// <summary>
            /// Only the title, text and channel reach the built Notification. This setter and the
            /// following ones, except SetChannelId, just return the builder.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetLargeIcon(Bitmap icon) => this;
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Builder SetContentIntent(PendingIntent intent) => this;
            public Builder SetPriority(int priority) => this;
            /// <summary>
            /// The argument is ignored, so the channel stays whatever was given to the constructor.
            /// In Android, this call replaces it.
            /// </summary>
            public Builder SetChannelId(string channelId) => this;
            public Builder SetStyle(Java.Lang.Object style) => this;
            public Builder SetVibrate(long[] pattern) => this;
            public Builder AddAction(int icon, string title, PendingIntent intent) => this;
            public Notification Build() => new Notification(_title, _text, _channelId);
        }
    }
}

namespace Android.Support.V4.Widget
{
    public class NestedScrollView : FrameLayout
    {
        public NestedScrollView(Context context) : base(context) { }
        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public NestedScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public int ScrollY { get; private set; }
        /// <summary>
        /// This stub does nothing, unlike Android, which starts a fling.
        /// </summary>
        public void Fling(int velocityY) { }
        public void SmoothScrollTo(int x, int y) => ScrollY = y;
        public void ScrollTo(int x, int y) => ScrollY = y;
        /// <summary>
        /// This stub always returns true and does not change ScrollY. Android scrolls to the top or
        /// bottom and reports whether the position changed.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction) => true;
    }

    public class SwipeRefreshLayout : FrameLayout
    {
        public SwipeRefreshLayout(Context context) : base(context) { }
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool Refreshing { get; set; }
        public event EventHandler Refresh;
        internal void RaiseRefresh() => Refresh?.Invoke(this, EventArgs.Empty);
    }
}

namespace Android.Support.V7.App
{
    public abstract class ActionBar : Java.Lang.Object
    {
        public abstract string Title { get; set; }
        public abstract void Hide();
        public abstract void Show();
        public abstract bool IsShowing { get; }
        public abstract void SetDisplayHomeAsUpEnabled(bool showHomeAsUp);
        public abstract void SetDisplayShowTitleEnabled(bool showTitle);
        public abstract void SetDisplayShowHomeEnabled(bool showHome);
        public abstract void SetDisplayShowCustomEnabled(bool showCustom);
        public abstract void SetHomeButtonEnabled(bool enabled);
        public abstract void SetHomeAsUpIndicator(int resId);
        public abstract Android.Views.View CustomView { get; set; }
    }

    /// <summary>The support action bar: the toolbar set with SetSupportActionBar.</summary>
    internal sealed class ToolbarActionBar : ActionBar
    {
        private readonly Android.Support.V7.Widget.Toolbar _toolbar;
        public ToolbarActionBar(Android.Support.V7.Widget.Toolbar toolbar) { _toolbar = toolbar; }
        public override string Title { get => _toolbar.Title; set => _toolbar.Title = value; }
        public override void Hide() => _toolbar.Visibility = ViewStates.Gone;
        public override void Show() => _toolbar.Visibility = ViewStates.Visible;
        public override bool IsShowing => _toolbar.Visibility == ViewStates.Visible;
        public override void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => _toolbar.HomeAsUp = showHomeAsUp;
        public override void SetDisplayShowTitleEnabled(bool showTitle) => _toolbar.ShowTitle = showTitle;
        public override void SetDisplayShowHomeEnabled(bool showHome) { }
        public override void SetDisplayShowCustomEnabled(bool showCustom) { }
        public override void SetHomeButtonEnabled(bool enabled) { }
        public override void SetHomeAsUpIndicator(int resId) { }
        public override Android.Views.View CustomView { get; set; }
    }

    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual ActionBar SupportActionBar { get; private set; }
        internal Android.Support.V7.Widget.Toolbar SupportToolbar { get; private set; }

        /// <summary>The toolbar becomes the action bar: the options menu and the home (up) button go there.</summary>
        public virtual void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            SupportToolbar = toolbar;
            SupportActionBar = toolbar == null ? null : new ToolbarActionBar(toolbar);
            InvalidateOptionsMenu();
        }

        /// <summary>
        /// This stub always goes back and returns true. Android navigates to the parent activity
        /// and returns false when no parent is declared.
        /// </summary>
        public virtual bool OnSupportNavigateUp() { OnBackPressed(); return true; }
        public override void SupportInvalidateOptionsMenu() => InvalidateOptionsMenu();
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var a = XmlAttributes.Of(attrs);
            Title = a.App("title") is string t ? AppResources.ResolveText(t) : null;
        }

        public string Title { get; set; }
        public string Subtitle { get; set; }
        internal bool HomeAsUp { get; set; }
        internal bool ShowTitle { get; set; } = true;
        /// <summary>
        /// This stub always gives null. Android returns the toolbar's menu and creates it if
        /// needed.
        /// </summary>
        public IMenu Menu => null;
        public void SetTitle(int resId) => Title = Context.GetString(resId);
        public void SetTitleTextColor(Color color) { }
        public void SetNavigationIcon(int resId) { }
        public void SetNavigationIcon(Drawable icon) { }
        public void SetContentInsetsAbsolute(int contentInsetLeft, int contentInsetRight) { }
        public event EventHandler NavigationClick;
        internal void RaiseNavigationClick() => NavigationClick?.Invoke(this, EventArgs.Empty);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CardView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public float Radius { get; set; }
        public float CardElevation { get; set; }
        /// <summary>
        /// The colour setters and SetContentPadding are ignored in this stub.
        /// </summary>
        public void SetCardBackgroundColor(Color color) { }
        public void SetCardBackgroundColor(int color) { }
        public void SetContentPadding(int left, int top, int right, int bottom) { }
    }

    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context) { }
        public AppCompatEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public override IInputConnection OnCreateInputConnection(EditorInfo outAttrs) => new BaseInputConnection(this, true);
    }

    public class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
        public AppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class AppCompatImageView : ImageView
    {
        public AppCompatImageView(Context context) : base(context) { }
        public AppCompatImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }
}

namespace Android.Support.V7.Widget.Helper
{
    /// <summary>Present so `using Android.Support.V7.Widget.Helper;` resolves.</summary>
    public class ItemTouchHelper : Java.Lang.Object { }
}

namespace Android.Support.V7.Util
{
    /// <summary>Present so `using Android.Support.V7.Util;` resolves.</summary>
    public class DiffUtil : Java.Lang.Object { }
}

namespace Android.Support.V13.View.Inputmethod
{
    public static class EditorInfoCompat
    {
        public static void SetContentMimeTypes(EditorInfo editorInfo, string[] contentMimeTypes) => editorInfo.ContentMimeTypes = contentMimeTypes;
        public static string[] GetContentMimeTypes(EditorInfo editorInfo) => editorInfo.ContentMimeTypes ?? Array.Empty<string>();
    }

    public static class InputConnectionCompat
    {
        public const int InputContentGrantReadUriPermission = 1;

        public interface IOnCommitContentListener : Android.Runtime.IJavaObject
        {
            bool OnCommitContent(InputContentInfoCompat inputContentInfo, int flags, Android.OS.Bundle opts);
        }

        public static IInputConnection CreateWrapper(IInputConnection inputConnection, EditorInfo editorInfo, IOnCommitContentListener onCommitContentListener)
            => new Wrapper(inputConnection, onCommitContentListener);

        /// <summary>The keyboard's rich content (a GIF or image) arrives through CommitContent.</summary>
        internal sealed class Wrapper : Java.Lang.Object, IInputConnection
        {
            private readonly IInputConnection _inner;
            public Wrapper(IInputConnection inner, IOnCommitContentListener listener) { _inner = inner; Listener = listener; }
            public IOnCommitContentListener Listener { get; }
            public bool CommitText(Java.Lang.ICharSequence text, int newCursorPosition) => _inner?.CommitText(text, newCursorPosition) ?? true;
            public bool CommitContent(InputContentInfoCompat info, int flags) => Listener.OnCommitContent(info, flags, null);
        }
    }

    public class InputContentInfoCompat : Java.Lang.Object
    {
        public InputContentInfoCompat(Android.Net.Uri contentUri, ClipDescription description, Android.Net.Uri linkUri)
        {
            ContentUri = contentUri; Description = description; LinkUri = linkUri;
        }

        public Android.Net.Uri ContentUri { get; }
        public ClipDescription Description { get; }
        public Android.Net.Uri LinkUri { get; }
        /// <summary>
        /// This stub does nothing here or in ReleasePermission. Android grants and then revokes
        /// temporary read access to the content URI.
        /// </summary>
        public void RequestPermission() { }
        public void ReleasePermission() { }
    }
}
