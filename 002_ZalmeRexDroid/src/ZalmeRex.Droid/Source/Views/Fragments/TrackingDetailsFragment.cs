/*
 * Shows the tracking details of one shipment and offers the actions that apply to it. NewInstance
 * supplies a TrackingsHistoryData summary. After the activity is created, a detail model is
 * fetched through TrackingViewModel, and the five-step timeline, shipment details, charges and
 * button states are painted from the summary and that model. Once the map is ready, the origin and
 * destination short addresses are geocoded one after the other and drawn as two markers joined by
 * a dashed line. Each action follows one path: show progress, run the view model call inside
 * Task.Run with a new CancellationTokenSource that cancels after 120 seconds, then handle the
 * result in a Parse method after the await. Downloads to external storage ask for permission first
 * and resume in OnRequestPermissionsResult by request code, and watch or void changes are reported
 * to the caller through _shipmentStatusChangeAction.
 */
using Android.App;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.BookingHistory;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;
using static Android.Gms.Maps.GoogleMap;
using Exception = System.Exception;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.Threading.Tasks;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Ninject;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// Implements IOnMapReadyCallback so that the GetMapAsync(this) call in Initialization hands
    /// the map back to OnMapReady. The progress, empty-text and content helpers used throughout
    /// come from ProgressFragment.
    /// </summary>
    public class TrackingDetailsFragment : ProgressFragment, IOnMapReadyCallback
    {
        #region Constants

        /// <summary>
        /// Request code for the label download. Each of the three codes is passed to
        /// RequestPermissions and read back in OnRequestPermissionsResult, which uses it to restart
        /// the action that needed storage: 1 the label PDF, 2 the extended description, 3 the
        /// indemnity bond.
        /// </summary>
        public const int StoragePermissionRequestId = 1;
        /// <summary>
        /// Request code for the extended-description download; it is also the code the rationale
        /// dialog asks with again if the user denies it.
        /// </summary>
        public const int StoragePermissionRequestIdExtDesc = 2;
        /// <summary>
        /// Request code for the indemnity-bond download. The values must stay distinct from each
        /// other, because the result handler tells the three flows apart only by this number.
        /// </summary>
        public const int StoragePermissionRequestIdIndemnity = 3;

        /// <summary>
        /// Write and read storage are requested together. OnRequestPermissionsResult continues only
        /// when the result array holds exactly these two entries and both are granted, so changing
        /// this array also changes that length check.
        /// </summary>
        private string[] _permissionsStorage =
                {
                Android.Manifest.Permission.WriteExternalStorage,
                Android.Manifest.Permission.ReadExternalStorage
            };

        #endregion Constants

        #region Attributes

        /// <summary>
        /// Inflated layout kept from OnCreateView. Initialization looks up every child view in it,
        /// and OnActivityCreated later hands it to the base class through SetContentView.
        /// </summary>
        private View _contentView;
        /// <summary>
        /// Set to the host Activity in Initialization. It is used for string and color lookups,
        /// including inside the status branches of SetTrackingDetails.
        /// </summary>
        private Context _context;

        private ImageView _carrierImgView;
        /// <summary>
        /// Header values: the master tracking number and the shipment reference, both filled in
        /// SetTrackingDetails.
        /// </summary>
        private TextView _trackingNumberValueTV, _customerRefValueTV, _viewShipmentDetailsLabelTV;
        private NestedScrollView _parentScrollView;
        private View _viewShipmentDetailsTopDividerView, _viewShipmentDetailsBottomDividerView;
        /// <summary>
        /// Panel that the shipment-details header toggles open and closed. It and the documents
        /// panel are kept so that at most one of them is open.
        /// </summary>
        private RelativeLayout _shipmentDetailsInfoView;
        /// <summary>
        /// Fields of the shipment-details panel, filled by SetShipmentDetails and
        /// SetShipmentCollectionDateTimeData.
        /// </summary>
        private TextView _carrierNameTV, _bookingDateValueTV, _collectionDateValueTV,
            _bookingRefTV, _weightDimentionsInfoValueTV, _totalPhysicalWeightValueTV, _totalDimensionalWeightValueTV;
        private TextView _collectionAddressValueTV, _collectionEmailTV, _collectionPhoneTV, _deliveryAddressValueTV,
            _deliveryEmailTV, _deliveryPhoneTV;
        private TextView _shipmentDescriptionValueTV, _quotedChargesInfoValueTV, _subTotaleTV, _vatTV, _totalTV,
            _paymentTypeValueTV, _invoiceNumberTV, _packageImageLabelTV;
        private ImageView _packageImgView;
        private View _packageImageViewDividerView;

        /// <summary>
        /// Action buttons. Their Enabled state and text color are set by
        /// ManageTrackingActionButtonsState from predicates of the view model that read the detail
        /// model.
        /// </summary>
        private Button _rebookCollectionBtn, _createReturnShipmentBtn, _sendShipmentAgainBtn, _voidShipmentAgainBtn;
        private TextView _labelAndShipmentDocumentsLabelTV;
        private View _labelAndShipmentDocumentsTopDividerView, _labelAndShipmentDocumentsBottomDividerView;
        private RelativeLayout _labelAndShipmentDocumentsInfoView;
        /// <summary>
        /// Document buttons. The label, extended-description and indemnity-bond buttons save files
        /// to storage; the invoice, receipt and manifest buttons show the returned content in a web
        /// view dialog.
        /// </summary>
        private Button _viewLabelsBtn, _commercialInvoiceBtn, _viewRecieptBtn, _viewManifestBtn, _extDescriptionBtn,
            _indemnityBondBtn;

        private TextView _addToWatchListLabelTV;
        /// <summary>
        /// Watch toggle. Its Click handler calls the API only when the checked state differs from
        /// the stored watch_status, and a failed response sets it back.
        /// </summary>
        private ToggleButton _addToWatchListTB;
        private View _addToWatchlistDividerView;

        private TextView _expectedDeliveryLabelTV, _expectedDeliveryValueTV;
        private View _expectedDeliveryDividerView;

        /// <summary>
        /// Delivered block. It is shown only when is_shipment_delivered is true, and it replaces
        /// the watch row and the expected-delivery row.
        /// </summary>
        private TextView _deliveredLabelTV, _rightTickImgTV, _deliveryDateTimeTV, _proofOfDeliveryStatusTV;
        private View _deliveredInfoDividerView;

        private TextView _statusLabelTV;
        private View _statusLabelBottomDividerView;
        /// <summary>
        /// Container shown only when the status key is EXCEPTION, together with the down-arrow
        /// indicator.
        /// </summary>
        private RelativeLayout _infoContainer;
        private TextView _downFilledArrowImgTV;

        /// <summary>
        /// Timeline labels: the collection address, four intermediate steps and the delivery
        /// address, each with its date text where one applies.
        /// </summary>
        private TextView _fromLabelTV, _collectionAddressTV, _collectionDateTV, _state1TV, _state2TV, _state3TV, _state4TV, _deliverToLabelTV, _deliveryAddressTV, _deliveryDateTV;
        /// <summary>
        /// Circle indicators for each timeline point. The four step indicators have
        /// GradientDrawable backgrounds whose stroke color marks the step as reached or not.
        /// </summary>
        private TextView _collectionAddressIndicatorImgTV, _state1StatusImgTV, _state2StatusImgTV, _state3StatusImgTV, _state4StatusImgTV, _deliveryAddressIndicatorImgTV;
        /// <summary>
        /// Connector lines between neighboring timeline points. A line is visible only once the
        /// step it leads to has been reached.
        /// </summary>
        private View _collectionToState1AddressConnectorLineView, _state1ToState2AddressConnectorLineView, _state2ToState3AddressConnectorLineView,
            _state3ToState4AddressConnectorLineView, _state4ToDeliveryAddressConnectorLineView;

        private RelativeLayout _shipmentHistoryActionViewContainer;

        /// <summary>
        /// Map widget. It needs the host's OnCreate, OnResume, OnPause, OnDestroy and OnLowMemory
        /// calls forwarded to it, which the lifecycle overrides below do.
        /// </summary>
        private MapView _mapView;
        /// <summary>
        /// Set in OnMapReady, and read by DrawOnMap once both coordinates are known.
        /// </summary>
        private GoogleMap _map;
        /// <summary>
        /// Spinner over the map, shown while the two addresses are being geocoded.
        /// </summary>
        private ProgressBar _mapProgress;
        /// <summary>
        /// Geocoded coordinates of the origin and the destination, stored before DrawOnMap draws
        /// them.
        /// </summary>
        private Xamarin.Essentials.Location _fromLocation;
        private Xamarin.Essentials.Location _toLocation;

        /// <summary>
        /// Resolved from the app's Ninject container in Initialization. Every API call, date format
        /// and status rule in this class goes through it.
        /// </summary>
        private TrackingViewModel _trackingViewModel;
        /// <summary>
        /// Holds only the most recent token source. Each API helper replaces it with a new one
        /// inside its task, and OnDestroy cancels whichever one is stored when the fragment is
        /// destroyed.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Summary passed in through NewInstance. It is the main data source for the screen, and
        /// this class writes back watch_status, scheduled and voided.
        /// </summary>
        private TrackingsHistoryData _trackingsHistoryData;
        /// <summary>
        /// Detail model. It is assigned only when the detail response succeeds with data, so after
        /// a failed or empty first load it stays null while the button-state and label logic read
        /// it.
        /// </summary>
        private TrackingDetailOutputModel _trackingDetailOutputModel;

        /// <summary>
        /// Caller's callback, given the updated summary after a void succeeds, or after a watch
        /// change when the screen was opened from the watch list.
        /// </summary>
        private Action<TrackingsHistoryData> _shipmentStatusChangeAction;

        /// <summary>
        /// _isWatchShipment comes from NewInstance and forces watch_status to true in
        /// Initialization. _isTrackingPODExist is set from whether a delivery date exists.
        /// </summary>
        bool _isWatchShipment, _isTrackingPODExist;

        #endregion Attributes

        /// <summary>
        /// Parameterless constructor needed by the fragment framework. NewInstance writes the data
        /// straight into fields instead of an arguments bundle.
        /// </summary>
        public TrackingDetailsFragment()
        {

        }

        #region Fragment LifeCycle Callbacks

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Needed so that the framework calls OnCreateOptionsMenu and OnPrepareOptionsMenu for
            // this fragment.
            HasOptionsMenu = true;
        }

        /// <summary>
        /// Inflates the layout, starts the MapView, then looks up the views and wires their
        /// handlers. Initialization must come before InitializeListeners, because the handlers are
        /// attached to the views it finds.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.fragment_tracking_details, container, false);

            _mapView = _contentView.FindViewById<MapView>(Resource.Id.mapView);
            // The MapView must receive OnCreate before GetMapAsync, which Initialization calls
            // right after this line.
            _mapView.OnCreate(savedInstanceState);

            Initialization(_contentView);
            InitializeListeners();

            // Returns the view the base class builds. The inflated layout is not returned here;
            // OnActivityCreated attaches it through SetContentView.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// Attaches the content, sets the toolbar and starts the detail request.
        /// SetContentShown(true) here is hidden again at once by GetTrackingDetailApiCall until its
        /// response arrives.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            //Set Content
            SetContentView(_contentView);
            // Text the base class shows if the content is marked empty. SetContentEmpty(false)
            // keeps it hidden on first display.
            SetEmptyText(_context.GetString(Resource.String.text_no_details_found));
            SetContentShown(true);
            SetContentEmpty(false);

            SetTitle();
            // Starts the detail fetch. The timeline and buttons are painted only when its response
            // is handled in ParseTrackingDetailResponse.
            GetTrackingDetailApiCall();
        }

        /// <summary>
        /// Resumes a storage-dependent action once permission is granted. The request code says
        /// which action to restart, and any other outcome shows the rationale dialog.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Both entries must be granted. A denial of either, or a result array of any other
            // length, goes to the else branch.
            if (grantResults.Length == 2 && grantResults[0] == Permission.Granted && grantResults[1] == Permission.Granted)
            {
                // Code 1 runs the label flow again from the top, so the detail-model flag is
                // checked once more before downloading.
                if (requestCode == StoragePermissionRequestId)
                {
                    HandleViewLabelsBtnClick();
                }
                else if (requestCode == StoragePermissionRequestIdExtDesc)
                {
                    // Same target as the button handler: the Downloads folder under the external
                    // storage root. For shipment id 42 the file ends in _EXTDescription_42.pdf.
                    var storagePath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + Android.OS.Environment.DirectoryDownloads;
                    string localPath = storagePath.ToString() + "/" + "ZalmeRex_EXTDescription_" + _trackingsHistoryData.id.ToString() + ".pdf";
                    GetExtendedDescriptionApiCall(_trackingsHistoryData.id.ToString(), localPath);
                }
                else if (requestCode == StoragePermissionRequestIdIndemnity)
                {
                    // Same path scheme as the indemnity button; for id 42 the file ends in
                    // _IndemnityBond_42.pdf in Downloads.
                    var storagePath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + Android.OS.Environment.DirectoryDownloads;
                    string localPath = storagePath.ToString() + "/" + "ZalmeRex_IndemnityBond_" + _trackingsHistoryData.id.ToString() + ".pdf";
                    DownloadIndemnityBondApiCall(_trackingsHistoryData.id.ToString(), localPath);
                }
            }
            else
            {
                // Shows a rationale dialog that can ask again with the same request code, so the
                // retry reaches the matching branch above.
                ShowRequestStoragePermissionAlertDialog(requestCode);
            }
        }

        /// <summary>
        /// Builds the toolbar menu from the shared menu resource and attaches a click handler to
        /// the action view of the chat item.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            // Cleared first so that entries from other fragments or earlier inflations are not
            // repeated.
            menu.Clear();
            inflater.Inflate(Resource.Menu.menu_common_toolbar, menu);

            // Looks for the chat item by id and wires its custom action view, because clicks on an
            // action view go to the view itself, not to the options-item callback.
            for (int i = 0; i < menu.Size(); i++)
            {
                IMenuItem item = menu.GetItem(i);
                if (item.ItemId == Resource.Id.menu_item_chat)
                {
                    View customView = item.ActionView;
                    ApplyChatMenuItemClick(customView);
                }
            }
        }

        /// <summary>
        /// Runs before the menu is shown. It clears the menu again and inflates it only when
        /// MainActivity.isChatManuVisible is true, so when that flag is false the toolbar menu ends
        /// up empty.
        /// </summary>
        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);

            menu.Clear();
            if (MainActivity.isChatManuVisible)
            {
                // Inflates through the Activity's MenuInflater, because this callback receives no
                // inflater.
                Activity.MenuInflater.Inflate(Resource.Menu.menu_common_toolbar, menu);
                for (int i = 0; i < menu.Size(); i++)
                {
                    IMenuItem item = menu.GetItem(i);
                    if (item.ItemId == Resource.Id.menu_item_chat)
                    {
                        View customView = item.ActionView;
                        ApplyChatMenuItemClick(customView);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards pause to the MapView, which needs the host's lifecycle events to manage its
        /// rendering.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            _mapView.OnPause();
        }

        /// <summary>
        /// Forwards resume to the MapView. Initialization also calls OnResume on it directly when
        /// the view is created.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            _mapView.OnResume();
        }

        /// <summary>
        /// Cancels the pending request before the MapView is destroyed. Only the token source
        /// stored last is cancelled.
        /// </summary>
        public override void OnDestroy()
        {
            if (_cancellationTokenSource != null)
                _cancellationTokenSource.Cancel();

            _mapView.OnDestroy();
            base.OnDestroy();
        }

        /// <summary>
        /// Forwards low-memory events so the MapView can release cached map data.
        /// </summary>
        public override void OnLowMemory()
        {
            base.OnLowMemory();
            _mapView.OnLowMemory();
        }

        /// <summary>
        /// Called once the map is ready. It stores the map and starts geocoding both short
        /// addresses, and any exception here is only logged.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            try
            {
                // The fragment may have been detached while the map loaded; in that case nothing
                // is stored or drawn.
                if (IsActivityNullOrFinishing())
                    return;

                // Stored before the data check, so DrawOnMap can use it whenever coordinates are
                // available.
                _map = googleMap;

                // Without a summary there are no addresses to geocode, so the map stays empty.
                if (_trackingsHistoryData == null)
                    return;

                // City, state and country joined into the short form that is also shown on the
                // timeline. These strings are the geocoding input.
                string fromAddress = ApplicationUtility.CreateShortAddressString(_trackingsHistoryData.origin_city, _trackingsHistoryData.origin_state, _trackingsHistoryData.origin_country);
                string toAddress = ApplicationUtility.CreateShortAddressString(_trackingsHistoryData.destination_city, _trackingsHistoryData.destination_state, _trackingsHistoryData.destination_country);

                // Async void call. It runs on its own, and its exceptions are caught and logged
                // inside the called method.
                GetLocationCoordinatesFromLocationAddress(fromAddress, toAddress);
            }
            catch (Exception ex)
            {
                UtilityDroid.WriteLogD(Class.Name + "_OnMapReady", !string.IsNullOrEmpty(ex.Message) ? ex.Message : "Exception while OnMapReady");
            }
        }

        #endregion Fragment LifeCycle Callbacks

        #region Helper Methods

        /// <summary>
        /// Creates the fragment and stores the summary, the watch flag and the callback directly in
        /// fields. These must be set before the fragment is added, because Initialization and
        /// OnActivityCreated read them.
        /// </summary>
        public static TrackingDetailsFragment NewInstance(TrackingsHistoryData trackingsHistoryData, bool isWatchShipment, Action<TrackingsHistoryData> shipmentStatusChangeAction)
        {
            TrackingDetailsFragment trackingDetailsFragment = new TrackingDetailsFragment();
            trackingDetailsFragment._trackingsHistoryData = trackingsHistoryData;
            trackingDetailsFragment._shipmentStatusChangeAction = shipmentStatusChangeAction;
            trackingDetailsFragment._isWatchShipment = isWatchShipment;
            return trackingDetailsFragment;
        }

        /// <summary>
        /// Looks up every view, resolves the view model, starts the map and sets up the watch
        /// status. It runs from OnCreateView, so _mapView must already be assigned.
        /// </summary>
        private void Initialization(View rootView)
        {
            // The fragment is attached by the time OnCreateView runs, so Activity is available
            // here.
            _context = Activity;

            _trackingViewModel = ZalmeRexApp.Container.Get<TrackingViewModel>();

            // Looked up through rootView. The rest use _contentView, which is the same view
            // because OnCreateView passes it in.
            _shipmentHistoryActionViewContainer = rootView.FindViewById<RelativeLayout>(Resource.Id.shipmentHistoryActionViewContainer);

            _carrierImgView = _contentView.FindViewById<ImageView>(Resource.Id.carrier_image);
            _trackingNumberValueTV = _contentView.FindViewById<TextView>(Resource.Id.tx_id_awb_number);
            _customerRefValueTV = _contentView.FindViewById<TextView>(Resource.Id.tx_id_customer_ref);

            _parentScrollView = _contentView.FindViewById<NestedScrollView>(Resource.Id.parentScrollView);

            _viewShipmentDetailsLabelTV = _contentView.FindViewById<TextView>(Resource.Id.viewShipmentDetailsLabelTV);
            _viewShipmentDetailsTopDividerView = _contentView.FindViewById<View>(Resource.Id.viewShipmentDetailsTopDividerView);
            _shipmentDetailsInfoView = _contentView.FindViewById<RelativeLayout>(Resource.Id.shipmentDetailsInfoView);
            _viewShipmentDetailsBottomDividerView = _contentView.FindViewById<View>(Resource.Id.viewShipmentDetailsBottomDividerView);

            _carrierNameTV = _contentView.FindViewById<TextView>(Resource.Id.tx_carrier_name);
            _bookingDateValueTV = _contentView.FindViewById<TextView>(Resource.Id.tx_booking_date_val);
            _bookingRefTV = _contentView.FindViewById<TextView>(Resource.Id.tx_booking_ref);
            _collectionDateValueTV = _contentView.FindViewById<TextView>(Resource.Id.tx_collection_date_val);
            _weightDimentionsInfoValueTV = _contentView.FindViewById<TextView>(Resource.Id.weightDimentionsInfoTV);
            _totalPhysicalWeightValueTV = _contentView.FindViewById<TextView>(Resource.Id.tx_total_weight);
            _totalDimensionalWeightValueTV = _contentView.FindViewById<TextView>(Resource.Id.tx_total_dimension);

            _collectionAddressValueTV = _contentView.FindViewById<TextView>(Resource.Id.collectionAddressInfoTV);
            _deliveryAddressValueTV = _contentView.FindViewById<TextView>(Resource.Id.deliveryAddressInfoTV);

            _collectionEmailTV = _contentView.FindViewById<TextView>(Resource.Id.collectionEmailInfoTV);
            _collectionPhoneTV = _contentView.FindViewById<TextView>(Resource.Id.collectionPhoneInfoTV);

            _deliveryEmailTV = _contentView.FindViewById<TextView>(Resource.Id.deliveryEmailInfoTV);
            _deliveryPhoneTV = _contentView.FindViewById<TextView>(Resource.Id.deliveryPhoneInfoTV);

            _shipmentDescriptionValueTV = _contentView.FindViewById<TextView>(Resource.Id.shipmentDescriptionInfoTV);
            _quotedChargesInfoValueTV = _contentView.FindViewById<TextView>(Resource.Id.tx_quoted_charges_value);
            _subTotaleTV = _contentView.FindViewById<TextView>(Resource.Id.subTotalTV);
            _vatTV = _contentView.FindViewById<TextView>(Resource.Id.vatTV);
            _totalTV = _contentView.FindViewById<TextView>(Resource.Id.totalTV);

            _paymentTypeValueTV = _contentView.FindViewById<TextView>(Resource.Id.tx_payment_method);
            _invoiceNumberTV = _contentView.FindViewById<TextView>(Resource.Id.invoiceNumberTV);

            _packageImageLabelTV = _contentView.FindViewById<TextView>(Resource.Id.lbl_uploaded_image);
            _packageImgView = _contentView.FindViewById<ImageView>(Resource.Id.img_upload);
            _packageImageViewDividerView = _contentView.FindViewById<View>(Resource.Id.packageImageViewDividerView);

            _rebookCollectionBtn = _contentView.FindViewById<Button>(Resource.Id.rebookCollectionBtn);
            _createReturnShipmentBtn = _contentView.FindViewById<Button>(Resource.Id.createReturnShipmentBtn);
            _sendShipmentAgainBtn = _contentView.FindViewById<Button>(Resource.Id.sendShipmentAgainBtn);
            _voidShipmentAgainBtn = _contentView.FindViewById<Button>(Resource.Id.voidShipmentAgainBtn);

            _labelAndShipmentDocumentsLabelTV = _contentView.FindViewById<TextView>(Resource.Id.labelAndShipmentDocumentsLabelTV);
            _labelAndShipmentDocumentsTopDividerView = _contentView.FindViewById<View>(Resource.Id.labelAndShipmentDocumentsTopDividerView);
            _labelAndShipmentDocumentsInfoView = _contentView.FindViewById<RelativeLayout>(Resource.Id.labelAndShipmentDocumentsInfoView);
            _labelAndShipmentDocumentsBottomDividerView = _contentView.FindViewById<View>(Resource.Id.labelAndShipmentDocumentsBottomDividerView);

            _viewLabelsBtn = _contentView.FindViewById<Button>(Resource.Id.viewLabelsBtn);
            _commercialInvoiceBtn = _contentView.FindViewById<Button>(Resource.Id.commercialInvoiceBtn);
            _viewRecieptBtn = _contentView.FindViewById<Button>(Resource.Id.viewRecieptBtn);
            _viewManifestBtn = _contentView.FindViewById<Button>(Resource.Id.viewManifestBtn);
            _extDescriptionBtn = _contentView.FindViewById<Button>(Resource.Id.extDescriptionBtn);
            _indemnityBondBtn = _contentView.FindViewById<Button>(Resource.Id.indemnityBondBtn);

            _addToWatchListLabelTV = _contentView.FindViewById<TextView>(Resource.Id.addToWatchListLabelTV);
            _addToWatchListTB = _contentView.FindViewById<ToggleButton>(Resource.Id.addToWatchListTB);
            _addToWatchlistDividerView = _contentView.FindViewById<View>(Resource.Id.addToWatchlistDividerView);

            _expectedDeliveryLabelTV = _contentView.FindViewById<TextView>(Resource.Id.tx_estimated_arrival_date_title);
            _expectedDeliveryValueTV = _contentView.FindViewById<TextView>(Resource.Id.tx_estimated_arrival_date_val);
            _expectedDeliveryDividerView = _contentView.FindViewById<View>(Resource.Id.estimatedDividerView);

            _deliveredLabelTV = _contentView.FindViewById<TextView>(Resource.Id.deliveredLabelTV);
            _rightTickImgTV = _contentView.FindViewById<TextView>(Resource.Id.tx_right_tick);
            _deliveryDateTimeTV = _contentView.FindViewById<TextView>(Resource.Id.deliveryDateTimeTV);
            _proofOfDeliveryStatusTV = _contentView.FindViewById<TextView>(Resource.Id.proofOfDeliveryStatusTV);
            _deliveredInfoDividerView = _contentView.FindViewById<View>(Resource.Id.deliveredInfoDividerView);

            _statusLabelTV = _contentView.FindViewById<TextView>(Resource.Id.tx_status_title);
            _statusLabelBottomDividerView = _contentView.FindViewById<View>(Resource.Id.devider_bottom);

            _infoContainer = _contentView.FindViewById<RelativeLayout>(Resource.Id.rlExceptionText);
            _downFilledArrowImgTV = _contentView.FindViewById<TextView>(Resource.Id.tx_down_filled_triangle_img);

            _fromLabelTV = _contentView.FindViewById<TextView>(Resource.Id.tx_from_address);
            _collectionAddressTV = _contentView.FindViewById<TextView>(Resource.Id.tx_from_address_value);
            _collectionDateTV = _contentView.FindViewById<TextView>(Resource.Id.tx_for_collect_on);
            _state1TV = _contentView.FindViewById<TextView>(Resource.Id.state1TV);
            _state2TV = _contentView.FindViewById<TextView>(Resource.Id.state2TV);
            _state3TV = _contentView.FindViewById<TextView>(Resource.Id.state3TV);
            _state4TV = _contentView.FindViewById<TextView>(Resource.Id.state4TV);
            _deliverToLabelTV = _contentView.FindViewById<TextView>(Resource.Id.tx_to_address);
            _deliveryAddressTV = _contentView.FindViewById<TextView>(Resource.Id.tx_to_address_value);
            _deliveryDateTV = _contentView.FindViewById<TextView>(Resource.Id.tx_for_deliver_on);

            _collectionAddressIndicatorImgTV = _contentView.FindViewById<TextView>(Resource.Id.tx_circle_img1);
            _state1StatusImgTV = _contentView.FindViewById<TextView>(Resource.Id.stateCheckedIndicatorTV1);
            _state2StatusImgTV = _contentView.FindViewById<TextView>(Resource.Id.stateCheckedIndicatorTV2);
            _state3StatusImgTV = _contentView.FindViewById<TextView>(Resource.Id.stateCheckedIndicatorTV3);
            _state4StatusImgTV = _contentView.FindViewById<TextView>(Resource.Id.stateCheckedIndicatorTV4);
            _deliveryAddressIndicatorImgTV = _contentView.FindViewById<TextView>(Resource.Id.tx_circle_img2);

            _collectionToState1AddressConnectorLineView = _contentView.FindViewById<View>(Resource.Id.statusLineView1);
            _state1ToState2AddressConnectorLineView = _contentView.FindViewById<View>(Resource.Id.statusLineView2);
            _state2ToState3AddressConnectorLineView = _contentView.FindViewById<View>(Resource.Id.statusLineView3);
            _state3ToState4AddressConnectorLineView = _contentView.FindViewById<View>(Resource.Id.statusLineView4);
            _state4ToDeliveryAddressConnectorLineView = _contentView.FindViewById<View>(Resource.Id.statusLineView5);

            _mapProgress = _contentView.FindViewById<ProgressBar>(Resource.Id.mapProgress);

            // Resumes the MapView right after creation, so it renders without waiting for the
            // fragment's own OnResume.
            _mapView.OnResume();

            try
            {

                // Prepares the map classes such as BitmapDescriptorFactory. A failure is logged,
                // and GetMapAsync below still runs.
                MapsInitializer.Initialize(Activity.ApplicationContext);
            }
            catch
            {
                UtilityDroid.WriteLogD("TrackingDetailsFragment_Initialization", "Error while map initialization");
            }

            // Asks for the map without blocking. OnMapReady receives it later on the UI thread.
            _mapView.GetMapAsync(this);

            if (_trackingsHistoryData != null)
            {
                // Forces watch_status to true when the screen was opened as a watched shipment,
                // and leaves it unchanged otherwise. With isWatchShipment true and watch_status
                // null the result is true; with isWatchShipment false and watch_status null it
                // stays null.
                _trackingsHistoryData.watch_status = _isWatchShipment ? _isWatchShipment : _trackingsHistoryData.watch_status;
            }
        }

        /// <summary>
        /// Label flow. It shows an error alert unless the detail model's IsUKMailRegularCollection
        /// flag is true, then builds the PDF URL through the view model and starts the
        /// permission-guarded download. It reads _trackingDetailOutputModel, which is set only
        /// after a successful detail response.
        /// </summary>
        private void HandleViewLabelsBtnClick()
        {
            if (!_trackingDetailOutputModel.IsUKMailRegularCollection)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.CMN_UKMail_Collection_Messsage);
                return;
            }

            // URL built by the view model from the detail model. The download step derives the
            // local file name from it.
            string pdfURL = _trackingViewModel.GetViewLabelPDFURL(_trackingDetailOutputModel);
            InitiateDownloaViewLabelPDFApiCall(pdfURL);
        }

        /// <summary>
        /// Attaches all click handlers. It runs once per view creation, right after Initialization,
        /// so every handler reads the current summary when it fires.
        /// </summary>
        private void InitializeListeners()
        {
            // Rebooking a collection first checks the live status. ParseGetStatusResponse opens
            // the collection options dialog only if that status allows it.
            _rebookCollectionBtn.Click += (sender, e) =>
            {
                GetStatusApiCall();
            };

            // Asks for a return shipment order. On success ParseReturnShipmentResponse switches to
            // the address screen with that order.
            _createReturnShipmentBtn.Click += (sender, e) =>
            {
                ReturnShipmentApiCall(_trackingsHistoryData.id);
            };

            // Rebooks the same shipment. The response carries an order and a quote that open the
            // address screen.
            _sendShipmentAgainBtn.Click += (sender, e) =>
            {
                RebookShipmentApiCall(_trackingsHistoryData.id);
            };

            // Voids the shipment. On success the details are fetched again and the caller is told
            // through _shipmentStatusChangeAction.
            _voidShipmentAgainBtn.Click += (sender, e) =>
            {
                VoidShipmentApiCall();
            };

            _viewLabelsBtn.Click += (sender, e) =>
            {
                HandleViewLabelsBtnClick();
            };

            _commercialInvoiceBtn.Click += (sender, e) =>
            {
                // isAttachment is false; the content returned in Data is shown in the document web
                // view dialog.
                CommercialInvoiceApiCall(_trackingsHistoryData.id, false);
            };

            _viewRecieptBtn.Click += (sender, e) =>
            {
                // customer_id must have a value, or .Value throws. hidePrice, isAttachment and
                // isWarrantyEnabled are all passed as false.
                GenerateReceiptApiCall(_trackingsHistoryData.id, _trackingsHistoryData.customer_id.Value, false, false, false);
            };

            _viewManifestBtn.Click += (sender, e) =>
            {
                // Manifest filtered only by this shipment's tracking id. Service name, date and
                // completion filters are null.
                EODManifestReportApiCall(_trackingsHistoryData.customer_id.Value, null, null, _trackingsHistoryData.id.ToString(), null);
            };

            // Extended description. Without storage permission it asks with code 2 and stops; the
            // grant branch in OnRequestPermissionsResult builds the same path and continues.
            _extDescriptionBtn.Click += (sender, e) =>
            {
                if (!UtilityDroid.IsStoragePermissionGranted(Activity))
                {
                    RequestPermissions(_permissionsStorage, StoragePermissionRequestIdExtDesc);
                    return;
                }
                var storagePath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + Android.OS.Environment.DirectoryDownloads;
                string localPath = storagePath.ToString() + "/" + "ZalmeRex_EXTDescription_" + _trackingsHistoryData.id.ToString() + ".pdf";
                GetExtendedDescriptionApiCall(_trackingsHistoryData.id.ToString(), localPath);
            };

            // Indemnity bond, following the same scheme with code 3 and its own file prefix.
            _indemnityBondBtn.Click += (sender, e) =>
            {
                if (!UtilityDroid.IsStoragePermissionGranted(Activity))
                {
                    RequestPermissions(_permissionsStorage, StoragePermissionRequestIdIndemnity);
                    return;
                }
                var storagePath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + Android.OS.Environment.DirectoryDownloads;
                string localPath = storagePath.ToString() + "/" + "ZalmeRex_IndemnityBond_" + _trackingsHistoryData.id.ToString() + ".pdf";
                DownloadIndemnityBondApiCall(_trackingsHistoryData.id.ToString(), localPath);
            };

            // Accordion header for shipment details. It flips that panel, closes the documents
            // panel if both end up open, then stops any fling and scrolls to the top. Example:
            // details closed and documents open, tap → details open, both visible → documents
            // closed.
            _viewShipmentDetailsLabelTV.Click += (sender, e) =>
            {
                bool shouldVisible = _shipmentDetailsInfoView.Visibility == ViewStates.Visible ? false : true;
                ManageShipmentDetailsInfoViewsVisibility(shouldVisible);

                if (_shipmentDetailsInfoView.Visibility == ViewStates.Visible
                    && _labelAndShipmentDocumentsInfoView.Visibility == ViewStates.Visible)
                {
                    ManageLabelAndShipmentDocumentsInfoViewsVisibility(false);
                }

                // Fling(0) stops any scroll already in motion, so the smooth scroll to the top is
                // not cancelled out by leftover momentum.
                _parentScrollView.Fling(0);
                _parentScrollView.SmoothScrollTo(0, 0);
            };

            // Documents header, the mirror of the details header: it flips its panel, and if both
            // panels are open it closes the details one, so at most one stays open.
            _labelAndShipmentDocumentsLabelTV.Click += (sender, e) =>
            {
                bool shouldVisible = _labelAndShipmentDocumentsInfoView.Visibility == Android.Views.ViewStates.Visible ? false : true;
                ManageLabelAndShipmentDocumentsInfoViewsVisibility(shouldVisible);

                if (_shipmentDetailsInfoView.Visibility == ViewStates.Visible
                    && _labelAndShipmentDocumentsInfoView.Visibility == ViewStates.Visible)
                {
                    ManageShipmentDetailsInfoViewsVisibility(false);
                }

                _parentScrollView.Fling(0);
                _parentScrollView.SmoothScrollTo(0, 0);
            };

            // Opens the shipment history screen for this summary and adds it to the back stack,
            // with this fragment's class name passed to SetFragment.
            _shipmentHistoryActionViewContainer.Click += (sender, e) =>
            {
                var shipmentHistoryFragment = ShipmentHistoryFragment.NewInstance(_trackingsHistoryData);
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, shipmentHistoryFragment, shipmentHistoryFragment.Class.Name, Class.Name, null, true, true);
            };

            // By the time Click fires the toggle has already flipped, so Checked is the requested
            // state. A null watch_status counts as false: with stored null and the toggle now
            // checked, the two differ and the API is called with true.
            _addToWatchListTB.Click += (o, e) =>
            {
                bool watchStatus = _trackingsHistoryData.watch_status.HasValue ? _trackingsHistoryData.watch_status.Value : false;
                if (watchStatus != _addToWatchListTB.Checked)
                    UpdateWatchStatusApiCall(_addToWatchListTB.Checked);
            };
        }

        /// <summary>
        /// Shows or hides the details panel together with its top divider. Gone also removes their
        /// space from the layout.
        /// </summary>
        private void ManageShipmentDetailsInfoViewsVisibility(bool isVisible)
        {
            _viewShipmentDetailsTopDividerView.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
            _shipmentDetailsInfoView.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Same as the details panel, for the documents panel and its top divider.
        /// </summary>
        private void ManageLabelAndShipmentDocumentsInfoViewsVisibility(bool isVisible)
        {
            _labelAndShipmentDocumentsTopDividerView.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
            _labelAndShipmentDocumentsInfoView.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Opens the customer service tickets screen for this shipment from the chat action view.
        /// It does nothing when no summary was supplied.
        /// </summary>
        private void ApplyChatMenuItemClick(Android.Views.View view)
        {
            view.Click += (sender, e) =>
            {
                if (_trackingsHistoryData != null)
                {
                    var trackingCustomerServiceTicketsFragment = TrackingCustomerServiceTicketsFragment.NewInstance(_trackingsHistoryData);
                    UtilityDroid.SetFragment(Activity.SupportFragmentManager, trackingCustomerServiceTicketsFragment, trackingCustomerServiceTicketsFragment.Class.Name, Class.Name, null, true, true);
                }
            };
        }

        #endregion Helper Methods

        #region UI Manipulation Method

        /// <summary>
        /// Casts Activity to MainActivity, so this fragment must be hosted there. It sets the
        /// title, the back-arrow icon font and a hidden title icon.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.TrackingScreenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.material_icon_name_arrow_back), Resources.GetString(Resource.String.material_icons_font_name));
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRexStringResource.FontIconLocationHolo);
        }

        /// <summary>
        /// Draws both markers now, and defers the dashed line and camera fit to the map-loaded
        /// callback. Any exception, such as a null location, is logged and leaves the map as it is.
        /// </summary>
        private void DrawOnMap(Xamarin.Essentials.Location fromLocation, Xamarin.Essentials.Location toLocation)
        {
            try
            {
                // Turns off the blue current-location layer and shows zoom buttons; this screen is
                // about the two shipment points only.
                _map.MyLocationEnabled = false;
                _map.UiSettings.ZoomControlsEnabled = true;

                LatLng fromLatLng = new LatLng(fromLocation.Latitude, fromLocation.Longitude);
                LatLng toLatLng = new LatLng(toLocation.Latitude, toLocation.Longitude);

                // Marker bitmaps resized to default_size_40 in pixels for both width and height,
                // so both markers have the same square size.
                Bitmap pickUpLocationBitmap = UtilityDroid.ResizeImageResource(Activity, Resource.Drawable.ic_pick_up_location, Resources.GetDimensionPixelOffset(Resource.Dimension.default_size_40), Resources.GetDimensionPixelOffset(Resource.Dimension.default_size_40));
                BitmapDescriptor pickUpLocation = BitmapDescriptorFactory.FromBitmap(pickUpLocationBitmap);

                Bitmap dropOffLocationBitmap = UtilityDroid.ResizeImageResource(Activity, Resource.Drawable.ic_drop_off_location, Resources.GetDimensionPixelOffset(Resource.Dimension.default_size_40), Resources.GetDimensionPixelOffset(Resource.Dimension.default_size_40));
                BitmapDescriptor dropOffLocation = BitmapDescriptorFactory.FromBitmap(dropOffLocationBitmap);

                // Pickup marker at the origin coordinates, titled Start.
                Marker pickUpMarker = _map.AddMarker(new MarkerOptions()
                    .SetPosition(fromLatLng)
                    .SetTitle("Start")
                .SetIcon(pickUpLocation));
                // Drop-off marker at the destination coordinates, titled End.
                Marker dropOffMarker = _map.AddMarker(new MarkerOptions()
                    .SetPosition(toLatLng)
                    .SetTitle("End")
                .SetIcon(dropOffLocation));

                // Bounds built from both marker positions. It is passed to the callback and built
                // there, because NewLatLngBounds with padding needs the map to have been laid out.
                LatLngBounds.Builder builder = new LatLngBounds.Builder();
                builder.Include(pickUpMarker.Position);
                builder.Include(dropOffMarker.Position);

                // Runs once the map tiles have loaded; the callback holds the context, the map,
                // both points and the bounds builder.
                _map.SetOnMapLoadedCallback(new DropOffLocationsOnMapLoadedCallback(Context, _map, fromLatLng, toLatLng, builder));
            }
            catch (Exception e)
            {
                UtilityDroid.WriteLogD("DrawOnMap", !string.IsNullOrEmpty(e.Message) ? e.Message : "");
            }
        }

        /// <summary>
        /// Java-bridged map-loaded callback. It must derive from Java.Lang.Object so the Android
        /// side can call it.
        /// </summary>
        private class DropOffLocationsOnMapLoadedCallback : Java.Lang.Object, IOnMapLoadedCallback
        {
            Context _context;
            LatLng _fromLatLng, _toLatLng;
            GoogleMap _map;
            LatLngBounds.Builder _builder;

            public DropOffLocationsOnMapLoadedCallback(Context context, GoogleMap map, LatLng fromLatLng, LatLng toLatLng, LatLngBounds.Builder builder)
            {
                _context = context;
                _fromLatLng = fromLatLng;
                _toLatLng = toLatLng;
                _map = map;
                _builder = builder;
            }

            /// <summary>
            /// Draws the dashed route line and fits the camera to both points.
            /// </summary>
            public void OnMapLoaded()
            {
                // Pattern of 8-pixel dashes and 8-pixel gaps repeated along the line.
                Dash dash = new Dash(8);
                Gap gap = new Gap(8);
                List<PatternItem> pattern = new List<PatternItem>();
                pattern.Add(dash);
                pattern.Add(gap);

                // Straight two-point line, 5 pixels wide, in disableColor. Geodesic(true) bends it
                // along the great circle, which shows on long routes.
                PolylineOptions opts = new PolylineOptions()
                  .Add(_fromLatLng)
                  .Add(_toLatLng)
                  .InvokeWidth(5)
                  .InvokeColor(ContextCompat.GetColor(_context, Resource.Color.disableColor))
                  .InvokePattern(pattern)
                  .Geodesic(true);
                _map.AddPolyline(opts);

                LatLngBounds bounds = _builder.Build();

                // Keeps 150 pixels between each edge of the map and the two points, so the markers
                // are not cut off.
                int padding = 150;
                var cameraUpdate = CameraUpdateFactory.NewLatLngBounds(bounds, padding);
                // Camera set to the computed bounds, so both markers are in view.
                _map.MoveCamera(cameraUpdate);
                _map.AnimateCamera(cameraUpdate);
            }
        }

        /// <summary>
        /// Paints the header, the delivered or expected rows and the timeline from the summary,
        /// then fills dates, details and buttons. The whole body is in one try, so an exception
        /// part way through is logged and the rest stays as it was.
        /// </summary>
        private void SetTrackingDetails()
        {
            try
            {
                // -1 means no logo matched the carrier and service; the placeholder image is used
                // then.
                int resID = UtilityDroid.GetServiceCompanyLogoResId(_trackingsHistoryData.carrier, _trackingsHistoryData.service_type);
                _carrierImgView.SetImageResource(resID != -1 ? resID : Resource.Drawable.placeholder_parachute_logo);

                // A null watch status shows as unchecked.
                _addToWatchListTB.Checked = _trackingsHistoryData.watch_status.HasValue ? _trackingsHistoryData.watch_status.Value : false;

                _trackingNumberValueTV.Text = _trackingsHistoryData.master_tracking_no;
                _customerRefValueTV.Text = _trackingsHistoryData.shipment_reference;

                // A null delivered flag counts as not delivered, which shows the watch and
                // expected-delivery rows and hides the delivered block.
                var isDelivered = _trackingsHistoryData.is_shipment_delivered.HasValue ? _trackingsHistoryData.is_shipment_delivered.Value : false;

                // Delivered shipments hide the watch row, because there is nothing left to watch.
                _addToWatchlistDividerView.Visibility = isDelivered ? ViewStates.Gone : ViewStates.Visible;
                _addToWatchListLabelTV.Visibility = isDelivered ? ViewStates.Gone : ViewStates.Visible;
                _addToWatchListTB.Visibility = isDelivered ? ViewStates.Gone : ViewStates.Visible;

                _expectedDeliveryDividerView.Visibility = isDelivered ? ViewStates.Gone : ViewStates.Visible;
                _expectedDeliveryLabelTV.Visibility = isDelivered ? ViewStates.Gone : ViewStates.Visible;
                _expectedDeliveryValueTV.Visibility = isDelivered ? ViewStates.Gone : ViewStates.Visible;

                // The delivered block is shown exactly when isDelivered is true.
                _deliveredInfoDividerView.Visibility = (isDelivered && isDelivered) ? ViewStates.Visible : ViewStates.Gone;
                _deliveredLabelTV.Visibility = (isDelivered && isDelivered) ? ViewStates.Visible : ViewStates.Gone;
                _rightTickImgTV.Visibility = (isDelivered && isDelivered) ? ViewStates.Visible : ViewStates.Gone;
                _deliveryDateTimeTV.Visibility = (isDelivered && isDelivered) ? ViewStates.Visible : ViewStates.Gone;
                _proofOfDeliveryStatusTV.Visibility = (isDelivered && isDelivered) ? ViewStates.Visible : ViewStates.Gone;

                string key = null, color = null, statusIndicatorColor = null, checkedLineViewColor = null, finalStatusText = null;
                bool isException = false;
                // The view model derives the status key and colors from the summary, which is
                // passed by ref. The code below uses only key and statusIndicatorColor.
                _trackingViewModel.SetTrackingStatusInfo(ref _trackingsHistoryData, out key, out color, out statusIndicatorColor, out checkedLineViewColor, out finalStatusText, out isException);

                // key must be non-null here; otherwise Equals throws, and the catch below logs and
                // skips the remaining steps.
                bool isExceptionMode = key.Equals("EXCEPTION");
                _infoContainer.Visibility = isExceptionMode ? ViewStates.Visible : ViewStates.Gone;
                _downFilledArrowImgTV.Visibility = isExceptionMode ? ViewStates.Visible : ViewStates.Gone;

                // Mutate gives each indicator its own drawable state, so changing one stroke does
                // not recolor other views that share the same background resource. Each background
                // must be a GradientDrawable, or the cast throws.
                GradientDrawable state1StatusIndicatorImgTVDrawable = (GradientDrawable)_state1StatusImgTV.Background.Mutate(); // mutate
                GradientDrawable state2StatusIndicatorImgTVDrawable = (GradientDrawable)_state2StatusImgTV.Background.Mutate(); // mutate
                GradientDrawable state3StatusIndicatorImgTVDrawable = (GradientDrawable)_state3StatusImgTV.Background.Mutate(); // mutate
                GradientDrawable state4StatusIndicatorImgTVDrawable = (GradientDrawable)_state4StatusImgTV.Background.Mutate(); // mutate

                // The gray used for steps not yet reached, read as a string from a color resource
                // and parsed into a Color.
                string grayColorHexString = Resources.GetString(Resource.Color.primaryTextColor);
                Android.Graphics.Color parseGrayColor = Android.Graphics.Color.ParseColor(grayColorHexString);

                // Baseline: every indicator and connector line gets the status color. The branches
                // below gray out the steps not yet reached or restyle them.
                _state1StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                _state2StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                _state3StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                _state4StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));

                _collectionToState1AddressConnectorLineView.SetBackgroundColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                _state1ToState2AddressConnectorLineView.SetBackgroundColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                _state2ToState3AddressConnectorLineView.SetBackgroundColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                _state3ToState4AddressConnectorLineView.SetBackgroundColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                _state4ToDeliveryAddressConnectorLineView.SetBackgroundColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));

                // Step labels reset to normal text on every call, so the uppercase highlight set
                // by a branch below does not carry over to a different status.
                _state1TV.Text = ZalmeRexStringResource.CollectingLabelText;
                _state2TV.Text = ZalmeRexStringResource.CollectedLabelText;
                _state3TV.Text = ZalmeRexStringResource.InTransitLabelText;
                _state4TV.Text = ZalmeRexStringResource.DeliveringLabelText;

                // The collection point is colored for every status, because the timeline always
                // starts there.
                _collectionAddressIndicatorImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));

                // Nothing reached yet: all four strokes and the delivery point are gray, the
                // indicators show white text at default_size_11, and every connector line is
                // hidden.
                if (key.Equals("BOOKED IN"))
                {
                    state1StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), parseGrayColor);
                    state2StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), parseGrayColor);
                    state3StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), parseGrayColor);
                    state4StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), parseGrayColor);
                    _deliveryAddressIndicatorImgTV.SetTextColor(parseGrayColor);

                    _state1StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));
                    _state2StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));
                    _state3StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));
                    _state4StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));

                    _state1StatusImgTV.SetTextSize(ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));
                    _state2StatusImgTV.SetTextSize(ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));
                    _state3StatusImgTV.SetTextSize(ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));
                    _state4StatusImgTV.SetTextSize(ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));

                    _collectionToState1AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state1ToState2AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state2ToState3AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state3ToState4AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state4ToDeliveryAddressConnectorLineView.Visibility = ViewStates.Gone;
                }
                else if (key.Equals("SCHEDULED"))
                {
                    state1StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state2StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), parseGrayColor);
                    state3StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), parseGrayColor);
                    state4StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), parseGrayColor);
                    _deliveryAddressIndicatorImgTV.SetTextColor(parseGrayColor);

                    _state1StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                    _state2StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));
                    _state3StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));
                    _state4StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));

                    _state2StatusImgTV.SetTextSize (ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));
                    _state3StatusImgTV.SetTextSize (ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));
                    _state4StatusImgTV.SetTextSize (ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));

                    _collectionToState1AddressConnectorLineView.Visibility = ViewStates.Visible;
                    _state1ToState2AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state2ToState3AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state3ToState4AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state4ToDeliveryAddressConnectorLineView.Visibility = ViewStates.Gone;

                    // Current-step highlight: the label is uppercased, its text turned white and
                    // its background set to the status color.
                    _state1TV.Text = _state1TV.Text.ToUpper();
                    _state1TV.SetTextColor(ContextCompat.GetColorStateList(_context, Resource.Color.white));
                    _state1TV.SetBackgroundColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                }
                else if(key.Equals("PICKED UP"))
                {
                    state1StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state2StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state3StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), parseGrayColor);
                    state4StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), parseGrayColor);
                    _deliveryAddressIndicatorImgTV.SetTextColor(parseGrayColor);

                    _state1StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                    _state2StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                    _state3StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));
                    _state4StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));

                    _state3StatusImgTV.SetTextSize (ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));
                    _state4StatusImgTV.SetTextSize (ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));

                    _collectionToState1AddressConnectorLineView.Visibility = ViewStates.Visible;
                    _state1ToState2AddressConnectorLineView.Visibility = ViewStates.Visible;
                    _state2ToState3AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state3ToState4AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state4ToDeliveryAddressConnectorLineView.Visibility = ViewStates.Gone;

                    _state2TV.Text = _state2TV.Text.ToUpper();
                    _state2TV.SetTextColor(ContextCompat.GetColorStateList(_context, Resource.Color.white));
                    _state2TV.SetBackgroundColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                }
                else if(key.Equals("IN TRANSIT"))
                {
                    state1StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state2StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state3StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state4StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), parseGrayColor);
                    _deliveryAddressIndicatorImgTV.SetTextColor(parseGrayColor);

                    _state1StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                    _state2StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                    _state3StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                    _state4StatusImgTV.SetTextColor(ContextCompat.GetColorStateList(_context, Resource.Color.white));

                    _state4StatusImgTV.SetTextSize (ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));

                    _collectionToState1AddressConnectorLineView.Visibility = ViewStates.Visible;
                    _state1ToState2AddressConnectorLineView.Visibility = ViewStates.Visible;
                    _state2ToState3AddressConnectorLineView.Visibility = ViewStates.Visible;
                    _state3ToState4AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state4ToDeliveryAddressConnectorLineView.Visibility = ViewStates.Gone;

                    _state3TV.Text = _state3TV.Text.ToUpper();
                    _state3TV.SetTextColor(ContextCompat.GetColorStateList(_context, Resource.Color.white));
                    _state3TV.SetBackgroundColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                }
                else if(key.Equals("OUT FOR DELIVERY"))
                {
                    state1StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state2StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state3StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state4StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    _deliveryAddressIndicatorImgTV.SetTextColor(parseGrayColor);

                    _state1StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                    _state2StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                    _state3StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                    _state4StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));

                    _collectionToState1AddressConnectorLineView.Visibility = ViewStates.Visible;
                    _state1ToState2AddressConnectorLineView.Visibility = ViewStates.Visible;
                    _state2ToState3AddressConnectorLineView.Visibility = ViewStates.Visible;
                    _state3ToState4AddressConnectorLineView.Visibility = ViewStates.Visible;
                    _state4ToDeliveryAddressConnectorLineView.Visibility = ViewStates.Gone;

                    _state4TV.Text = _state4TV.Text.ToUpper();
                    _state4TV.SetTextColor(ContextCompat.GetColorStateList(_context, Resource.Color.white));
                    _state4TV.SetBackgroundColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                }
                else if (key.Equals("DELIVERED"))
                {
                    state1StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state2StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state3StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state4StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    _deliveryAddressIndicatorImgTV.SetTextColor(Android.Graphics.Color.ParseColor (statusIndicatorColor));

                    _state1StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                    _state2StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                    _state3StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));
                    _state4StatusImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));

                    _collectionToState1AddressConnectorLineView.Visibility = ViewStates.Visible;
                    _state1ToState2AddressConnectorLineView.Visibility = ViewStates.Visible;
                    _state2ToState3AddressConnectorLineView.Visibility = ViewStates.Visible;
                    _state3ToState4AddressConnectorLineView.Visibility = ViewStates.Visible;
                    _state4ToDeliveryAddressConnectorLineView.Visibility = ViewStates.Visible;
                }
                else if (key.Equals("EXCEPTION"))
                {
                    state1StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state2StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state3StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state4StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    _deliveryAddressIndicatorImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));

                    _state1StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));
                    _state2StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));
                    _state3StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));
                    _state4StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));

                    _state1StatusImgTV.SetTextSize (ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));
                    _state2StatusImgTV.SetTextSize (ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));
                    _state3StatusImgTV.SetTextSize (ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));
                    _state4StatusImgTV.SetTextSize (ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));

                    _collectionToState1AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state1ToState2AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state2ToState3AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state3ToState4AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state4ToDeliveryAddressConnectorLineView.Visibility = ViewStates.Gone;
                }
                else if(key.Equals("VOIDED"))
                {
                    state1StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state2StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state3StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    state4StatusIndicatorImgTVDrawable.SetStroke (Resources.GetDimensionPixelOffset (Resource.Dimension.largest_size_1), Android.Graphics.Color.ParseColor (statusIndicatorColor));
                    _deliveryAddressIndicatorImgTV.SetTextColor(Android.Graphics.Color.ParseColor(statusIndicatorColor));

                    _state1StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));
                    _state2StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));
                    _state3StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));
                    _state4StatusImgTV.SetTextColor(ContextCompat.GetColorStateList (_context, Resource.Color.white));

                    _state1StatusImgTV.SetTextSize (ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));
                    _state2StatusImgTV.SetTextSize (ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));
                    _state3StatusImgTV.SetTextSize (ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));
                    _state4StatusImgTV.SetTextSize (ComplexUnitType.Px, Resources.GetDimension (Resource.Dimension.default_size_11));

                    _collectionToState1AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state1ToState2AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state2ToState3AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state3ToState4AddressConnectorLineView.Visibility = ViewStates.Gone;
                    _state4ToDeliveryAddressConnectorLineView.Visibility = ViewStates.Gone;
                }

                // Same short address form that OnMapReady geocodes, so the timeline text matches
                // the map.
                _collectionAddressTV.Text = ApplicationUtility.CreateShortAddressString(_trackingsHistoryData.origin_city, _trackingsHistoryData.origin_state, _trackingsHistoryData.origin_country);
                _deliveryAddressTV.Text = ApplicationUtility.CreateShortAddressString(_trackingsHistoryData.destination_city, _trackingsHistoryData.destination_state, _trackingsHistoryData.destination_country);

                // Dates first, then the details panel, then the button states. The buttons read
                // _trackingDetailOutputModel, which ParseTrackingDetailResponse sets before
                // calling this method.
                SetBookingScheduledDeliveryDateTimeData();
                SetShipmentDetails();
                ManageTrackingActionButtonsState();
            }
            catch (Exception e)
            {
                UtilityDroid.WriteLogD(typeof(TrackingDetailsFragment).Name, !string.IsNullOrEmpty(e.Message) ? e.Message : "Error while SetTrackingDetails");
            }
        }

        /// <summary>
        /// Formats booking and delivery dates for the timeline and the delivered or expected rows,
        /// and records whether a delivery date exists. OnBookCollectionAction calls it again after
        /// scheduled changes.
        /// </summary>
        private void SetBookingScheduledDeliveryDateTimeData()
        {
            string bookingDate, bookingTime;
            _trackingViewModel.GetBookingDateTime(_trackingsHistoryData, out bookingDate, out bookingTime);

            string scheduledDate, scheduledTime;
            // Scheduled date in the long format dd MMM yyyy with time HH:mm; the panel version in
            // SetShipmentCollectionDateTimeData uses a shorter day format.
            _trackingViewModel.GetTrackingScheduledDateTime(_trackingsHistoryData, out scheduledDate, out scheduledTime, "dd MMM yyyy", "HH:mm");

            string deliveryDate, deliveryTime;
            _trackingViewModel.GetTrackingDeliveryDateTime(_trackingsHistoryData, out deliveryDate, out deliveryTime);

            // The collection point on the timeline shows the booking date.
            _collectionDateTV.Text = bookingDate;
            _deliveryDateTV.Text = !string.IsNullOrEmpty(deliveryDate) ? deliveryDate : "";

            // With delivery date D and time T this reads "D at T" (At text lowercased). Without a
            // date it is empty, and with a date but no time it is "D at ".
            _deliveryDateTimeTV.Text = !string.IsNullOrEmpty(deliveryDate) ? deliveryDate + " " + ZalmeRexStringResource.AtText.ToLower() + " " + (!string.IsNullOrEmpty(deliveryTime) ? deliveryTime : "") : "";
            // With date D and time T this reads "D Before T". With D and no time it reads "D ".
            // With no date it shows N/A.
            _expectedDeliveryValueTV.Text = !string.IsNullOrEmpty(deliveryDate) ? deliveryDate + " " + (!string.IsNullOrEmpty(deliveryTime) ? ZalmeRexStringResource.BeforeText + " " + deliveryTime : "") : "N/A";

            // True only when a non-whitespace delivery date exists.
            _isTrackingPODExist = !string.IsNullOrWhiteSpace(deliveryDate);
        }

        /// <summary>
        /// Fills the collection date in the details panel in the format ddd dd MMM with time HH:mm.
        /// </summary>
        private void SetShipmentCollectionDateTimeData()
        {
            string scheduledDate, scheduledTime;
            _trackingViewModel.GetTrackingScheduledDateTime(_trackingsHistoryData, out scheduledDate, out scheduledTime, "ddd dd MMM", "HH:mm");

            // Date and time give "date - time", a date alone gives just the date, and with no date
            // the time alone is shown, which may also be empty.
            _collectionDateValueTV.Text = !string.IsNullOrEmpty(scheduledDate) ? scheduledDate + (!string.IsNullOrEmpty(scheduledTime) ?
               " - " + scheduledTime : "") : scheduledTime;
        }

        /// <summary>
        /// Fills the details panel: carrier and service, dates, weights, both addresses and
        /// contacts, contents, payment, invoice number and a charge breakdown derived from
        /// quoted_total and quoted_vat.
        /// </summary>
        private void SetShipmentDetails()
        {
            // Shown as "carrier - service", for example "CarrierA - Express".
            _carrierNameTV.Text = _trackingsHistoryData.carrier + " - " + _trackingsHistoryData.service_type;

            // Booking timestamp in the format ddd dd MMM - HH:mm.
            _bookingDateValueTV.Text = ApplicationUtility.GetDateTime(_trackingsHistoryData.bookedin_date, "ddd dd MMM - HH:mm");
            _bookingRefTV.Text = ZalmeRexStringResource.BookingRefText + ": " + _trackingsHistoryData.shipment_reference;

            SetShipmentCollectionDateTimeData();

            // Text built by the view model from the list of package dimensions.
            _weightDimentionsInfoValueTV.Text = _trackingViewModel.GetShipmentDetailsWeightAndDimentionInfoText(_trackingsHistoryData.package_dimensions);

            // Weights followed by the default weight unit from the view model, for example "12.5
            // kg" if that unit is kg.
            _totalPhysicalWeightValueTV.Text = _trackingsHistoryData.total_weight + " " + _trackingViewModel.GetDefaultWeightUnit().ToString();
            _totalDimensionalWeightValueTV.Text = _trackingsHistoryData.total_dim_weight + " " + _trackingViewModel.GetDefaultWeightUnit().ToString();

            // A label line followed by a multi-line address. The empty first argument leaves the
            // name part blank.
            _collectionAddressValueTV.Text = ZalmeRexStringResource.CollectionText + ":" + "\r\n" + ApplicationUtility.CreateAddressString("", _trackingsHistoryData.origin_address1, _trackingsHistoryData.origin_address2,
                                                   _trackingsHistoryData.origin_address3, _trackingsHistoryData.origin_city, _trackingsHistoryData.origin_state, _trackingsHistoryData.origin_country);

            _deliveryAddressValueTV.Text = ZalmeRexStringResource.DeliveryText + ":" + "\r\n" + ApplicationUtility.CreateAddressString("", _trackingsHistoryData.destination_address1, _trackingsHistoryData.destination_address2,
                _trackingsHistoryData.destination_address3, _trackingsHistoryData.destination_city, _trackingsHistoryData.destination_state, _trackingsHistoryData.destination_country);

            _collectionEmailTV.Text = ZalmeRexStringResource.EmailText + ":" + "\r\n" + _trackingsHistoryData.origin_email;
            // Phone passed through the view model's formatter before display.
            _collectionPhoneTV.Text = ZalmeRexStringResource.PhoneText + ":" + "\r\n" + _trackingViewModel.ParseShipmentInfoPhoneNumner(_trackingsHistoryData.origin_phone);

            _deliveryEmailTV.Text = ZalmeRexStringResource.EmailText + ":" + "\r\n" + _trackingsHistoryData.dest_email;
            _deliveryPhoneTV.Text = ZalmeRexStringResource.PhoneText + ":" + "\r\n" + _trackingViewModel.ParseShipmentInfoPhoneNumner(_trackingsHistoryData.dest_phone);

            _shipmentDescriptionValueTV.Text = _trackingsHistoryData.shipment_contents;

            // Payment text joins the mode and the method with " | " when both exist, uses
            // whichever one exists otherwise, and is empty when neither does.
            string paymentModeInfoText = "";
            if (!string.IsNullOrEmpty(_trackingsHistoryData.paymentmode))
            {
                paymentModeInfoText = _trackingsHistoryData.paymentmode;
            }

            if (!string.IsNullOrEmpty(_trackingsHistoryData.payment_method_used))
            {
                if (!string.IsNullOrEmpty(paymentModeInfoText))
                {
                    paymentModeInfoText += " | ";
                }

                paymentModeInfoText += _trackingsHistoryData.payment_method_used;
            }

            _paymentTypeValueTV.Text = paymentModeInfoText;

            // Invoice label with a line break and the invoice number, or nothing after the break
            // when there is none.
            _invoiceNumberTV.Text = ZalmeRexStringResource.InvoiceNumberText + ":" + "\r\n" + (!string.IsNullOrEmpty(_trackingsHistoryData.customer_invoice_no) ? _trackingsHistoryData.customer_invoice_no.ToString() : "");

            _quotedChargesInfoValueTV.Text = _trackingViewModel.GetShipmentDetailsQuotedChargesInfoText(_trackingsHistoryData);

            // Charges come from two quoted values. quoted_total already includes VAT, so the
            // subtotal is total minus VAT.
            decimal quotedTotal = _trackingsHistoryData.quoted_total;
            decimal quotedVat = _trackingsHistoryData.quoted_vat;

            decimal total = quotedTotal;
            decimal subTotal = quotedTotal - quotedVat;
            // Example: total 120 and VAT 20 give subtotal 100 and 20%. Total 10 and VAT 1 give
            // subtotal 9 and 11.11%, shown as 11%. A zero subtotal gives 0%, which avoids division
            // by zero.
            decimal vatInPercentage = subTotal == 0 ? 0 : quotedVat / subTotal * 100;

            // Math.Round on a decimal with two places uses round-half-to-even, and ToString
            // follows the current culture's decimal separator.
            _subTotaleTV.Text = ZalmeRexStringResource.SubTotalText + " - " + _trackingViewModel.GetCurrencySymbolFromPreference() + Math.Round(subTotal, 2).ToString();
            // The VAT line is left blank whenever the percentage is 0, which covers both zero VAT
            // and a zero subtotal.
            _vatTV.Text = vatInPercentage == 0 ? "" : ZalmeRexStringResource.VatText + " (" + Math.Round(vatInPercentage, 0).ToString() + "%) - " + _trackingViewModel.GetCurrencySymbolFromPreference() + Math.Round(quotedVat, 2).ToString();
            _totalTV.Text = ZalmeRexStringResource.TotalText + " - " + _trackingViewModel.GetCurrencySymbolFromPreference() + Math.Round(total, 2).ToString();

            // The package image section is hidden in every case.
            _packageImageLabelTV.Visibility = ViewStates.Gone;
            _packageImgView.Visibility = ViewStates.Gone;
            _packageImageViewDividerView.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Sets Enabled and the text color for each action button from view model predicates that
        /// read the detail model. Disabled buttons use disableColor so they look inactive.
        /// </summary>
        private void ManageTrackingActionButtonsState()
        {
            // Send-again and create-return share one predicate, so they are always enabled or
            // disabled together.
            if (_trackingViewModel.ShouldAllowRebookAndReturnShipment(_trackingDetailOutputModel))
            {
                _sendShipmentAgainBtn.Enabled = true;
                _sendShipmentAgainBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.white));
            }
            else
            {
                _sendShipmentAgainBtn.Enabled = false;
                _sendShipmentAgainBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.disableColor));
            }

            if (_trackingViewModel.ShouldAllowRebookAndReturnShipment(_trackingDetailOutputModel))
            {
                _createReturnShipmentBtn.Enabled = true;
                _createReturnShipmentBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.white));
            }
            else
            {
                _createReturnShipmentBtn.Enabled = false;
                _createReturnShipmentBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.disableColor));
            }

            // Despite its name, SetSendShipmentAgainBtnState sets the rebook-collection button,
            // from the book-collections predicate.
            SetSendShipmentAgainBtnState(_trackingViewModel.ShouldAllowBookCollections(_trackingDetailOutputModel));

            SetVoidBtnState(_trackingViewModel.ShouldAllowVoidShipment(_trackingDetailOutputModel));

            // The label button state. Its click handler also checks the detail model flag before
            // downloading.
            if (_trackingViewModel.ShouldDisplayLabelButton(_trackingDetailOutputModel))
            {
                _viewLabelsBtn.Enabled = true;
                _viewLabelsBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.white));
            }
            else
            {
                _viewLabelsBtn.Enabled = false;
                _viewLabelsBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.disableColor));
            }

            if (_trackingViewModel.ShouldDisplayCommercialInvoiceButton(_trackingDetailOutputModel))
            {
                _commercialInvoiceBtn.Enabled = true;
                _commercialInvoiceBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.white));
            }
            else
            {
                _commercialInvoiceBtn.Enabled = false;
                _commercialInvoiceBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.disableColor));
            }

            if (_trackingViewModel.ShouldDisplayManifestButton(_trackingDetailOutputModel))
            {
                _viewManifestBtn.Enabled = true;
                _viewManifestBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.white));
            }
            else
            {
                _viewManifestBtn.Enabled = false;
                _viewManifestBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.disableColor));
            }

            if (_trackingViewModel.ShouldDisplayExtDescriptionInvoiceButton(_trackingDetailOutputModel))
            {
                _extDescriptionBtn.Enabled = true;
                _extDescriptionBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.white));
            }
            else
            {
                _extDescriptionBtn.Enabled = false;
                _extDescriptionBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.disableColor));
            }

            if (_trackingViewModel.ShouldDisplayIndemnityBondButton(_trackingDetailOutputModel))
            {
                _indemnityBondBtn.Enabled = true;
                _indemnityBondBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.white));
            }
            else
            {
                _indemnityBondBtn.Enabled = false;
                _indemnityBondBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.disableColor));
            }
        }

        /// <summary>
        /// Draws a drawable into a new ARGB_8888 bitmap at its intrinsic size and wraps it as a
        /// marker icon. The drawable must report a positive intrinsic width and height, or
        /// CreateBitmap throws.
        /// </summary>
        private BitmapDescriptor GetMarkerIconFromDrawable(GradientDrawable drawable)
        {
            Canvas canvas = new Canvas();
            Bitmap bitmap = Bitmap.CreateBitmap(drawable.IntrinsicWidth, drawable.IntrinsicHeight, Bitmap.Config.Argb8888);
            canvas.SetBitmap(bitmap);
            drawable.SetBounds(0, 0, drawable.IntrinsicWidth, drawable.IntrinsicHeight);
            drawable.Draw(canvas);

            return BitmapDescriptorFactory.FromBitmap(bitmap);
        }

        /// <summary>
        /// Shows the returned document content in MainActivity's web view dialog; the two true
        /// flags are passed through as given.
        /// </summary>
        private void ShowDocumentWebViewDialogFragment(string content)
        {
            ((MainActivity)Activity).SetAndOpenDocumentWebViewDialogFragment(content, true, true);
        }

        /// <summary>
        /// Opens the collection options dialog for this shipment. The user can dismiss it, and
        /// OnBookCollectionAction receives the new schedule.
        /// </summary>
        private void ShowCollectionOptionsDialogFragment()
        {
            var collectionOptionsDialogFragment = Source.Views.Fragments.DialogFragments.CollectionOptionsDialogFragment.NewInstance(_trackingsHistoryData, OnBookCollectionAction);
            collectionOptionsDialogFragment.Cancelable = true;
            collectionOptionsDialogFragment.Show(Activity.SupportFragmentManager, "CollectionOptionsDialogFragment");
        }

        /// <summary>
        /// Stores the new scheduled value and refreshes only the date fields that show it, with no
        /// new detail fetch.
        /// </summary>
        private void OnBookCollectionAction(string scheduled)
        {
            _trackingsHistoryData.scheduled = scheduled;

            SetBookingScheduledDeliveryDateTimeData();
            SetShipmentCollectionDateTimeData();
        }

        /// <summary>
        /// Enables or disables the rebook-collection button and sets its text color to match.
        /// </summary>
        private void SetSendShipmentAgainBtnState(bool shouldEnable)
        {
            if (shouldEnable)
            {
                _rebookCollectionBtn.Enabled = true;
                _rebookCollectionBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.white));
            }
            else
            {
                _rebookCollectionBtn.Enabled = false;
                _rebookCollectionBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.disableColor));
            }
        }

        /// <summary>
        /// Enables or disables the void button. A successful void calls this with false so the
        /// shipment cannot be voided twice.
        /// </summary>
        private void SetVoidBtnState(bool shouldEnable)
        {
            if (shouldEnable)
            {
                _voidShipmentAgainBtn.Enabled = true;
                _voidShipmentAgainBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.white));
            }
            else
            {
                _voidShipmentAgainBtn.Enabled = false;
                _voidShipmentAgainBtn.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.disableColor));
            }
        }

        /// <summary>
        /// Label download. Without storage permission it asks with code 1 and stops; otherwise it
        /// saves the file under a folder at the external storage root, named by the last part of
        /// the URL.
        /// </summary>
        private void InitiateDownloaViewLabelPDFApiCall(string pdfURL)
        {
            if (!UtilityDroid.IsStoragePermissionGranted(Activity))
            {
                RequestPermissions(_permissionsStorage, StoragePermissionRequestId);
                return;
            }

            var storagePath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + Android.OS.Environment.DirectoryDownloads;
            string localPath = storagePath.ToString() + "/" + "ZalmeRex_Lable_" + _trackingsHistoryData.id.ToString() + ".pdf";

            string fileName = ApplicationUtility.GetFileNameFromURL(pdfURL);
            string pdfStoragePath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/ZalmeRex";

            Java.IO.File storageDir = new Java.IO.File(pdfStoragePath);
            if (storageDir != null)
            {
                // Creates the folder if it is missing, or if a file has the same name. Mkdir
                // creates one level, directly under the external storage root.
                if (!storageDir.Exists() || !storageDir.IsDirectory)
                    storageDir.Mkdir();
            }

            // Target path is the folder plus the file name taken from pdfURL.
            string localFilePath = storageDir.AbsolutePath + "/" + fileName;
            DownloadFile(pdfURL, localFilePath);
        }

        /// <summary>
        /// Explains why storage is needed. It is not cancelable, so the user must press a button;
        /// button type 0 asks for permission again with the original request code, and other
        /// buttons do nothing.
        /// </summary>
        private void ShowRequestStoragePermissionAlertDialog(int requestCode)
        {
            // No dialog when the fragment has no activity or the activity is finishing.
            if (Activity == null || (Activity != null && Activity.IsFinishing))
                return;

            CustomAlertDialog alertDialog = new CustomAlertDialog(Activity, ZalmeRexStringResource.RequestPermissionText, ZalmeRexStringResource.StoragePermissionRequiredMsg, ZalmeRexStringResource.OkayText, ZalmeRexStringResource.CancelText, true);
            alertDialog.SetCancelable(false);

            alertDialog.DialogBtnClick += (sender1, type) =>
            {
                if (type == 0)
                {
                    RequestPermissions(_permissionsStorage, requestCode);
                }
            };

            alertDialog.Show();
        }

        /// <summary>
        /// Geocodes the origin, then the destination, then draws both. The spinner is hidden only
        /// after both lookups return, and an exception from either is caught here and logged.
        /// </summary>
        private async void GetLocationCoordinatesFromLocationAddress(string fromAddress, string toAddress)
        {
            try
            {
                _mapProgress.Visibility = ViewStates.Visible;

                // The lookups run one after the other, so the destination lookup starts only after
                // the origin result arrives.
                _fromLocation = await GetFromLocationCoordinatesFromLocationAddress(fromAddress);
                _toLocation = await GetToLocationCoordinatesFromLocationAddress(toAddress);

                _mapProgress.Visibility = ViewStates.Gone;
                // If either location is null, building LatLng inside DrawOnMap throws, and
                // DrawOnMap's own catch logs it.
                DrawOnMap(_fromLocation, _toLocation);
            }
            catch (Exception e)
            {
                UtilityDroid.WriteLogD(Class.Name + "_GetLocationCoordinatesFromLocationAddress", !string.IsNullOrEmpty(e.Message) ? e.Message : "Exception while GetLocationCoordinatesFromLocationAddress");
            }
        }

        /// <summary>
        /// Runs the origin lookup on the thread pool with a 120 s cancellation. It replaces
        /// _cancellationTokenSource, so OnDestroy cancels this lookup while it is the latest one.
        /// </summary>
        private async Task<Xamarin.Essentials.Location> GetFromLocationCoordinatesFromLocationAddress(string address)
        {
            return await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                Xamarin.Essentials.Location location = await _trackingViewModel.GetCoordinatesFromLocationAddress(address, cancellationToken);
                return location;
            });
        }

        /// <summary>
        /// Destination lookup, identical to the origin one. Its token source replaces the origin
        /// one in the shared field.
        /// </summary>
        private async Task<Xamarin.Essentials.Location> GetToLocationCoordinatesFromLocationAddress(string address)
        {
            return await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                Xamarin.Essentials.Location location = await _trackingViewModel.GetCoordinatesFromLocationAddress(address, cancellationToken);
                return location;
            });
        }

        #endregion UI Manipulation Method

        #region Api Call Methods

        /// <summary>
        /// Fetches the detail model. The content is hidden while the request runs, and the response
        /// goes to ParseTrackingDetailResponse after the await. A successful void also calls this
        /// to refresh the screen.
        /// </summary>
        private async void GetTrackingDetailApiCall()
        {
            SetContentShown(false);

            ResponseDTO<TrackingDetailOutputModel> response = await Task.Run(async () =>
            {
                // Request built from the summary by the view model inside the task, so it reads
                // the summary as it is when the task runs.
                TrackingDetailInputModel inputData = _trackingViewModel.CreateGetTrackingDetailsApiCallRequest(_trackingsHistoryData);

                _cancellationTokenSource = new CancellationTokenSource();
                // 120000 ms, so the request is cancelled after 120 seconds if it has not finished.
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var responseDTO = await _trackingViewModel.GetTrackingDetailApiCall(inputData, cancellationToken);
                return responseDTO;
            });

            // After the await the method continues on the UI thread it started from, so the parse
            // method can touch views.
            ParseTrackingDetailResponse(response);
        }

        /// <summary>
        /// Sends the new watch state. The response is nested: the outer status covers the call, and
        /// the inner value's Message carries a refusal from the server.
        /// </summary>
        private async void UpdateWatchStatusApiCall(bool shouldAddToWatchList)
        {
            ShownProgress(true);

            ResponseDTO<ResponseDTO<string>> response = await Task.Run(async () =>
            {
                UpdateWatchStatusInputModel inputData = _trackingViewModel.CreateUpdateWatchStatusApiCallRequest(_trackingsHistoryData.id, _trackingsHistoryData.master_tracking_no, shouldAddToWatchList);

                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var responseDTO = await _trackingViewModel.UpdateWatchStatusApiCall(inputData, cancellationToken);
                return responseDTO;
            });

            ParseUpdateWatchStatusResponse(response, shouldAddToWatchList);
        }

        /// <summary>
        /// Asks the server to rebook this shipment id. On success the response has the order and
        /// the quote used to open the address screen.
        /// </summary>
        private async void RebookShipmentApiCall(int trackingId)
        {
            ShownProgress(true);

            ResponseDTO<RebookShipmentResDTO> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var responseDTO = await _trackingViewModel.RebookShipmentApiCall(trackingId, cancellationToken);
                return responseDTO;
            });

            ParseRebookShipmentResponse(response);
        }

        /// <summary>
        /// Asks for a return order for this shipment id. The returned order opens the address
        /// screen.
        /// </summary>
        private async void ReturnShipmentApiCall(int trackingId)
        {
            ShownProgress(true);

            ResponseDTO<Model.Customer.ShippingOrder.ShippingOrderModel.ShippingOrderModel> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var responseDTO = await _trackingViewModel.ReturnShipmentApiCall(trackingId, cancellationToken);
                return responseDTO;
            });

            ParseReturnShipmentResponse(response);
        }

        /// <summary>
        /// Checks the live status for this one tracking id before any collection is booked.
        /// </summary>
        private async void GetStatusApiCall()
        {
            ShownProgress(true);

            ResponseDTO<GetStatusOutputModel> response = await Task.Run(async () =>
            {
                // TrackingIds is a string, here holding just this shipment's id.
                GetStatusInputModel inputData = new GetStatusInputModel
                {
                    TrackingIds = _trackingsHistoryData.id.ToString()
                };

                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var responseDTO = await _trackingViewModel.GetStatusApiCall(inputData, cancellationToken);
                return responseDTO;
            });

            ParseGetStatusResponse(response);
        }

        /// <summary>
        /// Builds the void request from the summary and sends it. The parse method treats an outer
        /// Message of "1" as success.
        /// </summary>
        private async void VoidShipmentApiCall()
        {
            ShownProgress(true);

            ResponseDTO<ResponseDTO<string>> response = await Task.Run(async () =>
            {
                // service_id must have a value. A shipment_type whose text is "0" maps to false
                // and anything else to true; for example 0 → false and 1 → true.
                var inputData = _trackingViewModel.CreateVoidShipmentInputModel(_trackingsHistoryData.id, _trackingsHistoryData.service_id.Value, _trackingsHistoryData.carrier, _trackingsHistoryData.master_tracking_no,
                    _trackingsHistoryData.shipment_type.ToString().Equals("0") ? false : true);

                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var responseDTO = await _trackingViewModel.VoidShipmentApiCall(inputData, cancellationToken);
                return responseDTO;
            });

            ParseVoidShipmenResponse(response);
        }

        /// <summary>
        /// Requests label content by shipment and customer id; a successful string is shown in the
        /// document web view dialog.
        /// </summary>
        private async void ViewLabelApiCall(int id, int customerId)
        {
            ShownProgress(true);

            ResponseDTO<string> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var responseDTO = await _trackingViewModel.ViewLabelApiCall(id, customerId, cancellationToken);
                return responseDTO;
            });

            ParseViewLabelApiCallResponse(response);
        }

        /// <summary>
        /// Requests commercial invoice content for this shipment, shown in the web view dialog on
        /// success.
        /// </summary>
        private async void CommercialInvoiceApiCall(int id, bool isAttachment)
        {
            ShownProgress(true);

            ResponseDTO<string> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var responseDTO = await _trackingViewModel.CommercialInvoiceApiCall(id, isAttachment, cancellationToken);
                return responseDTO;
            });

            ParseCommercialInvoiceApiCallResponse(response);
        }

        /// <summary>
        /// Requests receipt content with the given flags, shown in the web view dialog on success.
        /// </summary>
        private async void GenerateReceiptApiCall(int id, int customerId, bool hidePrice, bool isAttachment, bool isWarrantyEnabled)
        {
            ShownProgress(true);

            ResponseDTO<string> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var responseDTO = await _trackingViewModel.GenerateReceiptApiCall(id, customerId, hidePrice, isAttachment, isWarrantyEnabled, cancellationToken);
                return responseDTO;
            });

            ParseGenerateReceiptApiCallResponse(response);
        }

        /// <summary>
        /// Requests manifest content. The null filters are passed through as they are.
        /// </summary>
        private async void EODManifestReportApiCall(int customerId, string serviceName, string serviceDate, string trackingId, string shipmentCompleted)
        {
            ShownProgress(true);

            ResponseDTO<string> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var responseDTO = await _trackingViewModel.EODManifestReportApiCall(customerId, serviceName, serviceDate, trackingId, shipmentCompleted, cancellationToken);
                return responseDTO;
            });

            ParseEODManifestReportApiCallResponse(response);
        }

        /// <summary>
        /// The view model saves the extended description to localFilePath. Data reports whether the
        /// file was written, and the path goes on to the parse method so it can open the file.
        /// </summary>
        private async void GetExtendedDescriptionApiCall(string trackingId, string localFilePath)
        {
            ShownProgress(true);

            ResponseDTO<bool> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var responseDTO = await _trackingViewModel.GetExtendedDescriptionApiCall(trackingId, localFilePath, cancellationToken);
                return responseDTO;
            });

            ParseGetExtendedDescriptionApiCallResponse(response, localFilePath);
        }

        /// <summary>
        /// Same as the extended description, for the indemnity bond file.
        /// </summary>
        private async void DownloadIndemnityBondApiCall(string trackingId, string localFilePath)
        {
            ShownProgress(true);

            ResponseDTO<bool> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var responseDTO = await _trackingViewModel.DownloadIndemnityBondApiCall(trackingId, localFilePath, cancellationToken);
                return responseDTO;
            });

            ParseDownloadIndemnityBondApiCallResponse(response, localFilePath);
        }

        /// <summary>
        /// Downloads fileUrl to localFilePath through the view model, after checking that the
        /// activity is still alive. Data reports whether the file was saved.
        /// </summary>
        private async void DownloadFile(string fileUrl, string localFilePath)
        {
            if (IsActivityNullOrFinishing())
                return;
            
            ShownProgress(true);

            ResponseDTO<bool> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var responseDTO = await _trackingViewModel.DownloadFile(fileUrl, localFilePath);
                return responseDTO;
            });

            ParseDownloadFileResponse(response, localFilePath);
        }

        #endregion Api Call Methods

        #region Api Call Response Parse Methods

        /// <summary>
        /// Handles the detail response. Error and no-data cases show an alert, success stores the
        /// model, and SetTrackingDetails runs in every case, so the screen is always painted from
        /// the summary.
        /// </summary>
        private void ParseTrackingDetailResponse(ResponseDTO<TrackingDetailOutputModel> response)
        {
            // Skips all UI work if the fragment has no activity or it is finishing by the time the
            // response arrives.
            if (IsActivityNullOrFinishing())
                return;

            // Shows the content again, hidden since GetTrackingDetailApiCall started.
            SetContentShown(true);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTrackingDetailErrorMsg);
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTrackingDetailNoDataMsg);
            }
            else
            {
                // The only place the detail model is assigned. The button predicates and the label
                // flow read it.
                _trackingDetailOutputModel = response.Data;
            }

            SetTrackingDetails();
        }

        /// <summary>
        /// Handles the watch response. Any of three failure forms sets the toggle back and stops;
        /// otherwise the local status is updated, and a watched-list caller is notified and the
        /// screen is closed.
        /// </summary>
        private void ParseUpdateWatchStatusResponse(ResponseDTO<ResponseDTO<string>> response, bool shouldAddToWatchList)
        {
            // Uses the base class check to stop before touching views once this fragment can no
            // longer show the result.
            if (!ShouldContinueWithSetDataOfFragment(typeof(TrackingDetailsFragment)))
                return;

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallUpdateWatchStatusErrorMsg);
                // Undoes the optimistic toggle. For example, the user checked it (true), the call
                // failed, so it is set back to false.
                _addToWatchListTB.Checked = !shouldAddToWatchList;
                return;
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallUpdateWatchStatusErrorMsg);
                _addToWatchListTB.Checked = !shouldAddToWatchList;
                return;
            }
            else if (response != null && response.Data != null && !string.IsNullOrEmpty(response.Data.Message))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, response.Data.Message);
                _addToWatchListTB.Checked = !shouldAddToWatchList;
                return;
            }

            // Stored only after success, so the Click handler's next comparison uses the confirmed
            // state.
            _trackingsHistoryData.watch_status = shouldAddToWatchList;

            // Only when opened from the watch list: the caller gets the updated summary and the
            // screen goes back, for example so the caller can update its list.
            if (_isWatchShipment)
            {
                _shipmentStatusChangeAction.Invoke(_trackingsHistoryData);
                Activity.OnBackPressed();
            }
        }

        /// <summary>
        /// Handles the rebook response. On success it moves the main tab indicator and opens the
        /// address screen with the returned order and quote.
        /// </summary>
        private void ParseRebookShipmentResponse(ResponseDTO<RebookShipmentResDTO> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(TrackingDetailsFragment)))
                return;

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallRebookShipmentErrorMsg);
                return;
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallRebookShipmentNoDataMsg);
                return;
            }

            ((MainActivity)Activity).SetIndicatorToProductTab();

            ShipmentAddressFragment shipmentAddressFragment = ShipmentAddressFragment.NewInstance(response.Data.ShippingOrderModel, response.Data.ShippingQuoteDTO, null, null, null, null, null);
            UtilityDroid.SetFragment(Activity.SupportFragmentManager, shipmentAddressFragment, shipmentAddressFragment.Class.Name, Class.Name, null, true, false);
        }

        /// <summary>
        /// Handles the return response. On success it opens the address screen with the returned
        /// order and no quote.
        /// </summary>
        private void ParseReturnShipmentResponse(ResponseDTO<ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel.ShippingOrderModel> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(TrackingDetailsFragment)))
                return;

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallReturnShipmentErrorMsg);
                return;
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallReturnShipmentNoDataMsg);
                return;
            }

            ((MainActivity)Activity).SetIndicatorToProductTab();

            ShipmentAddressFragment shipmentAddressFragment = ShipmentAddressFragment.NewInstance(response.Data, null, null, null, null, null, null);
            UtilityDroid.SetFragment(Activity.SupportFragmentManager, shipmentAddressFragment, shipmentAddressFragment.Class.Name, Class.Name, null, true, false);
        }

        /// <summary>
        /// Handles the status check. It shows an alert and stops when the check fails or has no
        /// data, or when the status shows the shipment can no longer be collected; otherwise it
        /// opens the collection options dialog.
        /// </summary>
        private void ParseGetStatusResponse(ResponseDTO<GetStatusOutputModel> response)
        {
            if(!ShouldContinueWithSetDataOfFragment(typeof(TrackingDetailsFragment)))
                return;

            ShownProgress(false);

            if(response != null && response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallBookingHistoryGetStatusErrorMsg);
                return;
            }
            else if(response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallBookingHistoryGetStatusErrorMsg);
                return;
            }

            string status = "", trackStatus = "";
            bool isVoided = false;
            // The view model turns the status data into a status string, a tracking status and a
            // voided flag.
            _trackingViewModel.HandleGetStatusApiCallResponse(response.Data, out status, out trackStatus, out isVoided);

            // EXCEPTION, IN TRANSIT, VOIDED, DELIVERED or the voided flag all block rebooking. A
            // status such as SCHEDULED passes through to the dialog.
            if (status.Equals("EXCEPTION") || status.Equals("IN TRANSIT") || status.Equals("VOIDED") || status.Equals("DELIVERED") || isVoided)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, ZalmeRexStringResource.ApiCallBookingHistoryGetStatusErrorMsg);
                return;
            }

            ShowCollectionOptionsDialogFragment();
        }

        /// <summary>
        /// Handles the void response. Progress is hidden on each path. An outer Message of "1"
        /// marks success; otherwise an inner result with IsSuccess false shows its own message, and
        /// anything else shows the generic error.
        /// </summary>
        private void ParseVoidShipmenResponse(ResponseDTO<ResponseDTO<string>> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(TrackingDetailsFragment)))
                return;

            if (response == null || (response != null && response.Status != ResponseStatus.Success))
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallVoidShipmentErrorMsg);
                return;
            }

            if (response != null)
            {
                // An inner refusal is checked only when the outer Message is not "1", so "1"
                // counts as success whatever the inner data says.
                if (string.IsNullOrEmpty(response.Message) || (response.Message != null && !response.Message.Equals("1")))
                {
                    if (response.Data != null)
                    {
                        if (!response.Data.IsSuccess)
                        {
                            ShownProgress(false);

                            var message = !string.IsNullOrEmpty(response.Data.Message) ? response.Data.Message : ZalmeRexStringResource.ApiCallVoidShipmentErrorMsg;
                            UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, message);
                            return;
                        }
                    }
                }
            }

            // Example: Message "1" → voided is set, rebook and void are disabled, details are
            // fetched again and the caller is notified. A null Message with inner IsSuccess true →
            // generic error.
            if (response.Message != null && response.Message.Equals("1"))
            {
                _trackingsHistoryData.voided = true;
                ShownProgress(false);
                SetSendShipmentAgainBtnState(false);
                SetVoidBtnState(false);
                // The new fetch brings fresh detail data and repaints the timeline and buttons for
                // the voided state.
                GetTrackingDetailApiCall();
                _shipmentStatusChangeAction.Invoke(_trackingsHistoryData);
            }
            else
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.ApiCallVoidShipmentErrorMsg);
            }
        }

        /// <summary>
        /// Handles the label content response; on success the string is shown in the document web
        /// view dialog.
        /// </summary>
        private void ParseViewLabelApiCallResponse(ResponseDTO<string> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(TrackingDetailsFragment)))
                return;

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallViewLabelErrorMsg);
                return;
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallViewLabelNoDataMsg);
                return;
            }

            ShowDocumentWebViewDialogFragment(response.Data);
        }

        /// <summary>
        /// Handles the commercial invoice response, with the same checks and display as the label
        /// content.
        /// </summary>
        private void ParseCommercialInvoiceApiCallResponse(ResponseDTO<string> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(TrackingDetailsFragment)))
                return;

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallCommercialInvoiceErrorMsg);
                return;
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallCommercialInvoiceNoDataMsg);
                return;
            }

            ShowDocumentWebViewDialogFragment(response.Data);
        }

        /// <summary>
        /// Handles the receipt response; on success the content is shown in the web view dialog.
        /// </summary>
        private void ParseGenerateReceiptApiCallResponse(ResponseDTO<string> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(TrackingDetailsFragment)))
                return;

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGenerateReceiptErrorMsg);
                return;
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGenerateReceiptNoDataMsg);
                return;
            }

            ShowDocumentWebViewDialogFragment(response.Data);
        }

        /// <summary>
        /// Handles the manifest response; on success the content is shown in the web view dialog.
        /// </summary>
        private void ParseEODManifestReportApiCallResponse(ResponseDTO<string> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(TrackingDetailsFragment)))
                return;

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallEODManifestErrorMsg);
                return;
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallEODManifestNoDataMsg);
                return;
            }

            ShowDocumentWebViewDialogFragment(response.Data);
        }

        /// <summary>
        /// Handles the extended description download. Data false means the file was not written and
        /// an alert is shown; true opens the saved file.
        /// </summary>
        private void ParseGetExtendedDescriptionApiCallResponse(ResponseDTO<bool> response, string localFilePath)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(TrackingDetailsFragment)))
                return;

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetExtendedDescriptionErrorMsg);
                return;
            }
            else if (response != null && !response.Data)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetExtendedDescriptionErrorMsg);
                return;
            }

            // The message passed to OpenFileIntent names the full saved path.
            string downloadMessage = "File Downloaded at " + localFilePath;
            UtilityDroid.OpenFileIntent(Activity, localFilePath, downloadMessage);
        }

        /// <summary>
        /// Handles the indemnity bond download in the same way, with its own error texts.
        /// </summary>
        private void ParseDownloadIndemnityBondApiCallResponse(ResponseDTO<bool> response, string localFilePath)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(TrackingDetailsFragment)))
                return;

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallPrintIndemnityBondErrorMsg);
                return;
            }
            else if (response != null && !response.Data)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallPrintIndemnityBondNoDataMsg);
                return;
            }

            string downloadMessage = "File Downloaded at " + localFilePath;
            UtilityDroid.OpenFileIntent(Activity, localFilePath, downloadMessage);
        }

        /// <summary>
        /// Handles the generic file download. Both failure forms show the same fixed error text and
        /// ignore any server message; on success the saved file is opened.
        /// </summary>
        private void ParseDownloadFileResponse(ResponseDTO<bool> response, string localPath)
        {
            if (IsActivityNullOrFinishing())
                return;

            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.ApiCallDownloadFileErrorMsg);
                return;
            }
            else if (response != null && !response.Data)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.ApiCallDownloadFileErrorMsg);
                return;
            }

            string downloadMessage = "File Downloaded at " + localPath;
            UtilityDroid.OpenFileIntent(Activity, localPath, downloadMessage);
        }

        #endregion Api Call Response Parse Methods
    }
}
