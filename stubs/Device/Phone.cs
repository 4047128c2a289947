// Device, the stand-in for the phone: starts the app on the Android stand-in and runs the user's commands, answering with the screen as text.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.StandIn;

namespace Device
{
    /// <summary>
    /// The phone. Start() launches the app as Android does; Do(command) acts like the user, waits until the app is
    /// idle (main thread done, no HTTP request in flight) and returns the screen. The console program and the tests use it.
    /// Commands: tap ID [ITEM | X Y] | type ID TEXT | enter ID | select ID N | menu ID | back | swipe ID [ITEM] | scan TEXT |
    /// push TITLE | BODY | file PATH | screen | wait | log [N]. ID is an id name (or a shown text); ID#N is ID inside list item N.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        private readonly Assembly _app;
        private readonly string _resourcesDirectory;
        private readonly ConcurrentQueue<string> _camera = new ConcurrentQueue<string>();
        private readonly List<Exception> _crashes = new List<Exception>();
        private int _reportedCrashes;

        /// <summary>A phone for <paramref name="app"/> (default: the app assembly found next to this program).</summary>
        public Phone(Assembly app = null, string resourcesDirectory = null)
        {
            _app = app ?? FindApp() ?? throw new InvalidOperationException("no app found: no assembly here has an [Activity(MainLauncher = true)]");
            _resourcesDirectory = resourcesDirectory;
        }

        /// <summary>How long a command may keep the app busy before the screen is printed anyway.</summary>
        public TimeSpan IdleTimeout { get; set; } = TimeSpan.FromSeconds(30);

        public Assembly App => _app;
        public IReadOnlyList<string> Log => DeviceLog.Lines;
        public IReadOnlyList<Exception> Crashes { get { lock (_crashes) return _crashes.ToArray(); } }

        /// <summary>The assembly with a MainLauncher activity among the assemblies next to this program.</summary>
        public static Assembly FindApp()
        {
            var standIn = typeof(AndroidDevice).Assembly.GetName().Name;
            foreach (var path in Directory.GetFiles(AppContext.BaseDirectory, "*.dll").OrderBy(p => p, StringComparer.Ordinal))
            {
                Assembly assembly;
                try
                {
                    var name = AssemblyName.GetAssemblyName(path);
                    if (name.Name == standIn || name.Name.StartsWith("System.", StringComparison.Ordinal) || name.Name.StartsWith("Microsoft.", StringComparison.Ordinal)) continue;
                    assembly = Assembly.Load(name);
                    if (!assembly.GetReferencedAssemblies().Any(r => r.Name == standIn)) continue;
                }
                catch (BadImageFormatException) { continue; }
                catch (FileLoadException) { continue; }
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                if (types.Any(t => typeof(Android.App.Activity).IsAssignableFrom(t) && t.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true))
                    return assembly;
            }
            return null;
        }

        private void OnCrash(Exception e)
        {
            lock (_crashes) _crashes.Add(e);
        }

        /// <summary>
        /// Starts the app (Application.OnCreate, then the main activity) and returns the first screen.
        /// An app started before in this process is ended first (one phone at a time per process).
        /// </summary>
        public string Start()
        {
            AndroidDevice.Reset();
            MainThread.Current.Crashed -= OnCrash;
            MainThread.Current.Crashed += OnCrash;
            // The camera of ZXing.Mobile's stand-in reads what the last `scan` put in front of it.
            ZXing.Mobile.CameraStandIn.ReadBarcode = () => _camera.TryDequeue(out var text) ? text : null;
            // The app's home is the device's data folder, as its own folder is on Android: SpecialFolder.Personal (where it keeps its database) is made in it.
            Environment.SetEnvironmentVariable("HOME", AndroidDevice.DataFolder);
            Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
            AndroidDevice.Register(_app, _resourcesDirectory);
            var output = new StringBuilder();
            try
            {
                AndroidDevice.Launch();
            }
            catch (Exception e)
            {
                // Recorded and reported with the first screen, and the phone stays usable; on
                // Android an unhandled exception during launch ends the app's process.
                lock (_crashes) _crashes.Add(e);
            }
            return Finish(output);
        }

        /// <summary>Ends the app (as if its process were killed).</summary>
        public void Dispose()
        {
            MainThread.Current.Crashed -= OnCrash;
            AndroidDevice.Reset();
        }

        /// <summary>Runs one command line and returns what the screen shows afterwards (with a line of explanation when nothing happened).</summary>
        public string Do(string command)
        {
            var output = new StringBuilder();
            var message = Run((command ?? "").Trim());
            if (message != null) output.AppendLine("! " + message);
            return Finish(output);
        }

        /// <summary>The screen now (after waiting for the app to be idle).</summary>
        public string Screen() => Finish(new StringBuilder());

        /// <summary>Waits until the app is idle; false when it is still busy after IdleTimeout.</summary>
        public bool WaitIdle() => MainThread.Current.WaitIdle(IdleTimeout);

        private string Finish(StringBuilder output)
        {
            if (!WaitIdle()) output.AppendLine("! still busy after " + IdleTimeout.TotalSeconds + " s: " + MainThread.Current.BusyReason);
            lock (_crashes)
            {
                for (; _reportedCrashes < _crashes.Count; _reportedCrashes++)
                {
                    var e = _crashes[_reportedCrashes];
                    output.AppendLine("!! the app crashed: " + e.GetType().FullName + ": " + e.Message);
                    var at = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
                    if (at != null) output.AppendLine("!!   " + at);
                }
            }
            output.Append(Android.StandIn.Screen.Render());
            foreach (var toast in AndroidDevice.TakeToasts()) output.AppendLine("toast: " + toast);
            foreach (var e in AndroidDevice.TakeEvents()) output.AppendLine("> " + e);
            return output.ToString();
        }

        private string Run(string line)
        {
            if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) return null;
            var space = line.IndexOf(' ');
            var verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                switch (verb)
                {
                    case "tap":
                    {
                        var (id, item) = Target(First(rest, out var after));
                        var point = after.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        if (id != null && point.Length == 2 && int.TryParse(point[0], out var x) && int.TryParse(point[1], out var y)) return Touch.TapAt(id, x, y);
                        if (after.Length > 0) { if (!int.TryParse(after, out var n)) return "usage: tap ID [ITEM | X Y]"; item = n; }
                        return id == null ? "usage: tap ID [ITEM | X Y]" : Touch.Tap(id, item);
                    }
                    case "type":
                    {
                        var (id, item) = Target(First(rest, out var text));
                        return id == null ? "usage: type ID TEXT" : Touch.Type(id, text, item);
                    }
                    case "enter":
                    {
                        var (id, item) = Target(First(rest, out _));
                        return id == null ? "usage: enter ID" : Touch.Enter(id, item);
                    }
                    case "select":
                    {
                        var (id, item) = Target(First(rest, out var n));
                        return id == null || !int.TryParse(n, out var position) ? "usage: select ID N" : Touch.Select(id, position, item);
                    }
                    case "swipe":
                    {
                        var (id, item) = Target(First(rest, out var after));
                        if (after.Length > 0 && int.TryParse(after, out var n)) item = n;
                        return id == null ? "usage: swipe ID [ITEM]" : Touch.Swipe(id, item);
                    }
                    case "menu":
                        return rest.Length == 0 ? "usage: menu ID" : Touch.Menu(rest);
                    case "back":
                        return Touch.Back();
                    case "scan":
                        // The camera now sees this barcode: the app's next scan reads it.
                        _camera.Enqueue(rest);
                        return null;
                    case "push":
                    {
                        var bar = rest.IndexOf('|');
                        var title = (bar < 0 ? rest : rest.Substring(0, bar)).Trim();
                        var body = bar < 0 ? "" : rest.Substring(bar + 1).Trim();
                        return AndroidDevice.DeliverPush(title, body) ? null : "the app has no FirebaseMessagingService";
                    }
                    case "file":
                        return Touch.File(rest.Length == 0 ? null : rest);
                    case "screen":
                    case "wait":
                        return null;
                    case "log":
                    {
                        var count = int.TryParse(rest, out var n) ? n : 20;
                        var lines = DeviceLog.Lines;
                        return "log:\n" + string.Join("\n", lines.Skip(Math.Max(0, lines.Count - count)).Select(l => "  " + l));
                    }
                    default:
                        return "unknown command '" + verb + "' (tap, type, enter, select, menu, back, swipe, scan, push, file, screen, log, quit)";
                }
            }
            catch (Exception e)
            {
                // A command that throws is reported as a crash with the next screen, and the app
                // keeps running; on Android an unhandled exception ends the process.
                lock (_crashes) _crashes.Add(e);
                return null;
            }
        }

        private static string First(string text, out string rest)
        {
            var space = text.IndexOf(' ');
            rest = space < 0 ? "" : text.Substring(space + 1).Trim();
            return space < 0 ? text : text.Substring(0, space);
        }

        /// <summary>"ID" or "ID#N" (the view ID inside list item N).</summary>
        private static (string Id, int? Item) Target(string token)
        {
            if (string.IsNullOrEmpty(token)) return (null, null);
            var hash = token.LastIndexOf('#');
            if (hash > 0 && int.TryParse(token.Substring(hash + 1), out var item)) return (token.Substring(0, hash), item);
            return (token, null);
        }
    }
}
