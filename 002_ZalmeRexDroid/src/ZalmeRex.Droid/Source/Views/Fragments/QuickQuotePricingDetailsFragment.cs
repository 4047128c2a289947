/*
 * Shows quick-quote prices for a shipment in one list split across three tabs, and lets the user
 * book a rate, change a row's drop-off shop or save the quote under a reference. NewInstance
 * stores the quote input, OnCreateView finds the views and wires listeners, and OnActivityCreated
 * starts the price request. Each price response is merged into _quickQuotePrice, which the tab
 * handlers filter by service category before loading the rows into the list adapter. Every network
 * call runs in Task.Run and replaces the shared CancellationTokenSource, which has a two-minute
 * timeout and is cancelled in OnDestroy. Each parse method checks IsActivityNullOrFinishing before
 * it touches views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Model.Common.AvailableServicesAndRates;
using ZalmeRex.Model.Customer.Quote;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// Builds on ProgressFragment, using its SetContentView, SetContentShown, SetContentEmpty and
    /// ShownProgress calls to switch between the progress state and the pricing content.
    /// </summary>
    public class QuickQuotePricingDetailsFragment : ProgressFragment
    {
        /// <summary>
        /// Inflated in OnCreateView but handed to the base only in OnActivityCreated through
        /// SetContentView, so it has to be kept between the two callbacks.
        /// </summary>
        View _contentView;
        Context _context;
        RelativeLayout _economyOption, _expressOption, _standardOption;
        TextView _saveQuotationLabelTV;
        CheckBox _saveQuotationCB;
        EditText _referenceET;
        Button _saveQuotationBtn;
        TextView _savedReferenceLabelTV, _savedReferenceValueTV;

        RecyclerView _quickQuotePricingDetailsRV;
        QuickQuotePricingDetailsRVAdapter _quickQuotePricingDetailsRVAdapter;

        /// <summary>
        /// Quote input from NewInstance. Its QuoteVM is changed before requests (ServiceCode per
        /// priced code, QuoteReference on save) and is sent with each price and save call.
        /// </summary>
        QuickQuoteInitialize _quickQuoteInitialize;
        QuickQuoteViewModel _quickQuoteViewModel;

        /// <summary>
        /// Passed to GetServiceCodes to choose which service codes are priced one by one when
        /// sequential pricing is not used.
        /// </summary>
        string _selectedPackageOptionType;
        string _selectedPackageType;
        /// <summary>
        /// Keeps the first ErrMsgs entry from the latest price response that carried one. It is
        /// shown in the final warning when no rates were collected.
        /// </summary>
        string _errorMessage = "";
        /// <summary>
        /// Active tab: 0 economy, 1 express, 2 standard. The tab handlers set it, and
        /// ParseGetPriceResponse moves it when the chosen tab has no rates.
        /// </summary>
        int _selectedTabPosition;
        /// <summary>
        /// Every API call replaces this with a new source, so OnDestroy can only cancel the request
        /// started most recently.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;

        //Fetch price data member fields
        QuickQuotePrice _quickQuotePrice;

        public QuickQuotePricingDetailsFragment() : base() { }

        /// <summary>
        /// Sets the quote input and package selections directly on the new instance.
        /// GetPriceApiCall reads them once the host activity is created.
        /// </summary>
        public static QuickQuotePricingDetailsFragment NewInstance(QuickQuoteInitialize quickQuoteInitialize, string selectedPackageOptionType, string selectedPackageType)
        {
            QuickQuotePricingDetailsFragment quickQuotePricingDetailsFragment = new QuickQuotePricingDetailsFragment { _quickQuoteInitialize = quickQuoteInitialize, _selectedPackageOptionType = selectedPackageOptionType, _selectedPackageType = selectedPackageType };
            return quickQuotePricingDetailsFragment;
        }

        /// <summary>
        /// Binds the child views of the inflated layout and prepares the list with a default
        /// (vertical) LinearLayoutManager, the default item animator and a divider drawable between
        /// rows. It reads Activity, so it must run while the fragment is attached.
        /// </summary>
        void Initialization(View rootView)
        {
            _context = this.Activity;
            // The view model comes from the app's Ninject container, and the same instance is
            // handed to each list adapter built later.
            _quickQuoteViewModel = ZalmeRexApp.Container.Get<QuickQuoteViewModel>();
            _economyOption = rootView.FindViewById<RelativeLayout>(Resource.Id.economyOption);
            _expressOption = rootView.FindViewById<RelativeLayout>(Resource.Id.expressOption);
            _standardOption = rootView.FindViewById<RelativeLayout>(Resource.Id.standardOption);

            _saveQuotationLabelTV = rootView.FindViewById<TextView>(Resource.Id.saveQuotationLabelTV);
            _saveQuotationCB = rootView.FindViewById<CheckBox>(Resource.Id.saveQuotationCB);
            _referenceET = rootView.FindViewById<EditText>(Resource.Id.referenceET);
            _saveQuotationBtn = rootView.FindViewById<Button>(Resource.Id.saveQuotationBtn);

            _savedReferenceLabelTV = rootView.FindViewById<TextView>(Resource.Id.savedReferenceLabelTV);
            _savedReferenceValueTV = rootView.FindViewById<TextView>(Resource.Id.savedReferenceValueTV);

            _quickQuotePricingDetailsRV = rootView.FindViewById<RecyclerView>(Resource.Id.quickQuotePricingDetailsRV);
            LinearLayoutManager quickQuotePricingDetailsLayoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _quickQuotePricingDetailsRV.SetLayoutManager(quickQuotePricingDetailsLayoutManager);
            _quickQuotePricingDetailsRV.SetItemAnimator(new DefaultItemAnimator());
            DividerItemDecoration quickQuotePricingDetailsItemDecoration = new DividerItemDecoration(_quickQuotePricingDetailsRV.Context, quickQuotePricingDetailsLayoutManager.Orientation);
            quickQuotePricingDetailsItemDecoration.SetDrawable(ContextCompat.GetDrawable(Activity, Resource.Drawable.divider));
            _quickQuotePricingDetailsRV.AddItemDecoration(quickQuotePricingDetailsItemDecoration);
        }

        void InitializeListeners()
        {
            _economyOption.Click += ((o, e) => SetEconomyOption());
            _expressOption.Click += ((o, e) => SetExpressOption());
            _standardOption.Click += ((o, e) => SetStandardOption());

            // A blank or whitespace-only reference is ignored silently, so no save request is sent
            // and no message appears.
            _saveQuotationBtn.Click += ((o, e) =>
            {
                if (!string.IsNullOrWhiteSpace(_referenceET.Text.ToString()))
                {
                    SaveQuotationApiCall(_referenceET.Text.ToString());
                }
            });

            // Checking the box shows the reference field and save button and hides the prompt
            // label. Unchecking does the reverse.
            _saveQuotationCB.CheckedChange += ((o, e) =>
            {
                SetReferenceViewsVisibility(_saveQuotationCB.Checked);
                SetQuotationLabelVisibility(!_saveQuotationCB.Checked);
            });

            // Tapping the saved reference reopens editing. This reverses the success branch of
            // ParseSaveQuotationResponse: field, button and checkbox are shown again and the
            // saved-reference pair is hidden.
            _savedReferenceValueTV.Click += ((o, e) =>
            {
                SetReferenceViewsVisibility(true);
                SetQuotationToggleBtnVisibility(true);
                SetSavedReferenceViewsVisibility(false);
            });
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
        }

        /// <summary>
        /// Returns the base view rather than the inflated layout. The layout is attached later by
        /// SetContentView in OnActivityCreated, after Initialization and InitializeListeners have
        /// already bound it.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.fragment_quickQuote_pricingDetails, container, false);

            Initialization(_contentView);
            InitializeListeners();

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// Order matters. The content view must be set before the empty text and shown/empty flags
        /// are applied, and the price request starts last because it switches progress on.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            SetContentView(_contentView);

            SetEmptyText(_context.GetString(Resource.String.text_no_data_available));
            SetContentShown(show: true);
            SetContentEmpty(empty: false);

            SetTitle();

            Utilities.UtilityDroid.HideSoftKeyboard(Activity);
            GetPriceApiCall();
        }

        #region Actionbar

        /// <summary>
        /// Clears every menu item so no action items show on this screen, then refreshes the
        /// toolbar title and back button.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            menu.Clear();
            SetTitle();
        }

        /// <summary>
        /// Clears again on each prepare pass, so items added between create and prepare do not
        /// appear either.
        /// </summary>
        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            menu.Clear();
        }

        #endregion Actionbar

        #region OnDestroy

        /// <summary>
        /// Signals cancellation to the request running under the current source. Responses that
        /// still arrive are filtered by the IsActivityNullOrFinishing checks in the parse methods.
        /// </summary>
        public override void OnDestroy()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }

            base.OnDestroy();
        }

        #endregion OnDestroy

        #region Set Actionbar Title

        //Set only title
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.QuickQuoteScreenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.font_icon_backArrow), Resources.GetString(Resource.String.icon_backArrow));
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRexStringResource.FontIconLocationHolo);
        }

        #endregion Set Actionbar Title

        #region Options

        /// <summary>
        /// Tab 0. Nulling the adapter forces SetQuickQuotePricingDetailsApapter to build a new
        /// adapter and subscribe its click events, instead of swapping items into the old one.
        /// </summary>
        void SetEconomyOption()
        {
            _selectedTabPosition = 0;

            _economyOption.SetBackgroundResource(Resource.Drawable.tab_left_active);
            _expressOption.SetBackgroundResource(Resource.Drawable.tab_center_normal);
            _standardOption.SetBackgroundResource(Resource.Drawable.tab_right_normal);

            _quickQuotePricingDetailsRVAdapter = null;
            SetEconomyOptionQuickQuotePricingDetailsApapter(_quickQuotePrice);
        }

        void SetEconomyOptionQuickQuotePricingDetailsApapter(QuickQuotePrice quickQuotePrice)
        {
            SetQuickQuotePricingDetailsApapter(GetEconomyOptionQuickQuotePricingDetails(quickQuotePrice));
        }

        /// <summary>
        /// Economy rows are the rates whose ServiceTypeCategory is SurfaceExport. The result is
        /// null when no price has arrived or the rate list is null, and an empty list when nothing
        /// matches. The express and standard filters below follow the same pattern.
        /// </summary>
        List<AvailableServicesAndRates> GetEconomyOptionQuickQuotePricingDetails(QuickQuotePrice quickQuotePrice)
        {
            List<AvailableServicesAndRates> availableServicesAndRatesList = null;

            availableServicesAndRatesList = quickQuotePrice?.ServiceRateList?.Cast<AvailableServicesAndRates>()?.Where(c => c.ServiceTypeCategory == (int)ServiceTypeCategory.SurfaceExport)?.ToList();
            return availableServicesAndRatesList;
        }

        /// <summary>
        /// Tab 1. This mirrors SetEconomyOption, highlighting the centre tab and rebuilding the
        /// adapter from the express rows.
        /// </summary>
        void SetExpressOption()
        {
            _selectedTabPosition = 1;

            _economyOption.SetBackgroundResource(Resource.Drawable.tab_left_normal);
            _expressOption.SetBackgroundResource(Resource.Drawable.tab_center_active);
            _standardOption.SetBackgroundResource(Resource.Drawable.tab_right_normal);

            _quickQuotePricingDetailsRVAdapter = null;
            SetExpressOptionQuickQuotePricingDetailsApapter(_quickQuotePrice);
        }

        void SetExpressOptionQuickQuotePricingDetailsApapter(QuickQuotePrice quickQuotePrice)
        {
            SetQuickQuotePricingDetailsApapter(GetExpressOptionQuickQuotePricingDetails(quickQuotePrice));
        }

        /// <summary>
        /// Express rows are the rates with ServiceTypeCategory NonSurfaceExport.
        /// </summary>
        List<AvailableServicesAndRates> GetExpressOptionQuickQuotePricingDetails(QuickQuotePrice quickQuotePrice)
        {
            List<AvailableServicesAndRates> availableServicesAndRatesList = null;

            availableServicesAndRatesList = quickQuotePrice?.ServiceRateList?.Cast<AvailableServicesAndRates>()?.Where(c => c.ServiceTypeCategory == (int)ServiceTypeCategory.NonSurfaceExport)?.ToList();
            return availableServicesAndRatesList;
        }

        /// <summary>
        /// Tab 2. This mirrors SetEconomyOption, highlighting the right tab and rebuilding the
        /// adapter from the standard rows.
        /// </summary>
        void SetStandardOption()
        {
            _selectedTabPosition = 2;

            _economyOption.SetBackgroundResource(Resource.Drawable.tab_left_normal);
            _expressOption.SetBackgroundResource(Resource.Drawable.tab_center_normal);
            _standardOption.SetBackgroundResource(Resource.Drawable.tab_right_active);

            _quickQuotePricingDetailsRVAdapter = null;
            SetStandardOptionQuickQuotePricingDetailsApapter(_quickQuotePrice);
        }

        void SetStandardOptionQuickQuotePricingDetailsApapter(QuickQuotePrice quickQuotePrice)
        {
            SetQuickQuotePricingDetailsApapter(GetStandardOptionQuickQuotePricingDetails(quickQuotePrice));
        }

        /// <summary>
        /// Standard rows are the rates with ServiceTypeCategory InternationalExport.
        /// </summary>
        List<AvailableServicesAndRates> GetStandardOptionQuickQuotePricingDetails(QuickQuotePrice quickQuotePrice)
        {
            List<AvailableServicesAndRates> availableServicesAndRatesList = null;

            availableServicesAndRatesList = quickQuotePrice?.ServiceRateList?.Cast<AvailableServicesAndRates>()?.Where(c => c.ServiceTypeCategory == (int)ServiceTypeCategory.InternationalExport)?.ToList();
            return availableServicesAndRatesList;
        }

        #endregion

        /// <summary>
        /// These visibility helpers use Gone rather than Invisible, so hidden controls take no
        /// layout space and the rows below move up.
        /// </summary>
        void SetQuotationToggleBtnVisibility(bool showQuotationToggleBtn)
        {
            _saveQuotationCB.Visibility = showQuotationToggleBtn ? ViewStates.Visible : ViewStates.Gone;
        }

        void SetQuotationLabelVisibility(bool showQuotationLabel)
        {
            _saveQuotationLabelTV.Visibility = showQuotationLabel ? ViewStates.Visible : ViewStates.Gone;
        }

        void SetReferenceViewsVisibility(bool showReferenceViews)
        {
            _referenceET.Visibility = showReferenceViews ? ViewStates.Visible : ViewStates.Gone;
            _saveQuotationBtn.Visibility = showReferenceViews ? ViewStates.Visible : ViewStates.Gone;
        }

        void SetSavedReferenceViewsVisibility(bool showSavedReferenceViews)
        {
            _savedReferenceLabelTV.Visibility = showSavedReferenceViews ? ViewStates.Visible : ViewStates.Gone;
            _savedReferenceValueTV.Visibility = showSavedReferenceViews ? ViewStates.Visible : ViewStates.Gone;
        }

        #region QuickQuotePricingDetailsRecyclerView

        /// <summary>
        /// A null list becomes an empty one, so an empty tab shows an empty list instead of
        /// failing. Without an adapter, a new one is built, attached and subscribed. Otherwise the
        /// items are swapped and the whole list is redrawn. The refresh branch is reached when
        /// ParseGetPriceResponse calls this right after a tab handler has built the adapter.
        /// </summary>
        void SetQuickQuotePricingDetailsApapter(List<AvailableServicesAndRates> availableServicesAndRates)
        {
            if (availableServicesAndRates == null)
            {
                availableServicesAndRates = new List<AvailableServicesAndRates>();
            }

            if (_quickQuotePricingDetailsRVAdapter == null)
            {
                _quickQuotePricingDetailsRVAdapter = new QuickQuotePricingDetailsRVAdapter(base.Activity, availableServicesAndRates, _quickQuoteViewModel);
                _quickQuotePricingDetailsRV.SetAdapter(_quickQuotePricingDetailsRVAdapter);
                // The handlers are attached to each new adapter instance. An adapter replaced by a
                // tab switch keeps its handlers but is no longer attached to the list.
                _quickQuotePricingDetailsRVAdapter.BookNowClick += OnBookNowClick;
                _quickQuotePricingDetailsRVAdapter.FindIconClick += OnFindIconClick;
                _quickQuotePricingDetailsRVAdapter.DropOffLocationEditIconClick += DropOffLocationEditIconClick;
            }
            else
            {
                _quickQuotePricingDetailsRVAdapter.SetItems(availableServicesAndRates);
                _quickQuotePricingDetailsRVAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// The position indexes the adapter's current items. An out-of-range position throws here
        /// and is only logged, so no booking starts.
        /// </summary>
        void OnBookNowClick(object sender, int position)
        {
            try
            {
                AvailableServicesAndRates availableServicesAndRates = _quickQuotePricingDetailsRVAdapter.GetItems()[position];
                BookNowApiCall(availableServicesAndRates);
            }
            catch (Exception e)
            {
                Utilities.UtilityDroid.WriteLogD("OnBookNowClick", !e.IsNull() && !string.IsNullOrEmpty(e.Message) ? e.Message : "Error while OnBookNowClick");
            }
        }

        void OnFindIconClick(object sender, int position)
        {
            try
            {
                // No dialog opens once the activity is missing or finishing.
                if (Activity.IsNull() || (!(Activity.IsNull()) && Activity.IsFinishing))
                {
                    return;
                }

                // The dialog shows the tapped row's ServiceName as the description, with OK and
                // Cancel labels. SetCancelable(true) lets the user dismiss it with back.
                Views.CustomViews.CustomAlertDialog alertDialog = new Views.CustomViews.CustomAlertDialog(Activity, ZalmeRexStringResource.DescriptionText, _quickQuotePricingDetailsRVAdapter.GetItems()[position].ServiceName, ZalmeRexStringResource.OkayText, ZalmeRexStringResource.CancelText);
                alertDialog.SetCancelable(true);
                alertDialog.Show();
            }
            catch (Exception e)
            {
                Utilities.UtilityDroid.WriteLogD("OnFindIconClick", !e.IsNull() && !string.IsNullOrEmpty(e.Message) ? e.Message : "Error while OnFindIconClick");
            }
        }

        /// <summary>
        /// Opens the drop-off shop picker for one row. The shop list is the row's collection shops
        /// when that list has entries, else its delivery shops. Failures are logged and leave the
        /// screen unchanged.
        /// </summary>
        void DropOffLocationEditIconClick(object sender, int position)
        {
            try
            {
                List<DortaRen.DropOffDetail> dropOffDetailList = _quickQuotePricingDetailsRVAdapter.GetItems()[position].CollectionDropOffShops != null && _quickQuotePricingDetailsRVAdapter.GetItems()[position].CollectionDropOffShops.Count > 0 ? _quickQuotePricingDetailsRVAdapter.GetItems()[position].CollectionDropOffShops.ToList() : _quickQuotePricingDetailsRVAdapter.GetItems()[position].DeliveryDropOffShops != null && _quickQuotePricingDetailsRVAdapter.GetItems()[position].DeliveryDropOffShops.Count > 0 ? _quickQuotePricingDetailsRVAdapter.GetItems()[position].DeliveryDropOffShops.ToList() : null;
                // A row counts as collection-side when it has a CollectionDropOffId. That id, or
                // else DeliveryDropOffId, is passed to the picker as the currently selected parcel
                // shop number.
                bool isCollectionDropOffLocation = string.IsNullOrEmpty(_quickQuotePricingDetailsRVAdapter.GetItems()[position].CollectionDropOffId) ? false : true;
                string parcelShopNumber = isCollectionDropOffLocation ? _quickQuotePricingDetailsRVAdapter.GetItems()[position].CollectionDropOffId : _quickQuotePricingDetailsRVAdapter.GetItems()[position].DeliveryDropOffId;

                // SelectDropOffLocation is given as the callback, together with the row position
                // and the collection flag, so the picker's choice is written back into this same
                // row.
                DropOffLocationsFragment dropOffLocationsFragment = DropOffLocationsFragment.NewInstance(dropOffDetailList.ToList(), parcelShopNumber, _quickQuotePricingDetailsRVAdapter.GetItems()[position].ServiceName, _quickQuotePricingDetailsRVAdapter.GetItems()[position].ServiceId_ServiceTypeCode, position, isCollectionDropOffLocation, SelectDropOffLocation);
                Utilities.UtilityDroid.SetFragment(this.Activity.SupportFragmentManager, dropOffLocationsFragment, dropOffLocationsFragment.Class.Name, this.Class.Name);
            }
            catch (Exception e)
            {
                Utilities.UtilityDroid.WriteLogD("DropOffLocationEditIconClick", !e.IsNull() && !string.IsNullOrEmpty(e.Message) ? e.Message : "Error while DropOffLocationEditIconClick");
            }
        }

        /// <summary>
        /// Ignores the callback when the shop is null, the adapter or its items are missing, or the
        /// position is past the end. For example, with 3 items, position 3 is ignored.
        /// </summary>
        void SelectDropOffLocation(DortaRen.DropOffDetail dropOffDetail, int itemPosition, bool isCollectionDropOffLocation)
        {
            if (!(dropOffDetail.IsNull()) && !(_quickQuotePricingDetailsRVAdapter.IsNull()) && !(_quickQuotePricingDetailsRVAdapter.GetItems().IsNull()) && _quickQuotePricingDetailsRVAdapter.GetItems().Count > itemPosition)
            {
                // Missing parts become empty strings but the separators stay. For example,
                // Description "Shop A", Street null and PostCode "1234" give "Shop A, , 1234".
                string address = (!string.IsNullOrEmpty(dropOffDetail.Description) ? dropOffDetail.Description : "") + ", " + (!string.IsNullOrEmpty(dropOffDetail.Street) ? dropOffDetail.Street : "") + ", " + (!string.IsNullOrEmpty(dropOffDetail.PostCode) ? dropOffDetail.PostCode : "");

                // Only the collection branch stores the composed address. Both branches copy city,
                // description, shop number, postcode and street, and parse latitude and longitude
                // strings with ApplicationUtility.ParserStringToDecimal.
                if (isCollectionDropOffLocation)
                {
                    _quickQuotePricingDetailsRVAdapter.GetItems()[itemPosition].CollectionDropOffAddress = address;
                    _quickQuotePricingDetailsRVAdapter.GetItems()[itemPosition].CollectionDropOffCity = dropOffDetail.City;
                    _quickQuotePricingDetailsRVAdapter.GetItems()[itemPosition].CollectionDropOffDescription = dropOffDetail.Description;
                    _quickQuotePricingDetailsRVAdapter.GetItems()[itemPosition].CollectionDropOffId = dropOffDetail.ParcelShopNumber;
                    _quickQuotePricingDetailsRVAdapter.GetItems()[itemPosition].CollectionDropOffLatitude = ApplicationUtility.ParserStringToDecimal(dropOffDetail.Latitude);
                    _quickQuotePricingDetailsRVAdapter.GetItems()[itemPosition].CollectionDropOffLongitude = ApplicationUtility.ParserStringToDecimal(dropOffDetail.Longitude);
                    _quickQuotePricingDetailsRVAdapter.GetItems()[itemPosition].CollectionDropOffPostCode = dropOffDetail.PostCode;
                    _quickQuotePricingDetailsRVAdapter.GetItems()[itemPosition].CollectionDropOffStreet = dropOffDetail.Street;
                }
                else
                {
                    _quickQuotePricingDetailsRVAdapter.GetItems()[itemPosition].DeliveryDropOffCity = dropOffDetail.City;
                    _quickQuotePricingDetailsRVAdapter.GetItems()[itemPosition].DeliveryDropOffDescription = dropOffDetail.Description;
                    _quickQuotePricingDetailsRVAdapter.GetItems()[itemPosition].DeliveryDropOffId = dropOffDetail.ParcelShopNumber;
                    _quickQuotePricingDetailsRVAdapter.GetItems()[itemPosition].DeliveryDropOffLatitude = ApplicationUtility.ParserStringToDecimal(dropOffDetail.Latitude);
                    _quickQuotePricingDetailsRVAdapter.GetItems()[itemPosition].DeliveryDropOffLongitude = ApplicationUtility.ParserStringToDecimal(dropOffDetail.Longitude);
                    _quickQuotePricingDetailsRVAdapter.GetItems()[itemPosition].DeliveryDropOffPostCode = dropOffDetail.PostCode;
                    _quickQuotePricingDetailsRVAdapter.GetItems()[itemPosition].DeliveryDropOffStreet = dropOffDetail.Street;
                }

                // A full redraw is needed because the row's fields were changed in place on the
                // adapter's own item objects.
                _quickQuotePricingDetailsRVAdapter.NotifyDataSetChanged();
            }
        }

        #endregion QuickQuotePricingDetailsRecyclerView

        #region Api Calls

        /// <summary>
        /// Two modes. When vanilla quotes or sequential rates are allowed, one request prices
        /// everything. Otherwise one request is sent per service code, each response is merged by
        /// ParseGetPriceResponse, and the loop stops when that method returns false.
        /// </summary>
        async void GetPriceApiCall()
        {
            ShownProgress(true);

            if (_quickQuoteInitialize.QuoteVM.VanillaQuotePreference || _quickQuoteInitialize.QuoteVM.IsSequentialRateAllowed)
            {
                // Task.Run moves the request off the UI thread. The await resumes on the calling
                // UI context, so the parse can update views.
                ResponseDTO<QuickQuotePrice> responseDTO = await Task.Run(async () =>
                {
                    //Seting cancellation token for 2 min
                    _cancellationTokenSource = new CancellationTokenSource();
                    // 120000 ms is two minutes, after which the token is cancelled.
                    _cancellationTokenSource.CancelAfter(120000);
                    CancellationToken cancellationToken = _cancellationTokenSource.Token;
                    return await _quickQuoteViewModel.GetPriceApiCall(_quickQuoteInitialize.QuoteVM, cancellationToken);
                });

                // The flag is true because this single response is also the last one, which allows
                // the no-rates warning.
                ParseGetPriceResponse(responseDTO, true);
                ShownProgress(false);
            }
            else
            {
                // The codes depend on the quote input and the selected package option type.
                List<string> serviceCodes = _quickQuoteViewModel.GetServiceCodes(_quickQuoteInitialize, _selectedPackageOptionType);

                // With no codes, the loop below does not run, so this alert is the only result.
                if (serviceCodes.Count == 0)
                {
                    ShownProgress(false);

                    Utilities.UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, "Quick Quotes Price details not found");
                }

                foreach (string serviceCode in serviceCodes)
                {
                    // QuoteVM is shared and changed in place, so each request carries exactly one
                    // code.
                    _quickQuoteInitialize.QuoteVM.ServiceCode = serviceCode;
                    ResponseDTO<QuickQuotePrice> responseDTO = await Task.Run(async () =>
                    {
                        //Seting cancellation token for 2 min
                        _cancellationTokenSource = new CancellationTokenSource();
                        _cancellationTokenSource.CancelAfter(120000);
                        CancellationToken cancellationToken = _cancellationTokenSource.Token;
                        return await _quickQuoteViewModel.GetPriceApiCall(_quickQuoteInitialize.QuoteVM, cancellationToken);
                    });

                    // Progress is hidden as soon as any response brings rates, so rows already
                    // fetched are shown while later codes are still being requested.
                    if (!(responseDTO.IsNull()) && !(responseDTO.Data.IsNull()) && !(responseDTO.Data.ServiceRateList.IsNull()) && responseDTO.Data.ServiceRateList.ToList().Count > 0)
                    {
                        ShownProgress(false);
                    }

                    // True only on the last code. For example, with 3 codes, the third has index
                    // 2, and 2 + 1 == 3. Only then may ParseGetPriceResponse raise the no-rates
                    // warning.
                    bool fetchQuotePriceLoopCompleted = serviceCodes.IndexOf(serviceCode) + 1 == serviceCodes.Count() ? true : false;
                    bool shouldContinueWithNextLoop = ParseGetPriceResponse(responseDTO, fetchQuotePriceLoopCompleted);

                    // A false result means the activity is gone or the final warning was shown. An
                    // error response for one code still returns true, so the next code is tried.
                    if (!shouldContinueWithNextLoop)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns without showing progress when there is no QuoteVM to carry the reference.
        /// Otherwise the reference is stored on QuoteVM, sent, and the reply goes to
        /// ParseSaveQuotationResponse.
        /// </summary>
        async void SaveQuotationApiCall(string reference)
        {
            if (_quickQuoteInitialize.IsNull() || (!(_quickQuoteInitialize.IsNull()) && _quickQuoteInitialize.QuoteVM == null))
            {
                return;
            }

            ShownProgress(true);
            _quickQuoteInitialize.QuoteVM.QuoteReference = reference;

            ResponseDTO<string> responseDTO = await Task.Run(async () =>
            {
                //Seting cancellation token for 2 min
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                return await _quickQuoteViewModel.SaveQuotationApiCall(_quickQuoteInitialize.QuoteVM, cancellationToken);
            });

            ParseSaveQuotationResponse(responseDTO);
        }

        /// <summary>
        /// Shows progress, builds the booking request and sends it on a worker thread.
        /// ParseBookNowResponse then hides progress and opens the address step on success.
        /// </summary>
        async void BookNowApiCall(AvailableServicesAndRates availableServicesAndRates)
        {
            ShownProgress(true);

            ResponseDTO<ShippingOrderModel> responseDTO = await Task.Run(async () =>
            {
                // The view model may replace availableServicesAndRates through ref. Because the
                // lambda captures the parameter, the replaced object is what ParseBookNowResponse
                // receives below.
                BookQuoteRequest bookQuoteApiCallReq = _quickQuoteViewModel.CreateBookQuoteApiCallReq(_quickQuoteInitialize, ref availableServicesAndRates);

                //Seting cancellation token for 2 min
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                return await _quickQuoteViewModel.BookNowApiCall(bookQuoteApiCallReq, cancellationToken);
            });

            ParseBookNowResponse(responseDTO, availableServicesAndRates);
        }

        #endregion Api Calls

        #region Parse ApiCall Response

        /// <summary>
        /// Merges one price response and redraws the tabs. It returns whether GetPriceApiCall
        /// should request the next code: false when the activity is gone or the final warning was
        /// shown, true otherwise, including after error dialogs.
        /// </summary>
        bool ParseGetPriceResponse(ResponseDTO<QuickQuotePrice> response, bool fetchQuotePriceLoopCompleted)
        {
            if (IsActivityNullOrFinishing())
            {
                return false;
            }

            // A non-Ok status hides progress and shows the server message or the default get-price
            // error. The dialog appears only when ShouldContinueWithSetDataOfFragment allows it
            // for this fragment type.
            if (!(response.IsNull()) && response.Status != ResponseStatus.Ok)
            {
                ShownProgress(false);

                if (ShouldContinueWithSetDataOfFragment(this.GetType()))
                {
                    Utilities.UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetPriceErrorMsg);
                }
            }
            else if (!(response.IsNull()) && response.Data.IsNull())
            {
                // An Ok status with no data gets the same handling, titled as an alert instead of
                // an error.
                ShownProgress(false);

                if (ShouldContinueWithSetDataOfFragment(this.GetType()))
                {
                    Utilities.UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetPriceErrorMsg);
                }
            }
            else
            {
                // Only the first ErrMsgs entry is read, and it overwrites any message kept from an
                // earlier response.
                if (!(response.Data.ErrMsgs.IsNull()) && response.Data.ErrMsgs.Count > 0 && !(response.Data.ErrMsgs[0].IsNull()) && !string.IsNullOrEmpty(response.Data.ErrMsgs[0].ErrorMessage))
                {
                    _errorMessage = response.Data.ErrMsgs[0].ErrorMessage;
                }

                // The first response becomes the accumulator, and later responses append their
                // rates to its list. The cast means the first response's ServiceRateList must be a
                // List<AvailableServicesAndRates>.
                if (_quickQuotePrice.IsNull())
                {
                    _quickQuotePrice = response.Data;
                }
                else if (!(response.Data.ServiceRateList.IsNull()) && response.Data.ServiceRateList.Count > 0)
                {
                    ((List<AvailableServicesAndRates>)_quickQuotePrice.ServiceRateList).AddRange(response.Data.ServiceRateList);
                }

                List<AvailableServicesAndRates> expressOptionQuickQuotePricingDetails = GetExpressOptionQuickQuotePricingDetails(_quickQuotePrice);
                List<AvailableServicesAndRates> economyOptionQuickQuotePricingDetails = GetEconomyOptionQuickQuotePricingDetails(_quickQuotePrice);
                List<AvailableServicesAndRates> standardOptionQuickQuotePricingDetails = GetStandardOptionQuickQuotePricingDetails(_quickQuotePrice);

                // The fallback tab is the first non-empty one in the order economy, express,
                // standard, or 0 when all are empty.
                int tabPosition = 0;

                if (!(economyOptionQuickQuotePricingDetails.IsNull()) && economyOptionQuickQuotePricingDetails.Count > 0)
                {
                    tabPosition = 0;
                }
                else if (!(expressOptionQuickQuotePricingDetails.IsNull()) && expressOptionQuickQuotePricingDetails.Count > 0)
                {
                    tabPosition = 1;
                }
                else if (!(standardOptionQuickQuotePricingDetails.IsNull()) && standardOptionQuickQuotePricingDetails.Count > 0)
                {
                    tabPosition = 2;
                }

                // The current tab is kept while it has rates, otherwise it moves to the fallback.
                // For example, selected 0, economy empty and express with 2 rows gives tabPosition
                // 1, so express is shown.
                if (_selectedTabPosition == 0 && (economyOptionQuickQuotePricingDetails.IsNull() || (!(economyOptionQuickQuotePricingDetails.IsNull()) && economyOptionQuickQuotePricingDetails.Count == 0)))
                {
                    _selectedTabPosition = tabPosition;
                }
                else if (_selectedTabPosition == 1 && (expressOptionQuickQuotePricingDetails.IsNull() || (!(expressOptionQuickQuotePricingDetails.IsNull()) && expressOptionQuickQuotePricingDetails.Count == 0)))
                {
                    _selectedTabPosition = tabPosition;
                }
                else if (_selectedTabPosition == 2 && (standardOptionQuickQuotePricingDetails.IsNull() || (!(standardOptionQuickQuotePricingDetails.IsNull()) && standardOptionQuickQuotePricingDetails.Count == 0)))
                {
                    _selectedTabPosition = tabPosition;
                }

                // Each branch calls the tab handler, which builds a new adapter from the filtered
                // rows. It then calls the setter again, which takes the refresh path with the same
                // rows.
                if (_selectedTabPosition == 0)
                {
                    SetEconomyOption();
                    SetEconomyOptionQuickQuotePricingDetailsApapter(_quickQuotePrice);
                }
                else if (_selectedTabPosition == 1)
                {
                    SetExpressOption();
                    SetExpressOptionQuickQuotePricingDetailsApapter(_quickQuotePrice);
                }
                else if (_selectedTabPosition == 2)
                {
                    SetStandardOption();
                    SetStandardOptionQuickQuotePricingDetailsApapter(_quickQuotePrice);
                }
                // Copies the accumulated rates into the quote input through the view model. The
                // ref lets it replace _quickQuoteInitialize itself.
                _quickQuoteViewModel.FillQuoteVMServiceRateListFromGetPriceApiCallResponse(ref _quickQuoteInitialize, _quickQuotePrice);
            }

            // The warning appears only after the last code, when a response was stored but the
            // merged rate list is empty. If no response ever had data, _quickQuotePrice stays null
            // and no warning appears.
            if (fetchQuotePriceLoopCompleted && !(_quickQuotePrice.IsNull()) && !(_quickQuotePrice.ServiceRateList.IsNull()) && _quickQuotePrice.ServiceRateList.Count <= 0)
            {
                ShownProgress(false);

                Views.CustomViews.CustomAlertDialog alertDialog = new Views.CustomViews.CustomAlertDialog(Activity, ZalmeRexStringResource.WarningText, !string.IsNullOrEmpty(_errorMessage) ? _errorMessage : ZalmeRexStringResource.ApiCallGetPriceErrorMsg, ZalmeRexStringResource.OkayText, ZalmeRexStringResource.CancelText);
                // The dialog is not cancelable, so a button must be pressed. Going, GoBack and
                // Cancel each leave this screen through OnBackPressed unless the activity is
                // already gone.
                alertDialog.SetCancelable(false);
                alertDialog.DialogBtnClick += ((sender1, type) => { if (type == Convert.ToInt32(MainActivity.DialogButtonRequestCode.Going) || type == Convert.ToInt32(MainActivity.DialogButtonRequestCode.GoBack) || type == Convert.ToInt32(MainActivity.DialogButtonRequestCode.Cancel)) { if (IsActivityNullOrFinishing()) { return; } Activity.OnBackPressed(); } });
                alertDialog.Show();

                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns early while the activity is missing or finishing. Otherwise progress is hidden
        /// before any branch, so every outcome ends the spinner.
        /// </summary>
        void ParseSaveQuotationResponse(ResponseDTO<string> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            if (!(response.IsNull()) && response.Status != ResponseStatus.Ok)
            {
                Utilities.UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallSaveQuotationErrorMsg);
            }
            else if (!(response.IsNull()) && string.IsNullOrEmpty(response.Data))
            {
                Utilities.UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallSaveQuotationErrorMsg);
            }
            else
            {
                // On success, the string the server returned is shown as the message.
                Utilities.UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, response.Data);

                // The saved label takes the text still in the field, not the server reply. OR-ing
                // the underline flag keeps the existing paint flags.
                _savedReferenceValueTV.Text = _referenceET.Text.ToString();
                _savedReferenceValueTV.PaintFlags = _savedReferenceValueTV.PaintFlags | PaintFlags.UnderlineText;

                // Editing is locked: the field, button and checkbox are hidden, and the saved
                // reference is shown until it is tapped.
                SetReferenceViewsVisibility(false);
                SetQuotationToggleBtnVisibility(false);
                SetSavedReferenceViewsVisibility(true);
            }
        }

        /// <summary>
        /// A non-Ok status or missing data shows the booking error. Success moves on to the
        /// shipment address step.
        /// </summary>
        void ParseBookNowResponse(ResponseDTO<ShippingOrderModel> response, AvailableServicesAndRates availableServicesAndRates)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            if (!(response.IsNull()) && response.Status != ResponseStatus.Ok)
            {
                Utilities.UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallBookNowErrorMsg);
            }
            else if (!(response.IsNull()) && response.Data.IsNull())
            {
                Utilities.UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallBookNowErrorMsg);
            }
            else
            {
                // Merges the booking reply, the quote input and the chosen rate into the order
                // model for the next screen.
                ShippingOrderModel shippingOrderModel = _quickQuoteViewModel.CreateShippingOrderModelFromQuoteDetails(response.Data, _quickQuoteInitialize.QuoteVM, availableServicesAndRates);

                // Collection and delivery country and state come from QuoteVM. The second argument
                // is passed as null.
                ShipmentAddressFragment shipmentAddressFragment = ShipmentAddressFragment.NewInstance(shippingOrderModel, null, _quickQuoteInitialize.QuoteVM.CollectionCountry, _quickQuoteInitialize.QuoteVM.CollectionState, _quickQuoteInitialize.QuoteVM.DeliveryCountry, _quickQuoteInitialize.QuoteVM.DeliveryState, availableServicesAndRates);
                Utilities.UtilityDroid.SetFragment(this.Activity.SupportFragmentManager, shipmentAddressFragment, shipmentAddressFragment.Class.Name, this.Class.Name);
            }
        }

        #endregion Parse ApiCall Response
    }
}
