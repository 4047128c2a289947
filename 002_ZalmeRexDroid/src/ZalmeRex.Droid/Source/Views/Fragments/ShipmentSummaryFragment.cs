/*
 * Shows the last step of a shipment booking: it fills in service, package, weight, dimension and
 * charge details from the order model and quote given to NewInstance, and enables the ship button
 * only while the terms checkbox is ticked. When the service name passes the IsCitySprintCarrier
 * check, it also shows a map and a time panel. OnMapReady geocodes the sender and recipient short
 * addresses one after the other, adds two markers, and adds a dashed line and fits the camera once
 * the map has loaded. The ship button sends the order on a background task; on success the whole
 * back stack is cleared and the print-info fragment opens with the response data. Lifecycle
 * callbacks are passed on to the embedded MapView, and OnDestroy cancels the newest of the token
 * sources the network calls create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Ninject;
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using Java.Lang;
using ZalmeRex.ViewModels;
using Android.Graphics;
using Android.Support.V4.Content;
using Java.Text;
using Console = System.Console;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.CustomViews;
using Android.Graphics.Drawables;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// Uses ProgressFragment members such as SetContentView, ShownProgress and IsProgressShowing,
    /// and implements IOnMapReadyCallback so that the GetMapAsync call in Initialization can hand
    /// the map back to OnMapReady.
    /// </summary>
    public class ShipmentSummaryFragment : ProgressFragment, IOnMapReadyCallback
    {
        View _contentView;
        Android.Content.Context _context;

        //CitySprintViews
        TextView _vehicleTypeTV, _collectionTv, _deliveryTv, _estimatedtimeTv;
        /// <summary>
        /// Filled in SetuTpTimeDetail with a bitmap decoded from a resource id that is chosen by
        /// the service type name.
        /// </summary>
        ImageView _carrierIconImgTV;

        /// <summary>
        /// Step icons for the booking flow; InitializeListeners makes the address, packaging and
        /// collection icons return to their steps, while the summary icon has no click handler.
        /// </summary>
        TextView _addressImgTV, _packageImgTV, _collectionsImgTV, _summaryImgTV;
        ImageView _serviceCarrierLogoImgView;
        TextView _serviceTypeValuelTV, _packageTypeValueTV, _totalWeightDimensionalWeightValueTV, _dimensionsLabelTV, _dimensionsValueTV;
        View _citysprintTypeDividerView;
        LinearLayout _citysprintExtroinfoView;
        RecyclerView _chargesInfoRV;
        ShipmentChargesInfoRVAdapter _shipmentChargesInfoRVAdapter;
        TextView _totalPriceValueTV;
        /// <summary>
        /// The check-status view keeps its state in its own Text: the tick glyph means checked and
        /// a single space means unchecked, and ManageShipBtnState reads that text.
        /// </summary>
        TextView _termsAndConditionsMsgTV, _termsAndConditionsCheckStatusImgTV;
        Button _shipBtn;
        MapView _mapView;
        GoogleMap _map;
        ProgressBar _mapProgress;

        /// <summary>
        /// Written by GetLocationCoordinatesFromLocationAddress; the route is drawn only when both
        /// lookups return a location.
        /// </summary>
        private Xamarin.Essentials.Location _fromLocation, _toLocation;

        /// <summary>
        /// Set only through NewInstance, so a fragment built with the parameterless constructor has
        /// a null model, and OnActivityCreated then shows the empty message instead of data.
        /// </summary>
        ShippingOrderModel _shippingOrderModel;
        ShippingQuoteDTO _shippingQuoteDTO;
        CustomerExportViewModel _customerExportViewModel;

        /// <summary>
        /// Each network call replaces this with a new source that cancels after 120000 ms (two
        /// minutes); OnDestroy cancels only the one stored last.
        /// </summary>
        System.Threading.CancellationTokenSource _cancellationTokenSource;

        public ShipmentSummaryFragment()
        {

        }

        /// <summary>
        /// Builds the fragment and stores the order and quote in fields; SetData reads both later,
        /// after the view exists.
        /// </summary>
        public static ShipmentSummaryFragment NewInstance(ShippingOrderModel shippingOrderModel, ShippingQuoteDTO shippingQuoteDTO)
        {
            var fragment = new ShipmentSummaryFragment();
            fragment._shippingOrderModel = shippingOrderModel;
            fragment._shippingQuoteDTO = shippingQuoteDTO;
            return fragment;
        }

        /// <summary>
        /// Must run after OnCreateView has set _contentView and _mapView, because the map progress
        /// bar is looked up in _contentView and _mapView.OnResume is called here.
        /// </summary>
        private void Initialization(View rootView)
        {
            _context = Activity;
            _customerExportViewModel = ZalmeRexApp.Container.Get<CustomerExportViewModel>();

            _citysprintTypeDividerView = rootView.FindViewById<View>(Resource.Id.shipmentSummaryFragment_citysprintTypesDividerView);
            _citysprintExtroinfoView = rootView.FindViewById<LinearLayout>(Resource.Id.shipmentSummaryFragment_citysprintTypesView);

            _vehicleTypeTV = rootView.FindViewById<TextView>(Resource.Id.townsendFragment_mapVehicleTypeTV);
            _collectionTv = rootView.FindViewById<TextView>(Resource.Id.relayFragment_mapCollectionTV);
            _deliveryTv = rootView.FindViewById<TextView>(Resource.Id.relayFragment_mapDeliveryTV);
            _estimatedtimeTv = rootView.FindViewById<TextView>(Resource.Id.relayFragment_mapEstimatedTimeTV);
            _carrierIconImgTV = rootView.FindViewById<ImageView>(Resource.Id.relayFragment_mapCarrierIconIV);


            _addressImgTV = rootView.FindViewById<TextView>(Resource.Id.shipmentSummaryFragment_addressIconImgTV);

            _packageImgTV = rootView.FindViewById<TextView>(Resource.Id.shipmentSummaryFragment_packagingIconImgTV);
            // Gives the packaging, collection and summary step icons the green filled background
            // with white text; the address icon keeps its layout style.
            _packageImgTV.SetBackgroundResource(Resource.Drawable.backgroundGreenFillTheme);
            _packageImgTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.whiteColorTheme));

            _collectionsImgTV = rootView.FindViewById<TextView>(Resource.Id.shipmentSummaryFragment_billingAndCollectionIconImgTV);
            _collectionsImgTV.SetBackgroundResource(Resource.Drawable.backgroundGreenFillTheme);
            _collectionsImgTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.whiteColorTheme));

            _summaryImgTV = rootView.FindViewById<TextView>(Resource.Id.shipmentSummaryFragment_summaryIconImgTV);
            _summaryImgTV.SetBackgroundResource(Resource.Drawable.backgroundGreenFillTheme);
            _summaryImgTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.whiteColorTheme));

            _serviceCarrierLogoImgView = rootView.FindViewById<ImageView>(Resource.Id.shipmentPackagingFragment_preferredServiceImgView);
            _serviceTypeValuelTV = rootView.FindViewById<TextView>(Resource.Id.shipmentPackagingFragment_preferredServiceNameTV);

            _packageTypeValueTV = rootView.FindViewById<TextView>(Resource.Id.shipmentSummaryFragment_packageTypeValueTV);
            _totalWeightDimensionalWeightValueTV = rootView.FindViewById<TextView>(Resource.Id.shipmentSummaryFragment_weightValueTV);
            _dimensionsLabelTV = rootView.FindViewById<TextView>(Resource.Id.shipmentSummaryFragment_dimensionsLabelTV);
            _dimensionsValueTV = rootView.FindViewById<TextView>(Resource.Id.shipmentSummaryFragment_dimensionsValueTV);
            _chargesInfoRV = rootView.FindViewById<RecyclerView>(Resource.Id.shipmentSummaryFragment_chargesInfoRV);
            _totalPriceValueTV = rootView.FindViewById<TextView>(Resource.Id.shipmentSummaryFragment_totalCostValueTV);
            _termsAndConditionsMsgTV = rootView.FindViewById<TextView>(Resource.Id.shipmentPackagingFragment_termsAndConditionsMsgTV);
            _termsAndConditionsCheckStatusImgTV = rootView.FindViewById<TextView>(Resource.Id.shipmentPackagingFragment_termsAndConditionsCheckStatusImgTV);
            _shipBtn = rootView.FindViewById<Button>(Resource.Id.shipmentPackagingFragment_shipBtn);

            _chargesInfoRV = rootView.FindViewById<RecyclerView>(Resource.Id.shipmentSummaryFragment_chargesInfoRV);
            // A LinearLayoutManager lists the charge rows one under another; the adapter is
            // attached later in SetChargesInfoRVAdapter.
            var mLayoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _chargesInfoRV.SetLayoutManager(mLayoutManager);
            _chargesInfoRV.SetItemAnimator(new DefaultItemAnimator());

            string clickableText = @"ZalmeRex T&C";
            var baseTermsAndCondition = "By booking this shipment you accept our\n" + clickableText;
            // The span covers exactly clickableText: its 12 characters start after the
            // 40-character prefix (39 words-and-spaces plus the newline), so the span runs from
            // index 40 to 52. ExclusiveExclusive keeps text typed at either edge out of the span.
            int startIndexOfClickText = baseTermsAndCondition.IndexOf(clickableText);
            int endIndexOfClickText = startIndexOfClickText + clickableText.Length;

            var spanBuilder = new SpannableString(baseTermsAndCondition);
            var cs = new CustomClickableSpan();
            // Tapping the link text fetches the terms URL through
            // GetWOTermsAndConditionTermsUrlApiCall instead of opening a fixed link.
            cs.Click += v => GetWOTermsAndConditionTermsUrlApiCall();
            spanBuilder.SetSpan(cs, startIndexOfClickText, endIndexOfClickText, SpanTypes.ExclusiveExclusive);
            _termsAndConditionsMsgTV.TextFormatted = spanBuilder;
            // LinkMovementMethod lets the TextView pass touches to the ClickableSpan; without it
            // the span would not react to taps. The transparent highlight hides the press colour.
            _termsAndConditionsMsgTV.MovementMethod = LinkMovementMethod.Instance;
            _termsAndConditionsMsgTV.SetHighlightColor(Android.Graphics.Color.Transparent);

            _mapProgress = _contentView.FindViewById<ProgressBar>(Resource.Id.shipmentSummaryFragment_mapProgress);
            // The map is resumed here and again in OnResume; a failure of MapsInitializer is only
            // logged, and GetMapAsync then calls OnMapReady once the map is available.
            _mapView.OnResume();
            try
            {
                MapsInitializer.Initialize(Activity.ApplicationContext);
            }
            catch
            {
                UtilityDroid.WriteLogD("TrackingDetailsFragment_Initialization", "Error while map initialization");
            }
            _mapView.GetMapAsync(this);
        }

        private void InitializeListeners()
        {
            // Toggles between the tick glyph and a space, then picks the filled or plain checkbox
            // background from the new text, and finally recomputes whether shipping is allowed.
            _termsAndConditionsCheckStatusImgTV.Click += (object sender, EventArgs e) =>
            {
                _termsAndConditionsCheckStatusImgTV.Text = _termsAndConditionsCheckStatusImgTV.Text.Equals(ZalmeRexStringResource.FontIconRightTick) ? " " : ZalmeRexStringResource.FontIconRightTick;
                _termsAndConditionsCheckStatusImgTV.SetBackgroundResource(_termsAndConditionsCheckStatusImgTV.Text.Equals(ZalmeRexStringResource.FontIconRightTick) ? Resource.Drawable.customCheckboxBackgroundGreenFill : Resource.Drawable.customCheckboxBackground);
                ManageShipBtnState();
            };

            _shipBtn.Click += (object sender, EventArgs e) =>
            {
                // While a progress indicator is showing, taps are ignored, so a second booking
                // request cannot start during the first.
                if (!IsProgressShowing)
                {
                    UtilityDroid.HideSoftKeyboard(Activity, _shipBtn);
                    DoAccountShipmentApiCall();
                }
            };

            // Each step icon pops the stack back to its step's fragment type; these casts require
            // the host activity to be MainActivity.
            _collectionsImgTV.Click += (object sender, EventArgs e) => ((MainActivity)Activity).RemoveMultipleFragmentFromStack(typeof(ShipmentBillingAndCollectionDetailsFragment));
            _packageImgTV.Click += (object sender, EventArgs e) => ((MainActivity)Activity).RemoveMultipleFragmentFromStack(typeof(ShipmentPackagingFragment));
            _addressImgTV.Click += (object sender, EventArgs e) => ((MainActivity)Activity).RemoveMultipleFragmentFromStack(typeof(ShipmentAddressFragment));
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Turns on the menu callbacks below, which clear every item so this screen shows no
            // menu entries.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The inflated layout is kept in _contentView rather than returned; the base view is
            // returned and the content is attached in OnActivityCreated through SetContentView.
            _contentView = inflater.Inflate(Resource.Layout.fragment_shipmentsummary, container, false);
            _mapView = _contentView.FindViewById<MapView>(Resource.Id.shipmentSummaryFragment_mapView);
            // MapView needs OnCreate with the saved state before any other lifecycle call is
            // passed on to it.
            _mapView.OnCreate(savedInstanceState);
            Initialization(_contentView);
            InitializeListeners();
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // The content is attached and marked shown and not empty first; the null-model branch
            // below then switches to the empty state.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.noRecordFound));
            SetContentShown(true);
            SetContentEmpty(false);

            SetTitle();
            UtilityDroid.HideSoftKeyboard(Activity);

            if (_shippingOrderModel != null)
            {
                // The button state is set before the data is filled, so it matches whatever the
                // checkbox text holds at that moment.
                ManageShipBtnState();
                SetData();
            }
            else
            {
                SetContentShown(true);
                SetEmptyText(ZalmeRexStringResource.ShipmentDetailsNotAvailableValidationMsg);
                SetContentEmpty(true);
                // The top margin equals the toolbar height, which pushes the empty message below
                // the toolbar.
                SetEmptyViewMargin(0, UtilityDroid.CalculateToolBarHeight(Activity.ApplicationContext), 0, 0);
            }

            /*This part is For citysprint*/
            if (_shippingOrderModel != null && _customerExportViewModel.IsCitySprintCarrier(_shippingOrderModel.shippingOrder.PackageShipmentDetail.Service.Name))
            {
                // OnMapReady repeats the same carrier check by itself instead of reading these
                // visibilities, so the geocoding runs whenever the map arrives.
                _mapView.Visibility = ViewStates.Visible;
                _mapProgress.Visibility = ViewStates.Visible;
                _citysprintTypeDividerView.Visibility = ViewStates.Visible;
                _citysprintExtroinfoView.Visibility = ViewStates.Visible;
                SetuTpTimeDetail();
            }
            else
            {
                // The hidden MapView still gets lifecycle calls and OnMapReady; nothing is drawn
                // because the carrier check fails there as well.
                _mapView.Visibility = ViewStates.Gone;
                _mapProgress.Visibility = ViewStates.Gone;
                _citysprintTypeDividerView.Visibility = ViewStates.Gone;
                _citysprintExtroinfoView.Visibility = ViewStates.Gone;
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            menu.Clear();
            // The title is applied again here because the options menu can be rebuilt after
            // OnActivityCreated has set it.
            SetTitle();
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            menu.Clear();
        }

        public override void OnPause()
        {
            base.OnPause();
            _mapView.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();
            _mapView.OnResume();
        }

        public override void OnDestroy()
        {
            // Cancels only the most recently created token source; earlier sources that were
            // replaced are not cancelled here.
            if (_cancellationTokenSource != null)
                _cancellationTokenSource.Cancel();
            // MapView is destroyed before base.OnDestroy, following the order the map lifecycle
            // forwarding expects.
            _mapView.OnDestroy();
            base.OnDestroy();
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();
            _mapView.OnLowMemory();
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            try
            {
                // Returns without storing the map if the activity is gone; otherwise the map is
                // kept even when there is no model.
                if (IsActivityNullOrFinishing())
                    return;

                _map = googleMap;
                if (_shippingOrderModel == null) return;
                if (_customerExportViewModel.IsCitySprintCarrier(_shippingOrderModel.shippingOrder.PackageShipmentDetail.Service.Name))
                    FindLocation();
            }
            catch (System.Exception ex)
            {
                // Logs the exception message, or a fixed text when the message is empty.
                UtilityDroid.WriteLogD(Class.Name + "_OnMapReady", !(ex == null) && !string.IsNullOrEmpty(ex.Message) ? ex.Message : "Exception while OnMapReady");
            }
        }

        private void SetuTpTimeDetail()
        {
            // All four texts come from quoteDetail; if DecodeResource returns null, the icon keeps
            // whatever image it already had.
            _vehicleTypeTV.Text = _shippingOrderModel.quoteDetail.ServiceTypeName;
            _collectionTv.Text = _shippingOrderModel.quoteDetail.CollectionTime;
            _deliveryTv.Text = _shippingOrderModel.quoteDetail.DeliveryTime;
            _estimatedtimeTv.Text = _shippingOrderModel.quoteDetail.EstimateCollectionTime;
            var image = UtilityDroid.GetCitySprintServiceTypeImage(_shippingOrderModel.quoteDetail.ServiceTypeName);
            var bitmap = BitmapFactory.DecodeResource(_context.Resources, image);
            if (bitmap != null)
            {
                _carrierIconImgTV.SetImageBitmap(bitmap);
            }
        }

        /// <summary>
        /// Both calls cast Activity to MainActivity, which sets the toolbar title and a back button
        /// built from two string resources.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.QuickQuoteScreenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.backwardArrowIcon), Resources.GetString(Resource.String.font_ArrowLeft));
        }

        /// <summary>
        /// Markers are added at once, but the line and the camera fit wait for OnMapLoaded, because
        /// NewLatLngBounds with padding needs a map that has already been laid out. Any exception
        /// is only logged.
        /// </summary>
        private void DrawOnMap(Xamarin.Essentials.Location fromLocation, Xamarin.Essentials.Location toLocation)
        {
            try
            {
                _map.MyLocationEnabled = false;
                _map.UiSettings.ZoomControlsEnabled = true;

                LatLng fromLatLng = new LatLng(fromLocation.Latitude, fromLocation.Longitude);
                LatLng toLatLng = new LatLng(toLocation.Latitude, toLocation.Longitude);

                // Both marker bitmaps are scaled to the same square size taken from
                // mapMarkerSizeSmall.
                Bitmap fromBitmap = UtilityDroid.ResizeImageResource(Activity, Resource.Drawable.icFromLocation, Resources.GetDimensionPixelOffset(Resource.Dimension.mapMarkerSizeSmall), Resources.GetDimensionPixelOffset(Resource.Dimension.mapMarkerSizeSmall));
                BitmapDescriptor fromIconBitmapDescriptor = BitmapDescriptorFactory.FromBitmap(fromBitmap);
                Bitmap toBitmap = UtilityDroid.ResizeImageResource(Activity, Resource.Drawable.icToLocationMarker, Resources.GetDimensionPixelOffset(Resource.Dimension.mapMarkerSizeSmall), Resources.GetDimensionPixelOffset(Resource.Dimension.mapMarkerSizeSmall));
                BitmapDescriptor toIconBitmapDescriptor = BitmapDescriptorFactory.FromBitmap(toBitmap);

                var fromMarker = _map.AddMarker(new MarkerOptions()
                    .SetPosition(fromLatLng)
                    .SetTitle("Start")
                    .SetIcon(fromIconBitmapDescriptor));

                var toMarker = _map.AddMarker(new MarkerOptions()
                    .SetPosition(toLatLng)
                    .SetTitle("End")
                    .SetIcon(toIconBitmapDescriptor));

                // The builder holds exactly the two marker positions; the callback builds it into
                // bounds only after the map has loaded.
                var builder = new LatLngBounds.Builder();
                builder.Include(fromMarker.Position);
                builder.Include(toMarker.Position);

                // The context is passed on so the callback can look up the brand colour for the
                // line.
                _map.SetOnMapLoadedCallback(new DropOffLocationsOnMapLoadedCallback(Context, _map, fromLatLng, toLatLng, builder));
            }
            catch (System.Exception ex)
            {
                UtilityDroid.WriteLogD("DrawOnMap", !(ex == null) && !string.IsNullOrEmpty(ex.Message) ? ex.Message : "");
            }
        }

        /// <summary>
        /// Derives from Java.Lang.Object because a Java callback interface can only be implemented
        /// by a Java-backed object in Xamarin.
        /// </summary>
        class DropOffLocationsOnMapLoadedCallback : Java.Lang.Object, GoogleMap.IOnMapLoadedCallback
        {
            Android.Content.Context _context;
            LatLng _fromLatLng, _toLatLng;
            GoogleMap _map;
            LatLngBounds.Builder _builder;

            public DropOffLocationsOnMapLoadedCallback(Android.Content.Context context, Android.Gms.Maps.GoogleMap map, Android.Gms.Maps.Model.LatLng fromLatLng, Android.Gms.Maps.Model.LatLng toLatLng, Android.Gms.Maps.Model.LatLngBounds.Builder builder)
            {
                _context = context;
                _fromLatLng = fromLatLng;
                _toLatLng = toLatLng;
                _map = map;
                _builder = builder;
            }

            public void OnMapLoaded()
            {
                // The dash and the gap are both 8 pixels, so the 5-pixel line alternates equal
                // drawn and empty runs; Geodesic bends it along the great circle between the two
                // points.
                var Dash = new Dash(8);
                var Gap = new Gap(8);
                List<PatternItem> pattern = new List<PatternItem>();
                pattern.Add(Dash);
                pattern.Add(Gap);

                var polyLineOptions = new PolylineOptions()
                        .Add(_fromLatLng)
                        .Add(_toLatLng)
                        .InvokeWidth(5)
                        .InvokeColor(ContextCompat.GetColor(_context, Resource.Color.brand_primary_color))
                        .InvokePattern(pattern)
                        .Geodesic(true);
                _map.AddPolyline(polyLineOptions);

                LatLngBounds bounds = _builder.Build();
                // 150 pixels are kept free on every side, so both markers sit inside the view
                // rather than on its edge.
                int padding = 150; // offset from edges of the map in pixels
                CameraUpdate cu = CameraUpdateFactory.NewLatLngBounds(bounds, padding);
                // The camera is first moved straight to the bounds, and the same update is then
                // animated.
                _map.MoveCamera(cu);
                _map.AnimateCamera(cu);
            }
        }

        /// <summary>
        /// Called only when _shippingOrderModel is non-null, and it also reads _shippingQuoteDTO,
        /// so NewInstance must have been given both.
        /// </summary>
        private void SetData()
        {
            var image = UtilityDroid.GetServiceCompanyLogoBitmap(Activity, _shippingOrderModel.shippingOrder.PackageShipmentDetail.Service.Name, _shippingOrderModel.shippingOrder.PackageShipmentDetail.ServiceType.Code);
            if (image != null)
            {
                _serviceCarrierLogoImgView.SetImageBitmap(image);
            }
            _serviceTypeValuelTV.Text = _shippingOrderModel.shippingOrder.PackageShipmentDetail.ServiceType.Name;
            _packageTypeValueTV.Text = _shippingOrderModel.shippingOrder.PackageShipmentDetail.Package.Name;
            // Shown as "TotalWeight | DimWeight"; for example, values 12 and 15 give "12 | 15".
            _totalWeightDimensionalWeightValueTV.Text = _shippingQuoteDTO.TotalWeight + " | " + _shippingQuoteDTO.DimWeight;
            string dimensions = _customerExportViewModel.CreateDimewntionsStr(_shippingOrderModel, _shippingQuoteDTO);
            _dimensionsValueTV.Text = dimensions;
            // The currency symbol from preferences is placed before the rounded net charge
            // formatted with "0.00", so a charge of 12.5 shows as the symbol followed by 12.50.
            _totalPriceValueTV.Text = _customerExportViewModel.GetCurrencySymbolFromPreference() + _customerExportViewModel.GetRoundedTwoDecimalDigitalValue(_shippingOrderModel.quoteDetail.TotalNetCharge).ToString("0.00");
            SetChargesInfoRVAdapter(_customerExportViewModel.CreateChargesList(_shippingOrderModel.quoteDetail));
        }

        /// <summary>
        /// A null list leaves the current rows unchanged; the first list creates and attaches the
        /// adapter, and later lists replace its items and refresh it.
        /// </summary>
        void SetChargesInfoRVAdapter(List<ListItemDTO> items)
        {
            if (items == null)
                return;

            if (_shipmentChargesInfoRVAdapter == null)
            {
                _shipmentChargesInfoRVAdapter = new ShipmentChargesInfoRVAdapter(Activity, items);
                _chargesInfoRV.SetAdapter(_shipmentChargesInfoRVAdapter);
            }
            else
            {
                _shipmentChargesInfoRVAdapter.SetItems(items);
                _shipmentChargesInfoRVAdapter.NotifyDataSetChanged();
            }
        }

        private void ManageShipBtnState()
        {
            // The button is enabled only while the check text is exactly the tick glyph.
            _shipBtn.Enabled = _termsAndConditionsCheckStatusImgTV.Text.Equals(ZalmeRexStringResource.FontIconRightTick);
        }

        /// <summary>
        /// Both addresses are reduced to city, state and country; the sender uses C_CountryCode
        /// while the recipient uses C_Country.
        /// </summary>
        private void FindLocation()
        {
            var customerDetail = _shippingOrderModel.customerDetail;
            var recipientCus = _shippingOrderModel.recipientDetail;
            var fromAdress = ApplicationUtility.CreateShortAddressString(customerDetail.C_City, customerDetail.C_State, customerDetail.C_CountryCode);
            var toAdress = ApplicationUtility.CreateShortAddressString(recipientCus.C_City, recipientCus.C_State, recipientCus.C_Country);
            GetLocationCoordinatesFromLocationAddress(fromAdress, toAdress);
        }

        /// <summary>
        /// The two lookups run one after the other. The progress bar is hidden after both have
        /// finished, even if one returned null, and drawing needs both. Any exception ends the
        /// method without a message, because it is async void and the catch is empty.
        /// </summary>
        private async void GetLocationCoordinatesFromLocationAddress(string fromAddress, string toAddress)
        {
            try
            {
                _fromLocation = await GetFromLocationCoordinatesFromLocationAddress(fromAddress);
                _toLocation = await GetFromLocationCoordinatesFromLocationAddress(toAddress);
                _mapProgress.Visibility = ViewStates.Gone;
                if (_fromLocation != null && _toLocation != null)
                {
                    DrawOnMap(_fromLocation, _toLocation);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Shows the fragment progress, runs the lookup on the thread pool with a new two-minute
        /// token source, and returns null after hiding the progress if anything throws, including a
        /// cancellation.
        /// </summary>
        async Task<Xamarin.Essentials.Location> GetFromLocationCoordinatesFromLocationAddress(string address)
        {
            try
            {
                ShownProgress(true);
                var location = await Task.Run(async () =>
                      {
                          _cancellationTokenSource = new CancellationTokenSource();
                          _cancellationTokenSource.CancelAfter(120000);
                          var cancellationToken = _cancellationTokenSource.Token;
                          var response = await _customerExportViewModel.GetCoordinatesFromLocationAddress(address, cancellationToken);
                          return response;
                      });
                ShownProgress(false);
                return location;
            }
            catch (System.Exception ex)
            {
                ShownProgress(false);
                Console.WriteLine("exception occured" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// PrepareReqDTOForShipment receives the model by ref, so the model sent and later passed
        /// to the next fragment is the one it leaves in the field. The progress indicator is hidden
        /// by the parser, not here.
        /// </summary>
        async void DoAccountShipmentApiCall()
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
             {
                 _customerExportViewModel.PrepareReqDTOForShipment(ref _shippingOrderModel);
                 _cancellationTokenSource = new CancellationTokenSource();
                 _cancellationTokenSource.CancelAfter(120000);
                 var cancellationToken = _cancellationTokenSource.Token;
                 var data = await _customerExportViewModel.DoAccountShipmentApiCall(_shippingOrderModel, cancellationToken);
                 return data;
             });

            ParseDoAccountShipmentApiCallResponse(response);
        }

        /// <summary>
        /// Runs when the terms link is tapped; the response goes to ParseTermsUrlResponse, which
        /// hides the progress.
        /// </summary>
        async void GetWOTermsAndConditionTermsUrlApiCall()
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;
                var data = await _customerExportViewModel.GetWOTermsAndConditionTermsUrlApiCall("", cancellationToken);
                return data;
            });
            ParseTermsUrlResponse(response);
        }

        private void ParseDoAccountShipmentApiCallResponse(Model.NetworkModels.ResponseDTO<Model.NetworkModels.DoAccountShipmentResDTO> response)
        {
            // If the fragment should no longer fill in data, it returns before
            // ShownProgress(false), so the progress state is left as it is.
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentSummaryFragment)))
                return;

            ShownProgress(false);

            // A null response or any status other than success shows an alert with the server
            // message, or a fixed text when that message is empty.
            if (response == null || response.Status != ResponseStatus.success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : "Error while shipment");
                return;
            }

            // Only reached with a success status; success without Data is still treated as a
            // failure.
            if ((!(response == null) && (response.Data == null)))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : "Error while shipment");
                return;
            }

            // Pops every back stack entry inclusively, so the earlier booking steps are removed
            // before the print-info fragment is shown with the returned shipment data.
            Activity.SupportFragmentManager.PopBackStack(null, Android.Support.V4.App.FragmentManager.PopBackStackInclusive);
            var fragment = ShipmentPrintInfoAndOptionsFragment.NewInstance(_shippingOrderModel, response.Data);
            UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, null, null, false, false);
        }

        /// <summary>
        /// Uses the same success and non-null Data checks as the shipment parser, but guards on the
        /// activity instead; on success it opens the returned URL in MainActivity's document web
        /// view dialog.
        /// </summary>
        private void ParseTermsUrlResponse(Model.NetworkModels.ResponseDTO<string> response)
        {
            if (IsActivityNullOrFinishing())
                return;

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.success)
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTermsUrlErrorMsg);
                return;
            }

            if ((!(response == null) && (response.Data == null)))
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTermsUrlErrorMsg);
                return;
            }

            ((MainActivity)Activity).SetAndOpenDocumentWebViewDialogFragment(response.Data, false, false);
        }
    }
}
