/*
 * Runs the billing and collection step of booking a shipment on one shared ShippingOrderModel.
 * Once the activity is created, it chains four calls: billing details, then service types, then
 * package types for the chosen service, then a re-price that updates the shown price. Each call
 * starts only after the previous answer succeeded while the fragment was still showing. Spinner
 * and list choices write straight into the model; a new service type refetches package types and a
 * new package type re-prices. Continue copies the account numbers, has the view model validate the
 * model and opens the summary with the same model.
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
using ZalmeRex.Model.Common.AvailableServicesAndRates;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// Book now, the step after packaging (and after the additional shipment details of an international shipment):
    /// the service and package type, who pays for transportation and duties, and how the shipment is collected.
    /// Continue leads to the summary.
    /// </summary>
    public class ShipmentBillingAndCollectionDetailsFragment : ProgressFragment
    {
        #region Data Members

        #region Views

        /// <summary>
        /// Inflated in OnCreateView but handed to the progress base class only in
        /// OnActivityCreated.
        /// </summary>
        View _contentView;
        Context _context;
        TextView _addressImgTV;
        TextView _packageImgTV;
        TextView _additionalDetailsImgTV;
        TextView _priceValueTV;
        TextView _serviceNameTV;
        Spinner _serviceTypeSpinner;
        Spinner _packageTypeSpinner;
        Spinner _transportationPayorSpinner;
        EditText _transportationAccNoET;
        TextView _dutiesPayorLabelTV;
        Spinner _dutiesPayorSpinner;
        EditText _dutiesAccNoET;
        TextView _collectionOptionsLabelTV;
        RecyclerView _collectionOptionsRV;
        CollectionOptionsRVAdapter _collectionOptionsRVAdapter;
        Button _nextBtn;

        #endregion

        /// <summary>
        /// Shared with the steps before and after. This fragment edits its shippingOrder and
        /// shippingDetail in place, and the summary receives the same instance.
        /// </summary>
        ShippingOrderModel _shippingOrderModel;
        ShippingQuoteDTO _shippingQuoteDTO;
        AvailableServicesAndRates _availableServicesAndRates;
        /// <summary>
        /// When true, the breadcrumb icon for the additional details step is shown. It is shown
        /// only when this screen was reached from that step.
        /// </summary>
        bool _isFromAdditionalShipmentDetails;
        List<ListItemDTO> _transportationPayors;
        List<ListItemDTO> _dutiesPayors;
        CustomerExportViewModel _customerExportViewModel;
        /// <summary>
        /// Each call replaces this source, so OnDestroy cancels only the most recently started
        /// call.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;

        #endregion

        #region Constructors

        public ShipmentBillingAndCollectionDetailsFragment()
        {

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The arguments are kept only in fields, not in Arguments.
        /// </summary>
        public static ShipmentBillingAndCollectionDetailsFragment NewInstance(ShippingOrderModel shippingOrderModel, ShippingQuoteDTO shippingQuoteDTO, bool isFromAdditionalShipmentDetails, AvailableServicesAndRates availableServicesAndRates)
        {
            var fragment = new ShipmentBillingAndCollectionDetailsFragment();
            fragment._shippingOrderModel = shippingOrderModel;
            fragment._shippingQuoteDTO = shippingQuoteDTO;
            fragment._isFromAdditionalShipmentDetails = isFromAdditionalShipmentDetails;
            fragment._availableServicesAndRates = availableServicesAndRates;
            return fragment;
        }

        #endregion

        #region Overridden Methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // This is required for the options menu callbacks to run, and they clear the menu.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.fragment_shipment_billing_and_collection_details, container, false);
            Initialization(_contentView);
            InitializeListeners();

            // The layout is only built here. The base class's view is returned, and the content is
            // set into it in OnActivityCreated.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // The content view is shown and not marked empty at first. The progress and empty
            // states are then switched by the calls below and by the responses.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.noRecordFound));
            SetContentShown(true);
            SetContentEmpty(false);

            SetTitle();
            UtilityDroid.HideSoftKeyboard(Activity);

            // The call chain starts only when the model has a shipping order. Otherwise the empty
            // view shows a message, pushed down by the toolbar's height so it is not hidden behind
            // it.
            if (_shippingOrderModel != null && _shippingOrderModel.shippingOrder != null)
            {
                SetPriceAndServiceName();
                GetBillingDetailApiCall();
            }
            else
            {
                SetContentShown(true);
                SetEmptyText(ZalmeRexStringResource.ShipmentDetailsNotAvailableValidationMsg);
                SetContentEmpty(true);
                SetEmptyViewMargin(0, UtilityDroid.CalculateToolBarHeight(Activity.ApplicationContext), 0, 0);
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            // Clears items added by other fragments so this step shows none, and the title is set
            // again.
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
            _cancellationTokenSource?.Cancel();

            base.OnDestroy();
        }

        #endregion

        #region Private Methods

        private void Initialization(View rootView)
        {
            // Kept so that OnActivityCreated can read strings through it. Activity is attached by
            // the time OnCreateView runs.
            _context = Activity;
            _customerExportViewModel = ZalmeRexApp.Container.Get<CustomerExportViewModel>();

            _addressImgTV = rootView.FindViewById<TextView>(Resource.Id.shipmentBillingFragment_addressIconImgTV);
            _packageImgTV = rootView.FindViewById<TextView>(Resource.Id.shipmentBillingFragment_packagingIconImgTV);
            _additionalDetailsImgTV = rootView.FindViewById<TextView>(Resource.Id.shipmentBillingFragment_additionalDetailsIconImgTV);
            _additionalDetailsImgTV.Visibility = _isFromAdditionalShipmentDetails ? ViewStates.Visible : ViewStates.Gone;

            _priceValueTV = rootView.FindViewById<TextView>(Resource.Id.shipmentBillingFragment_priceValueTV);
            _serviceNameTV = rootView.FindViewById<TextView>(Resource.Id.shipmentBillingFragment_serviceNameTV);
            _serviceTypeSpinner = rootView.FindViewById<Spinner>(Resource.Id.shipmentBillingFragment_serviceTypeSpinner);
            _packageTypeSpinner = rootView.FindViewById<Spinner>(Resource.Id.shipmentBillingFragment_packageTypeSpinner);
            _transportationPayorSpinner = rootView.FindViewById<Spinner>(Resource.Id.shipmentBillingFragment_transportationPayorSpinner);
            _transportationAccNoET = rootView.FindViewById<EditText>(Resource.Id.shipmentBillingFragment_transportationAccNoET);
            _dutiesPayorLabelTV = rootView.FindViewById<TextView>(Resource.Id.shipmentBillingFragment_dutiesPayorLabelTV);
            _dutiesPayorSpinner = rootView.FindViewById<Spinner>(Resource.Id.shipmentBillingFragment_dutiesPayorSpinner);
            _dutiesAccNoET = rootView.FindViewById<EditText>(Resource.Id.shipmentBillingFragment_dutiesAccNoET);
            _collectionOptionsLabelTV = rootView.FindViewById<TextView>(Resource.Id.shipmentBillingFragment_collectionOptionsLabelTV);

            _collectionOptionsRV = rootView.FindViewById<RecyclerView>(Resource.Id.shipmentBillingFragment_collectionOptionsRV);
            var layoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _collectionOptionsRV.SetLayoutManager(layoutManager);
            _collectionOptionsRV.SetItemAnimator(new DefaultItemAnimator());

            _nextBtn = rootView.FindViewById<Button>(Resource.Id.shipmentBillingFragment_nextBtn);
        }

        private void InitializeListeners()
        {
            _nextBtn.Click += OnNextBtnClick;
            // Each breadcrumb icon goes back to the fragment of that step through MainActivity.
            // These casts require the host activity to be a MainActivity.
            _addressImgTV.Click += (sender, e) => ((MainActivity)Activity).RemoveMultipleFragmentFromStack(typeof(ShipmentAddressFragment));
            _packageImgTV.Click += (sender, e) => ((MainActivity)Activity).RemoveMultipleFragmentFromStack(typeof(ShipmentPackagingFragment));
            _additionalDetailsImgTV.Click += (sender, e) => ((MainActivity)Activity).RemoveMultipleFragmentFromStack(typeof(ShipmentAdditionalShipmentDetailsFragment));
        }

        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.QuickQuoteScreenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.backwardArrowIcon), Resources.GetString(Resource.String.font_ArrowLeft));
        }

        private void SetPriceAndServiceName()
        {
            // The price comes from quoteDetail. ParseOnContinueResponse replaces quoteDetail after
            // every re-price and then calls this method again.
            _priceValueTV.Text = _customerExportViewModel.GetPriceValueToShowOnShipmentUI(_shippingOrderModel.quoteDetail, false);

            var packageShipmentDetail = _shippingOrderModel.shippingOrder.PackageShipmentDetail;
            _serviceNameTV.Text = packageShipmentDetail != null && packageShipmentDetail.Service != null ? packageShipmentDetail.Service.Name : "";
        }

        /// <summary>
        /// The shipment mode as the fill service type and fill package type calls take it
        /// </summary>
        private string GetShippingOrderType()
        {
            // Without shippingDetail the mode is taken as Export. The enum's integer is passed as
            // text.
            var shipmentMode = _shippingOrderModel.shippingDetail != null ? _shippingOrderModel.shippingDetail.ShipmentMode : ZalmeRex.Model.Common.GlobalTypes.ShipmentMode.Export;
            return ((int)shipmentMode).ToString();
        }

        /// <summary>
        /// Each part reads the BillingDetails that HandleGetBillingDetailApiCallResponse has just
        /// written into the model.
        /// </summary>
        private void SetBillingData()
        {
            SetTransportationPayorSpinner();
            SetDutiesPayorViews();
            SetCollectionOptionsRVAdapter();
        }

        /// <summary>
        /// A payor list starts with "choose an option" so that nothing is chosen for the customer
        /// </summary>
        private List<ListItemDTO> CreatePayorItems(List<ListItemDTO> payors)
        {
            // The placeholder sits at index 0 with an empty Value. The server's payors follow from
            // index 1, so every position is one higher than in the server's list.
            var items = new List<ListItemDTO> { new ListItemDTO { Name = ZalmeRexStringResource.ChooseOptionText, Value = "" } };
            if (payors != null)
            {
                items.AddRange(payors);
            }
            return items;
        }

        private void SetPayorSpinner(Spinner spinner, List<ListItemDTO> items, string selectedValue, EventHandler<AdapterView.ItemSelectedEventArgs> onItemSelect)
        {
            var spinnerAdapter = new ArrayAdapter<ListItemDTO>(Activity, Resource.Layout.SpinnerLayout, items);
            spinnerAdapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
            spinner.Adapter = spinnerAdapter;
            spinner.ItemSelected -= onItemSelect;

            // A stored value is looked up among the items. No value, or a value that matches none
            // (FindIndex gives -1), selects the placeholder at 0. For example, the server's second
            // payor, when stored, selects position 2.
            int position = !string.IsNullOrEmpty(selectedValue) ? items.FindIndex(item => selectedValue.Equals(item.Value)) : 0;
            spinner.SetSelection(position > 0 ? position : 0);

            // The handler is reattached in a posted action after the selection is set, so the
            // selection made here does not write back into the model as if the user had chosen it.
            spinner.Post(() =>
            {
                spinner.ItemSelected += onItemSelect;
            });
        }

        private void SetTransportationPayorSpinner()
        {
            var billingDetails = _shippingOrderModel.shippingOrder.BillingDetails;
            _transportationPayors = CreatePayorItems(billingDetails.TransportationPayorList);
            SetPayorSpinner(_transportationPayorSpinner, _transportationPayors, billingDetails.TransportationPayor, OnTransportationPayorSpinnerItemSelect);
            _transportationAccNoET.Text = billingDetails.TransportationAcNo;
            ManageTransportationAccNoVisibility();
        }

        private void ManageTransportationAccNoVisibility()
        {
            var transportationPayor = _shippingOrderModel.shippingOrder.BillingDetails.TransportationPayor;
            // Only bill to third party and bill to receiver need an account number. The payor is
            // compared with the enum's integer as text, so any other value, empty included, hides
            // the field.
            bool isAccNoRequired = !string.IsNullOrEmpty(transportationPayor)
                && (transportationPayor.Equals(((int)ZalmeRex.Model.Common.GlobalTypes.TransportationPayorTypes.Bill_To_3rdParty).ToString())
                    || transportationPayor.Equals(((int)ZalmeRex.Model.Common.GlobalTypes.TransportationPayorTypes.Bill_To_Receiver).ToString()));
            _transportationAccNoET.Visibility = isAccNoRequired ? ViewStates.Visible : ViewStates.Gone;
        }

        private void SetDutiesPayorViews()
        {
            var billingDetails = _shippingOrderModel.shippingOrder.BillingDetails;
            var dutiesVisibility = billingDetails.IsVisibleDuties ? ViewStates.Visible : ViewStates.Gone;
            _dutiesPayorLabelTV.Visibility = dutiesVisibility;
            _dutiesPayorSpinner.Visibility = dutiesVisibility;
            // Without duties, both duties views and the account field are hidden and the duties
            // spinner is not filled, so _dutiesPayors keeps whatever it held before.
            if (!billingDetails.IsVisibleDuties)
            {
                _dutiesAccNoET.Visibility = ViewStates.Gone;
                return;
            }

            _dutiesPayors = CreatePayorItems(billingDetails.DutiesPayorList);
            SetPayorSpinner(_dutiesPayorSpinner, _dutiesPayors, billingDetails.DutiesPayor, OnDutiesPayorSpinnerItemSelect);
            _dutiesAccNoET.Text = billingDetails.DutiesAcNo;
            ManageDutiesAccNoVisibility();
        }

        private void ManageDutiesAccNoVisibility()
        {
            var dutiesPayor = _shippingOrderModel.shippingOrder.BillingDetails.DutiesPayor;
            // Only duties paid by a third party show the duties account field.
            bool isAccNoRequired = !string.IsNullOrEmpty(dutiesPayor)
                && dutiesPayor.Equals(((int)ZalmeRex.Model.Common.GlobalTypes.DutiesPayorTypes.Duties_To_Be_Paid_By_Third_Party).ToString());
            _dutiesAccNoET.Visibility = isAccNoRequired ? ViewStates.Visible : ViewStates.Gone;
        }

        private void SetServiceTypeSpinner()
        {
            var packageShipmentDetail = _shippingOrderModel.shippingOrder.PackageShipmentDetail;
            var serviceTypes = packageShipmentDetail.ServiceTypes ?? new List<ServiceTypeDTO>();

            var serviceTypeSpinnerAdapter = new ArrayAdapter<ServiceTypeDTO>(Activity, Resource.Layout.SpinnerLayout, serviceTypes);
            serviceTypeSpinnerAdapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
            _serviceTypeSpinner.Adapter = serviceTypeSpinnerAdapter;
            _serviceTypeSpinner.ItemSelected -= OnServiceTypeSpinnerItemSelect;

            // With no current service type, or a code not in the list, the spinner's position is
            // not set in code.
            if (packageShipmentDetail.ServiceType != null && !string.IsNullOrEmpty(packageShipmentDetail.ServiceType.Code))
            {
                int position = serviceTypes.FindIndex(item => packageShipmentDetail.ServiceType.Code.Equals(item.Code));
                if (position >= 0)
                {
                    _serviceTypeSpinner.SetSelection(position);
                }
            }

            _serviceTypeSpinner.Post(() =>
            {
                _serviceTypeSpinner.ItemSelected += OnServiceTypeSpinnerItemSelect;
            });
        }

        private void SetPackageTypeSpinner()
        {
            var packageShipmentDetail = _shippingOrderModel.shippingOrder.PackageShipmentDetail;
            var packageTypes = packageShipmentDetail.PackageTypes ?? new List<PackageTypeDTO>();

            var packageTypeSpinnerAdapter = new ArrayAdapter<PackageTypeDTO>(Activity, Resource.Layout.SpinnerLayout, packageTypes);
            packageTypeSpinnerAdapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
            _packageTypeSpinner.Adapter = packageTypeSpinnerAdapter;
            _packageTypeSpinner.ItemSelected -= OnPackageTypeSpinnerItemSelect;

            if (packageShipmentDetail.Package != null)
            {
                // A package type matches by code, or by id when the id is positive. This is the
                // same rule ParseFillPackageTypeResponse uses. For example, a package with an
                // empty code and id 5 matches the item whose id is 5.
                int position = packageTypes.FindIndex(item => (!string.IsNullOrEmpty(packageShipmentDetail.Package.Code) && packageShipmentDetail.Package.Code.Equals(item.Code))
                    || (packageShipmentDetail.Package.Id > 0 && packageShipmentDetail.Package.Id == item.Id));
                if (position >= 0)
                {
                    _packageTypeSpinner.SetSelection(position);
                }
            }

            _packageTypeSpinner.Post(() =>
            {
                _packageTypeSpinner.ItemSelected += OnPackageTypeSpinnerItemSelect;
            });
        }

        private void SetServiceType(ServiceTypeDTO serviceType)
        {
            if (serviceType == null)
            {
                return;
            }
            // The chosen type is written to the order's package shipment detail and, when
            // shippingDetail exists, to its code and name too, so both parts of the model agree.
            _shippingOrderModel.shippingOrder.PackageShipmentDetail.ServiceType = serviceType;
            if (_shippingOrderModel.shippingDetail != null)
            {
                _shippingOrderModel.shippingDetail.ServiceType = serviceType.Code;
                _shippingOrderModel.shippingDetail.ServiceTypeName = serviceType.Name;
            }
        }

        private void SetPackageType(PackageTypeDTO packageType)
        {
            if (packageType == null)
            {
                return;
            }
            _shippingOrderModel.shippingOrder.PackageShipmentDetail.Package = packageType;
            if (_shippingOrderModel.shippingDetail != null)
            {
                // A package type's code is "id#type"
                string code = packageType.Code ?? "";
                _shippingOrderModel.shippingDetail.PackageTypeId = packageType.Id;
                // For example, code "7#BOX" gives PackageType "BOX". A code without '#' is used
                // whole, and a null code gives an empty string.
                _shippingOrderModel.shippingDetail.PackageType = code.Contains("#") ? code.Substring(code.IndexOf("#") + 1) : code;
                _shippingOrderModel.shippingDetail.PackageTypeDescription = packageType.Name;
            }
        }

        private void SetCollectionOptionsRVAdapter()
        {
            var billingDetails = _shippingOrderModel.shippingOrder.BillingDetails;
            var collectionOptionItems = billingDetails.CollectionScheduleList ?? new List<CollectionOptionItemDTO>();
            // The options are shown only when the server marks them visible, there is at least
            // one, the package detail exists and the view model agrees. Otherwise both views are
            // hidden and no option is written into the model.
            bool shouldShowCollectionOptions = billingDetails.IsVisibleCollectionOptions && collectionOptionItems.Count > 0
                && _shippingOrderModel.shippingOrder.PackageShipmentDetail != null && _customerExportViewModel.ShouldShowCollectionOptions(_shippingOrderModel);

            _collectionOptionsLabelTV.Visibility = shouldShowCollectionOptions ? ViewStates.Visible : ViewStates.Gone;
            _collectionOptionsRV.Visibility = shouldShowCollectionOptions ? ViewStates.Visible : ViewStates.Gone;
            if (!shouldShowCollectionOptions)
            {
                return;
            }

            // The option already chosen for the shipment, else the recommended one
            var collectionType = _shippingOrderModel.shippingOrder.PackageShipmentDetail.CollectionType;
            // The search order is the stored option, then the billing collection schedule, then
            // the first recommended item. If none match, the position stays -1, no row is ticked
            // and the model keeps its current value.
            int selectedPosition = collectionType != null && !string.IsNullOrEmpty(collectionType.Value) ? collectionOptionItems.FindIndex(item => collectionType.Value.Equals(item.Value)) : -1;
            if (selectedPosition < 0 && !string.IsNullOrEmpty(billingDetails.CollectionSchedule))
            {
                selectedPosition = collectionOptionItems.FindIndex(item => billingDetails.CollectionSchedule.Equals(item.Value));
            }
            if (selectedPosition < 0)
            {
                selectedPosition = collectionOptionItems.FindIndex(item => item.IsRecommended);
            }
            if (selectedPosition >= 0)
            {
                // Writing the preselected option into the model means Continue sends it even if
                // the user never taps the list.
                SetCollectionOption(collectionOptionItems[selectedPosition]);
            }

            string pickupDateTimeInfo = _availableServicesAndRates != null ? _availableServicesAndRates.Pickup : "";
            // The first call creates the adapter and hooks its click. Later calls reuse it, so the
            // handler is attached only once.
            if (_collectionOptionsRVAdapter == null)
            {
                _collectionOptionsRVAdapter = new CollectionOptionsRVAdapter(collectionOptionItems, _customerExportViewModel, pickupDateTimeInfo);
                _collectionOptionsRVAdapter.SelectedPosition = selectedPosition;
                _collectionOptionsRV.SetAdapter(_collectionOptionsRVAdapter);
                _collectionOptionsRVAdapter.ItemClick += OnCollectionOptionsRVItemClick;
            }
            else
            {
                // The adapter is set again with the new items, and the selection is reset before
                // the redraw.
                _collectionOptionsRVAdapter.SetItems(collectionOptionItems);
                _collectionOptionsRV.SetAdapter(_collectionOptionsRVAdapter);
                _collectionOptionsRVAdapter.SelectedPosition = selectedPosition;
                _collectionOptionsRVAdapter.NotifyDataSetChanged();
            }
        }

        private void SetCollectionOption(CollectionOptionItemDTO collectionOption)
        {
            // The choice is stored in three places: the schedule value, the item itself and, when
            // shippingDetail exists, the value parsed to an int.
            _shippingOrderModel.shippingOrder.BillingDetails.CollectionSchedule = collectionOption.Value;
            _shippingOrderModel.shippingOrder.PackageShipmentDetail.CollectionType = collectionOption;
            if (_shippingOrderModel.shippingDetail != null)
            {
                _shippingOrderModel.shippingDetail.CollectionType = ApplicationUtility.ParserStringToInt(collectionOption.Value);
            }
        }

        private bool ValidateInputs()
        {
            var billingDetails = _shippingOrderModel.shippingOrder.BillingDetails;
            // Hidden account fields are saved as empty strings. A number typed for a payor that no
            // longer needs one is therefore not kept.
            billingDetails.TransportationAcNo = _transportationAccNoET.Visibility == ViewStates.Visible ? _transportationAccNoET.Text : "";
            billingDetails.DutiesAcNo = _dutiesAccNoET.Visibility == ViewStates.Visible ? _dutiesAccNoET.Text : "";

            // A null or empty message means the model is valid. Any other text is shown and the
            // step does not move on.
            var validationMsg = _customerExportViewModel.ValidateBillingAndCollectionInputs(_shippingOrderModel);
            if (string.IsNullOrEmpty(validationMsg))
            {
                return true;
            }

            UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, validationMsg);
            return false;
        }

        private void SetShipmentSummaryFragment()
        {
            // objBillingDetail is set from the edited BillingDetails before the same model goes to
            // the summary.
            _shippingOrderModel.objBillingDetail = _shippingOrderModel.shippingOrder.BillingDetails;
            var fragment = ShipmentSummaryFragment.NewInstance(_shippingOrderModel, _shippingQuoteDTO);
            UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, Class.Name, null, true, true);
        }

        #endregion

        #region API Calls

        /// <summary>
        /// The caller does not await this method. Each Parse method decides whether to start the
        /// next call, so this is the head of the chain: billing details, service types, package
        /// types, re-price.
        /// </summary>
        private async void GetBillingDetailApiCall()
        {
            ShownProgress(true);
            ResponseDTO<BillingDetailsResDTO> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000); // 120sec
                var cancellationToken = _cancellationTokenSource.Token;

                var response = await _customerExportViewModel.GetBillingDetailApiCall(_shippingOrderModel, cancellationToken);

                return response;
            });

            // After the await, the response is handled back on the UI context, where the views can
            // be changed.
            ParseGetBillingDetailResponse(response);
        }

        private async void FillServiceTypesApiCall()
        {
            ShownProgress(true);
            // The order type is read before Task.Run, so the background work receives a plain
            // string.
            string shippingOrderType = GetShippingOrderType();
            ResponseDTO<FillServiceTypesResDTO> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000); // 120sec
                var cancellationToken = _cancellationTokenSource.Token;

                var response = await _customerExportViewModel.FillServiceTypesApiCall(_shippingOrderModel, shippingOrderType, cancellationToken);

                return response;
            });

            ParseFillServiceTypesResponse(response);
        }

        private async void FillPackageTypeApiCall()
        {
            ShownProgress(true);
            string shippingOrderType = GetShippingOrderType();
            ResponseDTO<FillPackageTypesResDTO> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000); // 120sec
                var cancellationToken = _cancellationTokenSource.Token;

                var response = await _customerExportViewModel.FillPackageTypeApiCall(_shippingOrderModel, shippingOrderType, cancellationToken);

                return response;
            });

            ParseFillPackageTypeResponse(response);
        }

        /// <summary>
        /// Prices the chosen service and package type again, as the packaging step does
        /// </summary>
        private async void OnContinueApiCall()
        {
            ShownProgress(true);
            ResponseDTO<ShipmentOnContinueResDTO> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000); // 120sec
                var cancellationToken = _cancellationTokenSource.Token;

                var response = await _customerExportViewModel.OnContinueApiCall(_shippingOrderModel, cancellationToken);

                return response;
            });

            ParseOnContinueResponse(response);
        }

        #endregion

        #region Api Responses

        private void ParseGetBillingDetailResponse(ResponseDTO<BillingDetailsResDTO> response)
        {
            // The fragment may no longer be shown when the answer arrives. In that case nothing is
            // changed and the chain stops.
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentBillingAndCollectionDetailsFragment)))
            {
                return;
            }

            ShownProgress(false);

            // If this first call fails, the screen is replaced by the empty view with a message,
            // and the rest of the chain does not start.
            if (response == null || response.Status != ResponseStatus.Success || response.Data == null || response.Data.BillingDetail == null)
            {
                SetContentShown(true);
                SetEmptyText(response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetBillingDetailErrorMsg);
                SetContentEmpty(true);
                SetEmptyViewMargin(0, UtilityDroid.CalculateToolBarHeight(Activity.ApplicationContext), 0, 0);
                return;
            }

            // The view model writes the answer into the model through ref, which lets it replace
            // the instance held in the field. That is why SetBillingData runs after this call.
            _customerExportViewModel.HandleGetBillingDetailApiCallResponse(response, ref _shippingOrderModel);
            SetBillingData();

            // Service types are fetched only after the billing data is shown, and package types
            // wait for them.
            FillServiceTypesApiCall();
        }

        private void ParseFillServiceTypesResponse(ResponseDTO<FillServiceTypesResDTO> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentBillingAndCollectionDetailsFragment)))
            {
                return;
            }

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success || response.Data == null)
            {
                // A failure here keeps the screen as it is and only shows an alert. The chain
                // stops, so package types and the re-price are not requested.
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallFillServiceTypesErrorMsg);
                return;
            }

            var packageShipmentDetail = _shippingOrderModel.shippingOrder.PackageShipmentDetail;
            packageShipmentDetail.ServiceTypes = response.Data.ServiceTypes ?? new List<ServiceTypeDTO>();

            // Keep the service type of the quote when the list has it, else take the default one
            bool hasCurrentServiceType = packageShipmentDetail.ServiceType != null && !string.IsNullOrEmpty(packageShipmentDetail.ServiceType.Code)
                && packageShipmentDetail.ServiceTypes.Any(item => packageShipmentDetail.ServiceType.Code.Equals(item.Code));
            if (!hasCurrentServiceType)
            {
                // A quote whose service code is in the new list keeps it. Otherwise the server's
                // default is used, else the first item. With an empty list and no default, null is
                // passed and SetServiceType changes nothing.
                SetServiceType(response.Data.DefaultServiceType ?? packageShipmentDetail.ServiceTypes.FirstOrDefault());
            }

            SetServiceTypeSpinner();

            // Package types depend on the service type, so they are fetched once the service type
            // is settled.
            FillPackageTypeApiCall();
        }

        private void ParseFillPackageTypeResponse(ResponseDTO<FillPackageTypesResDTO> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentBillingAndCollectionDetailsFragment)))
            {
                return;
            }

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success || response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallFillPackageTypeErrorMsg);
                return;
            }

            var packageShipmentDetail = _shippingOrderModel.shippingOrder.PackageShipmentDetail;
            packageShipmentDetail.PackageTypes = response.Data.PackageTypes ?? new List<PackageTypeDTO>();

            // Keep the package type of the quote when the list has it, else take the default one
            bool hasCurrentPackageType = packageShipmentDetail.Package != null
                && packageShipmentDetail.PackageTypes.Any(item => (!string.IsNullOrEmpty(packageShipmentDetail.Package.Code) && packageShipmentDetail.Package.Code.Equals(item.Code))
                    || (packageShipmentDetail.Package.Id > 0 && packageShipmentDetail.Package.Id == item.Id));
            if (!hasCurrentPackageType)
            {
                // Same rule for the package: the current one is kept if it matches, else the
                // server's default, else the first item, else nothing changes.
                SetPackageType(response.Data.DefaultPackage ?? packageShipmentDetail.PackageTypes.FirstOrDefault());
            }

            SetPackageTypeSpinner();

            // Re-pricing follows so that the price matches the service and package now in the
            // model.
            OnContinueApiCall();
        }

        private void ParseOnContinueResponse(ResponseDTO<ShipmentOnContinueResDTO> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentBillingAndCollectionDetailsFragment)))
            {
                return;
            }

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success || response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallExportOnContinueOrderErrorMsg);
                return;
            }

            // Only the quote detail is taken from the answer. The price and service name are then
            // redrawn from the model.
            _shippingOrderModel.quoteDetail = response.Data.quoteDetail;
            SetPriceAndServiceName();
        }

        #endregion

        #region Listener Methods

        private void OnServiceTypeSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var serviceTypes = _shippingOrderModel.shippingOrder.PackageShipmentDetail.ServiceTypes;
            if (serviceTypes == null || e.Position < 0 || e.Position >= serviceTypes.Count)
            {
                return;
            }

            var currentServiceType = _shippingOrderModel.shippingOrder.PackageShipmentDetail.ServiceType;
            // Re-selecting the current code returns early, so it starts no fetch.
            if (currentServiceType != null && currentServiceType.Code == serviceTypes[e.Position].Code)
            {
                return;
            }

            SetServiceType(serviceTypes[e.Position]);

            // The package types depend on the service type
            FillPackageTypeApiCall();
        }

        private void OnPackageTypeSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var packageTypes = _shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageTypes;
            if (packageTypes == null || e.Position < 0 || e.Position >= packageTypes.Count)
            {
                return;
            }

            // Unlike the service type handler, there is no same-item check: every selection event
            // re-prices.
            SetPackageType(packageTypes[e.Position]);
            OnContinueApiCall();
        }

        private void OnTransportationPayorSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (_transportationPayors == null || e.Position < 0 || e.Position >= _transportationPayors.Count)
            {
                return;
            }

            // Position 0 is the placeholder, so choosing it stores an empty payor and hides the
            // account field.
            _shippingOrderModel.shippingOrder.BillingDetails.TransportationPayor = _transportationPayors[e.Position].Value;
            ManageTransportationAccNoVisibility();
        }

        private void OnDutiesPayorSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (_dutiesPayors == null || e.Position < 0 || e.Position >= _dutiesPayors.Count)
            {
                return;
            }

            _shippingOrderModel.shippingOrder.BillingDetails.DutiesPayor = _dutiesPayors[e.Position].Value;
            ManageDutiesAccNoVisibility();
        }

        private void OnCollectionOptionsRVItemClick(object sender, int position)
        {
            // Uses the adapter's own list, which SetItems keeps in step with the rows shown.
            var collectionOptionItems = _collectionOptionsRVAdapter.GetItems();
            if (position < 0 || position >= collectionOptionItems.Count)
            {
                return;
            }

            SetCollectionOption(collectionOptionItems[position]);
            _collectionOptionsRVAdapter.SelectedPosition = position;
            // The whole list is redrawn so the old tick is cleared and the new one drawn.
            _collectionOptionsRVAdapter.NotifyDataSetChanged();
        }

        void OnNextBtnClick(object sender, EventArgs e)
        {
            // Taps are ignored while a call runs, because the model may still change.
            if (IsProgressShowing)
            {
                return;
            }

            UtilityDroid.HideSoftKeyboard(Activity, _nextBtn);

            // If the billing details never arrived, Continue fetches them again instead of
            // validating.
            if (_shippingOrderModel.shippingOrder.BillingDetails == null)
            {
                GetBillingDetailApiCall();
                return;
            }

            if (ValidateInputs())
            {
                SetShipmentSummaryFragment();
            }
        }

        #endregion

        #region Classes

        /// <summary>
        /// The ways the shipment can be collected: icon, name and cut-off time of each, the chosen one ticked
        /// </summary>
        private class CollectionOptionsRVAdapter : RecyclerView.Adapter
        {
            List<CollectionOptionItemDTO> _items;
            CustomerExportViewModel _customerExportViewModel;
            string _pickupDateTimeInfo;

            /// <summary>
            /// -1 means no row is ticked.
            /// </summary>
            public int SelectedPosition { get; set; } = -1;

            public event EventHandler<int> ItemClick;

            public CollectionOptionsRVAdapter(List<CollectionOptionItemDTO> items, CustomerExportViewModel customerExportViewModel, string pickupDateTimeInfo)
            {
                _items = items ?? new List<CollectionOptionItemDTO>();
                _customerExportViewModel = customerExportViewModel;
                _pickupDateTimeInfo = pickupDateTimeInfo;
            }

            public override int ItemCount
            {
                get { return _items.Count; }
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var viewHolder = (CollectionOptionViewHolder)holder;

                // The view model derives the name, icon text and cut-off text from the item at
                // this position and the pickup info. An empty name falls back to the item's own
                // Name, and an empty cut-off text hides that line.
                _customerExportViewModel.GetShipmenentCollectionOptionNameIconText(_items, position, _pickupDateTimeInfo, out string collectionOptionName, out string collectionOptionIconText, out string cutOfTimeValueText);

                viewHolder.selectedTV.Text = position == SelectedPosition ? ZalmeRexStringResource.FontIconRightTick : "";
                viewHolder.iconTV.Text = collectionOptionIconText;
                viewHolder.nameTV.Text = !string.IsNullOrEmpty(collectionOptionName) ? collectionOptionName : _items[position].Name;
                viewHolder.cutOffTimeTV.Text = cutOfTimeValueText;
                viewHolder.cutOffTimeTV.Visibility = !string.IsNullOrEmpty(cutOfTimeValueText) ? ViewStates.Visible : ViewStates.Gone;
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_collection_option, parent, false);
                // The holder reports clicks through OnClick, which raises ItemClick with the
                // clicked position.
                return new CollectionOptionViewHolder(view, OnClick);
            }

            /// <summary>
            /// This does not notify the view. The caller sets the adapter again and calls
            /// NotifyDataSetChanged.
            /// </summary>
            public void SetItems(List<CollectionOptionItemDTO> items)
            {
                _items = items ?? new List<CollectionOptionItemDTO>();
            }

            public List<CollectionOptionItemDTO> GetItems()
            {
                return _items;
            }

            void OnClick(int position)
            {
                ItemClick?.Invoke(this, position);
            }

            private class CollectionOptionViewHolder : RecyclerView.ViewHolder
            {
                public TextView selectedTV;
                public TextView iconTV;
                public TextView nameTV;
                public TextView cutOffTimeTV;

                public CollectionOptionViewHolder(View view, Action<int> listener) : base(view)
                {
                    selectedTV = view.FindViewById<TextView>(Resource.Id.collectionOptionSelectedTV);
                    iconTV = view.FindViewById<TextView>(Resource.Id.collectionOptionIconTV);
                    nameTV = view.FindViewById<TextView>(Resource.Id.collectionOptionNameTV);
                    cutOffTimeTV = view.FindViewById<TextView>(Resource.Id.collectionOptionCutOffTimeTV);
                    // LayoutPosition is read at click time, so the position reported is the row's
                    // current place in the list.
                    view.Click += (object sender, EventArgs e) => listener(base.LayoutPosition);
                }
            }
        }

        #endregion
    }
}
