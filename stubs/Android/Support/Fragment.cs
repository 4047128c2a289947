// Android stand-in: Android.Support.V4.App.Fragment with its lifecycle, options menu, results and permissions.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.StandIn;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    public class Fragment : Java.Lang.Object
    {
        internal const int Initializing = 0, Created = 1, ActivityCreated = 2, Started = 3, Resumed = 4;

        private FragmentManager _childManager;
        private bool _hasOptionsMenu;
        private bool _menuVisible = true;

        public Fragment() { }
        protected Fragment(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        internal int State { get; set; }
        /// <summary>The state the child fragments may reach (the fragment's state, lowered first when going down).</summary>
        internal int ChildCap { get; set; }
        internal FragmentActivity Host { get; set; }
        internal FragmentManager Manager { get; set; }
        internal int ContainerId { get; set; }
        internal bool Removing { get; set; }
        internal bool Detached { get; set; }
        internal bool Hidden { get; set; }
        internal bool EverCreated { get; set; }
        internal int BackStackNesting { get; set; }

        public FragmentActivity Activity => Host;
        public Context Context => Host;
        /// <summary>
        /// When the fragment is not attached, this falls back to Resources.App, so GetString and
        /// GetText also work before attach here. Android's Fragment throws IllegalStateException in
        /// that case.
        /// </summary>
        public Resources Resources => Host?.Resources ?? Resources.App;
        public virtual Bundle Arguments { get; set; }
        public string Tag { get; internal set; }
        public int Id => ContainerId;
        public View View { get; internal set; }
        public FragmentManager FragmentManager => Manager;
        public Fragment ParentFragment => Manager?.ParentFragment;
        public Fragment TargetFragment { get; private set; }
        public int TargetRequestCode { get; private set; }
        public bool RetainInstance { get; set; }
        public virtual bool UserVisibleHint { get; set; } = true;

        public FragmentManager ChildFragmentManager
        {
            get
            {
                if (_childManager == null) _childManager = new FragmentManager(null, this);
                return _childManager;
            }
        }

        internal FragmentManager ChildManagerIfAny => _childManager;

        public bool IsAdded => Host != null && Manager != null && Manager.IsAddedFragment(this);
        public bool IsDetached => Detached;
        public bool IsRemoving => Removing;
        public bool IsHidden => Hidden;
        public bool IsResumed => State >= Resumed;
        /// <summary>
        /// Always false here, while Android returns true for a fragment inflated from a fragment
        /// tag in a layout.
        /// </summary>
        public bool IsInLayout => false;
        public bool IsVisible => IsAdded && !Hidden && View != null && View.Visibility == ViewStates.Visible;
        /// <summary>
        /// Always false here. On Android it turns true once the host has saved its instance state,
        /// and commits then throw.
        /// </summary>
        public bool IsStateSaved => false;

        public bool HasOptionsMenu
        {
            get => _hasOptionsMenu;
            set
            {
                if (_hasOptionsMenu == value) return;
                _hasOptionsMenu = value;
                if (IsAdded && !Hidden && Host != null) Host.InvalidateOptionsMenu();
            }
        }

        public void SetHasOptionsMenu(bool hasMenu) => HasOptionsMenu = hasMenu;

        internal bool MenuVisible => _menuVisible;

        public virtual void SetMenuVisibility(bool menuVisible)
        {
            if (_menuVisible == menuVisible) return;
            _menuVisible = menuVisible;
            if (_hasOptionsMenu && IsAdded && !Hidden && Host != null) Host.InvalidateOptionsMenu();
        }

        public void SetTargetFragment(Fragment fragment, int requestCode) { TargetFragment = fragment; TargetRequestCode = requestCode; }

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);
        public Java.Lang.ICharSequence GetText(int resId) => Resources.GetText(resId);

        public LayoutInflater LayoutInflater => LayoutInflater.From(Host);

        // ---- lifecycle ----

        public virtual void OnAttach(Context context) { if (context is Android.App.Activity a) OnAttach(a); }
        [Obsolete] public virtual void OnAttach(Android.App.Activity activity) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnViewStateRestored(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnLowMemory() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }

        /// <summary>Creates the view; DialogFragment keeps it for its dialog instead of a container.</summary>
        internal virtual View PerformCreateView(LayoutInflater inflater, ViewGroup container) => OnCreateView(inflater, container, null);
        internal virtual void AfterActivityCreated() { }

        // ---- options menu ----

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual void OnPrepareOptionsMenu(IMenu menu) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnDestroyOptionsMenu() { }
        public virtual void OnOptionsMenuClosed(IMenu menu) { }

        // ---- other activities, results, permissions ----

        public void StartActivity(Intent intent) => AndroidDevice.StartActivity(Host ?? (Context)Android.App.Application.Context, intent, -1, null);

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            if (Host == null) throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to Activity");
            AndroidDevice.StartActivity(Host, intent, requestCode, this);
        }

        /// <summary>Support Fragment's result callback; its base calls the (int, Result, Intent) overload.</summary>
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
            => OnActivityResult(requestCode, (Result)resultCode, data);

        /// <summary>
        /// Not in the support library (Android.App.Fragment's shape): kept so a fragment written with it compiles
        /// and still gets the result; the (int, int, Intent) overload calls it.
        /// </summary>
        public virtual void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data) { }

        /// <summary>Permissions are always granted: the result comes back on the main thread.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var granted = permissions.Select(_ => Permission.Granted).ToArray();
            // No system dialog appears, and the answer is posted even when Host is null. Android
            // throws IllegalStateException for a fragment not attached to an activity.
            MainThread.Current.Post(() => OnRequestPermissionsResult(requestCode, permissions, granted));
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults) { }
        /// <summary>
        /// A fixed false here. Android answers true after the user has denied the permission
        /// without asking not to be asked again.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => false;

        public override string ToString() => GetType().Name + (Tag != null ? "{" + Tag + "}" : "");
    }

    public class FragmentActivity : Android.App.Activity
    {
        private FragmentManager _fragments;

        public FragmentActivity() { }
        protected FragmentActivity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual FragmentManager SupportFragmentManager => _fragments ??= new FragmentManager(this, null);
        internal FragmentManager FragmentsIfAny => _fragments;

        /// <summary>Back: pops the fragment back stack, or finishes the activity when it is empty.</summary>
        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate()) base.OnBackPressed();
        }

        public virtual void SupportInvalidateOptionsMenu() => InvalidateOptionsMenu();

        internal override void DispatchCreateOptionsMenu(IMenu menu)
        {
            OnCreateOptionsMenu(menu);
            _fragments?.DispatchCreateOptionsMenu(menu, MenuInflater);
        }

        internal override void DispatchPrepareOptionsMenu(IMenu menu)
        {
            OnPrepareOptionsMenu(menu);
            _fragments?.DispatchPrepareOptionsMenu(menu);
        }

        internal override bool DispatchOptionsItemSelected(IMenuItem item)
            => OnOptionsItemSelected(item) || (_fragments != null && _fragments.DispatchOptionsItemSelected(item));

        internal override void DeliverActivityResult(int requestCode, Result resultCode, Intent data, Fragment target)
        {
            if (target != null) target.OnActivityResult(requestCode, (int)resultCode, data);
            else base.DeliverActivityResult(requestCode, resultCode, data, null);
        }
    }

    public static class ActivityCompat
    {
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => false;
        public static void FinishAffinity(Android.App.Activity activity) => activity.FinishAffinity();
        /// <summary>
        /// Every permission, whether declared or not, reads as Granted here. Android reports Denied
        /// for any permission the app does not hold.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission) => Permission.Granted;
    }

    public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {
        public const int StyleNormal = 0, StyleNoTitle = 1, StyleNoFrame = 2, StyleNoInput = 3;

        private bool _cancelable = true;
        private bool _viewDestroyed;
        private bool _dismissed;

        public DialogFragment() { }

        public Dialog Dialog { get; private set; }
        public bool ShowsDialog { get; set; } = true;
        public int Theme { get; private set; }

        public virtual bool Cancelable
        {
            get => _cancelable;
            set { _cancelable = value; Dialog?.SetCancelable(value); }
        }

        /// <summary>
        /// Only the theme is kept and STYLE is ignored. Android applies the style to the dialog (no
        /// title, no frame, no input) and uses a panel theme for StyleNoFrame and StyleNoInput when
        /// THEME is 0.
        /// </summary>
        public void SetStyle(int style, int theme) => Theme = theme;

        public virtual void Show(FragmentManager manager, string tag)
        {
            _dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public virtual int Show(FragmentTransaction transaction, string tag)
        {
            _dismissed = false;
            transaction.Add(this, tag);
            return transaction.Commit();
        }

        public void ShowNow(FragmentManager manager, string tag)
        {
            _dismissed = false;
            manager.BeginTransaction().Add(this, tag).CommitNow();
        }

        public virtual void Dismiss() => DismissInternal();
        public virtual void DismissAllowingStateLoss() => DismissInternal();

        private void DismissInternal()
        {
            if (_dismissed) return;
            _dismissed = true;
            if (Dialog != null) Dialog.Dismiss();
            if (Manager != null && IsAdded) Manager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity, Theme);

        public virtual void OnCancel(IDialogInterface dialog) { }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (!_viewDestroyed) DismissInternal();
        }

        internal override View PerformCreateView(LayoutInflater inflater, ViewGroup container)
        {
            if (!ShowsDialog) return base.PerformCreateView(inflater, container);
            _viewDestroyed = false;
            Dialog = OnCreateDialog(null);
            return OnCreateView(LayoutInflater.From(Dialog?.Context ?? Activity), null, null);
        }

        internal override void AfterActivityCreated()
        {
            if (!ShowsDialog || Dialog == null) return;
            if (View != null) Dialog.SetContentView(View);
            Dialog.OwnerActivity = Activity;
            Dialog.SetCancelable(_cancelable);
            Dialog.SetOnCancelListener(this);
            Dialog.SetOnDismissListener(this);
        }

        public override void OnStart()
        {
            base.OnStart();
            if (Dialog != null) { _viewDestroyed = false; Dialog.Show(); }
        }

        public override void OnStop()
        {
            base.OnStop();
            Dialog?.Hide();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            if (Dialog != null)
            {
                _viewDestroyed = true;
                Dialog.Dismiss();
                Dialog = null;
            }
        }
    }
}
