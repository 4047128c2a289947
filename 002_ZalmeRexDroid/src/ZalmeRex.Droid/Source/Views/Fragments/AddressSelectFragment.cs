/*
 * Shows a two-page pager where the user either picks an address from an address book page or
 * enters a new one, with two text labels acting as tabs. NewInstance copies every setting into
 * fields, OnCreateView inflates the layout and wires the label clicks, and OnActivityCreated hands
 * the view to the progress base class, sets up the toolbar and builds the pager. The pager adapter
 * passes the same fields on to the two child fragments. Label clicks and page swipes both go
 * through SetSelectedTab, which takes 1 for the first page and 2 for the second, so the highlight
 * follows the page however it changed.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Ninject;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Model.Customer.Recipient;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class AddressSelectFragment : ProgressFragment
    {
        #region === Class Members ===

        #region --- Data ---

        private View _contentView;
        private Context _context;
        
        private TextView _addressBookBtnLabelTV;
        private TextView _newAddressBtnLabelTV;

        private ViewPager _viewPager;

        #endregion

        #region --- Model View ---

        private int _shippingOrderType = 0;
        private string _countryCode;
        private string _screenTitle;
        private bool _isDeliveryAddress = false;
        /// <summary>
        /// Only read when building the pager adapter, which forwards it to the new-address page.
        /// </summary>
        public bool _isManuallyAddressOpen = false;
        private bool _isFillForm = false;
        private RecipientDTO _selectedRecipient = null;
        private BaseViewModel _baseViewModel = null;
        private ZalmeRexApp.AddressSelectAction _addressSelectAction = null;
        private List<CountryDTO> _preDefinedCountries = null;

        #endregion

        #endregion

        #region === Constructors ===

        public AddressSelectFragment()
        {
        }

        #endregion

        #region === Functions ===

        /// <summary>
        /// Settings are kept only in fields, not in an arguments Bundle, so an instance made
        /// through the parameterless constructor keeps the defaults (0, null, false).
        /// </summary>
        public static AddressSelectFragment NewInstance(int shippingOrderType, string countryCode, string screenTitle, bool isDeliveryAddress, bool isManuallyAddressOpen, RecipientDTO selectedRecipient, List<CountryDTO> preDefinedCountries, ZalmeRexApp.AddressSelectAction addressSelectAction, bool isFillForm)
        {
            var addressSelectFragment = new AddressSelectFragment();
            addressSelectFragment._shippingOrderType = shippingOrderType;
            addressSelectFragment._countryCode = countryCode;
            addressSelectFragment._addressSelectAction = addressSelectAction;
            addressSelectFragment._screenTitle = screenTitle;
            addressSelectFragment._isDeliveryAddress = isDeliveryAddress;
            addressSelectFragment._isManuallyAddressOpen = isManuallyAddressOpen;
            addressSelectFragment._selectedRecipient = selectedRecipient;
            addressSelectFragment._preDefinedCountries = preDefinedCountries;
            addressSelectFragment._isFillForm = isFillForm;

            return addressSelectFragment;
        }

        private void Initialization(View rootView)
        {
            // Needs the fragment to be attached; OnActivityCreated later reads strings through
            // this context.
            _context = Activity;

            _baseViewModel = ZalmeRexApp.Container.Get<BaseViewModel>();

            _viewPager = rootView.FindViewById<ViewPager>(Resource.Id.addressSelectViewPager);

            _addressBookBtnLabelTV = rootView.FindViewById<TextView>(Resource.Id.tabAddressbookLabelTV);
            _newAddressBtnLabelTV = rootView.FindViewById<TextView>(Resource.Id.tabNewAddressLabelTV);

            // Only the label is hidden: the adapter still creates the new-address page, so it
            // stays reachable by swiping.
            if (!_isFillForm)
            {
                _newAddressBtnLabelTV.Visibility = ViewStates.Gone;
            }
        }

        private void InitializeListeners()
        {
            // Tab number 1 maps to page 0 and tab 2 to page 1; passing false switches pages
            // without smooth scrolling. The page-change listener then calls SetSelectedTab again
            // with the same tab number.
            _addressBookBtnLabelTV.Click += (sender, e) =>
            {
                SetSelectedTab(1);
                _viewPager.SetCurrentItem(0, false);
            };

            _newAddressBtnLabelTV.Click += (sender, e) =>
            {
                SetSelectedTab(2);
                _viewPager.SetCurrentItem(1, false);
            };
        }

        #endregion

        #region === Life Cycle ===

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Makes Android call the menu callbacks below, which clear the menu and reapply the
            // toolbar title.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The inflated layout is not returned from here: it is kept in _contentView and handed
            // to SetContentView in OnActivityCreated, while the base class supplies the returned
            // view.
            _contentView = inflater.Inflate(Resource.Layout.addressselect_fragment, container, false);

            Initialization(_contentView);

            InitializeListeners();

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            SetContentView(_contentView);

            // The empty text is set, but SetContentEmpty(false) keeps it hidden.
            SetEmptyText(_context.GetString(Resource.String.address_select_empty_text));
            SetContentShown(true);
            SetContentEmpty(false);

            SetTitle();

            UtilityDroid.HideSoftKeyboard(Activity);

            // The pager is built only here, once the activity exists; its pages are nested through
            // ChildFragmentManager.
            SetViewPagerContent();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            // Removes any menu items from the host so only the toolbar set up by SetTitle is
            // shown.
            menu.Clear();

            SetTitle();
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);

            menu.Clear();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        #endregion

        #region === UI ===

        /// <summary>
        /// Casts the host to MainActivity, so any other host activity throws InvalidCastException.
        /// The back button gets the cancel and save labels.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(_screenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.view_delete_confirmation_popup_cancel_btn),
                Resources.GetString(Resource.String.common_save_lowercase_btn));
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRex.Resources.ZalmeRexStringResource.FontIconLocationHolo);
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
        }

        /// <summary>
        /// Position 1 selects the address-book tab and any other value the new-address tab; for
        /// example, swiping to page 1 arrives here as 2.
        /// </summary>
        private void SetSelectedTab(int position)
        {
            if (position == 1)
            {
                SetAddressBookTab();
            }
            else
            {
                SetNewAddressTab();
            }
        }

        private void SetAddressBookTab()
        {
            // Selecting a tab swaps the two background shapes and the green and grey text colours
            // between the labels; SetNewAddressTab is the mirror image.
            _addressBookBtnLabelTV.SetBackgroundResource(Resource.Drawable.custom_tabview_left_selected_shape);
            _newAddressBtnLabelTV.SetBackgroundResource(Resource.Drawable.custom_tabview_right_normal_shape);

            _addressBookBtnLabelTV.SetTextColor(new Color(ContextCompat.GetColor(Context, Resource.Color.green_view_header_color)));
            _newAddressBtnLabelTV.SetTextColor(new Color(ContextCompat.GetColor(Context, Resource.Color.grey_shipment_status_label_color)));
        }

        private void SetNewAddressTab()
        {
            _addressBookBtnLabelTV.SetBackgroundResource(Resource.Drawable.custom_tabview_right_normal_shape);
            _newAddressBtnLabelTV.SetBackgroundResource(Resource.Drawable.custom_tabview_left_selected_shape);

            _addressBookBtnLabelTV.SetTextColor(new Color(ContextCompat.GetColor(Context, Resource.Color.grey_shipment_status_label_color)));
            _newAddressBtnLabelTV.SetTextColor(new Color(ContextCompat.GetColor(Context, Resource.Color.green_view_header_color)));
        }

        private void SetViewPagerContent()
        {
            // If the activity is gone, the pager is left without an adapter or listener.
            if (IsActivityNullOrFinishing()) return;

            // With only two pages, a limit of 2 keeps both child fragments alive while switching
            // between them.
            _viewPager.OffscreenPageLimit = 2;
            _viewPager.Adapter = new AddressViewPagerAdapter(ChildFragmentManager, _baseViewModel, _shippingOrderType, _countryCode, _isDeliveryAddress, _isManuallyAddressOpen, _selectedRecipient, _preDefinedCountries, _addressSelectAction, _isFillForm, _screenTitle);
            _viewPager.AddOnPageChangeListener(new AddressViewPagerPageChangeListener(this));
        }

        #endregion

        #region === Classes ===

        /// <summary>
        /// Creates both child fragments up front in the constructor; GetItem returns those same
        /// instances, and Count is always 2.
        /// </summary>
        private class AddressViewPagerAdapter : Android.Support.V4.App.FragmentPagerAdapter
        {
            private List<Android.Support.V4.App.Fragment> _fragments { get; set; }
            public AddressViewPagerAdapter(Android.Support.V4.App.FragmentManager fm, BaseViewModel baseViewModel, int shippingOrderType, string countryCode, bool isDeliveryAddress, bool _isManuallyAddressOpen, RecipientDTO selectedRecipient, List<CountryDTO> preDefinedCountries, ZalmeRexApp.AddressSelectAction addressSelectAction, bool isFillForm, string screenTitle) : base(fm)
            {
                _fragments = new List<Android.Support.V4.App.Fragment>();
                // Page 0 is the address-book list and page 1 is the new-address form, matching tab
                // numbers 1 and 2.
                _fragments.Add(ContactSelectFragment.NewInstance(shippingOrderType, selectedRecipient, isDeliveryAddress, preDefinedCountries, addressSelectAction, isFillForm));
                _fragments.Add(NewAddressSelectFragment.NewInstance(countryCode, selectedRecipient, preDefinedCountries, addressSelectAction, _isManuallyAddressOpen, isFillForm, screenTitle));
            }

            public override int Count
            {
                get { return _fragments.Count(); }
            }

            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                return _fragments[position];
            }
        }

        /// <summary>
        /// Only OnPageSelected acts: it turns the zero-based page index into the one-based tab
        /// number SetSelectedTab expects.
        /// </summary>
        private class AddressViewPagerPageChangeListener : Java.Lang.Object, ViewPager.IOnPageChangeListener
        {
            private AddressSelectFragment _addressSelectFragment;

            public AddressViewPagerPageChangeListener(AddressSelectFragment addressSelectFragment)
            {
                _addressSelectFragment = addressSelectFragment;
            }

            public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
            {
            }

            public void OnPageScrollStateChanged(int state)
            {
            }

            public void OnPageSelected(int position)
            {
                _addressSelectFragment.SetSelectedTab(position + 1);
            }
        }

        #endregion
    }
}
