/*
 * Runs the quote form: it loads the quote setup from the view model, fills spinners and fields
 * from the quote model it carries, and writes user choices back into that model. The first visit
 * fetches the setup through GetQuickQuotesApiCall; a later OnActivityCreated with the setup still
 * held only rebuilds the views. A country choice flows through SetCountry and ManageStateData,
 * which fetch states when the country has them and build the state spinner when the reply arrives.
 * Spinner handlers are detached while selections are set in code and reattached in a posted
 * runnable. Get quote copies the text fields, validates, fills pallet details for the pallet
 * option and opens the pricing screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Model.Common.AvailableServicesAndRates;
using ZalmeRex.Model.Customer.Quote;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// The quote entry screen: the collection and delivery countries (with their states where the country has them),
    /// cities and postcodes, the package option and type, and one row per package. Get quote checks the inputs, builds
    /// the quote model and opens the prices of the services (<see cref="QuickQuotePricingDetailsFragment"/>).
    /// </summary>
    public class QuickQuoteFragment : ProgressFragment
    {
        #region Views

        /// <summary>
        /// This is the form layout inflated in OnCreateView and handed to the base container in
        /// OnActivityCreated. It is separate from the view the base class returns.
        /// </summary>
        private View _contentView;
        private Context _context;
        private Spinner _packageOptionTypeSpinner;
        private Spinner _packageTypeSpinner;
        private Spinner _collectionCountrySpinner;
        private TextView _collectionStateLabelTV;
        private Spinner _collectionStateSpinner;
        private EditText _collectionCityET;
        private EditText _collectionPostCodeET;
        private Spinner _deliveryCountrySpinner;
        private TextView _deliveryStateLabelTV;
        private Spinner _deliveryStateSpinner;
        private EditText _deliveryCityET;
        private EditText _deliveryPostCodeET;
        private RecyclerView _packagingDetailsRV;
        private Button _addPackageBtn;
        private TextView _shipmentTotalTV;
        private CheckBox _nonStackableCB;
        private Button _getQuoteBtn;

        #endregion

        #region Fields

        private QuickQuotesPackagingDetailsRVAdapter _packagingDetailsRVAdapter;
        private QuickQuoteViewModel _quickQuoteViewModel;
        /// <summary>
        /// Each API call replaces this with its own source, so it holds the source of the most
        /// recent request.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Holds the setup data and the quote model being edited. It stays null until the first
        /// fetch succeeds and is kept in this field across view recreation.
        /// </summary>
        private QuickQuoteInitialize _quickQuoteInitialize;
        private List<CountryDTO> _countries;
        private List<StatesDTO> _collectionStates;
        private List<StatesDTO> _deliveryStates;
        private List<string> _packageOptionTypes;
        private List<string> _packageTypes;
        /// <summary>
        /// These are the current spinner choices. The handlers compare against them to ignore
        /// selections that change nothing.
        /// </summary>
        private string _selectedPackageOptionType;
        private string _selectedPackageType;

        /// <summary>
        /// The option-type name that makes Get quote fill PalletDetail from the package rows.
        /// </summary>
        private const string PalletsPackageOptionType = "Pallets And Freight";

        #endregion

        #region Constructor

        public QuickQuoteFragment()
        {
        }

        public static QuickQuoteFragment NewInstance()
        {
            QuickQuoteFragment quickQuoteFragment = new QuickQuoteFragment { };
            return quickQuoteFragment;
        }

        #endregion

        #region Initialization

        private void Initialization(View rootView)
        {
            _context = Activity;
            _quickQuoteViewModel = ZalmeRexApp.Container.Get<QuickQuoteViewModel>();

            _packageOptionTypeSpinner = rootView.FindViewById<Spinner>(Resource.Id.packageOptionTypeSpinner);
            _packageTypeSpinner = rootView.FindViewById<Spinner>(Resource.Id.packageTypeSpinner);
            _collectionCountrySpinner = rootView.FindViewById<Spinner>(Resource.Id.collectionCountrySpinner);
            _collectionStateLabelTV = rootView.FindViewById<TextView>(Resource.Id.collectionStateLabelTV);
            _collectionStateSpinner = rootView.FindViewById<Spinner>(Resource.Id.collectionStateSpinner);
            _collectionCityET = rootView.FindViewById<EditText>(Resource.Id.collectionCityET);
            _collectionPostCodeET = rootView.FindViewById<EditText>(Resource.Id.collectionPostCodeET);
            _deliveryCountrySpinner = rootView.FindViewById<Spinner>(Resource.Id.deliveryCountrySpinner);
            _deliveryStateLabelTV = rootView.FindViewById<TextView>(Resource.Id.deliveryStateLabelTV);
            _deliveryStateSpinner = rootView.FindViewById<Spinner>(Resource.Id.deliveryStateSpinner);
            _deliveryCityET = rootView.FindViewById<EditText>(Resource.Id.deliveryCityET);
            _deliveryPostCodeET = rootView.FindViewById<EditText>(Resource.Id.deliveryPostCodeET);
            _addPackageBtn = rootView.FindViewById<Button>(Resource.Id.addPackageBtn);
            _shipmentTotalTV = rootView.FindViewById<TextView>(Resource.Id.shipmentTotalTV);
            _nonStackableCB = rootView.FindViewById<CheckBox>(Resource.Id.nonStackableCB);
            _getQuoteBtn = rootView.FindViewById<Button>(Resource.Id.getQuoteBtn);

            // Two package cards a row; the decoration spaces the second one
            _packagingDetailsRV = rootView.FindViewById<RecyclerView>(Resource.Id.packagingDetailsRV);
            _packagingDetailsRV.SetLayoutManager(new GridLayoutManager(Activity, 2));
            _packagingDetailsRV.SetItemAnimator(new DefaultItemAnimator());
            _packagingDetailsRV.AddItemDecoration(new QuickQuotePackagingDetailsRVItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.list_spacing)));

            // A new view gets a new adapter
            _packagingDetailsRVAdapter = null;
        }

        private void InitializeListeners()
        {
            _addPackageBtn.Click += (sender, e) => AddPackage();
            _getQuoteBtn.Click += (sender, e) => OnGetQuoteBtnClick();
        }

        #endregion

        #region Lifecycle Methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Lets the fragment take part in the menu callbacks, where the menu is cleared and the
            // title set.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.fragment_quick_quote, container, false);

            Initialization(_contentView);
            InitializeListeners();

            // The base root, with its progress bar, empty text and content container, is what the
            // fragment shows. The form view is attached into it later by SetContentView.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // Must follow base.OnCreateView, which creates the container this view goes into.
            SetContentView(_contentView);

            SetEmptyText(_context.GetString(Resource.String.text_no_data_available));
            // Content shown and not empty makes the form visible. ShownProgress later adds the
            // progress bar over it during requests.
            SetContentShown(true);
            SetContentEmpty(false);

            SetTitle();

            UtilityDroid.HideSoftKeyboard(Activity);

            // Back from the prices, the quote keeps what was entered
            if (_quickQuoteInitialize == null)
            {
                GetQuickQuotesApiCall();
            }
            else
            {
                SetQuickQuoteData();
            }
        }

        public override void OnDestroy()
        {
            if (_cancellationTokenSource != null)
            {
                // Cancels the token handed to the most recent request.
                _cancellationTokenSource.Cancel();
            }

            base.OnDestroy();
        }

        #endregion

        #region Actionbar

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            // This screen adds no menu items; clearing drops any items already in the menu.
            menu.Clear();
            SetTitle();
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            menu.Clear();
        }

        /// <summary>
        /// Requires the host to be MainActivity; the casts fail otherwise.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.QuickQuoteScreenTitle);
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.font_icon_backArrow), Resources.GetString(Resource.String.icon_backArrow));
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRexStringResource.FontIconLocationHolo);
        }

        #endregion

        #region Set Data

        /// <summary>
        /// Fills the screen from the quote model of the quick quote
        /// </summary>
        private void SetQuickQuoteData()
        {
            // Nothing is shown until the setup has been fetched.
            if (_quickQuoteInitialize == null)
            {
                return;
            }

            if (_quickQuoteInitialize.QuoteVM == null)
            {
                _quickQuoteInitialize.QuoteVM = new QuotationDTO();
            }

            QuotationDTO quoteVM = _quickQuoteInitialize.QuoteVM;
            if (quoteVM.PackageDetail == null)
            {
                quoteVM.PackageDetail = new List<PackageDetailDTO>();
            }
            // The quote keeps at least one package row. The first row gets the default units and
            // serial number 1.
            if (quoteVM.PackageDetail.Count == 0)
            {
                quoteVM.PackageDetail.Add(new PackageDetailDTO { SNo = 1, WeightUnit = _quickQuoteViewModel.GetDefaultWeightUnit(), DimensionUnit = _quickQuoteViewModel.GetDefaultDimensionUnit() });
            }
            // The box sizes of the package rows
            if (quoteVM.Packaging == null)
            {
                quoteVM.Packaging = new List<ZalmeRex.Model.Common.Packaging.Packaging>();
            }

            // The countries are copied to a list so FindIndex and indexing work. No countries
            // gives an empty list and no country selection.
            _countries = _quickQuoteInitialize.Countries != null ? _quickQuoteInitialize.Countries.ToList() : new List<CountryDTO>();

            // Runs before the adapter is built because it sets _selectedPackageType, which the
            // adapter constructor reads.
            SetPackageOptionTypeSpinner();

            _collectionCityET.Text = quoteVM.CollectionCity;
            _collectionPostCodeET.Text = quoteVM.CollectionPostCode;
            _deliveryCityET.Text = quoteVM.DeliveryCity;
            _deliveryPostCodeET.Text = quoteVM.DeliveryPostCode;

            // Each call selects a country and may start a states request for it.
            SetCountrySpinner(true);
            SetCountrySpinner(false);

            SetPackagingDetailsRVAdapter();
            UpdateShipmentTotal();
        }

        private void SetPackageOptionTypeSpinner()
        {
            _packageOptionTypes = _quickQuoteViewModel.GetPackageOptionTypes();

            // The option whose types hold the quote's package type, else the first
            string packageTypeName = _quickQuoteInitialize.QuoteVM.PackageTypeName;
            // The index is chosen in this order: the option already selected in this fragment,
            // then the option whose type list contains the quote's package type, then the first.
            // Example: with no earlier selection and the quote's type found only in the third
            // option's list, the index is 2.
            int index = !string.IsNullOrEmpty(_selectedPackageOptionType) ? _packageOptionTypes.IndexOf(_selectedPackageOptionType) : -1;
            if (index < 0 && !string.IsNullOrEmpty(packageTypeName))
            {
                index = _packageOptionTypes.FindIndex(option => _quickQuoteViewModel.GetPackageTypes(option).Contains(packageTypeName));
            }
            if (index < 0)
            {
                index = 0;
            }

            var packageOptionTypeAdapter = new ArrayAdapter<string>(Activity, Resource.Layout.spinner_country, _packageOptionTypes);
            packageOptionTypeAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item_country);
            _packageOptionTypeSpinner.Adapter = packageOptionTypeAdapter;
            // The handler is detached while the adapter and selection are set in code and
            // reattached after queued work, so a code selection is not taken as a user choice. The
            // handler's equality check covers any event that still arrives.
            _packageOptionTypeSpinner.ItemSelected -= OnPackageOptionTypeSpinnerItemSelect;
            _packageOptionTypeSpinner.SetSelection(index);
            // Indexing throws if the view model returns no option types.
            _selectedPackageOptionType = _packageOptionTypes[index];
            _packageOptionTypeSpinner.Post(() =>
            {
                _packageOptionTypeSpinner.ItemSelected += OnPackageOptionTypeSpinnerItemSelect;
            });

            // The type list depends on the selected option, so it is rebuilt after the option is
            // set.
            SetPackageTypeSpinner();
        }

        private void SetPackageTypeSpinner()
        {
            _packageTypes = _quickQuoteViewModel.GetPackageTypes(_selectedPackageOptionType);

            // Keeps the quote's package type when the selected option offers it. Otherwise the
            // first type is taken, which also happens after an option change that drops the
            // current type.
            int index = _packageTypes.IndexOf(_quickQuoteInitialize.QuoteVM.PackageTypeName);
            if (index < 0)
            {
                index = 0;
            }

            var packageTypeAdapter = new ArrayAdapter<string>(Activity, Resource.Layout.spinner_country, _packageTypes);
            packageTypeAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item_country);
            _packageTypeSpinner.Adapter = packageTypeAdapter;
            _packageTypeSpinner.ItemSelected -= OnPackageTypeSpinnerItemSelect;
            _packageTypeSpinner.SetSelection(index);
            _packageTypeSpinner.Post(() =>
            {
                _packageTypeSpinner.ItemSelected += OnPackageTypeSpinnerItemSelect;
            });

            // Writes the chosen type into the quote even when it was already there, so PackageType
            // and the non-stackable check follow the current option.
            SetPackageType(_packageTypes[index]);
        }

        private void SetPackageType(string packageType)
        {
            _selectedPackageType = packageType;
            _quickQuoteInitialize.QuoteVM.PackageTypeName = packageType;
            _quickQuoteInitialize.QuoteVM.PackageType = _quickQuoteViewModel.GetPackageType(_selectedPackageOptionType, _selectedPackageType);

            // Get quote ignores a hidden checkbox even if it was ticked.
            _nonStackableCB.Visibility = _quickQuoteViewModel.ShowHideNonStackableAtQuickQuote(_selectedPackageOptionType, _selectedPackageType) ? ViewStates.Visible : ViewStates.Gone;

            // The adapter is null on the first fill, because SetPackagingDetailsRVAdapter runs
            // later and builds it with the selected type.
            if (_packagingDetailsRVAdapter != null)
            {
                _packagingDetailsRVAdapter.SetItems(_quickQuoteInitialize.QuoteVM, _selectedPackageType);
            }
        }

        /// <summary>
        /// The countries of the quick quote, on the quote's collection (or delivery) country, else the first
        /// </summary>
        private void SetCountrySpinner(bool isCollection)
        {
            Spinner countrySpinner = isCollection ? _collectionCountrySpinner : _deliveryCountrySpinner;
            // The cast gives the conditional a delegate type. Removal with -= works because
            // delegates of the same method and target compare equal.
            EventHandler<AdapterView.ItemSelectedEventArgs> itemSelectHandler = isCollection ? (EventHandler<AdapterView.ItemSelectedEventArgs>)OnCollectionCountrySpinnerItemSelect : OnDeliveryCountrySpinnerItemSelect;

            var countrySpinnerAdapter = new ArrayAdapter<CountryDTO>(Activity, Resource.Layout.spinner_country, _countries);
            countrySpinnerAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item_country);
            countrySpinner.Adapter = countrySpinnerAdapter;
            countrySpinner.ItemSelected -= itemSelectHandler;

            QuotationDTO quoteVM = _quickQuoteInitialize.QuoteVM;
            CountryDTO country = isCollection ? quoteVM.CollectionCountry : quoteVM.DeliveryCountry;
            string countryCode = isCollection ? quoteVM.CollectionCountryCode : quoteVM.DeliveryCountryCode;
            // The stored code wins; the country object supplies the code only when the stored one
            // is missing.
            if (string.IsNullOrEmpty(countryCode) && country != null)
            {
                countryCode = country.Code;
            }

            // Example: codes A, B, C with a stored code of B give index 1. An unknown or missing
            // code falls back to 0.
            int index = _countries.FindIndex(item => item.Code != null && item.Code.Equals(countryCode));
            if (index < 0 && _countries.Count > 0)
            {
                index = 0;
            }

            // An empty country list leaves the index at -1, so nothing is selected and the quote's
            // country fields are not touched.
            if (index >= 0)
            {
                countrySpinner.SetSelection(index);
                SetCountry(isCollection, _countries[index]);
            }

            countrySpinner.Post(() =>
            {
                countrySpinner.ItemSelected += itemSelectHandler;
            });
        }

        private void SetCountry(bool isCollection, CountryDTO country)
        {
            QuotationDTO quoteVM = _quickQuoteInitialize.QuoteVM;
            // Read before the fields are overwritten. On the first fill the code matches, so the
            // quote's stored state survives and SetStateSpinner can reselect it.
            string previousCountryCode = isCollection ? quoteVM.CollectionCountryCode : quoteVM.DeliveryCountryCode;
            // A null country counts as a change.
            bool isCountryChanged = country == null || !string.Equals(country.Code, previousCountryCode);

            if (isCollection)
            {
                quoteVM.CollectionCountry = country;
                quoteVM.CollectionCountryCode = country?.Code;
                quoteVM.CollectionCountryName = country?.Name;
            }
            else
            {
                quoteVM.DeliveryCountry = country;
                quoteVM.DeliveryCountryCode = country?.Code;
                quoteVM.DeliveryCountryName = country?.Name;
            }

            // The state of another country does not hold
            if (isCountryChanged)
            {
                SetState(isCollection, null);
            }

            // Runs even when the country is unchanged, so the state views and list are refreshed
            // for it.
            ManageStateData(isCollection);
        }

        private void ManageStateData(bool isCollection)
        {
            QuotationDTO quoteVM = _quickQuoteInitialize.QuoteVM;
            string countryCode = isCollection ? quoteVM.CollectionCountryCode : quoteVM.DeliveryCountryCode;
            TextView stateLabelTV = isCollection ? _collectionStateLabelTV : _deliveryStateLabelTV;
            Spinner stateSpinner = isCollection ? _collectionStateSpinner : _deliveryStateSpinner;

            // With no code, or a country without states, the state is cleared and both state views
            // are hidden, with no request.
            if (string.IsNullOrEmpty(countryCode) || !_quickQuoteViewModel.ShouldShowState(countryCode))
            {
                SetState(isCollection, null);
                stateLabelTV.Visibility = ViewStates.Gone;
                stateSpinner.Visibility = ViewStates.Gone;
                return;
            }

            stateLabelTV.Text = _quickQuoteViewModel.GetStateLabelNameAsPerCountry(countryCode);
            stateLabelTV.Visibility = ViewStates.Visible;
            stateSpinner.Visibility = ViewStates.Visible;

            // The spinner is built only when the reply arrives, in ParseGetStatesResponse.
            GetStatesApiCall(countryCode, isCollection);
        }

        private void SetStateSpinner(bool isCollection)
        {
            Spinner stateSpinner = isCollection ? _collectionStateSpinner : _deliveryStateSpinner;
            // No list yet gives an empty adapter and a cleared state.
            List<StatesDTO> states = (isCollection ? _collectionStates : _deliveryStates) ?? new List<StatesDTO>();
            EventHandler<AdapterView.ItemSelectedEventArgs> itemSelectHandler = isCollection ? (EventHandler<AdapterView.ItemSelectedEventArgs>)OnCollectionStateSpinnerItemSelect : OnDeliveryStateSpinnerItemSelect;

            var stateSpinnerAdapter = new ArrayAdapter<StatesDTO>(Activity, Resource.Layout.spinner_country, states);
            stateSpinnerAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item_country);
            stateSpinner.Adapter = stateSpinnerAdapter;
            stateSpinner.ItemSelected -= itemSelectHandler;

            // The quote's own state, else the first
            QuotationDTO quoteVM = _quickQuoteInitialize.QuoteVM;
            StatesDTO state = isCollection ? quoteVM.CollectionState : quoteVM.DeliveryState;
            // The state object's code wins over the stored code, the reverse of the country order
            // in SetCountrySpinner.
            string stateCode = state != null ? state.Code : (isCollection ? quoteVM.CollectionStateCode : quoteVM.DeliveryStateCode);
            int index = !string.IsNullOrEmpty(stateCode) ? states.FindIndex(item => item.Code != null && item.Code.Equals(stateCode)) : -1;
            if (index < 0 && states.Count > 0)
            {
                index = 0;
            }

            if (index >= 0)
            {
                stateSpinner.SetSelection(index);
                SetState(isCollection, states[index]);
            }
            else
            {
                // With an empty list the quote carries no state.
                SetState(isCollection, null);
            }

            stateSpinner.Post(() =>
            {
                stateSpinner.ItemSelected += itemSelectHandler;
            });
        }

        /// <summary>
        /// Keeps the object, code and name of one side's state together; null clears all three.
        /// </summary>
        private void SetState(bool isCollection, StatesDTO state)
        {
            QuotationDTO quoteVM = _quickQuoteInitialize.QuoteVM;
            if (isCollection)
            {
                quoteVM.CollectionState = state;
                quoteVM.CollectionStateCode = state?.Code;
                quoteVM.CollectionStateName = state?.Name;
            }
            else
            {
                quoteVM.DeliveryState = state;
                quoteVM.DeliveryStateCode = state?.Code;
                quoteVM.DeliveryStateName = state?.Name;
            }
        }

        #endregion

        #region Packaging Details RecyclerView

        private void SetPackagingDetailsRVAdapter()
        {
            if (_packagingDetailsRVAdapter == null)
            {
                // The adapter is built once per view and receives the quote model and selected
                // type. It reports row changes through UpdateShipmentTotal and
                // OnPackageDetailUpdate.
                _packagingDetailsRVAdapter = new QuickQuotesPackagingDetailsRVAdapter(Activity, _quickQuoteInitialize.QuoteVM, _selectedPackageType, _packagingDetailsRV, UpdateShipmentTotal, OnPackageDetailUpdate);
                _packagingDetailsRVAdapter.RemoveBtnClick += OnPackageRemoveBtnClick;
                _packagingDetailsRV.SetAdapter(_packagingDetailsRVAdapter);
            }
            else
            {
                // Later calls reuse the adapter and refresh every row, since rows may have been
                // added, removed or renumbered.
                _packagingDetailsRVAdapter.SetItems(_quickQuoteInitialize.QuoteVM, _selectedPackageType);
                _packagingDetailsRVAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// A new package row, in the units of the first
        /// </summary>
        private void AddPackage()
        {
            if (_quickQuoteInitialize == null || _quickQuoteInitialize.QuoteVM == null || _quickQuoteInitialize.QuoteVM.PackageDetail == null)
            {
                return;
            }

            List<PackageDetailDTO> packageDetails = _quickQuoteInitialize.QuoteVM.PackageDetail;
            PackageDetailDTO firstPackageDetail = packageDetails.FirstOrDefault();
            // SNo is computed before Add runs, so with two rows the new one gets 3.
            packageDetails.Add(new PackageDetailDTO
            {
                SNo = packageDetails.Count + 1,
                WeightUnit = firstPackageDetail != null ? firstPackageDetail.WeightUnit : _quickQuoteViewModel.GetDefaultWeightUnit(),
                DimensionUnit = firstPackageDetail != null ? firstPackageDetail.DimensionUnit : _quickQuoteViewModel.GetDefaultDimensionUnit()
            });

            SetPackagingDetailsRVAdapter();
            UpdateShipmentTotal();
        }

        /// <summary>
        /// Removes a package row; the first one stays
        /// </summary>
        private void OnPackageRemoveBtnClick(object sender, int position)
        {
            List<PackageDetailDTO> packageDetails = _quickQuoteInitialize?.QuoteVM?.PackageDetail;
            // Position 0 and out-of-range positions are ignored.
            if (packageDetails == null || position <= 0 || position >= packageDetails.Count)
            {
                return;
            }

            packageDetails.RemoveAt(position);
            // Serial numbers are renumbered from 1 so they stay consecutive: removing the second
            // of rows 1, 2, 3 leaves 1, 2.
            for (int i = 0; i < packageDetails.Count; i++)
            {
                packageDetails[i].SNo = i + 1;
            }

            SetPackagingDetailsRVAdapter();
            UpdateShipmentTotal();
        }

        private void OnPackageDetailUpdate(PackageDetailDTO packageDetail)
        {
            UpdateShipmentTotal();
        }

        private void UpdateShipmentTotal()
        {
            // Also reached from adapter callbacks, so it checks that the view and the quote exist
            // before writing.
            if (_shipmentTotalTV == null || _quickQuoteInitialize == null || _quickQuoteInitialize.QuoteVM == null || _quickQuoteInitialize.QuoteVM.PackageDetail == null)
            {
                return;
            }

            _shipmentTotalTV.Text = _quickQuoteViewModel.CalculateShipmentTotal(_quickQuoteInitialize.QuoteVM.PackageDetail);
        }

        #endregion

        #region Get Quote

        private void OnGetQuoteBtnClick()
        {
            UtilityDroid.HideSoftKeyboard(Activity);

            // A running request, shown by the progress flag, blocks the button, as does a missing
            // setup.
            if (_quickQuoteInitialize == null || _quickQuoteInitialize.QuoteVM == null || IsProgressShowing)
            {
                return;
            }

            QuotationDTO quoteVM = _quickQuoteInitialize.QuoteVM;
            // The text fields are copied into the quote only here. Text?.Trim keeps a null as
            // null.
            quoteVM.CollectionCity = _collectionCityET.Text?.Trim();
            quoteVM.CollectionPostCode = _collectionPostCodeET.Text?.Trim();
            quoteVM.DeliveryCity = _deliveryCityET.Text?.Trim();
            quoteVM.DeliveryPostCode = _deliveryPostCodeET.Text?.Trim();
            quoteVM.PackageTypeName = _selectedPackageType;
            quoteVM.PackageType = _quickQuoteViewModel.GetPackageType(_selectedPackageOptionType, _selectedPackageType);
            // The package count is taken from the number of rows.
            quoteVM.NoOfPackages = quoteVM.PackageDetail.Count;

            string errorMsg = _quickQuoteViewModel.ValidateQuickQuotesPackageDetailsInputs(quoteVM);
            if (!string.IsNullOrEmpty(errorMsg))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, errorMsg);
                return;
            }

            // Only the pallet option gets PalletDetail, and only after validation has passed.
            if (PalletsPackageOptionType.Equals(_selectedPackageOptionType))
            {
                SetPalletDetailFromPackageDetails(quoteVM);
            }

            // Read before the view model calls, which take the setup by reference and may replace
            // _quickQuoteInitialize.
            bool isNonStackable = _nonStackableCB.Visibility == ViewStates.Visible && _nonStackableCB.Checked;
            _quickQuoteViewModel.ManagePackagingDetailsWeightAndDimentions(ref _quickQuoteInitialize);
            _quickQuoteViewModel.SetQuoteModel(ref _quickQuoteInitialize, _selectedPackageOptionType, _selectedPackageType, isNonStackable);

            // The prices of an earlier quote do not belong to this one
            _quickQuoteInitialize.QuoteVM.ServiceRateList = new List<AvailableServicesAndRates>();
            _quickQuoteInitialize.QuoteVM.ServiceCode = null;

            // The whole setup goes to the pricing screen, and this fragment keeps its own
            // reference to it in _quickQuoteInitialize.
            QuickQuotePricingDetailsFragment fragment = QuickQuotePricingDetailsFragment.NewInstance(_quickQuoteInitialize, _selectedPackageOptionType, _selectedPackageType);
            UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, Class.Name, null, false, true);
        }

        /// <summary>
        /// Pallets: each package row is a full pallet, their weights together the pallets' weight
        /// </summary>
        private void SetPalletDetailFromPackageDetails(QuotationDTO quoteVM)
        {
            // Quantities below 1 count as 1. Example: a row of weight 10.25 with quantity 2 and a
            // row of weight 3 with quantity 0 give 20.5 + 3 = 23.5, rounded up to 24, and 3 full
            // pallets.
            decimal totalWeight = quoteVM.PackageDetail.Sum(packageDetail => ApplicationUtility.ParserStringToDecimal(packageDetail.Weight) * Math.Max(1, packageDetail.Quantity));
            int pallets = quoteVM.PackageDetail.Sum(packageDetail => Math.Max(1, packageDetail.Quantity));
            quoteVM.PalletDetail = new PalletDetailDTO
            {
                Weight = ((int)Math.Ceiling(totalWeight)).ToString(),
                FullPallet = pallets.ToString(),
                HalfPallet = "0",
                QuarterPallet = "0"
            };
        }

        #endregion

        #region Api Calls

        /// <summary>
        /// Being async void, this runs without being awaited. The reply is handled in
        /// ParseGetQuickQuotesResponse, which checks the activity again.
        /// </summary>
        private async void GetQuickQuotesApiCall()
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(true);

            // The request runs on a pool thread, and the await resumes on the UI thread's context,
            // so the parse step can touch views.
            ResponseDTO<QuickQuoteInitialize> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                // The request gives up after 120000 ms, which is two minutes.
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                return await _quickQuoteViewModel.GetQuickQuotesApiCall(cancellationToken);
            });

            ParseGetQuickQuotesResponse(response);
        }

        private async void GetStatesApiCall(string countryCode, bool isCollection)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(true);

            // Same pattern as the setup request. On the first fill, the collection and delivery
            // requests can run side by side, each replacing _cancellationTokenSource.
            ResponseDTO<List<StatesDTO>> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                return await _quickQuoteViewModel.GetStatesApiCall(countryCode, cancellationToken);
            });

            ParseGetStatesResponse(response, countryCode, isCollection);
        }

        #endregion

        #region Parse ApiCall Response

        private void ParseGetQuickQuotesResponse(ResponseDTO<QuickQuoteInitialize> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            // Progress is hidden before any outcome is shown.
            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                // If the setup fails to load, the form is replaced by the empty text and an alert
                // shows the server message or a default.
                SetContentEmpty(true);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetQuickQuotesErrorMsg);
                return;
            }
            else if (response.Data == null)
            {
                SetContentEmpty(true);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetQuickQuotesErrorMsg);
                return;
            }

            // Only a successful reply with data fills the form.
            _quickQuoteInitialize = response.Data;
            SetQuickQuoteData();
        }

        private void ParseGetStatesResponse(ResponseDTO<List<StatesDTO>> response, string countryCode, bool isCollection)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            // Progress is hidden even when the answer is then dropped as out of date.
            ShownProgress(false);

            // An answer for a country that is no longer chosen is dropped
            string selectedCountryCode = isCollection ? _quickQuoteInitialize.QuoteVM.CollectionCountryCode : _quickQuoteInitialize.QuoteVM.DeliveryCountryCode;
            if (countryCode == null || !countryCode.Equals(selectedCountryCode))
            {
                return;
            }

            // On failure the state spinner keeps whatever adapter it had.
            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetStatesErrorMsg);
                return;
            }
            else if (response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetStatesNoDataMsg);
                return;
            }

            if (isCollection)
            {
                _collectionStates = response.Data;
            }
            else
            {
                _deliveryStates = response.Data;
            }
            SetStateSpinner(isCollection);
        }

        #endregion

        #region Listener Methods

        private void OnPackageOptionTypeSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Ignores positions outside the list and reselection of the current option, which also
            // covers a code selection that reaches the handler.
            if (_packageOptionTypes == null || e.Position < 0 || e.Position >= _packageOptionTypes.Count || _packageOptionTypes[e.Position].Equals(_selectedPackageOptionType))
            {
                return;
            }

            _selectedPackageOptionType = _packageOptionTypes[e.Position];
            SetPackageTypeSpinner();
        }

        private void OnPackageTypeSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Same guard as the option handler, applied to the package types.
            if (_packageTypes == null || e.Position < 0 || e.Position >= _packageTypes.Count || _packageTypes[e.Position].Equals(_selectedPackageType))
            {
                return;
            }

            SetPackageType(_packageTypes[e.Position]);
        }

        private void OnCollectionCountrySpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            OnCountrySpinnerItemSelect(true, e.Position);
        }

        private void OnDeliveryCountrySpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            OnCountrySpinnerItemSelect(false, e.Position);
        }

        private void OnCountrySpinnerItemSelect(bool isCollection, int position)
        {
            if (_countries == null || position < 0 || position >= _countries.Count)
            {
                return;
            }

            string selectedCountryCode = isCollection ? _quickQuoteInitialize.QuoteVM.CollectionCountryCode : _quickQuoteInitialize.QuoteVM.DeliveryCountryCode;
            // Reselecting the current country changes nothing, so the states are not fetched
            // again.
            if (_countries[position].Code != null && _countries[position].Code.Equals(selectedCountryCode))
            {
                return;
            }

            SetCountry(isCollection, _countries[position]);
        }

        private void OnCollectionStateSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // A picked state is written straight to the quote; no request follows from it.
            if (_collectionStates != null && e.Position >= 0 && e.Position < _collectionStates.Count)
            {
                SetState(true, _collectionStates[e.Position]);
            }
        }

        private void OnDeliveryStateSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (_deliveryStates != null && e.Position >= 0 && e.Position < _deliveryStates.Count)
            {
                SetState(false, _deliveryStates[e.Position]);
            }
        }

        #endregion
    }
}
