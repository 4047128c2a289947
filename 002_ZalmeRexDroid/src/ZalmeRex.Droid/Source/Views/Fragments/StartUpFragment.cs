/*
 * Shows a four-page intro pager with tab dots and a next button that moves the host activity on to
 * the login screen. OnCreateView inflates the layout, finds the views and wires the button, but
 * returns the base class's view. OnActivityCreated then hands the inflated layout to
 * SetContentView, sets the empty text and shows the content. Only after that are the pager adapter
 * and page listener installed. The nested listener forwards each page selection back to the
 * fragment, which swaps the dots and the button around on the last page.
 */
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Java.Lang;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Resources;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class StartUpFragment : ProgressFragment
    {
        #region Fields

        View _contentView;
        /// <summary>
        /// Set to the hosting Activity in Initialization; OnActivityCreated reads it, so
        /// OnCreateView must have run first.
        /// </summary>
        Context _context;

        ViewPager _viewPager;
        TabLayout _tabLayout;
        Button _nextBtn;
        #endregion

        #region Lifecycle

        public StartUpFragment()
        {

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Not attached to the container, because the view is passed to SetContentView in
            // OnActivityCreated rather than returned from this method.
            _contentView = inflater.Inflate(Resource.Layout.startUpFragment, container, false);
            Initialization(_contentView);
            InitializeListeners();
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Uses the layout kept in _contentView since OnCreateView, so the pager and button
            // found there are the ones displayed.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.emptyTXT));

            SetContentShown(true);
            SetContentEmpty(false);

            SetViewPagerContent();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public static StartUpFragment NewInstance()
        {
            StartUpFragment fragment = new StartUpFragment();
            return fragment;
        }
        #endregion

        #region Setup View

        private void Initialization(View rootView)
        {
            _context = Activity;
            _viewPager = rootView.FindViewById<ViewPager>(Resource.Id.viewpager);
            _tabLayout = rootView.FindViewById<TabLayout>(Resource.Id.tabDots);
            // With autoRefresh true, the dots rebuild when the adapter changes, which matters
            // because the adapter is attached later in SetViewPagerContent.
            _tabLayout.SetupWithViewPager(_viewPager, true);
            _nextBtn = rootView.FindViewById<Button>(Resource.Id.nextBtn);
        }

        private void InitializeListeners()
        {
            // Casts the host to MainActivity, so hosting this fragment in any other activity
            // throws InvalidCastException on click.
            _nextBtn.Click += (sender, e) =>
            {
                ((MainActivity)Activity).SetLoginFrament();
            };
        }

        /// <summary>
        /// set the view pager adapter with needed fragment
        /// </summary>
        private void SetViewPagerContent()
        {

            // A limit of 5 exceeds the four pages, so once loaded every intro page is kept alive
            // instead of being recreated while swiping.
            _viewPager.OffscreenPageLimit = 5;
            // ChildFragmentManager is used because the pages are nested inside this fragment.
            _viewPager.Adapter = new StartUpViewpagerAdapter(ChildFragmentManager);
            _viewPager.AddOnPageChangeListener(new StartUpViewpagerPageChangeListener(this));
        }

        #endregion

        #region Action

        private void OnViewPagerOnPageSelected(int position)
        {
            // Position 3 is the fourth and last adapter page. There the dots are hidden and the
            // button shown; any other position reverses this, e.g. swiping back from 3 to 2 shows
            // the dots again and hides the button.
            _tabLayout.Visibility = position == 3 ? ViewStates.Invisible : ViewStates.Visible;
            _nextBtn.Visibility = position == 3 ? ViewStates.Visible : ViewStates.Invisible;
        }
        #endregion

        #region Nested Class

        private class StartUpViewpagerAdapter : FragmentPagerAdapter
        {
            #region Fields

            /// <summary>
            /// Get fragments of start up screen to set view pager adapter
            /// </summary>
            private System.Collections.Generic.List<Android.Support.V4.App.Fragment> _fragments { get; set; }
            #endregion
            #region Constructor

            public StartUpViewpagerAdapter(Android.Support.V4.App.FragmentManager fm) : base(fm)
            {
                _fragments = new System.Collections.Generic.List<Android.Support.V4.App.Fragment>();
                // The intro texts contain literal backslash-r and backslash-n sequences, which
                // Replace turns into real line breaks. The order of the Add calls fixes the pages
                // at positions 0 to 3.
                _fragments.Add(IntroPageFragment.NewInstance(ZalmeRexStringResource.QuoteText, ZalmeRexStringResource.QuoteIntroText.Replace("\\r", "\r").Replace("\\n", "\n"), Resource.Drawable.quoteimage));
                _fragments.Add(IntroPageFragment.NewInstance(ZalmeRexStringResource.ShipText, ZalmeRexStringResource.ShipIntroText.Replace("\\r", "\r").Replace("\\n", "\n"), Resource.Drawable.shipimage));
                _fragments.Add(IntroPageFragment.NewInstance(ZalmeRexStringResource.TrackText, ZalmeRexStringResource.TrackIntroText.Replace("\\r", "\r").Replace("\\n", "\n"), Resource.Drawable.trackimage));
                _fragments.Add(IntroPageFragment.NewInstance(ZalmeRexStringResource.GrowText, ZalmeRexStringResource.GrowIntroText.Replace("\\r", "\r").Replace("\\n", "\n"), Resource.Drawable.growimage));
            }
            #endregion

            public override int Count
            {
                get
                {
                    // Always four, since the list is filled once in the constructor.
                    return _fragments.Count();
                }
            }

            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                // Returns the same prebuilt instance for a position and does no bounds check,
                // relying on the pager asking only for 0 to Count-1.
                return _fragments[position];
            }
        }

        /// <summary>
        /// view pager on page change listener to handle page scroll and select action
        /// </summary>
        private class StartUpViewpagerPageChangeListener : Java.Lang.Object, ViewPager.IOnPageChangeListener
        {
            #region Fields

            /// <summary>
            /// Held so page selection can reach the fragment's private handler.
            /// </summary>
            StartUpFragment _fragment;
            #endregion

            #region Constructor

            public StartUpViewpagerPageChangeListener(StartUpFragment startUpFragment)
            {
                _fragment = startUpFragment;
            }
            #endregion

            #region Not Used

            public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
            {

            }

            public void OnPageScrollStateChanged(int state)
            {

            }
            #endregion

            public void OnPageSelected(int position)
            {
                _fragment.OnViewPagerOnPageSelected(position);
            }
        }
        #endregion
    }
}
