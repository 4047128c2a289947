// Android stand-in: Application, Service, the manifest attributes, notifications and pending intents.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.StandIn;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        public Application() { Current ??= this; }
        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { Current ??= this; }

        internal static Application Current { get; set; }

        /// <summary>The application context.</summary>
        public static Context Context => Current ?? (Context)AndroidDevice.FallbackContext;

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
        public virtual void OnLowMemory() { }

        private readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Add(callback);
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Remove(callback);
        internal IEnumerable<IActivityLifecycleCallbacks> LifecycleCallbacks => _callbacks.ToArray();

        public interface IActivityLifecycleCallbacks : Android.Runtime.IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }
    }

    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public abstract class Service : ContextWrapper
    {
        protected Service() { }
        protected Service(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public abstract IBinder OnBind(Intent intent);
        public virtual void OnDestroy() { }
        /// <summary>
        /// Does nothing here; on Android StopSelf stops the service.
        /// </summary>
        public void StopSelf() { }
    }

    // ---- manifest attributes ----

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public bool Exported { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public Android.Views.SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public bool AllowBackup { get; set; }
        public bool Debuggable { get; set; }
        public bool LargeHeap { get; set; }
        public bool UsesCleartextTraffic { get; set; }
        public bool SupportsRtl { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public ServiceAttribute() { }
        public bool Exported { get; set; }
        public bool Enabled { get; set; } = true;
        public string Name { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string DataMimeType { get; set; }
        public int Priority { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Value { get; set; }
        public string Resource { get; set; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class UsesPermissionAttribute : Attribute
    {
        public UsesPermissionAttribute() { }
        public UsesPermissionAttribute(string name) { Name = name; }
        public string Name { get; set; }
    }

    // ---- notifications ----

    public enum NotificationImportance { Unspecified = -1000, None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    public class Notification : Java.Lang.Object
    {
        internal Notification(string title, string text, string channelId) { Title = title; Text = text; ChannelId = channelId; }
        internal string Title { get; }
        internal string Text { get; }
        internal string ChannelId { get; }
        public override string ToString() => Title + " — " + Text;
    }

    /// <summary>Notifications are written to the device log.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        internal NotificationManager() { }
        /// <summary>
        /// Only logs the channel and stores nothing; on Android the channel is registered with the
        /// system.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel) => AndroidDevice.Log("NotificationManager", "channel " + channel.Id + " (" + channel.Name + ")");
        public void Notify(int id, Notification notification) => AndroidDevice.Notify(id, notification);
        /// <summary>
        /// The tag is ignored, so only the id identifies the notification; on Android the tag and
        /// id together do.
        /// </summary>
        public void Notify(string tag, int id, Notification notification) => AndroidDevice.Notify(id, notification);
        /// <summary>
        /// Does nothing here; on Android Cancel removes the shown notification with this id.
        /// </summary>
        public void Cancel(int id) { }
        /// <summary>
        /// Does nothing here; on Android CancelAll removes every notification the app has shown.
        /// </summary>
        public void CancelAll() { }
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 1073741824, NoCreate = 536870912, CancelCurrent = 268435456, UpdateCurrent = 134217728, Immutable = 67108864 }

    public sealed class PendingIntent : Java.Lang.Object
    {
        private PendingIntent(Intent intent) { Intent = intent; }
        internal Intent Intent { get; }
        /// <summary>
        /// The context, request code and flags are ignored, and each call wraps the intent in a new
        /// object; on Android matching pending intents are reused, and the flags decide whether an
        /// existing one is updated, cancelled or returned.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
}
