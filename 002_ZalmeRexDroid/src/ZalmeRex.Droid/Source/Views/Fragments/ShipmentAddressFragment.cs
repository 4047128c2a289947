/*
 * Drives one step of a shipment booking on Android: it shows the collection and delivery addresses
 * with their contacts and a price, lets the user replace either address on an address-selection
 * screen, and then moves on to packaging. When the activity is created, it loads the customer
 * shipping order from the server. It then resolves the selected countries and states, fetching the
 * country and state lists when they are not yet known, and fills the text views through SetData.
 * Every network call waits on one static semaphore, so only one of them runs at a time across all
 * instances, and each stores a two-minute cancellation source that OnDestroy cancels.
 * Address-select callbacks update the shipping model through the view model by ref, may start a
 * state lookup, and then re-render; when a quote was supplied, loading ends by going straight to
 * packaging.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Model.Common.AvailableServicesAndRates;
using ZalmeRex.Model.Common.CustomerDetail;
using ZalmeRex.Model.Common.GlobalTypes;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;
using AlertDialog = Android.App.AlertDialog;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// The base class supplies the SetContentView, SetContentShown, SetContentEmpty, SetEmptyText
    /// and ShownProgress calls used here to switch between content, empty text and the progress
    /// indicator.
    /// </summary>
    public class ShipmentAddressFragment : ProgressFragment
    {
        /// <summary>
        /// Inflated in OnCreateView but not returned from it; OnActivityCreated hands it to the
        /// base through SetContentView.
        /// </summary>
        View _contentView;
        Context _context;

        TextView _priceValueTV;
        TextView _editCollectionAddressImgTV;
        TextView _fromAddressTV;
        TextView _collectionContactsLabelTV;
        TextView _collectionContactsValueTV;
        TextView _editDeliveryAddressImgTV;
        TextView _toAddressTV;
        TextView _deliveryContactsLabelTV;
        TextView _deliveryContactsValueTV;
        Button _nextBtn;
        /// <summary>
        /// Set by NewInstance, then replaced during loading by the request builder and the response
        /// handler, and passed by ref to view-model helpers that may replace it again.
        /// </summary>
        ShippingOrderModel _shippingOrderModel;
        /// <summary>
        /// The four selected country and state fields use null for "not resolved yet";
        /// SetSelectedCountryAndState starts a lookup only for the ones that are still null.
        /// </summary>
        CountryDTO _selectedCollectionCountry;
        StatesDTO _selectedCollectionState;
        CountryDTO _selectedDeliveryCountry;
        StatesDTO _selectedDeliveryState;
        AvailableServicesAndRates _availableServicesAndRates;
        /// <summary>
        /// When this is non-null, a finished load skips this screen and opens packaging with the
        /// rebook flag set.
        /// </summary>
        ShippingQuoteDTO _shippingQuoteDTO;
        /// <summary>
        /// Country list cached from the countries call; when it is non-empty, countries are matched
        /// from it instead of being fetched again.
        /// </summary>
        List<CountryDTO> _countries;
        /// <summary>
        /// Each API call replaces this with a new source, so OnDestroy cancels only the most recent
        /// request.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;
        CustomerExportViewModel _customerExportViewModel;
        /// <summary>
        /// Cached customer details for each side, filled by SetSelectedCountryAndState or lazily by
        /// the SetSelected helpers.
        /// </summary>
        CustomerDetail _collectionCustomerDetail;
        CustomerDetail _deliveryCustomerDetail;
        /// <summary>
        /// Latches to true the first time SetData receives true and is never reset, so once any
        /// address has changed, the price stays in its "changed" form.
        /// </summary>
        bool _isAddressChangedOnce;
        /// <summary>
        /// Recipients returned through the address-select callbacks; while null, the edit click
        /// builds a fresh one from the customer detail.
        /// </summary>
        ZalmeRex.Model.Customer.Recipient.RecipientDTO _collectionAddressRecipient;
        ZalmeRex.Model.Customer.Recipient.RecipientDTO _deliveryAddressRecipient;
        /// <summary>
        /// Static with a count of one, so API calls from any instance of this fragment run one
        /// after another.
        /// </summary>
        static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1);

        public ShipmentAddressFragment() { }

        /// <summary>
        /// Copies the arguments into fields without checking them; the selections and the quote may
        /// be null, and later code treats null as "not chosen".
        /// </summary>
        public static ShipmentAddressFragment NewInstance(ShippingOrderModel shippingOrderModel, ShippingQuoteDTO shippingQuoteDTO, 
                                                          CountryDTO selectedCollectionCountry, StatesDTO selectedCollectionState,
                                                          CountryDTO selectedDeliveryCountry, StatesDTO selectedDeliveryState,
                                                          AvailableServicesAndRates availableServicesAndRates)
        {
            ShipmentAddressFragment fragment = new ShipmentAddressFragment();
            fragment._shippingOrderModel = shippingOrderModel;
            fragment._selectedCollectionCountry = selectedCollectionCountry;
            fragment._selectedCollectionState = selectedCollectionState;
            fragment._selectedDeliveryCountry = selectedDeliveryCountry;
            fragment._selectedDeliveryState = selectedDeliveryState;
            fragment._availableServicesAndRates = availableServicesAndRates;
            fragment._shippingQuoteDTO = shippingQuoteDTO;
            return fragment;
        }

        /// <summary>
        /// Must run before InitializeListeners, which attaches handlers to the views found here; it
        /// also resolves the view model from the app's Ninject container.
        /// </summary>
        void Initialization(View rootView)
        {
            _context = Activity;
            _customerExportViewModel = ZalmeRexApp.Container.Get<CustomerExportViewModel>();

            _priceValueTV = rootView.FindViewById<TextView>(Resource.Id.priceValueTV);
            _editCollectionAddressImgTV = rootView.FindViewById<TextView>(Resource.Id.editCollectionAddressImgTV);
            _fromAddressTV = rootView.FindViewById<TextView>(Resource.Id.fromAddressTV);
            _collectionContactsLabelTV = rootView.FindViewById<TextView>(Resource.Id.collectionContactsLabelTV);
            _collectionContactsValueTV = rootView.FindViewById<TextView>(Resource.Id.collectionContactsValueTV);
            _editDeliveryAddressImgTV = rootView.FindViewById<TextView>(Resource.Id.editDeliveryAddressImgTV);
            _toAddressTV = rootView.FindViewById<TextView>(Resource.Id.toAddressTV);
            _deliveryContactsLabelTV = rootView.FindViewById<TextView>(Resource.Id.deliveryContactsLabelTV);
            _deliveryContactsValueTV = rootView.FindViewById<TextView>(Resource.Id.deliveryContactsValueTV);
            _nextBtn = rootView.FindViewById<Button>(Resource.Id.nextBtn);
        }

        void InitializeListeners()
        {
            // Opens the address selector for the collection side, seeded with the current country
            // and recipient.
            _editCollectionAddressImgTV.Click += (sender, e) =>
            {
                CustomerDetail customerDetail = _customerExportViewModel.GetCollectionAddressCustomerDetailObjByShipmentMode(_shippingOrderModel);
                // Country code priority is the selected country's Code, then the detail's
                // C_Country if non-empty, then C_CountryCode; for example, with no selection, an
                // empty C_Country and C_CountryCode "GB", the result is "GB".
                string country = _selectedCollectionCountry != null ? _selectedCollectionCountry.Code : !string.IsNullOrEmpty(customerDetail.C_Country) ? customerDetail.C_Country : customerDetail.C_CountryCode;

                // Holds at most one entry: the already selected country, or nothing when none is
                // selected yet.
                List<CountryDTO> preCountries = new List<CountryDTO>();
                if (_selectedCollectionCountry != null)
                {
                    preCountries.Add(_selectedCollectionCountry);
                }
                // The isDeliveryAddress flag sent here is true only when the shipment mode is
                // Collection, and the recipient is the earlier selection or one rebuilt from the
                // customer detail.
                SetAddressSelectFragment((int)_shippingOrderModel.shippingDetail.ShipmentMode,
                                         country,
                                         ZalmeRexStringResource.CollectionAddressText,
                                         _shippingOrderModel.shippingDetail.ShipmentMode == ShipmentMode.Collection,
                                         true,
                                         _collectionAddressRecipient == null ? CreateAddRecipientDTO(customerDetail, _selectedCollectionCountry, _selectedCollectionState) : _collectionAddressRecipient,
                                         preCountries,
                                         OnCollectionAddressSelect);
            };

            // Mirrors the collection handler for the delivery side, using the delivery detail,
            // selections, recipient and callback.
            _editDeliveryAddressImgTV.Click += (sender, e) =>
            {
                CustomerDetail customerDetail = _customerExportViewModel.GetDeliveryAddressCustomerDetailObjByShipmentMode(_shippingOrderModel);
                string country = _selectedDeliveryCountry != null ? _selectedDeliveryCountry.Code : !string.IsNullOrEmpty(customerDetail.C_Country) ? customerDetail.C_Country : customerDetail.C_CountryCode;
                
                List<CountryDTO> preCountries = new List<CountryDTO>();
                if (_selectedDeliveryCountry != null)
                {
                    preCountries.Add(_selectedDeliveryCountry);
                }

                // Here the flag is the reverse of the collection handler: true for every mode
                // except Collection.
                SetAddressSelectFragment((int)_shippingOrderModel.shippingDetail.ShipmentMode,
                                         country,
                                         ZalmeRexStringResource.DeliveryAddressText,
                                         _shippingOrderModel.shippingDetail.ShipmentMode == ShipmentMode.Collection ? false : true,
                                         true,
                                         _deliveryAddressRecipient == null ? CreateAddRecipientDTO(customerDetail, _selectedDeliveryCountry, _selectedDeliveryState) : _deliveryAddressRecipient,
                                         preCountries,
                                         OnDeliveryAddressSelect);
            };

            // Hides the keyboard first, ignores taps while a request shows progress, and opens
            // packaging only after validation passes, with the rebook flag false.
            _nextBtn.Click += (sender, e) =>
            {
                UtilityDroid.HideSoftKeyboard(Activity, _nextBtn);
                if(!IsProgressShowing)
                {
                    if (ValidateShipmentAddressInputs())
                    {
                        SetShipmentPackagingFragment(false);
                    }
                }
            };
        }

        /// <summary>
        /// The view model decides validity; an alert appears only when the input is invalid and a
        /// message exists, so an invalid result with an empty message returns false silently.
        /// </summary>
        bool ValidateShipmentAddressInputs()
        {
            _customerExportViewModel.ValidateShipmentAddressInputs((_shippingOrderModel), out bool isValidate, out string errorMsg);
            if (!isValidate && !string.IsNullOrEmpty(errorMsg))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, errorMsg);
            }
            return isValidate;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Required for OnCreateOptionsMenu and OnPrepareOptionsMenu to be called; both clear
            // the menu, so this screen shows no items.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The layout is kept in a field while the base view is returned; the two are joined in
            // OnActivityCreated.
            _contentView = inflater.Inflate(Resource.Layout.fragment_shipment_address, container, false);

            // Views must be looked up before the listeners are attached.
            Initialization(_contentView);
            InitializeListeners();

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // The content is installed and shown with the empty state off before the load starts,
            // so the layout is visible under the progress indicator.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.progress_no_data));
            SetContentShown(true);
            SetContentEmpty(false);

            SetTitle();
            UtilityDroid.HideSoftKeyboard(Activity);
            // Fire-and-forget async call; rendering happens in
            // ParseLoadCustomerShippingOrderResponse when the response arrives.
            LoadCustomerShippingOrderApiCall();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            // Items from the host or other fragments are removed, and the toolbar title is
            // re-applied each time the menu is created.
            menu.Clear();
            SetTitle();
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            menu.Clear();
        }

        public override void OnDestroy()
        {
            // Cancels only the source that the latest API call created; earlier ones were replaced
            // in the field.
            if (_cancellationTokenSource != null) { _cancellationTokenSource.Cancel(); }
            base.OnDestroy();
        }

        /// <summary>
        /// Casts the host to MainActivity, so hosting this fragment in any other activity throws
        /// InvalidCastException.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.QuickQuoteScreenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.release), 
                                                        Resources.GetString(Resource.String.empty));
        }

        /// <summary>
        /// Resolves missing selections for the delivery side and then the collection side; each
        /// lookup is an async void call that queues on the semaphore and re-renders through SetData
        /// when its response arrives.
        /// </summary>
        void SetSelectedCountryAndState()
        {
            if(_shippingOrderModel == null)
            {
                return;
            }

            _collectionCustomerDetail = _customerExportViewModel.GetCollectionAddressCustomerDetailObjByShipmentMode(_shippingOrderModel);
            _deliveryCustomerDetail = _customerExportViewModel.GetDeliveryAddressCustomerDetailObjByShipmentMode(_shippingOrderModel);

            #region Set country
            // Only a missing country is resolved; a cached country list allows an immediate match,
            // otherwise the full list is fetched.
            if (_selectedDeliveryCountry == null)
            {
                if(_countries != null && _countries.Count > 0)
                {
                    SetSelectedCountry(_countries, _selectedDeliveryCountry, _deliveryCustomerDetail.C_CountryCode);
                }
                else
                {
                    GetAllCountriesCountryApiCall(_selectedDeliveryCountry, _deliveryCustomerDetail.C_CountryCode);
                }
            }

            // A state lookup is made only when none is selected and the view model says this
            // country uses states.
            if(_selectedDeliveryState == null && _customerExportViewModel.ShouldShowState(_deliveryCustomerDetail.C_CountryCode))
            {
                GetStatesByCountryApiCall(_deliveryCustomerDetail.C_CountryCode, _selectedDeliveryState, _deliveryCustomerDetail.C_State);
            }

            if (_selectedCollectionCountry == null)
            {
                if (_countries != null && _countries.Count > 0)
                {
                    SetSelectedCountry(_countries, _selectedCollectionCountry, _collectionCustomerDetail.C_CountryCode);
                }
                else
                {
                    GetAllCountriesCountryApiCall(_selectedCollectionCountry, _collectionCustomerDetail.C_CountryCode);
                }
            }

            if (_selectedCollectionState == null && _customerExportViewModel.ShouldShowState(_collectionCustomerDetail.C_CountryCode))
            {
                GetStatesByCountryApiCall(_collectionCustomerDetail.C_CountryCode, _selectedCollectionState, _collectionCustomerDetail.C_State);
            }
            #endregion
        }

        /// <summary>
        /// Rebuilds all displayed text from the current customer details and selections; the
        /// argument only feeds the one-way _isAddressChangedOnce latch.
        /// </summary>
        void SetData(bool isAddressDataChnaged)
        {
            if (_shippingOrderModel == null)
            {
                return;
            }

            CustomerDetail collectionCustomerDetail = _customerExportViewModel.GetCollectionAddressCustomerDetailObjByShipmentMode(_shippingOrderModel);
            CustomerDetail deliveryCustomerDetail = _customerExportViewModel.GetDeliveryAddressCustomerDetailObjByShipmentMode(_shippingOrderModel);

            // A selected state with a non-empty Code overwrites C_State on the returned detail;
            // for example, Code "CA" sets C_State to "CA", while a null state or empty Code leaves
            // C_State as it was.
            collectionCustomerDetail.C_State = _selectedCollectionState != null && !string.IsNullOrEmpty(_selectedCollectionState.Code) ? _selectedCollectionState.Code : collectionCustomerDetail.C_State;
            deliveryCustomerDetail.C_State = _selectedDeliveryState != null && !string.IsNullOrEmpty(_selectedDeliveryState.Code) ? _selectedDeliveryState.Code : deliveryCustomerDetail.C_State;

            string collectionAddressStr = _customerExportViewModel.CreateAddressStringForShipmentAddressInfoView(collectionCustomerDetail, _selectedCollectionCountry, _selectedCollectionState);
            string collectionContactsStr = _customerExportViewModel.CreateContactStringForShipmentContactInfoView(collectionCustomerDetail);
            string deliveryAddressStr = _customerExportViewModel.CreateAddressStringForShipmentAddressInfoView(deliveryCustomerDetail, _selectedDeliveryCountry, _selectedDeliveryState);
            string deliveryContactsStr = _customerExportViewModel.CreateContactStringForShipmentContactInfoView(deliveryCustomerDetail);
            // Once true, the latch stays true, so a later SetData(false) from a lookup does not
            // undo an earlier change.
            if (!_isAddressChangedOnce)
            {
                _isAddressChangedOnce = isAddressDataChnaged;
            }
            // The price text depends on the quote detail and on whether any address has ever
            // changed.
            _priceValueTV.Text = _customerExportViewModel.GetPriceValueToShowOnShipmentUI(_shippingOrderModel.quoteDetail, _isAddressChangedOnce);
            _fromAddressTV.Text = collectionAddressStr;
            _collectionContactsValueTV.Text = collectionContactsStr;
            // The contacts label is hidden when there is no contact text, so no label appears with
            // an empty value.
            _collectionContactsLabelTV.Visibility = !string.IsNullOrEmpty(collectionContactsStr) ? ViewStates.Visible : ViewStates.Gone;
            _toAddressTV.Text = deliveryAddressStr;
            _deliveryContactsValueTV.Text = deliveryContactsStr;
            _deliveryContactsLabelTV.Visibility = !string.IsNullOrEmpty(deliveryContactsStr) ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Matches states from the fetched list against the C_State codes in the cached customer
        /// details, not against the arguments, and then re-renders; an empty or null list leaves
        /// everything unchanged.
        /// </summary>
        void SetSelectedState(List<StatesDTO> states, StatesDTO state, string stateCode)
        {
            if (states != null && states.Count > 0)
            {
                // Fills the cached details on demand, because this can run from an address
                // callback before SetSelectedCountryAndState has ever set them.
                if(_collectionCustomerDetail == null)
                {
                    _collectionCustomerDetail = _customerExportViewModel.GetCollectionAddressCustomerDetailObjByShipmentMode(_shippingOrderModel);
                }

                if (_deliveryCustomerDetail == null)
                {
                    _deliveryCustomerDetail = _customerExportViewModel.GetDeliveryAddressCustomerDetailObjByShipmentMode(_shippingOrderModel);
                }

                #region Select state data
                // Both sides search the same list, and a miss keeps the earlier selection; for
                // example, C_State "NY" picks the entry with Code "NY" if present, otherwise the
                // old value stays.
                _selectedCollectionState = _collectionCustomerDetail != null && !string.IsNullOrEmpty(_collectionCustomerDetail.C_State) ? states.Find(s => s.Code.Equals(_collectionCustomerDetail.C_State)) ?? _selectedCollectionState : _selectedCollectionState;
                _selectedDeliveryState = _deliveryCustomerDetail != null && !string.IsNullOrEmpty(_deliveryCustomerDetail.C_State) ? states.Find(s => s.Code.Equals(_deliveryCustomerDetail.C_State)) ?? _selectedDeliveryState : _selectedDeliveryState;
                #endregion

                SetData(false);
            }
        }

        /// <summary>
        /// Works like SetSelectedState but for countries, matching by each detail's C_CountryCode;
        /// an empty or null list changes nothing.
        /// </summary>
        void SetSelectedCountry(List<CountryDTO> countries, CountryDTO country, string countryCode)
        {
            if (countries != null && countries.Count > 0)
            {
                if(_collectionCustomerDetail == null)
                {
                    _collectionCustomerDetail = _customerExportViewModel.GetCollectionAddressCustomerDetailObjByShipmentMode(_shippingOrderModel);
                }

                if (_deliveryCustomerDetail == null)
                {
                    _deliveryCustomerDetail = _customerExportViewModel.GetDeliveryAddressCustomerDetailObjByShipmentMode(_shippingOrderModel);
                }

                #region Select country data
                // Unlike the state lookup there is no fallback here: a non-empty code that is not
                // in the list sets the selection to null.
                _selectedCollectionCountry = _collectionCustomerDetail != null && !string.IsNullOrEmpty(_collectionCustomerDetail.C_CountryCode) ? countries.Find(s => s.Code.Equals(_collectionCustomerDetail.C_CountryCode)) : _selectedCollectionCountry;
                _selectedDeliveryCountry = _deliveryCustomerDetail != null && !string.IsNullOrEmpty(_deliveryCustomerDetail.C_CountryCode) ? countries.Find(s => s.Code.Equals(_deliveryCustomerDetail.C_CountryCode)) : _selectedDeliveryCountry;
                #endregion

                SetData(false);
            }
        }

        /// <summary>
        /// Builds a recipient DTO with id 0 from the detail's address, contact and reference fields
        /// plus the given country and state; a null detail yields an empty DTO.
        /// </summary>
        ZalmeRex.Model.Customer.Recipient.RecipientDTO CreateAddRecipientDTO(CustomerDetail customerDetail, CountryDTO selectedCountry, StatesDTO selectedState)
        {
            if (customerDetail == null)
            {
                return new ZalmeRex.Model.Customer.Recipient.RecipientDTO();
            }

            ZalmeRex.Model.Customer.Recipient.RecipientDTO result = _customerExportViewModel.CreateAddEditRecipientApiCallReq(0,
                                                                                                                                 customerDetail.reference,
                                                                                                                                 customerDetail.IsResidential,
                                                                                                                                 customerDetail.C_Address1,
                                                                                                                                 customerDetail.C_Address2,
                                                                                                                                 customerDetail.C_Address3,
                                                                                                                                 customerDetail.C_City,
                                                                                                                                 selectedCountry,
                                                                                                                                 customerDetail.Name, 
                                                                                                                                 customerDetail.CompanyName,
                                                                                                                                 customerDetail.C_Phone, 
                                                                                                                                 customerDetail.C_PhoneDialCode,
                                                                                                                                 customerDetail.C_Email,
                                                                                                                                 customerDetail.C_PostalCode, 
                                                                                                                                 selectedState);

            return result;
        }

        /// <summary>
        /// Hides the keyboard, creates an AddressEditFragment wired to the save callback, and
        /// pushes it with the same fragment helper used for navigation elsewhere in this class.
        /// </summary>
        void SetAddressEditFragment(string nameOfAddress, string addressLine1, string addressLine2, string addressLine3,
                                    CountryDTO selectedCountry, StatesDTO selectedState, string city, string postCode,
                                    List<CountryDTO> countries, List<StatesDTO> states,
                                    Action<string, string, string, string, string, string, CountryDTO, StatesDTO> saveBtnClick)
        {
            UtilityDroid.HideSoftKeyboard(Activity);

            AddressEditFragment fragment = AddressEditFragment.NewInstance(nameOfAddress, addressLine1, addressLine2, addressLine3,
                                                                           city, postCode, selectedCountry, selectedState,
                                                                           countries, states, saveBtnClick, true);

            UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, Class.Name, null, true, true);
        }

        /// <summary>
        /// Hides the keyboard and pushes an AddressSelectFragment whose selection is reported
        /// through onAddressSelect, which is OnCollectionAddressSelect or OnDeliveryAddressSelect.
        /// </summary>
        void SetAddressSelectFragment(int shipmentType, string countryCode, string title, bool isDeliveryAddress, bool isManuallyAddressOpen,
                                      ZalmeRex.Model.Customer.Recipient.RecipientDTO recipientDTO, List<CountryDTO> preDefinedCountries,
                                      ZalmeRexApp.AddressSelectAction onAddressSelect)
        {
            UtilityDroid.HideSoftKeyboard(Activity);

            AddressSelectFragment fragment = AddressSelectFragment.NewInstance(shipmentType, countryCode, title, isDeliveryAddress, 
                                                                               isManuallyAddressOpen, recipientDTO, preDefinedCountries,
                                                                               onAddressSelect, true);

            UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, Class.Name, null, true, false);
        }

        /// <summary>
        /// The view model applies the chosen collection address (delivery flag false) and may
        /// replace the model, country, state and recipient fields by ref.
        /// </summary>
        void OnCollectionAddressSelect(int id, string reference, string address1, string address2, string address3,
                                 string name, string company, string phoneDialCode, string phoneNumber, string email,
                                 StatesDTO state, string stateName, string stateCode,
                                 CountryDTO country, string countryName, string countryCode,
                                 bool isResidential, string city, string postCode)
        {
            _customerExportViewModel.HandleShipmetnAddressOnAddressSelect(id, reference, address1, address2, address3, name, company, phoneDialCode, phoneNumber, email, state, stateName, stateCode,
                                                                          country, countryName, countryCode, isResidential, city, postCode,
                                                                          false, _countries,
                                                                          ref _shippingOrderModel, ref _selectedCollectionCountry, ref _selectedCollectionState, 
                                                                          ref _collectionAddressRecipient, out bool isAddressChanged, out bool shouldGetState, out string errorMsg);
            // Any error message from the view model leads to the fixed country-mismatch alert
            // rather than the returned text, and the view is not re-rendered.
            if (!string.IsNullOrEmpty(errorMsg))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, ZalmeRexStringResource.SelectedShipmentAddressCountryDiffFromPreAddressCountryMsg);
                return;
            }

            // The state lookup runs asynchronously; SetData below renders at once, and the
            // response renders again later through SetSelectedState.
            if (shouldGetState)
            {
                GetStatesByCountryApiCall(_selectedCollectionCountry.Code, _selectedCollectionState, stateCode);
            }

            SetData(isAddressChanged);
        }

        /// <summary>
        /// Same flow as the collection callback, but with the delivery flag set to true and the
        /// delivery fields passed by ref.
        /// </summary>
        void OnDeliveryAddressSelect(int id, string reference, string address1, string address2, string address3,
                                 string name, string company, string phoneDialCode, string phoneNumber, string email,
                                 StatesDTO state, string stateName, string stateCode,
                                 CountryDTO country, string countryName, string countryCode,
                                 bool isResidential, string city, string postCode)
        {
            _customerExportViewModel.HandleShipmetnAddressOnAddressSelect(id, reference, address1, address2, address3, name, company, phoneDialCode, phoneNumber, email, state, stateName, stateCode,
                                                                          country, countryName, countryCode, isResidential, city, postCode,
                                                                          true, _countries,
                                                                          ref _shippingOrderModel, ref _selectedDeliveryCountry, ref _selectedDeliveryState, 
                                                                          ref _deliveryAddressRecipient, out bool isAddressChanged, out bool shouldGetState, out string errorMsg);
            if (!string.IsNullOrEmpty(errorMsg))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, ZalmeRexStringResource.SelectedShipmentAddressCountryDiffFromPreAddressCountryMsg);
                return;
            }

            if (shouldGetState)
            {
                GetStatesByCountryApiCall(_selectedDeliveryCountry.Code, _selectedDeliveryState, stateCode);
            }

            SetData(isAddressChanged);
        }

        /// <summary>
        /// Prepares the model in order before navigating: country codes, the European flag (from
        /// the collection country in Collection mode, otherwise from the delivery country), then
        /// custom-value visibility; the current price text goes to the next screen.
        /// </summary>
        void SetShipmentPackagingFragment(bool isFromRebookFlow)
        {
            _customerExportViewModel.SetShipmentCollectionDeliveryCountryCode(ref _shippingOrderModel);

            _customerExportViewModel.SetPackageShipmentDetailIsEuropean(ref _shippingOrderModel, _shippingOrderModel.shippingDetail.ShipmentMode == ShipmentMode.Collection ? _selectedCollectionCountry: _selectedDeliveryCountry);
            _customerExportViewModel.SetPackageShipmentDetailIsVisibleCustomValue(ref _shippingOrderModel);

            ShipmentPackagingFragment fragment = ShipmentPackagingFragment.NewInstance(_shippingOrderModel, _availableServicesAndRates, _shippingQuoteDTO, _priceValueTV.Text, isFromRebookFlow);
            UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, Class.Name, null, true, false);
        }

        /// <summary>
        /// Shared request pattern: wait for the semaphore, show progress, run the request on the
        /// thread pool with a 120000 ms (two-minute) timeout, handle the result after the await,
        /// then release.
        /// </summary>
        async void GetStatesByCountryApiCall(string countryCode, StatesDTO state, string stateCode)
        {
            await semaphoreSlim.WaitAsync();
            ShownProgress(true);

            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var result = await _customerExportViewModel.GetStatesByCountryApiCall(countryCode, cancellationToken);
                return result;
            });

            // After the await, execution resumes on the caller's context, the UI thread for calls
            // from lifecycle and click handlers, so the parser can touch views.
            ParseGetStatesByCountryResponse(response, state, stateCode);
            semaphoreSlim.Release();
        }

        /// <summary>
        /// Same request pattern, fetching the full country list; the parser caches it and matches
        /// selections.
        /// </summary>
        async void GetAllCountriesCountryApiCall(CountryDTO country, string countryCode)
        {
            await semaphoreSlim.WaitAsync();
            ShownProgress(true);

            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var result = await _customerExportViewModel.GetAllCountriesCountryApiCall(cancellationToken);
                return result;
            });

            ParseAllCountriesCountryResponse(response, country, countryCode);
            semaphoreSlim.Release();
        }

        /// <summary>
        /// Same request pattern; the request model is built inside the task and replaces
        /// _shippingOrderModel before it is sent.
        /// </summary>
        async void LoadCustomerShippingOrderApiCall()
        {
            await semaphoreSlim.WaitAsync();
            ShownProgress(true);

            var response = await Task.Run(async () =>
            {
                _shippingOrderModel = _customerExportViewModel.CreateLoadCustomerShippingOrderApiCallRequest(_shippingOrderModel);

                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var result = await _customerExportViewModel.LoadCustomerShippingOrderApiCall(_shippingOrderModel, cancellationToken);
                return result;
            });

            ParseLoadCustomerShippingOrderResponse(response);
            semaphoreSlim.Release();
        }

        /// <summary>
        /// Returns without touching views when the activity is gone; otherwise it hides progress
        /// and alerts on a null, failed or data-less response.
        /// </summary>
        void ParseGetStatesByCountryResponse(ResponseDTO<List<StatesDTO>> response, StatesDTO state, string stateCode)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                // The server message is preferred, with a fixed text as the fallback when it is
                // null or empty.
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : "Error while get states");
                return;
            }

            if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : "Error while get states");
                return;
            }

            // Set data
            SetSelectedState(response.Data, state, stateCode);
        }

        /// <summary>
        /// Rejects a null, failed or data-less response or an empty country list with an alert;
        /// only a non-empty list is cached and used for matching.
        /// </summary>
        void ParseAllCountriesCountryResponse(ResponseDTO<CountriedGetResDTO> response, CountryDTO country, string countryCode)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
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
                if(response.Data.Countries == null || (response.Data.Countries != null && response.Data.Countries.Count == 0))
                {
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetCountriesNoDataMsg);
                    return;
                }
            }

            _countries = response.Data.Countries;
            SetSelectedCountry(_countries, country, countryCode);
        }

        /// <summary>
        /// Load failures show the empty view only when no model exists yet; if a model was passed
        /// in or built by the request, the screen goes on with it.
        /// </summary>
        void ParseLoadCustomerShippingOrderResponse(ResponseDTO<ShippingOrderModel> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            if (response != null && response.Status != ResponseStatus.Success && _shippingOrderModel == null)
            {
                SetContentShown(true);
                SetEmptyText(!string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallLoadCustomerShippingOrderErrorMsg);
                SetContentEmpty(true);
                // Pushes the empty message down by the toolbar height so the toolbar does not
                // cover it.
                SetEmptyViewMargin(0, UtilityDroid.CalculateToolBarHeight(Activity.ApplicationContext), 0, 0);
                return;
            }

            if (response != null && response.Data == null && _shippingOrderModel == null)
            {
                SetContentShown(true);
                SetEmptyText(!string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallLoadCustomerShippingOrderErrorMsg);
                SetContentEmpty(true);
                SetEmptyViewMargin(0, UtilityDroid.CalculateToolBarHeight(Activity.ApplicationContext), 0, 0);
                return;
            }

            SetContentShown(true);
            
            // The view model merges the response into the model by ref before selections are
            // resolved and the text is drawn.
            _customerExportViewModel.HandleLoadCustomerShippingOrderApiCallResponse(response, ref _shippingOrderModel);
            SetSelectedCountryAndState();
            SetData(false);

            // A supplied quote means the caller wants packaging directly, so this screen forwards
            // with the rebook flag set.
            if(_shippingQuoteDTO != null)
            {
                SetShipmentPackagingFragment(true);
            }
        }
    }
}
