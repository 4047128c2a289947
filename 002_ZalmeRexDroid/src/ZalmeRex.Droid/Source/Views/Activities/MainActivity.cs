/*
 * Hosts the app's screens as fragments under one toolbar and above a bottom bar of five tabs, and
 * hands fragments public methods to navigate and to set the toolbar and bottom bar. OnCreate
 * chooses the first screen: the profile when the launching Intent names ProfileFragment, the
 * dashboard when an auth token is stored, the login screen when a user has logged in on this
 * device before, and otherwise the start-up screen. While the activity is resumed it shows push
 * broadcasts as alerts and listens for the data layer's authentication failure, which logs the
 * user out and returns to the login screen. Opening tracking details runs a booking history call
 * off the UI thread and finishes back on it.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Ninject;
using ZalmeRex.Data;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Droid.Source.Views.Fragments;
using ZalmeRex.Droid.Source.Views.Fragments.DialogFragments;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.BookingHistory;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace ZalmeRex.Droid.Source.Views.Activities
{
    /// <summary>
    /// The app's only activity: a toolbar, the screens in mainFrameLayout and a bottom bar of tabs
    /// </summary>
    [Activity(Label = "ZalmeRex", MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : AppCompatActivity
    {
        #region Fields

        /// <summary>
        /// Static, so other code can read it without holding the activity; OnCreate sets it true
        /// only when the stored ticketing status equals "True", the text that bool.ToString gives
        /// for true.
        /// </summary>
        public static bool isChatManuVisible;

        public enum DialogButtonRequestCode
        {
            Going,
            GoBack,
            Cancel
        }

        /// <summary>
        /// Resolved from the container in OnCreate; it supplies the stored culture, auth token,
        /// user name and profile picture path, and performs the logout.
        /// </summary>
        private BaseViewModel _baseViewModel;
        private Toolbar _toolbar;
        private TextView _toolbarTitleTV;
        private TextView _toolbarTitleIconTV;
        private TextView _toolbarBackBtnTV;
        private TextView _toolbarSecondBackTextTV;
        private TextView _toolbarExtraBtnTV;
        private ImageView _toolbarLogoImgView;
        private ImageView _toolbarProfileImgView;
        private LinearLayout _bottomBar;
        private TextView _homeTab;
        private TextView _shipTab;
        private TextView _trackTab;
        private TextView _helpTab;
        private TextView _moreTab;
        /// <summary>
        /// A new receiver is made on every OnResume and kept here so that OnPause can unregister
        /// that same instance.
        /// </summary>
        private NotificationBroadcastReceiver _notificationBroadcastReceiver;

        #endregion

        #region Lifecycle

        /// <summary>
        /// Initialization must run before InitializeListeners, which attaches handlers to the views
        /// it finds; the first screen is chosen only after both, and the auth token read is awaited
        /// before that choice.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_main);
            _baseViewModel = ZalmeRexApp.Container.Get<BaseViewModel>();
            isChatManuVisible = ZalmeRexApp.Container.Get<IData>().GetIsTicketingAllowedStatusFromPreference() == bool.TrueString;
            // The culture is applied before any screen is shown, so screens format with the
            // culture stored at login, for example "nl-NL" for the Netherlands.
            if (!string.IsNullOrEmpty(_baseViewModel.GetCultureCodeFromPreference()))
            {
                ApplicationUtility.SetCurrentCulture(_baseViewModel.GetCultureCodeFromPreference());
            }
            Initialization();
            InitializeListeners();

            string initialLoadFragment = Intent.GetStringExtra(ConstantsDroid.INITIAL_LOAD_FRAGMENT_BUNDLE_EXTRA_KEY);
            // Removed once read, so a later OnCreate with the same Intent does not open the
            // profile again.
            Intent.RemoveExtra(ConstantsDroid.INITIAL_LOAD_FRAGMENT_BUNDLE_EXTRA_KEY);
            // Compared with the class's short name, so the sender must put
            // typeof(ProfileFragment).Name in the extra.
            if (initialLoadFragment == typeof(ProfileFragment).Name)
            {
                SetBottomBarVisibilityState(false);
                SetRootFragment(ProfileFragment.NewInstance());
            }
            else if (!string.IsNullOrEmpty(await _baseViewModel.GetAuthTokenFromPreference()))
            {
                SetDashboardFrament(false, true);
            }
            else if (ZalmeRexApp.Container.Get<LoginViewModel>().GetIsUserLoggedInFirstTime())
            {
                SetLoginFrament();
            }
            else
            {
                SetBottomBarVisibilityState(false);
                SetRootFragment(StartUpFragment.NewInstance());
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            _notificationBroadcastReceiver = new NotificationBroadcastReceiver(this);
            // From Android 13 on a flag is required; NotExported keeps broadcasts from other apps
            // out, so only the app's own "com.zalmerex.app" broadcasts arrive.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
            {
                RegisterReceiver(_notificationBroadcastReceiver, new IntentFilter("com.zalmerex.app"), ReceiverFlags.NotExported);
            }
            else
            {
                RegisterReceiver(_notificationBroadcastReceiver, new IntentFilter("com.zalmerex.app"));
            }
            // Paired with the removal in OnPause, so a paused activity neither reacts to a failed
            // session nor is subscribed twice after several resumes.
            ZalmeRexApp.Container.Get<IData>().RegisterAuthenticationFailedEvent(OnAuthenticationFailed);
        }

        protected override void OnPause()
        {
            // Must undo the registration made in OnResume; each resume registers a new receiver.
            UnregisterReceiver(_notificationBroadcastReceiver);
            ZalmeRexApp.Container.Get<IData>().AuthenticationFailed -= OnAuthenticationFailed;
            base.OnPause();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Notifications are the logged-in user's
            if (!string.IsNullOrEmpty(_baseViewModel.GetLoggedInUserNameFromPreference()))
            {
                MenuInflater.Inflate(Resource.Menu.main_menu, menu);
            }
            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// Only the notifications item is handled here; it exists only when OnCreateOptionsMenu
        /// inflated main_menu.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.notificationsMenuItem)
            {
                NotificationsFragment notificationsFragment = NotificationsFragment.NewInstance();
                UtilityDroid.SetFragment(SupportFragmentManager, notificationsFragment, notificationsFragment.Class.Name, notificationsFragment.Class.Name, null, false, true);
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        #endregion

        #region Setup View

        private void Initialization()
        {
            _toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            // Makes this toolbar the action bar, so the menu built in OnCreateOptionsMenu appears
            // on it.
            SetSupportActionBar(_toolbar);
            _toolbarTitleTV = FindViewById<TextView>(Resource.Id.toolbarTitleTV);
            _toolbarTitleIconTV = FindViewById<TextView>(Resource.Id.toolbarTitleIconTV);
            _toolbarBackBtnTV = FindViewById<TextView>(Resource.Id.toolbarBackBtnTV);
            _toolbarSecondBackTextTV = FindViewById<TextView>(Resource.Id.toolbarSecondBackTextTV);
            _toolbarExtraBtnTV = FindViewById<TextView>(Resource.Id.toolbarExtraBtnTV);
            _toolbarLogoImgView = FindViewById<ImageView>(Resource.Id.toolbarLogoImgView);
            _toolbarProfileImgView = FindViewById<ImageView>(Resource.Id.toolbarProfileImgView);
            _bottomBar = FindViewById<LinearLayout>(Resource.Id.bottomBar);
            _homeTab = FindViewById<TextView>(Resource.Id.homeTab);
            _shipTab = FindViewById<TextView>(Resource.Id.shipTab);
            _trackTab = FindViewById<TextView>(Resource.Id.trackTab);
            _helpTab = FindViewById<TextView>(Resource.Id.helpTab);
            _moreTab = FindViewById<TextView>(Resource.Id.moreTab);
        }

        private void InitializeListeners()
        {
            _toolbarBackBtnTV.Click += (sender, e) => OnBackPressed();
            _toolbarSecondBackTextTV.Click += (sender, e) => OnBackPressed();
            // The dashboard sets its toolbar again when a screen opened over it (a shipment's details) is closed
            SupportFragmentManager.BackStackChanged += (sender, e) => (UtilityDroid.GetCurrentFragment(SupportFragmentManager) as DashboardFragment)?.SetTitle();
            // Each tap rebuilds the dashboard and clears the back stack, as the other tabs do
            // through SetTabFragment.
            _homeTab.Click += (sender, e) => SetDashboardFrament(false, true);
            _shipTab.Click += (sender, e) => SetTabFragment(_shipTab, QuickQuoteFragment.NewInstance());
            _trackTab.Click += (sender, e) => SetTabFragment(_trackTab, TrackingFragment.NewInstance(false));
            _helpTab.Click += (sender, e) => SetTabFragment(_helpTab, TicketsCustomerServiceFragment.NewInstance());
            _moreTab.Click += (sender, e) => SetTabFragment(_moreTab, MoreOptionsFragment.NewInstance());
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Every screen opened as a tab or a starting screen goes through here, so moving between
        /// them never stacks up earlier screens.
        /// </summary>
        private void SetRootFragment(Android.Support.V4.App.Fragment fragment)
        {
            // A null name with the inclusive flag pops every back stack entry, and Immediate does
            // it before the new screen is set, so the stack is empty when it is.
            SupportFragmentManager.PopBackStackImmediate(null, Android.Support.V4.App.FragmentManager.PopBackStackInclusive);
            UtilityDroid.SetFragment(SupportFragmentManager, fragment, fragment.Class.Name, null, null, false, false);
        }

        private void SetTabFragment(TextView tab, Android.Support.V4.App.Fragment fragment)
        {
            SetSelectedTab(tab);
            SetRootFragment(fragment);
        }

        /// <summary>
        /// Exactly one tab ends up selected; a view that is none of the five would leave all of
        /// them unselected.
        /// </summary>
        private void SetSelectedTab(TextView selectedTab)
        {
            foreach (TextView tab in new[] { _homeTab, _shipTab, _trackTab, _helpTab, _moreTab })
            {
                tab.Selected = tab == selectedTab;
            }
        }

        public void SetLoginFrament()
        {
            SetBottomBarVisibilityState(false);
            // After a logout nobody is logged in: the toolbar no longer shows the user's picture
            _toolbarProfileImgView.Visibility = ViewStates.Gone;
            // Re-runs OnCreateOptionsMenu, which inflates the notifications menu only while a user
            // name is stored.
            InvalidateOptionsMenu();
            SetRootFragment(LoginFragment.NewInstance());
        }

        /// <summary>
        /// The server no longer knows the session: log out and show the login screen with the failure's message
        /// </summary>
        private void OnAuthenticationFailed(object sender, string message)
        {
            // The event may be raised off the UI thread, and everything below touches views, which
            // Android allows only on the UI thread.
            RunOnUiThread(() =>
            {
                // Logout runs first, so the menu rebuilt by SetLoginFrament no longer finds a user
                // name.
                _baseViewModel.Logout();
                // The login screen gets the toolbar it has at the start, whatever screen the session ended on
                SetToolbarTitle("");
                SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRexStringResource.FontIconLocationHolo);
                ShowToolbarProfilePic();
                SetLoginFrament();
                // The screen whose call failed leaves now and drops its own answer
                SupportFragmentManager.ExecutePendingTransactions();
                UtilityDroid.ShowAlertDialog(this, ZalmeRexStringResource.ErrorText, message);
            });
        }

        /// <summary>
        /// With clearBackStack true the dashboard replaces the whole stack; with false it is set
        /// over the current stack. showReportsSectionAtStart only passes through to the dashboard.
        /// </summary>
        public void SetDashboardFrament(bool showReportsSectionAtStart, bool clearBackStack)
        {
            SetSelectedTab(_homeTab);
            if (clearBackStack)
            {
                SetRootFragment(DashboardFragment.NewInstance(showReportsSectionAtStart));
                return;
            }
            DashboardFragment dashboardFragment = DashboardFragment.NewInstance(showReportsSectionAtStart);
            UtilityDroid.SetFragment(SupportFragmentManager, dashboardFragment, dashboardFragment.Class.Name, null, null, false, false);
        }

        public void SetIndicatorToProductTab()
        {
            SetSelectedTab(_shipTab);
        }

        /// <summary>
        /// Goes back to the screen of the given type, taking every screen above it off the stack
        /// </summary>
        public void RemoveMultipleFragmentFromStack(Type fragmentType)
        {
            // Unlike SetRootFragment, this pop is queued and runs on the fragment manager's next
            // pass, not before this method returns. The name matched is the Java class name of the
            // given type.
            SupportFragmentManager.PopBackStack(Java.Lang.Class.FromType(fragmentType).Name, Android.Support.V4.App.FragmentManager.PopBackStackInclusive);
        }

        public void SetAndOpenDocumentWebViewDialogFragment(string urlOrHtml, bool isOpenInBrowserMandatory, bool isStandardHeader)
        {
            if (isOpenInBrowserMandatory && urlOrHtml != null && urlOrHtml.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(urlOrHtml)));
                return;
            }
            DocumentWebViewDialogFragment.NewInstance(urlOrHtml).Show(SupportFragmentManager, nameof(DocumentWebViewDialogFragment));
        }

        /// <summary>
        /// Finds the shipment in the booking history and opens its tracking details
        /// </summary>
        public async void ShowTrackingDetailsDialogFragment(long trackingId, string carrier)
        {
            TrackingViewModel trackingViewModel = ZalmeRexApp.Container.Get<TrackingViewModel>();
            BookingHistoryInputModel request = trackingViewModel.CreateGetBookingHistoryApiCallRequest(1000, 1, "", -1, DateTime.Today, DateTime.Today, false);
            request.IncludeDate = false;
            // Task.Run keeps the network call off the UI thread; the await resumes on the UI
            // thread, so the alert and fragment code below runs there.
            ResponseDTO<BookingHistoryOutputModel> response = await Task.Run(() => trackingViewModel.GetBookingHistoryApiCall(request, CancellationToken.None));
            // A missing response, data or list, or no entry with this id, all lead to the alert
            // below.
            TrackingsHistoryData trackingsHistoryData = response?.Data?.List?.FirstOrDefault(t => t.id == trackingId);
            if (trackingsHistoryData == null)
            {
                // Prefers the server's message, for example one set for no network, over the
                // generic no-data text.
                UtilityDroid.ShowAlertDialog(this, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTrackingDetailNoDataMsg);
                return;
            }
            TrackingDetailsFragment trackingDetailsFragment = TrackingDetailsFragment.NewInstance(trackingsHistoryData, false, t => { });
            UtilityDroid.SetFragment(SupportFragmentManager, trackingDetailsFragment, trackingDetailsFragment.Class.Name, UtilityDroid.GetCurrentFragment(SupportFragmentManager)?.Class.Name, null, true, true);
        }

        #endregion

        #region Toolbar And Bottom Bar

        public void SetToolbarTitle(string title)
        {
            _toolbarTitleTV.Text = title;
        }

        public void ShowToolbarBackBtn(string iconText, string secondText)
        {
            // The back button and the profile picture share the toolbar's corner, so showing one
            // hides the other; the extra button is hidden until ShowToolbarWithExtraBackBtn shows
            // it.
            _toolbarProfileImgView.Visibility = ViewStates.Gone;
            _toolbarExtraBtnTV.Visibility = ViewStates.Gone;
            _toolbarBackBtnTV.Text = iconText;
            _toolbarBackBtnTV.Visibility = ViewStates.Visible;
            _toolbarSecondBackTextTV.Text = secondText;
            // An empty or null second text hides its view, so only the icon shows.
            _toolbarSecondBackTextTV.Visibility = string.IsNullOrEmpty(secondText) ? ViewStates.Gone : ViewStates.Visible;
        }

        public void ShowToolbarWithExtraBackBtn(string iconText, string secondText, string extraIconText, string extraSecondIconText)
        {
            // Called first because it hides the extra button; the extra button is then shown only
            // when extraIconText is not empty.
            ShowToolbarBackBtn(iconText, secondText);
            _toolbarExtraBtnTV.Text = extraIconText;
            _toolbarExtraBtnTV.Visibility = string.IsNullOrEmpty(extraIconText) ? ViewStates.Gone : ViewStates.Visible;
        }

        public void ShowToolbarProfilePic()
        {
            _toolbarBackBtnTV.Visibility = ViewStates.Gone;
            _toolbarSecondBackTextTV.Visibility = ViewStates.Gone;
            _toolbarExtraBtnTV.Visibility = ViewStates.Gone;
            _toolbarProfileImgView.Visibility = ViewStates.Visible;
            SetToolbarProfileImageView();
        }

        public void SetToolbarProfileImageView()
        {
            string profilePicFilePath = _baseViewModel.GetLoggedInUserProfilePicFilePathFromPreference();
            // The stored path may point to a file that is no longer there, so the file is checked
            // before Glide loads it; otherwise the placeholder picture is shown.
            if (!string.IsNullOrEmpty(profilePicFilePath) && System.IO.File.Exists(profilePicFilePath))
            {
                Glide.With(this).Load(new Java.IO.File(profilePicFilePath)).Into(_toolbarProfileImgView);
            }
            else
            {
                _toolbarProfileImgView.SetImageResource(Resource.Drawable.placeholder_image_profile_pic);
            }
        }

        public void SetToolbarTitleIconVisibilityStateAndText(bool isVisible, string iconText)
        {
            _toolbarTitleIconTV.Text = iconText;
            _toolbarTitleIconTV.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        public void SetToolbarLogoVisibilityState(bool isVisible)
        {
            _toolbarLogoImgView.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        public void SetBottomBarVisibilityState(bool isVisible)
        {
            _bottomBar.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        #endregion

        #region Nested Class

        /// <summary>
        /// Shows a push message that the messaging service broadcasts
        /// </summary>
        private class NotificationBroadcastReceiver : BroadcastReceiver
        {
            private readonly MainActivity _activity;

            public NotificationBroadcastReceiver(MainActivity activity)
            {
                _activity = activity;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                // The sender puts the alert's title and text in the "title" and "msg" extras; the
                // alert is shown on this activity, not on the context passed in.
                UtilityDroid.ShowAlertDialog(_activity, intent.GetStringExtra("title"), intent.GetStringExtra("msg"));
            }
        }

        #endregion
    }
}
