// Android stand-in: the activity stack and the lifecycle calls in Android's order; the options menu; layout passes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Views;

namespace Android.StandIn
{
    internal static class ActivityManager
    {
        private static readonly List<Activity> Activities = new List<Activity>();

        public static IReadOnlyList<Activity> Stack => Activities.ToArray();
        public static Activity Top => Activities.LastOrDefault(a => a.State >= 0 && !a.IsFinishing) ?? Activities.LastOrDefault();

        private static void Callbacks(Action<Application.IActivityLifecycleCallbacks> call)
        {
            var app = Application.Current;
            if (app == null) return;
            foreach (var c in app.LifecycleCallbacks) call(c);
        }

        private static FragmentManager Fragments(Activity a) => (a as FragmentActivity)?.FragmentsIfAny;

        /// <summary>Creates the activity and brings it to the front: OnCreate, OnStart, OnPostCreate, OnResume (the previous one pauses, then stops).</summary>
        public static void Start(Type type, Intent intent, Activity caller, int requestCode)
        {
            var previous = Top;
            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Intent = intent;
            activity.Caller = caller;
            activity.RequestCodeFromParent = requestCode;
            if (previous != null && previous.State == 3) Pause(previous);
            Activities.Add(activity);
            Create(activity);
            StartAndResume(activity, false);
            if (previous != null && previous.State >= 2) Stop(previous);
            DeviceLog.Write("ActivityManager", "Displayed " + type.FullName);
        }

        private static void Create(Activity a)
        {
            a.CallOnCreate(null);
            a.State = 1;
            Fragments(a)?.DispatchState(Fragment.Created);
            Callbacks(c => c.OnActivityCreated(a, null));
        }

        private static void StartAndResume(Activity a, bool restart)
        {
            if (restart) a.CallOnRestart();
            a.CallOnStart();
            a.State = 2;
            Fragments(a)?.DispatchState(Fragment.ActivityCreated);
            Fragments(a)?.DispatchState(Fragment.Started);
            Callbacks(c => c.OnActivityStarted(a));
            if (!restart) a.CallOnPostCreate(null);
            a.CallOnResume();
            a.State = 3;
            Fragments(a)?.DispatchState(Fragment.Resumed);
            a.CallOnPostResume();
            Callbacks(c => c.OnActivityResumed(a));
            InvalidateOptionsMenu(a);
        }

        private static void Pause(Activity a)
        {
            Fragments(a)?.DispatchState(Fragment.Started);
            a.CallOnPause();
            a.State = 2;
            Callbacks(c => c.OnActivityPaused(a));
        }

        private static void Stop(Activity a)
        {
            Fragments(a)?.DispatchState(Fragment.ActivityCreated);
            a.CallOnStop();
            a.State = 1;
            Callbacks(c => c.OnActivityStopped(a));
        }

        private static void Destroy(Activity a)
        {
            if (a.State == 3) Pause(a);
            if (a.State == 2) Stop(a);
            Fragments(a)?.DispatchState(Fragment.Initializing);
            a.CallOnDestroy();
            a.State = -1;
            Callbacks(c => c.OnActivityDestroyed(a));
            foreach (var d in AndroidDevice.Dialogs.Where(d => d.Context == a || d.OwnerActivity == a)) d.Dismiss();
        }

        /// <summary>Finishing: on the next turn the activity goes away and the one below comes back; its result goes to its caller.</summary>
        public static void Finish(Activity a)
        {
            if (a.IsFinishing) return;
            a.IsFinishing = true;
            MainThread.Current.Post(() =>
            {
                var wasTop = Top == a || Activities.LastOrDefault() == a;
                if (a.State == 3) Pause(a);
                Activities.Remove(a);
                var below = Activities.LastOrDefault();
                if (wasTop && below != null && below.State >= 0 && below.State < 3)
                {
                    // The result is delivered here before OnRestart and OnStart, whereas Android
                    // calls onActivityResult just before onResume.
                    if (a.Caller == below && a.RequestCodeFromParent >= 0)
                        below.DeliverActivityResult(a.RequestCodeFromParent, a.PendingResultCode, a.PendingResultData, null);
                    StartAndResume(below, below.State == 1);
                }
                Destroy(a);
                if (Activities.Count == 0) DeviceLog.Write("ActivityManager", "the app has no activity left (home screen)");
            });
        }

        /// <summary>The app's process ends: every activity is destroyed now.</summary>
        public static void DestroyAll()
        {
            foreach (var a in Activities.ToArray().Reverse())
            {
                a.IsFinishing = true;
                // Android runs no lifecycle callbacks when it kills a process, but here each live
                // activity still gets OnPause, OnStop and OnDestroy as needed.
                if (a.State >= 0) Destroy(a);
            }
            Activities.Clear();
        }

        public static void FinishAll()
        {
            foreach (var a in Activities.ToArray()) Finish(a);
        }

        /// <summary>Recreate(): a new instance of the same activity with the same intent replaces it.</summary>
        public static void Recreate(Activity a)
        {
            MainThread.Current.Post(() =>
            {
                var index = Activities.IndexOf(a);
                if (index < 0) return;
                Destroy(a);
                var fresh = (Activity)Activator.CreateInstance(a.GetType(), true);
                fresh.Intent = a.Intent;
                fresh.Caller = a.Caller;
                fresh.RequestCodeFromParent = a.RequestCodeFromParent;
                Activities[index] = fresh;
                // OnCreate gets a null bundle here, whereas Android's recreate() passes the saved
                // instance state to the new instance.
                Create(fresh);
                StartAndResume(fresh, false);
            });
        }

        /// <summary>Rebuilds the options menu on the next turn: OnCreateOptionsMenu then OnPrepareOptionsMenu (activity, then fragments).</summary>
        public static void InvalidateOptionsMenu(Activity a)
        {
            if (a.MenuInvalidationPending) return;
            a.MenuInvalidationPending = true;
            MainThread.Current.Post(() =>
            {
                a.MenuInvalidationPending = false;
                if (a.State < 1) return;
                var menu = new OptionsMenu(a);
                a.DispatchCreateOptionsMenu(menu);
                a.DispatchPrepareOptionsMenu(menu);
                a.OptionsMenu = menu;
            });
        }
    }

    /// <summary>Views that need a layout pass (adapter views after a data change): one pass on the next main-thread turn.</summary>
    internal static class LayoutScheduler
    {
        private static readonly object Lock = new object();
        private static readonly List<View> Pending = new List<View>();
        private static bool _posted;

        public static void Request(View view)
        {
            lock (Lock)
            {
                if (!Pending.Contains(view)) Pending.Add(view);
                if (_posted) return;
                _posted = true;
            }
            MainThread.Current.Post(Run);
        }

        private static void Run()
        {
            View[] views;
            lock (Lock)
            {
                _posted = false;
                views = Pending.ToArray();
                Pending.Clear();
            }
            System.Exception first = null;
            foreach (var view in views)
            {
                try
                {
                    switch (view)
                    {
                        case Android.Support.V7.Widget.RecyclerView rv: rv.DoLayout(); break;
                        case Android.Widget.AbsSpinner spinner: spinner.DoLayout(); break;
                        case Android.Widget.ListView list: list.DoLayout(); break;
                        case Android.Support.V4.View.ViewPager pager: pager.DoLayout(); break;
                    }
                }
                catch (System.Exception e)
                {
                    first ??= e;
                }
            }
            if (first != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(first).Throw();
        }
    }
}
