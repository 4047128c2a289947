/*
 * Runs a two-step password recovery screen in which the user enters a username, an email and a
 * country, and the login view model validates the input and builds the requests. When the selected
 * country code is "GB", the first request asks for a verification code. A success that does not
 * report a changed password then reveals the code and new-password fields, and the reset button
 * sends a second request carrying them. Any other country sends a single request and shows its
 * result in an alert. The country list loads after the activity is created and feeds both
 * validation and request building through the spinner's selected position.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Ninject;
using System;
using System.Collections.Generic;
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
    public class ForgotPasswordFragment : ProgressFragment
    {
        View _contentView;

        Context _context;

        EditText _emailET, _usernameET;
        Spinner _countrySpinner;

        TextView _verificationCodeLabelTV;
        EditText _verificationCodeET;
        TextView _resendTV;

        TextView _newPasswordLabelTV;
        EditText _newPasswordET;
        TextView _confirmPasswordLabelTV;
        EditText _confirmPasswordET;

        Button _forgotPassowrdBtn, _resetPassowrdBtn;

        /// <summary>
        /// Replaced by each request that creates one, so OnDestroy cancels only the most recent
        /// token source.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;

        LoginViewModel _loginViewModel;
        /// <summary>
        /// Stays null until GetAndSetLoginCountries finishes; spinner positions index directly into
        /// this list.
        /// </summary>
        List<CountryDTO> _countries;

        public ForgotPasswordFragment() { }

        public static ForgotPasswordFragment NewInstance()
        {
            var fragment = new ForgotPasswordFragment();
            return fragment;
        }

        /// <summary>
        /// Must run on the freshly inflated view before InitializeListeners, because the listeners
        /// attach to the buttons looked up here.
        /// </summary>
        private void Initialization(View rootView)
        {
            _context = Activity;
            _loginViewModel = ZalmeRexApp.Container.Get<LoginViewModel>();

            _emailET = rootView.FindViewById<EditText>(Resource.Id.emailET);
            _usernameET = rootView.FindViewById<EditText>(Resource.Id.usernameET);
            _countrySpinner = rootView.FindViewById<Spinner>(Resource.Id.countrySpinner);

            _verificationCodeLabelTV = rootView.FindViewById<TextView>(Resource.Id.verificationCodeLabelTV);
            _verificationCodeET = rootView.FindViewById<EditText>(Resource.Id.verificationCodeET);
            _resendTV = rootView.FindViewById<TextView>(Resource.Id.resendTV);

            _newPasswordLabelTV = rootView.FindViewById<TextView>(Resource.Id.newPasswordLabelTV);
            _newPasswordET = rootView.FindViewById<EditText>(Resource.Id.newPasswordET);
            _confirmPasswordLabelTV = rootView.FindViewById<TextView>(Resource.Id.confirmPasswordLabelTV);
            _confirmPasswordET = rootView.FindViewById<EditText>(Resource.Id.confirmPasswordET);

            _forgotPassowrdBtn = rootView.FindViewById<Button>(Resource.Id.forgotPassowrdBtn);
            _resetPassowrdBtn = rootView.FindViewById<Button>(Resource.Id.resetPassowrdBtn);
        }

        private void InitializeListeners()
        {
            // First step: once validation passes, focus leaves the identity fields and a
            // verification-code request is sent.
            _forgotPassowrdBtn.Click += (sender, e) =>
            {
                UtilityDroid.HideSoftKeyboard(Activity, _forgotPassowrdBtn);
                if (ValidateForgotPasswordInputs())
                {
                    _emailET.ClearFocus();
                    _usernameET.ClearFocus();
                    ForgotPasswordApiCall(true); //true:Verification code API call
                }
            };

            // Second step: sends the entered code and new password once all four reset fields pass
            // validation.
            _resetPassowrdBtn.Click += (sender, e) =>
            {
                UtilityDroid.HideSoftKeyboard(Activity, _forgotPassowrdBtn);
                if (ValidateChangePasswordInputs())
                {
                    ForgotPasswordApiCall(false); //NOT verification code API call
                }
            };

            // Repeats the first-step request. SetResetPassCodeEmailSentState has already disabled
            // the identity fields, so the same values are sent again.
            _resendTV.Click += (sender, e) =>
            {
                UtilityDroid.HideSoftKeyboard(Activity, _forgotPassowrdBtn);
                if (ValidateForgotPasswordInputs())
                {
                    ForgotPasswordApiCall(true); //true:Verification code API call
                }
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The inflated layout is kept in _contentView and only handed to SetContentView in
        /// OnActivityCreated; the view returned here is the base class's.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.forgot_password_fragment, container, false);
            Initialization(_contentView);
            InitializeListeners();
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // Needs _contentView from OnCreateView. Loading the countries comes last, after the
            // content state is set.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.app_empty_text));
            SetContentShown(true);
            SetContentEmpty(false);
            GetAndSetLoginCountries();
        }

        public override void OnDestroy()
        {
            // Stays null if no request has been made.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Shows progress while the country list is fetched, then fills the spinner and hides
        /// progress.
        /// </summary>
        private async void GetAndSetLoginCountries()
        {
            ShownProgress(true);
            _countries = await _loginViewModel.GetLoginCountriesAsync();
            SetCountrySpinner(_countries);
            ShownProgress(false);
        }

        /// <summary>
        /// Preselects the entry whose Code equals the device region name and falls back to position
        /// 0. For example, with the list [GB, FR], region "FR" gives index 1, while a region not in
        /// the list gives -1, which becomes 0. The lookup uses _countries, which is the same list
        /// as the countries argument when this is called from GetAndSetLoginCountries.
        /// </summary>
        private void SetCountrySpinner(List<CountryDTO> countries)
        {
            var deviceCountry = _loginViewModel.GetDeviceCurrentRegionName();
            var countryCodeIndex = _countries.FindIndex(item => item.Code.Equals(deviceCountry));
            var positionToSelect = countryCodeIndex == -1 ? 0 : countryCodeIndex;

            CountrySpinnerAdapter adapter = new CountrySpinnerAdapter(Activity, countries, Resource.Layout.country_selection_fragment_view, Resource.Layout.country_spinner_item);

            _countrySpinner.Selected = true;
            _countrySpinner.Adapter = adapter;
            // The handler is detached before the programmatic SetSelection and reattached in a
            // posted action. This keeps the initial selection from reaching it.
            _countrySpinner.ItemSelected -= OnCountrySpinnerItemSelect;
            _countrySpinner.SetSelection(positionToSelect);

            _countrySpinner.Post(() =>
            {
                _countrySpinner.ItemSelected += OnCountrySpinnerItemSelect;
            });
        }

        /// <summary>
        /// Intentionally empty; it only has to exist so it can be detached and reattached above.
        /// </summary>
        void OnCountrySpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
        }

        //-----------------------------------------------------------------------------
        // Validations
        //-----------------------------------------------------------------------------

        private bool ValidateForgotPasswordInputs()
        {
            // Passes the selected country's code, or null when the list is not loaded or the
            // position is out of range. For example, a null _countries gives a null code. The view
            // model returns the error text.
            var error = _loginViewModel.ValidateForgotPasswordInputs(_usernameET.Text, _emailET.Text, _countries != null && _countrySpinner.SelectedItemPosition > -1 && _countrySpinner.SelectedItemPosition < _countries.Count ? _countries[_countrySpinner.SelectedItemPosition].Code : null);

            // A non-empty string means a failed rule: the text is shown in an alert and the action
            // does not proceed.
            if (!string.IsNullOrEmpty(error))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, error);
                return false;
            }

            return true;
        }

        private bool ValidateChangePasswordInputs()
        {
            // The reset step validates the email, the verification code and both password fields
            // together.
            var error = _loginViewModel.ValidateResetPasswordInputs(_emailET.Text, _verificationCodeET.Text, _newPasswordET.Text, _confirmPasswordET.Text);

            if (!string.IsNullOrEmpty(error))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Switches to the second step. It locks the email, username and country, reveals the code,
        /// resend and password fields, and swaps the forgot button for the reset button.
        /// </summary>
        private void SetResetPassCodeEmailSentState()
        {
            _emailET.Enabled = false;
            _usernameET.Enabled = false;
            _verificationCodeLabelTV.Visibility = ViewStates.Visible;
            _verificationCodeET.Visibility = ViewStates.Visible;
            _resendTV.Visibility = ViewStates.Visible;
            _newPasswordLabelTV.Visibility = ViewStates.Visible;
            _newPasswordET.Visibility = ViewStates.Visible;
            _confirmPasswordLabelTV.Visibility = ViewStates.Visible;
            _confirmPasswordET.Visibility = ViewStates.Visible;
            _forgotPassowrdBtn.Visibility = ViewStates.Gone;
            _resetPassowrdBtn.Visibility = ViewStates.Visible;
            _countrySpinner.Enabled = false;
        }

        //------------------------------------------------------------------------
        // Api Calls
        //------------------------------------------------------------------------

        private async void ForgotPasswordApiCall(bool requestForSendVerificationCode)
        {
            ForgotPasswordDTO forgotPasswordDTO;
            ShownProgress(true);

            // Indexes _countries without a range check, relying on the validation that just ran to
            // confirm the list is loaded and the position is in range.
            if (_countries[_countrySpinner.SelectedItemPosition].Code == "GB")
            {
                // The code request sends an empty code, false and an empty password. The reset
                // request sends the entered code, true and the new password.
                forgotPasswordDTO = requestForSendVerificationCode ? _loginViewModel.CreateForgotPasswordRequest(_usernameET.Text, _emailET.Text, "", false, "", _countries[_countrySpinner.SelectedItemPosition].Code) : _loginViewModel.CreateForgotPasswordRequest(_usernameET.Text, _emailET.Text, _verificationCodeET.Text, true, _newPasswordET.Text, _countries[_countrySpinner.SelectedItemPosition].Code);

                // Runs the call on the thread pool with a 120000 ms (two-minute) timeout. Parsing
                // happens after the await, which resumes on the calling context.
                ResponseDTO<Dictionary<string, object>> response = await Task.Run(async () =>
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                    _cancellationTokenSource.CancelAfter(120000);
                    var cancellationToken = _cancellationTokenSource.Token;

                    var result = await _loginViewModel.SendUserDetailsApiCall(forgotPasswordDTO, _countries[_countrySpinner.SelectedItemPosition].Code, cancellationToken);
                    return result;
                });
                ParseForgotPasswordResponse(response, forgotPasswordDTO);
            }
            else
            {
                // Other countries use one request, built from a UserModel, with a token that has
                // no timeout.
                _cancellationTokenSource = new CancellationTokenSource();
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                UserModel userModel = _loginViewModel.CreateForgotPasswordRequest(_usernameET.Text, _emailET.Text, _countries[_countrySpinner.SelectedItemPosition].Code);
                ResponseDTO<string> response = await _loginViewModel.ForgotPasswordApiCall(userModel, cancellationToken);
                ParseExceptUnitedKingdomForgotPasswordResponse(response);
            }
        }

        //------------------------------------------------------------------------
        // Api Parsings
        //------------------------------------------------------------------------

        private void ParseExceptUnitedKingdomForgotPasswordResponse(ResponseDTO<string> response)
        {
            // Returns before touching any view if the activity is gone.
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            // Failure means a null response, a status other than SUCCESS, or IsSuccess false. The
            // server message is preferred over the default error text.
            if (response == null || (response.Status != ResponseStatusType.SUCCESS || response.IsSuccess == false))
            {
                string error = !string.IsNullOrEmpty(response?.Message) ? response.Message : !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallForgotPasswordErrorMsg;
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, error);
                return;
            }

            // With no server message, success shows a fixed confirmation text.
            string msg = !string.IsNullOrEmpty(response.Message) ? response.Message : "Password changed successfully";
            UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.SuccessText, msg);
        }

        private void ParseForgotPasswordResponse(ResponseDTO<Dictionary<string, object>> response, ForgotPasswordDTO forgotPasswordDTO)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            if (response == null || (response.Status != ResponseStatusType.SUCCESS || response.IsSuccess == false))
            {
                string error = !string.IsNullOrEmpty(response?.Message) ? response.Message : !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallForgotPasswordErrorMsg;
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, error);
                return;
            }

            // The fallback text depends on the step: a code-sent message for the first request and
            // a password-changed message for the reset.
            string msg = !string.IsNullOrEmpty(response.Message) ? response.Message : !forgotPasswordDTO.IsVerify ? "Verification code set to your email" : "Password changed successfully";
            // Data must contain "IsPasswordChanged" as a boolean; a missing key or a different
            // type throws here.
            if ((bool)response.Data["IsPasswordChanged"])
            {
                // The dialog cannot be dismissed by cancelling, and every handled button leads
                // back to the previous screen.
                CustomAlertDialog dialog = new CustomAlertDialog(Activity
                                            , ZalmeRexStringResource.SuccessText
                                            , msg
                                            , ZalmeRexStringResource.OkayText
                                            , ZalmeRexStringResource.CancelText);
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
            else
            {
                // A first-step success unlocks the second step before the confirmation alert is
                // shown.
                if (!forgotPasswordDTO.IsVerify)
                {
                    SetResetPassCodeEmailSentState();
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.SuccessText, msg);
                }
                else
                {
                    // The reset request succeeded without reporting a changed password; the dialog
                    // still confirms and navigates back.
                    CustomAlertDialog dialog = new CustomAlertDialog(Activity
                                               , ZalmeRexStringResource.SuccessText
                                               , msg
                                               , ZalmeRexStringResource.OkayText
                                               , ZalmeRexStringResource.CancelText);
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
    }
}
