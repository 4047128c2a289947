/*
 * Lets the user pick one of their saved quotations from a spinner, shows that quotation's quote
 * details in a list, and books a chosen quote. When the activity is created it fetches the quote
 * references, puts a placeholder entry at position 0, and fills the spinner. Picking a real entry
 * fetches that quotation's details, which are stored in _savedQuoteDetailsRes and fed to the list
 * adapter. A book-now tap builds a request from the tapped detail plus the stored quotation and
 * package details; on success it opens the shipment address screen. Each call runs through
 * Task.Run with a fresh cancellation source that expires after 120 seconds.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.CustomViews;
using Android.Support.V7.Widget;
using Android.Content;
using Android.Support.V4.Content;
using ZalmeRex.ViewModels;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.Customer.Quote;
using ZalmeRex.SharedUtilities;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.Common.AvailableServicesAndRates;
using System.Collections.Generic;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class SavedQuotesFragment : ProgressFragment
    {
        /// <summary>
        /// Inflated in OnCreateView, but only installed as the progress fragment's content later,
        /// in OnActivityCreated.
        /// </summary>
        View _contentView;
        private Context _context;
        private Spinner _selectQuotationSpinner;
        private RecyclerView _savedQuotesRV;
        private SavedQuotesRVAdapter _savedQuotesRVAdapter;
        private QuickQuoteViewModel _quickQuoteViewModel;
        /// <summary>
        /// Each of the three API calls replaces this source, so OnDestroy cancels only the most
        /// recent one.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Assigned only by ParseGetSavedQuoteDetailResponse. The adapter, the booking request and
        /// the navigation to the address screen all read it. Book-now taps come from adapter rows
        /// that are built from it.
        /// </summary>
        private SavedQuoteDetailsResDTO _savedQuoteDetailsRes;
        /// <summary>
        /// Index 0 always holds the placeholder that the parser inserts, so indexes here match
        /// spinner positions one to one.
        /// </summary>
        private List<ListItemDTO> _quoteReferences;

        public SavedQuotesFragment()
        {

        }

        public static SavedQuotesFragment NewInstance()
        {
            var fragment = new SavedQuotesFragment();
            return fragment;
        }

        void Initialization(View rootView)
        {
            _context = Activity;
            _quickQuoteViewModel = ZalmeRexApp.Container.Get<QuickQuoteViewModel>();

            _selectQuotationSpinner = rootView.FindViewById<Spinner>(Resource.Id.selectQuotationSpinner);

            _savedQuotesRV = rootView.FindViewById<RecyclerView>(Resource.Id.savedQuotesRV);
            // Vertical list. The divider takes its orientation from this same layout manager so
            // the two stay in step.
            LinearLayoutManager layoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _savedQuotesRV.SetLayoutManager(layoutManager);
            _savedQuotesRV.SetItemAnimator(new DefaultItemAnimator());
            DividerItemDecoration dividerItemDecoration = new DividerItemDecoration(_savedQuotesRV.Context, layoutManager.Orientation);
            dividerItemDecoration.SetDrawable(ContextCompat.GetDrawable(Activity, Resource.Drawable.list_divider));
            _savedQuotesRV.AddItemDecoration(dividerItemDecoration);
        }

        #region SUPERCLASS METHODS
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Needed so the options-menu callbacks below run. Those callbacks clear the menu so
            // this screen shows no menu items.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.savedQuotesFragment, container, false);
            Initialization(_contentView);
            // Returns the base class's view rather than _contentView. The inflated layout is
            // handed to the base through SetContentView in OnActivityCreated.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Content must be set before it is shown. The progress indicator is then turned on
            // again by the reference-list call below.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.emptyMessage));
            SetContentShown(true);
            SetContentEmpty(false);
            SetTitle();
            // Runs each time the activity is created, so the spinner is rebuilt from a fresh
            // server list.
            GetQuoteReferenceListApiCall();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            // Clearing drops any items added by the host activity, and SetTitle re-applies the
            // toolbar state when the menu is rebuilt.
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
            _cancellationTokenSource?.Cancel();
            base.OnDestroy();
        }
        #endregion

        /// <summary>
        /// Sets the toolbar on the host MainActivity: it shows this screen's title, hides the logo
        /// and shows a back button with its accessibility descriptions.
        /// </summary>
        void SetTitle()
        {
            (Activity as MainActivity).SetToolbarTitle(ZalmeRex.Resources.ZalmeRexStringResource.SavedQuotesScreenTitle);
            (Activity as MainActivity).SetToolbarLogoVisibilityState(false);
            (Activity as MainActivity).ShowToolbarBackBtn(Resources.GetString(Resource.String.backButton_contentDesc), Resources.GetString(Resource.String.backButton_click_contentDesc));
        }

        void SetSelectQuotationSpinner(List<ListItemDTO> items)
        {
            if (items == null)
            {
                // A null list becomes empty so the spinner still gets a valid adapter.
                items = new List<ListItemDTO>();
            }
            _selectQuotationSpinner.Adapter = null;
            var spinnerAdapter = new ArrayAdapter<ListItemDTO>(Activity, Resource.Layout.select_quotation_item, items);
            _selectQuotationSpinner.Selected = true;
            spinnerAdapter.SetDropDownViewResource(Resource.Layout.select_quotation_dropdown_item);
            _selectQuotationSpinner.Adapter = spinnerAdapter;
            // Removing the handler first stops repeated calls from subscribing it twice. Re-adding
            // it through Post defers it until the view's queued work runs, after the new adapter
            // is attached.
            _selectQuotationSpinner.ItemSelected -= OnSelectQuotationSpinnerItemSelect;
            _selectQuotationSpinner.Post(() =>
            {
                _selectQuotationSpinner.ItemSelected += OnSelectQuotationSpinnerItemSelect;
            });
        }

        void OnSelectQuotationSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Position 0 is the placeholder and is ignored. The count check keeps the index inside
            // the list. Example: 3 references give 4 positions, and only positions 1 to 3 trigger
            // a fetch.
            if(e.Position > 0 && _quoteReferences != null && _quoteReferences.Count > e.Position)
            {
                // The item's string Value is parsed to the integer quotation id sent to the
                // server.
                GetSavedQuoteDetailApiCall(ApplicationUtility.ParserStringToInt(_quoteReferences[e.Position].Value));
            }
        }

        /// <summary>
        /// The parameter is only null-checked; the adapter takes its data from
        /// _savedQuoteDetailsRes directly. The first call creates the adapter and subscribes its
        /// click events once. Later calls swap the items and refresh the list.
        /// </summary>
        void SetSavedQuotesApapter(List<QuoteDetailDTO> items)
        {
            if (items == null)
            {
                return;
            }

            if (_savedQuotesRVAdapter == null)
            {
                _savedQuotesRVAdapter = new SavedQuotesRVAdapter(Activity, _savedQuoteDetailsRes.quoteDetails, _savedQuoteDetailsRes.quotation, _quickQuoteViewModel);
                _savedQuotesRV.SetAdapter(_savedQuotesRVAdapter);
                _savedQuotesRVAdapter.BookNowClick += OnBookNowClick;
                _savedQuotesRVAdapter.FindIconClick += OnFindIconClick;
                return;
            }
            _savedQuotesRVAdapter.SetItems(_savedQuoteDetailsRes.quoteDetails, _savedQuoteDetailsRes.quotation);
            _savedQuotesRVAdapter.NotifyDataSetChanged();
        }

        void OnBookNowClick(object sender, int position)
        {
            try
            {
                // The position comes from the adapter row that was tapped. Any exception is logged
                // with its message, or a fixed text if the message is empty.
                BookNowApiCall(_savedQuotesRVAdapter.GetItems()[position]);
            }
            catch (Exception ex)
            {
                UtilityDroid.WriteLogD("OnBookNowClick", ex != null && !string.IsNullOrEmpty(ex.Message) ? ex.Message : "Error while OnBookNowClick");
            }
        }

        void OnFindIconClick(object sender, int position)
        {
            try
            {
                // Showing a dialog needs a live host activity, so the method returns when there is
                // none or it is finishing.
                if (Activity == null || (Activity != null && Activity.IsFinishing))
                {
                    return;
                }
                // Shows the tapped quote's ServiceName under the description title. The dialog can
                // be dismissed by tapping outside it.
                CustomAlertDialog customAlertDialog = new CustomAlertDialog(Activity, ZalmeRex.Resources.ZalmeRexStringResource.DescriptionText, _savedQuotesRVAdapter.GetItems()[position].ServiceName, ZalmeRex.Resources.ZalmeRexStringResource.OkayText, ZalmeRex.Resources.ZalmeRexStringResource.CancelText, false);
                customAlertDialog.SetCancelable(true);
                customAlertDialog.Show();
            }
            catch (Exception ex)
            {
                UtilityDroid.WriteLogD("OnFindIconClick", ex != null && !string.IsNullOrEmpty(ex.Message) ? ex.Message : "Error while OnFindIconClick");
            }
        }

        async void GetQuoteReferenceListApiCall()
        {
            ShownProgress(true);
            // The view model call runs off the UI thread. The outer await has no
            // ConfigureAwait(false), so the parser resumes on the UI thread's context and can
            // touch views.
            ResponseDTO<List<ListItemDTO>> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                // 120000 ms is a two-minute timeout, after which the token is cancelled.
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancelToken = _cancellationTokenSource.Token;
                var result = await _quickQuoteViewModel.GetQuoteReferenceListApiCall(cancelToken).ConfigureAwait(false);
                return result;
            });
            ParseGetQuoteReferenceListResponse(response);
        }

        /// <summary>
        /// The quotationId comes from the spinner entry that was picked.
        /// </summary>
        async void GetSavedQuoteDetailApiCall(int quotationId)
        {
            ShownProgress(true);
            ResponseDTO<SavedQuoteDetailsResDTO> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancelToken = _cancellationTokenSource.Token;
                var result = await _quickQuoteViewModel.GetSavedQuoteDetailApiCall(quotationId, cancelToken).ConfigureAwait(false);
                return result;
            });
            ParseGetSavedQuoteDetailResponse(response);
        }

        async void BookNowApiCall(QuoteDetailDTO quoteDetailDTO)
        {
            ShownProgress(true);
            // Declared outside the task so that, after the await, its AvailableServicesAndRates
            // can be passed on to the response parser.
            BookQuoteRequest bookQuoteRequest = null;
            ResponseDTO<ShippingOrderModel> response = await Task.Run(async () =>
            {
                // The request combines the tapped detail with the stored quotation and its package
                // detail.
                bookQuoteRequest = _quickQuoteViewModel.CreateBookQuoteApiCallReqForSavedQuotes(quoteDetailDTO, _savedQuoteDetailsRes.quotation, _savedQuoteDetailsRes.quotationPackageDetail);

                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancelToken = _cancellationTokenSource.Token;
                var result = await _quickQuoteViewModel.BookNowApiCall(bookQuoteRequest, cancelToken).ConfigureAwait(false);
                return result;
            });
            ParseBookNowResponse(response, bookQuoteRequest?.AvailableServicesAndRates);
        }

        void ParseGetQuoteReferenceListResponse(ResponseDTO<List<ListItemDTO>> response)
        {
            // Returns early without touching the UI when the base class says this fragment should
            // no longer apply results. The progress state is then left as it was.
            if (!ShouldContinueWithSetDataOfFragment(typeof(SavedQuotesFragment)))
            {
                return;
            }
            ShownProgress(false);

            // A null or non-success response shows an error alert, using the server message when
            // there is one and a default text otherwise.
            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRex.Resources.ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRex.Resources.ZalmeRexStringResource.ApiCallGetQuoteReferenceListErrorMsg);
            }
            else if (response != null && response.Data == null)
            {
                // A successful response with no data gets an informational alert rather than an
                // error.
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRex.Resources.ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRex.Resources.ZalmeRexStringResource.ApiCallGetQuoteReferenceListNoDataMsg);
            }
            else
            {
                _quoteReferences = response.Data;
                if (_quoteReferences == null)
                {
                    _quoteReferences = new List<ListItemDTO>();
                }
                // The placeholder has Value "-1", so the spinner opens on the search prompt, and
                // the selection handler skips it because it sits at position 0.
                ListItemDTO selectItem = new ListItemDTO()
                {
                    Name = ZalmeRex.Resources.ZalmeRexStringResource.SearchText,
                    Value = "-1"
                };
                // This inserts into the response's own list, which is now held in
                // _quoteReferences.
                _quoteReferences.Insert(0, selectItem);
                SetSelectQuotationSpinner(_quoteReferences);
            }
        }

        void ParseGetSavedQuoteDetailResponse(ResponseDTO<SavedQuoteDetailsResDTO> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(SavedQuotesFragment)))
            {
                return;
            }
            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRex.Resources.ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRex.Resources.ZalmeRexStringResource.ApiCallGetSavedQuoteDetailErrorMsg);
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRex.Resources.ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRex.Resources.ZalmeRexStringResource.ApiCallGetSavedQuoteDetailNoDataMsg);
            }
            else
            {
                // Stored before the adapter is set because SetSavedQuotesApapter and the later
                // booking steps read this field.
                _savedQuoteDetailsRes = response.Data;
                SetSavedQuotesApapter(_savedQuoteDetailsRes.quoteDetails);
            }
        }

        void ParseBookNowResponse(ResponseDTO<ShippingOrderModel> response, AvailableServicesAndRates availableServicesAndRates)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(SavedQuotesFragment)))
            {
                return;
            }
            ShownProgress(false);

            if (response == null || response.Status != ResponseStatus.Success)
            {
                // Both failure branches use the error title and return before any navigation
                // happens.
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRex.Resources.ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRex.Resources.ZalmeRexStringResource.ApiCallBookNowErrorMsg);
                return;
            }
            else if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRex.Resources.ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRex.Resources.ZalmeRexStringResource.ApiCallBookNowErrorMsg);
                return;
            }

            // Merges the booked order returned by the server with the stored quotation and the
            // services and rates from the request.
            ShippingOrderModel shippingOrderModel = _quickQuoteViewModel.CreateShippingOrderModelFromQuoteDetails(response.Data, _savedQuoteDetailsRes.quotation, availableServicesAndRates);

            // Collection and delivery country and state come from the stored quotation. The second
            // argument is passed as null.
            ShipmentAddressFragment shipmentAddressFragment = ShipmentAddressFragment.NewInstance(shippingOrderModel, null, _savedQuoteDetailsRes.quotation.CollectionCountry, _savedQuoteDetailsRes.quotation.CollectionState, _savedQuoteDetailsRes.quotation.DeliveryCountry, _savedQuoteDetailsRes.quotation.DeliveryState, availableServicesAndRates);
            // Opens the address screen, using the class names of both fragments as tags for the
            // transaction.
            UtilityDroid.SetFragment(Activity.SupportFragmentManager, shipmentAddressFragment, shipmentAddressFragment.Class.Name, Class.Name, null);
        }
    }
}
