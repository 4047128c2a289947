/*
 * Shows a paged list of booking history records that can be narrowed by search text, a search
 * criteria spinner and a from/to date range, optionally limited to watched shipments.
 * Initialization binds the views and sets a default seven-day range, InitializeListeners wires the
 * filter toggle, date pickers, barcode scan and keyboard search, and OnActivityCreated fills the
 * spinner and fires the first request. Each new search clears the accumulated
 * _bookingHistoryOutputModel list and the adapter, then calls GetBookingHistoryApiCall. That call
 * runs the request on a background task and drops replies that a newer request has overtaken.
 * ParseBookingHistoryResponse appends each page and rebuilds the adapter from everything
 * accumulated so far.
 */
#region Using
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

using Android.Views;
using Android.OS;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Content;
using Android.Support.V4.Content;

using Ninject;

using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Fragments.DialogFragments;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.ViewModels;
using ZalmeRex.Resources;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.SharedUtilities;
using ZalmeRex.Model.Customer.BookingHistory;
using ZalmeRex.Droid.Source.Views.Fragments.DialogFragments;
using ZalmeRex.Model.Utility;
using ZalmeRex.Droid.Source.Views.Adapters;
#endregion

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// TrackingFragment Class the main booking history screen
    /// </summary>
    public class TrackingFragment : ProgressFragment
    {
        #region Fields
        /// <summary>
        /// Layout inflated in OnCreateView and kept until OnActivityCreated hands it to
        /// SetContentView.
        /// </summary>
        private View _contentView;
        /// <summary>
        /// Set to the hosting Activity in Initialization; used for string lookups and for the
        /// spinner adapter.
        /// </summary>
        private Context _context;
        /// <summary>
        /// _serachET search field
        /// </summary>
        private EditText _serachET;
        /// <summary>
        /// _cameraImgTV is use to open the camera section for scanning barcode
        /// </summary>
        private TextView _cameraImgTV;
        /// <summary>
        /// _filterActionView is the static action area that holds Filter along with an arrow symbol and open/close the hidden view that holds Filter Criteria
        /// </summary>
        private LinearLayout _filterActionView;
        /// <summary>
        /// Arrow icon rotated to 90 degrees while the filter container is open and back to 0 when
        /// it is closed.
        /// </summary>
        private TextView _filterActionRightArrowImgTV;
        /// <summary>
        /// _filterViewContainer is the hidden view that holds Filter Criteria and is hidden by default
        /// </summary>
        private RelativeLayout _filterViewContainer;
        /// <summary>
        /// _bookingHistorySearchCriteriaSpinner gcontains the typses of searches you can do
        /// </summary>
        private Spinner _bookingHistorySearchCriteriaSpinner;
        /// <summary>
        /// _fromDateActionViewsContainer is the action area that holds the date the Filter is from 
        /// </summary>
        private LinearLayout _fromDateActionViewsContainer;
        /// <summary>
        /// _fromDateValuelTV is the filter 'from' date
        /// </summary>
        private TextView _fromDateValuelTV;
        /// <summary>
        /// _toDateActionViewsContainer is the action area that holds the date the Filter is to 
        /// </summary>
        private LinearLayout _toDateActionViewsContainer;
        /// <summary>
        /// _toDateValuelTV is the filter 'to' date
        /// </summary>
        private TextView _toDateValuelTV;
        /// <summary>
        /// List that shows the booking history rows, with a vertical layout manager and divider set
        /// up in Initialization.
        /// </summary>
        private RecyclerView _trackingRV;
        /// <summary>
        /// Shown with a no-records message whenever the accumulated list is null or empty after a
        /// response.
        /// </summary>
        private TextView _noDataTV;
        /// <summary>
        /// Created on the first parsed response and reused afterwards, so its click handler is
        /// attached only once.
        /// </summary>
        private TrackingRVAdapter _trackingRVAdapter;
        /// <summary>
        /// Resolved from the app's Ninject container; builds requests, performs the API call,
        /// validates dates and converts rows into list items.
        /// </summary>
        private TrackingViewModel _trackingViewModel;
        /// <summary>
        /// Set only through NewInstance; selects the watch-list title and is passed to every
        /// request.
        /// </summary>
        private bool _isWatchShipment;

        //Api call helper fields
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Filter range start; defaults to seven days before now, and changing it alone does not
        /// reload the list.
        /// </summary>
        private DateTime _fromFilterDate;
        /// <summary>
        /// Filter range end; defaults to now, and choosing it through the picker reloads the list
        /// when the range is valid.
        /// </summary>
        private DateTime _toFilterDate;
        /// <summary>
        /// Accumulates every loaded page; stays null until the first successful response, and its
        /// row count decides which page is requested next.
        /// </summary>
        private BookingHistoryOutputModel _bookingHistoryOutputModel;
        /// <summary>
        /// Rows per request; a reply with exactly this many rows turns on the adapter's load-more
        /// entry.
        /// </summary>
        private const int PageSize = 5;
        /// <summary>
        /// Criteria entries backing the spinner, so a spinner position is also an index into this
        /// list.
        /// </summary>
        private List<ListItemDTO> bookingHistorySearchCriteriaList;
        #endregion

        #region Constructors
        /// <summary>
        /// Parameterless constructor that Android uses when it recreates the fragment itself; use
        /// NewInstance to create a configured instance.
        /// </summary>
        public TrackingFragment() { }

        /// <summary>
        /// Creates the fragment and stores whether it should show watched shipments only.
        /// </summary>
        public static TrackingFragment NewInstance(bool isWatchShipment)
        {
            TrackingFragment trackingFragment = new TrackingFragment();
            trackingFragment._isWatchShipment = isWatchShipment;
            return trackingFragment;
        }
        #endregion

        #region Methods


        #region Initialization Methods
        /// <summary>
        /// Looks up every view, sets up the list and writes the default date range; runs before
        /// InitializeListeners, which subscribes to the views found here.
        /// </summary>
        private void Initialization(View rootView)
        {
            _context = Activity;
            _trackingViewModel = ZalmeRexApp.Container.Get<TrackingViewModel>();

            _serachET = rootView.FindViewById<EditText>(Resource.Id.serachET);
            _cameraImgTV = rootView.FindViewById<TextView>(Resource.Id.cameraImgTV);
            _filterActionView = rootView.FindViewById<LinearLayout>(Resource.Id.filterActionView);
            _filterActionRightArrowImgTV = rootView.FindViewById<TextView>(Resource.Id.filterActionRightArrowImgTV);
            _filterViewContainer = rootView.FindViewById<RelativeLayout>(Resource.Id.filterViewContainer);
            _bookingHistorySearchCriteriaSpinner = rootView.FindViewById<Spinner>(Resource.Id.bookingHistorySearchCriteriaSpinner);
            _fromDateActionViewsContainer = rootView.FindViewById<LinearLayout>(Resource.Id.fromDateActionViewsContainer);
            _fromDateValuelTV = rootView.FindViewById<TextView>(Resource.Id.fromDateValuelTV);
            _toDateActionViewsContainer = rootView.FindViewById<LinearLayout>(Resource.Id.toDateActionViewsContainer);
            _toDateValuelTV = rootView.FindViewById<TextView>(Resource.Id.toDateValuelTV);

            _noDataTV = rootView.FindViewById<TextView>(Resource.Id.noDataTV);
            _trackingRV = rootView.FindViewById<RecyclerView>(Resource.Id.trackingRV);
            // The layout manager is built from the application context, while the divider below
            // takes the list's own context.
            LinearLayoutManager layoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _trackingRV.SetLayoutManager(layoutManager);
            _trackingRV.SetItemAnimator(new DefaultItemAnimator());
            DividerItemDecoration dividerItemDecoration = new DividerItemDecoration(_trackingRV.Context, layoutManager.Orientation);
            // Replaces the default divider with the row_divider drawable.
            dividerItemDecoration.SetDrawable(Android.Support.V4.Content.ContextCompat.GetDrawable(Activity,ZalmeRex.Droid.Resource.Drawable.row_divider));
            _trackingRV.AddItemDecoration(dividerItemDecoration);

            // Must come after the view lookups and the view model assignment, because SetFromDate
            // and SetToDate write to the date text views and read the culture preference; for
            // example, if today is the 10th the range starts on the 3rd.
            SetFromDate(ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind().AddDays(-7));
            SetToDate(ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind());
        }

        #endregion

        #region Event Listeners

        /// <summary>
        /// Attaches handlers for the filter toggle, both date pickers, the barcode button and both
        /// ways of submitting the search box.
        /// </summary>
        private void InitializeListeners()
        {
            // Opens or closes the hidden filter criteria panel and turns the arrow to match.
            _filterActionView.Click += (sender, e) =>
            {
                if (_filterViewContainer.Visibility == ViewStates.Visible)
                {
                    _filterViewContainer.Visibility = ViewStates.Gone;
                    _filterActionRightArrowImgTV.Rotation = 0;
                }
                else
                {
                    _filterViewContainer.Visibility = ViewStates.Visible;
                    _filterActionRightArrowImgTV.Rotation = 90;
                }
            };
            // Opens a date picker seeded with the current from date; the chosen value is only
            // stored and shown, and the list reloads once a to date is picked.
            _fromDateActionViewsContainer.Click += (sender, e) =>
            {
                DateTime currentDate = ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind();
                if (_fromFilterDate != null)
                {
                    currentDate = _fromFilterDate;
                }

                DatePickerDialogFragment datePickerDialogFragment = new DatePickerDialogFragment(Activity, currentDate, OnFromFilterDateSet);
                datePickerDialogFragment.Show(Activity.SupportFragmentManager, "FromDatePickerDialogFragment");
            };
            // Opens a date picker seeded with the current to date; OnToFilterDateSet validates the
            // range and reloads.
            _toDateActionViewsContainer.Click += (sender, e) =>
            {
                DateTime currentDate = ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind();
                if (_toFilterDate != null)
                {
                    currentDate = _toFilterDate;
                }
                DatePickerDialogFragment datePickerDialogFragment = new DatePickerDialogFragment(Activity, currentDate, OnToFilterDateSet);
                datePickerDialogFragment.Show(Activity.SupportFragmentManager, "ToDatePickerDialogFragment");
            };

            // Awaits a barcode scan; a null or empty result shows a read-error alert, otherwise
            // the code goes into the search box and is searched as a tracking number regardless of
            // the spinner.
            _cameraImgTV.Click += async (sender, e) =>
            {
                var result = await _trackingViewModel.ScanBarcode();
                if (!string.IsNullOrEmpty(result))
                {
                    _serachET.Text = result;
                    if (_bookingHistoryOutputModel != null && _bookingHistoryOutputModel.List != null)
                    {
                        _bookingHistoryOutputModel.List.Clear();
                    }

                    if (_trackingRVAdapter != null)
                    {
                        _trackingRVAdapter.RemoveAllItems();
                    }
                    // The list was just cleared, so this yields page 1: an empty list gives 0 / 5
                    // + 1 = 1.
                    int currentPageWhenSearch = CalculateCurrentPageCount();
                    GetBookingHistoryApiCall(PageSize, currentPageWhenSearch, _serachET.Text, GetSelectedBookingHistorySearchCriteria(true), _fromFilterDate, _toFilterDate, _isWatchShipment);
                }
                else
                {
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, ZalmeRexStringResource.BarcodeReadError);
                }
            };
            // Searches when the soft keyboard's Done action fires; other actions stay unhandled so
            // the system still processes them.
            _serachET.EditorAction += (sender, e) =>
            {
                if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
                {
                    e.Handled = true;

                    if (_bookingHistoryOutputModel != null && _bookingHistoryOutputModel.List != null)
                    {
                        _bookingHistoryOutputModel.List.Clear();
                    }

                    if (_trackingRVAdapter != null)
                    {
                        _trackingRVAdapter.RemoveAllItems();
                    }
                    int currentPageWhenSearch = CalculateCurrentPageCount();
                    GetBookingHistoryApiCall(PageSize, currentPageWhenSearch, _serachET.Text, GetSelectedBookingHistorySearchCriteria(), _fromFilterDate, _toFilterDate, _isWatchShipment);
                }
                else
                {
                    e.Handled = false;
                }
            };
            // Searches on a hardware Enter key, acting only on key down so one press does not
            // search twice; all other keys pass through unhandled.
            _serachET.KeyPress += (sender, e) =>
            {
                e.Handled = false;

                if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
                {
                    e.Handled = true;
                    if (_bookingHistoryOutputModel != null && _bookingHistoryOutputModel.List != null)
                    {
                        _bookingHistoryOutputModel.List.Clear();
                    }

                    if (_trackingRVAdapter != null)
                    {
                        _trackingRVAdapter.RemoveAllItems();
                    }
                    int currentPageWhenSearch = CalculateCurrentPageCount();
                    GetBookingHistoryApiCall(PageSize, currentPageWhenSearch, _serachET.Text, GetSelectedBookingHistorySearchCriteria(), _fromFilterDate, _toFilterDate, _isWatchShipment);
                }
            };
        }
        #endregion

        #region Life cycle events
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Inflates the tracking layout but returns the base view; the inflated content is attached
        /// in OnActivityCreated. The host must be a MainActivity because of the cast used for the
        /// toolbar.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.fragment_tracking, container, false);

            Initialization(_contentView);
            InitializeListeners();

            var toolbar = Activity.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            ((MainActivity)Activity).SetSupportActionBar(toolbar);

            //ContentView progress will set on OnActivityCreated, so we call return base.OnCreateView(inflater, container, savedInstanceState);
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// Puts the stored content into the progress container, sets the title and fills the
        /// criteria spinner before the first request. With the spinner filled, the first request
        /// takes its criteria from the first entry instead of falling back to -1.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.general_empty_list_label));
            SetContentShown(true);
            SetContentEmpty(false);

            SetTitle();
            SetBookingHistorySearchCriteriaSpinnerAdapter();

            // Page 1 on a first load; if the fragment's fields still hold earlier rows, this asks
            // for the page after them.
            int currentPage = CalculateCurrentPageCount();
            GetBookingHistoryApiCall(PageSize, currentPage, _serachET.Text, GetSelectedBookingHistorySearchCriteria(), _fromFilterDate, _toFilterDate, _isWatchShipment);
        }

        /// <summary>
        /// Cancels only the most recent request's token source; older sources have already been
        /// replaced in the field.
        /// </summary>
        public override void OnDestroy()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
            base.OnDestroy();
        }
        #endregion


        /// <summary>
        /// Method to Set Title and AppBar image resource
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(_isWatchShipment ? ZalmeRexStringResource.WatchListScreenTitle : ZalmeRexStringResource.TrackingScreenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.toolBarFontIcon), Resources.GetString(Resource.String.ic_location));
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRexStringResource.FontIconLocationHolo); 
        }

        /// <summary>
        /// Returns the selected item SerachCriteria integer key 
        /// </summary>
        /// <returns></returns>
        private int GetSelectedBookingHistorySearchCriteria(bool isSearchForBarCodeScaner = false)
        {
            // The barcode path ignores the spinner and looks up the entry named "Tracking No",
            // returning -1 when there is no such entry.
            if (isSearchForBarCodeScaner)
            {
                ListItemDTO listItemDTO = bookingHistorySearchCriteriaList.Where(a => a.Name == "Tracking No").FirstOrDefault();
                int SerachCriteriaASIntForTrackingNo = listItemDTO != null ? ApplicationUtility.ParserStringToInt(listItemDTO.Value) : -1;
                return SerachCriteriaASIntForTrackingNo;
            }
            // Uses the spinner position as an index into the criteria list and parses that entry's
            // Value; if the list is null or the position is past its end, it returns -1.
            int searchCriteria = bookingHistorySearchCriteriaList != null && bookingHistorySearchCriteriaList.Count > _bookingHistorySearchCriteriaSpinner.SelectedItemPosition ? ApplicationUtility.ParserStringToInt(bookingHistorySearchCriteriaList[_bookingHistorySearchCriteriaSpinner.SelectedItemPosition].Value) : -1;
            return searchCriteria;
        }

        /// <summary>
        /// Sets the SerachCriteria spinner adapter
        /// </summary>
        public void SetBookingHistorySearchCriteriaSpinnerAdapter()
        {
            // Reloads the criteria from the view model every time, so the spinner and
            // GetSelectedBookingHistorySearchCriteria index the same list.
            bookingHistorySearchCriteriaList = _trackingViewModel.GetBookingHistorySearchCriteriaList();

            ArrayAdapter<ListItemDTO> arrayAdapter = new ArrayAdapter<ListItemDTO>(_context, ZalmeRex.Droid.Resource.Layout.item_spinner, bookingHistorySearchCriteriaList);
            _bookingHistorySearchCriteriaSpinner.Selected = false;
            // Detaches the handler before the adapter and selection change, so the handler is
            // never subscribed twice and setting the first entry here does not start a search.
            _bookingHistorySearchCriteriaSpinner.ItemSelected -= OnBookingHistorySearchCriteriaSpinnerItemSelect;
            arrayAdapter.SetDropDownViewResource(ZalmeRex.Droid.Resource.Layout.item_spinner_drop);
            _bookingHistorySearchCriteriaSpinner.Adapter = arrayAdapter;
            _bookingHistorySearchCriteriaSpinner.SetSelection(0, false);
            // Re-attaches the handler from a posted action, after the pending selection work on
            // the spinner has run, so only later user selections trigger a reload.
            _bookingHistorySearchCriteriaSpinner.Post(() =>
            {
                _bookingHistorySearchCriteriaSpinner.ItemSelected += OnBookingHistorySearchCriteriaSpinnerItemSelect;
            });
        }
        /// <summary>
        /// Hides the keyboard, discards all loaded rows and requests the first page with the newly
        /// selected criteria.
        /// </summary>
        private void OnBookingHistorySearchCriteriaSpinnerItemSelect(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            UtilityDroid.HideSoftKeyboard(Activity);
            if (_bookingHistoryOutputModel != null && _bookingHistoryOutputModel.List != null)
            {
                _bookingHistoryOutputModel.List.Clear();
            }

            if (_trackingRVAdapter != null)
            {
                _trackingRVAdapter.RemoveAllItems();
            }

            int currentPageWhenSearch = CalculateCurrentPageCount();
            GetBookingHistoryApiCall(PageSize, currentPageWhenSearch, _serachET.Text, GetSelectedBookingHistorySearchCriteria(), _fromFilterDate, _toFilterDate, _isWatchShipment);
        }

        #region Action handling Methods

        /// <summary>
        /// Stores and shows the picked from date without reloading.
        /// </summary>
        private void OnFromFilterDateSet(int year, int monthOfYear, int dayOfMonth)
        {
            SetFromDate(new DateTime(year, monthOfYear, dayOfMonth));
        }

        /// <summary>
        /// Stores the picked to date and reloads from page 1 only when the view model accepts the
        /// range; otherwise ValidateDateFilterInputs shows an alert and the current rows stay.
        /// </summary>
        private void OnToFilterDateSet(int year, int monthOfYear, int dayOfMonth)
        {
            SetToDate(new DateTime(year, monthOfYear, dayOfMonth));
            if (ValidateDateFilterInputs())
            {
                if (_bookingHistoryOutputModel != null && _bookingHistoryOutputModel.List != null)
                {
                    _bookingHistoryOutputModel.List.Clear();
                }

                if (_trackingRVAdapter != null)
                {
                    _trackingRVAdapter.RemoveAllItems();
                    // Refreshes the list right away so the old rows disappear before the new
                    // response arrives.
                    _trackingRVAdapter.NotifyDataSetChanged();
                }

                // Asks for page 1 explicitly; since the list was just cleared, this matches what
                // CalculateCurrentPageCount would return.
                GetBookingHistoryApiCall(PageSize, 1, _serachET.Text, GetSelectedBookingHistorySearchCriteria(), _fromFilterDate, _toFilterDate, _isWatchShipment);
            }
        }

        /// <summary>
        /// Stores the from date and shows it in the date format for the culture code saved in
        /// preferences.
        /// </summary>
        private void SetFromDate(DateTime dateTime)
        {
            _fromFilterDate = dateTime;
            _fromDateValuelTV.Text = ApplicationUtility.GetDateTime(_fromFilterDate, ApplicationUtility.GetDateFormatAccordingToCulture(_trackingViewModel.GetCultureCodeFromPreference()));
        }

        /// <summary>
        /// Stores the to date and shows it in the date format for the culture code saved in
        /// preferences.
        /// </summary>
        private void SetToDate(DateTime dateTime)
        {
            _toFilterDate = dateTime;
            _toDateValuelTV.Text = ApplicationUtility.GetDateTime(_toFilterDate, ApplicationUtility.GetDateFormatAccordingToCulture(_trackingViewModel.GetCultureCodeFromPreference()));
        }

        /// <summary>
        /// Treats a null or empty message from the view model as a valid range; any other message
        /// is shown in an alert and the method returns false.
        /// </summary>
        private bool ValidateDateFilterInputs()
        {
            string errorMsg = _trackingViewModel.ValidateDateFilterInputs(_fromFilterDate, _toFilterDate);

            if (string.IsNullOrEmpty(errorMsg))
            {
                return true;
            }

            UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, errorMsg);
            return false;
        }

        /// <summary>
        /// Method to Uses _bookingHistoryOutputModel.List if its not null to calculate current page
        /// </summary>
        /// <returns></returns>
        private int CalculateCurrentPageCount()
        {
            // Next page to request from the accumulated row count, using integer division: 10 rows
            // give 10 / 5 + 1 = 3, and a null model or list gives 1.
            return _bookingHistoryOutputModel != null && _bookingHistoryOutputModel.List != null ? (_bookingHistoryOutputModel.List.ToList().Count / PageSize) + 1 : 1;
        }
        /// <summary>
        /// Shows the given items, which ParseBookingHistoryResponse builds from the whole
        /// accumulated list, so the adapter's contents are replaced rather than extended.
        /// </summary>
        private void SetTrackingRVApapter(List<TrackingItem> items, bool showLoadMore)
        {
            if (items == null)
            {
                items = new List<TrackingItem>();
            }
            if (_trackingRVAdapter == null)
            {
                // Created once with the first items; the item click handler is attached here only.
                _trackingRVAdapter = new TrackingRVAdapter(Activity, items, _trackingViewModel, showLoadMore);
                _trackingRV.SetAdapter(_trackingRVAdapter);
                _trackingRVAdapter.ItemClick += OnTrackingRVItemClick;
            }
            else
            {
                // Empties the existing adapter before SetItems so earlier rows are not kept
                // alongside the rebuilt list.
                if (_trackingRVAdapter.GetItems() != null && _trackingRVAdapter.GetItems().Count > 0) //To reset adapter
                {
                    _trackingRVAdapter.RemoveAllItems();
                }

                _trackingRVAdapter.SetItems(items);
                _trackingRVAdapter.ShowoadMore = showLoadMore;
                _trackingRVAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// A click reported with a null item requests the next page after the rows already loaded.
        /// </summary>
        private void OnTrackingRVItemClick(object sender, TrackingItem trackingItem)
        {
            if (trackingItem == null)
            {
                int currentPageWhenSearch = CalculateCurrentPageCount();
                GetBookingHistoryApiCall(PageSize, currentPageWhenSearch, _serachET.Text, GetSelectedBookingHistorySearchCriteria(), _fromFilterDate, _toFilterDate, _isWatchShipment);
                return;
            }
            // Only items whose type is 1 open details; they are handled as TrackingGeneralItem,
            // and the details screen reports status changes back through
            // OnShipmentStatusChangeAction.
            if (trackingItem.GetTrackingItemType().Equals(1))
            {
                TrackingDetailsFragment trackingDetailsFragment = TrackingDetailsFragment.NewInstance((trackingItem as TrackingGeneralItem).TrackingHistory, _isWatchShipment, OnShipmentStatusChangeAction);
                // Shows the details fragment, tagged with its class name and this fragment's class
                // name.
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, trackingDetailsFragment, trackingDetailsFragment.Class.Name, Class.Name);
            }
        }

        /// <summary>
        /// Called back from the details screen. In watch-list mode, a shipment whose watch_status
        /// is now false is removed from both the adapter and the accumulated list, which also
        /// lowers the next page number. The list is refreshed whenever the adapter holds items and
        /// the activity is still usable.
        /// </summary>
        private void OnShipmentStatusChangeAction(TrackingsHistoryData trackingsHistoryData)
        {
            try
            {
                if (!IsActivityNullOrFinishing())
                {
                    if (_trackingRVAdapter != null && _trackingRVAdapter.GetItems() != null && _trackingRVAdapter.GetItems().Count() > 0)
                    {
                        if (_isWatchShipment)
                        {
                            // Finds the displayed general item whose history id matches the
                            // changed shipment; the result may be null.
                            TrackingItem tempTrackingItem = _trackingRVAdapter.GetItems().FirstOrDefault(t => t.GetTrackingItemType() == 1 && (t as TrackingGeneralItem).TrackingHistory != null && (t as TrackingGeneralItem).TrackingHistory.id == trackingsHistoryData.id);
                            if (trackingsHistoryData.watch_status != null && trackingsHistoryData.watch_status.HasValue)
                            {
                                if (trackingsHistoryData.watch_status.Value == false)
                                {
                                    _trackingRVAdapter.GetItems().Remove(tempTrackingItem);
                                    if (_bookingHistoryOutputModel != null && _bookingHistoryOutputModel.List != null)
                                    {
                                        ((List<TrackingsHistoryData>)_bookingHistoryOutputModel.List).RemoveAll(t => t.id == trackingsHistoryData.id);
                                    }
                                }
                            }
                        }

                        _trackingRVAdapter.NotifyDataSetChanged();
                    }
                }
            }
            catch (Exception ex) { }
        }
        #endregion

        #region Api Methods
        /// <summary>
        /// Shows progress, then runs the request on a background task. Each call creates its own
        /// token source and stores it in _cancellationTokenSource, replacing any earlier request's
        /// source.
        /// </summary>
        private async void GetBookingHistoryApiCall(int pageSize, int currentPage, string serachValue, int searchCriteria, DateTime fromdate, DateTime toDate, bool isWatchShipment)
        {
            ShownProgress(true);
            CancellationTokenSource requestTokenSource = new CancellationTokenSource();
            _cancellationTokenSource = requestTokenSource;
            ResponseDTO<BookingHistoryOutputModel> response = await Task.Run(async () =>
            {
                BookingHistoryInputModel board = _trackingViewModel.CreateGetBookingHistoryApiCallRequest(pageSize, currentPage, serachValue, searchCriteria, fromdate, toDate, isWatchShipment);
                // 2 * 60 * 1000 = 120000 milliseconds, so the request is cancelled if it runs past
                // two minutes after it was built.
                requestTokenSource.CancelAfter(2 * 60 * 1000);
                CancellationToken Token = requestTokenSource.Token;
                ResponseDTO<BookingHistoryOutputModel> apiResponse = await _trackingViewModel.GetBookingHistoryApiCall(board, Token);
                return apiResponse;
            });
            // Drops this reply if a newer call has replaced the token source in the meantime. For
            // example, if search A is still running when search B starts, A's late reply is
            // ignored and progress stays up for B.
            if (requestTokenSource != _cancellationTokenSource) { return; }
            ParseBookingHistoryResponse(response);
        } 

        /// <summary>
        /// Hides progress and reports failures in an alert. On success it merges the returned page
        /// into _bookingHistoryOutputModel, sets the no-data label and rebuilds the list.
        /// </summary>
        private void ParseBookingHistoryResponse(ResponseDTO<BookingHistoryOutputModel> response)
        {
            // Returns without touching any views when IsActivityNullOrFinishing reports true.
            if (IsActivityNullOrFinishing()) { return; }

            ShownProgress(false);

            // A null reply or a non-success status shows the server message, or a fallback text,
            // and leaves the loaded rows unchanged.
            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : "Error while get booking history");
                return;
            }
            // A successful reply without data shows an alert and leaves the loaded rows unchanged.
            if (response != null && response.Data == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : "No booking history found");
                return;
            }
            // Load more appears only for a full page: 5 rows give true, 3 rows give false, and a
            // null list gives false.
            bool showLoadMore = response.Data.List != null ? PageSize == response.Data.List.ToList().Count : false;

            // Later pages copy the paging numbers and append their rows after the rows already
            // held.
            if (_bookingHistoryOutputModel != null)
            {
                _bookingHistoryOutputModel.CurrentPage = response.Data.CurrentPage;
                _bookingHistoryOutputModel.TotalRows = response.Data.TotalRows;

                if (_bookingHistoryOutputModel.List != null)
                {
                    ((List<TrackingsHistoryData>)_bookingHistoryOutputModel.List).AddRange(response.Data.List.ToList());
                }
                else
                {
                    _bookingHistoryOutputModel.List = response.Data.List;
                }
            }
            else
            {
                // The first successful reply becomes the accumulated model as is.
                _bookingHistoryOutputModel = response.Data;
            }

            // Shows the no-records message when nothing has accumulated, whether the model or its
            // list is null or the list is empty.
            if (_bookingHistoryOutputModel == null || (_bookingHistoryOutputModel != null && _bookingHistoryOutputModel.List == null) || (_bookingHistoryOutputModel != null && _bookingHistoryOutputModel.List != null && _bookingHistoryOutputModel.List.Count == 0))
            {
                _noDataTV.Text = ZalmeRexStringResource.NoRecordsAvailableForSearchFilterMsg;
                _noDataTV.Visibility = ViewStates.Visible;
            }
            else
            {
                _noDataTV.Visibility = ViewStates.Gone;
            }

            // Builds the list items from every accumulated row through the view model, not just
            // from the page that just arrived.
            SetTrackingRVApapter(_trackingViewModel.InitTrackingItems(_bookingHistoryOutputModel.List.ToList()), showLoadMore);
        }

        #endregion
        #endregion


    }
}
