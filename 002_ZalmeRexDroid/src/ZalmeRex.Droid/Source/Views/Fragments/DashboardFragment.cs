/*
 * Hosts the dashboard as a swipeable pager of four pages with a tab indicator. After the view is
 * ready it loads the graph data once in the background. When the data arrives it builds the pager
 * adapter, which gives that one DashboardGraphs object to every page, and then opens either the
 * first page or the reports page. A page change listener calls back into this fragment so that the
 * selected page's card has no margin and every other card gets a fixed margin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;

using Ninject;

using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Fragments;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class DashboardFragment : ProgressFragment
    {
        #region Variables
        private View _contentView;
        private Context _context;

        private ViewPager _viewPager;
        private TabLayout _tabLayout;

        /// <summary>
        /// Stays null until the graph data call returns; the same instance is then passed to all
        /// four pages.
        /// </summary>
        private DashboardGraphs _dashboardGraphs;
        private CancellationTokenSource _cancellationTokenSource;

        private DashboardViewModel _dashboardViewModel;

        /// <summary>
        /// When true, the pager opens on page 1 instead of page 0 once data has loaded.
        /// </summary>
        private bool _showReportsSectionAtStart;

        #endregion

        #region Constructor
        public DashboardFragment(){}

        public static DashboardFragment NewInstance(bool showReportsSectionAtStart)
        {
            var fragment = new DashboardFragment();
            fragment._showReportsSectionAtStart = showReportsSectionAtStart;
            return fragment;
        }
        #endregion

        #region Overridden methods
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.fragment_dashboard, container, false);
            Initialization(_contentView);
            InitializeListeners();

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// Runs SetTitle before starting the data call, so the toolbar is ready while progress is
        /// shown.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.NoDataFound));
            SetContentShown(true);
            SetContentEmpty(false);

            UtilityDroid.HideSoftKeyboard(Activity);

            SetTitle();
            GetGraphDataApiCall();
        }

        public override void OnDestroy()
        {
            _cancellationTokenSource?.Cancel();
            base.OnDestroy();
        }
        #endregion

        #region Private methods
        private void Initialization(View rootView)
        {
            _context = Activity;

            _dashboardViewModel = ZalmeRexApp.Container.Get<DashboardViewModel>();

            _viewPager = rootView.FindViewById<ViewPager>(Resource.Id.viewpager);
            _viewPager.SetClipToPadding(false);

            // With clip to padding off, padding of four page margins on each side lets the
            // neighbouring pages show at the edges. For example, a 10 px dimension gives 40 px of
            // padding on each side and a 20 px gap between pages.
            var pageMargin = Resources.GetDimensionPixelSize(Resource.Dimension.l_pageMargin);
            _viewPager.SetPadding(pageMargin * 4, 0, pageMargin * 4, 0);
            _viewPager.PageMargin = pageMargin * 2;

            _tabLayout = rootView.FindViewById<TabLayout>(Resource.Id.tab_layout);
            // The second argument refreshes the tabs when the adapter changes, which matters
            // because the adapter is only set after the data call returns.
            _tabLayout.SetupWithViewPager(_viewPager, true);
        }

        private void InitializeListeners(){}

        /// <summary>
        /// Sets the dashboard toolbar: no title, profile picture and logo shown, bottom bar visible
        /// and the title icon hidden; the host must be MainActivity.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(string.Empty);
            ((MainActivity)Activity).ShowToolbarProfilePic();
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(true);
            ((MainActivity)Activity).SetBottomBarVisibilityState(true);
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRexStringResource.FontIconLocationHolo);
        }
        #endregion

        #region Custom methods
        private void SetViewPagerContent()
        {
            // A limit of 5 keeps all four pages alive, so SetSelectedPageMargin can always reach
            // each of them.
            _viewPager.OffscreenPageLimit = 5;
            _viewPager.Adapter = new DashboardViewpagerAdapter(ChildFragmentManager, _dashboardGraphs);
            // A new listener is added on every call, so each call to this method registers one
            // more callback.
            _viewPager.AddOnPageChangeListener(new DashboardViewpagerPageChangeListener(this));
        }

        /// <summary>
        /// Does nothing before the view has been created.
        /// </summary>
        public void SetViewPagerCurrentPosition(int currentPosition)
        {
            if (_viewPager != null)
            {
                _viewPager.CurrentItem = currentPosition;
            }
        }

        /// <summary>
        /// InstantiateItem returns the fragments the pager already holds, cast by fixed index: 0 is
        /// the exception list, 1 the carriers page, and 2 and 3 the shipment pages. For example,
        /// position 2 gives fragment3 a margin of 0 and the other three the m_margin size.
        /// </summary>
        public void SetSelectedPageMargin(int position)
        {
            var fragment1 = (DashboardExceptionListFragment)_viewPager.Adapter.InstantiateItem(_viewPager, 0);
            var fragment2 = (DashboardCarriersFragment)_viewPager.Adapter.InstantiateItem(_viewPager, 1);
            var fragment3 = (DashboardShipmentFragment)_viewPager.Adapter.InstantiateItem(_viewPager, 2);
            var fragment4 = (DashboardShipmentFragment)_viewPager.Adapter.InstantiateItem(_viewPager, 3);

            var pageMargin = Resources.GetDimensionPixelSize(Resource.Dimension.m_margin);

            fragment1.ChangeMargin(position == 0 ? 0 : pageMargin);
            fragment2.ChangeMargin(position == 1 ? 0 : pageMargin);
            fragment3.ChangeMargin(position == 2 ? 0 : pageMargin);
            fragment4.ChangeMargin(position == 3 ? 0 : pageMargin);
        }

        /// <summary>
        /// Shows progress and awaits the view model call on a pool thread with a two-minute
        /// timeout. The response is handled back on the calling context.
        /// </summary>
        private async void GetGraphDataApiCall()
        {
            ShownProgress(true);
            ResponseDTO<DashboardGraphs> apiCallResponse = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;

                var response = await _dashboardViewModel.GetGraphDataApiCall(cancellationToken);
                return response;
            });

            ParseGetGraphDataResponse(apiCallResponse);
        }

        private void ParseGetGraphDataResponse(ResponseDTO<DashboardGraphs> response)
        {
            // Stops here if the activity is gone or finishing, since building the pager would then
            // touch a dead host.
            if (IsActivityNullOrFinishing()) return;

            ShownProgress(false);

            _dashboardGraphs = response.Data;

            SetViewPagerContent();
            // Opens the reports section, page 1, when requested at creation, and otherwise the
            // exception list.
            SetViewPagerCurrentPosition(_showReportsSectionAtStart ? 1 : 0);
        }
        #endregion

        #region Inner classes
        /// <summary>
        /// Builds the four pages once, in a fixed order that SetSelectedPageMargin relies on; the
        /// two shipment pages differ only by their boolean argument.
        /// </summary>
        class DashboardViewpagerAdapter : FragmentPagerAdapter
        {
            List<Fragment> _fragments { get; set;}

            public DashboardViewpagerAdapter(FragmentManager fm, DashboardGraphs dashboardGraphs)
                : base(fm)
            {
                _fragments = new List<Fragment>();
                _fragments.Add(DashboardExceptionListFragment.NewInstance(dashboardGraphs));
                _fragments.Add(DashboardCarriersFragment.NewInstance(dashboardGraphs));
                _fragments.Add(DashboardShipmentFragment.NewInstance(dashboardGraphs, true));
                _fragments.Add(DashboardShipmentFragment.NewInstance(dashboardGraphs, false));
            }

            public override int Count
            {
                get
                {
                    return _fragments.Count();
                }
            }

            public override Fragment GetItem(int position)
            {
                return _fragments[position];
            }
        }

        class DashboardViewpagerPageChangeListener : Java.Lang.Object, ViewPager.IOnPageChangeListener
        {
            private DashboardFragment _dashboardFragment;

            public DashboardViewpagerPageChangeListener(DashboardFragment dashboardFragment)
            {
                _dashboardFragment = dashboardFragment;
            }

            public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels){}

            public void OnPageScrollStateChanged(int state){}

            /// <summary>
            /// Only selection is handled; it updates the card margins of all pages.
            /// </summary>
            public void OnPageSelected(int position)
            {
                _dashboardFragment.SetSelectedPageMargin(position);
            }
        }
        #endregion
    }
}
