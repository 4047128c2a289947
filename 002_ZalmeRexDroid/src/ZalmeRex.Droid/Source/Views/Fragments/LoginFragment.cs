/*
 * Drives the login screen: it loads the selectable countries, checks the entered credentials
 * through the injected LoginViewModel, and sends them to the login endpoint. It then routes the
 * user to a password reset screen, the profile screen or the dashboard, depending on the response.
 * Each network call runs inside Task.Run, and its result is handled back in an async void method
 * that first hides the progress indicator and then shows an alert or navigates. The view
 * references are looked up once in Initialization. The country list in _countries is shared by
 * every call that needs the selected country code. A single CancellationTokenSource field is
 * replaced by each request and cancelled when the fragment is destroyed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Firebase;
using Firebase.Iid;
using Java.IO;
using Java.Lang;
using Ninject;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;
using File = Java.IO.File;
using Firebase.Messaging;
using Context = Android.Content.Context;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// Inherits the progress, content and empty-state handling from ProgressFragment; the inflated
    /// layout is handed to it in OnActivityCreated rather than returned from OnCreateView.
    /// </summary>
    public class LoginFragment : ProgressFragment
    {
        /// <summary>
        /// Inflated in OnCreateView and kept until OnActivityCreated passes it to SetContentView.
        /// </summary>
        private View _contentView;

        /// <summary>
        /// Set to the hosting activity in Initialization and later cast to MainActivity after a
        /// successful login.
        /// </summary>
        private Context _context;

        private Spinner _countrySpinner;
        private EditText _usernameET;
        private EditText _passwordET;
        private EditText _emailET;
        /// <summary>
        /// Acts as a checkbox: empty text means unchecked and the tick glyph means checked; it
        /// starts invisible together with its label.
        /// </summary>
        private TextView _rememberMeCBTV;
        private TextView _headerTV;
        private TextView _passwordLabelTV;
        private TextView _emailLabelTV;
        private TextView _rememberMeLabelTV;
        private TextView _forgotPasswordTV;
        private TextView _termsAndConditionsTV;
        private Button _loginBtn;
        private Button _forgotPassowrdBtn;

        /// <summary>
        /// Starts empty and is replaced by the fetched list. Spinner positions index straight into
        /// this list, so it must stay in the same order as the spinner adapter.
        /// </summary>
        private List<CountryDTO> _countries;

        /// <summary>
        /// Shared by all four API calls; each call replaces it, so OnDestroy cancels only the most
        /// recent request.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        private LoginViewModel _loginViewModel;

        public LoginFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
         
            // Initializes Firebase before any login attempt, because LoginApiCall reads the
            // FirebaseInstanceId token.
            FirebaseApp.InitializeApp(global::Android.App.Application.Context);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view is inflated here but not returned; the base implementation supplies the
            // progress container, and _contentView is attached to it later.
            _contentView = inflater.Inflate(Resource.Layout.fragment_login, container, false);
            // Initialization must run before InitializeListeners because the listeners are
            // attached to the fields it fills.
            Initialization(_contentView);
            InitializeListeners();
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // SetContentView, SetEmptyText and the other base calls rely on _contentView and
            // _context, which were set during OnCreateView.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.no_content));
            SetContentShown(true);
            SetContentEmpty(false);

            UtilityDroid.HideSoftKeyboard(Activity);
            SetTermsAndConditionsTextView();
            // Starts the country fetch without awaiting it; the spinner stays empty until the
            // response arrives.
            GetAndSetLoginCountries();
        }

        public override void OnDestroy()
        {
            // Cancels the latest in-flight request, if any; requests started earlier were replaced
            // in the field and are not cancelled here.
            _cancellationTokenSource?.Cancel();
            base.OnDestroy();
        }

        public static LoginFragment NewInstance()
        {
            LoginFragment fragment = new LoginFragment();
            return fragment;
        }

        private void Initialization(View rootView)
        {
            _context = Activity;

            // Resolves the view model from the application's Ninject container instead of creating
            // it directly.
            _loginViewModel = ZalmeRex.Droid.Source.App.ZalmeRexApp.Container.Get<LoginViewModel>();
            _countries = new List<CountryDTO>();

            _usernameET = rootView.FindViewById<EditText>(Resource.Id.et_username);
            _passwordET = rootView.FindViewById<EditText>(Resource.Id.et_password);
            _emailET = rootView.FindViewById<EditText>(Resource.Id.et_email);
            _rememberMeCBTV = rootView.FindViewById<TextView>(Resource.Id.tv_remember_me);
            _headerTV = rootView.FindViewById<TextView>(Resource.Id.tv_login_header);
            _passwordLabelTV = rootView.FindViewById<TextView>(Resource.Id.tv_password_label);
            _emailLabelTV = rootView.FindViewById<TextView>(Resource.Id.tv_email_label);
            _rememberMeLabelTV = rootView.FindViewById<TextView>(Resource.Id.tv_remember_me_label);
            _rememberMeLabelTV.Visibility = ViewStates.Invisible;
            _rememberMeCBTV.Visibility = ViewStates.Invisible;
            _countrySpinner = rootView.FindViewById<Spinner>(Resource.Id.spn_country);
            _forgotPasswordTV = rootView.FindViewById<TextView>(Resource.Id.tv_forgot_password);
            _termsAndConditionsTV = rootView.FindViewById<TextView>(Resource.Id.tv_terms_and_condition);
            _loginBtn = rootView.FindViewById<Button>(Resource.Id.btn_login);
            _forgotPassowrdBtn = rootView.FindViewById<Button>(Resource.Id.btn_forgot_password);

            // Puts the shared layout into its login state: password and login controls are shown,
            // and the email and forgot-password button are hidden.
            ManageLoginAndForgotPasswordUIState(true);
        }

        private void InitializeListeners()
        {
            _forgotPasswordTV.Click += (sender, e) =>
            {
                ForgotPasswordFragment fragment = ForgotPasswordFragment.NewInstance();
                // Replaces this fragment with the forgot password screen and passes this
                // fragment's class name as the second tag argument.
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, false, true);
            };

            _loginBtn.Click += (sender, e) =>
            {
                UtilityDroid.HideSoftKeyboard(Activity, _loginBtn);
                // The login request is sent only when the view model returns no validation
                // message.
                if (ValidateLoginInputs())
                {
                    LoginApiCall();
                }
            };

            // Toggles the tick glyph; other code reads the checked state only through whether the
            // text is empty.
            _rememberMeCBTV.Click += (sender, e) =>
            {
                if (string.IsNullOrEmpty(_rememberMeCBTV.Text))
                {
                    _rememberMeCBTV.Text = ZalmeRexStringResource.FontIconRightTick;
                }
                else
                {
                    _rememberMeCBTV.Text = "";
                }
            };
        }

        private void MoveToResetPasswordScreen(bool isForcefullyUpdatePassword)
        {
            // Uses the current spinner position without a range check, so the country list must
            // already be loaded when a login response arrives.
            ResetPasswordFragment fragment = ResetPasswordFragment.NewInstance(isForcefullyUpdatePassword, _countries[_countrySpinner.SelectedItemPosition].Code, _usernameET.Text);
            UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, false, true);
        }

        /// <summary>
        /// Builds one sentence in which two phrases are separate click targets. Both phrase
        /// resources must appear verbatim in the sentence resource; otherwise IndexOf returns -1
        /// and the span range is invalid. For example, a phrase of length 5 found at index 11 gets
        /// the span 11 to 16.
        /// </summary>
        private void SetTermsAndConditionsTextView()
        {
            string termsAndConditionString = Resources.GetString(Resource.String.terms_and_condition);
            string privacyPolicyString = this.Resources.GetString(Resource.String.privacy_policy);
            string spannableString = Resources.GetString(Resource.String.terms_and_condition_text);

            int termsStartIndex = spannableString.IndexOf(termsAndConditionString);
            int termsEndIndex = termsStartIndex + termsAndConditionString.Length;

            int privacyPolicyStartIndex = spannableString.IndexOf(privacyPolicyString);
            int privacyPolicyEndIndex = privacyPolicyStartIndex + privacyPolicyString.Length;

            var text = new SpannableString(spannableString);

            var termsClick = new CustomClickableSpan();
            termsClick.Click += v =>
            {
                // Ignores taps until a valid country is selected, because the document URL request
                // needs a country code.
                if (_countrySpinner.SelectedItemPosition < 0 || _countrySpinner.SelectedItemPosition >= _countries.Count) return;
                GetWOTermsAndConditionTermsUrlApiCall(_countries[_countrySpinner.SelectedItemPosition].Code);
            };

            var privacyPolicyClick = new CustomClickableSpan();
            privacyPolicyClick.Click += v =>
            {
                if (_countrySpinner.SelectedItemPosition < 0 || _countrySpinner.SelectedItemPosition >= _countries.Count) return;
                GetWOPrivacyPolicyUrlApiCall(_countries[_countrySpinner.SelectedItemPosition].Code);
            };

            // The spans are exclusive at both ends, so text inserted at their edges is not
            // clickable.
            text.SetSpan(termsClick, termsStartIndex, termsEndIndex, SpanTypes.ExclusiveExclusive);
            text.SetSpan(privacyPolicyClick, privacyPolicyStartIndex, privacyPolicyEndIndex, SpanTypes.ExclusiveExclusive);

            _termsAndConditionsTV.TextFormatted = text;
            // LinkMovementMethod is required for the clickable spans to receive taps; the
            // transparent highlight hides the selection colour when a link is pressed.
            _termsAndConditionsTV.MovementMethod = LinkMovementMethod.Instance;
            _termsAndConditionsTV.SetHighlightColor(Color.Transparent);
        }

        public bool IsLoginUISet()
        {
            // The login button is visible only in the login state, so its visibility tells which
            // of the two modes is active.
            return _loginBtn.Visibility == ViewStates.Visible;
        }

        /// <summary>
        /// Switches the same layout between login mode (password field, forgot-password link, login
        /// button) and password recovery mode (email field and forgot-password button), and changes
        /// the header text to match.
        /// </summary>
        public void ManageLoginAndForgotPasswordUIState(bool isLoginState)
        {

            _emailLabelTV.Visibility = isLoginState ? ViewStates.Gone : ViewStates.Visible;
            _emailET.Visibility = isLoginState ? ViewStates.Gone : ViewStates.Visible;
            _forgotPassowrdBtn.Visibility = isLoginState ? ViewStates.Gone : ViewStates.Visible;

            _passwordLabelTV.Visibility = isLoginState ? ViewStates.Visible : ViewStates.Gone;
            _passwordET.Visibility = isLoginState ? ViewStates.Visible : ViewStates.Gone;
            _forgotPasswordTV.Visibility = isLoginState ? ViewStates.Visible : ViewStates.Gone;
            _loginBtn.Visibility = isLoginState ? ViewStates.Visible : ViewStates.Gone;

            _headerTV.Text = isLoginState ? this.Resources.GetString(Resource.String.welcome) : this.Resources.GetString(Resource.String.change_password);
        }

        private bool ValidateLoginInputs()
        {
            // Passes a null country code when nothing valid is selected, for example when the
            // country list is still empty, and leaves it to the view model to report that case.
            string countryCode = _countrySpinner.SelectedItemPosition > -1 && _countrySpinner.SelectedItemPosition < _countries.Count() ? _countries[_countrySpinner.SelectedItemPosition].Code : null;
            // An empty or null message means the inputs are valid; any other text is shown to the
            // user as is.
            string validationMessage = _loginViewModel.ValidateLoginInputs(_usernameET.Text, _passwordET.Text, countryCode);
            if (!string.IsNullOrEmpty(validationMessage))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, validationMessage);
                return false;
            }
            else
            {
                return true;
            }
        }

        private bool ValidateForgotPasswordInputs()
        {
            // Uses the same country guard as login validation but checks the email field instead
            // of the password.
            string countryCode = _countrySpinner.SelectedItemPosition > -1 && _countrySpinner.SelectedItemPosition < _countries.Count() ? _countries[_countrySpinner.SelectedItemPosition].Code : null;
            string validationMessage = _loginViewModel.ValidateForgotPasswordInputs(_usernameET.Text, _emailET.Text, countryCode);
            if (!string.IsNullOrEmpty(validationMessage))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, validationMessage);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Chooses the spinner item whose code matches the device region name. If no code matches,
        /// FindIndex returns -1 and the first item is used. If the region matches the third entry,
        /// position 2 is selected.
        /// </summary>
        private void SetCountrySpinner(List<CountryDTO> countries)
        {
            string deviceCountry = _loginViewModel.GetDeviceCurrentRegionName();
            // Searches _countries rather than the countries parameter; the only caller here passes
            // the same list.
            int defaultSpinnerPosition = _countries.FindIndex(item => item.Code.Equals(deviceCountry));
            int selectedSpinnerPosition = defaultSpinnerPosition == -1 ? 0 : defaultSpinnerPosition;

            CountrySpinnerAdapter adapter = new CountrySpinnerAdapter(Activity, countries, Resource.Layout.custom_spinner_dropdown_text_view, Resource.Layout.custom_spinner_dropdown_image_with_text_view);
            _countrySpinner.Selected = true;
            _countrySpinner.Adapter = adapter;
            // The handler is removed before SetSelection and attached again in a posted callback,
            // so the selection made in code here is not reported to it.
            _countrySpinner.ItemSelected -= OnCountrySpinnerItemSelect;
            _countrySpinner.SetSelection(selectedSpinnerPosition);
            _countrySpinner.Post(() => _countrySpinner.ItemSelected += OnCountrySpinnerItemSelect);
        }

        private void OnCountrySpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            //nothing to do
        }

        /// <summary>
        /// Shows progress while the list loads, then fills the spinner; async void means an
        /// exception from the fetch is not returned to the caller.
        /// </summary>
        private async void GetAndSetLoginCountries()
        {
            ShownProgress(true);
            _countries = await _loginViewModel.GetLoginCountriesAsync();
            SetCountrySpinner(_countries);
            ShownProgress(false);
        }

        private async void LoginApiCall()
        {
            ShownProgress(true);
            // The Firebase token lookup, request building and network call run on a thread-pool
            // thread, and the result comes back here for UI handling.
            ResponseDTO<LoginResDTO> response = await Task.Run(async () =>
            {
                string FCMToken = FirebaseInstanceId.Instance.Token;
                // Stores the current Firebase token in the view model before the login request is
                // created.
                _loginViewModel.SetDeviceFCMToken(FCMToken);
                UserModel loginRequest = _loginViewModel.CreateLoginRequest(_usernameET.Text, _passwordET.Text, _countries[_countrySpinner.SelectedItemPosition].Code, 2);
                string loginRequestJson = Newtonsoft.Json.JsonConvert.SerializeObject(loginRequest);

                _cancellationTokenSource = new CancellationTokenSource();
                // Sets a 120000 ms (two minute) timeout on the request, after which the token is
                // cancelled.
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                // One view model call both logs in and fetches customer details.
                ResponseDTO<LoginResDTO> responseTask = await _loginViewModel.GlobalLoginAndFetchCustomerDetailsApiCall(loginRequest,cancellationToken);
                return responseTask;
            });

            ParseLoginResponse(response);
        }

        private async void ForgotPasswordApiCall()
        {
            ShownProgress(true);
            // Follows the same pattern as login: the request is built from the username, email and
            // selected country, then sent with its own two minute cancellation token.
            ResponseDTO<string> response = await Task.Run(async () =>
            {
                UserModel forgotPasswordRequest = _loginViewModel.CreateForgotPasswordRequest(_usernameET.Text, _emailET.Text, _countries[_countrySpinner.SelectedItemPosition].Code);

                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                ResponseDTO<string> responseTask = await _loginViewModel.ForgotPasswordApiCall(forgotPasswordRequest, cancellationToken);
                return responseTask;
            });

            ParseForgotPasswordResponse(response);
        }

        private async void GetWOTermsAndConditionTermsUrlApiCall(string countryCode)
        {
            ShownProgress(true);
            // Replaces the shared cancellation source, so a terms request started here becomes the
            // one cancelled by OnDestroy.
            ResponseDTO<string> response = await Task.Run(async () =>
            {

                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                ResponseDTO<string> responseTask = await _loginViewModel.GetWOTermsAndConditionTermsUrlApiCall(countryCode,cancellationToken);
                return responseTask;
            });

            ParseTermsUrlResponse(response);
        }

        private async void GetWOPrivacyPolicyUrlApiCall(string countryCode)
        {
            ShownProgress(true);
            ResponseDTO<string> response = await Task.Run(async () =>
            {

                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                ResponseDTO<string> responseTask = await _loginViewModel.GetWOPrivacyPolicyUrlApiCall(countryCode,cancellationToken);
                return responseTask;
            });

            // Privacy policy responses use the same handler as terms responses, so both open in
            // the same document web view.
            ParseTermsUrlResponse(response);
        }

        private async void ParseLoginResponse(ResponseDTO<LoginResDTO> response)
        {
            // Returns without hiding progress or showing anything when the inherited check says
            // the fragment should not continue.
            if (!ShouldContinueWithSetDataOfFragment(typeof(LoginFragment)))
            {
                return;
            }

            // A null response or a status other than success shows the server message, or a
            // generic login error when the message is empty.
            if (response == null || response.Status != ResponseStatus.Success)
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallLoginErrorMsg);
            }
            else if (response != null && response.Data is null)
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallLoginErrorMsg);
            }
            else
            {
                ShownProgress(false);

                // Either password flag sends the user to the reset screen, and only the forced
                // flag is passed on to it.
                if (response.Data.isPasswordChangeRequired || response.Data.isForcefullyUpdatePassword)
                {
                    MoveToResetPasswordScreen(response.Data.isForcefullyUpdatePassword);
                }
                else
                {
                    // Prepares a folder inside the app's internal files directory for customer
                    // data, and creates it when it is missing or exists as something other than a
                    // directory.
                    string customerDirectoryPath = Context.FilesDir.AbsolutePath + "/ZalmeRex";
                    File customerDataDirectory = new File(customerDirectoryPath);

                    if (customerDataDirectory != null)
                    {
                        if (!customerDataDirectory.Exists() || !customerDataDirectory.IsDirectory)
                        {
                            customerDataDirectory.Mkdir();
                        }
                    }

                    // Hands the login data, the selected country and the data folder path to the
                    // view model, which reports whether it could store them.
                    bool isSuccess = await _loginViewModel.HandleLoginResponse(response.Data, _countries[_countrySpinner.SelectedItemPosition], customerDirectoryPath);

                    if (isSuccess)
                    {
                        // When the first-time flag is false, the activity is recreated with an
                        // intent extra naming ProfileFragment; otherwise the dashboard is selected
                        // first and the activity is recreated.
                        if (!_loginViewModel.GetIsUserLoggedInFirstTime())
                        {
                            ((MainActivity)_context).SetBottomBarVisibilityState(false);
                            Activity.Intent.PutExtra("initial_load_fragment_bundle_extra", typeof(ProfileFragment).Name);
                            Activity.Recreate();
                        }
                        else
                        {
                            ((MainActivity)Activity).SetDashboardFrament(false, true);
                            Activity.Recreate();
                        }
                    }
                    else
                    {
                        // If the login data could not be stored, the session is logged out and an
                        // error about saving the auth token is shown.
                        _loginViewModel.Logout();
                        UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.AuthTokenSaveLocallyErrorMsg);
                    }
                }
            }
        }

        private void ParseForgotPasswordResponse(ResponseDTO<string> response)
        {
            // Stops early when the hosting activity is gone or finishing.
            if (IsActivityNullOrFinishing())
            {
                return;
            }
            ShownProgress(false);
            // Shows the response message, or the fallback forgot-password message, then switches
            // the layout back to login mode.
            UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallForgotPasswordErrorMsg);
            ManageLoginAndForgotPasswordUIState(true);
        }

        private void ParseTermsUrlResponse(ResponseDTO<string> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            // Null responses, unsuccessful statuses and missing data each show the server message
            // or the fallback text for the terms URL, and then return.
            if (response == null || response.Status != ResponseStatus.Success)
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTermsUrlErrorMsg);
                return;
            }
            else if (response != null && response.Data is null)
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTermsUrlErrorMsg);
                return;
            }

            ((MainActivity)Activity).SetAndOpenDocumentWebViewDialogFragment(response.Data, false, false);
        }
    }
}
