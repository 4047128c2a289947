/*
 * Shows the user's customer service ticket history in a list, with a search box and a filter
 * spinner, and loads it through the chat view model on a background task. OnCreateView inflates
 * the layout and wires the views and listeners. OnActivityCreated then hands that view to the
 * ProgressFragment base, fills the spinner and sends the first request with the All filter. A
 * search submit or a spinner change sends the request again, using spinner position plus one as
 * the filter value. Tapping a ticket clears its unread count locally and opens ChatFragment with
 * HideShowTicketAction as a callback, which edits the local list in place.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Ninject;
using DortaRen.Admin;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class TicketsCustomerServiceFragment : ProgressFragment
    {
        /// <summary>
        /// Inflated layout kept between OnCreateView and OnActivityCreated, because OnCreateView
        /// returns the base progress view and this view is installed only later through
        /// SetContentView.
        /// </summary>
        View _contentView;
        Context _context;

        EditText _serachET;
        Spinner _filterOptionsSpinner;
        RecyclerView _ticketsRV;
        CustomTextView _noDataMsgTV;
        RelativeLayout _newConversationBtnContainer;
        TicketCustomerServiceRVAdapter _ticketCustomerServiceRVAdapter;
        ChatViewModel _chatViewModel;

        /// <summary>
        /// Replaced by every request; OnDestroy cancels whichever source the field holds at that
        /// moment.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;
        #region Constructor
        public TicketsCustomerServiceFragment()
        {
        }

        public static TicketsCustomerServiceFragment NewInstance()
        {
            TicketsCustomerServiceFragment fragment = new TicketsCustomerServiceFragment();
            return fragment;
        }
        #endregion

        #region Setup View

        /// <summary>
        /// Reads Activity, so it must run once the fragment is attached; OnCreateView calls it
        /// before InitializeListeners, which needs these fields set.
        /// </summary>
        private void Initialization(View rootView)
        {
            _context = Activity;
            _chatViewModel = ZalmeRexApp.Container.Get<ChatViewModel>();

            _serachET = rootView.FindViewById<EditText>(Resource.Id.searchET);
            _filterOptionsSpinner = rootView.FindViewById<Spinner>(Resource.Id.filterOptionsSpinner);
            _newConversationBtnContainer = rootView.FindViewById<RelativeLayout>(Resource.Id.newConversationBtnContainer);
            _ticketsRV = rootView.FindViewById<RecyclerView>(Resource.Id.ticketHistoryRV);
            _noDataMsgTV = rootView.FindViewById<CustomTextView>(Resource.Id.noDataMsgTV);


            var layoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _ticketsRV.SetLayoutManager(layoutManager);
            _ticketsRV.SetItemAnimator(new DefaultItemAnimator());
            // The divider takes the layout manager's orientation, so it follows the vertical list
            // that LinearLayoutManager gives by default.
            var dividerItemDecoration = new DividerItemDecoration(_ticketsRV.Context, layoutManager.Orientation);
            dividerItemDecoration.SetDrawable(ContextCompat.GetDrawable(Activity, Resource.Drawable.line_divider));
            _ticketsRV.AddItemDecoration(dividerItemDecoration);
        }

        private void InitializeListeners()
        {
            _newConversationBtnContainer.Click += (sender, e) =>
            {
                // Opens an empty conversation: ticket id -1, blank tracking values and no
                // hide/show callback, unlike the item click, which passes the tapped ticket's
                // values.
                var fragment = ChatFragment.NewInstance(-1, false, (int)ConversationType.CustomerCare, 0, 0, "", "", "", -1, null);
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name);
            };

            _serachET.EditorAction += (sender, e) =>
            {
                switch (e.ActionId)
                {
                    // Done submits the search with the filter currently in the spinner, mapped as
                    // position + 1.
                    case ImeAction.Done:
                        e.Handled = true;
                        UtilityDroid.HideSoftKeyboard(Activity, _serachET);
                        GetTicketHistoryApiCall(0, _filterOptionsSpinner.SelectedItemPosition + 1, _serachET.Text);
                        break;
                    default:
                        e.Handled = false;
                        break;
                }
            };

            _serachET.KeyPress += (sender, e) =>
            {
                // Defaults to unhandled so ordinary typing still reaches the EditText; only Enter
                // on key down submits, which keeps one press from searching on both down and up.
                e.Handled = false;
                if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
                {
                    e.Handled = true;
                    UtilityDroid.HideSoftKeyboard(Activity, _serachET);
                    GetTicketHistoryApiCall(0, _filterOptionsSpinner.SelectedItemPosition + 1, _serachET.Text);
                }
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the base class, not the container, takes ownership of
            // this view.
            _contentView = inflater.Inflate(Resource.Layout.ticketsCSFragment, container, false);
            Initialization(_contentView);
            InitializeListeners();
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Installs the view saved in OnCreateView, then shows the content area in its
            // non-empty state before any data arrives.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.emptyTXT));
            SetContentShown(true);
            SetContentEmpty(false);

            SetFilterOptionsSpinnerAdapter();
            // The first load passes All directly instead of reading the spinner, which
            // SetFilterOptionsSpinnerAdapter has just set to All.
            GetTicketHistoryApiCall(0, (int)TicketFilterType.All, _serachET.Text);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            // Clearing the menu here and in OnPrepareOptionsMenu leaves this screen with no option
            // items; the toolbar title is reset each time the menu is built.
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
            // Cancels an API call still in flight when the fragment is destroyed.
            if (_cancellationTokenSource != null) _cancellationTokenSource.Cancel();
            base.OnDestroy();
        }

        /// <summary>
        /// Casts the host to MainActivity, so any other host activity makes these calls throw
        /// InvalidCastException.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.TicketsScreenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.fontIconLeftArrow), Resources.GetString(Resource.String.fontIconMap));
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRexStringResource.FontIconLocationHolo);
        }

        private void SetTicketCustomerServiceRVAdapter(List<CustomerTicketHistory> customerTicketHistories)
        {
            // The adapter is created and its events are subscribed only on the first result. Later
            // results swap the items and refresh, so the handlers are never attached twice.
            if (_ticketCustomerServiceRVAdapter == null)
            {
                _ticketCustomerServiceRVAdapter = new TicketCustomerServiceRVAdapter(Activity, customerTicketHistories);
                _ticketsRV.SetAdapter(_ticketCustomerServiceRVAdapter);
                _ticketCustomerServiceRVAdapter.ItemClick += OnTicketCustomerServiceRVItemClick;
                _ticketCustomerServiceRVAdapter.LocationIconClick += OnTicketCustomerServiceRVItemLocationIconClick;
            }
            else
            {
                _ticketCustomerServiceRVAdapter.SetItems(customerTicketHistories);
                _ticketCustomerServiceRVAdapter.NotifyDataSetChanged();
            }
        }

        private void OnTicketCustomerServiceRVItemClick(object sender, int position)
        {
            // The position is checked against the current list size, because HideShowTicketAction
            // can shrink the list. For example, with 3 items, position 3 is ignored.
            if (_ticketCustomerServiceRVAdapter != null && _ticketCustomerServiceRVAdapter.GetItems() != null && _ticketCustomerServiceRVAdapter.GetItems().Count > position)
            {
                CustomerTicketHistory item = _ticketCustomerServiceRVAdapter.GetItems()[position];
                // Clears the unread count before navigating, so the row shows as read when the
                // user comes back.
                ReadTicketChangeAction(item.TicketId);
                var fragment = ChatFragment.NewInstance(item.TicketId, item.IsHidden, (int)ConversationType.CustomerCare, 0, (int)item.TrackingId, item.TrackingNumber, item.Carrier, "", -1, HideShowTicketAction);
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name);
            }
        }

        private void OnTicketCustomerServiceRVItemLocationIconClick(object sender, int position)
        {
            if (_ticketCustomerServiceRVAdapter != null && _ticketCustomerServiceRVAdapter.GetItems() != null && _ticketCustomerServiceRVAdapter.GetItems().Count > position)
            {
                CustomerTicketHistory item = _ticketCustomerServiceRVAdapter.GetItems()[position];
                ((MainActivity)Activity).ShowTrackingDetailsDialogFragment(item.TrackingId, item.Carrier);
            }
        }
        #endregion

        #region Adapter

        public void SetFilterOptionsSpinnerAdapter()
        {
            var items = _chatViewModel.GetTicketFilterTypes();
            var adapter = new ArrayAdapter<string>(_context, Resource.Layout.spinnerViewItem, items);
            // Setting the adapter and the selection could raise ItemSelected, so the handler is
            // detached first. Detaching with -= before re-adding also keeps a second subscription
            // from forming if this method runs again.
            _filterOptionsSpinner.Selected = false;
            adapter.SetDropDownViewResource(Resource.Layout.spinnerDropDownItem);
            _filterOptionsSpinner.Adapter = adapter;
            // Inverse of the position + 1 mapping used elsewhere: filter value All sits at spinner
            // position All - 1.
            _filterOptionsSpinner.SetSelection((int)TicketFilterType.All - 1);
            _filterOptionsSpinner.ItemSelected -= OnFilterOptionsSpinnerItemSelect;

            // Posting defers re-attaching the handler until the queued UI work has run, so the
            // selection made above is not delivered while it is being set up.
            _filterOptionsSpinner.Post(() => _filterOptionsSpinner.ItemSelected += OnFilterOptionsSpinnerItemSelect);
        }
        #endregion

        #region Action

        private void OnFilterOptionsSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            UtilityDroid.HideSoftKeyboard(Activity);
            // Spinner position p becomes filter value p + 1; the current search text is kept.
            GetTicketHistoryApiCall(0, e.Position + 1, _serachET.Text);
        }

        /// <summary>
        /// when hide/show ticket the local item should update
        /// </summary>
        /// <param name="ticketId"></param>
        /// <param name="isHidden"></param>
        private void HideShowTicketAction(long ticketId, bool isHidden)
        {
            // The guard skips the update if the host is gone or finishing, since the callback
            // arrives from the chat screen after this list was built.
            if (Activity != null && !Activity.IsFinishing && _ticketCustomerServiceRVAdapter != null && _ticketCustomerServiceRVAdapter.GetItems() != null && _ticketCustomerServiceRVAdapter.GetItems().Count > 0)
            {
                var ticket = _ticketCustomerServiceRVAdapter.GetItems().FirstOrDefault(t => t.TicketId == ticketId);
                if (ticket == null) return;

                // With the Closed filter, a ticket reported as not hidden is dropped from the
                // list.
                if (_filterOptionsSpinner.SelectedItemPosition + 1 == (int)TicketFilterType.Closed && !isHidden)
                {
                    _ticketCustomerServiceRVAdapter.GetItems().Remove(ticket);
                }
                else if ((_filterOptionsSpinner.SelectedItemPosition + 1 != (int)TicketFilterType.All &&
                        _filterOptionsSpinner.SelectedItemPosition + 1 != (int)TicketFilterType.Closed) && isHidden)
                {
                    _ticketCustomerServiceRVAdapter.GetItems().Remove(ticket);
                }
                else
                {
                    ticket.IsHidden = isHidden;
                }

                // Rebinds the whole list, since a row may have been removed rather than just
                // changed.
                _ticketCustomerServiceRVAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// when read ticket the local item should update
        /// </summary>
        /// <param name="ticketId"></param>
        private void ReadTicketChangeAction(long ticketId)
        {
            // Same guard as HideShowTicketAction; an id not in the list leaves everything
            // unchanged.
            if (Activity != null && !Activity.IsFinishing && _ticketCustomerServiceRVAdapter != null && _ticketCustomerServiceRVAdapter.GetItems() != null && _ticketCustomerServiceRVAdapter.GetItems().Count > 0)
            {
                var ticket = _ticketCustomerServiceRVAdapter.GetItems().FirstOrDefault(t => t.TicketId == ticketId);
                if (ticket == null) return;
                ticket.NotificationCount = 0;
                _ticketCustomerServiceRVAdapter.NotifyDataSetChanged();
            }
        }
        #endregion

        #region ApiCall
        /// <summary>
        /// call get ticket history from api
        /// </summary>
        /// <param name="ticketID"></param>
        /// <param name="ticketFilterType"><see cref="TicketFilterType"/></param>
        private async void GetTicketHistoryApiCall(int ticketID, int ticketFilterType, string serachStr)
        {
            // The progress indicator stays on until ParseGetTicketHistoryResponse turns it off.
            // The await resumes on the UI thread, so parsing can touch the views.
            ShownProgress(true);
            ResponseDTO<List<CustomerTicketHistory>> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                // Timeout of 2 * 60 * 1000 = 120000 ms, two minutes, after which the token cancels
                // the call.
                _cancellationTokenSource.CancelAfter(2 * 60 * 1000);
                var cancellationToken = _cancellationTokenSource.Token;
                var apiCallResponse = await _chatViewModel.GetTicketHistoryApiCall(ticketID, ticketFilterType, serachStr, cancellationToken);
                return apiCallResponse;
            });

            ParseGetTicketHistoryResponse(response);
        }

        /// <summary>
        /// handle the response of get ticket history
        /// </summary>
        /// <param name="response"></param>
        private void ParseGetTicketHistoryResponse(ResponseDTO<List<CustomerTicketHistory>> response)
        {
            // Stops before touching any views if the fragment can no longer take data; in that
            // case the progress indicator is not turned off.
            if (!ShouldContinueWithSetDataOfFragment(GetType())) return;
            ShownProgress(false);
            if (response == null || response.Status != ResponseStatus.Success)
            {
                // Uses the server's message when there is one, otherwise the default error text.
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTicketHistoryErrorMsg);
            }
            else if (response != null && response.Data == null || (response != null && response.Data != null && response.Data.Count == 0))
            {
                _noDataMsgTV.Visibility = ViewStates.Visible;
                _noDataMsgTV.Text = ZalmeRexStringResource.ApiCallGetTicketHistoryaNoDataMsg;
                SetTicketCustomerServiceRVAdapter(response.Data);
            }
            else
            {
                // Content is shown again and the no-data message hidden before the list is bound.
                SetContentShown(true);
                _noDataMsgTV.Visibility = ViewStates.Gone;
                SetTicketCustomerServiceRVAdapter(response.Data);
            }
        }
        #endregion
    }
}
