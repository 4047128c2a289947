// Android stand-in: Android.Content (Context, Intent, broadcasts, ContentResolver) and Android.Content.PM.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content.Res;
using Android.OS;
using Android.StandIn;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string LayoutInflaterService = "layout_inflater";
        public const string ConnectivityService = "connectivity";
        public const string ClipboardService = "clipboard";
        public const string WindowService = "window";
        public const string LocationService = "location";

        protected Context() { }

        public virtual Resources Resources => Resources.App;
        public virtual Context ApplicationContext => (Context)Android.App.Application.Current ?? this;
        public virtual string PackageName => AndroidDevice.PackageName;
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual Java.IO.File FilesDir => new Java.IO.File(AndroidDevice.StorageFolder("files"));
        public virtual Java.IO.File CacheDir => new Java.IO.File(AndroidDevice.StorageFolder("cache"));
        public virtual Java.IO.File GetExternalFilesDir(string type) => new Java.IO.File(AndroidDevice.StorageFolder(Path.Combine("sdcard", "Android", "data", PackageName, "files", type ?? "")));
        public virtual AssetManager Assets => AssetManager.Instance;
        public virtual Resources.Theme Theme => Resources.App.AppTheme;
        public virtual Java.Lang.Object GetSystemService(string name) => AndroidDevice.GetSystemService(this, name);
        public virtual void StartActivity(Intent intent) => AndroidDevice.StartActivity(this, intent, -1, null);
        public virtual void SendBroadcast(Intent intent) => AndroidDevice.SendBroadcast(this, intent);
        /// <summary>
        /// Always returns null, where Android returns the current sticky broadcast matching the
        /// filter, if any.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { AndroidDevice.RegisterReceiver(this, receiver, filter); return null; }
        /// <summary>
        /// The flags are dropped, unlike Android, which uses them to decide whether other apps may
        /// send to the receiver.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter, ReceiverFlags flags) => RegisterReceiver(receiver, filter);
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => AndroidDevice.UnregisterReceiver(receiver);
        /// <summary>
        /// Returns this context unchanged, unlike Android, which returns a new context whose
        /// resources use the given configuration.
        /// </summary>
        public virtual Context CreateConfigurationContext(Configuration overrideConfiguration) => this;
        /// <summary>
        /// Only logs and returns null; Android starts the service and returns its ComponentName.
        /// </summary>
        public virtual ComponentName StartService(Intent service) { AndroidDevice.Log("ActivityManager", "startService " + service); return null; }

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public TypedArray ObtainStyledAttributes(int[] attrs) => Theme.ObtainStyledAttributes(attrs);
        public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs) => new TypedArray(set, attrs);
        /// <summary>
        /// defStyleAttr and defStyleRes are ignored and, unlike Android, the theme supplies no
        /// values for attributes missing from the set.
        /// </summary>
        public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(set, attrs);
    }

    /// <summary>
    /// Unlike Android, the wrapper forwards no calls to its base context; every member behaves as a
    /// plain Context.
    /// </summary>
    public class ContextWrapper : Context
    {
        private readonly Context _base;
        public ContextWrapper(Context baseContext) { _base = baseContext; }
        protected ContextWrapper() { }
        /// <summary>
        /// Falls back to this when there is no base, where Android returns null.
        /// </summary>
        public Context BaseContext => _base ?? this;
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Type type) { ClassName = type?.FullName; PackageName = context?.PackageName; }
        public string ClassName { get; }
        public string PackageName { get; }
    }

    [Flags]
    public enum ReceiverFlags { Exported = 2, NotExported = 4 }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1,
        GrantWriteUriPermission = 2,
        NoHistory = 1073741824,
        SingleTop = 536870912,
        NewTask = 268435456,
        ClearTop = 67108864,
        ClearTask = 32768,
        ReorderToFront = 131072,
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraInitialIntents = "android.intent.extra.INITIAL_INTENTS";

        private readonly List<string> _categories = new List<string>();
        private Bundle _extras;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { ComponentType = type; }
        public Intent(Intent other)
        {
            if (other == null) return;
            // Package is not copied, unlike Android's copy constructor.
            Action = other.Action; Data = other.Data; Type = other.Type; Flags = other.Flags; ComponentType = other.ComponentType;
            _categories.AddRange(other._categories);
            if (other._extras != null) _extras = new Bundle(other._extras);
        }

        /// <summary>The activity or service class named by Intent(Context, Type) (stand-in only).</summary>
        public Type ComponentType { get; set; }

        public virtual string Action { get; set; }
        public virtual Android.Net.Uri Data { get; set; }
        public virtual string Type { get; set; }
        public virtual ActivityFlags Flags { get; set; }
        public virtual ICollection<string> Categories => _categories;
        public virtual Bundle Extras => _extras;
        public virtual string Package { get; set; }

        private Bundle ExtrasForWrite => _extras ??= new Bundle();

        public virtual Intent SetAction(string action) { Action = action; return this; }
        public virtual Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public virtual Intent SetType(string type) { Type = type; return this; }
        public virtual Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public virtual Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public virtual Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public virtual Intent AddCategory(string category) { _categories.Add(category); return this; }
        public virtual Intent SetPackage(string packageName) { Package = packageName; return this; }
        public virtual Intent SetClass(Context packageContext, Type type) { ComponentType = type; return this; }

        public virtual Intent PutExtra(string name, string value) { ExtrasForWrite.PutString(name, value); return this; }
        public virtual Intent PutExtra(string name, string[] value) { ExtrasForWrite.PutStringArray(name, value); return this; }
        public virtual Intent PutExtra(string name, int value) { ExtrasForWrite.PutInt(name, value); return this; }
        public virtual Intent PutExtra(string name, long value) { ExtrasForWrite.PutLong(name, value); return this; }
        public virtual Intent PutExtra(string name, bool value) { ExtrasForWrite.PutBoolean(name, value); return this; }
        public virtual Intent PutExtra(string name, double value) { ExtrasForWrite.PutDouble(name, value); return this; }
        public virtual Intent PutExtra(string name, IParcelable value) { ExtrasForWrite.PutParcelable(name, value); return this; }
        public virtual Intent PutExtra(string name, IParcelable[] value) { ExtrasForWrite.PutSerializable(name, Java.Lang.Object.Box(value)); return this; }
        public virtual Intent PutExtra(string name, Bundle value) { ExtrasForWrite.PutBundle(name, value); return this; }
        public virtual Intent PutExtras(Bundle extras) { ExtrasForWrite.PutAll(extras); return this; }

        public virtual void RemoveExtra(string name) => _extras?.Remove(name);
        public virtual bool HasExtra(string name) => _extras != null && _extras.ContainsKey(name);
        public virtual string GetStringExtra(string name) => _extras?.GetString(name);
        public virtual string[] GetStringArrayExtra(string name) => _extras?.GetStringArray(name);
        public virtual int GetIntExtra(string name, int defaultValue) => _extras == null ? defaultValue : _extras.GetInt(name, defaultValue);
        public virtual long GetLongExtra(string name, long defaultValue) => _extras == null ? defaultValue : _extras.GetLong(name, defaultValue);
        public virtual bool GetBooleanExtra(string name, bool defaultValue) => _extras == null ? defaultValue : _extras.GetBoolean(name, defaultValue);
        public virtual Java.Lang.Object GetParcelableExtra(string name) => _extras?.GetParcelable(name);
        public virtual Bundle GetBundleExtra(string name) => _extras?.GetBundle(name);

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            if (title != null) chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        public static Intent CreateChooser(Intent target, Java.Lang.ICharSequence title) => CreateChooser(target, title?.ToString());

        /// <summary>One line for the device log: action, data, type, class, categories and extras.</summary>
        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (_categories.Count > 0) parts.Add("cat=[" + string.Join(",", _categories) + "]");
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (ComponentType != null) parts.Add("cmp=" + ComponentType.FullName);
            if (Flags != 0) parts.Add("flg=" + Flags);
            if (_extras != null && !_extras.IsEmpty)
                parts.Add("extras={" + string.Join(", ", _extras.Entries.Select(kv => kv.Key + "=" + FormatExtra(kv.Value))) + "}");
            return "Intent { " + string.Join(" ", parts) + " }";
        }

        private static string FormatExtra(object value)
        {
            if (value is string[] array) return "[" + string.Join(",", array) + "]";
            return value?.ToString() ?? "null";
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> _actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { AddAction(action); }
        public void AddAction(string action) { if (action != null) _actions.Add(action); }
        public bool HasAction(string action) => _actions.Contains(action);
        public IEnumerable<string> Actions => _actions;
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnDismissListener : Android.Runtime.IJavaObject { void OnDismiss(IDialogInterface dialog); }
    public interface IDialogInterfaceOnCancelListener : Android.Runtime.IJavaObject { void OnCancel(IDialogInterface dialog); }
    public interface IDialogInterfaceOnClickListener : Android.Runtime.IJavaObject { void OnClick(IDialogInterface dialog, int which); }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public static class DialogButtonType
    {
        public const int Positive = -1;
        public const int Negative = -2;
        public const int Neutral = -3;
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException() { }
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class ClipDescription : Java.Lang.Object
    {
        private readonly string[] _mimeTypes;
        public ClipDescription(string label, string[] mimeTypes) { Label = label; _mimeTypes = mimeTypes ?? Array.Empty<string>(); }
        public string Label { get; }
        public int MimeTypeCount => _mimeTypes.Length;
        public string GetMimeType(int index) => _mimeTypes[index];

        public bool HasMimeType(string mimeType)
        {
            foreach (var m in _mimeTypes)
            {
                if (string.Equals(m, mimeType, StringComparison.OrdinalIgnoreCase)) return true;
                if (mimeType.EndsWith("/*", StringComparison.Ordinal) && m.StartsWith(mimeType.Substring(0, mimeType.Length - 1), StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }
    }

    /// <summary>Resolves file:// and the stand-in's FileProvider content:// URIs to files on the host.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
        internal ContentResolver() { }

        internal static string FilePath(Android.Net.Uri uri)
        {
            if (uri == null) return null;
            if (uri.Scheme == "file") return uri.Path;
            if (uri.Scheme == "content" && uri.Path != null && uri.Path.StartsWith("/root/", StringComparison.Ordinal)) return uri.Path.Substring(5);
            return uri.Path;
        }

        public string GetType(Android.Net.Uri uri)
        {
            var path = FilePath(uri);
            return path == null ? null : Android.Webkit.MimeTypeMap.MimeTypeOfExtension(Path.GetExtension(path).TrimStart('.'));
        }

        /// <summary>
        /// These open the host file directly and fail with .NET exceptions, where Android throws
        /// FileNotFoundException from the provider.
        /// </summary>
        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(FilePath(uri));
        public Stream OpenOutputStream(Android.Net.Uri uri) => File.Create(FilePath(uri));

        public AssetFileDescriptor OpenAssetFileDescriptor(Android.Net.Uri uri, string mode)
        {
            var path = FilePath(uri);
            if (path == null || !File.Exists(path)) throw new Java.IO.FileNotFoundException(uri?.ToString());
            return new AssetFileDescriptor(new Java.IO.FileDescriptor(path));
        }

        /// <summary>Answers the "_data" (file path) and "_display_name" columns for a file or content URI.</summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var path = FilePath(uri);
            if (path == null) return null;
            // Projection, selection and sort order are ignored: the cursor always holds one row
            // with these three columns, where Android returns the requested columns from the
            // provider.
            return new Android.Database.ListCursor(new[] { "_data", "_display_name", "_size" },
                new[] { new[] { path, Path.GetFileName(path), File.Exists(path) ? new FileInfo(path).Length.ToString() : "0" } });
        }
    }

    public static class ContentUris
    {
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id)
            => Android.Net.Uri.Parse(contentUri.ToString().TrimEnd('/') + "/" + id);

        /// <summary>
        /// A last segment that is not a number gives -1, where Android throws
        /// NumberFormatException.
        /// </summary>
        public static long ParseId(Android.Net.Uri uri) => long.TryParse(uri?.LastPathSegment, out var id) ? id : -1;
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024, Keyboard = 16, KeyboardHidden = 32, Locale = 4, UiMode = 512 }
}
