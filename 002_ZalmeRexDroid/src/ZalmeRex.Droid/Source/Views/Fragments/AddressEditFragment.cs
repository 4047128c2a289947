/*
 * Edits a postal address in a form with text fields, a country dropdown and a state dropdown, and
 * hands the entered values to a callback supplied by the caller when the save action passes
 * validation. A caller creates it through NewInstance, which copies the starting values and lists
 * into fields. The fragment lifecycle then inflates and binds the layout in OnCreateView, and
 * OnActivityCreated fills the fields and spinners. If no country list was supplied, the list is
 * fetched in the background through the view model. Choosing a country whose states should be
 * shown starts a states fetch, and after each await the response is parsed into a spinner adapter.
 * Validation shows an error view for each failing field and keeps the screen open. When validation
 * succeeds, the callback runs and the screen navigates back.
 */
#region usings

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;

#endregion

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// Inflates its own form but returns the base class's view from OnCreateView, and hands the
    /// form over later through SetContentView in OnActivityCreated.
    /// </summary>
    public class AddressEditFragment : ProgressFragment
    {
        #region Variables

        /// <summary>
        /// The inflated form, held from OnCreateView until OnActivityCreated passes it to
        /// SetContentView.
        /// </summary>
        private View _contentView;
        /// <summary>
        /// Set to the hosting Activity in Initialization and used to look up string resources.
        /// </summary>
        private Context _context;
        private EditText _nameOfAddressET;
        private EditText _addressLine1ET;
        private EditText _addressLine2ET;
        private EditText _addressLine3ET;
        private Spinner _countrySpinner;
        private TextView _stateLabelTV;
        private TextView _stateSpinnerDropdownImgTV;
        private Spinner _stateSpinner;
        private EditText _townOrCityET;
        private EditText _postCodeET;
        /// <summary>
        /// Error rows, one per validated field. Validation makes them visible; the TextChanged
        /// listeners hide them again once the field's text is acceptable.
        /// </summary>
        private LinearLayout _nameOfAddressErrorView;
        private LinearLayout _addressLine1ErrorView;
        private LinearLayout _addressLine2ErrorView;
        private LinearLayout _addressLine3ErrorView;
        private LinearLayout _stateErrorView;
        private LinearLayout _townOrCityErrorView;
        private LinearLayout _postCodeErrorView;
        /// <summary>
        /// Receive the message text for the error row above them, either the empty-field message or
        /// the over-32-characters message.
        /// </summary>
        private TextView _nameOfAddressErrorTV;
        private TextView _addressLine1ErrorTV;
        private TextView _addressLine2ErrorTV;
        private TextView _addressLine3ErrorTV;
        private TextView _stateErrorTV;
        private TextView _townOrCityErrorTV;
        private TextView _postCodeErrorTV;

        /// <summary>
        /// Starting values copied into the EditTexts by SetAddressData. Saving reads the EditTexts
        /// directly, so these fields are not kept in step with typing.
        /// </summary>
        private string _nameOfAddress;
        private string _addressLine1;
        private string _addressLine2;
        private string _addressLine3;
        /// <summary>
        /// Current country. It comes from NewInstance, from the spinner lookup in
        /// SetCountrySpinner, or from a user pick. While it is null, the state label, visibility,
        /// fetch and state validation are all skipped.
        /// </summary>
        private CountryDTO _selectedCountry;
        /// <summary>
        /// Null means no state is chosen. It is reset whenever the user picks a country, and
        /// position 0 of the state spinner also maps to null.
        /// </summary>
        private StatesDTO _selectedState;
        /// <summary>
        /// Backs the country spinner adapter. OnCountrySpinnerItemSelect indexes it by spinner
        /// position, so it must be the same list the adapter was built from.
        /// </summary>
        private List<CountryDTO> _countries;
        /// <summary>
        /// Backs the state spinner adapter and is indexed by spinner position in
        /// OnStateSpinnerItemSelect.
        /// </summary>
        private List<StatesDTO> _states;
        private string _city;
        private string _postCode;
        private Action<string, string, string, string, string, string, CountryDTO, StatesDTO> _saveBtnClick;
        /// <summary>
        /// Applied to the post code field's Enabled flag in Initialization.
        /// </summary>
        private bool _allowPostCodeEdit;

        /// <summary>
        /// Replaced by each API call with a new source that times out after 120000 ms (120 s).
        /// OnDestroy cancels whichever source was created last.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Resolved from the app container. It supplies the state label and visibility rules, the
        /// preferred country code, and both API calls.
        /// </summary>
        private BaseViewModel _baseViewModel;

        #endregion

        #region overrided methods

        public AddressEditFragment()
        {
        }

        /// <summary>
        /// Turning on HasOptionsMenu is what makes the menu callbacks below run, and those
        /// callbacks wire the save action.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            //Let this frag add save menu option by overriding OnCreateOptionMenu
            HasOptionsMenu = true;
        }

        /// <summary>
        /// Binds controls and attaches listeners before any data is written. SetAddressData in
        /// OnActivityCreated depends on these fields being set here.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.fragment_address_edit, container, false);
            Initialization(_contentView);
            InitializeListeners();
            // The base view is what gets displayed; the form in _contentView is placed into it
            // later by SetContentView.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// Sets the content view and the empty text first, then the title, then hides the keyboard.
        /// Data loading comes last so that any progress shown by a fetch applies to content already
        /// in place.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.NoData));
            SetContentShown(true);
            SetContentEmpty(false);
            SetTitle();
            UtilityDroid.HideSoftKeyboard(Activity);
            SetAddressData();
        }

        /// <summary>
        /// Clears items already in the menu, inflates the save menu, and wires the click of the
        /// save item's action view. The title is then set again.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            menu.Clear();
            inflater.Inflate(Resource.Menu.menu_save, menu);

            for (int i = 0; i < menu.Size(); i++)
            {
                var menuItem = menu.GetItem(i);

                if (menuItem.ItemId == Resource.Id.action_save)
                {
                    var view = menuItem.ActionView;
                    ApplySaveMenuItemClick(view);
                }
            }

            SetTitle();
        }

        /// <summary>
        /// Runs the same clear, inflate and wire steps each time the menu is prepared, so the save
        /// action is wired on the menu currently shown.
        /// </summary>
        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            menu.Clear();
            Activity.MenuInflater.Inflate(Resource.Menu.menu_save, menu);

            for (int i = 0; i < menu.Size(); i++)
            {
                var menuItem = menu.GetItem(i);
                if (menuItem.ItemId == Resource.Id.action_save)
                {
                    var view = menuItem.ActionView;
                    ApplySaveMenuItemClick(view);
                }
            }
        }


        public override void OnDestroy()
        {
            // Cancelling lets a pending fetch that holds this token stop. The parse methods also
            // return early if the activity is gone.
            _cancellationTokenSource?.Cancel();
            base.OnDestroy();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Stores every value in instance fields rather than in an arguments Bundle, then returns
        /// the fragment for the caller to display.
        /// </summary>
        public static AddressEditFragment NewInstance(string nameOfAddress, string addressLine1, string addressLine2,
            string addressLine3, string city, string postCode, CountryDTO selectedCountry,
            StatesDTO selectedState, List<CountryDTO> countries, List<StatesDTO> states,
            Action<string, string, string, string, string, string, CountryDTO, StatesDTO> saveBtnClick,
            bool allowPostCodeEdit)
        {
            var fragment = new AddressEditFragment();
            fragment._nameOfAddress = nameOfAddress;
            fragment._addressLine1 = addressLine1;
            fragment._addressLine2 = addressLine2;
            fragment._addressLine3 = addressLine3;
            // Uses the given country, else the first entry of countries, else null. Example: a
            // null selectedCountry with countries [A, B] yields A.
            fragment._selectedCountry = selectedCountry != null ? selectedCountry : countries != null && countries.Count > 0 ? countries[0] : null;
            fragment._selectedState = selectedState;
            fragment._city = city;
            fragment._postCode = postCode;
            fragment._countries = countries;
            fragment._states = states;
            fragment._saveBtnClick = saveBtnClick;
            fragment._allowPostCodeEdit = allowPostCodeEdit;
            return fragment;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Looks up every control by resource id. It must run before the listeners are attached and
        /// before any text is set.
        /// </summary>
        private void Initialization(View rootView)
        {
            _context = Activity;
            _baseViewModel = ZalmeRexApp.Container.Get<BaseViewModel>();
            _nameOfAddressET = rootView.FindViewById<EditText>(Resource.Id.et_name_of_address);
            _addressLine1ET = rootView.FindViewById<EditText>(Resource.Id.et_address_line_one);
            _addressLine2ET = rootView.FindViewById<EditText>(Resource.Id.et_address_line_two);
            _addressLine3ET = rootView.FindViewById<EditText>(Resource.Id.et_address_line_three);
            _countrySpinner = rootView.FindViewById<Spinner>(Resource.Id.spinner_country);
            _stateLabelTV = rootView.FindViewById<TextView>(Resource.Id.tv_state_label);
            _stateSpinnerDropdownImgTV = rootView.FindViewById<TextView>(Resource.Id.tv_spinner_state_custom_dropdown_img);
            _stateSpinner = rootView.FindViewById<Spinner>(Resource.Id.spinner_state);
            _townOrCityET = rootView.FindViewById<EditText>(Resource.Id.et_city);
            _postCodeET = rootView.FindViewById<EditText>(Resource.Id.et_post_code);
            // A false value disables the post code field, but its starting text is still shown.
            _postCodeET.Enabled = _allowPostCodeEdit;

            _nameOfAddressErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.error_view_name_of_address);
            _addressLine1ErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.error_view_address_line_one);
            _addressLine2ErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.error_view_address_line_two);
            _addressLine3ErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.error_view_address_line_three);
            _stateErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.error_view_state);
            _townOrCityErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.error_view_city);
            _postCodeErrorView = rootView.FindViewById<LinearLayout>(Resource.Id.error_view_post_code);

            _nameOfAddressErrorTV = rootView.FindViewById<TextView>(Resource.Id.tv_error_name_of_address);
            _addressLine1ErrorTV = rootView.FindViewById<TextView>(Resource.Id.tv_error_address_line_one);
            _addressLine2ErrorTV = rootView.FindViewById<TextView>(Resource.Id.tv_error_address_line_two);
            _stateErrorTV = rootView.FindViewById<TextView>(Resource.Id.tv_error_state);
            _addressLine3ErrorTV = rootView.FindViewById<TextView>(Resource.Id.tv_error_address_line_three);
            _townOrCityErrorTV = rootView.FindViewById<TextView>(Resource.Id.tv_error_city);
            _postCodeErrorTV = rootView.FindViewById<TextView>(Resource.Id.tv_error_post_code);
        }

        private void InitializeListeners()
        {
            _nameOfAddressET.TextChanged += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()) && e.Text.ToString().Length <= 32)
                {
                    _nameOfAddressErrorView.Visibility = ViewStates.Gone;
                }
            };

            _addressLine1ET.TextChanged += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()) && e.Text.ToString().Length <= 32)
                {
                    _addressLine1ErrorView.Visibility = ViewStates.Gone;
                }
            };

            _addressLine2ET.TextChanged += (sender, e) =>
            {
                if (e.Text.ToString().Length <= 32)
                {
                    _addressLine2ErrorView.Visibility = ViewStates.Gone;
                }
            };

            _addressLine3ET.TextChanged += (sender, e) =>
            {
                if (e.Text.ToString().Length <= 32)
                {
                    _addressLine3ErrorView.Visibility = ViewStates.Gone;
                }
            };

            _townOrCityET.TextChanged += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()) && e.Text.ToString().Length <= 32)
                {
                    _townOrCityErrorView.Visibility = ViewStates.Gone;
                }
            };

            _postCodeET.TextChanged += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(e.Text.ToString()) && e.Text.ToString().Length <= 32)
                {
                    _postCodeErrorView.Visibility = ViewStates.Gone;
                }
            };
        }

        /// <summary>
        /// Casts Activity to MainActivity, so the host must be that activity type. It is called
        /// from both OnActivityCreated and OnCreateOptionsMenu.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.AddressEditScreenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.action_up_description), ZalmeRexStringResource.CancelText);
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRexStringResource.FontIconLocationHolo);
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
        }

        /// <summary>
        /// Writes the starting values into the EditTexts, then fills the country spinner and
        /// manages the state controls.
        /// </summary>
        private void SetAddressData()
        {
            _nameOfAddressET.Text = _nameOfAddress;
            _addressLine1ET.Text = _addressLine1;
            _addressLine2ET.Text = _addressLine2;
            _addressLine3ET.Text = _addressLine3;
            _townOrCityET.Text = _city;
            _postCodeET.Text = _postCode;

            // A non-empty supplied list is shown immediately. Otherwise the fetch fills the
            // spinner later, from ParseAllCountriesCountryResponse.
            if (_countries != null && _countries.Count > 0)
            {
                SetCountrySpinner(_countries);
            }
            else
            {
                GetAllCountriesCountryApiCall();
            }

            // Runs right away with the current _selectedCountry. If no country is known yet, it
            // returns without changing the state controls.
            SetAndManageStateData();
        }

        /// <summary>
        /// Sets the state label from the country code, then either shows the state label, icon and
        /// spinner and fetches that country's states, or hides all three.
        /// </summary>
        private void SetAndManageStateData()
        {
            if (_selectedCountry == null)
            {
                return;
            }

            _stateLabelTV.Text = _baseViewModel.GetStateLabelNameAsPerCountry(_selectedCountry.Code);
            if (_baseViewModel.ShouldShowState(_selectedCountry.Code))
            {
                _stateSpinnerDropdownImgTV.Visibility = ViewStates.Visible;
                _stateLabelTV.Visibility = ViewStates.Visible;
                _stateSpinner.Visibility = ViewStates.Visible;

                if (_selectedCountry != null)
                {
                    GetStatesByCountryApiCall(_selectedCountry.Code);
                }
            }
            else
            {
                _stateSpinnerDropdownImgTV.Visibility = ViewStates.Gone;
                _stateLabelTV.Visibility = ViewStates.Gone;
                _stateSpinner.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Builds the adapter and selects the matching country. The selection handler is detached
        /// before SetSelection and re-attached in a posted callback. This keeps the programmatic
        /// selection from being handled as a user pick, which would clear _selectedState and fetch
        /// states again.
        /// </summary>
        private void SetCountrySpinner(List<CountryDTO> countries)
        {
            var countrySpinnerAdapter = new ArrayAdapter<CountryDTO>(Activity, Resource.Layout.spinner_country, countries);
            countrySpinnerAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item_country);
            _countrySpinner.Adapter = countrySpinnerAdapter;
            _countrySpinner.ItemSelected -= OnCountrySpinnerItemSelect;
            // Prefers the code of the already selected country; otherwise uses the preferred code
            // from the view model. Example: with no selection and the preferred code at index 2,
            // the spinner selects 2 and _selectedCountry becomes countries[2]. With no match, both
            // are left unchanged.
            var isoCode = _selectedCountry?.Code;
            if (!string.IsNullOrEmpty(isoCode))
            {
                var index = countries.FindIndex(item => item.Code.Equals(isoCode));
                if (index != -1 && index <= countries.Count)
                {
                    _countrySpinner.SetSelection(index);
                    _selectedCountry = countries[index];
                }
            }
            else
            {
                var index = countries.ToList().FindIndex(item => item.Code.Equals(_baseViewModel.GetCountryCodeFromPreference()));
                if (index != -1 && index <= countries.Count)
                {
                    _countrySpinner.SetSelection(index);
                    _selectedCountry = countries[index];
                }
            }
            
            _countrySpinner.Post(() =>
            {
                _countrySpinner.ItemSelected += OnCountrySpinnerItemSelect;
            });
        }

        /// <summary>
        /// Builds the state adapter and selects the matching state. The handler is detached and
        /// re-attached after a post, as for countries.
        /// </summary>
        private void SetStateSpinner(List<StatesDTO> states)
        {
            var stateSpinnerAdapter = new ArrayAdapter<StatesDTO>(Activity, Resource.Layout.spinner_country, states);
            _stateSpinner.Selected = true;
            stateSpinnerAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item_country);
            _stateSpinner.Adapter = stateSpinnerAdapter;
            _stateSpinner.ItemSelected -= OnStateSpinnerItemSelect;
            var isoCode = _selectedState?.Code;
            // When the saved state code is found, only the spinner position changes and
            // _selectedState keeps its value.
            if (!string.IsNullOrEmpty(isoCode))
            {
                var index = states.FindIndex(item => item.Code.Equals(isoCode));
                if (index != -1 && index <= states.Count)
                {
                    _stateSpinner.SetSelection(index);
                }
            }
            else
            {
                // Without a saved state, the spinner shows position 0 and the state is cleared.
                // This matches OnStateSpinnerItemSelect, which treats position 0 as no state.
                if (states != null && states.Count > 0)
                {
                    _stateSpinner.SetSelection(0);
                    _selectedState = null;
                }
            }

            _stateSpinner.Post(() =>
            {
                _stateSpinner.ItemSelected += OnStateSpinnerItemSelect;
            });
        }

        /// <summary>
        /// On a user pick, takes the country at the picked position, clears the state, and reruns
        /// the label, visibility and fetch logic for the new country.
        /// </summary>
        private void OnCountrySpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            _selectedCountry = _countries[e.Position];
            _selectedState = null;
            SetAndManageStateData();
        }

        /// <summary>
        /// Position 0 counts as no state, which makes state validation fail for countries that show
        /// states. Example: position 3 selects _states[3].
        /// </summary>
        private void OnStateSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position > 0)
            {
                _selectedState = _states[e.Position];
            }
            else
            {
                _selectedState = null;
            }
        }

        /// <summary>
        /// On click, hides the keyboard and validates the current EditText texts. On success, it
        /// invokes the callback with those texts, the post code and the selected country and state,
        /// then goes back.
        /// </summary>
        private void ApplySaveMenuItemClick(View view)
        {
            view.Click += (sender, e) =>
            {
                UtilityDroid.HideSoftKeyboard(Activity, view);
                var validationRes = ValidateAddressEditInpits(_nameOfAddressET.Text, _addressLine1ET.Text,
                                   _addressLine2ET.Text, _addressLine3ET.Text, _townOrCityET.Text);
                if (validationRes)
                {
                    _saveBtnClick.Invoke(_nameOfAddressET.Text, _addressLine1ET.Text, _addressLine2ET.Text,
                        _addressLine3ET.Text, _townOrCityET.Text, _postCodeET.Text, _selectedCountry, _selectedState);

                    // Closes this screen only after the callback has received the values.
                    Activity.OnBackPressed();
                }
            };
        }

        public bool ValidateAddressEditInpits(string nameOfAddress, string address1, string address2, string address3, string city)
        {
            var res = true;
            if(string.IsNullOrEmpty(nameOfAddress))
            {
                _nameOfAddressErrorView.Visibility = ViewStates.Visible;
                _nameOfAddressErrorTV.Text = ZalmeRexStringResource.FieldEmptyValidationMsg;
                res = false;
            }
            else if(nameOfAddress.Length > 32)
            {
                _nameOfAddressErrorView.Visibility = ViewStates.Visible;
                _nameOfAddressErrorTV.Text = ZalmeRexStringResource.TextGreaterThan32CharValidationMsg;
                res = false;
            }

            if(string.IsNullOrEmpty(address1))
            {
                _addressLine1ErrorView.Visibility = ViewStates.Visible;
                _addressLine1ErrorTV.Text = ZalmeRexStringResource.FieldEmptyValidationMsg;
                res = false;
            }
            else if(address1.Length > 32)
            {
                _addressLine1ErrorView.Visibility = ViewStates.Visible;
                _addressLine1ErrorTV.Text = ZalmeRexStringResource.TextGreaterThan32CharValidationMsg;
                res = false;
            }

            if(address2.Length > 32)
            {
                _addressLine2ErrorView.Visibility = ViewStates.Visible;
                _addressLine2ErrorTV.Text = ZalmeRexStringResource.TextGreaterThan32CharValidationMsg;
                res = false;
            }

            if (address3.Length > 32)
            {
                _addressLine3ErrorView.Visibility = ViewStates.Visible;
                _addressLine3ErrorTV.Text = ZalmeRexStringResource.TextGreaterThan32CharValidationMsg;
                res = false;
            }

            // A state is required only when a country is selected and the view model says that
            // country shows states.
            if (_selectedCountry != null && _baseViewModel.ShouldShowState(_selectedCountry.Code) && _selectedState == null)
            {
                _stateErrorView.Visibility = ViewStates.Visible;
                _stateErrorTV.Text = ZalmeRexStringResource.StateSelectValidationMsg;
                res = false;
            }

            if(string.IsNullOrEmpty(city))
            {
                _townOrCityErrorView.Visibility = ViewStates.Visible;
                _townOrCityErrorTV.Text = ZalmeRexStringResource.FieldEmptyValidationMsg;
                res = false;
            }
            else if(city.Length > 32)
            {
                _townOrCityErrorView.Visibility = ViewStates.Visible;
                _townOrCityErrorTV.Text = ZalmeRexStringResource.TextGreaterThan32CharValidationMsg;
                res = false;
            }

            return res;
        }

        #endregion

        #region apis

        /// <summary>
        /// Shows progress and runs the request on a pool thread with a fresh 120 s token. After the
        /// await, it passes the response to the parser.
        /// </summary>
        private async void GetAllCountriesCountryApiCall()
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var token = _cancellationTokenSource.Token;
                return await _baseViewModel.GetAllCountriesCountryApiCall(token);
            });

            ParseAllCountriesCountryResponse(response);
        }

        /// <summary>
        /// Same pattern as the countries fetch, for the given country code. Each call replaces
        /// _cancellationTokenSource.
        /// </summary>
        private async void GetStatesByCountryApiCall(string countryCode)
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var token = _cancellationTokenSource.Token;
                return await _baseViewModel.GetStatesByCountryApiCall(countryCode, token);
            });

            ParseGetStatesByCountryResponse(response);
        }

        #endregion

        #region reponse parse

        /// <summary>
        /// Returns at once if the activity is gone. Otherwise it hides progress and shows an alert
        /// when the status is not Success, the data is null, or the country list is null or empty,
        /// using the response message when present. Example: Success with an empty list and an
        /// empty message shows the default no-data message.
        /// </summary>
        private void ParseAllCountriesCountryResponse(ResponseDTO<CountriedGetResDTO> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);
            if (response == null || response.Status != APIStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetCountriesErrorMsg);
                return;
            }

            if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetCountriesNoDataMsg);
                return;
            }

            if (response != null && response.Data != null)
            {
                if (response.Data.Countries == null ||
                    response.Data.Countries.Count == 0)
                {
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetCountriesNoDataMsg);
                    return;
                }
            }

            // Stored before the spinner is built, so user picks index the same list the adapter
            // shows.
            _countries = response.Data.Countries;
            SetCountrySpinner(_countries);
        }

        /// <summary>
        /// Same checks as the countries parser. An empty state list is not treated as an error, and
        /// it still goes to SetStateSpinner.
        /// </summary>
        private void ParseGetStatesByCountryResponse(ResponseDTO<List<StatesDTO>> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);
            if (response == null || response.Status != APIStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : "Error while get states");
                return;
            }

            if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : "Error while get states");
                return;
            }

            // ToList copies the data into a new list, which then backs both the adapter and the
            // position lookup.
            _states = response.Data.ToList();
            SetStateSpinner(_states);
        }

        #endregion
    }
}
