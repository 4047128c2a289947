/*
 * Shows the dashboard breakdown of shipments per carrier: a pie chart of PiReportList and, for the
 * selected slice, the carrier logo, its share as a percentage, and a list of the matching
 * shipments. The graphs come in through NewInstance and are held in a field. The view model from
 * the container supplies the chart colours and filters the shipments for a slice.
 * OnActivityCreated fills the pie and selects slice 0 itself; later slice taps go through
 * OnPieCharttemClick, which reuses one recycler adapter. ChangeMargin animates the card's vertical
 * margins.
 */
using Android.Animation;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Model.Common;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class DashboardCarriersFragment : ProgressFragment
    {
        #region === Class Members ===

        #region --- Data ---

        private View _contentView;
        private Context _context;

        private CardView _cardView;

        private ImageView _carrierLogoImgView;

        private TextView _percentageValueTV;

        private PieChartView _pieChartView;
        
        private RecyclerView _carrierInfoRV = null;

        private CarrierInfoRVAdapter _carrierInfoRVAdapter = null;

        #endregion

        #region --- Model View ---

        private DashboardGraphs _dashboardGraphs = null;

        private DashboardViewModel _dashboardViewModel = null;

        #endregion

        #endregion

        #region === Constructors ===

        public DashboardCarriersFragment()
        {
        }

        #endregion

        #region === Functions ===

        public static DashboardCarriersFragment NewInstance(DashboardGraphs dashboardGraphs)
        {
            var dashboardCarriersFragment = new DashboardCarriersFragment();
            dashboardCarriersFragment._dashboardGraphs = dashboardGraphs;

            return dashboardCarriersFragment;
        }

        private void Initialization(View rootView)
        {
            _context = Activity;

            _dashboardViewModel = ZalmeRexApp.Container.Get<DashboardViewModel>();
            _cardView = rootView.FindViewById<CardView>(Resource.Id.servicePercentageCardView);
            _carrierLogoImgView = rootView.FindViewById<ImageView>(Resource.Id.carrierLogoIV);
            _percentageValueTV = rootView.FindViewById<TextView>(Resource.Id.percentageValueTV);

            _pieChartView = rootView.FindViewById<PieChartView>(Resource.Id.dashboardPieChartView);
            // The handler uses the position it receives as an index into PiReportList.
            _pieChartView.ItemClickAction += OnPieCharttemClick;

            _carrierInfoRV = rootView.FindViewById<RecyclerView>(Resource.Id.carrierInfoRecyclerView);
            // The layout manager is built with the application context rather than the activity.
            var mLayoutManager = new LinearLayoutManager(((Context)this.Activity).ApplicationContext);
            _carrierInfoRV.SetLayoutManager(mLayoutManager);
            _carrierInfoRV.SetItemAnimator(new DefaultItemAnimator());
        }

        private void InitializeListeners()
        {
        }

        #endregion

        #region === Life Cycle ===

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.dashboardcarriers_fragment, container, false);

            Initialization(_contentView);

            InitializeListeners();

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            SetContentView(_contentView);

            SetEmptyText(_context.GetString(Resource.String.address_select_empty_text));
            SetContentShown(true);
            SetContentEmpty(false);

            UtilityDroid.HideSoftKeyboard(Activity);

            // Null graphs give the chart an empty list; the colours come from the view model.
            _pieChartView.SetItems(_dashboardGraphs != null ? _dashboardGraphs.PiReportList : new List<GraphMaker>(), _dashboardViewModel.GetBarChartColors());

            // Selecting slice 0 fills the logo, percentage and list on first display; with no data
            // the handler returns without doing anything.
            OnPieCharttemClick(0);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        #endregion

        #region === UI ===

        public void ChangeMargin(int value)
        {
            // Runs a 50 ms int animation; each frame applies the current value as both the top and
            // bottom margin of the card, ending at the given value.
            var animator = ValueAnimator.OfInt(value);
            animator.SetDuration(50);
            animator.AddUpdateListener(new AnimatorUpdateListener(_cardView));
            animator.Start();
        }

        #endregion

        #region === Logic ===

        private void SetCarrierInfoRecyclerViewAdapter(List<GraphMaker> shipmentsByServiceTypeList, GraphMaker serviceTypeInfoItem)
        {
            // The first call creates and attaches the adapter; later calls refill the same adapter
            // and notify it, so the RecyclerView keeps one adapter.
            if (_carrierInfoRVAdapter == null)
            {
                _carrierInfoRVAdapter = new CarrierInfoRVAdapter(Activity, shipmentsByServiceTypeList, serviceTypeInfoItem);
                _carrierInfoRV.SetAdapter(_carrierInfoRVAdapter);
            }
            else
            {
                _carrierInfoRVAdapter.SetItems(shipmentsByServiceTypeList, serviceTypeInfoItem);
                _carrierInfoRVAdapter.NotifyDataSetChanged();
            }
        }

        #endregion

        #region === Events ===

        private void OnPieCharttemClick(int position)
        {
            // Covers null graphs, a null list and an empty list. The position itself is not
            // range-checked, so callers must pass an index within the list.
            if (_dashboardGraphs == null || (_dashboardGraphs != null && _dashboardGraphs.PiReportList == null)
              || (_dashboardGraphs != null && _dashboardGraphs.PiReportList != null && _dashboardGraphs.PiReportList.Count == 0))
            {
                return;
            }

            var resId = UtilityDroid.GetServiceCompanyLogoResId(_dashboardGraphs.PiReportList[position].ServiceProvider);
            // A lookup result of -1 means the provider has no logo of its own, so the generic
            // all-carriers logo is shown.
            _carrierLogoImgView.SetImageResource(resId == -1 ? Resource.Drawable.logo_all_carriers : resId);

            // Example: ShipmentDetails of 3, 1 and 4 sum to 8; slice 0 gives 3 / 8 * 100 = 37.5,
            // shown as "37.5%". The double cast keeps the fraction, and 1 of 3 would round to
            // 33.33.
            var totalPercentSum = _dashboardGraphs.PiReportList.Sum(g => g.ShipmentDetails);
            var percentage = ((double)_dashboardGraphs.PiReportList[position].ShipmentDetails / totalPercentSum) * 100;
            percentage = Math.Round(percentage, 2, MidpointRounding.ToEven);
            _percentageValueTV.Text = percentage + "%";

            // The view model picks the shipments that belong to the selected slice from the full
            // ShipmentsByServiceTypeList.
            SetCarrierInfoRecyclerViewAdapter(_dashboardViewModel.GetShipmentsByServiceType(_dashboardGraphs.PiReportList[position],
                _dashboardGraphs.ShipmentsByServiceTypeList), _dashboardGraphs.PiReportList[position]);
        }

        #endregion

        #region === Classes ===

        /// <summary>
        /// Assumes the card's layout parameters are RelativeLayout.LayoutParams; any other parent
        /// layout makes the cast throw. Assigning the parameters back makes the card lay out again
        /// with the new margins.
        /// </summary>
        private class AnimatorUpdateListener : Java.Lang.Object, ValueAnimator.IAnimatorUpdateListener
        {
            private CardView _view;

            public AnimatorUpdateListener(CardView view)
            {
                _view = view;
            }
            public void OnAnimationUpdate(ValueAnimator animation)
            {
                var layoutParams = (RelativeLayout.LayoutParams)_view.LayoutParameters;
                layoutParams.SetMargins(0, (int)animation.AnimatedValue, 0, (int)animation.AnimatedValue);
                _view.LayoutParameters = layoutParams;
            }
        }

        #endregion
    }
}
