/*
 * Shows a paged list of ticket notifications. Each page comes from the chat view model and is
 * appended to the notes already loaded; the view model regroups all of them into chat items, which
 * the adapter shows. The adapter's three events drive the rest: a tap on the row after the last
 * item loads the next page, and a tap on any other row opens its ticket in a ChatFragment.
 * Mark-as-read sets the statuses locally, saves them, and puts the old statuses back if the save
 * fails. Clear-all lets the view model remove a group from both lists.
 */
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.Utility;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;
using DortaRen.Admin;
namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class NotificationsFragment : ProgressFragment
    {
        #region View Objects
        View _contentView;
        Android.Content.Context _context;
        RecyclerView _notificationsRV;
        NotificationsRVAdapter _notificationsRVAdapter;
        #endregion

        #region ViewModels
        ChatViewModel _chatViewModel;
        #endregion

        #region Class Objects
        /// <summary>
        /// Each API call puts a new source here, so OnDestroy cancels only the call that started
        /// most recently.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Raw notes from every page loaded so far. It grows by one page per fetch and is passed by
        /// ref so the view model can edit it for mark-as-read and clear-all.
        /// </summary>
        List<TicketNotes> _ticketNotifications;
        /// <summary>
        /// The load-more row appears only when a fetch returns exactly this many notes.
        /// </summary>
        int _pageSize = 10;
        /// <summary>
        /// Starts at 1 and goes up by one on each load-more tap; it is never reset in this
        /// fragment.
        /// </summary>
        int _pageNumber = 1;
        #endregion

        #region Constructors
        public NotificationsFragment()
        {
        }
        #endregion

        #region Override Activity Methods
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The inflated layout is kept and only attached in OnActivityCreated through
            // SetContentView; the view returned here is the base class's progress container.
            _contentView = inflater.Inflate(Resource.Layout.notifications_fragment, container, false);
            Initialization(_contentView);
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            SetContentView(_contentView);
            // The empty text set here is replaced with a server or error message when a fetch
            // fails or returns no data.
            SetEmptyText(_context.GetString(Resource.String.empty_content_message));
            SetContentShown(true);
            SetContentEmpty(false);
            
            #region Call Functions
            SetTitle();
            Utilities.UtilityDroid.HideSoftKeyboard(Activity);
            // The first fetch starts once the activity exists, because SetTitle and the adapter
            // both need Activity.
            GetTicketNotificationsApiCall(_pageNumber, _pageSize);
            #endregion
        }
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            // Clearing the menu hides any items the host activity added while this screen shows.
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
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
            base.OnDestroy();
        }
        #endregion

        #region Initializations
        public static NotificationsFragment NewInstance()
        {
            var frag = new NotificationsFragment();
            return frag;
        }
        void Initialization(View rootView)
        {
            #region Initialization Objects
            // Activity is already attached at OnCreateView, so this context is valid from here on.
            _context = Activity;
            #endregion

            #region ViewModel Objects
            _chatViewModel = ZalmeRexApp.Container.Get<ChatViewModel>();
            #endregion

            #region Views

            #region RecyclerView
            _notificationsRV = rootView.FindViewById<RecyclerView>(Resource.Id.notifications_rv);
            var layoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _notificationsRV.SetLayoutManager(layoutManager);
            _notificationsRV.SetItemAnimator(new DefaultItemAnimator());
            #endregion

            #endregion
        }
        /// <summary>
        /// Activity is cast to MainActivity, so this fragment must be hosted by MainActivity or the
        /// cast throws.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(string.Empty);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.main_toolbar_back_btn_font_icon), Resources.GetString(Resource.String.main_toolbar_check_in_title));
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, ZalmeRexStringResource.FontIconLocationHolo);
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(true);
        }
        #endregion

        #region Fragment Functions
        /// <summary>
        /// The first call creates the adapter and subscribes its events; later calls only swap in
        /// the items, so each handler is subscribed once. With null items the list is emptied and
        /// load-more is turned off.
        /// </summary>
        void SetNotificationsRVApapter(List<ChatItem> items, bool showLoadMore)
        {
            if (items == null)
            {
                items = new List<ChatItem>();
                showLoadMore = false;
            }

            if (_notificationsRVAdapter == null)
            {
                _notificationsRVAdapter = new NotificationsRVAdapter(Activity, items, _chatViewModel, showLoadMore);
                _notificationsRV.SetAdapter(_notificationsRVAdapter);

                _notificationsRVAdapter.ItemClick += OnNotificationRVItemClick;
                _notificationsRVAdapter.MarkAsReadClick += OnNotificationRVItemMarkAsReadClick;
                _notificationsRVAdapter.ClearAllClick += OnNotificationRVItemClearAllClick;
            }
            else
            {
                // The old items are removed before SetItems so the regrouped full list replaces
                // them rather than being added after them.
                if (_notificationsRVAdapter.GetItems() != null && _notificationsRVAdapter.GetItems().Count > 0)
                {
                    _notificationsRVAdapter.RemoveAllItems();
                }

                _notificationsRVAdapter.SetItems(items);
                _notificationsRVAdapter.ShowoadMore = showLoadMore;                
                _notificationsRVAdapter.NotifyDataSetChanged();
            }
        }
        #endregion

        #region OnRV Events
        /// <summary>
        /// Position equal to the item count is the load-more row after the last item. For example,
        /// with 10 items, tapping position 10 moves _pageNumber from 1 to 2 and fetches the next
        /// page. Lower positions are real notifications.
        /// </summary>
        void OnNotificationRVItemClick(object sender, int position)
        {
            if (_notificationsRVAdapter != null && _notificationsRVAdapter.GetItems() != null && _notificationsRVAdapter.GetItems().Count == position)
            {
                _pageNumber = _pageNumber + 1;
                GetTicketNotificationsApiCall(_pageNumber, _pageSize);
            }
            else if (_notificationsRVAdapter != null && _notificationsRVAdapter.GetItems() != null && _notificationsRVAdapter.GetItems().Count > position)
            {
                var selectedTicketNotification = _chatViewModel.GetSelctedTicketNotificationTicketNotes(_notificationsRVAdapter.GetItems(), position);

                var ticketTypes = selectedTicketNotification.TicketType;
                // If TicketType is null or does not name a TicketTypes member, Enum.Parse throws
                // and the ticket opens as ExceptionalCase.
                var ticketType = TicketTypes.ExceptionalCase;
                try
                {
                    ticketType = (TicketTypes)Enum.Parse(typeof(TicketTypes), ticketTypes);
                }
                catch (Exception)
                {
                    ticketType = TicketTypes.ExceptionalCase;
                }

                // Only the ticket, type, subtype and tracking ids are passed; the remaining
                // arguments are blank, -1 or null.
                var fragment = ChatFragment.NewInstance(selectedTicketNotification.TicketId, false, (int)ticketType, selectedTicketNotification.SubTypeId, selectedTicketNotification.TrackingId, "", "", "", -1, null);
                Utilities.UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, Class.Name, null, true, true);
            }
        }
        void OnNotificationRVItemMarkAsReadClick(object sender, int position)
        {
            if(_notificationsRVAdapter != null)
            {
                var chatItems = _notificationsRVAdapter.GetItems();
                var selectedTicketNotes = _chatViewModel.GetSeletedTicketNotificationGroupItemTicketNotes(chatItems, ref _ticketNotifications, position);
                // The statuses are copied before they are set to Read, so
                // ParseSaveTicketNotificationStatusResponse can restore them item by item if the
                // save fails.
                var previousNotificationStatuses = selectedTicketNotes.Select(c => c.NotificationStatus).ToList();                

                _chatViewModel.SetTicketNotificationStatus(ref selectedTicketNotes, NotificationStatus.Read);
                SaveTicketNotificationStatusApiCall(selectedTicketNotes, previousNotificationStatuses);
            }
        }
        void OnNotificationRVItemClearAllClick(object sender, int position)
        {
            if (_notificationsRVAdapter != null)
            {
                var chatItems = _notificationsRVAdapter.GetItems();                

                // The view model edits both the adapter's items and the raw notes, so the adapter
                // only needs a refresh and no new fetch.
                _chatViewModel.ClearSelectedTicketNotificationGroupItem(ref chatItems, ref _ticketNotifications, position);
                _notificationsRVAdapter.NotifyDataSetChanged();
            }
        }
        #endregion

        #region Api Calls
        /// <summary>
        /// The request runs on a worker through Task.Run. CancelAfter(120000) cancels it after two
        /// minutes, and OnDestroy can cancel it sooner.
        /// </summary>
        async void GetTicketNotificationsApiCall(int pageNumber, int pageSize)
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                var ticketNotificationFilter = new NotificationFilter()
                {
                    PageNumber = pageNumber,
                    PageSize = pageSize
                };

                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;

                var responseDto = await _chatViewModel.GetTicketNotificationsApiCall(ticketNotificationFilter, cancellationToken);
                return responseDto;
            });
            // A null response, for example from a cancelled request, is handled by the parser as a
            // failure.
            ParseGetTicketNotificationsResponse(response);
        }

        async void SaveTicketNotificationStatusApiCall(List<TicketNotes> ticketNotification, List<NotificationStatus> previousNotificationStatuses)
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;

                var responseDto = await _chatViewModel.SaveTicketNotificationStatusApiCall(ticketNotification, cancellationToken);
                return responseDto;
            });
            ParseSaveTicketNotificationStatusResponse(response, ticketNotification, previousNotificationStatuses);
        }
        #endregion

        #region Api Parser
        void ParseGetTicketNotificationsResponse(ResponseDTO<List<TicketNotes>> response)
        {
            // When this returns false the response is ignored and the progress indicator is not
            // hidden here.
            if (!ShouldContinueWithSetDataOfFragment(typeof(NotificationsFragment)))
            {
                return;
            }

            ShownProgress(false);
            if (response == null || response.Status != ResponseStatus.SUCCESS)
            {
                SetContentShown(true);
                // The server message is preferred when present; otherwise the fixed error text
                // fills the empty view.
                SetEmptyText((response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTicketNotificationsErrorMsg));
                SetContentEmpty(true);
            }
            else if (response != null && response.Data == null)
            {
                SetContentShown(true);
                SetEmptyText((!string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTicketNotificationsNoDataMsg));
                SetContentEmpty(true);
            }
            else
            {
                SetContentShown(true);

                var showLoadMore = false;
                // A full page suggests more may exist. With _pageSize 10, a reply of 10 notes
                // shows load-more and a reply of 7 hides it.
                if(response.Data.Count == _pageSize)
                {
                    showLoadMore = true;
                }

                if(_ticketNotifications == null)
                {
                    _ticketNotifications = new List<TicketNotes>();
                }
                // Pages are added, not replaced, so the adapter always receives the regrouped
                // total of every page loaded so far.
                _ticketNotifications.AddRange(response.Data);

                var ticketNotificationsItem = _chatViewModel.InitTicketNotificationsItems(_ticketNotifications);
                SetNotificationsRVApapter(ticketNotificationsItem, showLoadMore);
            }
        }
        void ParseSaveTicketNotificationStatusResponse(ResponseDTO<bool> response, List<TicketNotes> ticketNotification, List<NotificationStatus> previousNotificationStatuses)
        {
            if (!ShouldContinueWithSetDataOfFragment(typeof(NotificationsFragment)))
            {
                return;
            }

            ShownProgress(false);
            // A failed call and a successful call that returns false both restore the earlier
            // statuses, each with its own dialog title.
            if (response == null || response.Status != ResponseStatus.SUCCESS)
            {
                Utilities.UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, (!string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallSaveTicketNotificationStatusErrorMsg));
                _chatViewModel.ResetTicketNotificationStatus(ref ticketNotification, previousNotificationStatuses);
            }
            else if (response != null && response.Data == false)
            {
                Utilities.UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, (!string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallSaveTicketNotificationStatusNoDataMsg));
                _chatViewModel.ResetTicketNotificationStatus(ref ticketNotification, previousNotificationStatuses);
            }

            // The refresh runs after both success and rollback, so rows show either Read or their
            // restored status.
            if(_notificationsRVAdapter != null)
            {
                _notificationsRVAdapter.NotifyDataSetChanged();
            }
        }
        #endregion
    }
}
