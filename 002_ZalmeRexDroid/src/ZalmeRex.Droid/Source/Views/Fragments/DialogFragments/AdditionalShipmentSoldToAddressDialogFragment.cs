/*
 * Edits a sold to address in a dialog and returns the edited address through a callback. The form
 * is filled from the address. The country list comes with the address or is fetched. The chosen
 * country decides whether a state spinner appears and where its states come from: the address, or
 * a second fetch. Save does nothing while a fetch runs. Otherwise save gathers the inputs into a
 * new address, has the view model check it, copies it field by field into the address given to
 * NewInstance, passes that same instance to the callback and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments.DialogFragments
{
    /// <summary>
    /// Edits the sold to address of an international shipment's commercial invoice. The address is checked,
    /// written into the given address and handed back.
    /// </summary>
    public class AdditionalShipmentSoldToAddressDialogFragment : Android.Support.V4.App.DialogFragment
    {
        #region Data Members

        #region Views

        EditText _companyET;
        EditText _contactNameET;
        EditText _addressLine1ET;
        EditText _addressLine2ET;
        EditText _addressLine3ET;
        EditText _cityET;
        EditText _postCodeET;
        Spinner _countrySpinner;
        TextView _stateLabelTV;
        Spinner _stateSpinner;
        EditText _phoneDialCodeET;
        EditText _phoneET;
        EditText _emailET;
        ProgressBar _progressBar;
        Button _saveBtn;
        Button _cancelBtn;

        #endregion

        /// <summary>
        /// The address given to NewInstance. Saving writes into this instance rather than replacing
        /// it, so the caller's own reference sees the edits.
        /// </summary>
        ShippingAddressDTO _soldToAddress;
        CustomerExportViewModel _customerExportViewModel;
        Action<ShippingAddressDTO> _onSoldToAddressEdit;
        List<CountryDTO> _countries;
        List<StatesDTO> _states;
        CountryDTO _selectedCountry;
        StatesDTO _selectedState;
        /// <summary>
        /// Set by ShowProgress. While it is true, OnSaveBtnClick returns at once.
        /// </summary>
        bool _isApiCallInProgress;
        /// <summary>
        /// Each fetch replaces this source, and OnDestroy cancels whichever one is held.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;

        #endregion

        #region Constructors

        public AdditionalShipmentSoldToAddressDialogFragment()
        {

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The values are kept only in fields, not in Arguments. A null address becomes an empty
        /// one so that SetData can read its properties.
        /// </summary>
        public static AdditionalShipmentSoldToAddressDialogFragment NewInstance(ShippingAddressDTO soldToAddress, CustomerExportViewModel customerExportViewModel, Action<ShippingAddressDTO> onSoldToAddressEdit)
        {
            var fragment = new AdditionalShipmentSoldToAddressDialogFragment();
            fragment._soldToAddress = soldToAddress ?? new ShippingAddressDTO();
            fragment._customerExportViewModel = customerExportViewModel;
            fragment._onSoldToAddressEdit = onSoldToAddressEdit;
            return fragment;
        }

        #endregion

        #region Overridden Methods

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.dialog_additional_shipment_sold_to_address, container, false);
            // Order matters: the views must be found before listeners are attached to them and
            // before SetData writes into them.
            Initialization(view);
            InitializeListeners();
            SetData();
            return view;
        }

        public override void OnDestroy()
        {
            _cancellationTokenSource?.Cancel();

            base.OnDestroy();
        }

        #endregion

        #region Private Methods

        private void Initialization(View rootView)
        {
            // These fields are null when the fragment was made through the parameterless
            // constructor. The view model then comes from the container and the address starts
            // empty.
            if (_customerExportViewModel == null)
            {
                _customerExportViewModel = ZalmeRexApp.Container.Get<CustomerExportViewModel>();
            }
            if (_soldToAddress == null)
            {
                _soldToAddress = new ShippingAddressDTO();
            }

            _companyET = rootView.FindViewById<EditText>(Resource.Id.soldToCompanyET);
            _contactNameET = rootView.FindViewById<EditText>(Resource.Id.soldToContactNameET);
            _addressLine1ET = rootView.FindViewById<EditText>(Resource.Id.soldToAddressLine1ET);
            _addressLine2ET = rootView.FindViewById<EditText>(Resource.Id.soldToAddressLine2ET);
            _addressLine3ET = rootView.FindViewById<EditText>(Resource.Id.soldToAddressLine3ET);
            _cityET = rootView.FindViewById<EditText>(Resource.Id.soldToCityET);
            _postCodeET = rootView.FindViewById<EditText>(Resource.Id.soldToPostCodeET);
            _countrySpinner = rootView.FindViewById<Spinner>(Resource.Id.soldToCountrySpinner);
            _stateLabelTV = rootView.FindViewById<TextView>(Resource.Id.soldToStateLabelTV);
            _stateSpinner = rootView.FindViewById<Spinner>(Resource.Id.soldToStateSpinner);
            _phoneDialCodeET = rootView.FindViewById<EditText>(Resource.Id.soldToPhoneDialCodeET);
            _phoneET = rootView.FindViewById<EditText>(Resource.Id.soldToPhoneET);
            _emailET = rootView.FindViewById<EditText>(Resource.Id.soldToEmailET);
            _progressBar = rootView.FindViewById<ProgressBar>(Resource.Id.soldToProgressBar);
            _saveBtn = rootView.FindViewById<Button>(Resource.Id.soldToSaveBtn);
            _cancelBtn = rootView.FindViewById<Button>(Resource.Id.soldToCancelBtn);
        }

        private void InitializeListeners()
        {
            _saveBtn.Click += OnSaveBtnClick;
            _cancelBtn.Click += (sender, e) => Dismiss();
        }

        private void SetData()
        {
            _companyET.Text = _soldToAddress.Company;
            _contactNameET.Text = _soldToAddress.ContactName;
            _addressLine1ET.Text = _soldToAddress.Address1;
            _addressLine2ET.Text = _soldToAddress.Address2;
            _addressLine3ET.Text = _soldToAddress.Address3;
            _cityET.Text = _soldToAddress.City;
            _postCodeET.Text = _soldToAddress.PostalCode;
            _phoneDialCodeET.Text = _soldToAddress.PhoneDialCode;
            _phoneET.Text = _soldToAddress.Phone;
            _emailET.Text = _soldToAddress.Email;

            // Countries stored with the address skip the network call. A null or empty list counts
            // as none and is fetched.
            if (_soldToAddress.Countries != null && _soldToAddress.Countries.Count > 0)
            {
                _countries = _soldToAddress.Countries.ToList();
                SetCountrySpinner();
            }
            else
            {
                GetAllCountriesCountryApiCall();
            }
        }

        private void ShowProgress(bool show)
        {
            // The flag is set even when there is no progress bar, so a running fetch always blocks
            // save.
            _isApiCallInProgress = show;
            if (_progressBar != null)
            {
                _progressBar.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        private bool IsActivityNullOrFinishing()
        {
            // A fetch can finish after the dialog has closed. Both response handlers check this
            // first and drop the result.
            return Activity == null || Activity.IsFinishing || !IsAdded;
        }

        private void SetCountrySpinner()
        {
            var countrySpinnerAdapter = new ArrayAdapter<CountryDTO>(Activity, Resource.Layout.spinner_country, _countries);
            countrySpinnerAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item_country);
            _countrySpinner.Adapter = countrySpinnerAdapter;
            // The handler is detached while the selection is set in code and attached again in a
            // posted action. This keeps the selection made here from being handled as a user's
            // choice, which would clear the state and start a fetch.
            _countrySpinner.ItemSelected -= OnCountrySpinnerItemSelect;

            // The address's own country, else the customer's
            var countryCode = !string.IsNullOrEmpty(_soldToAddress.CountryCode) ? _soldToAddress.CountryCode : _customerExportViewModel.GetCountryCodeFromPreference();
            // The country is found by code first, then by the address's country name, then as the
            // first item. For example, an address whose code is not in the list but whose name is
            // selects the row with that name. With an empty list the index stays -1, nothing is
            // selected and _selectedCountry keeps its earlier value.
            var index = _countries.FindIndex(item => item.Code != null && item.Code.Equals(countryCode));
            if (index < 0 && !string.IsNullOrEmpty(_soldToAddress.CountryName))
            {
                index = _countries.FindIndex(item => item.Name != null && item.Name.Equals(_soldToAddress.CountryName));
            }
            if (index < 0 && _countries.Count > 0)
            {
                index = 0;
            }
            if (index >= 0)
            {
                _countrySpinner.SetSelection(index);
                _selectedCountry = _countries[index];
            }

            _countrySpinner.Post(() =>
            {
                _countrySpinner.ItemSelected += OnCountrySpinnerItemSelect;
            });

            // This must run after the country is settled, because the state views depend on
            // _selectedCountry.
            SetAndManageStateData();
        }

        private void SetAndManageStateData()
        {
            // With no country, or a country without states, both state views are hidden and any
            // chosen state is dropped, so no state is sent on save.
            if (_selectedCountry == null || !_customerExportViewModel.ShouldShowState(_selectedCountry.Code))
            {
                _selectedState = null;
                _stateLabelTV.Visibility = ViewStates.Gone;
                _stateSpinner.Visibility = ViewStates.Gone;
                return;
            }

            _stateLabelTV.Text = _customerExportViewModel.GetStateLabelNameAsPerCountry(_selectedCountry.Code);
            _stateLabelTV.Visibility = ViewStates.Visible;
            _stateSpinner.Visibility = ViewStates.Visible;

            // The states that come with the address are those of its own country
            if (_selectedCountry.Code.Equals(_soldToAddress.CountryCode) && _soldToAddress.States != null && _soldToAddress.States.Count > 0)
            {
                // The stored states are reused only when the chosen country is the one the address
                // was saved with. Any other country, or an address with no stored states, fetches
                // that country's states.
                _states = _soldToAddress.States.ToList();
                SetStateSpinner();
            }
            else
            {
                GetStatesByCountryApiCall(_selectedCountry.Code);
            }
        }

        private void SetStateSpinner()
        {
            var stateSpinnerAdapter = new ArrayAdapter<StatesDTO>(Activity, Resource.Layout.spinner_country, _states);
            stateSpinnerAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item_country);
            _stateSpinner.Adapter = stateSpinnerAdapter;
            _stateSpinner.ItemSelected -= OnStateSpinnerItemSelect;

            _selectedState = null;
            // The address's state code picks the row. No code or no match falls back to the first
            // state, and an empty list leaves _selectedState null.
            var index = !string.IsNullOrEmpty(_soldToAddress.StateCode) ? _states.FindIndex(item => item.Code != null && item.Code.Equals(_soldToAddress.StateCode)) : -1;
            if (index < 0 && _states.Count > 0)
            {
                index = 0;
            }
            if (index >= 0)
            {
                _stateSpinner.SetSelection(index);
                _selectedState = _states[index];
            }

            // Same detach-then-post pattern as the country spinner, so the preset state is not
            // handled as a user's pick.
            _stateSpinner.Post(() =>
            {
                _stateSpinner.ItemSelected += OnStateSpinnerItemSelect;
            });
        }

        /// <summary>
        /// The address as the form holds it, for checking before it replaces the sold to address
        /// </summary>
        private ShippingAddressDTO CreateSoldToAddressFromInputs()
        {
            // Text inputs are trimmed, and null text stays null. The state fields are empty unless
            // the state spinner is visible, so a state left over from a country without states is
            // not sent. With no chosen country, the country code and name are empty strings.
            return new ShippingAddressDTO
            {
                Company = _companyET.Text?.Trim(),
                ContactName = _contactNameET.Text?.Trim(),
                Address1 = _addressLine1ET.Text?.Trim(),
                Address2 = _addressLine2ET.Text?.Trim(),
                Address3 = _addressLine3ET.Text?.Trim(),
                City = _cityET.Text?.Trim(),
                PostalCode = _postCodeET.Text?.Trim(),
                CountryCode = _selectedCountry != null ? _selectedCountry.Code : "",
                CountryName = _selectedCountry != null ? _selectedCountry.Name : "",
                StateCode = _selectedState != null && _stateSpinner.Visibility == ViewStates.Visible ? _selectedState.Code : "",
                LabelForState = _selectedState != null && _stateSpinner.Visibility == ViewStates.Visible ? _selectedState.Name : "",
                PhoneDialCode = _phoneDialCodeET.Text?.Trim(),
                Phone = _phoneET.Text?.Trim(),
                Email = _emailET.Text?.Trim()
            };
        }

        /// <summary>
        /// Only the form fields, country, state and the two lists are copied. Other properties of
        /// the existing address stay as they were.
        /// </summary>
        private void UpdateSoldToAddress(ShippingAddressDTO address)
        {
            _soldToAddress.Company = address.Company;
            _soldToAddress.ContactName = address.ContactName;
            _soldToAddress.Address1 = address.Address1;
            _soldToAddress.Address2 = address.Address2;
            _soldToAddress.Address3 = address.Address3;
            _soldToAddress.City = address.City;
            _soldToAddress.PostalCode = address.PostalCode;
            _soldToAddress.PhoneDialCode = address.PhoneDialCode;
            _soldToAddress.Phone = address.Phone;
            _soldToAddress.Email = address.Email;

            // The states kept with the address are those of its country
            if (_states != null && _stateSpinner.Visibility == ViewStates.Visible)
            {
                // A visible state spinner means _states belongs to the chosen country, so it is
                // kept for the next opening. Otherwise a change of country stores an empty list so
                // the old country's states are not reused. That comparison must run before the
                // country code below is overwritten.
                _soldToAddress.States = _states;
            }
            else if (!address.CountryCode.Equals(_soldToAddress.CountryCode))
            {
                _soldToAddress.States = new List<StatesDTO>();
            }
            _soldToAddress.CountryCode = address.CountryCode;
            _soldToAddress.CountryName = address.CountryName;
            _soldToAddress.StateCode = address.StateCode;
            _soldToAddress.LabelForState = address.LabelForState;
            if (_soldToAddress.Countries == null || _soldToAddress.Countries.Count == 0)
            {
                // The fetched countries are stored only when the address had none. The next dialog
                // for the same address then skips the countries fetch.
                _soldToAddress.Countries = _countries;
            }
        }

        #endregion

        #region API Calls

        /// <summary>
        /// The caller does not await this method. After the await, the result is parsed back on the
        /// UI context, where the views can be touched.
        /// </summary>
        private async void GetAllCountriesCountryApiCall()
        {
            ShowProgress(true);
            ResponseDTO<CountriedGetResDTO> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                // The request is cancelled after 120000 ms (two minutes), or earlier when
                // OnDestroy cancels this source.
                _cancellationTokenSource.CancelAfter(120000);
                var token = _cancellationTokenSource.Token;
                return await _customerExportViewModel.GetAllCountriesCountryApiCall(token);
            });

            ParseAllCountriesCountryResponse(response);
        }

        private async void GetStatesByCountryApiCall(string countryCode)
        {
            ShowProgress(true);
            ResponseDTO<List<StatesDTO>> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var token = _cancellationTokenSource.Token;
                return await _customerExportViewModel.GetStatesByCountryApiCall(countryCode, token);
            });

            // The country code is passed on so the handler can tell whether the answer still
            // matches the chosen country.
            ParseGetStatesByCountryResponse(response, countryCode);
        }

        #endregion

        #region Api Responses

        private void ParseAllCountriesCountryResponse(ResponseDTO<CountriedGetResDTO> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShowProgress(false);

            // A failed call, an empty body or a missing list shows the server's message when there
            // is one, else a default text. The country spinner then stays without items.
            if (response == null || response.Status != ResponseStatus.Success || response.Data == null || response.Data.Countries == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetCountriesErrorMsg);
                return;
            }

            _countries = response.Data.Countries;
            SetCountrySpinner();
        }

        private void ParseGetStatesByCountryResponse(ResponseDTO<List<StatesDTO>> response, string countryCode)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            // An answer for a country that is no longer chosen is dropped
            if (_selectedCountry == null || !countryCode.Equals(_selectedCountry.Code))
            {
                return;
            }

            ShowProgress(false);

            if (response == null || response.Status != ResponseStatus.Success || response.Data == null)
            {
                // On failure the old states, the selection and the adapter are cleared, so a state
                // of another country cannot be saved.
                _states = null;
                _selectedState = null;
                _stateSpinner.Adapter = null;
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetStatesErrorMsg);
                return;
            }

            _states = response.Data;
            SetStateSpinner();
        }

        #endregion

        #region Listener Methods

        private void OnCountrySpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (_countries == null || e.Position < 0 || e.Position >= _countries.Count)
            {
                return;
            }

            // A new country always clears the state. SetAndManageStateData then hides the state
            // views or loads that country's states.
            _selectedCountry = _countries[e.Position];
            _selectedState = null;
            SetAndManageStateData();
        }

        private void OnStateSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (_states == null || e.Position < 0 || e.Position >= _states.Count)
            {
                return;
            }

            _selectedState = _states[e.Position];
        }

        void OnSaveBtnClick(object sender, EventArgs e)
        {
            // Save waits for a running fetch, because the lists and the selection may still
            // change.
            if (_isApiCallInProgress)
            {
                return;
            }

            UtilityDroid.HideSoftKeyboard(Activity, _saveBtn);

            var soldToAddress = CreateSoldToAddressFromInputs();
            // A null or empty message means the inputs passed. Any other text is shown and the
            // dialog stays open.
            var validationMsg = _customerExportViewModel.ValidateSoldToAddressInputs(soldToAddress);
            if (!string.IsNullOrEmpty(validationMsg))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, validationMsg);
                return;
            }

            // The address changes only after validation passes, so cancelling or a failed check
            // leaves the caller's address untouched. The callback then receives that same, now
            // edited instance.
            UpdateSoldToAddress(soldToAddress);
            _onSoldToAddressEdit?.Invoke(_soldToAddress);
            Dismiss();
        }

        #endregion
    }
}
