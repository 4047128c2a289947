/*
 * Shows a list of option strings from the view model together with the logged-in user's name and
 * profile picture. Tapping an option or the picture replaces this screen with another fragment.
 * OnCreateView inflates the layout, looks up the views, configures the list and wires the picture
 * tap, but it returns the base class's view. OnActivityCreated later hands the kept layout to
 * SetContentView, then fills the list, name and picture. That order matters, because the fields
 * set in OnCreateView are used in OnActivityCreated.
 */
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Load.Engine;
using Com.Bumptech.Glide.Request;
using Com.Bumptech.Glide.Signature;
using Ninject;
using System;
using System.Collections.Generic;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;
using DividerItemDecoration = Android.Support.V7.Widget.DividerItemDecoration;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class MoreOptionsFragment : ProgressFragment
    {
        /// <summary>
        /// Inflated in OnCreateView and kept until OnActivityCreated passes it to SetContentView.
        /// </summary>
        View _contentView;
        Context _context;
        ImageView _profileImgView;
        TextView _profileNameTV;
        RecyclerView _moreOptionsRV;
        MoreOptionsRVAdapter _moreOptionsRVAdapter;

        /// <summary>
        /// Resolved from the app's Ninject container. It supplies the option list, the user's name,
        /// the picture path and the country code, and it performs logout.
        /// </summary>
        BaseViewModel _baseViewModel;

        public MoreOptionsFragment() { }

        /// <summary>
        /// Uses the parameterless constructor; no arguments bundle is set.
        /// </summary>
        public static MoreOptionsFragment NewInstance()
        {
            MoreOptionsFragment fragment = new MoreOptionsFragment();
            return fragment;
        }

        /// <summary>
        /// Must run before InitializeListeners and OnActivityCreated, because both dereference the
        /// views found here.
        /// </summary>
        void Initialization(View rootView)
        {
            _context = Activity;

            _baseViewModel = ZalmeRexApp.Container.Get<BaseViewModel>();

            _profileImgView = rootView.FindViewById<ImageView>(Resource.Id.profileImgViewCircular);
            _profileNameTV = rootView.FindViewById<TextView>(Resource.Id.profileNameTV);
            _moreOptionsRV = rootView.FindViewById<RecyclerView>(Resource.Id.moreOptionsRV);

            // LinearLayoutManager defaults to vertical orientation. The divider copies that
            // orientation, so it draws lines between stacked rows.
            var moreOptionRVLayoutManager = new LinearLayoutManager(((Context)Activity).ApplicationContext);
            _moreOptionsRV.SetLayoutManager(moreOptionRVLayoutManager);
            _moreOptionsRV.SetItemAnimator(new DefaultItemAnimator());
            DividerItemDecoration moreOptionRVDividerItemDecoration = new DividerItemDecoration(_moreOptionsRV.Context, moreOptionRVLayoutManager.Orientation);
            // Replaces the decoration's default divider drawable with the app's own.
            moreOptionRVDividerItemDecoration.SetDrawable(Android.Support.V4.Content.ContextCompat.GetDrawable(Activity, Resource.Drawable.recyclerview_item_divider));
            _moreOptionsRV.AddItemDecoration(moreOptionRVDividerItemDecoration);
        }

        void InitializeListeners()
        {
            // Picture taps navigate to ProfileFragment in the same way the option rows navigate.
            _profileImgView.Click += delegate
            {
                var fragment = ProfileFragment.NewInstance();
                // The new fragment's Java class name is its tag, and this fragment's class name is
                // passed too. Every navigation in this class uses this same argument pattern.
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, false, true);
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.MoreOptionsFragment_Layout, container, false);
            Initialization(_contentView);
            InitializeListeners();
            // _contentView is not returned here; it is attached later through SetContentView in
            // OnActivityCreated.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // The content view is set before the empty-text and shown or empty states are applied
            // to it.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.MSG_NO_DATA));
            SetContentShown(true);
            SetContentEmpty(false);

            UtilityDroid.HideSoftKeyboard(Activity);

            SetTitle();

            // Clearing the adapter forces SetMoreOptionsApapter to build a new one. The new
            // adapter is attached and its click handler subscribed each time this method runs.
            _moreOptionsRVAdapter = null;
            SetMoreOptionsApapter(_baseViewModel.GetMoreScreenOptions());

            _profileNameTV.Text = _baseViewModel.GetLoggedInUserNameFromPreference();
            // The picture is loaded only when the stored path is non-empty and the file exists.
            // Otherwise the image view keeps whatever the layout gives it.
            if (!string.IsNullOrEmpty(_baseViewModel.GetLoggedInUserProfilePicFilePathFromPreference()))
            {
                Java.IO.File profilePicFile = new Java.IO.File(_baseViewModel.GetLoggedInUserProfilePicFilePathFromPreference());
                if (profilePicFile != null && profilePicFile.Exists())
                {
                    // Both memory and disk caching are skipped, and the signature comes from the
                    // current millisecond (0–999). As a result, loads at, for example, 123 ms and
                    // 456 ms get different keys, so a replaced file at the same path is reread.
                    // The placeholder and the error image use the same drawable.
                    RequestOptions profilePicOptions = new RequestOptions()
                        .Apply(RequestOptions.PlaceholderOf(Resource.Drawable.placeholder_image_profile_pic)
                        .Error(Resource.Drawable.placeholder_image_profile_pic))
                        .Apply(RequestOptions.SkipMemoryCacheOf(true))
                        .Apply(RequestOptions.DiskCacheStrategyOf(DiskCacheStrategy.None))
                        .Apply(RequestOptions.SignatureOf(new ObjectKey(DateTime.Now.Millisecond)));
                    // Glide.With(Activity) ties the request to the activity's lifecycle.
                    Glide.With(Activity)
                        .Load(profilePicFile)
                        .Apply(profilePicOptions)
                        .Into(_profileImgView);
                }
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Clears the toolbar title and hides its title icon. The casts require the host to be
        /// MainActivity, or an InvalidCastException is thrown.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle("");
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRexStringResource.FontIconLocationHolo);
        }

        /// <summary>
        /// A null list becomes an empty one. The first call creates the adapter, attaches it and
        /// subscribes ItemClick once. Later calls only swap the items and refresh.
        /// </summary>
        void SetMoreOptionsApapter(List<string> options)
        {
            if (options == null)
            {
                options = new List<string>();
            }

            if (_moreOptionsRVAdapter == null)
            {
                _moreOptionsRVAdapter = new MoreOptionsRVAdapter(Activity, options);
                _moreOptionsRV.SetAdapter(_moreOptionsRVAdapter);
                _moreOptionsRVAdapter.ItemClick += OnMoreOptionRVItemClick;
            }
            else
            {
                _moreOptionsRVAdapter.SetItems(options);
                _moreOptionsRVAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Dispatches on the option string at the tapped position, compared against fixed
        /// constants. The first match wins, and a string matching none of them does nothing. The
        /// position must lie within GetItems. Some branches adjust the toolbar before navigating.
        /// </summary>
        void OnMoreOptionRVItemClick(object sender, int position)
        {
            if (_moreOptionsRVAdapter.GetItems()[position].Equals(ZalmeRexStringResource.ContactsOption))
            {
                // For contacts, the first argument is "0" parsed to an int and the country code
                // comes from preferences.
                var fragment = AddressSelectFragment.NewInstance(ApplicationUtility.ParserStringToInt("0"), _baseViewModel.GetCountryCodeFromPreference(), ZalmeRexStringResource.ContactSelectScreenTitle, false, false, null, null, null, false);
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, false, true);
            }
            else if (_moreOptionsRVAdapter.GetItems()[position].Equals(ZalmeRexStringResource.InvoiceOption))
            {
                ((MainActivity)Activity).ShowToolbarProfilePic();
                // The toolbar profile picture is shown before the invoice screen opens.
                var fragment = InvoiceFragment.NewInstance();
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, false, true);
            }
            else if (_moreOptionsRVAdapter.GetItems()[position].Equals(ZalmeRexStringResource.ProductsOption))
            {
                var fragment = ProductsFragment.NewInstance();
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, false, true);
            }
            else if (_moreOptionsRVAdapter.GetItems()[position].Equals(ZalmeRexStringResource.SavedQuotesOption))
            {
                ((MainActivity)Activity).ShowToolbarProfilePic();
                var fragment = SavedQuotesFragment.NewInstance();
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, false, true);
            }
            else if (_moreOptionsRVAdapter.GetItems()[position].Equals(ZalmeRexStringResource.SendParcelOption))
            {
                ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
                // The toolbar logo is hidden before the quick-quote screen opens.
                var fragment = QuickQuoteFragment.NewInstance();
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, false, true);
            }
            else if (_moreOptionsRVAdapter.GetItems()[position].Equals(ZalmeRexStringResource.WatchListOption))
            {
                ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
                // The watch-list option opens TrackingFragment with true; the sibling option paths
                // pass no argument.
                var fragment = TrackingFragment.NewInstance(true);
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, false, true);
            }
            else if (_moreOptionsRVAdapter.GetItems()[position].Equals(ZalmeRexStringResource.WalletOption))
            {
                var fragment = WalletFragment.NewInstance();
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, false, true);
            }
            else if (_moreOptionsRVAdapter.GetItems()[position].Equals(ZalmeRexStringResource.ChangePasswordOption))
            {
                var fragment = ChangePasswordFragment.NewInstance();
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, false, true);
            }
            else if (_moreOptionsRVAdapter.GetItems()[position].Equals(ZalmeRexStringResource.YourStoredSignature))
            {
                var fragment = StoredSignatureFragment.NewInstance();
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, false, true);
            }
            else if (_moreOptionsRVAdapter.GetItems()[position].Equals(ZalmeRexStringResource.LogoutOption))
            {
                // Logout runs on the view model before MainActivity switches to the login
                // fragment. This branch does not go through SetFragment.
                _baseViewModel.Logout();
                ((MainActivity)Activity).SetLoginFrament();
            }
        }
    }
}
