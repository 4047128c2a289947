/*
 * Shows the customer-service tickets for one tracking record in a list, with a button to start a
 * new conversation. The fragment is created with a tracking record, which is also stored as JSON
 * in its arguments. After the activity is created, it sets the toolbar title, and that step starts
 * the ticket-history request. The result fills a RecyclerView adapter, and whether the
 * new-conversation button is shown depends on that result. Tapping a row opens the chat screen.
 * The row's hide action sends a request and then flips that ticket's hidden flag in the list.
 */
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.ViewModels;
using Ninject;
using ZalmeRex.Droid.Source.App;
using System.Collections.Generic;
using DortaRen;
using Android.Support.V7.Widget;
using ZalmeRex.Droid.Source.Views.Adapters;
using Android.Views;
using Android.OS;
using System.Threading;
using System.Threading.Tasks;
using Java.Util.Logging;
using System.Linq;
using Android.Content;
using Android.Support.V4.Content;
using Android.Widget;
using DortaRen.Admin;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Resources;
using ZalmeRex.Model.Common;
using ZalmeRex.Droid.Source.Views.Activities;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class TrackingCustomerServiceTicketsFragment : ProgressFragment
    {
        View _contentView;
        Context _context;

        RecyclerView _ticketsRV;

        RelativeLayout _newConversationBtnContainer;

        /// <summary>
        /// Each API call replaces this with a new source, so OnDestroy cancels only the token of
        /// the most recent request.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Tracking record whose tickets are listed; the title, the ticket request and both
        /// navigation targets read its fields.
        /// </summary>
        TrackingsHistoryData _trackingsHistoryData;
        TrackingCustomerServiceTicketsRVAdapter _trackingCustomerServiceTicketsRVAdapter;
        ChatViewModel _chatViewModel;

        public TrackingCustomerServiceTicketsFragment()
        {
        }

        /// <summary>
        /// The record is set on the field and also serialized into the arguments. When Android
        /// later rebuilds the fragment through the empty constructor, the field is null and
        /// OnCreate restores it from the arguments.
        /// </summary>
        public static TrackingCustomerServiceTicketsFragment NewInstance(TrackingsHistoryData trackingsHistoryData)
        {
            var fragment = new TrackingCustomerServiceTicketsFragment();
            fragment._trackingsHistoryData = trackingsHistoryData;
            var args = new Bundle();
            args.PutString("trackings_history_data", Newtonsoft.Json.JsonConvert.SerializeObject(trackingsHistoryData));
            fragment.Arguments = args;
            return fragment;
        }

        void Initialization(View rootView)
        {
            // Later alert dialogs and the empty text use this context, so it is captured here
            // while the fragment is attached.
            _context = Activity;
            _chatViewModel = ZalmeRexApp.Container.Get<ChatViewModel>();

            _newConversationBtnContainer = rootView.FindViewById<RelativeLayout>(Resource.Id.newConversationBtnContainer);


            _ticketsRV = rootView.FindViewById<RecyclerView>(Resource.Id.ticketsRV);
            var ticketsRV_LayoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _ticketsRV.SetLayoutManager(ticketsRV_LayoutManager);
            _ticketsRV.SetItemAnimator(new DefaultItemAnimator());
            DividerItemDecoration dividerItemDecoration = new DividerItemDecoration(_ticketsRV.Context, ticketsRV_LayoutManager.Orientation);
            // The decoration draws the drawable resource between rows instead of the default
            // divider.
            dividerItemDecoration.SetDrawable(ContextCompat.GetDrawable(Activity, Resource.Drawable.recycler_view_row_without_line));
            _ticketsRV.AddItemDecoration(dividerItemDecoration);

        }

        /// <summary>
        /// Must run after Initialization, because it subscribes to the button container that
        /// Initialization looks up.
        /// </summary>
        void InitializeListeners()
        {
            _newConversationBtnContainer.Click += delegate
            {
                // Opens ticket-type selection for this tracking record, with the customer-service
                // ticket type fixed. The current fragment name is passed along with two true
                // flags.
                var ticketTypeSelectFragment = TicketTypeSelectFragment.NewInstance(_trackingsHistoryData.id, _trackingsHistoryData.master_tracking_no, _trackingsHistoryData.carrier, (int)TicketTypes.CustomerServiceOption, _trackingsHistoryData.service_id, false);
                  UtilityDroid.SetFragment(Activity.SupportFragmentManager, ticketTypeSelectFragment, ticketTypeSelectFragment.Class.Name, this.Class.Name, null, true, true);
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
            // Deserializes only when NewInstance did not already set the field, which is the case
            // when the fragment is rebuilt from its arguments.
            if (_trackingsHistoryData == null && Arguments != null)
            {
                _trackingsHistoryData = Newtonsoft.Json.JsonConvert.DeserializeObject<TrackingsHistoryData>(Arguments.GetString("trackings_history_data"));
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The inflated layout is kept rather than returned; base.OnCreateView supplies the
            // returned view, and _contentView is handed to SetContentView in OnActivityCreated.
            _contentView = inflater.Inflate(Resource.Layout.fragment_tracking_cutomer_service_ticket, container, false);
            Initialization(_contentView);
            InitializeListeners();
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Content is shown and marked non-empty before any data arrives; SetTitle then starts
            // the ticket request.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.noData));
            SetContentShown(true);
            SetContentEmpty(false);

            SetTitle();

        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            // Clearing the menu in both callbacks keeps any host-activity items off the toolbar
            // while this fragment is visible.
            menu.Clear();
        }
        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            menu.Clear();
        }
        public override void OnDestroy()
        {
            if (_cancellationTokenSource != null)
            {
                // Cancels the pending request, which is also cancelled automatically after its
                // 120-second timeout.
                _cancellationTokenSource.Cancel();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Casts the host to MainActivity, so the fragment must live in that activity. Every call
        /// reloads the ticket history through the final line.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(_trackingsHistoryData != null ? _trackingsHistoryData.master_tracking_no : ZalmeRexStringResource.TicketsScreenTitle);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.fragmentBackTitle), Resources.GetString(Resource.String.titleTracking));
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(true, ZalmeRexStringResource.FontIconLocationHolo);

            GetTicketHistoryApiCall();
        }


        /// <summary>
        /// The first call creates the adapter and subscribes both event handlers once. Later calls
        /// only swap the items and redraw, so the handlers are not subscribed twice.
        /// </summary>
        private void SetTrackingCustomerServiceTicketsRVAdapter(List<CustomerTicketHistory> customerTicketHistories)
        {
            if (_trackingCustomerServiceTicketsRVAdapter == null)
            {
                _trackingCustomerServiceTicketsRVAdapter = new TrackingCustomerServiceTicketsRVAdapter(Activity, customerTicketHistories);
                _ticketsRV.SetAdapter(_trackingCustomerServiceTicketsRVAdapter);
                _trackingCustomerServiceTicketsRVAdapter.ItemClick += OnTrackingCustomerServiceTicketsRVItemClick;
                _trackingCustomerServiceTicketsRVAdapter.HideActionClick += OnHideActionClick;
            }
            else
            {
                _trackingCustomerServiceTicketsRVAdapter.SetItems(customerTicketHistories);
                _trackingCustomerServiceTicketsRVAdapter.NotifyDataSetChanged();
            }
        }

        private void OnTrackingCustomerServiceTicketsRVItemClick(object sender, int position)
        {
            // Bounds check: with 3 items, position 3 is ignored and only positions 0 to 2 open a
            // chat.
            if (_trackingCustomerServiceTicketsRVAdapter != null && _trackingCustomerServiceTicketsRVAdapter.GetItems() != null
                && _trackingCustomerServiceTicketsRVAdapter.GetItems().Count > position)
            {
                var trackingsHistoryData = _trackingCustomerServiceTicketsRVAdapter.GetItems()[position];
                // A missing service_id is passed as -1. HideShowTicketAction is passed as a
                // callback so the chat screen can update this list's hidden flag.
                var chatFragment = ChatFragment.NewInstance(trackingsHistoryData.TicketId, trackingsHistoryData.IsHidden, (int)TicketTypes.CustomerServiceOption, 0, _trackingsHistoryData.id, _trackingsHistoryData.master_tracking_no, _trackingsHistoryData.carrier
                    , "", _trackingsHistoryData.service_id.HasValue ? _trackingsHistoryData.service_id.Value: -1, HideShowTicketAction);
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, chatFragment, chatFragment.Class.Name, this.Class.Name, null, true, true);
            }
        }


        /// <summary>
        /// Callback used by the chat screen. It sets the hidden flag of the matching ticket to the
        /// given value, rather than toggling it, and redraws the list. It does nothing when the
        /// activity is gone or finishing, or when the list is empty.
        /// </summary>
        private void HideShowTicketAction(long ticketId, bool isHidden)
        {
            if (Activity != null && !Activity.IsFinishing && _trackingCustomerServiceTicketsRVAdapter != null && _trackingCustomerServiceTicketsRVAdapter.GetItems() != null && _trackingCustomerServiceTicketsRVAdapter.GetItems().Count > 0)
            {
                // Start fix in Level2 Support Mobile App : Ticket list is not updating when hide/Show on pop-up – Android , IOS    #**#
                var findPosition = _trackingCustomerServiceTicketsRVAdapter.GetItems().FirstOrDefault(t => t.TicketId == ticketId);
                // No ticket with that id is in the current list, so there is nothing to update.
                if (findPosition == null)
                {
                    return;
                }
                findPosition.IsHidden = isHidden;
                _trackingCustomerServiceTicketsRVAdapter.NotifyDataSetChanged();
                // End  fix in Level2 Support Mobile App 
            }
        }
        private void OnHideActionClick(object sender, int position)
        {
            if (_trackingCustomerServiceTicketsRVAdapter.GetItems() != null
                && _trackingCustomerServiceTicketsRVAdapter.GetItems().Count > position)
            {
                // Only the ticket id is sent; the row's hidden flag changes after the response
                // arrives, in ParseHideShowTicketResponse.
                HideShowTicketApiCall(_trackingCustomerServiceTicketsRVAdapter.GetItems()[position].TicketId);
            }
        }

        public TrackingsHistoryData GetTrackingsHistoryData()
        {
            return _trackingsHistoryData;
        }

        #region WebApi

        /// <summary>
        /// Shows progress, runs the request on a thread-pool task, then resumes on the calling
        /// context to parse the result. The literal 1 and the empty string are passed through to
        /// the view model unchanged.
        /// </summary>
        async void GetTicketHistoryApiCall()
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                // Timeout of 120000 ms, that is 120 seconds.
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var resposne = await _chatViewModel.GetTicketHistoryApiCall(_trackingsHistoryData.id, 1, "", cancellationToken);
                return resposne;
            });
            ParseGetTicketHistoryResponse(response);
        }

        async void HideShowTicketApiCall(long ticketId)
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var resposne = await _chatViewModel.HideShowTicketApiCall(ticketId, cancellationToken);
                return resposne;
            });
            ParseHideShowTicketResponse(response);
        }

        void ParseGetTicketHistoryResponse(ResponseDTO<List<CustomerTicketHistory>> response)
        {
            // Returns early when this check fails, leaving the progress indicator as it was.
            if (!ShouldContinueWithSetDataOfFragment(typeof(TrackingCustomerServiceTicketsFragment)))
            {
                return;
            }
            ShownProgress(false);
            if (response == null
                || response.Status != ResponseStatus.Success)
            {
                // Shows the server message when one is present; otherwise it shows the generic
                // ticket-history error text. This also covers a null response.
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTicketHistoryErrorMsg);
            }
            else if (response != null
                && response.Data == null || (response != null && response.Data != null && response.Data.Count == 0))
            {
                // Reached when the response succeeded but its data list is null or empty.
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTicketHistoryaNoDataMsg);

            }
            else
            {

                // The new-conversation button is hidden when at least one ticket has
                // isTicketExists set. For example, with 3 tickets and 1 existing, the button is
                // Gone; with none existing, it is Visible.
                var List = response.Data.Where(ticketHistory => ticketHistory.isTicketExists).ToList();
                bool Show = List.Count > 0;
                if (Show)
                {
                    _newConversationBtnContainer.Visibility = ViewStates.Gone;
                }
                else
                {
                    _newConversationBtnContainer.Visibility = ViewStates.Visible;
                }
                SetContentShown(true);
                // The full list is shown, including entries without isTicketExists.
                SetTrackingCustomerServiceTicketsRVAdapter(response.Data);
            }
        }

        /// <summary>
        /// The response data is the affected ticket id, and a negative value is treated as a
        /// failure.
        /// </summary>
        void ParseHideShowTicketResponse(ResponseDTO<long> response)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(TrackingCustomerServiceTicketsFragment)))
            {
                return;
            }
            ShownProgress(false);
            if (response == null
                || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallHideShowTicketErrorMsg);
            }
            else if (response != null
                && response.Data < 0)
            {
                // A successful status with a negative id still shows an alert, with the server
                // message or the hide/show error text.
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallHideShowTicketErrorMsg);
            }
            else
            {
                SetContentShown(true);

                var foundItem = _trackingCustomerServiceTicketsRVAdapter.GetItems().Where(t => t.TicketId == response.Data).FirstOrDefault();
                if (foundItem != null)
                {
                    // Toggles the flag locally: if the response data is 42, the ticket with id 42
                    // flips between hidden and shown. An id not in the list changes nothing, but
                    // the list still redraws.
                    foundItem.IsHidden = !foundItem.IsHidden;
                }
                // The adapter already exists here, so this call only resets the same items and
                // redraws the list.
                SetTrackingCustomerServiceTicketsRVAdapter(_trackingCustomerServiceTicketsRVAdapter.GetItems());
            }
        }
        #endregion

    }
}
