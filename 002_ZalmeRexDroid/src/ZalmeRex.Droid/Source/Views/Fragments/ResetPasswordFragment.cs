/*
 * Lets a user set a new password for a username and country code supplied by the caller,
 * optionally flagged as a forced update. The inputs are written to fields and to the Arguments
 * bundle, and OnCreate reads them back, so they survive the fragment being recreated. The button
 * validates the new and confirm fields, then sends a ChangePasswordDTO with a two-minute timeout.
 * A failure shows an alert. A success shows a dialog that cannot be cancelled and returns to the
 * previous screen on any button.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Ninject;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.ForgotPassword;
using ZalmeRex.Model.Customer.Preference;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class ResetPasswordFragment : ProgressFragment
    {
        View _contentView;

        Context _context;

        /// <summary>
        /// Set in NewInstance and restored from Arguments in OnCreate.
        /// </summary>
        bool _doPasswordForcefullyUpdate;
        string _selectedCountryCode, _strUserName;

        TextView _newPasswordLabelTV;
        EditText _newPasswordET;
        TextView _confirmPasswordLabelTV;
        EditText _confirmPasswordET;

        Button _resetPassowrdBtn;

        CancellationTokenSource _cancellationTokenSource;

        LoginViewModel _loginViewModel;

        public ResetPasswordFragment() { }

        /// <summary>
        /// The fields are usable at once, and the Bundle copy restores them when the fragment is
        /// rebuilt from its arguments.
        /// </summary>
        public static ResetPasswordFragment NewInstance(bool doPasswordForcefullyUpdate, string selectedCountryCode, string strUserName)
        {
            var fragment = new ResetPasswordFragment();
            fragment._doPasswordForcefullyUpdate = doPasswordForcefullyUpdate;
            fragment._selectedCountryCode = selectedCountryCode;
            fragment._strUserName = strUserName;
            var args = new Bundle();
            args.PutBoolean("doPasswordForcefullyUpdate", doPasswordForcefullyUpdate);
            args.PutString("selectedCountryCode", selectedCountryCode);
            args.PutString("strUserName", strUserName);
            fragment.Arguments = args;
            return fragment;
        }

        private void Initialization(View rootView)
        {
            _context = Activity;
            _loginViewModel = ZalmeRexApp.Container.Get<LoginViewModel>();

            _newPasswordLabelTV = rootView.FindViewById<TextView>(Resource.Id.newPasswordLabelTV);
            _newPasswordET = rootView.FindViewById<EditText>(Resource.Id.newPasswordET);
            _confirmPasswordLabelTV = rootView.FindViewById<TextView>(Resource.Id.confirmPasswordLabelTV);
            _confirmPasswordET = rootView.FindViewById<EditText>(Resource.Id.confirmPasswordET);

            _resetPassowrdBtn = rootView.FindViewById<Button>(Resource.Id.resetPassowrdBtn);
        }

        private void InitializeListeners()
        {
            // Hides the keyboard and sends the request only when validation returns no error text.
            _resetPassowrdBtn.Click += (sender, e) =>
            {
                UtilityDroid.HideSoftKeyboard(Activity, _resetPassowrdBtn);
                if (ValidateChangePasswordInputs())
                {
                    ResetPasswordApiCall();
                }
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // With no Arguments, the field values set directly stay in place.
            if (Arguments != null)
            {
                _doPasswordForcefullyUpdate = Arguments.GetBoolean("doPasswordForcefullyUpdate");
                _selectedCountryCode = Arguments.GetString("selectedCountryCode");
                _strUserName = Arguments.GetString("strUserName");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.reset_password_fragment, container, false);
            Initialization(_contentView);
            InitializeListeners();
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.app_empty_text));
            SetContentShown(true);
            SetContentEmpty(false);
        }

        public override void OnDestroy()
        {
            // Cancels the pending reset request, if any, when the fragment is destroyed.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }

            base.OnDestroy();
        }

        private bool ValidateChangePasswordInputs()
        {
            // Validates only the two password fields; the view model returns a non-empty string on
            // failure.
            var error = _loginViewModel.ValidateResetPasswordInputs(_newPasswordET.Text, _confirmPasswordET.Text);

            if (!string.IsNullOrEmpty(error))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, error);
                return false;
            }

            return true;
        }

        //------------------------------------------------------------------------
        // Api Calls
        //------------------------------------------------------------------------

        private async void ResetPasswordApiCall()
        {
            ShownProgress(true);
            // Only the new password is sent; the confirmation field serves validation alone.
            ChangePasswordDTO changePasswordDTO = new ChangePasswordDTO()
            {
                NewPassword = _newPasswordET.Text,
                Username = _strUserName,
                IsForcefullyUpdate = _doPasswordForcefullyUpdate
            };

            // Runs the reset on the thread pool, with the token source cancelling after 120000 ms
            // (two minutes).
            ResponseDTO<string> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;

                var result = await _loginViewModel.ResetPasswordApiCall(changePasswordDTO, _selectedCountryCode, cancellationToken);
                return result;
            });
            // Returns without parsing if the activity is gone, so no view is touched.
            if (IsActivityNullOrFinishing())
            {
                return;
            }
            ParseResetPasswordResponse(response);
        }

        //------------------------------------------------------------------------
        // Api Parsings
        //------------------------------------------------------------------------

        private void ParseResetPasswordResponse(ResponseDTO<string> response)
        {
            ShownProgress(false);

            // Failure means a null response, a status other than SUCCESS, or IsSuccess false; the
            // server message wins over the default text.
            if (response == null || (response.Status != ResponseStatusType.SUCCESS || response.IsSuccess == false))
            {
                string error = !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallChangePasswordErrorMsg;
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, error);
                return;
            }

            // Falls back to the standard success text when the server sends no message.
            string msg = !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallChangePasswordSuccessMsg;
            CustomAlertDialog dialog = new CustomAlertDialog(Activity
                                                , ZalmeRexStringResource.SuccessText
                                                , msg
                                                , ZalmeRexStringResource.OkayText
                                                , ZalmeRexStringResource.CancelText);
            // The dialog cannot be dismissed by cancelling. Every handled button first checks that
            // the activity is still alive, then goes back.
            dialog.SetCancelable(false);
            dialog.DialogBtnClick += (sender1, type) =>
            {
                if (type == CustomAlertDialog.DialogBtnType.POSITIVE || type == CustomAlertDialog.DialogBtnType.NEGATIVE || type == CustomAlertDialog.DialogBtnType.CANCEL)
                {
                    if (IsActivityNullOrFinishing())
                    {
                        return;
                    }
                    Activity.OnBackPressed();
                }
            };
            dialog.Show();
        }
    }
}
