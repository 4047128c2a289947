/*
 * Shows the chat screen for a single ticket. Once the host activity is ready, it fetches the
 * ticket details on a background task and fills in the subject, type label and carrier logo. It
 * then builds a one-page ViewPager that holds the conversation fragment and opens a SignalR hub
 * connection, whose incoming notes are appended to the shared ticket model. The subject box stays
 * editable only while the loaded subject is blank, and confirming it from the keyboard validates,
 * locks and refreshes the conversation. A toolbar action toggles whether the ticket is hidden and
 * reports the new state through the callback given to NewInstance. OnDestroy cancels the current
 * request, marks the fragment destroyed and disconnects the hub.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using Microsoft.AspNet.SignalR.Client;
using Ninject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DortaRen;
using DortaRen.Admin;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// The loading, content and empty-message states are switched through members inherited from
    /// ProgressFragment: ShownProgress, SetContentShown, SetContentEmpty and SetEmptyText.
    /// </summary>
    public class ChatFragment : ProgressFragment
    {
        View _contentView;
        Context _context;

        RelativeLayout _subjectAndTypeStaticInfoContainer;
        TextView _staticTypeLabelTV, _staticTypeValueTV;
        ImageView _carrierLogoImgView;
        EditText _subjectValueET;
        View _tabBtnTopDividerView;

        ViewPager _viewPager;

        /// <summary>
        /// These fields are seeded by NewInstance; the ticket id, tracking id and selected type are
        /// later overwritten from the server response.
        /// </summary>
        long _ticketId;
        int _ticketType, _ticketSubTypeId, _trackingId;
        string _trackingNumber, _carrierName;
        bool _isTicketHidden;
        /// <summary>
        /// Invoked after a successful hide/show call with the id the server returned and the
        /// flipped hidden flag.
        /// </summary>
        Action<long, bool> _hideShowTicketAction;

        /// <summary>
        /// Assigned by NewInstance; the property reads and writes the same field.
        /// </summary>
        public int _serviceId;
        public int ServiceId { get { return _serviceId; } set { _serviceId = value; } }

        public long TicketId { get { return _ticketId; } set { _ticketId = value; } }
        public int TicketType { get { return _ticketType; } set { _ticketType = value; } }
        public int TrackingId { get { return _trackingId; } set { _trackingId = value; } }
        public int TicketSubTypeId { get { return _ticketSubTypeId; } set { _ticketSubTypeId = value; } }

        public string TrackingNumber { get { return _trackingNumber; } set { _trackingNumber = value; } }
        public string CarrierName { get { return _carrierName; } set { _carrierName = value; } }
        public bool IsTicketHidden { get { return _isTicketHidden; } set { _isTicketHidden = value; } }

        ChatViewModel _chatViewModel;

        /// <summary>
        /// Null until ConnectWithSignalRServer completes, and stays null if the connect attempt
        /// returns nothing.
        /// </summary>
        HubConnection _hubConnection;
        /// <summary>
        /// Each API call replaces this source with a new one, so OnDestroy cancels only whichever
        /// request was started last.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Set in OnDestroy so that a hub connect finishing after destruction disconnects instead
        /// of touching views.
        /// </summary>
        bool _isDestroyed;

        /// <summary>
        /// Filled from the ticket-detail response, then updated by subject edits and incoming chat
        /// messages.
        /// </summary>
        TicketResponseModel _ticketResponseModel;
        /// <summary>
        /// Type text shown in the static info row; it starts with the NewInstance value and is
        /// replaced by the server's SubTypeName when the ticket id is nonzero.
        /// </summary>
        string _selectedTicketType;

        public ChatFragment()
        {
            // Required empty public constructor
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Needed so the host calls OnCreateOptionsMenu and OnPrepareOptionsMenu on this
            // fragment.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The inflated layout is kept rather than returned; OnActivityCreated hands it to
            // SetContentView.
            _contentView = inflater.Inflate(Resource.Layout.FragmentChat, container, false);

            Initialization(_contentView);
            InitializeListeners();

            // Returns the base fragment's view; the chat layout is attached to it later in
            // OnActivityCreated.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.empty_text_no_data));
            // Starts in a shown, non-empty state; GetTicketDetailApiCall turns progress on right
            // after.
            SetContentShown(true); SetContentEmpty(false);
            SetTitle();

            UtilityDroid.HideSoftKeyboard(Activity);

            // With a carrier name, the logo comes from the utility bitmap lookup and is left
            // unchanged if that returns null; without a name, a fixed mipmap is used.
            if (!String.IsNullOrEmpty(_carrierName))
            {
                _carrierLogoImgView.Visibility = ViewStates.Visible;
                var bmp = UtilityDroid.GetServiceCompanyLogoBitmap(Activity, _carrierName);
                if (bmp != null)
                {
                    _carrierLogoImgView.SetImageBitmap(bmp);
                }
            }
            else { _carrierLogoImgView.SetImageResource(Resource.Mipmap.ninjavan_logo); }

            // Rebuilds the menu so the hide/show label matches _isTicketHidden.
            Activity.InvalidateOptionsMenu();

            // Starts the load chain: ticket detail, then parse, then pager setup, then hub
            // connect.
            GetTicketDetailApiCall();
        }


        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            // Cleared first so the menu holds only the items inflated from menu_default.
            menu.Clear();
            inflater.Inflate(Resource.Menu.menu_default, menu);

            // Finds the location item, whose action view is a text label; the label reads "show"
            // when the ticket is hidden and "hide" otherwise, and the click handler is attached to
            // that view.
            for (int i = 0; i != menu.Size(); i++)
            {
                var item = menu.GetItem(i);

                if (item.ItemId == Resource.Id.menu_location)
                {
                    var actionView = item.ActionView;
                    var tvMenu = actionView.FindViewById<TextView>(Resource.Id.tv_shared_menu);
                    tvMenu.Text = _isTicketHidden ? Resources.GetString(Resource.String.menu_show_conversation) : Resources.GetString(Resource.String.menu_hide_conversation);

                    ApplyHideShowTicketMenuItemClick(actionView);
                }
            }

            SetTitle();

        }

        /// <summary>
        /// Repeats the same rebuild every time the menu is prepared, so the label follows state
        /// after each InvalidateOptionsMenu; each pass wires a click handler onto a freshly
        /// inflated action view.
        /// </summary>
        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);

            menu.Clear();
            Activity.MenuInflater.Inflate(Resource.Menu.menu_default, menu);

            for (int i = 0; i != menu.Size(); i++)
            {
                var item = menu.GetItem(i);

                if (item.ItemId == Resource.Id.menu_location)
                {
                    var actionView = item.ActionView;
                    var tvMenu = actionView.FindViewById<TextView>(Resource.Id.tv_shared_menu);
                    tvMenu.Text = _isTicketHidden ? Resources.GetString(Resource.String.menu_show_conversation) : Resources.GetString(Resource.String.menu_hide_conversation);

                    ApplyHideShowTicketMenuItemClick(actionView);
                }
            }
        }

        public override void OnDestroy()
        {
            // Stops the pager from saving its state together with the parent view hierarchy.
            if (_viewPager != null) { _viewPager.SaveFromParentEnabled = false; }
            if (_cancellationTokenSource != null) { _cancellationTokenSource.Cancel(); }
            _isDestroyed = true;
            DisconnectWithSignalRServer();
            base.OnDestroy();
        }


        /// <summary>
        /// Values are written straight into fields rather than into an arguments bundle.
        /// </summary>
        public static ChatFragment NewInstance(long ticketId, bool isTicketHidden, int ticketType, int ticketSubTypeId, int trackingId, string trackingNumber, string carrierName, string selectedTicketType, int serviceId,
            Action<long, bool> hideShowTicketAction)
        {
            ChatFragment fragment = new ChatFragment();
            fragment._ticketId = ticketId;
            fragment._ticketType = ticketType;
            fragment._ticketSubTypeId = ticketSubTypeId;
            fragment._trackingId = trackingId;
            fragment._trackingNumber = trackingNumber;
            fragment._carrierName = carrierName;
            fragment._selectedTicketType = selectedTicketType;

            fragment._isTicketHidden = isTicketHidden;
            fragment._serviceId = serviceId;
            fragment._hideShowTicketAction = hideShowTicketAction;

            return fragment;
        }


        void Initialization(View rootView)
        {
            // The host activity doubles as the context used for string lookups.
            _context = Activity;

            // The view model is resolved from the app's Ninject container.
            _chatViewModel = ZalmeRexApp.Container.Get<ChatViewModel>();

            _subjectAndTypeStaticInfoContainer = rootView.FindViewById<RelativeLayout>(Resource.Id.view_subject_and_type_static_info_container);
            _staticTypeLabelTV = rootView.FindViewById<TextView>(Resource.Id.tv_type_label);
            _staticTypeValueTV = rootView.FindViewById<TextView>(Resource.Id.tv_type_value);

            _carrierLogoImgView = rootView.FindViewById<ImageView>(Resource.Id.iv_carrier_logo);

            _subjectValueET = rootView.FindViewById<EditText>(Resource.Id.et_subject_input_value);
            _tabBtnTopDividerView = rootView.FindViewById<View>(Resource.Id.view_tab_btn_top_divider);

            _viewPager = rootView.FindViewById<ViewPager>(Resource.Id.viewpager);

            // Subject entry starts enabled; the ticket-detail response decides later whether it
            // stays that way.
            SetInfoState(false);

            // Initial type text from NewInstance, shown before server data arrives.
            _staticTypeValueTV.Text = _selectedTicketType;
        }

        void InitializeListeners()
        {
            // Mirrors every keystroke into the model's subject; string.Concat turns the changed
            // character sequence into a string.
            _subjectValueET.TextChanged += (sender, e) =>
            {
                _ticketResponseModel.Subject = string.Concat(e.Text);
            };

            // On the Done action, the event is marked handled and the input is validated. On
            // success, the subject is stored, the box is locked and the conversation is refreshed.
            // Other actions are left unhandled so default handling continues.
            _subjectValueET.EditorAction += (sender, e) =>
            {
                if (e.ActionId == ImeAction.Done)
                {
                    e.Handled = true;

                    if (ValidateInputs())
                    {
                        _ticketResponseModel.Subject = _subjectValueET.Text;
                        _subjectValueET.Enabled = false;

                        SetInfoState(true);
                        SetChatConversationRVAdapter();
                    }
                }
                else { e.Handled = false; }
            };
            // A hardware Enter key-down follows the same path as Done. Handled is reset first so
            // that every other key passes through.
            _subjectValueET.KeyPress += (sender, e) =>
            {
                e.Handled = false;
                if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
                {
                    e.Handled = true;
                    if (ValidateInputs())
                    {
                        _ticketResponseModel.Subject = _subjectValueET.Text;
                        _subjectValueET.Enabled = false;

                        SetInfoState(true);
                        SetChatConversationRVAdapter();
                    }

                }
            };
        }

        void HandleHIdeShowConversitation()
        {
            // Hiding asks for confirmation and proceeds only when the dialog reports button type
            // 0; showing a hidden ticket calls the API directly.
            if (!_isTicketHidden)
            {
                var alertDialog = new CustomAlertDialog(Activity, ZalmeRexStringResource.ConfirmText, "Do you want to hide this conversation from conversation list?", ZalmeRexStringResource.OkayText, ZalmeRexStringResource.CancelText, negativeBtn: true);
                alertDialog.SetCancelable(false);
                alertDialog.DialogBtnClick += (sender1, type) => { if (type == 0) { HideShowTicketApiCall(_ticketId, _isTicketHidden); } };
                alertDialog.Show();
            }
            else { HideShowTicketApiCall(_ticketId, _isTicketHidden); }
        }


        bool ValidateInputs()
        {
            // The view model returns an error message, and null or empty means the subject is
            // acceptable.
            var errorMessage = _chatViewModel.ValidateStartChatInputs(_subjectValueET.Text);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, errorMessage);
                return false;
            }
            return true;
        }

        void ApplyHideShowTicketMenuItemClick(View view)
        {
            // Clicks are ignored when the ticket id is -1 or lower, or while progress is showing,
            // so no second request starts mid-call; an id of 0 still passes.
            view.Click += (sender, e) => { if (_ticketId > -1 && !IsProgressShowing) { HandleHIdeShowConversitation(); } };

        }

        void SetChatConversationRVAdapter()
        {
            // For position 0, FragmentPagerAdapter.InstantiateItem returns the existing page
            // fragment if the manager already holds one; the result is cast to the conversation
            // fragment type.
            var chatConversationFragmet = (ChatConversionFragment)_viewPager.Adapter.InstantiateItem(_viewPager, 0);
            if (chatConversationFragmet != null)
            {
                chatConversationFragmet.SetChatConversationApapter();
            }
        }

        void SetViewPagerContent()
        {
            // Keeps one page on each side of the current page alive.
            _viewPager.OffscreenPageLimit = 1;

            // Child fragments are managed by this fragment's ChildFragmentManager; the start, send
            // and attachment callbacks route back into this class.
            _viewPager.Adapter = new ChatViewpagerAdapter(ChildFragmentManager, _hubConnection, _trackingId, _ticketId, _ticketSubTypeId, _ticketResponseModel,
                onChatStart: OnChatStart, onChatMessageSend: OnChatMessageSend, onAddAttachment: OnAddAttachment);

            // Page selections are forwarded to SetTabIndicatorLocation.
            _viewPager.AddOnPageChangeListener(new ChatViewpagerPageChangeListener(this));
        }

        async void ConnectWithSignalRServer()
        {
            ShownProgress(true);
            // Registers OnChatMessageReceived as the handler for incoming notes while connecting.
            _hubConnection = await _chatViewModel.ConnectWithSignalRServer(OnChatMessageReceived);

            // If the fragment was destroyed during the await, the new connection is closed at
            // once; if the base check says the fragment should no longer set data, the method
            // stops and leaves progress as it is.
            if (_isDestroyed) { DisconnectWithSignalRServer(); return; }
            if (!ShouldContinueWithSetDataOfFragment(typeof(ChatFragment))) { return; }

            // A null connection shows an error dialog, but progress is still cleared below.
            if (_hubConnection == null)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.SignalRServerConnectionErrorMsg);
            }

            ShownProgress(false);
        }

        void DisconnectWithSignalRServer()
        {
            _chatViewModel.DisconnectWithSignalRServer(_hubConnection);
        }

        public void OnChatMessageReceived(object sender, TicketNotes chatModel)
        {
            // Views and the message list are updated on the UI thread. The list is created on
            // first use, the note is appended and the conversation page is refreshed.
            Activity.RunOnUiThread(() =>
            {
                if (_ticketResponseModel.Messages == null) { _ticketResponseModel.Messages = new List<TicketNotes>(); }
                _ticketResponseModel.Messages.Add(chatModel);

                SetChatConversationRVAdapter();
            });
        }

        public void OnChatInItiated()
        {
            Activity.RunOnUiThread(() => { });
        }

        public void SetTitle()
        {
            // Uses the tracking number as the title when present, otherwise the generic tickets
            // title; the location icon is shown only with a tracking number. The casts require the
            // host to be MainActivity.
            var title = !String.IsNullOrEmpty(_trackingNumber) ? _trackingNumber : ZalmeRexStringResource.TicketsScreenTitle;
            ((MainActivity)Activity).SetToolbarTitle(title);
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(!String.IsNullOrEmpty(_trackingNumber), ZalmeRexStringResource.FontIconLocationHolo);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.tf_shared_material_icons_font_name),
                Resources.GetString(Resource.String.font_icon_arrow_back));
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
        }

        /// <summary>
        /// Only the subject box's enabled state changes: true locks it, false unlocks it.
        /// </summary>
        public void SetInfoState(bool showStaticInfo)
        {
            if (showStaticInfo)
            {
                _subjectValueET.Enabled = false;
            }
            else
            {
                _subjectValueET.Enabled = true;
            }
        }

        public void SetTabIndicatorLocation(int position)
        {
        }

        /// <summary>
        /// Called by the conversation fragment when a chat starts, locking the subject.
        /// </summary>
        void OnChatStart()
        {
            SetInfoState(true);
        }

        void OnChatMessageSend(TicketNotes ticketNotes)
        {
        }

        /// <summary>
        /// A new attachment refreshes the conversation page.
        /// </summary>
        void OnAddAttachment()
        {
            SetChatConversationRVAdapter();
        }

        void HandleTicketTypeViewVisibilityState()
        {
            // Both the label and the value collapse (Gone) when the type text is empty.
            _staticTypeLabelTV.Visibility = !String.IsNullOrEmpty(_selectedTicketType) ? ViewStates.Visible : ViewStates.Gone;
            _staticTypeValueTV.Visibility = !String.IsNullOrEmpty(_selectedTicketType) ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// The cancellation source is created on the thread-pool task and times out after 120000
        /// ms, which is two minutes. Because an async void started on the UI thread resumes there
        /// after the await, the parse step runs on the UI thread.
        /// </summary>
        async void GetTicketDetailApiCall()
        {
            ShownProgress(true);

            var taskRespose = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var responseToken = _cancellationTokenSource.Token;

                var response = await _chatViewModel.GetTicketDetailApiCall(_ticketId, responseToken);

                return response;
            });

            ParseGetTicketDetailResponse(taskRespose);
        }

        /// <summary>
        /// Uses the same request pattern, keyed by ticket type instead of ticket id.
        /// </summary>
        async void GetChatInitDataApiCall()
        {
            ShownProgress(true);

            var taskRespose = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var responseToken = _cancellationTokenSource.Token;

                var response = await _chatViewModel.GetChatInitDataApiCall(_ticketType, responseToken);

                return response;
            });

            ParseGetChatInitDataResponse(taskRespose);
        }

        /// <summary>
        /// The pre-call hidden flag is carried through to the parse step, which flips it.
        /// </summary>
        async void HideShowTicketApiCall(long ticketId, bool isTicketHidden)
        {
            ShownProgress(true);

            var taskRespose = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var responseToken = _cancellationTokenSource.Token;

                var response = await _chatViewModel.HideShowTicketApiCall(ticketId, responseToken);

                return response;
            });

            ParseHideShowTicketResponse(taskRespose, isTicketHidden);
        }

        void ParseGetTicketDetailResponse(ResponseDTO<TicketResponseModel> response)
        {
            // Returns without clearing progress when the activity is gone or finishing.
            if (IsActivityNullOrFinishing()) { return; }

            ShownProgress(false);

            // A null response or a non-success status shows the server's message, or a fallback,
            // as the empty text.
            if (response == null || response.Status != ResponseStatus.Success)
            {
                ShownProgress(false); SetContentShown(true);
                SetEmptyText(!string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTicketDetailErrorMsg);
                SetContentEmpty(true);

                return;
            }

            // A success with no data shows the server message or the no-data fallback.
            if (response != null && response.Data == null)
            {
                ShownProgress(false); SetContentShown(true);
                SetEmptyText(!string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTicketDetailNoDateMsg);
                SetContentEmpty(true);

                return;
            }

            SetContentShown(true);

            _ticketResponseModel = response.Data;

            // The server's ticket id replaces the passed one. When it is nonzero, the tracking id
            // and type text are also refreshed, and an empty SubTypeName becomes "", which hides
            // the type views.
            _ticketId = _ticketResponseModel.TicketId;
            if (TicketId != 0)
            {
                _trackingId = _ticketResponseModel.TrackingId;
                _selectedTicketType = !String.IsNullOrEmpty(_ticketResponseModel.SubTypeName) ? _ticketResponseModel.SubTypeName : "";
            }

            HandleTicketTypeViewVisibilityState();
            _staticTypeValueTV.Text = _selectedTicketType;

            _subjectValueET.Text = _ticketResponseModel.Subject;
            // Editable only when the loaded subject is blank or whitespace; for example, a stored
            // subject "Late parcel" leaves the box disabled.
            _subjectValueET.Enabled = string.IsNullOrWhiteSpace(_subjectValueET.Text);

            // The pager is built before the hub connect begins.
            SetViewPagerContent();
            ConnectWithSignalRServer();
        }

        void ParseGetChatInitDataResponse(ResponseDTO<TicketResponseModel> response)
        {
            if (IsActivityNullOrFinishing()) { return; }

            if (response == null || response.Status != ResponseStatus.Success)
            {
                ShownProgress(false); SetContentShown(true);
                SetEmptyText(!string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTicketDetailErrorMsg);
                SetContentEmpty(true);

                return;
            }

            if (response != null && response.Data == null)
            {
                ShownProgress(false); SetContentShown(true);
                SetEmptyText(!string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTicketDetailNoDateMsg);
                SetContentEmpty(true);

                return;
            }

            SetContentShown(true);

            _ticketResponseModel = response.Data;
            // A locally selected type name overrides the server's. For example, a selected
            // "Delivery" replaces the server value, while an empty selection keeps the server
            // value.
            _ticketResponseModel.SubTypeName = !String.IsNullOrEmpty(_selectedTicketType) ? _selectedTicketType : _ticketResponseModel.SubTypeName;
            _ticketId = _ticketResponseModel.TicketId;
            _trackingId = _ticketResponseModel.TrackingId;

            HandleTicketTypeViewVisibilityState();
            SetViewPagerContent();
            ConnectWithSignalRServer();
        }

        void ParseHideShowTicketResponse(ResponseDTO<long> response, bool isTicketHidden)
        {
            if (IsActivityNullOrFinishing()) { return; }
            ShownProgress(false);

            // A null response or a non-success status shows an error dialog and leaves the hidden
            // flag unchanged.
            if (response == null || response.Status != ResponseStatus.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallHideShowTicketErrorMsg);
                return;
            }
            // A negative Data value is treated as failure even when the status is Success.
            if (response != null && response.Data < 0)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallHideShowTicketErrorMsg);
                return;
            }

            // Flipped from the flag captured before the call; hiding a visible ticket turns false
            // into true.
            _isTicketHidden = !isTicketHidden;

            // Rebuilds the menu label, then reports the server's id and the new flag to the owner.
            Activity.InvalidateOptionsMenu();
            _hideShowTicketAction?.Invoke(response.Data, _isTicketHidden);
        }

        /// <summary>
        /// Holds exactly one page, a conversation fragment created when the adapter is built, so
        /// Count is 1 and only position 0 is valid for GetItem.
        /// </summary>
        class ChatViewpagerAdapter : FragmentPagerAdapter
        {
            List<Fragment> _fragments { get; set; }
            public ChatViewpagerAdapter(FragmentManager fm, HubConnection hubConnection, int trackingId, long ticketId, int ticketSubTypeId, TicketResponseModel ticketResponseModel, Action onChatStart, Action<TicketNotes> onChatMessageSend, Action onAddAttachment) : base(fm)
            {
                _fragments = new List<Fragment>();
                _fragments.Add(ChatConversionFragment.NewInstance(hubConnection, trackingId, ticketId, ticketSubTypeId, ticketResponseModel, onChatStartAction: onChatStart, onChatMessageSendAction: onChatMessageSend));
            }

            public override int Count { get { return _fragments.Count(); } }

            public override Fragment GetItem(int position)
            {
                return _fragments[position];
            }
        }

        /// <summary>
        /// Only page selection is acted on; the scroll callbacks do nothing.
        /// </summary>
        class ChatViewpagerPageChangeListener : Java.Lang.Object, ViewPager.IOnPageChangeListener
        {
            ChatFragment _chatFragment;

            public ChatViewpagerPageChangeListener(ChatFragment chatFragment) { _chatFragment = chatFragment; }

            public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) { }

            public void OnPageScrollStateChanged(int state) { }

            public void OnPageSelected(int position)
            {
                _chatFragment.SetTabIndicatorLocation(position);
            }
        }

    }
}
