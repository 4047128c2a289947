// Android stand-in: the phone's system side: app start, other apps (intents), broadcasts, services, toasts, notifications.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views.InputMethods;

namespace Android.StandIn
{
    /// <summary>A request to another app that waits for the user (a file to pick, a photo to take).</summary>
    public sealed class PendingRequest
    {
        internal PendingRequest(string kind, Intent intent, Activity activity, int requestCode, Android.Support.V4.App.Fragment fragment)
        {
            Kind = kind; Intent = intent; Activity = activity; RequestCode = requestCode; Fragment = fragment;
        }

        /// <summary>"file" (pick a document or image) or "camera" (take a photo).</summary>
        public string Kind { get; }
        public Intent Intent { get; }
        internal Activity Activity { get; }
        internal int RequestCode { get; }
        internal Android.Support.V4.App.Fragment Fragment { get; }
    }

    /// <summary>
    /// The phone around the app. The host registers the app (its assembly, generated Resource class and Resources
    /// folder), launches it, and reads what the system shows besides the app's own views (toasts, events).
    /// </summary>
    public static class AndroidDevice
    {
        private static readonly object Lock = new object();
        private static readonly List<Dialog> ShowingDialogs = new List<Dialog>();
        private static readonly List<string> PendingToasts = new List<string>();
        private static readonly List<string> PendingEvents = new List<string>();
        private static readonly List<(Context Owner, BroadcastReceiver Receiver, IntentFilter Filter)> Receivers = new List<(Context, BroadcastReceiver, IntentFilter)>();
        private static readonly Dictionary<Type, Android.App.Service> Services = new Dictionary<Type, Android.App.Service>();
        private static string _packageName;
        private static string _pushToken;
        private static Context _fallback;

        /// <summary>The device's data folder: ZALMEREX_DEVICE_DATA, or zalmerex-device in the temp folder (as Xamarin.Essentials' stand-in).</summary>
        public static string DataFolder
        {
            get
            {
                var folder = System.Environment.GetEnvironmentVariable("ZALMEREX_DEVICE_DATA");
                if (string.IsNullOrWhiteSpace(folder)) folder = Path.Combine(Path.GetTempPath(), "zalmerex-device");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        internal static string StorageFolder(string sub)
        {
            var path = Path.Combine(DataFolder, sub);
            Directory.CreateDirectory(path);
            return path;
        }

        public static Assembly AppAssembly { get; private set; }

        public static string PackageName
        {
            get => _packageName ?? (AppAssembly?.GetName().Name ?? "app").ToLowerInvariant();
            set => _packageName = value;
        }

        /// <summary>The device's push token: stable for its data folder (FirebaseInstanceId.Instance.Token).</summary>
        public static string PushToken
        {
            get
            {
                if (_pushToken != null) return _pushToken;
                var hash = SHA256.HashData(Encoding.UTF8.GetBytes(Path.GetFullPath(DataFolder)));
                return _pushToken = "standin-" + Convert.ToHexString(hash).Substring(0, 32).ToLowerInvariant();
            }
            set => _pushToken = value;
        }

        internal static Context FallbackContext => _fallback ??= new ContextWrapper(null);

        // ---- registering and launching the app ----

        /// <summary>
        /// Registers the app: its assembly, the generated Resource class found in it, and its Resources folder
        /// (default: the "Resources" folder next to the assembly). The package name comes from an AndroidManifest.xml
        /// beside that folder when there is one (Resource.targets copies Properties/AndroidManifest.xml there).
        /// </summary>
        public static void Register(Assembly app, string resourcesDirectory = null)
        {
            AppAssembly = app;
            var dir = resourcesDirectory ?? Path.Combine(Path.GetDirectoryName(app.Location) ?? AppContext.BaseDirectory, "Resources");
            AppResources.Register(AppResources.FindResourceClass(app), dir);
            var manifest = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dir)) ?? "", "AndroidManifest.xml");
            if (_packageName == null && File.Exists(manifest))
            {
                try { _packageName = (string)System.Xml.Linq.XDocument.Load(manifest).Root?.Attribute("package"); }
                catch (System.Xml.XmlException) { }
            }
            HttpWatch.EnsureStarted();
        }

        private static IEnumerable<Type> AppTypes()
        {
            if (AppAssembly == null) return Enumerable.Empty<Type>();
            try { return AppAssembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>The [Application] class (an Application subclass), or null.</summary>
        public static Type FindApplicationClass() => AppTypes().FirstOrDefault(t => !t.IsAbstract && typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null)
            ?? AppTypes().FirstOrDefault(t => !t.IsAbstract && typeof(Application).IsAssignableFrom(t));

        /// <summary>The activity with [Activity(MainLauncher = true)], or null.</summary>
        public static Type FindMainLauncher() => AppTypes().FirstOrDefault(t => !t.IsAbstract && typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

        /// <summary>
        /// Ends the running app as if its process were killed: activities destroyed, dialogs, receivers, services,
        /// toasts and pending requests dropped, the Application forgotten (the next Launch creates a new one).
        /// Static fields of the app's own classes keep their values (one .NET process plays every app start).
        /// </summary>
        public static void Reset()
        {
            MainThread.Current.Invoke(() =>
            {
                ActivityManager.DestroyAll();
                foreach (var d in Dialogs) d.Dismiss();
                lock (Lock)
                {
                    ShowingDialogs.Clear();
                    PendingToasts.Clear();
                    PendingEvents.Clear();
                    Receivers.Clear();
                    Services.Clear();
                }
                PendingRequest = null;
                Android.Views.FocusTracker.Reset();
                Application.Current = null;
            });
        }

        /// <summary>Starts the app as Android does: the Application (OnCreate), then the main launcher activity. Runs on the main thread.</summary>
        public static void Launch()
        {
            MainThread.Current.Invoke(() =>
            {
                var appType = FindApplicationClass();
                if (appType != null && Application.Current == null)
                {
                    var ctor = appType.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(IntPtr), typeof(Android.Runtime.JniHandleOwnership) }, null);
                    var app = ctor != null
                        ? (Application)ctor.Invoke(new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer })
                        : (Application)Activator.CreateInstance(appType, true);
                    Application.Current = app;
                    app.OnCreate();
                }
                else if (Application.Current == null)
                {
                    Application.Current = new Application();
                }
                var main = FindMainLauncher() ?? throw new InvalidOperationException("The app has no activity with [Activity(MainLauncher = true)]");
                var intent = new Intent(Intent.ActionMain) { ComponentType = main };
                intent.AddCategory(Intent.CategoryLauncher);
                ActivityManager.Start(main, intent, null, -1);
            });
        }

        // ---- what the screen shows besides the views ----

        public static IReadOnlyList<Activity> Activities => ActivityManager.Stack;
        public static Activity TopActivity => ActivityManager.Top;

        /// <summary>The dialogs showing, bottom to top.</summary>
        public static IReadOnlyList<Dialog> Dialogs { get { lock (Lock) return ShowingDialogs.ToArray(); } }

        internal static void DialogShown(Dialog dialog) { lock (Lock) { ShowingDialogs.Remove(dialog); ShowingDialogs.Add(dialog); } }
        internal static void DialogHidden(Dialog dialog) { lock (Lock) ShowingDialogs.Remove(dialog); }

        internal static void ShowToast(string text)
        {
            lock (Lock) PendingToasts.Add(text ?? "");
            DeviceLog.Write("Toast", text);
        }

        /// <summary>The toasts shown since the last call (they vanish once printed).</summary>
        public static IReadOnlyList<string> TakeToasts() { lock (Lock) { var t = PendingToasts.ToArray(); PendingToasts.Clear(); return t; } }

        /// <summary>System events since the last call: intents to other apps, notifications, pending requests.</summary>
        public static IReadOnlyList<string> TakeEvents() { lock (Lock) { var t = PendingEvents.ToArray(); PendingEvents.Clear(); return t; } }

        internal static void Log(string tag, string message) => DeviceLog.Write(tag, message);

        private static void Event(string tag, string message)
        {
            lock (Lock) PendingEvents.Add(message);
            DeviceLog.Write(tag, message);
        }

        internal static void Notify(int id, Notification notification) => Event("NotificationManager", "notification #" + id + ": " + notification);

        // ---- activities and other apps ----

        public static PendingRequest PendingRequest { get; private set; }

        internal static void StartActivity(Context from, Intent intent, int requestCode, Android.Support.V4.App.Fragment fragment)
        {
            if (intent == null) throw new Java.Lang.IllegalArgumentException("intent is null");
            var caller = from as Activity ?? fragment?.Activity;
            if (intent.ComponentType != null && typeof(Activity).IsAssignableFrom(intent.ComponentType))
            {
                ActivityManager.Start(intent.ComponentType, intent, caller, requestCode);
                return;
            }
            var target = intent;
            if (intent.Action == Intent.ActionChooser && intent.GetParcelableExtra(Intent.ExtraIntent) is Intent inner) target = inner;
            var kind = target.Action == Intent.ActionGetContent || target.Action == Intent.ActionOpenDocument || target.Action == Intent.ActionPick ? "file"
                : target.Action == Android.Provider.MediaStore.ActionImageCapture ? "camera" : null;
            if (kind != null && requestCode >= 0 && caller != null)
            {
                PendingRequest = new PendingRequest(kind, target, caller, requestCode, fragment);
                Event("ActivityManager", "waiting for a " + (kind == "file" ? "file to pick" : "photo") + " (answer with: file PATH): " + intent);
                return;
            }
            if (target.Data?.Scheme == "content" || target.Data?.Scheme == "file")
                Event("ActivityManager", "open in other app: " + ContentResolver.FilePath(target.Data) + " (" + (target.Type ?? "?") + ") " + intent);
            else
                Event("ActivityManager", "start other app: " + intent);
        }

        /// <summary>Answers the pending request with a file (a picked document, or the photo taken); null cancels it. Main thread.</summary>
        public static bool AnswerPendingRequest(string filePath)
        {
            var request = PendingRequest;
            if (request == null) return false;
            PendingRequest = null;
            if (filePath == null)
            {
                request.Activity.DeliverActivityResult(request.RequestCode, Result.Canceled, null, request.Fragment);
                return true;
            }
            var full = Path.GetFullPath(filePath);
            if (!File.Exists(full)) throw new FileNotFoundException("no such file", full);
            Intent data;
            if (request.Kind == "camera")
            {
                var output = request.Intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri;
                var outputPath = ContentResolver.FilePath(output);
                if (outputPath != null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(outputPath));
                    File.Copy(full, outputPath, true);
                }
                data = outputPath == null ? new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(full))) : null;
            }
            else
            {
                data = new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(full)));
                data.Type = ContentResolver.Instance.GetType(data.Data);
            }
            request.Activity.DeliverActivityResult(request.RequestCode, Result.Ok, data, request.Fragment);
            return true;
        }

        // ---- broadcasts ----

        internal static void RegisterReceiver(Context owner, BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (Lock) Receivers.Add((owner, receiver, filter));
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (Lock) Receivers.RemoveAll(r => r.Receiver == receiver);
        }

        /// <summary>Delivers to the registered receivers whose filter has the action, on the main thread.</summary>
        internal static void SendBroadcast(Context from, Intent intent)
        {
            List<(Context Owner, BroadcastReceiver Receiver, IntentFilter Filter)> matches;
            lock (Lock) matches = Receivers.Where(r => r.Filter != null && r.Filter.HasAction(intent.Action)).ToList();
            DeviceLog.Write("ActivityManager", "broadcast " + intent + " to " + matches.Count + " receiver(s)");
            foreach (var m in matches)
            {
                var context = m.Owner ?? Application.Context;
                MainThread.Current.Post(() => m.Receiver.OnReceive(context, intent));
            }
        }

        // ---- services ----

        internal static Java.Lang.Object GetSystemService(Context context, string name)
        {
            switch (name)
            {
                case Context.InputMethodService: return new InputMethodManager();
                case Context.NotificationService: return new NotificationManager();
                case Context.LayoutInflaterService: return Android.Views.LayoutInflater.From(context);
                default: return null;
            }
        }

        /// <summary>
        /// A push message arrives: the app's FirebaseMessagingService subclass (created once, OnCreate) gets
        /// OnMessageReceived on a worker thread, as on Android. Returns false when the app has no such service.
        /// </summary>
        public static bool DeliverPush(string title, string body, IDictionary<string, string> data = null)
        {
            var type = AppTypes().FirstOrDefault(t => !t.IsAbstract && typeof(Firebase.Messaging.FirebaseMessagingService).IsAssignableFrom(t));
            if (type == null) return false;
            Android.App.Service service;
            lock (Lock)
            {
                if (!Services.TryGetValue(type, out service))
                {
                    service = (Android.App.Service)Activator.CreateInstance(type, true);
                    Services[type] = service;
                    MainThread.Current.Invoke(service.OnCreate);
                }
            }
            var message = new Firebase.Messaging.RemoteMessage(title, body, data);
            DeviceLog.Write("FirebaseMessaging", "message: " + title + " | " + body);
            Task.Run(() => ((Firebase.Messaging.FirebaseMessagingService)service).OnMessageReceived(message)).GetAwaiter().GetResult();
            return true;
        }
    }
}

namespace Android.Util
{
    public class AndroidRuntimeException : Java.Lang.RuntimeException
    {
        public AndroidRuntimeException(string message) : base(message) { }
    }
}
