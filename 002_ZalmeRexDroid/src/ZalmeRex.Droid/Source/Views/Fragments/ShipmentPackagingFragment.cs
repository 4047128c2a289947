/*
 * Runs the packaging step of a shipment booking. It shows the quoted price and collects the
 * customer reference, parcel description, contents and custom values, insurance or enhanced cover
 * choice, authority to leave, dangerous goods and label delivery method. All of these are read
 * from and written back into the ShippingOrderModel handed in by NewInstance, and
 * CustomerExportViewModel decides which views appear. Next copies the inputs into the model,
 * validates them, then calls the continue API off the UI thread, and the redirect page code in the
 * response picks the next fragment. Terms documents go through their own chain: storage
 * permission, URL lookup, download to external storage, then opening the file.
 */
using Android.Content;
using Android.Graphics;
using Android.Opengl;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Common.AvailableServicesAndRates;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.Utility;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;
using static Android.Text.Style.ClickableSpan;
using ZalmeRex.Model.Common.GlobalTypes;
using static ZalmeRex.Model.Customer.Shared.PackageDetailDTO;
using static ZalmeRex.Model.NetworkModels.ShipmentOnContinueResDTO;
using Environment = Android.OS.Environment;

namespace ZalmeRex.Droid.Source.Views.Fragments {
  /// <summary>
  /// Views are bound in OnCreateView and filled in OnActivityCreated. ProgressFragment supplies the
  /// content, empty and progress states used throughout.
  /// </summary>
  public class ShipmentPackagingFragment : ProgressFragment {
    #region Properties

    View _contentView;
    TextView _addressImgTV, _packageImgTV;
    TextView _priceValueTV;
    TextView _labelForDeliveryLabelTV, _labelForDeliverySpinnerDropdownImgTV;
    Spinner _labelForDeliverySpinner;
    EditText _customerReferenceET, _parcelDescriptionET;
    TextView _contentsValueLabelTV;
    EditText _contentsValueET;
    TextView _prohibitedItemsTV;
    TextView _customValueLabelTV;
    EditText _customValueET;
    RelativeLayout _enhancedCoverInfoContainer;
    RecyclerView _insuranceOptionsRV;
    TextView _enhancedCoverLabelTV, _enhancedCoverInfoIconTV;
    TextView _enhancedCoverToggleTV, _enhancedCoverTermsTV, _enhancedCoverAmountTV;
    RelativeLayout _authorityToLeaveInfoContainer;
    TextView _authorityToLeaveToggleTV, _authorityToLeaveLabelTV;
    EditText _typeATLDescriptionET;
    RelativeLayout _dangerousGoodsItemsContainer;
    TextView _dangerousGoodsItemsLabelTV, _dangerousGoodsItemsToggleTV, _dangerousGoodsItemsInfoIconTV;
    Button _nextBtn;

    /// <summary>
    /// Flipped only by the enhanced cover toggle. It is not loaded from the model, so a new
    /// instance starts false. It drives the cover colours and is handed to the view model as the
    /// cover choice when Next is pressed.
    /// </summary>
    bool _enhancedCoverToggleState;
    ShipmentPackagingInsuranceRVAdapter _shipmentPackagingInsuranceRVAdapter;

    /// <summary>
    /// The order being built on this screen. View model calls take it by ref and may replace the
    /// object, so the field must be used again after such a call rather than a cached copy.
    /// </summary>
    ShippingOrderModel _shippingOrderModel;
    AvailableServicesAndRates _availableServicesAndRates;
    ShippingQuoteDTO _shippingQuoteDTO;
    Context _context;
    /// <summary>
    /// When non-empty it is shown as the price unchanged; otherwise the price is computed from the
    /// model's quoteDetail.
    /// </summary>
    string _priceValue;
    /// <summary>
    /// Together with a non-null quote, this makes OnActivityCreated move straight on to the next
    /// fragment after loading the data.
    /// </summary>
    bool _isFromRebookFlow;
    /// <summary>
    /// Replaced by every API call, so OnDestroy can cancel only the most recent request. Each
    /// source cancels itself after 120000 ms, which is two minutes.
    /// </summary>
    CancellationTokenSource _cancellationTokenSource;

    CustomerExportViewModel _customerExportViewModel;

    /// <summary>
    /// Request code for the storage permission prompt; the re-prompt dialog passes back whatever
    /// code it was given.
    /// </summary>
    public const int StoragePermissionRequestId = 1;
    /// <summary>
    /// Exactly two permissions, in this order; OnRequestPermissionsResult expects two results that
    /// match it.
    /// </summary>
    string[] _permissionsStorage = { Android.Manifest.Permission.WriteExternalStorage, Android.Manifest.Permission.ReadExternalStorage };

    #endregion

    /// <summary>
    /// Android needs a public parameterless constructor to re-create fragments. Values set through
    /// NewInstance live only in fields, so a system-re-created instance has a null model and shows
    /// the empty message.
    /// </summary>
    public ShipmentPackagingFragment() { }

    #region Class Member Methods

    /// <summary>
    /// Use this instead of the constructor. It stores the arguments in fields that
    /// OnActivityCreated later reads.
    /// </summary>
    public static ShipmentPackagingFragment NewInstance(ShippingOrderModel shippingOrderModel, AvailableServicesAndRates availableServicesAndRates, ShippingQuoteDTO shippingQuoteDTO, string priceValue, bool isFromRebookFlow) {
      var fragment = new ShipmentPackagingFragment();
      fragment._shippingOrderModel = shippingOrderModel;
      fragment._availableServicesAndRates = availableServicesAndRates;
      fragment._shippingQuoteDTO = shippingQuoteDTO;
      fragment._priceValue = priceValue;
      fragment._isFromRebookFlow = isFromRebookFlow;
      return fragment;
    }

    #endregion

    #region Overridden Methods

    public override void OnCreate(Bundle savedInstanceState) {
      base.OnCreate(savedInstanceState);
      // Without this flag the two menu callbacks below would not run, and they are what clear the
      // menu and set the title.
      HasOptionsMenu = true;
    }

    /// <summary>
    /// Initialization must run before InitializeListeners, because the listeners attach to the
    /// views it binds.
    /// </summary>
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
      _contentView = inflater.Inflate(Resource.Layout.ShipmentPackagingFragmentLayout, container, false);
      Initialization(_contentView);
      InitializeListeners();
      // The inflated layout is not returned here. It is handed to ProgressFragment later by
      // SetContentView so it can be swapped with the progress and empty views.
      return base.OnCreateView(inflater, container, savedInstanceState);
    }

    public override void OnActivityCreated(Bundle savedInstanceState) {
      base.OnActivityCreated(savedInstanceState);

      // Starts in the content state; the null-model branch below switches to the empty state
      // instead.
      this.SetContentView(_contentView);
      this.SetEmptyText(_context.GetString(Resource.String.emptyListMsg));
      this.SetContentShown(true);
      this.SetContentEmpty(false);

      SetTitle();
      UtilityDroid.HideSoftKeyboard(Activity);
      if (_shippingOrderModel != null) {
        SetData();
        // Rebook flow: after loading the data the screen skips itself. It follows the stored
        // redirect code if there is one, otherwise it goes to billing and collection.
        if (_shippingQuoteDTO != null && _isFromRebookFlow) {
          if (!string.IsNullOrEmpty(_shippingOrderModel.ResponseRedirectPageCode)) {
            SetNextFragmentAsPerResponseRedirectPageCode();
          } else {
            SetShipmentBillingAndCollectionDetailsFragment();
          }
        }
      } else {
        this.SetContentShown(true);
        this.SetEmptyText(ZalmeRexStringResource.ShipmentDetailsNotAvailableValidationMsg);
        this.SetContentEmpty(true);
        // A top margin equal to the toolbar height keeps the empty message from sitting under the
        // toolbar.
        SetEmptyViewMargin(0, UtilityDroid.CalculateToolBarHeight(Activity.ApplicationContext), 0, 0);
      }
    }

    public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) {
      base.OnCreateOptionsMenu(menu, inflater);
      // The menu is cleared in both create and prepare, so this screen never shows items added by
      // the activity.
      menu.Clear();
      SetTitle();
    }

    public override void OnPrepareOptionsMenu(IMenu menu) {
      base.OnPrepareOptionsMenu(menu);
      menu.Clear();
    }

    /// <summary>
    /// Cancels only the latest token source, because each API call replaces the field.
    /// </summary>
    public override void OnDestroy() {
      if (_cancellationTokenSource != null) {
        _cancellationTokenSource.Cancel();
      }
      base.OnDestroy();
    }

    public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults) {
      base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
      // Any result other than exactly two grants counts as denied and brings up the explanation
      // dialog. An empty array, which Android delivers when the request is interrupted, also takes
      // this path.
      if (grantResults.Length != 2 || grantResults[0] != Android.Content.PM.Permission.Granted || grantResults[1] != Android.Content.PM.Permission.Granted) {
        ShowRequestStoragePermissionAlertDialog(requestCode);
      }
    }
    #endregion

    #region Private Methods

    private void Initialization(View rootView) {
      // _context is set here and read by OnActivityCreated for the empty text, so this method has
      // to run before that callback.
      _context = Activity;
      // The view model is resolved from the app's Ninject container, not created here.
      _customerExportViewModel = ZalmeRexApp.Container.Get<CustomerExportViewModel>();
      _addressImgTV = rootView.FindViewById<TextView>(Resource.Id.addressInfoLayoutImgTV);
      _packageImgTV = rootView.FindViewById<TextView>(Resource.Id.InfoLayoutImgTV);
      _packageImgTV.SetBackgroundResource(Resource.Drawable.AddPackageImg);
      _packageImgTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.white));

      _priceValueTV = rootView.FindViewById<TextView>(Resource.Id.priceValueTV);
      _labelForDeliveryLabelTV = rootView.FindViewById<TextView>(Resource.Id.LabelForDeliveryLabelTV);
      _labelForDeliverySpinner = rootView.FindViewById<Spinner>(Resource.Id.LabelForDeliverySpinner);
      _labelForDeliverySpinnerDropdownImgTV = rootView.FindViewById<TextView>(Resource.Id.LabelForDeliverySpinnerDropdownImgTV);

      _customerReferenceET = rootView.FindViewById<EditText>(Resource.Id.CustomerReferenceET);
      _parcelDescriptionET = rootView.FindViewById<EditText>(Resource.Id.ParcelDescriptionET);

      _contentsValueLabelTV = rootView.FindViewById<TextView>(Resource.Id.ContentsValueLabelTV);
      _contentsValueET = rootView.FindViewById<EditText>(Resource.Id.ContentsValueET);

      _prohibitedItemsTV = rootView.FindViewById<TextView>(Resource.Id.ProhibitedItemsTV);
      // ORs in the underline flag so the paint flags already set on the view are kept.
      _prohibitedItemsTV.PaintFlags = _prohibitedItemsTV.PaintFlags | PaintFlags.UnderlineText;

      _customValueLabelTV = rootView.FindViewById<TextView>(Resource.Id.CustomValueLabelTV);
      _customValueET = rootView.FindViewById<EditText>(Resource.Id.CustomValueET);

      _insuranceOptionsRV = rootView.FindViewById<RecyclerView>(Resource.Id.InsuranceOptionsRV);
      _enhancedCoverInfoContainer = rootView.FindViewById<RelativeLayout>(Resource.Id.enhanceCoverInfoContainer);
      _enhancedCoverLabelTV = rootView.FindViewById<TextView>(Resource.Id.enhancedCoverLabelTV);
      _enhancedCoverInfoIconTV = rootView.FindViewById<TextView>(Resource.Id.enhancedCoverInfoIconTV);
      _enhancedCoverToggleTV = rootView.FindViewById<TextView>(Resource.Id.enhancedCoverToggleTV);
      _enhancedCoverTermsTV = rootView.FindViewById<TextView>(Resource.Id.enhancedCoverTermsTV);
      _enhancedCoverAmountTV = rootView.FindViewById<TextView>(Resource.Id.enhancedCoverAmountTV);

      _authorityToLeaveInfoContainer = rootView.FindViewById<RelativeLayout>(Resource.Id.AuthorityToLeaveInfoContainer);
      _authorityToLeaveToggleTV = rootView.FindViewById<TextView>(Resource.Id.AuthorityToLeaveToggleTV);
      _authorityToLeaveLabelTV = rootView.FindViewById<TextView>(Resource.Id.AuthorityToLeaveLabelTV);
      _typeATLDescriptionET = rootView.FindViewById<EditText>(Resource.Id.typeATLDescriptionET);

      _dangerousGoodsItemsContainer = rootView.FindViewById<RelativeLayout>(Resource.Id.DangerousGoodsItemsContainer);

      _dangerousGoodsItemsLabelTV = rootView.FindViewById<TextView>(Resource.Id.DangerousGoodsItemsLabelTV);
      _dangerousGoodsItemsLabelTV.Text = ZalmeRexStringResource.DangerousGoodsText;
      _dangerousGoodsItemsToggleTV = rootView.FindViewById<TextView>(Resource.Id.DangerousGoodsItemsToggleTV);
      _dangerousGoodsItemsInfoIconTV = rootView.FindViewById<TextView>(Resource.Id.DangerousGoodsItemsInfoIconTV);

      // Hidden at first; its text is filled by the contents value listener, and its colour follows
      // the cover toggle.
      _enhancedCoverAmountTV.Visibility = ViewStates.Invisible;

      // The terms span is built once here. Its link colour is set again in SetEnhancedCoverViewsBG
      // when the toggle changes.
      SetEnhancedCoverTermsTV();
      _nextBtn = rootView.FindViewById<Button>(Resource.Id.nextBtnBottomNavigation);
      // First pass over the authority-to-leave views; the toggle click handler repeats it after
      // each change.
      ManageAuthToLeaveAndTypeATLDescItemsViews();
    }

    private void InitializeListeners() {
      // Only the local flag and visuals change here. The model gets the cover choice when
      // ValidateInputs runs.
      _enhancedCoverToggleTV.Click += (sender, e) => {
        _enhancedCoverToggleState = !_enhancedCoverToggleState;
        SetEnhancedCoverViewsBG();
      };

      _prohibitedItemsTV.Click += (sender, e) => {
      };

      // Unlike the other toggles, this flips AllowATL in the model straight away, then redraws
      // from the model. The resulting toggle text is read back on Next.
      _authorityToLeaveToggleTV.Click += (sender, e) => {
        _shippingOrderModel.shippingOrder.PackageShipmentDetail.AllowATL = !_shippingOrderModel.shippingOrder.PackageShipmentDetail.AllowATL;
        ManageAuthToLeaveAndTypeATLDescItemsViews();
      };

      // Dangerous goods state lives only in the toggle's text: non-empty means checked.
      _dangerousGoodsItemsToggleTV.Click += (sender, e) => {
        UtilityDroid.HideSoftKeyboard(Activity, _dangerousGoodsItemsToggleTV);
        SetDangerousGoodsItemsToggleTV();
      };

      _dangerousGoodsItemsInfoIconTV.Click += (sender, e) => {
        UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.DangerousGoodsText, ZalmeRexStringResource.DangerousGoodsDescriptionText);
      };

      _nextBtn.Click += (sender, e) => {
        UtilityDroid.HideSoftKeyboard(Activity, _nextBtn);

        // The IsProgressShowing check stops a second continue request from starting while one is
        // still running.
        if (!IsProgressShowing) {
          if (!ValidateInputs()) {
            return;
          }
          OnContinueApiCall();
        }
      };

      // Tapping the address step icon pops the back stack back to the address screen.
      _addressImgTV.Click += (sender, e) => {
        ((MainActivity)Activity).RemoveMultipleFragmentFromStack(typeof(ShipmentAddressFragment));
      };

      _enhancedCoverInfoIconTV.Click += (sender, e) => {
        // A tooltip supplied by the model wins; otherwise the default insurance tooltip string is
        // used.
        var insuranceToolTipText = _shippingOrderModel != null && !string.IsNullOrEmpty(_shippingOrderModel.InsuranceToolTip) ? _shippingOrderModel.InsuranceToolTip : ZalmeRexStringResource.InsuranceToolTipText;
        Android.Text.ISpanned info = null;
        // API 24 and above use the overload that takes flags; older devices fall back to the
        // single-argument form.
        if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.N) {
          info = Html.FromHtml(insuranceToolTipText, FromHtmlOptions.ModeCompact | FromHtmlOptions.ModeLegacy);
        } else {
          info = Html.FromHtml(insuranceToolTipText);
        }
        SpannableString description = new SpannableString(info);
        UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.EnhancedCoverText, description);
      };

      // These are attached before SetData runs, so the texts SetData assigns also pass through the
      // formatting listeners.
      _contentsValueET.TextChanged += OnContentValueETTextChangeListener;

      _customValueET.TextChanged += OnCustomValueETTextChangeListener;
    }

    public void SetTitle() {
      ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.QuickQuoteScreenTitle);
      ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.MenuHomeTitle), Resources.GetString(Resource.String.MenuShipmentTitle));
    }

    /// <summary>
    /// Marks as the only selected item the first item whose insurance type equals the model's
    /// InsuranceType. If none match, the items keep their incoming flags, and a null list becomes
    /// empty. The adapter and its event handlers are created once; later calls just swap the items
    /// and refresh.
    /// </summary>
    private void SetShipmentPackagingInsuranceRVAdapter(List<InsuranceItem> items) {
      if (items == null) {
        items = new List<InsuranceItem>();
      }
      if (items.Count > 0) {
        for (int count = 0; count < items.Count; count++) {
          if (_shippingOrderModel.shippingOrder.PackageShipmentDetail.InsuranceType == (int)items[count].SelectedInsuranceType) {
            items.ForEach(item => item.IsInsuranceItemSelected = false);
            items[count].IsInsuranceItemSelected = true;
            break;
          }
        }
      }
      if (_shipmentPackagingInsuranceRVAdapter == null) {
        _shipmentPackagingInsuranceRVAdapter = new ShipmentPackagingInsuranceRVAdapter(Activity, items, _shippingOrderModel, _customerExportViewModel);
        _insuranceOptionsRV.SetAdapter(_shipmentPackagingInsuranceRVAdapter);
        _shipmentPackagingInsuranceRVAdapter.ToggleTVClick += OnShipmentPackagingInsuranceRVItemToggleTVClick;
        _shipmentPackagingInsuranceRVAdapter.TermsTVClick += OnShipmentPackagingInsuranceRVItemTermsTVClick;
      } else {
        _shipmentPackagingInsuranceRVAdapter.SetItems(items);
        _shipmentPackagingInsuranceRVAdapter.NotifyDataSetChanged();
      }
    }

    /// <summary>
    /// The adapter was given the same model, so after a toggle the contents value field is
    /// re-evaluated against it.
    /// </summary>
    private void OnShipmentPackagingInsuranceRVItemToggleTVClick(object sender, int position) {
      ManageContentsValueETVisibility();
    }

    /// <summary>
    /// Without storage permission this only requests it and returns, so the user must tap again
    /// after granting. The position is checked against the current item count before the type is
    /// read.
    /// </summary>
    private void OnShipmentPackagingInsuranceRVItemTermsTVClick(object sender, int position) {
      if (!UtilityDroid.IsStoragePermissionGranted(Activity)) {
        RequestPermissions(_permissionsStorage, StoragePermissionRequestId);
        return;
      }
      if (_shipmentPackagingInsuranceRVAdapter != null && _shipmentPackagingInsuranceRVAdapter.GetItems() != null && _shipmentPackagingInsuranceRVAdapter.GetItems().Count > position) {
        GetWOInsuranceOrEnhanceTermsUrlApiCall((int)_shipmentPackagingInsuranceRVAdapter.GetItems()[position].SelectedInsuranceType);
      }
    }

    /// <summary>
    /// Checks run in priority order: the BE/NL two-column grid, then the AU single-column list,
    /// then the single enhanced cover box, otherwise none. The contents value field is always
    /// re-evaluated at the end.
    /// </summary>
    private void ManageInsuranceAndEnhanveCoverViews() {
      if (_customerExportViewModel.ShouldShowInsuranceInputViewsForBEAndNL()) {
        _insuranceOptionsRV.Visibility = ViewStates.Visible;
        _enhancedCoverInfoContainer.Visibility = ViewStates.Gone;

        var layoutManager = new GridLayoutManager(Activity, 2, LinearLayoutManager.Vertical, false);
        _insuranceOptionsRV.SetLayoutManager(layoutManager);
        _insuranceOptionsRV.SetItemAnimator(new DefaultItemAnimator());
        // The grid decoration uses the same span count, 2, as the layout manager so the spacing
        // matches the columns.
        _insuranceOptionsRV.AddItemDecoration(new GridSpacingItemDecoration(Activity, 2, Resources.GetDimensionPixelSize(Resource.Dimension.item_offset), false));
        SetShipmentPackagingInsuranceRVAdapter(_customerExportViewModel.GetShipmentPackagingInsuranceItems(_shippingOrderModel));
      } else if (_customerExportViewModel.ShouldShowInsuranceInputViewsForAU(_shippingOrderModel)) {
        _insuranceOptionsRV.Visibility = ViewStates.Visible;
        _enhancedCoverInfoContainer.Visibility = ViewStates.Gone;

        var layoutManager = new LinearLayoutManager(Activity.ApplicationContext);
        _insuranceOptionsRV.SetLayoutManager(layoutManager);
        _insuranceOptionsRV.SetItemAnimator(new DefaultItemAnimator());
        SetShipmentPackagingInsuranceRVAdapter(_customerExportViewModel.GetShipmentPackagingInsuranceItems(_shippingOrderModel));
      } else if (_customerExportViewModel.ShouldShowEnhanceCoverInputViews(_shippingOrderModel)) {
        _insuranceOptionsRV.Visibility = ViewStates.Gone;
        _enhancedCoverInfoContainer.Visibility = ViewStates.Visible;
      } else {
        _insuranceOptionsRV.Visibility = ViewStates.Gone;
        _enhancedCoverInfoContainer.Visibility = ViewStates.Gone;
      }

      ManageContentsValueETVisibility();
    }

    /// <summary>
    /// The label text is refreshed only when the field is shown; the label and the field always
    /// share one visibility.
    /// </summary>
    private void ManageContentsValueETVisibility() {
      var shouldShowContentsValueETView = _customerExportViewModel.ShouldShowEnhanceCoverInputValueUI(_shippingOrderModel);
      if (shouldShowContentsValueETView) {
        _contentsValueLabelTV.Text = _customerExportViewModel.GetInsuranceInputFieldLabel(_shippingOrderModel);
      }
      _contentsValueET.Visibility = shouldShowContentsValueETView ? ViewStates.Visible : ViewStates.Gone;
      _contentsValueLabelTV.Visibility = shouldShowContentsValueETView ? ViewStates.Visible : ViewStates.Gone;
    }

    /// <summary>
    /// ShowHideATL returns two flags. The whole container is hidden only when both are false. The
    /// toggle and its label follow the first flag, the description field follows the second, and
    /// the description can be edited only while AllowATL is true.
    /// </summary>
    private void ManageAuthToLeaveAndTypeATLDescItemsViews() {
      _customerExportViewModel.ShowHideATL(_shippingOrderModel, out bool showATLItemsContainer, out bool showTypeATLDescItem);
      _authorityToLeaveInfoContainer.Visibility = !showATLItemsContainer && !showTypeATLDescItem ? ViewStates.Gone : ViewStates.Visible;
      if (showATLItemsContainer || showTypeATLDescItem) {
        _authorityToLeaveToggleTV.Visibility = !showATLItemsContainer ? ViewStates.Gone : ViewStates.Visible;
        _authorityToLeaveLabelTV.Visibility = !showATLItemsContainer ? ViewStates.Gone : ViewStates.Visible;
        _typeATLDescriptionET.Visibility = !showTypeATLDescItem ? ViewStates.Gone : ViewStates.Visible;

        // The toggle text, check mark or empty, is also how ValidateInputs later reads the ATL
        // choice.
        _authorityToLeaveToggleTV.Text = _shippingOrderModel.shippingOrder.PackageShipmentDetail.AllowATL ? Resources.GetString(Resource.String.checkList) : "";
        _authorityToLeaveToggleTV.SetBackgroundResource(_shippingOrderModel.shippingOrder.PackageShipmentDetail.AllowATL ? Resource.Drawable.ToggleBtnActiveBG : Resource.Drawable.ToggleBtnBG);
        _typeATLDescriptionET.Enabled = _shippingOrderModel.shippingOrder.PackageShipmentDetail.AllowATL;
      }
    }

    /// <summary>
    /// Flips between the check mark on the active background and empty text on the plain
    /// background. The background is picked from the text just written, so these two lines must
    /// stay in this order.
    /// </summary>
    private void SetDangerousGoodsItemsToggleTV() {
      _dangerousGoodsItemsToggleTV.Text = _dangerousGoodsItemsToggleTV.Text.Equals("") ? Resources.GetString(Resource.String.checkList) : "";
      _dangerousGoodsItemsToggleTV.SetBackgroundResource(_dangerousGoodsItemsToggleTV.Text.Equals("") ? Resource.Drawable.ToggleBtnBG : Resource.Drawable.ToggleBtnActiveBG);
    }

    /// <summary>
    /// ShowHideHazardous may update the model, including IsVisibleDangerousGoods. The toggle is
    /// then reset to unchecked, which overrides the flip SetData performs just before, so the data
    /// always loads unchecked.
    /// </summary>
    private void ManageDangerousGoodsItemsItemsVisibility() {
      _customerExportViewModel.ShowHideHazardous(ref _shippingOrderModel);
      _dangerousGoodsItemsContainer.Visibility = _shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleDangerousGoods ? ViewStates.Visible : ViewStates.Gone;
      _dangerousGoodsItemsToggleTV.Text = "";
      _dangerousGoodsItemsToggleTV.SetBackgroundResource(Resource.Drawable.ToggleBtnBG);
    }

    /// <summary>
    /// The spinner, its label and its dropdown icon share one visibility, and the spinner is filled
    /// only when a delivery method is required.
    /// </summary>
    private void SetLabelForDeliveryView() {
      bool shouldShowLabelForDeliveryOptionView = _customerExportViewModel.IsLabelDeliveryMethodRequired(_shippingOrderModel);
      _labelForDeliverySpinner.Visibility = shouldShowLabelForDeliveryOptionView ? ViewStates.Visible : ViewStates.Gone;
      _labelForDeliveryLabelTV.Visibility = shouldShowLabelForDeliveryOptionView ? ViewStates.Visible : ViewStates.Gone;
      _labelForDeliverySpinnerDropdownImgTV.Visibility = shouldShowLabelForDeliveryOptionView ? ViewStates.Visible : ViewStates.Gone;
      if (shouldShowLabelForDeliveryOptionView) {
        SetLabelDeliverySpinner();
      }
    }

    /// <summary>
    /// The selection handler is detached while the adapter and starting selection are applied, then
    /// attached again in a posted callback. It therefore starts writing to the model only after
    /// this setup pass has returned.
    /// </summary>
    private void SetLabelDeliverySpinner() {
      if (_shippingOrderModel.shippingOrder.PackageShipmentDetail.LabelDeliveryMethods != null) {
        ArrayAdapter<ListItemDTO> labelDeliverySpinnerListAdapter = new ArrayAdapter<ListItemDTO>(Activity, Resource.Layout.SpinnerLayout, _shippingOrderModel.shippingOrder.PackageShipmentDetail.LabelDeliveryMethods);
        _labelForDeliverySpinner.Selected = true;
        labelDeliverySpinnerListAdapter.SetDropDownViewResource(Resource.Layout.SpinnerItemLayout);
        _labelForDeliverySpinner.Adapter = labelDeliverySpinnerListAdapter;
        _labelForDeliverySpinner.ItemSelected -= OnLabelDeliverySpinnerItemSelect;
        if (!string.IsNullOrEmpty(_shippingOrderModel.shippingOrder.PackageShipmentDetail.LabelDeliveryMethod)) {
          // The stored method is matched to a list entry by its Value.
          var selectedLabelDeliveryMethodItemIndex = _shippingOrderModel.shippingOrder.PackageShipmentDetail.LabelDeliveryMethods.FindIndex(item => item.Value.Equals(_shippingOrderModel.shippingOrder.PackageShipmentDetail.LabelDeliveryMethod));
          if (selectedLabelDeliveryMethodItemIndex <= _shippingOrderModel.shippingOrder.PackageShipmentDetail.LabelDeliveryMethods.Count) {
            _labelForDeliverySpinner.SetSelection(selectedLabelDeliveryMethodItemIndex);
          }
        }
        _labelForDeliverySpinner.Post(() => {
          _labelForDeliverySpinner.ItemSelected += OnLabelDeliverySpinnerItemSelect;
        });
      }
    }

    /// <summary>
    /// Copies the Value of the entry at the chosen position into the model's LabelDeliveryMethod.
    /// </summary>
    private void OnLabelDeliverySpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e) {
      _shippingOrderModel.shippingOrder.PackageShipmentDetail.LabelDeliveryMethod = _shippingOrderModel.shippingOrder.PackageShipmentDetail.LabelDeliveryMethods[e.Position].Value;
    }

    /// <summary>
    /// Detaches itself while rewriting, because setting Text raises TextChanged again. It removes
    /// the currency symbol, strips every space, and puts back the symbol plus one space. With a
    /// symbol of "$", typing "$ 12 3" becomes "$ 123", and the amount label shows "$123". The
    /// cursor is moved to the end.
    /// </summary>
    private void OnContentValueETTextChangeListener(object sender, TextChangedEventArgs e) {
      _contentsValueET.TextChanged -= OnContentValueETTextChangeListener;
      var newText = e.Text.ToString().Replace(_customerExportViewModel.GetCurrencySymbolFromPreference(), string.Empty);
      _contentsValueET.Text = _customerExportViewModel.GetCurrencySymbolFromPreference() + " " + newText.Replace(" ", string.Empty);
      _enhancedCoverAmountTV.Text = _contentsValueET.Text.Replace(" ", string.Empty);
      _contentsValueET.SetSelection(_contentsValueET.Text.Length);
      _contentsValueET.TextChanged += OnContentValueETTextChangeListener;
    }

    /// <summary>
    /// Same rewrite as the contents field, without mirroring the value into the cover amount label.
    /// </summary>
    private void OnCustomValueETTextChangeListener(object sender, TextChangedEventArgs e) {
      _customValueET.TextChanged -= OnCustomValueETTextChangeListener;
      var newText = e.Text.ToString().Replace(_customerExportViewModel.GetCurrencySymbolFromPreference(), string.Empty);
      _customValueET.Text = _customerExportViewModel.GetCurrencySymbolFromPreference() + " " + newText.Replace(" ", string.Empty);
      _customValueET.SetSelection(_customValueET.Text.Length);
      _customValueET.TextChanged += OnCustomValueETTextChangeListener;
    }

    /// <summary>
    /// Finds the link phrase inside the full sentence and makes only that range clickable. If the
    /// phrase starts at index 10 and is 5 characters long, the span covers 10 to 15.
    /// LinkMovementMethod is needed for span clicks to arrive, and the transparent highlight
    /// removes the press tint.
    /// </summary>
    private void SetEnhancedCoverTermsTV() {
      var linkTxt = Resources.GetString(Resource.String.enhancedCoverTermsLinkText);
      var bindingTxt = Resources.GetString(Resource.String.enhancedCoverTermsBindingText);
      int bindingTxtStartIndex = bindingTxt.IndexOf(linkTxt);
      int bindingTxtEndIndex = bindingTxtStartIndex + linkTxt.Length;
      var ss = new SpannableString(bindingTxt);
      CustomClickableSpan clickableSpan = new CustomClickableSpan();
      clickableSpan.Click += v => InitiateDownloadEnhanceCoverTermsAndConditionsPDFApiCall();
      ss.SetSpan(clickableSpan, bindingTxtStartIndex, bindingTxtEndIndex, SpanTypes.ExclusiveExclusive);
      _enhancedCoverTermsTV.SetLinkTextColor(ContextCompat.GetColorStateList(Activity, _enhancedCoverToggleState ? Resource.Color.white : Resource.Color.black));
      _enhancedCoverTermsTV.TextFormatted = ss;
      _enhancedCoverTermsTV.MovementMethod = LinkMovementMethod.Instance;
      _enhancedCoverTermsTV.SetHighlightColor(Color.Transparent);
    }

    /// <summary>
    /// A price passed in through NewInstance takes priority over the one computed from the quote
    /// details.
    /// </summary>
    private void SetPriceValue() {
      _priceValueTV.Text = string.IsNullOrEmpty(_priceValue) ? _customerExportViewModel.GetPriceValueToShowOnShipmentUI(_shippingOrderModel.quoteDetail, false) : _priceValue;
    }

    /// <summary>
    /// Fills the screen from the model. Setting the contents field to the bare symbol runs its
    /// listener, giving the symbol followed by a space. The insurance views come last and end by
    /// re-evaluating the contents field.
    /// </summary>
    private void SetData() {
      SetPriceValue();
      SetDangerousGoodsItemsToggleTV();
      ManageDangerousGoodsItemsItemsVisibility();
      _customerReferenceET.Text = _shippingOrderModel != null && _shippingOrderModel.shippingDetail != null ? _shippingOrderModel.shippingDetail.CustomerReference : "";
      _parcelDescriptionET.Text = _shippingOrderModel != null && _shippingOrderModel.shippingDetail != null ? _shippingOrderModel.shippingDetail.Description : "";
      _contentsValueET.Text = _customerExportViewModel.GetCurrencySymbolFromPreference();

      var shouldShowCustomValue = _customerExportViewModel.ShouldShowCustomValue(_shippingOrderModel);
      _customValueLabelTV.Visibility = shouldShowCustomValue ? ViewStates.Visible : ViewStates.Gone;
      _customValueET.Visibility = shouldShowCustomValue ? ViewStates.Visible : ViewStates.Gone;
      if (shouldShowCustomValue) {
        // Adds up CustomValue across all package details. Packages of 10.5 and 4.5 give 15.0,
        // shown as the symbol, a space, then 15.0. A total of zero or less shows only the symbol.
        decimal customValue = default(decimal);
        if (_shippingOrderModel != null && _shippingOrderModel.shippingOrder != null && _shippingOrderModel.shippingOrder.PackageShipmentDetail != null && _shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail != null && _shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.Count > 0) {
          foreach (var packageDetailItem in _shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail) {
            customValue = customValue + packageDetailItem.CustomValue;
          }
        }
        _customValueET.Text = customValue > 0 ? _customerExportViewModel.GetCurrencySymbolFromPreference() + " " + customValue : _customerExportViewModel.GetCurrencySymbolFromPreference();
      }

      SetLabelForDeliveryView();
      ManageInsuranceAndEnhanveCoverViews();
    }

    /// <summary>
    /// On: white text on a dark blue box with a check mark. Off: black text on a white bordered box
    /// with empty toggle text.
    /// </summary>
    private void SetEnhancedCoverViewsBG() {
      _enhancedCoverToggleTV.Text = _enhancedCoverToggleState ? Resources.GetString(Resource.String.checkList) : "";
      _enhancedCoverToggleTV.SetBackgroundResource(_enhancedCoverToggleState ? Resource.Drawable.ToggleBtnActiveBG : Resource.Drawable.ToggleBtnBG);
      _enhancedCoverInfoContainer.SetBackgroundResource(_enhancedCoverToggleState ? Resource.Drawable.DarkBlueBG : Resource.Drawable.RectangularWhiteBorderBackgroundColor);
      _enhancedCoverLabelTV.SetTextColor(ContextCompat.GetColorStateList(Activity, _enhancedCoverToggleState ? Resource.Color.white : Resource.Color.black));
      _enhancedCoverToggleTV.SetTextColor(ContextCompat.GetColorStateList(Activity, _enhancedCoverToggleState ? Resource.Color.white : Resource.Color.black));
      _enhancedCoverAmountTV.SetTextColor(ContextCompat.GetColorStateList(Activity, _enhancedCoverToggleState ? Resource.Color.white : Resource.Color.black));
      _enhancedCoverTermsTV.SetTextColor(ContextCompat.GetColorStateList(Activity, _enhancedCoverToggleState ? Resource.Color.white : Resource.Color.black));
      _enhancedCoverTermsTV.SetLinkTextColor(ContextCompat.GetColorStateList(Activity, _enhancedCoverToggleState ? Resource.Color.white : Resource.Color.black));
    }

    private bool ValidateInputs() {
      // The contents value has both the symbol and all spaces removed. The custom value has only
      // the symbol removed, so the separating space reaches the decimal parser.
      var contentsValue = _contentsValueET.Text != null ? _contentsValueET.Text.Replace(_customerExportViewModel.GetCurrencySymbolFromPreference(), string.Empty).Replace(" ", string.Empty) : "";
      var customValue = _customValueET.Text != null ? _customValueET.Text.Replace(_customerExportViewModel.GetCurrencySymbolFromPreference(), string.Empty) : "";
      // The inputs are written into the model before validation, so the model holds them even when
      // validation fails. ATL and dangerous goods count as chosen only when the toggle is checked
      // and its container is visible.
      _customerExportViewModel.SetShipmentDataForPackagingScreen(ref _shippingOrderModel, _customerReferenceET.Text, _parcelDescriptionET.Text, ApplicationUtility.ParserStringToDouble(contentsValue), _enhancedCoverToggleState, ApplicationUtility.ParserStringToDecimal(customValue), _typeATLDescriptionET.Text, !_authorityToLeaveToggleTV.Text.Equals("") && _authorityToLeaveInfoContainer.Visibility == ViewStates.Visible, !_dangerousGoodsItemsToggleTV.Text.Equals("") && _dangerousGoodsItemsContainer.Visibility == ViewStates.Visible);
      var validateErrMsg = _customerExportViewModel.ValidateShipmentOnContinueInputs(_parcelDescriptionET.Text, contentsValue, _enhancedCoverToggleState, ref _shippingOrderModel);
      // An empty or null message from the view model means every input passed.
      if (string.IsNullOrEmpty(validateErrMsg)) {
        return true;
      } else {
        UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, validateErrMsg);
        return false;
      }
    }

    /// <summary>
    /// Codes other than the three below do nothing, and the user stays on this screen.
    /// </summary>
    private void SetNextFragmentAsPerResponseRedirectPageCode() {
      if (_shippingOrderModel.ResponseRedirectPageCode == "3") { //if Response Redirect Code is 3, then Navigate to BillingAndCollection screen
        SetShipmentBillingAndCollectionDetailsFragment();
      } else if (_shippingOrderModel.ResponseRedirectPageCode == "2") { //if Response Redirect Code is 2, then Navigate to Additional details screen
        SetShipmentAdditionalShipmentDetailsFragment();
      } else if (_shippingOrderModel.ResponseRedirectPageCode == "1") { //if Response Redirect Code is 1, then Navigate back
        Activity.OnBackPressed();
      }
    }

    /// <summary>
    /// Added on top of this fragment rather than replacing it, with this class name passed along to
    /// SetFragment.
    /// </summary>
    private void SetShipmentBillingAndCollectionDetailsFragment() {
      ShipmentBillingAndCollectionDetailsFragment fragment = ShipmentBillingAndCollectionDetailsFragment.NewInstance(_shippingOrderModel, _shippingQuoteDTO, false, _availableServicesAndRates);
      UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, addFragment: true);
    }

    private void SetShipmentAdditionalShipmentDetailsFragment() {
      ShipmentAdditionalShipmentDetailsFragment fragment = ShipmentAdditionalShipmentDetailsFragment.NewInstance(_shippingOrderModel, _shippingQuoteDTO, _availableServicesAndRates);
      UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, addFragment: true);
    }

    #endregion

    #region Api Functions

    /// <summary>
    /// Shows progress first, then runs the request on the thread pool, where the token source is
    /// created. The await resumes on the UI thread, where the response is parsed. The response
    /// handler may call this again after the address and service confirmation.
    /// </summary>
    private async void OnContinueApiCall() {
      ShownProgress(true);

      ResponseDTO<ShipmentOnContinueResDTO> responseDto = await Task.Run(async () => {
        _cancellationTokenSource = new CancellationTokenSource();
        _cancellationTokenSource.CancelAfter(120000);
        var token = _cancellationTokenSource.Token;

        var response = await _customerExportViewModel.OnContinueApiCall(_shippingOrderModel, token);
        return response;
      });
      ParseOnContinueResponse(responseDto);
    }

    /// <summary>
    /// Enhance type fetches the enhanced cover terms URL, allCargo fetches the all-cargo terms URL,
    /// and every other type fetches the general insurance terms URL.
    /// </summary>
    private async void GetWOInsuranceOrEnhanceTermsUrlApiCall(int insuranceType) {
      ShownProgress(true);

      ResponseDTO<string> responseDto = await Task.Run(async () => {
        _cancellationTokenSource = new CancellationTokenSource();
        _cancellationTokenSource.CancelAfter(120000);
        var token = _cancellationTokenSource.Token;

        if (insuranceType == (int)GlobalTypes.InsuranceType.enhance) {
          var response = await _customerExportViewModel.GetWOEnhanceTermsUrlApiCall(token);
          return response;
        }
        if (insuranceType == (int)GlobalTypes.InsuranceType.allCargo) {
          var response = await _customerExportViewModel.GetWOAllCargoTermsUrlApiCall(token);
          return response;
        }
        var insuranceResponse = await _customerExportViewModel.GetWOInsuranceTermsUrlApiCall(token);
        return insuranceResponse;
      });
      ParseTermsUrlResponse(responseDto, insuranceType);
    }

    /// <summary>
    /// Returns early if the activity is gone, before showing progress. The path and insurance type
    /// travel on to the response handler for the success message.
    /// </summary>
    private async void DownloadFile(string fileUrl, string localFilePath, int insuranceType) {
      if (IsActivityNullOrFinishing())
        return;
      ShownProgress(true);

      ResponseDTO<bool> responseDto = await Task.Run(async () => {
        _cancellationTokenSource = new CancellationTokenSource();
        _cancellationTokenSource.CancelAfter(120000);
        var token = _cancellationTokenSource.Token;

        var response = await _customerExportViewModel.DownloadFile(fileUrl, localFilePath);
        return response;
      });
      ParseDownloadFileResponse(responseDto, localFilePath, insuranceType);
    }
    #endregion

    #region Event Functions

    private void ShowRequestStoragePermissionAlertDialog(int requestCode) {
      // Does nothing once the activity has been detached or is finishing, since the dialog needs a
      // live activity.
      if (Activity == null || (Activity != null && Activity.IsFinishing)) {
        return;
      }
      CustomAlertDialog cDialog = new CustomAlertDialog(Activity, ZalmeRexStringResource.RequestPermissionText, ZalmeRexStringResource.StoragePermissionRequiredMsg, ZalmeRexStringResource.OkayText, ZalmeRexStringResource.CancelText, true);
      cDialog.SetCancelable(false);
      // Button type 0 asks for the permissions again with the original request code; any other
      // button type does nothing here.
      cDialog.DialogBtnClick += (sender1, type) => {
        if (type == 0) {
          RequestPermissions(_permissionsStorage, requestCode);
        }
      };
      cDialog.Show();
    }

    /// <summary>
    /// Reached from the clickable span in the cover terms text, so it always asks for the enhanced
    /// cover document.
    /// </summary>
    private void InitiateDownloadEnhanceCoverTermsAndConditionsPDFApiCall() {
      if (!UtilityDroid.IsStoragePermissionGranted(Activity)) {
        RequestPermissions(_permissionsStorage, StoragePermissionRequestId);
        return;
      }
      GetWOInsuranceOrEnhanceTermsUrlApiCall((int)GlobalTypes.InsuranceType.enhance);
    }
    #endregion

    #region Api Responses

    /// <summary>
    /// Hides progress, then shows an error for a non-OK status or missing data. The error uses the
    /// server message if present, otherwise an import or export default chosen by the shipment
    /// mode.
    /// </summary>
    private void ParseOnContinueResponse(ResponseDTO<ShipmentOnContinueResDTO> response) {
      if (IsActivityNullOrFinishing())
        return;
      ShownProgress(false);
      if ((response != null && response.Status != ResponseStatus.OK)) {
        var errMsg = _shippingOrderModel.shippingDetail.ShipmentMode == GlobalTypes.ShipmentMode.Import ? ZalmeRexStringResource.ApiCallImportOnContinueOrderErrorMsg : ZalmeRexStringResource.ApiCallExportOnContinueOrderErrorMsg;
        UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : errMsg);
        return;
      }
      if (response != null && response.Data == null) {
        var errMsg = _shippingOrderModel.shippingDetail.ShipmentMode == GlobalTypes.ShipmentMode.Import ? ZalmeRexStringResource.ApiCallImportOnContinueOrderErrorMsg : ZalmeRexStringResource.ApiCallExportOnContinueOrderErrorMsg;
        UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : errMsg);
        return;
      }

      // Empty objects are created so the by-ref handler below never receives null.
      if (_shippingOrderModel == null) {
        _shippingOrderModel = new ShippingOrderModel();
      }
      if (_shippingQuoteDTO == null) {
        _shippingQuoteDTO = new ShippingQuoteDTO();
      }

      // The server asks the user to confirm. On OK the model is marked validated and the continue
      // call is sent again; either way this response goes no further.
      if (response.Data.isValidateAddressAndService == true) {
        CustomAlertDialog cDialog = new CustomAlertDialog(Activity, ZalmeRexStringResource.AlertText, response.Data.Message, ZalmeRexStringResource.OkayText, ZalmeRexStringResource.CancelText, false);
        cDialog.SetCancelable(false);
        cDialog.DialogBtnClick += (sender1, type) => {
          if (type == 0) {
            _shippingOrderModel.shippingOrder.PackageShipmentDetail.HasAddressAndServiceValidated = true;
            OnContinueApiCall();
          }
        };
        cDialog.Show();
        return;
      }

      // Merges the response into the model and the quote; both fields may be replaced.
      _customerExportViewModel.HandleShipmentOnContinueApiCallResponse(response, ref _shippingOrderModel, ref _shippingQuoteDTO);

      SetNextFragmentAsPerResponseRedirectPageCode();
    }

    /// <summary>
    /// Hides progress and reports a failed status or a missing URL. Otherwise the file name is
    /// taken from the URL and placed in a ZalmeRex folder under the external storage root, so a
    /// name of terms.pdf becomes that folder plus "/terms.pdf".
    /// </summary>
    private void ParseTermsUrlResponse(ResponseDTO<string> response, int insuranceType) {
      if (IsActivityNullOrFinishing())
        return;
      ShownProgress(false);
      if ((response != null && response.Status != ResponseStatus.OK)) {
        ShownProgress(false);
        UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTermsUrlErrorMsg);
        return;
      }
      if (response != null && response.Data == null) {
        ShownProgress(false);
        UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTermsUrlErrorMsg);
        return;
      }
      var filename = SharedUtilities.ApplicationUtility.GetFileNameFromURL(response.Data);

      var path = Environment.ExternalStorageDirectory.AbsolutePath + "/ZalmeRex";
      Java.IO.File newdir = new Java.IO.File(path);
      if (newdir != null) {
        // The folder is created when it is missing, or when the path exists but is not a
        // directory.
        if (!newdir.Exists() || !newdir.IsDirectory) {
          newdir.Mkdir();
        }
      }

      string localPath = newdir.AbsolutePath + "/" + filename;

      DownloadFile(response.Data, localPath, insuranceType);
    }

    /// <summary>
    /// A failed status or a false result shows the generic download error. Otherwise the message
    /// names the enhanced cover terms for the enhance type, or the insurance terms for all other
    /// types including allCargo, then opens the file.
    /// </summary>
    private void ParseDownloadFileResponse(ResponseDTO<bool> response, string localPath, int insuranceType) {
      if (IsActivityNullOrFinishing())
        return;
      ShownProgress(false);

      if ((response != null && response.Status != ResponseStatus.OK)) {
        UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.ApiCallDownloadFileErrorMsg);
        return;
      }
      if (response != null && response.Data == false) {
        UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.ApiCallDownloadFileErrorMsg);
        return;
      }
      var downloadedMsg = "";
      if (insuranceType == (int)GlobalTypes.InsuranceType.enhance) {
        downloadedMsg = ZalmeRexStringResource.EnhanceCoverTerms + " Downloaded at " + localPath;
      } else {
        downloadedMsg = ZalmeRexStringResource.InsuranceTerms + " Downloaded at " + localPath;
      }
      UtilityDroid.OpenFileIntent(Activity, localPath, downloadedMsg);
    }
    #endregion
  }
}
