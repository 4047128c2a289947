/*
 * Shows a shipment's delivery history by chaining three network calls, each started from the parse
 * method of the one before it: proof-of-delivery details, then a check that the tracking exists,
 * then the tracking status. Each call runs the view-model request on a thread-pool task with its
 * own two-minute cancellation token, then parses the result back on the calling context. Every
 * parse step first asks ShouldContinueWithSetDataOfFragment and stops if it says no. On a failed
 * step, the progress fragment's empty view shows the server message or a default one. On success,
 * the last step fills the delivered-to and signed-by texts, the signature image and the activity
 * list. The fields pass data between the steps: _trackingsHistoryData supplies the first request's
 * id, and _trackingPOD supplies the later requests.
 */
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Ninject;
using System;
using System.Linq;
using System.Threading;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments {
    /// <summary>
    /// Relies on the inherited ProgressFragment members (SetContentView, SetContentShown,
    /// SetContentEmpty, SetEmptyText, ShownProgress) to switch between the loading state, the
    /// content and the message text.
    /// </summary>
    public class ShipmentHistoryFragment : ProgressFragment {
        View _contentView;
        Android.Content.Context _context;

        //Controls
        TextView _deliveredToTV;
        TextView _signedByTV;
        ImageView _signatureImgView;
        TextView _activitiesNotFoundTV;
        RecyclerView _shipmentHistoryRV;

        //Adapter
        ShipmentHistoryRVAdapter _shipmentHistoryRVAdapter;

        // View Model
        TrackingViewModel _trackingViewModel;
        /// <summary>
        /// Each API method replaces this source with a new one, so OnDestroy cancels only the
        /// source of the most recently started call.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;

        //Global
        TrackingsHistoryData _trackingsHistoryData;
        /// <summary>
        /// Taken from the first response's Data; its trackingId, serviceId, carrier and
        /// trackingNumber build the requests for the existence check and the status call, so it
        /// must be set before IsTrackingExistApiCall runs.
        /// </summary>
        DortaRen.Admin.TrackingPOD _trackingPOD;
        ZalmeRex.Model.Customer.BookingHistory.TrackingStatusOutputModel _trackingStatusOutputModel;

        /// <summary>
        /// The history data lives in a field, not in the arguments bundle, so only an instance made
        /// by NewInstance has it.
        /// </summary>
        public ShipmentHistoryFragment() { }
        public static ShipmentHistoryFragment NewInstance(TrackingsHistoryData trackingsHistoryData) {
            ShipmentHistoryFragment shipmentHistoryFragment = new ShipmentHistoryFragment();
            // GetTrackingPODDetailsApiCall reads the id of this object when the fragment's
            // activity is created.
            shipmentHistoryFragment._trackingsHistoryData = trackingsHistoryData;
            return shipmentHistoryFragment;
        }
        /// <summary>
        /// Called from OnCreateView, so every control and the view model exist before
        /// OnActivityCreated starts the first API call; the view model is resolved from the app's
        /// Ninject container.
        /// </summary>
        void Initialization(View rootView) {

            _context = Activity;
            _trackingViewModel = ZalmeRexApp.Container.Get<TrackingViewModel>();

            // Init Controls
            _deliveredToTV = rootView.FindViewById<TextView>(Resource.Id.txtDeliveredToContent);
            _signedByTV = rootView.FindViewById<TextView>(Resource.Id.txtSignedByContent);
            _signatureImgView = rootView.FindViewById<ImageView>(Resource.Id.imgVSignature);
            _activitiesNotFoundTV = rootView.FindViewById<TextView>(Resource.Id.txtActivitiesNotFound);
            // Stays hidden until ParseTrackingDetailResponse finds that the status has no
            // activities.
            _activitiesNotFoundTV.Visibility = ViewStates.Gone;

            // RecyclerView
            _shipmentHistoryRV = rootView.FindViewById<RecyclerView>(Resource.Id.rVShipmentHistory);
            LinearLayoutManager layoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _shipmentHistoryRV.SetLayoutManager(layoutManager);
            _shipmentHistoryRV.SetItemAnimator(new DefaultItemAnimator());
            // The decoration gets the shipment history line drawable from the mipmap resources.
            ShipmentHistoryRVItemDecoration decoration = new ShipmentHistoryRVItemDecoration(Activity, ContextCompat.GetDrawable(Activity, Resource.Mipmap.shipment_history_line_m_and_tablet));
            _shipmentHistoryRV.AddItemDecoration(decoration);
        }

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The inflated layout is only kept in _contentView; the returned view is the base class's,
        /// and the content is attached later through SetContentView in OnActivityCreated.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            _contentView = inflater.Inflate(Resource.Layout.fragment_shipment_history, container, false);
            Initialization(_contentView);
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
        /// <summary>
        /// Order matters: the content view is attached and the loading text set before SetTitle
        /// touches the host toolbar, and the first API call starts last, once every control is
        /// ready.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState) {
            base.OnActivityCreated(savedInstanceState);
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.general_progress_loading_text));
            SetContentShown(true);
            SetContentEmpty(false);
            SetTitle();
            UtilityDroid.HideSoftKeyboard(Activity);
            GetTrackingPODDetailsApiCall();
        }
        /// <summary>
        /// Cancelling the pending request's token stops a call that is still waiting once the
        /// fragment is destroyed.
        /// </summary>
        public override void OnDestroy() {
            if(_cancellationTokenSource != null) {
                _cancellationTokenSource.Cancel();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Casts the host to MainActivity, so it throws InvalidCastException if the fragment is
        /// hosted by any other activity.
        /// </summary>
        public void SetTitle() {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.ShipmentHistoryScreenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.screen_title_button_back_arrow), Resources.GetString(Resource.String.screen_title_button_back_text));
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRexStringResource.FontIconLocationHolo);
        }


        //Methods
        void SetShipmentData() {
            // For example, DeliveredTo "Front desk" gives the label, a colon, a line break and
            // "Front desk"; if either nested detail is null or the value is empty, the label is
            // followed by an empty line.
            _deliveredToTV.Text = ZalmeRexStringResource.ShipmentDeliveredToText + ":\r\n" + (_trackingStatusOutputModel.TrackStatusDetail != null
                                                                                                && _trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail != null
                                                                                                && !string.IsNullOrEmpty(_trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail.DeliveredTo) ? _trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail.DeliveredTo : "");
            _signedByTV.Text = ZalmeRexStringResource.ShipmentSignedByText + ":\r\n" + (_trackingStatusOutputModel.TrackStatusDetail != null
                                                                                            && _trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail != null
                                                                                            && !string.IsNullOrEmpty(_trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail.SignedBy) ? _trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail.SignedBy : "");
            // The signature shows only when both nested detail levels exist and ShowSignature is
            // true; with an empty URL the view is made visible but nothing is loaded into it.
            if (_trackingStatusOutputModel.TrackStatusDetail != null && _trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail != null && _trackingStatusOutputModel.TrackStatusDetail.ShowSignature) {
                _signatureImgView.Visibility = ViewStates.Visible;
                if (!string.IsNullOrEmpty(_trackingStatusOutputModel.TrackStatusDetail.SignatureImageURL)) {
                    // The URL is cast to Java.Lang.Object for the Glide binding's Load, which
                    // loads the image into the view.
                    Glide.With(Activity).Load((Java.Lang.Object)_trackingStatusOutputModel.TrackStatusDetail.SignatureImageURL).Into(_signatureImgView);
                }
            } else {
                _signatureImgView.Visibility = ViewStates.Gone;
            }
        }
        #region Adapter Methods
        /// <summary>
        /// The first call creates the adapter and subscribes the click handler; later calls reuse
        /// it and only swap the items, so the handler is attached once. A null list becomes an
        /// empty one.
        /// </summary>
        void SetShipmentHistoryRVApapter(System.Collections.Generic.List<Model.Utility.TrackingItem> items) {
            if (items == null) {
                items = new System.Collections.Generic.List<Model.Utility.TrackingItem>();
            }
            if (_shipmentHistoryRVAdapter == null) {
                _shipmentHistoryRVAdapter = new ShipmentHistoryRVAdapter(Activity, items);
                _shipmentHistoryRV.SetAdapter(_shipmentHistoryRVAdapter);
                _shipmentHistoryRVAdapter.ItemClick += OnShipmentHistoryRVItemClick;
            } else {
                _shipmentHistoryRVAdapter.SetItems(items);
                _shipmentHistoryRVAdapter.NotifyDataSetChanged();
            }
        }
        void OnShipmentHistoryRVItemClick(object sender, int position) {
        }
        #endregion
        #region API Calls
        /// <summary>
        /// First link of the chain. Task.Run moves the request off the UI thread, and the await
        /// resumes on the captured context, so the parse method can update views.
        /// </summary>
        async void GetTrackingPODDetailsApiCall() {
            ShownProgress(true);
            ResponseDTO<DortaRen.Admin.TrackingPOD> response = await System.Threading.Tasks.Task.Run(async () => {
                _cancellationTokenSource = new CancellationTokenSource();
                // 120000 ms is two minutes; the token is cancelled then, or earlier by OnDestroy.
                _cancellationTokenSource.CancelAfter(120000); // in ms
                CancellationToken ct = _cancellationTokenSource.Token;
                // The id comes from the history data passed to NewInstance.
                ResponseDTO<DortaRen.Admin.TrackingPOD> result = await _trackingViewModel.GetTrackingPODDetailsApiCall(_trackingsHistoryData.id, ct);
                return result;
            });
            ParseGetTrackingPODResponse(response);
        }
        /// <summary>
        /// Second link: builds the request from _trackingPOD. Only the outer Status and Message of
        /// the nested response are inspected; the inner ResponseDTO is never read.
        /// </summary>
        async void IsTrackingExistApiCall() {
            ShownProgress(true);
            ResponseDTO<ResponseDTO<string>> response = await System.Threading.Tasks.Task.Run(async () => {
                ZalmeRex.Model.Customer.BookingHistory.TrackingStatusInputModel req = _trackingViewModel.CreateGetTrackingStatusApiCallRequest(
                                                                            _trackingPOD.trackingId,
                                                                            _trackingPOD.serviceId,
                                                                            _trackingPOD.carrier,
                                                                            _trackingPOD.trackingNumber);
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000); // in ms
                CancellationToken ct = _cancellationTokenSource.Token;
                ResponseDTO<ResponseDTO<string>> result = await _trackingViewModel.IsTrackingExistApiCall(req, ct);
                return result;
            });
            ParseIsTrackingExistResponse(response);
        }
        /// <summary>
        /// Third link: uses the same request builder and _trackingPOD fields as the existence
        /// check, then hands off to ParseTrackingDetailResponse.
        /// </summary>
        async void GetTrackingStatusApiCall() {
            ShownProgress(true);
            ResponseDTO<ZalmeRex.Model.Customer.BookingHistory.TrackingStatusOutputModel> response = await System.Threading.Tasks.Task.Run(async () => {
                ZalmeRex.Model.Customer.BookingHistory.TrackingStatusInputModel req = _trackingViewModel.CreateGetTrackingStatusApiCallRequest(
                                                                            _trackingPOD.trackingId,
                                                                            _trackingPOD.serviceId,
                                                                            _trackingPOD.carrier,
                                                                            _trackingPOD.trackingNumber);
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000); // in ms
                CancellationToken ct = _cancellationTokenSource.Token;
                ResponseDTO<ZalmeRex.Model.Customer.BookingHistory.TrackingStatusOutputModel> result = await _trackingViewModel.GetTrackingStatusApiCall(req, ct);
                return result;
            });
            ParseTrackingDetailResponse(response);
        }
        #endregion
        #region API Response Parse Methods
        /// <summary>
        /// A null response or a non-Success status shows the response message if there is one,
        /// otherwise the default POD error, with the empty view pushed below the toolbar's height.
        /// </summary>
        void ParseGetTrackingPODResponse(ResponseDTO<DortaRen.Admin.TrackingPOD> response) {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentHistoryFragment))) {
                return;
            }
            // API Failure check
            if (response == null || response.Status != ResponseStatus.Success) {
                ShownProgress(false);
                ShownProgress(false);
                SetContentShown(true);
                SetEmptyText(!string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTrackingPODErrorMsg);
                SetContentEmpty(true);
                SetEmptyViewMargin(0, UtilityDroid.CalculateToolBarHeight(Activity.ApplicationContext), 0, 0);
                return;
            }
            // Message Contains Error Check
            if (response != null && !string.IsNullOrEmpty(response.Message) && !response.Message.Equals("1")) {
                ShownProgress(false);
                ShownProgress(false);
                SetContentShown(true);
                SetEmptyText(!string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTrackingPODNoDataMsg);
                SetEmptyViewMargin(0, UtilityDroid.CalculateToolBarHeight(Activity.ApplicationContext), 0, 0);
                return;
            }
            // Progress stays shown here because the next call continues the chain.
            _trackingPOD = response.Data;
            IsTrackingExistApiCall();
        }
        /// <summary>
        /// Same two checks as the first step; passing both starts the status call.
        /// </summary>
        void ParseIsTrackingExistResponse(ResponseDTO<ResponseDTO<string>> response) {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentHistoryFragment))) {
                return;
            }
            // API Failure check
            if (response == null || response.Status != ResponseStatus.Success) {
                ShownProgress(false);
                SetContentShown(true);
                SetEmptyText(!string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallIsTrackingExistErrorMsg);
                SetContentEmpty(true);
                SetEmptyViewMargin(0, UtilityDroid.CalculateToolBarHeight(Activity.ApplicationContext), 0, 0);
                return;
            }
            // Message Contains Error Check
            if (response != null && !string.IsNullOrEmpty(response.Message) && !response.Message.Equals("1")) {
                ShownProgress(false);
                SetContentShown(true);
                SetEmptyText(response.Message);
                SetContentEmpty(true);
                SetEmptyViewMargin(0, UtilityDroid.CalculateToolBarHeight(Activity.ApplicationContext), 0, 0);
                return;
            }
            GetTrackingStatusApiCall();
        }
        void ParseTrackingDetailResponse(ResponseDTO<ZalmeRex.Model.Customer.BookingHistory.TrackingStatusOutputModel> response) {
            if (!ShouldContinueWithSetDataOfFragment(typeof(ShipmentHistoryFragment))) {
                return;
            }
            // This is the last link, so progress is hidden before any branch is chosen.
            ShownProgress(false);
            // API Failure check
            if (response == null || response.Status != ResponseStatus.Success) {
                SetContentShown(true);
                SetEmptyText(!string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTrackingStatusErrorMsg);
                SetContentEmpty(true);
                SetEmptyViewMargin(0, UtilityDroid.CalculateToolBarHeight(Activity.ApplicationContext), 0, 0);
                return;
            }
            // A Success response without Data shows the server message or the default no-data
            // text.
            if (response != null && response.Data == null) {
                SetContentShown(true);
                SetEmptyText(!string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTrackingStatusNoDataMsg);
                SetContentEmpty(true);
                SetEmptyViewMargin(0, UtilityDroid.CalculateToolBarHeight(Activity.ApplicationContext), 0, 0);
                return;
            }
            _trackingStatusOutputModel = response.Data;
            // The activity list is read only when both nested detail levels exist; otherwise it is
            // null and the not-found label is shown.
            System.Collections.Generic.IList<ZalmeRex.Model.Common.TrackStatusDetail.TrackStatusDetail.ActivityDetail> activityDetails = _trackingStatusOutputModel.TrackStatusDetail != null && _trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail != null ? _trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail.ActivityDetails : null;
            if (activityDetails != null && activityDetails.Count > 0) {
                _shipmentHistoryRV.Visibility = ViewStates.Visible;
                _activitiesNotFoundTV.Visibility = ViewStates.Gone;
                //bind data
                System.Collections.Generic.List<Model.Utility.TrackingItem> items = _trackingViewModel.InitTrackingStatusItems(activityDetails.ToList<ZalmeRex.Model.Common.TrackStatusDetail.TrackStatusDetail.ActivityDetail>());
                SetShipmentHistoryRVApapter(items);
            } else {
                _shipmentHistoryRV.Visibility = ViewStates.Gone;
                _activitiesNotFoundTV.Visibility = ViewStates.Visible;
                _activitiesNotFoundTV.Text = ZalmeRexStringResource.ShipmentActivitiesInfoNotAvailable;
            }
            // Runs after either list branch, when _trackingStatusOutputModel has just been set to
            // non-null Data.
            SetShipmentData();
        }
        #endregion
    }
}
