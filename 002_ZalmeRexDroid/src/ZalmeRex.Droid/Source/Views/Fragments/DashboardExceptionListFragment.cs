/*
 * Shows dashboard totals and a list of shipment exceptions, all taken from one DashboardGraphs
 * object that DashboardFragment hands in when it creates this page. The layout is inflated and its
 * views are found in OnCreateView, and OnActivityCreated then fills the counts and binds the list.
 * Ticking a row's status box sends a status update on a background task. Only after the reply
 * comes back is the row marked or unmarked in the adapter. Tapping a tracking number opens
 * MainActivity's tracking details dialog, and the parent pager calls ChangeMargin to animate this
 * page's card margins.
 */
using System;
using System.Collections.Generic;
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
using ZalmeRex.Model.Common;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class DashboardExceptionListFragment : ProgressFragment
    {
        #region Variables
        /// <summary>
        /// Inflated in OnCreateView but shown only in OnActivityCreated, when it is passed to
        /// SetContentView.
        /// </summary>
        private View _contentView;
        private Context _context;

        private CardView _cardView;
        private TextView _deliveredValueTV;
        private TextView _inTransitValueTV;
        private TextView _exceptionsValueTV;
        private TextView _selectDeselectAllStatusCBTV;
        private RecyclerView _exceptionListInfoRV;
        private ExceptionListRVAdapter _exceptionListRVAdapter;

        /// <summary>
        /// Set only by NewInstance; when it is null the counts are blank and no adapter is ever
        /// bound to the list.
        /// </summary>
        private DashboardGraphs _dashboardGraphs;
        /// <summary>
        /// Each status update creates a new source here, so OnDestroy can cancel only the most
        /// recent request.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        private DashboardViewModel _dashboardViewModel;

        #endregion

        #region Constructor
        public DashboardExceptionListFragment() { }

        /// <summary>
        /// The graphs object is stored in a field and not in the fragment's arguments, so it exists
        /// only on the instance this method returns.
        /// </summary>
        public static DashboardExceptionListFragment NewInstance(DashboardGraphs dashboardGraphs)
        {
            var fragment = new DashboardExceptionListFragment();
            fragment._dashboardGraphs = dashboardGraphs;
            return fragment;
        }
        #endregion

        #region Overridden methods
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Returns the base class's view, and the inflated layout is handed to it later in
        /// OnActivityCreated; Initialization must run here because every later step reads the
        /// fields it sets.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.fragment_dashboard_exceptionlist, container, false);
            Initialization(_contentView);
            InitializeListeners();

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.NoDataFound));
            SetContentShown(true);
            SetContentEmpty(false);

            UtilityDroid.HideSoftKeyboard(Activity);

            // Starts the card with zero margin because this is the first page; DashboardFragment
            // changes the margins afterwards as pages are selected.
            ChangeMargin(0);
            SetData();
            SetExceptionListApapter();
        }

        public override void OnDestroy()
        {
            _cancellationTokenSource?.Cancel();
            base.OnDestroy();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Uses the hosting activity as the context and takes the view model from the Ninject
        /// container. It then looks up each view in the inflated root.
        /// </summary>
        private void Initialization(View rootView)
        {
            _context = Activity;
            _dashboardViewModel = ZalmeRexApp.Container.Get<DashboardViewModel>();

            _cardView = rootView.FindViewById<CardView>(Resource.Id.cardView);
            _deliveredValueTV = rootView.FindViewById<TextView>(Resource.Id.deliveredValueTV);
            _inTransitValueTV = rootView.FindViewById<TextView>(Resource.Id.inTransitValueTV);
            _exceptionsValueTV = rootView.FindViewById<TextView>(Resource.Id.exceptionsValueTV);

            _selectDeselectAllStatusCBTV = rootView.FindViewById<TextView>(Resource.Id.selectDeselectAllStatusCB);
            _selectDeselectAllStatusCBTV.Text = ZalmeRexStringResource.FontIconRightTick;

            _exceptionListInfoRV = rootView.FindViewById<RecyclerView>(Resource.Id.exceptionistinfoRV);

            var mLayoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _exceptionListInfoRV.SetLayoutManager(mLayoutManager);
            _exceptionListInfoRV.SetItemAnimator(new DefaultItemAnimator());

            // Draws the cobalt blue line between rows, in the same direction as the linear layout
            // manager.
            var itemDecoration = new DividerItemDecoration(_exceptionListInfoRV.Context, mLayoutManager.Orientation);
            itemDecoration.SetDrawable(ContextCompat.GetDrawable(Activity, Resource.Drawable.cobalt_blue_line));
            _exceptionListInfoRV.AddItemDecoration(itemDecoration);
        }

        private void InitializeListeners() { }
        #endregion

        #region Custom methods
        /// <summary>
        /// Animates the card's top and bottom margins for 50 ms through AnimatorUpdateListener; the
        /// pager passes 0 for the selected page and a fixed margin for the others.
        /// </summary>
        public void ChangeMargin(int value)
        {
            var viewSize = Android.Animation.ValueAnimator.OfInt(value);
            viewSize.SetDuration(50);
            viewSize.AddUpdateListener(new AnimatorUpdateListener(_cardView));
            viewSize.Start();
        }

        /// <summary>
        /// Counts are turned into text with ToString, so a DeliveredCount of 12 shows "12"; without
        /// graphs data all three fields are cleared to empty strings.
        /// </summary>
        private void SetData()
        {
            _deliveredValueTV.Text = _dashboardGraphs != null ? _dashboardGraphs.DeliveredCount.ToString() : "";
            _inTransitValueTV.Text = _dashboardGraphs != null ? _dashboardGraphs.InTransitCount.ToString() : "";
            _exceptionsValueTV.Text = _dashboardGraphs != null ? _dashboardGraphs.ExceptionCount.ToString() : "";
        }

        /// <summary>
        /// The first call creates the adapter and subscribes its three events. Later calls reuse
        /// that adapter and only refresh its items, so each handler stays attached once.
        /// </summary>
        public void SetExceptionListApapter()
        {
            if (_dashboardGraphs == null)
                return;

            if (_dashboardGraphs.ExceptionList == null)
            {
                // A null list is replaced by an empty one on the shared graphs object itself, so
                // the adapter and the click handlers below index the same list.
                _dashboardGraphs.ExceptionList = new List<ExceptionsDetails>();
            }

            if (_exceptionListRVAdapter == null)
            {
                _exceptionListRVAdapter = new ExceptionListRVAdapter(Activity, _dashboardGraphs.ExceptionList);
                _exceptionListInfoRV.SetAdapter(_exceptionListRVAdapter);
                _exceptionListRVAdapter.ItemClick += OnExceptionListRVItemClick;
                _exceptionListRVAdapter.TrackingNumberClick += OnTrackingNumberClick;
                _exceptionListRVAdapter.StatusCBClick += StatusCBClick;
            }
            else
            {
                // Re-binds the existing adapter, gives it the current list and redraws every row.
                _exceptionListInfoRV.SetAdapter(_exceptionListRVAdapter);
                _exceptionListRVAdapter.SetItems(_dashboardGraphs.ExceptionList);
                _exceptionListRVAdapter.NotifyDataSetChanged();
            }
        }

        private void OnExceptionListRVItemClick(object sender, int position)
        {

        }

        /// <summary>
        /// Takes the row from the graphs list by adapter position and opens the details dialog with
        /// its tracking id and carrier; the cast requires the host to be MainActivity.
        /// </summary>
        private void OnTrackingNumberClick(object sender, int position)
        {
            if (_dashboardGraphs == null)
                return;

            ExceptionsDetails exceptionsDetails = _dashboardGraphs.ExceptionList[position];

            ((MainActivity)Activity).ShowTrackingDetailsDialogFragment(exceptionsDetails.TrackingId, exceptionsDetails.Carrier);
        }

        /// <summary>
        /// Reads the tracking id from the adapter's current items at the ticked position, then
        /// passes the new checked state and the position on to the API call.
        /// </summary>
        private void StatusCBClick(int position, bool status)
        {
            UpdateTrackingHistoryStatusApiCall(_exceptionListRVAdapter.GetItems()[position].TrackingId, status, position);
        }

        /// <summary>
        /// Shows progress, builds the request and awaits the view model call on a pool thread.
        /// Because of the await, the response is handled back on the calling context.
        /// </summary>
        private async void UpdateTrackingHistoryStatusApiCall(int trackingId, bool status, int itemPosition)
        {
            ShownProgress(true);
            ResponseDTO<bool> apiCallResponse = await Task.Run(async () =>
            {
                var trackingHistoryStatus = _dashboardViewModel.CreateUpdateTrackingStatusApiCallRequest(trackingId, status);

                // 120000 ms is two minutes; after that the token cancels the request by itself,
                // and OnDestroy can cancel it sooner.
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;

                var response = await _dashboardViewModel.UpdateTrackingHistoryStatusApiCall(trackingHistoryStatus, cancellationToken);
                return response;
            });

            ParseUpdateTrackingHistoryStatusResponse(apiCallResponse, itemPosition, status);
        }

        /// <summary>
        /// Hides progress first. A non-success status gives an error dialog and a false Data gives
        /// an alert dialog, each using the server message or a default text when it is empty; only
        /// if neither applies is the row's selection changed.
        /// </summary>
        private void ParseUpdateTrackingHistoryStatusResponse(ResponseDTO<bool> response, int itemPosition, bool status)
        {
            ShownProgress(false);

            if (response != null && 
                response.Status != ResponseStatus.Success) 
            {
                UtilityDroid.ShowAlertDialog(Activity, 
                                             ZalmeRexStringResource.ErrorText,
                                             !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallUpdateTrackingHistoryStatusErrorMsg); 
                return;
            }
            else if (response != null && !response.Data) 
            {
                UtilityDroid.ShowAlertDialog(Activity, 
                                             ZalmeRexStringResource.AlertText,
                                             !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallUpdateTrackingHistoryStatusErrorMsg);
                return;
            }

            // Selection follows the value that was sent: true marks the row selected in the
            // adapter and false removes it.
            if (status)
            {
                _exceptionListRVAdapter.SetSelectedItem(itemPosition);
            }
            else
            {
                _exceptionListRVAdapter.RemoveSelectedItem(itemPosition);
            }
        }
        #endregion

        #region Inner classes
        /// <summary>
        /// Applies each animated integer value as the card's top and bottom margin.
        /// </summary>
        class AnimatorUpdateListener : Java.Lang.Object, Android.Animation.ValueAnimator.IAnimatorUpdateListener
        {
            private CardView _view;

            public AnimatorUpdateListener(CardView view)
            {
                _view = view;
            }

            public void OnAnimationUpdate(Android.Animation.ValueAnimator animation)
            {
                // The cast requires the card's parent to be a RelativeLayout; assigning the
                // parameters back is what makes the new margins take effect in the layout.
                var layoutParams = (RelativeLayout.LayoutParams) _view.LayoutParameters;
                layoutParams.SetMargins(0, (int) animation.AnimatedValue, 0, (int) animation.AnimatedValue);
                _view.LayoutParameters = layoutParams;
            }
        }
        #endregion
    }
}
