// Android stand-in: Android.App.Activity: content view, options menu, lifecycle hooks, results and permissions.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.StandIn;
using Android.Views;
using Android.Widget;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        public ContextThemeWrapper(Context baseContext, int themeResId) : base(baseContext) { }
        /// <summary>
        /// Empty here, so the theme is ignored; on Android SetTheme applies the theme resource to
        /// the context.
        /// </summary>
        public virtual void SetTheme(int resid) { }
    }
}

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public class Activity : ContextThemeWrapper
    {
        private FrameLayout _content;
        private MenuInflater _menuInflater;
        private string _title;

        public Activity() { }
        protected Activity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        /// <summary>Lifecycle state: 0 new, 1 created, 2 started, 3 resumed, then 2/1 again on pause/stop, -1 destroyed.</summary>
        internal int State { get; set; }
        internal OptionsMenu OptionsMenu { get; set; }
        internal bool MenuInvalidationPending { get; set; }
        internal int RequestCodeFromParent { get; set; } = -1;
        internal Activity Caller { get; set; }
        internal Result PendingResultCode { get; private set; } = Result.Canceled;
        internal Intent PendingResultData { get; private set; }

        public virtual Intent Intent { get; set; }
        public Application Application => Application.Current;
        public Window Window { get; } = new Window();
        public virtual bool IsFinishing { get; internal set; }
        public virtual bool IsDestroyed => State < 0;
        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public virtual MenuInflater MenuInflater => _menuInflater ??= new MenuInflater(this);
        public Activity Parent => null;
        public virtual ComponentName ComponentName => new ComponentName(this, GetType());

        public virtual string Title
        {
            // With no title set, this falls back to the class name; on Android the default title
            // is the label from the manifest.
            get => _title ?? GetType().Name;
            set => _title = value;
        }

        public void SetTitle(int titleId) => Title = GetString(titleId);

        /// <summary>The root of the content (android:id/content).</summary>
        internal FrameLayout ContentParent
        {
            get
            {
                if (_content == null)
                {
                    _content = new FrameLayout(this) { Id = Android.Resource.Id.Content };
                    _content.AttachedTo = this;
                    Window.DecorView = _content;
                }
                return _content;
            }
        }

        public virtual void SetContentView(int layoutResID)
        {
            ContentParent.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, ContentParent, true);
        }

        public virtual void SetContentView(View view)
        {
            ContentParent.RemoveAllViews();
            ContentParent.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params)
        {
            ContentParent.RemoveAllViews();
            ContentParent.AddView(view, @params);
        }

        public virtual View FindViewById(int id) => ContentParent.FindViewById(id);
        public virtual T FindViewById<T>(int id) where T : View => ContentParent.FindViewById<T>(id);

        public virtual View CurrentFocus
        {
            get
            {
                var focused = FocusTracker.Focused;
                return focused != null && focused.RootView == ContentParent ? focused : null;
            }
        }

        /// <summary>
        /// Always returns true and enables nothing; on Android it requests the feature and throws
        /// once content has been added.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;

        public void RunOnUiThread(Action action)
        {
            if (MainThread.Current.IsCurrentThread) action();
            else MainThread.Current.Post(action);
        }

        public void RunOnUiThread(Java.Lang.IRunnable action) => RunOnUiThread(action.Run);

        // ---- lifecycle (the stand-in's ActivityManager calls these in Android's order) ----

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnLowMemory() { }
        protected virtual void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data) { }

        internal void CallOnCreate(Bundle b) => OnCreate(b);
        internal void CallOnPostCreate(Bundle b) => OnPostCreate(b);
        internal void CallOnStart() => OnStart();
        internal void CallOnRestart() => OnRestart();
        internal void CallOnResume() => OnResume();
        internal void CallOnPostResume() => OnPostResume();
        internal void CallOnPause() => OnPause();
        internal void CallOnStop() => OnStop();
        internal void CallOnDestroy() => OnDestroy();
        internal void CallOnNewIntent(Intent i) => OnNewIntent(i);
        internal virtual void DeliverActivityResult(int requestCode, Result resultCode, Intent data, Android.Support.V4.App.Fragment target)
            => OnActivityResult(requestCode, resultCode, data);

        // ---- options menu ----

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void InvalidateOptionsMenu() => ActivityManager.InvalidateOptionsMenu(this);
        /// <summary>
        /// Does nothing here; on Android it opens the options menu.
        /// </summary>
        public virtual void OpenOptionsMenu() { }
        internal virtual void DispatchCreateOptionsMenu(IMenu menu) => OnCreateOptionsMenu(menu);
        internal virtual void DispatchPrepareOptionsMenu(IMenu menu) => OnPrepareOptionsMenu(menu);
        internal virtual bool DispatchOptionsItemSelected(IMenuItem item) => OnOptionsItemSelected(item);

        // ---- navigation ----

        public virtual void OnBackPressed() => Finish();

        public virtual void Finish() => ActivityManager.Finish(this);
        public void FinishAffinity() => ActivityManager.FinishAll();
        public virtual void Recreate() => ActivityManager.Recreate(this);
        /// <summary>
        /// Calls ActivityManager.FinishAll and returns nothing; on Android MoveTaskToBack keeps the
        /// activities, moves the task behind others and returns whether it moved.
        /// </summary>
        public void MoveTaskToBack(bool nonRoot) => ActivityManager.FinishAll();

        public void SetResult(Result resultCode) => SetResult(resultCode, null);
        public void SetResult(Result resultCode, Intent data) { PendingResultCode = resultCode; PendingResultData = data; }

        public virtual void StartActivityForResult(Intent intent, int requestCode) => AndroidDevice.StartActivity(this, intent, requestCode, null);
        /// <summary>
        /// Ignored here; on Android it sets the enter and exit animations of the pending
        /// transition.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }

        // ---- permissions: always granted ----

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // No prompt is shown, so the callback reports every permission as granted and is
            // posted to the main thread at once, not after a user decision as on Android.
            var granted = permissions.Select(_ => Permission.Granted).ToArray();
            MainThread.Current.Post(() => OnRequestPermissionsResult(requestCode, permissions, granted));
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults) { }
        public bool ShouldShowRequestPermissionRationale(string permission) => false;
        public Permission CheckSelfPermission(string permission) => Permission.Granted;
    }

    /// <summary>Only its name is used (a static import); the app's toolbar is the support one</summary>
    public abstract class ActionBar : Java.Lang.Object { }
}
