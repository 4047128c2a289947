/*
 * Runs the customs-details step of a shipment flow. It fetches the additional shipment details for
 * a ShippingOrderModel, shows them as invoice, export-type and reason spinners, tax and invoice
 * fields, a sold-to address and an editable list of goods lines, and then submits them.
 * NewInstance keeps the order model, quote and rates in fields, and OnActivityCreated starts the
 * fetch. CustomerExportViewModel merges the response into the model before SetData fills the
 * views. Widget handlers write choices straight back into _shippingOrderModel.additionalShipment,
 * the state the methods share. The Next button copies the text fields, validates, posts to an
 * import or export endpoint chosen by ShipmentMode and, on success, opens
 * ShipmentBillingAndCollectionDetailsFragment.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.Fragments.DialogFragments;
using ZalmeRex.Model.Common.AvailableServicesAndRates;
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// A ProgressFragment, so the base class owns the progress, content and empty states that the
    /// API-call methods switch between while a request is running or after it fails.
    /// </summary>
    public class ShipmentAdditionalShipmentDetailsFragment : ProgressFragment
    {
        #region Data Members

        #region Views

        View _contentView;
        Context _context;
        TextView _addressImgTV;
        TextView _packageImgTV;
        TextView _priceValueTV;
        Spinner _commercialInvoiceSpinner;
        RadioGroup _paperCommercialInvoiceRadioGroup;
        RadioButton _radio_paper;
        RadioButton _radio_paperless;
        /// <summary>
        /// Mirrors InvoiceType in the model: false pairs with InvoiceType 1 and true pairs with
        /// InvoiceType 2, and the two are always written together.
        /// </summary>
        private bool _isPaperless;
        TextView _receiverTaxIdVatNoLabelTV;
        EditText _receiverTaxIdVatNoET;
        TextView _eoriLabelTV;
        EditText _eoriET;
        TextView _invoiceNumberLabelTV;
        EditText _invoiceNumberET;
        TextView _soldToAddressLabelTV;
        TextView _soldToAddressValueTV;
        TextView _soldToAddressValueTVEditImgTV;
        TextView _typeOfExportLabelTV;
        Spinner _typeOfExportSpinner;
        TextView _typeOfExportSpinnerDropdownImgTV;
        TextView _reasonForfExportLabelTV;
        Spinner _reasonForExportSpinner;
        TextView _reasonForExportSpinnerDropdownImgTV;
        RelativeLayout _totalAmountInfoContainer;
        TextView _totalValueTV;
        RecyclerView _additionalShipmentGoodsDescriptionRV;
        AdditionalShipmentGoodsDescriptionRVApapter _additionalShipmentGoodsDescriptionRVApapter;
        TextView _addDescriptionOfGoodsImgTV;

        Button _nextBtn;
        #endregion

        /// <summary>
        /// Set only through NewInstance and passed by ref to CustomerExportViewModel, which may
        /// replace or fill it. Every handler reads and writes its additionalShipment part, so a
        /// null here sends OnActivityCreated to the empty-state branch.
        /// </summary>
        ShippingOrderModel _shippingOrderModel;
        ShippingQuoteDTO _shippingQuoteDTO;
        AvailableServicesAndRates _availableServicesAndRates;
        CustomerExportViewModel _customerExportViewModel;
        /// <summary>
        /// Holds the raw fetch result. SetAdditionalShipmentGoodsDescriptionRVApapter reads
        /// DeliveryCountryCode and WeightUnit from it, so it must be assigned before SetData runs,
        /// as ParseGetAdditionalShipmentDetailResponse does.
        /// </summary>
        AdditionalShipmentDetailsResDTO _additionalShipmentDetailsResDTO;
        /// <summary>
        /// A new source is created for each API call, so OnDestroy can cancel only the request
        /// started most recently.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;
        #endregion

        #region Constructors

        /// <summary>
        /// The platform recreates fragments through this public no-argument constructor, which
        /// leaves the model fields null. NewInstance is the path that fills them.
        /// </summary>
        public ShipmentAdditionalShipmentDetailsFragment()
        {

        }

        #endregion

        #region Overridden Methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        /// <summary>
        /// Inflates the layout, binds the widgets and wires the listeners, but only stores the view
        /// in _contentView. It returns what the base class builds, and OnActivityCreated later
        /// hands the stored view to SetContentView.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.shipment_fragment_additional_shipment_details, container, false);
            Initialization(_contentView);
            InitializeListeners();

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // Must run before the SetContent* calls below, because those calls switch the base
            // class between this view, its progress indicator and its empty text.
            SetContentView(_contentView);

            SetEmptyText(_context.GetString(Resource.String.activity_shipment_tab_additional_shipment));
            SetContentShown(true);
            SetContentEmpty(false);

            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.ShipScreenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.common_toolbar_cancel_src_dest_city), Resources.GetString(Resource.String.common_toolbar_new_src_dest_city_erase_btn_text));

            // The fetch runs only when NewInstance supplied a model; without one the screen shows
            // a not-available message instead.
            if (_shippingOrderModel != null)
            {
                GetAdditionalShipmentDetailApiCall();
            }
            else
            {
                SetContentShown(true);
                SetEmptyText(ZalmeRexStringResource.ShipmentDetailsNotAvailableValidationMsg);
                SetContentEmpty(true);
                // Pushes the empty message down by the toolbar height, so the toolbar that was
                // just configured does not cover it.
                SetEmptyViewMargin(0, UtilityDroid.CalculateToolBarHeight(Activity.ApplicationContext), 0, 0);
            }
        }

        public override void OnDestroy()
        {
            // Cancels an in-flight fetch or submit, so its request stops through the token it was
            // given. The parse methods also return early once the activity is null or finishing.
            _cancellationTokenSource?.Cancel();

            base.OnDestroy();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The only way to pass the order, quote and rates into this fragment. They are stored
        /// directly in fields rather than in an arguments Bundle.
        /// </summary>
        public static ShipmentAdditionalShipmentDetailsFragment NewInstance(ShippingOrderModel shippingOrderModel, ShippingQuoteDTO shippingQuoteDTO, AvailableServicesAndRates availableServicesAndRates)
        {
            var fragment = new ShipmentAdditionalShipmentDetailsFragment();
            fragment._shippingOrderModel = shippingOrderModel;
            fragment._shippingQuoteDTO = shippingQuoteDTO;
            fragment._availableServicesAndRates = availableServicesAndRates;

            return fragment;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Looks up every widget from the inflated root and resolves the view model from the
        /// Ninject container. It also restyles the package tab as the current one and gives the
        /// goods RecyclerView a vertical linear layout.
        /// </summary>
        private void Initialization(View rootView)
        {
            _context = Activity;
            _customerExportViewModel = ZalmeRexApp.Container.Get<CustomerExportViewModel>();
            _addressImgTV = rootView.FindViewById<TextView>(Resource.Id.__shipment_address_tv);
            _packageImgTV = rootView.FindViewById<TextView>(Resource.Id.__shipment_package_tv);
            _packageImgTV.SetBackgroundResource(Resource.Drawable.background_shipment_tab);
            _packageImgTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.text_color_change_shipment_tabs));

            _priceValueTV = rootView.FindViewById<TextView>(Resource.Id.__shipment_additional_shipment_details_price_value_tv);

            _commercialInvoiceSpinner = rootView.FindViewById<Spinner>(Resource.Id.__shipment_additional_shipment_details_commercial_invoice_spinner);

            _paperCommercialInvoiceRadioGroup = rootView.FindViewById<RadioGroup>(Resource.Id.base_radioGroup);
            _radio_paper = rootView.FindViewById<RadioButton>(Resource.Id.radio_paper);
            _radio_paperless = rootView.FindViewById<RadioButton>(Resource.Id.radio_paperless);
            // Both radio buttons share one handler, which tells them apart by their text.
            _radio_paper.Click += RadioButtonClick;
            _radio_paperless.Click += RadioButtonClick;

            _receiverTaxIdVatNoLabelTV = rootView.FindViewById<TextView>(Resource.Id.__shipment_additional_shipment_details_receiver_tax_id_vat_no_label_tv);
            _receiverTaxIdVatNoET = rootView.FindViewById<EditText>(Resource.Id.__shipment_additional_shipment_details_receiver_tax_id_vat_no_et);

            _eoriLabelTV = rootView.FindViewById<TextView>(Resource.Id.__shipment_additional_shipment_details_eori_label_tv);
            _eoriET = rootView.FindViewById<EditText>(Resource.Id.__shipment_additional_shipment_details_eori_et);

            _invoiceNumberLabelTV = rootView.FindViewById<TextView>(Resource.Id.__shipment_additional_shipment_details_invoice_number_label_tv);
            _invoiceNumberET = rootView.FindViewById<EditText>(Resource.Id.__shipment_additional_shipment_details_invoice_number_et);

            _soldToAddressLabelTV = rootView.FindViewById<TextView>(Resource.Id.__shipment_additional_shipment_details_sold_to_address_label_tv);
            _soldToAddressValueTV = rootView.FindViewById<TextView>(Resource.Id.__shipment_additional_shipment_details_sold_to_address_value_tv);
            _soldToAddressValueTVEditImgTV = rootView.FindViewById<TextView>(Resource.Id.__shipment_additional_shipment_details_sold_to_address_value_tv_edit_img_tv);

            _typeOfExportLabelTV = rootView.FindViewById<TextView>(Resource.Id.__shipment_additional_shipment_details_type_of_export_label_tv);
            _typeOfExportSpinner = rootView.FindViewById<Spinner>(Resource.Id.__shipment_additional_shipment_details_type_of_export_spinner);
            _typeOfExportSpinnerDropdownImgTV = rootView.FindViewById<TextView>(Resource.Id.__shipment_additional_shipment_details_type_of_export_spinner_dropdown_img_tv);

            _reasonForfExportLabelTV = rootView.FindViewById<TextView>(Resource.Id.__shipment_additional_shipment_details_reason_for_export_label_tv);
            _reasonForExportSpinner = rootView.FindViewById<Spinner>(Resource.Id.__shipment_additional_shipment_details_reason_for_export_spinner);
            _reasonForExportSpinnerDropdownImgTV = rootView.FindViewById<TextView>(Resource.Id.__shipment_additional_shipment_details_reason_for_export_spinner_dropdown_img_tv);

            _totalAmountInfoContainer = rootView.FindViewById<RelativeLayout>(Resource.Id.module_total_amount_info_view);
            _totalValueTV = rootView.FindViewById<TextView>(Resource.Id.__total_value_tv);

            _additionalShipmentGoodsDescriptionRV = rootView.FindViewById<RecyclerView>(Resource.Id.shipment_activity_additional_shipment_goods_description_rv);
            var layoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _additionalShipmentGoodsDescriptionRV.SetLayoutManager(layoutManager);
            _additionalShipmentGoodsDescriptionRV.SetItemAnimator(new DefaultItemAnimator());

            _addDescriptionOfGoodsImgTV = rootView.FindViewById<TextView>(Resource.Id.__shipment_additional_shipment_details_add_description_of_goods_img_tv);

            _nextBtn = rootView.FindViewById<Button>(Resource.Id.__shipment_additional_shipment_details_next_btn);

            // Sets the first visibility of the paper/paperless choice from the model.
            // ManageViewsVisibility may change it again once a commercial-invoice option is
            // selected.
            if (_customerExportViewModel.ShowPaperAndPaperLessCommercialInvoiceOptionToAdditionalDetailPage(_shippingOrderModel))
            {
                _paperCommercialInvoiceRadioGroup.Visibility = ViewStates.Visible;
            }
            else
            {
                _paperCommercialInvoiceRadioGroup.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Runs after Initialization, because it subscribes to widgets that Initialization has just
        /// looked up.
        /// </summary>
        private void InitializeListeners()
        {
            _soldToAddressValueTVEditImgTV.Click += OnSoldToAddressEditTVClick;
            _addDescriptionOfGoodsImgTV.Click += OnAddDescriptionOfGoodsImgTVClick;
            _nextBtn.Click += OnNextBtnClick;
            _addressImgTV.Click += OnAddressImgTVClick;
        }
        
        /// <summary>
        /// Picks the invoice type from the tapped button's label. Only the button whose text equals
        /// the paper literal selects paper (InvoiceType 1); any other button selects paperless
        /// (InvoiceType 2).
        /// </summary>
        void RadioButtonClick(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
           if(rb.Text.Equals("Paper Commercial Invoice(Attach to box)"))
                _isPaperless = false;
            else
                _isPaperless = true;

            _shippingOrderModel.additionalShipment.InvoiceType = _isPaperless ? 2 : 1;
        }

        /// <summary>
        /// The second argument passed to the view model's price formatter is false. The formatted
        /// quote price goes into the price header.
        /// </summary>
        private void SetPriceValue()
        {
            _priceValueTV.Text = _customerExportViewModel.GetPriceValueToShowOnShipmentUI(_shippingOrderModel.quoteDetail, false);
        }

        /// <summary>
        /// Restores the radio selection from a saved InvoiceType: 1 checks paper and 2 checks
        /// paperless. A null InvoiceType, or any other number, leaves both buttons as they are.
        /// </summary>
        private void SetPaperPaperlessData()
        {
            if (_shippingOrderModel.additionalShipment == null)
            {
                return;
            }
            if(_shippingOrderModel.additionalShipment.InvoiceType != null)
            {
                if (_shippingOrderModel.additionalShipment.InvoiceType == 1)
                {
                    _radio_paper.Checked = true;
                    _isPaperless = false;
                    _shippingOrderModel.additionalShipment.InvoiceType = _isPaperless ? 2 : 1;
                }
                else if (_shippingOrderModel.additionalShipment.InvoiceType == 2)
                {
                    _radio_paperless.Checked = true;
                    _isPaperless = true;
                    _shippingOrderModel.additionalShipment.InvoiceType = _isPaperless ? 2 : 1;
                }
            }
        }

        /// <summary>
        /// Fills every view from the merged model in a fixed order. The spinners are set before the
        /// goods list and the total, and OnCalculateTotal runs last so the total matches the goods
        /// rows that were just bound.
        /// </summary>
        private void SetData()
        {
            SetPriceValue();
            SetPaperPaperlessData();
            SetCommercialInvoiceSpinner();
            SetTypeOfExportSpinner();
            SetReasonForExportSpinner();
            SetAdditionalShipmentGoodsDescriptionRVApapter();
            SetAdditionalShipmentDetails();
            SetSoldToAddress();
            OnCalculateTotal();
        }

        /// <summary>
        /// Shows or hides the whole customs block based on the selected commercial-invoice value. A
        /// parsed value of 0 shows it, and any other value hides it. For example, Invoice "0" makes
        /// every field and the goods list visible, while Invoice "1" hides them and clears the
        /// total text.
        /// </summary>
        private void ManageViewsVisibility()
        {
            if (_shippingOrderModel.additionalShipment != null)
            {
                if (ApplicationUtility.ParserStringToInt(_shippingOrderModel.additionalShipment.Invoice) == 0)
                {
                    _paperCommercialInvoiceRadioGroup.Visibility = ViewStates.Visible;
                    _receiverTaxIdVatNoLabelTV.Visibility = ViewStates.Visible;
                    _receiverTaxIdVatNoET.Visibility = ViewStates.Visible;
                    _eoriLabelTV.Visibility = ViewStates.Visible;
                    _eoriET.Visibility = ViewStates.Visible;
                    _invoiceNumberLabelTV.Visibility = ViewStates.Visible;
                    _invoiceNumberET.Visibility = ViewStates.Visible;
                    _soldToAddressLabelTV.Visibility = ViewStates.Visible;
                    _soldToAddressValueTV.Visibility = ViewStates.Visible;
                    _soldToAddressValueTVEditImgTV.Visibility = ViewStates.Visible;
                    _typeOfExportLabelTV.Visibility = ViewStates.Visible;
                    _typeOfExportSpinner.Visibility = ViewStates.Visible;
                    _typeOfExportSpinnerDropdownImgTV.Visibility = ViewStates.Visible;
                    _reasonForfExportLabelTV.Visibility = ViewStates.Visible;
                    _reasonForExportSpinner.Visibility = ViewStates.Visible;
                    _reasonForExportSpinnerDropdownImgTV.Visibility = ViewStates.Visible;
                    _totalAmountInfoContainer.Visibility = ViewStates.Visible;
                    _addDescriptionOfGoodsImgTV.Visibility = ViewStates.Visible;
                    _additionalShipmentGoodsDescriptionRV.Visibility = ViewStates.Visible;
                    // Dropping the adapter and nulling the field makes
                    // SetAdditionalShipmentGoodsDescriptionRVApapter take its construction path. A
                    // fresh adapter is then bound to the list, which is visible again.
                    _additionalShipmentGoodsDescriptionRV.SetAdapter(null);
                    _additionalShipmentGoodsDescriptionRVApapter = null;
                    SetAdditionalShipmentGoodsDescriptionRVApapter();
                    // IsVisibleGridView records in the model whether the goods grid is shown, so
                    // code outside the view layer can see which branch was taken.
                    _shippingOrderModel.additionalShipment.IsVisibleGridView = true;
                }
                else
                {
                    _paperCommercialInvoiceRadioGroup.Visibility = ViewStates.Gone;
                    _receiverTaxIdVatNoLabelTV.Visibility = ViewStates.Gone;
                    _receiverTaxIdVatNoET.Visibility = ViewStates.Gone;
                    _eoriLabelTV.Visibility = ViewStates.Gone;
                    _eoriET.Visibility = ViewStates.Gone;
                    _invoiceNumberLabelTV.Visibility = ViewStates.Gone;
                    _invoiceNumberET.Visibility = ViewStates.Gone;
                    _soldToAddressLabelTV.Visibility = ViewStates.Gone;
                    _soldToAddressValueTV.Visibility = ViewStates.Gone;
                    _soldToAddressValueTVEditImgTV.Visibility = ViewStates.Gone;
                    _typeOfExportLabelTV.Visibility = ViewStates.Gone;
                    _typeOfExportSpinner.Visibility = ViewStates.Gone;
                    _typeOfExportSpinnerDropdownImgTV.Visibility = ViewStates.Gone;
                    _reasonForfExportLabelTV.Visibility = ViewStates.Gone;
                    _reasonForExportSpinner.Visibility = ViewStates.Gone;
                    _reasonForExportSpinnerDropdownImgTV.Visibility = ViewStates.Gone;
                    _totalAmountInfoContainer.Visibility = ViewStates.Gone;
                    _totalValueTV.Text = "";
                    _addDescriptionOfGoodsImgTV.Visibility = ViewStates.Gone;
                    _additionalShipmentGoodsDescriptionRV.Visibility = ViewStates.Gone;
                    _shippingOrderModel.additionalShipment.IsVisibleGridView = false;
                }
            }
        }

        /// <summary>
        /// Binds the commercial-invoice options from InvoiceDetails and restores the saved Invoice
        /// value by matching it against each item's Value. The same pattern is repeated for export
        /// type and reason for export.
        /// </summary>
        private void SetCommercialInvoiceSpinner()
        {
            if (_shippingOrderModel.additionalShipment == null)
            {
                return;
            }

            var commercialInvoiceSpinnerAdapter = new ArrayAdapter<ListItemDTO>(Activity, Resource.Layout.SpinnerLayout, _shippingOrderModel.additionalShipment.InvoiceDetails);
            _commercialInvoiceSpinner.Selected = true;
            commercialInvoiceSpinnerAdapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
            _commercialInvoiceSpinner.Adapter = commercialInvoiceSpinnerAdapter;
            // Detaching first prevents a double subscription when SetData runs more than once. It
            // also keeps the handler off while the saved position is restored below.
            _commercialInvoiceSpinner.ItemSelected -= OnCommercialInvoiceSpinnerItemSelect;

            if (!string.IsNullOrEmpty(_shippingOrderModel.additionalShipment.Invoice))
            {
                int position = _shippingOrderModel.additionalShipment.InvoiceDetails.FindIndex(item => item.Value.Equals(_shippingOrderModel.additionalShipment.Invoice));
                if (position <= _shippingOrderModel.additionalShipment.InvoiceDetails.Count)
                {
                    _commercialInvoiceSpinner.SetSelection(position);
                }
            }

            // Post defers the re-subscription until the UI work already queued ahead of it has
            // run, including the adapter change and the selection set above.
            _commercialInvoiceSpinner.Post(() =>
            {
                _commercialInvoiceSpinner.ItemSelected += OnCommercialInvoiceSpinnerItemSelect;
            });
        }

        /// <summary>
        /// Stores the chosen option's Value in Invoice, then re-evaluates which customs fields are
        /// shown. e.Position indexes InvoiceDetails, the same list the adapter was built from.
        /// </summary>
        private void OnCommercialInvoiceSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (_shippingOrderModel.additionalShipment == null)
            {
                return;
            }

            _shippingOrderModel.additionalShipment.Invoice = _shippingOrderModel.additionalShipment.InvoiceDetails[e.Position].Value;
            ManageViewsVisibility();
        }

        /// <summary>
        /// Same bind-restore-resubscribe steps as the commercial-invoice spinner, applied to
        /// ExportTypes and ExportType. Its handler does not change visibility.
        /// </summary>
        private void SetTypeOfExportSpinner()
        {
            if (_shippingOrderModel.additionalShipment == null)
            {
                return;
            }

            var typeOfExportSpinnerAdapter = new ArrayAdapter<ListItemDTO>(Activity, Resource.Layout.SpinnerLayout, _shippingOrderModel.additionalShipment.ExportTypes);
            _typeOfExportSpinner.Selected = true;
            typeOfExportSpinnerAdapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
            _typeOfExportSpinner.Adapter = typeOfExportSpinnerAdapter;
            _typeOfExportSpinner.ItemSelected -= OnTypeOfExportSpinnerItemSelect;

            if (!string.IsNullOrEmpty(_shippingOrderModel.additionalShipment.ExportType))
            {
                int position = _shippingOrderModel.additionalShipment.ExportTypes.FindIndex(item => item.Value.Equals(_shippingOrderModel.additionalShipment.ExportType));
                if (position <= _shippingOrderModel.additionalShipment.ExportTypes.Count)
                {
                    _typeOfExportSpinner.SetSelection(position);
                }
            }

            _typeOfExportSpinner.Post(() =>
            {
                _typeOfExportSpinner.ItemSelected += OnTypeOfExportSpinnerItemSelect;
            });
        }

        /// <summary>
        /// Copies the selected export type's Value into the model. Only ExportType changes.
        /// </summary>
        private void OnTypeOfExportSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (_shippingOrderModel.additionalShipment == null)
            {
                return;
            }

            _shippingOrderModel.additionalShipment.ExportType = _shippingOrderModel.additionalShipment.ExportTypes[e.Position].Value;
        }

        /// <summary>
        /// Same bind-restore-resubscribe steps, applied to ReasonForExportDetails and
        /// ReasonForExport.
        /// </summary>
        private void SetReasonForExportSpinner()
        {
            if (_shippingOrderModel.additionalShipment == null)
            {
                return;
            }

            var reasonForExportSpinnerAdapter = new ArrayAdapter<ListItemDTO>(Activity, Resource.Layout.SpinnerLayout, _shippingOrderModel.additionalShipment.ReasonForExportDetails);
            _reasonForExportSpinner.Selected = true;
            reasonForExportSpinnerAdapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
            _reasonForExportSpinner.Adapter = reasonForExportSpinnerAdapter;
            _reasonForExportSpinner.ItemSelected -= OnReasonForExportSpinnerItemSelect;

            if (!string.IsNullOrEmpty(_shippingOrderModel.additionalShipment.ReasonForExport))
            {
                int position = _shippingOrderModel.additionalShipment.ReasonForExportDetails.FindIndex(item => item.Value.Equals(_shippingOrderModel.additionalShipment.ReasonForExport));
                if (position <= _shippingOrderModel.additionalShipment.ReasonForExportDetails.Count)
                {
                    _reasonForExportSpinner.SetSelection(position);
                }
            }

            _reasonForExportSpinner.Post(() =>
            {
                _reasonForExportSpinner.ItemSelected += OnReasonForExportSpinnerItemSelect;
            });
        }

        /// <summary>
        /// Copies the selected reason's Value into the model.
        /// </summary>
        private void OnReasonForExportSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (_shippingOrderModel.additionalShipment == null)
            {
                return;
            }

            _shippingOrderModel.additionalShipment.ReasonForExport = _shippingOrderModel.additionalShipment.ReasonForExportDetails[e.Position].Value;
        }

        /// <summary>
        /// Creates the goods adapter once and afterwards only refreshes it. The constructor also
        /// receives the weight unit and OnCalculateTotal as a callback, while SetItems is given the
        /// rows, countries, delivery country code and currency symbol. The new adapter is bound to
        /// the RecyclerView and its remove event is subscribed only on creation, so the
        /// subscription is not added again on refresh.
        /// </summary>
        private void SetAdditionalShipmentGoodsDescriptionRVApapter()
        {
            if (_shippingOrderModel.additionalShipment == null)
            {
                return;
            }
            if (_additionalShipmentGoodsDescriptionRVApapter == null)
            {
                _additionalShipmentGoodsDescriptionRVApapter = new AdditionalShipmentGoodsDescriptionRVApapter(Activity, _shippingOrderModel.additionalShipment.AdditionalPackageDescription, _shippingOrderModel.additionalShipment.Countries, _additionalShipmentDetailsResDTO.DeliveryCountryCode, _additionalShipmentDetailsResDTO.WeightUnit, _customerExportViewModel.GetCurrencySymbolFromPreference(), OnCalculateTotal);
                _additionalShipmentGoodsDescriptionRV.SetAdapter(_additionalShipmentGoodsDescriptionRVApapter);
                _additionalShipmentGoodsDescriptionRVApapter.RemoveBtnClick += OnAdditionalShipmentGoodsDescriptionItemRemoveBtnClick;
            }
            else
            {
                _additionalShipmentGoodsDescriptionRVApapter.SetItems(_shippingOrderModel.additionalShipment.AdditionalPackageDescription, _shippingOrderModel.additionalShipment.Countries, _additionalShipmentDetailsResDTO.DeliveryCountryCode, _customerExportViewModel.GetCurrencySymbolFromPreference());
                _additionalShipmentGoodsDescriptionRVApapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Removes a goods row at the position the adapter reports, but keeps at least one row.
        /// With two rows the tapped one is removed and the list is rebound; with one row the tap
        /// has no effect.
        /// </summary>
        private void OnAdditionalShipmentGoodsDescriptionItemRemoveBtnClick(object sender, int position)
        {
            if (_shippingOrderModel.additionalShipment == null)
            {
                return;
            }

            if (_shippingOrderModel.additionalShipment.AdditionalPackageDescription.Count > 1)
            {
                _shippingOrderModel.additionalShipment.AdditionalPackageDescription.RemoveAt(position);
                SetAdditionalShipmentGoodsDescriptionRVApapter();
            }
        }

        /// <summary>
        /// Copies the three free-text values into their fields, or empty strings when there is no
        /// additionalShipment. OnNextBtnClick reads them back before validation.
        /// </summary>
        private void SetAdditionalShipmentDetails()
        {
            _receiverTaxIdVatNoET.Text = _shippingOrderModel.additionalShipment != null ? _shippingOrderModel.additionalShipment.ReceiverTaxId : "";
            _eoriET.Text = _shippingOrderModel.additionalShipment != null ? _shippingOrderModel.additionalShipment.EORINumber : "";
            _invoiceNumberET.Text = _shippingOrderModel.additionalShipment != null ? _shippingOrderModel.additionalShipment.InvoiceNumber : "";
        }

        /// <summary>
        /// Builds the display line for the sold-to address. When the stored country or state name
        /// is empty but its code is set, the name is looked up by Code in the address's own
        /// Countries or States list. For example, empty CountryName with CountryCode "AB" uses the
        /// Name of the Countries entry whose Code is "AB". If no entry matches, the part stays
        /// empty.
        /// </summary>
        private void SetSoldToAddress()
        {
            var countryCode = _shippingOrderModel != null && _shippingOrderModel.additionalShipment != null && _shippingOrderModel.additionalShipment.SoldToAddress != null ? _shippingOrderModel.additionalShipment.SoldToAddress.CountryCode : "";
            var country = _shippingOrderModel != null && _shippingOrderModel.additionalShipment != null && _shippingOrderModel.additionalShipment.SoldToAddress != null ? _shippingOrderModel.additionalShipment.SoldToAddress.CountryName : "";

            if (string.IsNullOrEmpty(country) && !string.IsNullOrEmpty(countryCode) && _shippingOrderModel != null && _shippingOrderModel.additionalShipment != null && _shippingOrderModel.additionalShipment.SoldToAddress != null && _shippingOrderModel.additionalShipment.SoldToAddress.Countries != null && _shippingOrderModel.additionalShipment.SoldToAddress.Countries.Count > 0)
            {
                var countryDTODetail = _shippingOrderModel.additionalShipment.SoldToAddress.Countries.FirstOrDefault(item => item.Code.Equals(countryCode));
                if (countryDTODetail != null)
                {
                    country = countryDTODetail.Name;
                }
            }

            var stateCode = _shippingOrderModel != null && _shippingOrderModel.additionalShipment != null && _shippingOrderModel.additionalShipment.SoldToAddress != null ? _shippingOrderModel.additionalShipment.SoldToAddress.StateCode : "";
            var state = _shippingOrderModel != null && _shippingOrderModel.additionalShipment != null && _shippingOrderModel.additionalShipment.SoldToAddress != null ? _shippingOrderModel.additionalShipment.SoldToAddress.LabelForState : "";
            if (string.IsNullOrEmpty(state) && !string.IsNullOrEmpty(stateCode) && _shippingOrderModel != null && _shippingOrderModel.additionalShipment != null && _shippingOrderModel.additionalShipment.SoldToAddress != null && _shippingOrderModel.additionalShipment.SoldToAddress.States != null && _shippingOrderModel.additionalShipment.SoldToAddress.States.Count > 0)
            {
                var statesDTODetail = _shippingOrderModel.additionalShipment.SoldToAddress.States.FirstOrDefault(item => item.Code.Equals(stateCode));
                if (statesDTODetail != null)
                {
                    state = statesDTODetail.Name;
                }
            }

            // ApplicationUtility.CreateAddressString receives company, the three address lines,
            // city, and the resolved state and country, so a name found by code lookup appears
            // here.
            _soldToAddressValueTV.Text = _shippingOrderModel != null && _shippingOrderModel.additionalShipment != null && _shippingOrderModel.additionalShipment.SoldToAddress != null ? ApplicationUtility.CreateAddressString(_shippingOrderModel.additionalShipment.SoldToAddress.Company, _shippingOrderModel.additionalShipment.SoldToAddress.Address1, _shippingOrderModel.additionalShipment.SoldToAddress.Address2, _shippingOrderModel.additionalShipment.SoldToAddress.Address3, _shippingOrderModel.additionalShipment.SoldToAddress.City, state, country) : "";
        }

        /// <summary>
        /// Recomputes the goods total as the preference currency symbol followed by the sum of
        /// every row's parsed LineTotal. For example, rows "10.50" and "4.25" with symbol "$" give
        /// "$14.75". The adapter also receives this method as a callback.
        /// </summary>
        private void OnCalculateTotal()
        {
            if (_shippingOrderModel.additionalShipment == null)
            {
                return;
            }

            // Total is a display string that includes the symbol. OnNextBtnClick overwrites it
            // with a bare number before submitting.
            _shippingOrderModel.additionalShipment.Total = _customerExportViewModel.GetCurrencySymbolFromPreference() + _shippingOrderModel.additionalShipment.AdditionalPackageDescription.Sum(item => ApplicationUtility.ParserStringToDecimal(item.LineTotal)).ToString();
            _totalValueTV.Text = _shippingOrderModel.additionalShipment.Total;
        }

        /// <summary>
        /// The view model returns a message for the first problem it finds, and null or empty when
        /// the inputs pass. Only the message is shown; the fields are not marked.
        /// </summary>
        private bool ValidateInputs()
        {
            var validationMsg = _customerExportViewModel.ValidateAdditionalShipmentInputs(_shippingOrderModel);
            if (string.IsNullOrEmpty(validationMsg))
            {
                return true;
            }
            else
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, validationMsg);
                return false;
            }
        }

        /// <summary>
        /// Callback for the sold-to dialog. It ignores its argument and redraws from the address
        /// held in _shippingOrderModel.
        /// </summary>
        private void OnSoldToAddressEdit(ShippingAddressDTO soldToAddress)
        {
            SetSoldToAddress();
        }
        #endregion

        #region API Calls

      /// <summary>
      /// The lambda runs on the thread pool, creating the token source there with a 120000 ms (120
      /// s) limit before calling the view model. The await resumes on the calling context, so the
      /// parse step can touch views.
      /// </summary>
      private async void GetAdditionalShipmentDetailApiCall()
        {
            ShownProgress(true);
            ResponseDTO<AdditionalShipmentDetailsResDTO> response = await Task.Run(async () =>
              {
                  _cancellationTokenSource = new CancellationTokenSource();
                  _cancellationTokenSource.CancelAfter(120000); // 120sec
                  var cancellationToken = _cancellationTokenSource.Token;

                  var response = await _customerExportViewModel.GetAdditionalShipmentDetailApiCall(_shippingOrderModel, cancellationToken);

                  return response;
              });

            ParseGetAdditionalShipmentDetailResponse(response);

        }

        /// <summary>
        /// Fills the model's shipping part from the additional details before posting.
        /// ShipmentMode.Import chooses the imports endpoint and its response type; every other mode
        /// uses the standard endpoint. Both share the same 120 s cancellation limit.
        /// </summary>
        private async void NextFromAddlShipmentDetailApiCall()
        {
            ShownProgress(true);
            if (_shippingOrderModel.shippingDetail.ShipmentMode == ZalmeRex.Model.Common.GlobalTypes.ShipmentMode.Import)
            {
                var response = await Task.Run(async () =>
                {
                    _customerExportViewModel.FillShippingAddlShipmentDetailFromAdditionalDetails(ref _shippingOrderModel);
                    _cancellationTokenSource = new CancellationTokenSource();
                    _cancellationTokenSource.CancelAfter(120000); // 120sec
                    var cancellationToken = _cancellationTokenSource.Token;

                    var response = await _customerExportViewModel.NextFromAddlShipmentDetailImportsApiCall(_shippingOrderModel, cancellationToken);

                    return response;
                });

                ParseNextFromAddlShipmentDetailsImportResponse(response);
            }
            else
            {
                var response = await Task.Run(async () =>
                {
                    _customerExportViewModel.FillShippingAddlShipmentDetailFromAdditionalDetails(ref _shippingOrderModel);
                    _cancellationTokenSource = new CancellationTokenSource();
                    _cancellationTokenSource.CancelAfter(120000); // 120sec
                    var cancellationToken = _cancellationTokenSource.Token;

                    var response = await _customerExportViewModel.NextFromAddlShipmentDetailApiCall(_shippingOrderModel, cancellationToken);

                    return response;
                });

                ParseNextFromAddlShipmentDetailsResponse(response);
            }
        }

        /// <summary>
        /// Returns early if the activity has gone, then clears progress. A null response, a
        /// non-success status or missing Data shows the server message, or a default, as the empty
        /// state. Otherwise the response is stored and merged into the model by ref, and the views
        /// are filled.
        /// </summary>
        private void ParseGetAdditionalShipmentDetailResponse(ResponseDTO<AdditionalShipmentDetailsResDTO> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                SetContentShown(true);
                SetEmptyText(response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetAdditionalShipmentDetailErrorMsg);
                SetContentEmpty(true);
                return;
            }

            if (response != null && response.Data == null)
            {
                SetContentShown(true);
                SetEmptyText(!string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetAdditionalShipmentDetailErrorMsg);
                SetContentEmpty(true);
                return;
            }

            SetContentShown(true);
            // Assigned before SetData, because the goods adapter reads the delivery country and
            // weight unit from this object.
            _additionalShipmentDetailsResDTO = response.Data;
            _customerExportViewModel.HandleGetAdditionalShipmentDetailApiCallResponse(response, ref _shippingOrderModel);
            SetData();
        }

        /// <summary>
        /// A failure or missing Data shows an alert and leaves the user on this screen to retry. On
        /// success the response is merged into the model, the goods list is refreshed and the
        /// billing and collection fragment is opened with the updated model.
        /// </summary>
        private void ParseNextFromAddlShipmentDetailsResponse(ResponseDTO<NextFromAddlShipmentDetailResDTO> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallNextFromAddlShipmentDetailErrorMsg);
                return;
            }

            if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallNextFromAddlShipmentDetailErrorMsg);
                return;
            }
            _customerExportViewModel.HandleNextFromAddlShipmentDetailsApiCallResponse(response, ref _shippingOrderModel);
            SetAdditionalShipmentGoodsDescriptionRVApapter();
            var fragment = ShipmentBillingAndCollectionDetailsFragment.NewInstance(_shippingOrderModel, _shippingQuoteDTO, true, _availableServicesAndRates);
            // Swaps in the billing fragment, tagged by its class name, with this fragment's class
            // name passed as the second tag argument.
            UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, Class.Name, null, true, false);
        }


        /// <summary>
        /// The import response has more failure signals than the export one: a null response, a
        /// non-success Status, IsSuccess false or Data.IsError. The alert text is the first
        /// non-empty of response.Message, then Data.ErrorMsg, then the default message.
        /// </summary>
        private void ParseNextFromAddlShipmentDetailsImportResponse(ResponseDTO<NextFromAddlShipmentDetailImportResDTO> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            if (response == null || ((response.Status != ResponseStatus.Success) || !response.IsSuccess || (response.Data != null && response.Data.IsError)))
            {
                // The chained conditional is evaluated left to right, so a non-empty top-level
                // Message wins over Data.ErrorMsg, even when Data reports the error.
                var message = response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : response?.Data != null && !string.IsNullOrEmpty(response.Data.ErrorMsg) ? response.Data.ErrorMsg : ZalmeRexStringResource.ApiCallNextFromAddlShipmentDetailErrorMsg;
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, message);
                return;
            }

            if (response != null && response.Data == null)
            {
                var message = response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallNextFromAddlShipmentDetailErrorMsg;
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, message);
                return;
            }

            // Same success path as the export parse: merge by ref, refresh the goods list, then
            // open billing and collection details.
            _customerExportViewModel.HandleNextFromAddlShipmentDetailsImportApiCallResponse(response, ref _shippingOrderModel);
            SetAdditionalShipmentGoodsDescriptionRVApapter();
            var fragment = ShipmentBillingAndCollectionDetailsFragment.NewInstance(_shippingOrderModel, _shippingQuoteDTO, true, _availableServicesAndRates);
            UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, Class.Name, null, true, false);
        }
        #endregion

        #region Listener Methods
        /// <summary>
        /// Opens the cancelable sold-to address dialog on the current SoldToAddress and passes
        /// OnSoldToAddressEdit as its completion callback, so the summary line is rebuilt after
        /// editing.
        /// </summary>
        void OnSoldToAddressEditTVClick(object sender, EventArgs e)
        {
            if (_shippingOrderModel.additionalShipment.AdditionalPackageDescription != null) 
            {
                var fragment = AdditionalShipmentSoldToAddressDialogFragment.NewInstance(_shippingOrderModel.additionalShipment.SoldToAddress, _customerExportViewModel, OnSoldToAddressEdit);
                fragment.Cancelable = true;
                fragment.Show(Activity.SupportFragmentManager, nameof(AdditionalShipmentSoldToAddressDialogFragment));
            }
        }

        /// <summary>
        /// Appends an empty goods row to AdditionalPackageDescription, then refreshes the existing
        /// adapter so the new row appears in the list.
        /// </summary>
        void OnAddDescriptionOfGoodsImgTVClick(object sender, EventArgs e)
        {
            if (_shippingOrderModel.additionalShipment.AdditionalPackageDescription != null) 
            {
                var additionalShipmentItem = new CommodityDescriptionDTO { RowNumber = _shippingOrderModel.additionalShipment.AdditionalPackageDescription != null && _shippingOrderModel.additionalShipment.AdditionalPackageDescription.Count > 0 ? _shippingOrderModel.additionalShipment.AdditionalPackageDescription.Count : 1 };
                _shippingOrderModel.additionalShipment.AdditionalPackageDescription.Add(new CommodityDescriptionDTO { });
                SetAdditionalShipmentGoodsDescriptionRVApapter();
            }
        }

        /// <summary>
        /// Clicks while progress is showing are ignored, so a second submit cannot start while one
        /// is running. The text fields are copied into the model first because the handlers of the
        /// three EditTexts write nothing back.
        /// </summary>
        void OnNextBtnClick(object sender, EventArgs e)
        {
            if (!IsProgressShowing)
            {
                UtilityDroid.HideSoftKeyboard(Activity, _nextBtn);
                _shippingOrderModel.additionalShipment.ReceiverTaxId = _receiverTaxIdVatNoET.Text;
                _shippingOrderModel.additionalShipment.EORINumber = _eoriET.Text;
                _shippingOrderModel.additionalShipment.InvoiceNumber = _invoiceNumberET.Text;
                // Runs before validation, letting the view model adjust the goods rows by ref so
                // the check sees the adjusted list.
                _customerExportViewModel.HandleShipmentAdditionalPackageDescriptionForAlreadyHaveOneCase(ref _shippingOrderModel);
                if (ValidateInputs())
                {
                    // Replaces the display total with the plain sum of CustomValue over the
                    // package details of the shipping order, with no currency symbol, before the
                    // submit call reads the model.
                    var value = _shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.Sum(item => item.CustomValue);
                    _shippingOrderModel.additionalShipment.Total = value.ToString();
                    NextFromAddlShipmentDetailApiCall();
                }
            }
        }

        /// <summary>
        /// Hands ShipmentAddressFragment's type to the activity's RemoveMultipleFragmentFromStack.
        /// </summary>
        void OnAddressImgTVClick(object sender, EventArgs e)
        {
            ((MainActivity)Activity).RemoveMultipleFragmentFromStack(typeof(ShipmentAddressFragment));
        }
        #endregion

    }
}
