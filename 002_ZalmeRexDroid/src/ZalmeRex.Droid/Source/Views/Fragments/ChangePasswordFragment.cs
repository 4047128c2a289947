/*
 * Lets the user change their password. Three text fields are checked by
 * ProfileAndPreferenceViewModel, and if they pass, the request is sent through the same view model
 * on a background task. OnCreateView inflates the layout and wires the button, and
 * OnActivityCreated hands that layout to the ProgressFragment base and sets the toolbar. The
 * progress indicator is turned on before the request and turned off in
 * ParseChangePasswordResponse, which reports the outcome in an alert. A CancellationTokenSource
 * created for each request is shared with OnDestroy, which cancels it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Model.Customer.Preference;
using ZalmeRex.ViewModels;
using System.Threading;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using System.Threading.Tasks;
using Ninject;
using System;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class ChangePasswordFragment : ProgressFragment
    {
        private View _contentView;
        private Context _context;
        /// <summary>
        /// Current, new and confirmation fields. All three go to validation, but only current and
        /// new are sent in the request.
        /// </summary>
        private EditText _currentPasswordET, _newPasswordET, _confirmPasswordET;
        private Button _changePasswordBtn;
        private ProfileAndPreferenceViewModel _profileAndPreferenceViewModel;
        /// <summary>
        /// Assigned inside ChangePasswordApiCall for each request and read by OnDestroy. It stays
        /// null until the first request starts.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        #region Constructor
        public ChangePasswordFragment()
        {
        }
        #region Life cycle Methods Of Fragment
        public static ChangePasswordFragment NewInstance()
        {
            ChangePasswordFragment changePasswordFragment = new ChangePasswordFragment { };
            return changePasswordFragment;
        }
        /// <summary>
        /// Initialization of views
        /// </summary>
        /// <param name="rootView"></param>
        private void Initialization(View rootView)
        {
            _context = Activity;
            // Resolved from the app's Ninject container rather than constructed here.
            _profileAndPreferenceViewModel = ZalmeRexApp.Container.Get<ProfileAndPreferenceViewModel>();
            _currentPasswordET = rootView.FindViewById<EditText>(Resource.Id.currentPasswordET);
            _newPasswordET = rootView.FindViewById<EditText>(Resource.Id.newPasswordET);
            _confirmPasswordET = rootView.FindViewById<EditText>(Resource.Id.confirmPasswordET);
            _changePasswordBtn = rootView.FindViewById<Button>(Resource.Id.changePasswordBtn);
        }
        /// <summary>
        /// Initializing Listeners
        /// </summary>
        private void InitializeListeners()
        {
            // The keyboard is dismissed first, and the request is sent only when validation
            // returns no error message.
            _changePasswordBtn.Click += (s, e) =>
            {
                UtilityDroid.HideSoftKeyboard(Activity, _changePasswordBtn);
                if (ValidateCangePasswordInputs())
                {
                    ChangePasswordApiCall();
                }
            };
        }
        #endregion
        #region Events
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Options menu callbacks are turned on so this screen can clear the menu and reapply
            // its toolbar title.
            HasOptionsMenu = true;
        }
        /// <summary>
        /// ON create view of fragment
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.fragment_change_password, container, false);
            Initialization(_contentView);
            InitializeListeners();
            // The inflated layout is kept in _contentView and attached later through
            // SetContentView in OnActivityCreated. What this method returns is the base class's
            // view.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
        /// <summary>
        /// On activity created of fragment 
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            SetContentView(_contentView);
            // The empty-state text is the internet connection message. Content is shown and not
            // marked empty, because this screen loads nothing up front.
            SetEmptyText(_context.GetString(Resource.String.InternetConnectionMsg));
            SetContentShown(true);
            SetContentEmpty(false);
            SetTitle();
        }
        public override void OnDestroy()
        {
            // Signals cancellation to the token passed to the pending view-model call. If no
            // request was ever started, there is nothing to cancel.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
            base.OnDestroy();
        }
        /// <summary>
        /// on Create options menu of fragment
        /// </summary>
        /// <param name="menu"></param>
        /// <param name="inflater"></param>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            // Clearing the menu here and again in OnPrepareOptionsMenu leaves this screen with no
            // option items. The title is reapplied each time the menu is rebuilt.
            menu.Clear();
            SetTitle();
        }
        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            menu.Clear();
        }
        #endregion
        #endregion

        #region Set Title of Fragment
        /// <summary>
        /// Set title
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRex.Resources.ZalmeRexStringResource.ChangePasswordScreenTitle);
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.Cancel),Resources.GetString(Resource.String.Save));
        }
        #endregion
        #region Helper Methods
        /// <summary>
        /// Validate Change Password Inputs
        /// </summary>
        /// <returns></returns>
        private bool ValidateCangePasswordInputs()
        {
            // The view model returns error text for invalid input. Any non-empty text is shown in
            // an alert and blocks the request; null or empty means all three values passed.
            string errorMessage = _profileAndPreferenceViewModel.ValidateChangePasswordInputs(_currentPasswordET.Text, _newPasswordET.Text, _confirmPasswordET.Text);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRex.Resources.ZalmeRexStringResource.AlertText, errorMessage);
                return false;
            }
            return true;
        }
        private async void ChangePasswordApiCall()
        {
            // Progress is turned on here and turned off only in ParseChangePasswordResponse, after
            // its activity check.
            ShownProgress(true);
            // The DTO and the call run on a thread-pool task. After the await,
            // ParseChangePasswordResponse continues on the calling context.
            ResponseDTO<bool> response = await Task.Run(async () =>
            {
                ChangePasswordDTO changePasswordDTO = new ChangePasswordDTO
                {
                    CurrentPassword = _currentPasswordET.Text,
                    NewPassword = _newPasswordET.Text
                };

                _cancellationTokenSource = new CancellationTokenSource();
                // 120000 ms is two minutes, after which the token is cancelled.
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                ResponseDTO<bool> changePasswordResponseDto = await _profileAndPreferenceViewModel.ChangePasswordApiCall(changePasswordDTO, cancellationToken);
                return changePasswordResponseDto;
            });
            ParseChangePasswordResponse(response);
        }

        private void ParseChangePasswordResponse(ResponseDTO<bool> response)
        {
            // If the host activity is gone or finishing, nothing more happens, and the progress
            // indicator is not hidden either.
            if (IsActivityNullOrFinishing())
                return;

            ShownProgress(false);
            // Success needs all three conditions: Status is Success, IsSuccess is true and Data is
            // true. A null response, or any one condition failing, goes to the error branch.
            if (response != null && (response.Status == ResponseStatus.Success && response.IsSuccess && response.Data))
            {
                // A non-empty server message is preferred over the built-in success text.
                string message = !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRex.Resources.ZalmeRexStringResource.ApiCallChangePasswordSuccessMsg;
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRex.Resources.ZalmeRexStringResource.SuccessText, message);
            }
            else
            {
                // A null response or an empty message falls back to the generic change-password
                // error text.
                string message = response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRex.Resources.ZalmeRexStringResource.ApiCallChangePasswordErrorMsg;
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRex.Resources.ZalmeRexStringResource.ErrorText, message);
            }
        }
        #endregion
    }
}
