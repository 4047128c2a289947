/*
 * Drives one ticket's chat screen. It lists the ticket's messages, sends text, quoted replies,
 * edits, file attachments and GIFs through ChatViewModel, and downloads or opens attachments when
 * they are tapped. Every send passes the ValidateInputs check and SendChatMessageApiCall, then
 * ParseSendChatMessageResponse merges the server's notes into _ticketResponseModel.Messages and
 * rebuilds the list. The send progress bar's visibility doubles as a busy flag that blocks
 * overlapping sends. Quote and edit modes live in _isWritingQuoteMessage and
 * _selectedEditableTicketChatItem, which also decide how an unsent draft is saved in OnDestroy and
 * restored in OnActivityCreated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using GiphyDotNet.Model.GiphyImage;
using Java.IO;
using Microsoft.AspNet.SignalR.Client;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Droid.Source.Views.Fragments.DialogFragments;
using ZalmeRex.Model.Utility;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;
using Xamarin.Essentials;
using Android.Support.V13.View.Inputmethod;
using File = Java.IO.File;
using GiffySearchResult = GiphyDotNet.Model.Results.GiphySearchResult;
using ZalmeRex.DataLayer;
using DortaRen;
using DortaRen.Admin;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// Built through NewInstance, which fills the ticket fields and callbacks that the view setup,
    /// sending and draft code all read, so those fields are set before OnCreateView runs.
    /// </summary>
    public class ChatConversionFragment : ProgressFragment
    {
        #region UIControls
        private View _contentView;
        private Context _context;
        private GifSupportEditText _messageET;
        private TextView _attachmentOptionsIconTV;
        private TextView _gifOptionIconTV;
        private EditText _gifSerachET;
        private TextView _gifsearchImgTV;
        private LinearLayout _gifsearchActionViewsContainer;
        private RecyclerView _gifRV;
        private GifRVAdapter _gifRVAdapter;
        private TextView _sendMessageOptionsIconTV;
        private RecyclerView _chatConversationRV;
        private ChatConversationRVAdapter _chatConversationRVAdapter;
        private ProgressBar _sendChatMessageProgress;
        public TextView _chatMessageLeftTV;
        public TextView _profileImgView;
        public TextView _closeOptionsIconTV;
        public RelativeLayout _quoteItemsContainer;

        #endregion

        #region Constants

        /// <summary>
        /// Request code passed to the document picker; OnActivityResult only handles results that
        /// carry this code.
        /// </summary>
        private const int PickFileRequestCode = 1002;

        /// <summary>
        /// Permission request code for opening the document picker. Other permission codes reaching
        /// OnRequestPermissionsResult are treated as chat list positions.
        /// </summary>
        private const int OpenDocumentPickerStoragePermissionRequestId = 1;
        /// <summary>
        /// Exactly two permissions are requested, which is why OnRequestPermissionsResult checks
        /// for two grant results.
        /// </summary>
        private readonly string[] _permissionsStorage =
        {
            Manifest.Permission.WriteExternalStorage,
            Manifest.Permission.ReadExternalStorage
        };

        #endregion

        #region MyRegion

        private HubConnection _hubConnection = null;
        private int _trackingId;
        private int _ticketSubTypeId;
        /// <summary>
        /// Key of the saved draft record; drafts are only written when it is positive.
        /// </summary>
        private long _ticketId;
        /// <summary>
        /// Note currently shown in the quote preview; its ChatId is stored with a Quote draft, or 0
        /// when it is null.
        /// </summary>
        private TicketNotes _quotedTicketNotes;
        /// <summary>
        /// Non-null while a received message is being edited; InitiateSendMessage and
        /// ParseSendChatMessageResponse take the edit path instead of the new-message path when it
        /// is set.
        /// </summary>
        private ChatItem _selectedEditableTicketChatItem;
        private bool _isWritingQuoteMessage = false;
        /// <summary>
        /// Holds the ticket subject, id, type name and the full Messages list that the chat list is
        /// rebuilt from after every change.
        /// </summary>
        private TicketResponseModel _ticketResponseModel;
        private List<ChatItem> _chatConversationRVItems;
        /// <summary>
        /// Replaced on each send or download, so OnDestroy can cancel only the most recent one.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        #endregion

        #region ViewModel and Other declarations

        /// <summary>
        /// Count of one, so DownloadFile runs one download at a time and later taps wait their
        /// turn.
        /// </summary>
        private SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);
        private ChatViewModel _chatViewModel;
        private Action _onChatStartAction;
        private Action<TicketNotes> _onChatMessageSendAction;
        /// <summary>
        /// List position chosen by a long press; ShowChatOptions, ChatOptionSelected and
        /// SetMessageTextFieldForEditMode all read it afterwards.
        /// </summary>
        private int _chatSelectedPosition;
        /// <summary>
        /// Number of GIFs per page. A reply holding exactly this many results turns on the
        /// load-more cell.
        /// </summary>
        private int _giphyDataPageSize = 5;
        /// <summary>
        /// Current GIF search term, reused for paging. Searches with blank input fall back to
        /// "happy".
        /// </summary>
        private string _gifSearchText = "happy";

        #endregion


        #region MyRegion

        public ChatConversionFragment()
        {
        }

        #endregion

        #region Overrides

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The inflated layout is held back and handed to the progress base class only in
            // OnActivityCreated through SetContentView, so the base view is returned here.
            _contentView = inflater.Inflate(Resource.Layout.ChatConversationFragment, container, false);
            Initialization(_contentView);
            InitializeListeners();
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            SetContentView(_contentView);
            // The base class shows its content at once and marks it as not empty, so the empty
            // text is set only in case the base class needs it later.
            SetEmptyText(_context.GetString(Resource.String.no_chat_rooms));
            SetContentShown(true);
            SetContentEmpty(false);
            UtilityDroid.HideSoftKeyboard(Activity);
            // An adapter left from an earlier view is emptied and dropped, so
            // SetChatConversationApapter builds a new one and binds it to the freshly inflated
            // RecyclerView.
            if (_chatConversationRVAdapter != null)
            {
                _chatConversationRVAdapter.ClearAllitems();
                _chatConversationRVAdapter = null;
            }
            SetChatConversationApapter();
            // Must run after the adapter is built, because it looks up the draft's ChatId in
            // _chatConversationRVItems.
            CheckForDraftMessage();
        }

        public override void OnDestroy()
        {
            // The draft is saved from the text box's current state before any pending send or
            // download is cancelled.
            InsertOrUpdateDraftMessageInDB();
            _cancellationTokenSource?.Cancel();
            base.OnDestroy();
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // Other request codes and cancelled pickers are passed straight to the base class
            // without handling.
            if (requestCode == PickFileRequestCode && resultCode == (int)Result.Ok)
            {
                try
                {
                    var uri = data.Data;
                    var mimeType = UtilityDroid.GetMimeType(Activity, uri);
                    // The ViewModel returns an empty string when the file is acceptable and a
                    // message to show the user otherwise.
                    var validationMessage = _chatViewModel.ValidateAttachedFile(Source.Utilities.PathUtils.GetFilePathFromUri(Activity, uri), mimeType);
                    if (string.IsNullOrEmpty(validationMessage))
                    {
                        string filePath = Source.Utilities.PathUtils.GetFilePathFromUri(Activity, uri);
                        File file = new File(filePath);
                        var base64String = ApplicationUtility.GetFileBase64StringFromFilePath(filePath);
                        var fileName = file.Name;
                        // The file name and base64 content are joined with a comma into one
                        // message body, for example "a.pdf,<base64 text>".
                        var fileNameWithBase64 = fileName + "," + base64String;
                        ChatType chatType = _chatViewModel.GetChatTypeByMimeType(mimeType);
                        var ticketNote = _chatViewModel.CreateTicketNote(fileNameWithBase64, chatType, System.IO.Path.GetFileName(filePath), _trackingId
                            , _ticketResponseModel.Subject, _ticketResponseModel.TicketId, _ticketResponseModel.SubTypeName);
                        ticketNote.SubTypeId = _ticketSubTypeId;
                        InitiateSendMessage(ticketNote);
                    }
                    else
                    {
                        UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, validationMessage);
                    }
                }
                catch (Exception)
                {
                    // Any failure while resolving, reading or encoding the chosen file ends in
                    // this one generic alert.
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, "Error while attaching file");
                }
            }
            base.OnActivityResult(requestCode, resultCode, data);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Both storage permissions must be granted. Any other result, including an empty array
            // from an interrupted request, goes to the explanation dialog, which asks again with
            // the same code.
            if (grantResults.Length == 2 && grantResults[0] == Permission.Granted && grantResults[1] == Permission.Granted)
            {
                if (requestCode == OpenDocumentPickerStoragePermissionRequestId)
                {
                    UtilityDroid.OpenDocumentPicker(this, PickFileRequestCode);
                }
                else
                {
                    // Here the request code is the chat list position that
                    // OnChatConversationRVItemClick passed to RequestPermissions, so the tapped
                    // file is opened once permission arrives.
                    HandleChatAttachemntClick(requestCode);
                }
            }
            else
            {
                ShowRequestStoragePermissionAlertDialog(requestCode);
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Fills the fragment's private fields directly; the callbacks are called on every send
        /// start and after every successful send.
        /// </summary>
        public static ChatConversionFragment NewInstance(HubConnection hubConnection, int trackingId, long ticketId, int ticketSubTypeId
            , TicketResponseModel ticketResponseModel, Action onChatStartAction, Action<TicketNotes> onChatMessageSendAction)
        {
            ChatConversionFragment chatConversionFragment = new ChatConversionFragment();
            chatConversionFragment._hubConnection = hubConnection;
            chatConversionFragment._trackingId = trackingId;
            chatConversionFragment._ticketId = ticketId;
            chatConversionFragment._ticketSubTypeId = ticketSubTypeId;
            chatConversionFragment._ticketResponseModel = ticketResponseModel;
            chatConversionFragment._onChatStartAction = onChatStartAction;
            chatConversionFragment._onChatMessageSendAction = onChatMessageSendAction;
            return chatConversionFragment;
        }

        private void Initialization(View rootView)
        {
            _context = Activity;
            // The ViewModel is resolved from the application's Ninject container instead of being
            // passed in.
            _chatViewModel = ZalmeRexApp.Container.Get<ChatViewModel>();

            _gifSerachET = rootView.FindViewById<EditText>(Resource.Id.gifSerachET);
            _gifsearchImgTV = rootView.FindViewById<TextView>(Resource.Id.gifsearchImgTV);
            _gifsearchActionViewsContainer = rootView.FindViewById<LinearLayout>(Resource.Id.gifsearchActionViewsContainer);

            _messageET = rootView.FindViewById<GifSupportEditText>(Resource.Id.messageET);
            // Receives rich content committed from the keyboard, such as a GIF, and routes it to
            // KeyboardAction.
            _messageET._action += KeyboardAction;
            _sendChatMessageProgress = rootView.FindViewById<ProgressBar>(Resource.Id.sendChatMessageProgress);
            _sendMessageOptionsIconTV = rootView.FindViewById<TextView>(Resource.Id.sendMessageOptionsIconTV);
            //Chat Input View - Quote and Edit
            _closeOptionsIconTV = rootView.FindViewById<TextView>(Resource.Id.closeOptionsIconTV);
            _chatMessageLeftTV = rootView.FindViewById<TextView>(Resource.Id.chatMessageLeftTV);
            _profileImgView = rootView.FindViewById<TextView>(Resource.Id.profileImgView);
            _quoteItemsContainer = rootView.FindViewById<RelativeLayout>(Resource.Id.quoteitemsContainerRL);

            //Option Icons - Attachment, Gif, Search
            _attachmentOptionsIconTV = rootView.FindViewById<TextView>(Resource.Id.attachmentOptionsIconTV);
            _gifOptionIconTV = rootView.FindViewById<TextView>(Resource.Id.gifOptionIconTV);
            _gifRV = rootView.FindViewById<RecyclerView>(Resource.Id.gifRV);
            // GIF results are laid out in a two-column grid.
            GridLayoutManager gridLayoutManager = new GridLayoutManager(Activity.ApplicationContext, 2);
            _gifRV.SetLayoutManager(gridLayoutManager);
            _gifRV.SetItemAnimator(new DefaultItemAnimator());

            //Chat list
            _chatConversationRV = rootView.FindViewById<RecyclerView>(Resource.Id.chatConversationRV);
            LinearLayoutManager mLayoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _chatConversationRV.SetLayoutManager(mLayoutManager);
            _chatConversationRV.SetItemAnimator(new DefaultItemAnimator());

        }

        private void InitializeListeners()
        {
            // Giving the message box focus closes the GIF picker and its search row, so the
            // keyboard and picker never overlap.
            _messageET.FocusChange += (sender, e) =>
            {
                bool hasFocus = e.HasFocus;
                if (hasFocus)
                {
                    _gifRV.Visibility = ViewStates.Gone;
                    _gifsearchActionViewsContainer.Visibility = ViewStates.Gone;
                }
            };

            // Both the IME Done action and a hardware Enter key press send the message; other
            // actions are left unhandled so the system default still runs.
            _messageET.EditorAction += (sender, e) =>
            {
                if (e.ActionId == ImeAction.Done)
                {
                    e.Handled = true;
                    InitiateSendMessage();
                }
                else
                {
                    e.Handled = false;
                }
            };

            _messageET.KeyPress += (object sender, View.KeyEventArgs e) =>
            {
                e.Handled = false;
                // Only the key-down event sends, so a single Enter press does not send twice on
                // down and up.
                if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
                {
                    {
                        e.Handled = true;
                        InitiateSendMessage();
                    }
                }
            };

            _sendMessageOptionsIconTV.Click += (sender, e) =>
            {
                InitiateSendMessage();
            };

            _closeOptionsIconTV.Click += (sender, e) =>
            {
                // Closing the quote bar also clears the quoted note and restores the attachment
                // and GIF icons.
                toggleQuoteMessageView(false);
            };

            _attachmentOptionsIconTV.Click += (sender, e) =>
            {
                if (IsSendChatMessageIsInProgress())
                {
                    return;
                }
                if (ValidateInputs())
                {
                    // Without storage permission the picker is opened later by
                    // OnRequestPermissionsResult under
                    // OpenDocumentPickerStoragePermissionRequestId.
                    if (!UtilityDroid.IsStoragePermissionGranted(Activity))
                    {
                        RequestPermissions(_permissionsStorage, OpenDocumentPickerStoragePermissionRequestId);
                        return;
                    }
                    UtilityDroid.OpenDocumentPicker(this, PickFileRequestCode);
                }
            };

            _gifOptionIconTV.Click += (sender, e) =>
            {
                // The keyboard is hidden and focus cleared first, because a focused message box
                // would hide the picker again through its FocusChange handler.
                UtilityDroid.HideSoftKeyboard(Activity, _messageET);
                _messageET.ClearFocus();
                if (IsSendChatMessageIsInProgress())
                {
                    return;
                }
                if (ValidateInputs())
                {
                    // The grid and search row are toggled together, so one tap opens the picker
                    // and the next closes it.
                    _gifRV.Visibility = _gifRV.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
                    _gifsearchActionViewsContainer.Visibility = _gifsearchActionViewsContainer.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
                    // The first page is fetched only when there is no adapter or it holds no GIFs;
                    // reopening the picker keeps the results already loaded.
                    if (_gifRVAdapter == null || (_gifRVAdapter != null && _gifRVAdapter.GetItems() == null)
                                              || (_gifRVAdapter != null && _gifRVAdapter.GetItems() != null && _gifRVAdapter.GetItems().Count == 0))
                    {
                        FetchGiffyDataApiCall(_giphyDataPageSize, 0, _gifSearchText);
                    }
                }
                else
                {
                    // When validation fails, an open picker is closed instead of toggled.
                    if (_gifRV.Visibility == ViewStates.Visible)
                    {
                        _gifRV.Visibility = ViewStates.Gone;
                        _gifsearchActionViewsContainer.Visibility = ViewStates.Gone;
                    }
                }
            };

            _gifSerachET.EditorAction += (sender, e) =>
            {
                if (e.ActionId == ImeAction.Done)
                {
                    e.Handled = true;
                    if (!string.IsNullOrWhiteSpace(_gifSerachET.Text))
                    {
                        // The term is trimmed and lowercased, so "  Cats " searches for "cats".
                        _gifSearchText = _gifSerachET.Text.Trim().ToLower();
                    }
                    else
                    {
                        _gifSearchText = "happy";
                    }
                    UtilityDroid.HideSoftKeyboard(Activity);
                    _gifSerachET.Text = "";
                    // Old results are removed so the new search's first page, fetched from offset
                    // 0, replaces them instead of being appended by SetGifRVApapter. This relies
                    // on the adapter created by an earlier fetch.
                    _gifRVAdapter.RemoveAllItems();
                    FetchGiffyDataApiCall(_giphyDataPageSize, 0, _gifSearchText);
                }
                else
                {
                    e.Handled = false;
                }
            };

            _gifSerachET.KeyPress += (object sender, View.KeyEventArgs e) =>
            {
                e.Handled = false;
                // Same search steps as the Done action, for hardware Enter on key-down.
                if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
                {
                    {
                        e.Handled = true;
                        if (!string.IsNullOrWhiteSpace(_gifSerachET.Text))
                        {
                            _gifSearchText = _gifSerachET.Text.Trim().ToLower();
                        }
                        else
                        {
                            _gifSearchText = "happy";
                        }
                        UtilityDroid.HideSoftKeyboard(Activity);
                        _gifSerachET.Text = "";
                        _gifRVAdapter.RemoveAllItems();
                        FetchGiffyDataApiCall(_giphyDataPageSize, 0, _gifSearchText);

                    }
                }
            };
        }

        private void SetTextMessage(String message, TextView textview)
        {
            ISpanned formattedMessage = null;
            if (!string.IsNullOrEmpty(message))
            {
                // Strips a wrapping paragraph tag: three characters are dropped at the start and
                // seven in total. For "<p>hi</p>" (length 9), Substring(3, 2) gives "hi".
                if (message.EndsWith("<p>") || message.EndsWith("</p>"))
                {
                    message = message.Substring(3, (message.Length) - (7));
                }
            }
            message = ReplaceDivClassesWithStyle(message);
            // API level 24 and above use the overload that takes flags; compact mode separates
            // block elements with single line breaks.
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                formattedMessage = Html.FromHtml(message, FromHtmlOptions.ModeCompact);
            }
            else
            {
                formattedMessage = Html.FromHtml(message);
            }
            var mySpannableFormattedString = new SpannableString(formattedMessage);
            textview.TextFormatted = mySpannableFormattedString;
        }

        /// <summary>
        /// Rewrites the class attributes of a quoted-reply HTML block into inline style attributes
        /// or removes them, so the reply's border and font sizes can be carried by inline styles
        /// when the text is rendered. Each replacement only applies when its class name appears in
        /// the message.
        /// </summary>
        public string ReplaceDivClassesWithStyle(string message)
        {
            if (message.Contains("_ngcontent-c5="))
            {
                message = message.Replace("_ngcontent-c5=", "");
            }
            if (message.Contains("chat-reply-wrapper"))
            {
                string reply = "style=\"border-left: 10px solid #ffffff !important; padding-left: 5px!important;\"";
                message = message.Replace("class=\"chat-reply-wrapper\"", reply);
            }
            if (message.Contains("chat-reply-to-message_container"))
            {
                string reply = "";
                message = message.Replace("class=\"chat-reply-to-message_container\"", reply);
            }
            if (message.Contains("chat-reply-to-message_commentFooter"))
            {
                string reply = "style=\"font-size: 11px !important;color: #b2b2b2 !important;\"";
                message = message.Replace("class=\"chat-reply-to-message_commentFooter\"", reply);
            }
            if (message.Contains("chat-reply-to-message_commentBody chat-para"))
            {
                string reply = "style= \"font-size: 13px !important;\"";
                message = message.Replace("class=\"chat-reply-to-message_commentBody chat-para\"", reply);
            }
            return message;
        }

        private void ShowRequestStoragePermissionAlertDialog(int requestCode)
        {
            // The dialog is skipped when the fragment is detached or its activity is closing.
            if (Activity == null || (Activity != null && Activity.IsFinishing))
            {
                return;
            }
            var alertDialog = new CustomAlertDialog(
                Activity,
                ZalmeRexStringResource.RequestPermissionText,
                ZalmeRexStringResource.StoragePermissionRequiredMsg,
                ZalmeRexStringResource.OkayText,
                ZalmeRexStringResource.CancelText,
                true
            );
            alertDialog.SetCancelable(false);
            alertDialog.DialogBtnClick += (sender1, type) =>
            {
                // Button type 0 is the confirm button; it repeats the request with the original
                // code, so a granted retry goes back to the same branch in
                // OnRequestPermissionsResult.
                if (type == 0)
                {
                    RequestPermissions(_permissionsStorage, requestCode);
                }
            };
            alertDialog.Show();
        }

        private void InitiateSendMessage()
        {
            // Empty text and a send already in flight both return without any alert.
            if (IsSendChatMessageIsInProgress() || string.IsNullOrEmpty(_messageET.Text))
            {
                return;
            }
            if (ValidateInputs())
            {
                if (_selectedEditableTicketChatItem != null)//edit existing message
                {
                    // Edit mode is only offered for receiver items, so the cast holds. The
                    // existing note is changed in place and resent with IsEdit set, so the server
                    // can match it to the original message.
                    var ticketMessage = ((ChatReceiverItem)_selectedEditableTicketChatItem).TicketNote;
                    ticketMessage.IsEdit = true;
                    // The ViewModel builds the edited body from the new text and the old HTML
                    // message.
                    ticketMessage.Message = _chatViewModel.CreateMessageForSendInEditMode(_messageET.Text, ticketMessage.Message);
                    ticketMessage.TicketId = _ticketResponseModel.TicketId;
                    ticketMessage.FileName = "";
                    ticketMessage.Subject = _ticketResponseModel.Subject;
                    ticketMessage.TrackingId = _trackingId;
                    ticketMessage.TicketType = _ticketResponseModel.SubTypeName;
                    ticketMessage.SubTypeId = _ticketSubTypeId;
                    SendChatMessageApiCall(ticketMessage);
                }
                else//new message
                {
                    string message = "";
                    if (_isWritingQuoteMessage)
                    {
                        // For a quote, the preview text and its header line are wrapped together
                        // with the typed text into one reply message.
                        message = _chatViewModel.CreateReplyMessage(_chatMessageLeftTV.Text, _profileImgView.Text, _messageET.Text);
                    }
                    else
                    {
                        message = _messageET.Text;
                    }
                    var ticketMessage = _chatViewModel.CreateTicketNote(message, ChatType.Text, null, _trackingId
                        , _ticketResponseModel.Subject, _ticketResponseModel.TicketId, _ticketResponseModel.SubTypeName);
                    ticketMessage.SubTypeId = _ticketSubTypeId;
                    SendChatMessageApiCall(ticketMessage);
                }
            }
        }

        /// <summary>
        /// Fills the quote preview with the note's text stripped for display and a header of "name
        /// - MMM dd, HH:mm", using the app name when the note has no sender name.
        /// </summary>
        private void CreateQuoteMessage(TicketNotes objticketNotes)
        {
            _quotedTicketNotes = objticketNotes;
            _chatMessageLeftTV.Text = _chatViewModel.ParseHtmlMessageForEditAndQuote(objticketNotes.Message);
            _profileImgView.Text = string.IsNullOrEmpty(objticketNotes.SenderName) ? AppInfo.Name + " - " + ApplicationUtility.GetDateTime(objticketNotes.dateValue, "MMM dd, HH:mm") : (objticketNotes.SenderName) + " - " + ApplicationUtility.GetDateTime(objticketNotes.dateValue, "MMM dd, HH:mm");
        }

        /// <summary>
        /// Used for notes already built elsewhere, such as attachments, picked GIFs and keyboard
        /// content; it only checks for a running send and valid inputs.
        /// </summary>
        private void InitiateSendMessage(TicketNotes ticketNote)
        {
            if (IsSendChatMessageIsInProgress())
            {
                return;
            }
            if (ValidateInputs())
            {
                SendChatMessageApiCall(ticketNote);
            }
        }


        /// <summary>
        /// Checks the ticket subject through the ViewModel; a non-empty message means the check
        /// failed, and it is shown as an alert.
        /// </summary>
        private bool ValidateInputs()
        {
            var validationMessage = _chatViewModel.ValidateStartChatInputs(_ticketResponseModel.Subject);
            if (!string.IsNullOrEmpty(validationMessage))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, validationMessage);
                return false;
            }
            return true;
        }

        private void ManageChatMessageProgressVisibility(ViewStates viewStates)
        {
            _sendChatMessageProgress.Visibility = viewStates;
        }

        /// <summary>
        /// The progress bar doubles as the send lock; ManageChatMessageProgressVisibility sets it
        /// when a send starts and clears it when the reply is handled.
        /// </summary>
        private bool IsSendChatMessageIsInProgress()
        {
            return _sendChatMessageProgress.Visibility == ViewStates.Visible;
        }

        /// <summary>
        /// New notes are appended to the model's message list and the whole list is rebuilt from
        /// it, so the separator and sender items are worked out again. A reply that was being
        /// quoted is closed once it has been sent.
        /// </summary>
        private void AddNewItemToChatConversationRV(List<TicketNotes> ticketNote)
        {
            if (_ticketResponseModel.Messages == null)
            {
                _ticketResponseModel.Messages = new List<TicketNotes>();
            }
            _ticketResponseModel.Messages.AddRange(ticketNote);
            SetChatConversationApapter();
            if (_isWritingQuoteMessage)
            {
                toggleQuoteMessageView(false);
            }
        }

        /// <summary>
        /// Quote mode hides the attachment and GIF icons so only text can be sent as a reply.
        /// Leaving it restores them, hides the keyboard and forgets the quoted note.
        /// </summary>
        private void toggleQuoteMessageView(bool isQuoteVisible)
        {
            if (isQuoteVisible)
            {
                _isWritingQuoteMessage = true;
                _quoteItemsContainer.Visibility = ViewStates.Visible;
                _attachmentOptionsIconTV.Visibility = ViewStates.Gone;
                _gifOptionIconTV.Visibility = ViewStates.Gone;
            }
            else
            {
                _isWritingQuoteMessage = false;
                _quoteItemsContainer.Visibility = ViewStates.Gone;
                _attachmentOptionsIconTV.Visibility = ViewStates.Visible;
                _gifOptionIconTV.Visibility = ViewStates.Visible;
                UtilityDroid.HideSoftKeyboard(Activity);
                _quotedTicketNotes = null;
            }
        }

        /// <summary>
        /// Replaces the note with the same ChatId by the server's edited copy and leaves edit mode.
        /// Only the adapter is told about the change; the list items are not rebuilt here.
        /// </summary>
        private void ReplaceExistingMessageForEditPurposeInChatItemList(TicketNotes ticketNote)
        {
            var index = _ticketResponseModel.Messages.FindIndex(chatObj => chatObj.ChatId == ticketNote.ChatId);
            _ticketResponseModel.Messages[index] = ticketNote;
            _selectedEditableTicketChatItem = null;
            _chatConversationRVAdapter.NotifyDataSetChanged();
        }
        #endregion

        #region GifRVAdapter, ChatConversationRVAdapter Methods
        /// <summary>
        /// The first call creates the adapter and wires item clicks. Later calls append to the
        /// existing items, which is how pages from FetchGiffyDataApiCall accumulate, and update the
        /// load-more flag. A null array adds nothing.
        /// </summary>
        public void SetGifRVApapter(GiphyDotNet.Model.GiphyImage.Data[] giphySearchResultData, bool showLoadMore)
        {
            List<GiphyDotNet.Model.GiphyImage.Data> finalDataList;
            if (giphySearchResultData == null)
            {
                finalDataList = new List<GiphyDotNet.Model.GiphyImage.Data>();
            }
            else
            {
                finalDataList = new List<GiphyDotNet.Model.GiphyImage.Data>(giphySearchResultData);
            }
            if (_gifRVAdapter == null)
            {
                _gifRVAdapter = new GifRVAdapter(Activity, finalDataList, showLoadMore);
                _gifRV.SetAdapter(_gifRVAdapter);
                _gifRVAdapter.ItemClick += OnGifRVItemClick;
            }
            else
            {
                _gifRVAdapter.AddItems(finalDataList);
                _gifRVAdapter.ShowoadMore = showLoadMore;
                _gifRVAdapter.NotifyDataSetChanged();
            }
        }

        private void OnGifRVItemClick(object sender, int position)
        {
            // A position equal to the item count is the load-more cell after the last GIF. With 5
            // GIFs loaded, tapping position 5 fetches the next page at offset 5.
            if (_gifRVAdapter != null && _gifRVAdapter.GetItems() != null && (_gifRVAdapter.GetItems().Count == position))
            {
                var count = _gifRVAdapter.GetItems().Count > 0 ? _gifRVAdapter.GetItems().Count : 0;
                FetchGiffyDataApiCall(_giphyDataPageSize, count, _gifSearchText);
            }
            else
            {
                if (_gifRVAdapter != null && _gifRVAdapter.GetItems() != null && _gifRVAdapter.GetItems().Count > position)
                {
                    _gifRV.Visibility = ViewStates.Gone;
                    _gifsearchActionViewsContainer.Visibility = ViewStates.Gone;
                    // Picking a GIF closes the picker and sends the URL of the original-size image
                    // as a Gif note.
                    var ticketMessage = _chatViewModel.CreateTicketNote(_gifRVAdapter.GetItems()[position].Images.Original.Url, ChatType.Gif, "", _trackingId
                        , _ticketResponseModel.Subject, _ticketResponseModel.TicketId, _ticketResponseModel.SubTypeName);
                    ticketMessage.SubTypeId = _ticketSubTypeId;
                    InitiateSendMessage(ticketMessage);
                }
            }
        }

        /// <summary>
        /// Rebuilds every chat item from _ticketResponseModel.Messages, creating empty model or
        /// list objects first so InitChatItems always receives a list. The adapter is created once
        /// and afterwards only given the new items.
        /// </summary>
        public void SetChatConversationApapter()
        {
            if (_ticketResponseModel == null)
            {
                _ticketResponseModel = new TicketResponseModel();
            }
            if (_ticketResponseModel.Messages == null)
            {
                _ticketResponseModel.Messages = new List<TicketNotes>();
            }
            _chatConversationRVItems = _chatViewModel.InitChatItems(_ticketResponseModel.Messages);
            if (_chatConversationRVAdapter == null)
            {
                _chatConversationRVAdapter = new ChatConversationRVAdapter(Activity, _chatViewModel, _chatConversationRVItems);
                _chatConversationRV.SetAdapter(_chatConversationRVAdapter);
                _chatConversationRVAdapter.ItemClick += OnChatConversationRVItemClick;
                _chatConversationRVAdapter.LongClick += OnChatConversationRVLongClick;
            }
            else
            {
                _chatConversationRVAdapter.SetItems(_chatConversationRVItems);
                _chatConversationRVAdapter.NotifyDataSetChanged();
            }
            if (_chatConversationRVItems.Count > 0)
            {
                Action _scrollToItem = () =>
                {
                    // With 12 items the list scrolls to position 11, the newest message.
                    _chatConversationRV.ScrollToPosition(_chatConversationRVItems.Count - 1);
                };
                // The scroll is posted with a one-second delay, so it runs after the list has laid
                // out the new items.
                _chatConversationRV.PostDelayed(_scrollToItem, 1000);
            }
        }

        private void OnChatConversationRVItemClick(object sender, int position)
        {
            if (_chatConversationRVAdapter != null && _chatConversationRVAdapter.GetItems() != null
                && _chatConversationRVAdapter.GetItems().Count > position
                && _chatConversationRVAdapter.GetItems()[position].GetChatItemType() != ChatItem.SepratorItemType)
            {
                // Separator items are excluded above, so an item here is either a receiver or a
                // sender item and the cast matches its type.
                var ticketChatObj = _chatConversationRVAdapter.GetItems()[position].GetChatItemType() == ChatItem.ReceiverItemType ? ((ChatReceiverItem)_chatConversationRVAdapter.GetItems()[position]).TicketNote : ((ChatSenderItem)_chatConversationRVAdapter.GetItems()[position]).TicketNote;
                if (ticketChatObj.ChatType == ChatType.Image || ticketChatObj.ChatType == ChatType.Gif)
                {
                    HandleChatAttachemntClick(position);
                }
                else if (ticketChatObj.ChatType == ChatType.File)
                {
                    if (!UtilityDroid.IsStoragePermissionGranted(Activity))
                    {
                        // The list position is passed as the permission request code, so
                        // OnRequestPermissionsResult can reopen this item once access is granted.
                        RequestPermissions(_permissionsStorage, position);
                    }
                    else
                    {
                        HandleChatAttachemntClick(position);
                    }
                }
            }
        }

        private void OnChatConversationRVLongClick(object sender, int position)
        {
            if (_chatConversationRVAdapter != null && _chatConversationRVAdapter.GetItems() != null
                && _chatConversationRVAdapter.GetItems().Count > position
                && _chatConversationRVAdapter.GetItems()[position].GetChatItemType() != ChatItem.SepratorItemType)
            {
                var ticketChatObj = _chatConversationRVAdapter.GetItems()[position].GetChatItemType() == ChatItem.ReceiverItemType ? ((ChatReceiverItem)_chatConversationRVAdapter.GetItems()[position]).TicketNote
                    : ((ChatSenderItem)_chatConversationRVAdapter.GetItems()[position]).TicketNote;
                // Only text messages get the quote and edit menu; the position is stored because
                // the dialog callback does not receive it.
                if (ticketChatObj.ChatType == ChatType.Text)
                {
                    _chatSelectedPosition = position;
                    ShowChatOptions(_chatConversationRVAdapter.GetItems()[position].GetChatItemType() == ChatItem.ReceiverItemType);
                }
            }
        }

        private void HandleChatAttachemntClick(int position)
        {
            try
            {
                if (_chatConversationRVAdapter != null && _chatConversationRVAdapter.GetItems() != null
                                                       && _chatConversationRVAdapter.GetItems().Count > position
                                                       && _chatConversationRVAdapter.GetItems()[position].GetChatItemType() != ChatItem.SepratorItemType
                                                       && _chatConversationRVAdapter.GetItems()[position].ShowProgress == false)
                {
                    var ticketChatObj = _chatConversationRVAdapter.GetItems()[position].GetChatItemType() == ChatItem.ReceiverItemType ? ((ChatReceiverItem)_chatConversationRVAdapter.GetItems()[position]).TicketNote : ((ChatSenderItem)_chatConversationRVAdapter.GetItems()[position]).TicketNote;
                    if (ticketChatObj.ChatType == ChatType.File)
                    {
                        // An empty local path means the file has not been fetched yet; the item
                        // shows progress until ParseDownloadFileResponse clears it.
                        if (string.IsNullOrEmpty(_chatConversationRVAdapter.GetItems()[position].DownloadedFilePath))
                        {
                            _chatConversationRVAdapter.GetItems()[position].ShowProgress = true;
                            _chatConversationRVAdapter.NotifyDataSetChanged();
                            DownloadFile(ticketChatObj.Message, position);
                        }
                        else
                        {
                            // Once downloaded, the stored local path is opened directly with no
                            // network call.
                            string title = this.Resources.GetString(Resource.String.open_title) + " " + _chatConversationRVAdapter.GetItems()[position].DownloadedFilePath;
                            UtilityDroid.OpenFileIntent(Activity, _chatConversationRVAdapter.GetItems()[position].DownloadedFilePath, title);
                        }
                    }
                    else if (ticketChatObj.ChatType == ChatType.Image || ticketChatObj.ChatType == ChatType.Gif)
                    {
                        // Image and GIF messages open full screen from the message URL; the flag
                        // tells the dialog whether to treat it as a GIF.
                        FullScreenImageDialogFragment fullScreenImageDialogFragment = FullScreenImageDialogFragment.NewInstance(ticketChatObj.Message, ticketChatObj.ChatType == ChatType.Gif);
                        fullScreenImageDialogFragment.Cancelable = true;
                        fullScreenImageDialogFragment.Show(Activity.SupportFragmentManager, typeof(FullScreenImageDialogFragment).Name);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while downloading or opening an attachment ends in this one alert.
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.OpenUrlInBrowserError);
            }
        }

        /// <summary>
        /// Sends content committed from the keyboard as a Gif note whose body is the content's link
        /// URI.
        /// </summary>
        private void KeyboardAction(InputContentInfoCompat inputContentInfoCompat, int value, Bundle bundle)
        {
            var ticketMessage = _chatViewModel.CreateTicketNote(inputContentInfoCompat.LinkUri.ToString(), ChatType.Gif, "", _trackingId
                , _ticketResponseModel.Subject, _ticketResponseModel.TicketId, _ticketResponseModel.SubTypeName);
            ticketMessage.SubTypeId = _ticketSubTypeId;
            InitiateSendMessage(ticketMessage);
        }
        #endregion

        #region Options Menu Action PopUp Methodss

        private void ShowChatOptions(bool isReceiver)
        {
            var alert = new AlertDialog.Builder(Activity);
            alert.SetTitle(ZalmeRexStringResource.ChooseOptionText);
            List<string> items = new List<string>();
            // " Quote" is always entry 0 and " Edit" entry 1, which is what ChatOptionSelected
            // compares e.Which against; only receiver messages get the Edit entry.
            items.Add(" Quote");
            if (isReceiver)
            {
                items.Add(" Edit");
            }
            IListAdapter adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, items);
            alert.SetAdapter(adapter, ChatOptionSelected);
            alert.Show();
        }

        private void ChatOptionSelected(object sender, DialogClickEventArgs e)
        {
            // Reads the note at the position stored by the long press.
            var objticketNotes = _chatConversationRVAdapter.GetItems()[_chatSelectedPosition].GetChatItemType() == ChatItem.ReceiverItemType ? ((ChatReceiverItem)_chatConversationRVAdapter.GetItems()[_chatSelectedPosition]).TicketNote : ((ChatSenderItem)_chatConversationRVAdapter.GetItems()[_chatSelectedPosition]).TicketNote;
            string senderName = string.IsNullOrEmpty(objticketNotes.SenderName) ? _context.Resources.GetString(Resource.String.chat_unknown_contact) : (objticketNotes.SenderName) + " - " + ApplicationUtility.GetDateTime(objticketNotes.dateValue, "HH:mm");
            if (e.Which == 0)//Quote
            {
                // Quote mode is turned on first, then the preview is filled; the text box is
                // cleared so the reply starts empty.
                toggleQuoteMessageView(true);
                CreateQuoteMessage(objticketNotes);
                _messageET.RequestFocus();
                UtilityDroid.ShowSoftKeyboard(Activity, _messageET);
                _messageET.Text = "";
            }
            else if (e.Which == 1)//Edit
            {
                SetMessageTextFieldForEditMode(true, objticketNotes);
            }

        }

        /// <summary>
        /// Does nothing when shouldOpenEditMode is false.
        /// </summary>
        private void SetMessageTextFieldForEditMode(bool shouldOpenEditMode, TicketNotes ticketNotes = null)
        {
            if (shouldOpenEditMode)
            {
                // Leaving quote mode shows the attachment and GIF icons and hides the keyboard, so
                // both are reversed on the following lines; the order matters.
                toggleQuoteMessageView(false);
                _attachmentOptionsIconTV.Visibility = ViewStates.Gone;
                _gifOptionIconTV.Visibility = ViewStates.Gone;
                _messageET.RequestFocus();
                UtilityDroid.ShowSoftKeyboard(Activity, _messageET);
                _selectedEditableTicketChatItem = _chatConversationRVAdapter.GetItems()[_chatSelectedPosition];
                _messageET.Text = _chatViewModel.ParseHtmlMessageForEditAndQuote(ticketNotes.Message);
                // The cursor is placed after the loaded text, so typing continues at the end.
                _messageET.SetSelection(_messageET.Text.Length);
            }
        }

        #endregion

        private async void SendChatMessageApiCall(TicketNotes ticketNotes)
        {
            // The owner's start callback runs before the progress bar is shown, on every send
            // including edits.
            _onChatStartAction();
            ManageChatMessageProgressVisibility(ViewStates.Visible);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                // The request is cancelled after 120000 ms, two minutes. The source is kept in a
                // field so OnDestroy can cancel it earlier.
                _cancellationTokenSource.CancelAfter(120000);
                var ct = _cancellationTokenSource.Token;
                var mResponse = await _chatViewModel.SendChatMessageApiCall(ticketNotes, ct);
                return mResponse;
            });
            // The reply is handled after the await, back in the calling context, which is where
            // the views are updated.
            ParseSendChatMessageResponse(response);
        }

        private async void FetchGiffyDataApiCall(int pageSise, int offset, string query)
        {
            // Shows the base class progress view; ParseFetchGiffyDataResponse hides it again.
            ShownProgress(true);
            var response2 = await Task.Run(async () =>
            {
                var foodItems = await _chatViewModel.FetchGiphyDataApiCall(pageSise, offset, query);
                return foodItems;
            });
            ParseFetchGiffyDataResponse(response2);
        }

        private async void DownloadFile(string fileUrl, int position)
        {
            // Downloads are serialized; the semaphore is released only after the response has been
            // handled.
            await _semaphoreSlim.WaitAsync();
            var fileName = ApplicationUtility.GetFileNameFromURL(fileUrl);
            var folder = Android.OS.Environment.ExternalStorageDirectory;
            string wildCodeFolderPath = folder.AbsolutePath + "/ZalmeRex";
            File wildCodeFolder = new File(wildCodeFolderPath);

            if (wildCodeFolder != null && (!wildCodeFolder.Exists() || !wildCodeFolder.IsDirectory))
            {
                wildCodeFolder.Mkdir();
            }
            var filePath = wildCodeFolder;
            string pathToCopyFile = filePath.AbsolutePath + "/" + fileName;
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var ct = _cancellationTokenSource.Token;
                var mResponse = await _chatViewModel.DownloadFile(fileUrl, pathToCopyFile);
                return mResponse;
            });
            ParseDownloadFileResponse(response, pathToCopyFile, position);
            _semaphoreSlim.Release();
        }

        /// <summary>
        /// Stops early when the activity is gone; otherwise the busy flag is cleared before any
        /// error alert so the user can send again.
        /// </summary>
        private void ParseSendChatMessageResponse(ResponseDTO<List<TicketNotes>> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }
            ManageChatMessageProgressVisibility(ViewStates.Gone);
            if (response == null || response.Status != ApiStatusEnum.Success)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.ApiCallSendChatMessageErrorMsg);
                return;
            }
            if (response.Data == null || response.Data.Count == 0)
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.ApiCallSendChatMessageErrorMsg);
                return;
            }
            // In edit mode the first returned note replaces the original; otherwise every returned
            // note is appended.
            if (_selectedEditableTicketChatItem != null)
            {
                ReplaceExistingMessageForEditPurposeInChatItemList(response.Data[0]);
            }
            else
            {
                // When more than one note comes back, the ticket id is taken from the first one
                // and used for the sends that follow.
                if (response.Data.Count > 1)
                {
                    _ticketResponseModel.TicketId = response.Data[0].TicketId;
                }
                AddNewItemToChatConversationRV(response.Data);
            }
            // After success the text box and icons are reset, the stored draft for this ticket is
            // removed, and the owner gets the first returned note.
            _messageET.Text = "";
            _attachmentOptionsIconTV.Visibility = ViewStates.Visible;
            _gifOptionIconTV.Visibility = ViewStates.Visible;
            DeleteRecordFromDatabase();
            _onChatMessageSendAction(response.Data[0]);
        }

        private void ParseDownloadFileResponse(ResponseDTO<bool> response, string localPath, int position)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }
            if (response != null && response.Status == ApiStatusEnum.Success)
            {
                // The saved path marks the file as downloaded, so HandleChatAttachemntClick opens
                // it next time instead of downloading again.
                if (_chatConversationRVAdapter.GetItems() != null)
                {
                    _chatConversationRVAdapter.GetItems()[position].DownloadedFilePath = localPath;
                }
                string title = this.Resources.GetString(Resource.String.open_title) + " " + _chatConversationRVAdapter.GetItems()[position].DownloadedFilePath;
                UtilityDroid.OpenFileIntent(Activity, localPath, title);
            }
            // The item's progress is cleared whether the download worked or not, so a failed
            // download can be tapped again.
            if (_chatConversationRVAdapter != null && _chatConversationRVAdapter.GetItems() != null)
            {
                _chatConversationRVAdapter.GetItems()[position].ShowProgress = false;
                _chatConversationRVAdapter.NotifyDataSetChanged();
            }
        }

        private void ParseFetchGiffyDataResponse(GiffySearchResult response)
        {
            ShownProgress(false);
            bool showLoadMore = false;
            GiphyDotNet.Model.GiphyImage.Data[] giphySearchResultData = null;
            // A null response or null data gives an empty list with no load-more cell. A full page
            // turns on load more: 5 results with a page size of 5 show it, 3 do not.
            if (response != null && response.Data != null)
            {
                giphySearchResultData = response.Data;
                if (response.Data.Length == _giphyDataPageSize)
                {
                    showLoadMore = true;
                }
            }
            SetGifRVApapter(giphySearchResultData, showLoadMore);
        }

        /// <summary>
        /// Keeps at most one draft per ticket, keyed by _ticketId. The draft type and ChatId record
        /// the current mode: Default with 0, Quote with the quoted note's id, or Edit with the
        /// edited note's id. Blank text deletes an existing draft.
        /// </summary>
        private void InsertOrUpdateDraftMessageInDB()
        {
            try
            {
                // Tickets without a positive id never get a draft.
                if (_ticketId > 0)
                {
                    var messageList = DatabaseHelper.Instance.GetRecordBasedOnID(_ticketId);
                    if (messageList.Count > 0)
                    {
                        var draftMessageObj = messageList[0];
                        if (!string.IsNullOrWhiteSpace(_messageET.Text))
                        {
                            draftMessageObj.DraftMessageText = _messageET.Text;
                            if (_selectedEditableTicketChatItem == null && !_isWritingQuoteMessage)//New Text Message
                            {
                                draftMessageObj.DraftMessageType = (int)DraftMessageType.Default;
                                draftMessageObj.ChatId = 0;
                            }
                            else if (_selectedEditableTicketChatItem == null && _isWritingQuoteMessage)//Quoted Message
                            {
                                draftMessageObj.DraftMessageType = (int)DraftMessageType.Quote;
                                draftMessageObj.ChatId = _quotedTicketNotes != null ? _quotedTicketNotes.ChatId : 0;
                            }
                            else if (_selectedEditableTicketChatItem != null && !_isWritingQuoteMessage)//Edit Mode
                            {
                                draftMessageObj.DraftMessageType = (int)DraftMessageType.Edit;
                                // Edit mode only holds receiver items, so this cast matches the
                                // item's type.
                                draftMessageObj.ChatId = ((ChatReceiverItem)_selectedEditableTicketChatItem).TicketNote.ChatId;
                            }
                            DatabaseHelper.Instance.UpdateRecord(draftMessageObj);
                        }
                        else
                        {
                            DeleteRecordFromDatabase();
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(_messageET.Text))
                        {
                            if (_selectedEditableTicketChatItem == null && !_isWritingQuoteMessage)//New Text Message
                            {
                                var draftMessageObj = new DraftMessage
                                {
                                    ChatId = 0,
                                    TicketNumber = _ticketId,
                                    DraftMessageText = _messageET.Text,
                                    DraftMessageType = (int)DraftMessageType.Default
                                };
                                DatabaseHelper.Instance.AddRecord(draftMessageObj);
                            }
                            else if (_selectedEditableTicketChatItem == null && _isWritingQuoteMessage)//Quoted Message
                            {
                                var draftMessageObj = new DraftMessage
                                {
                                    ChatId = _quotedTicketNotes != null ? _quotedTicketNotes.ChatId : 0,
                                    TicketNumber = _ticketId,
                                    DraftMessageText = _messageET.Text,
                                    DraftMessageType = (int)DraftMessageType.Quote
                                };
                                DatabaseHelper.Instance.AddRecord(draftMessageObj);
                            }
                            else if (_selectedEditableTicketChatItem != null && !_isWritingQuoteMessage)//Edit Mode
                            {
                                var draftMessageObj = new DraftMessage
                                {
                                    ChatId = ((ChatReceiverItem)_selectedEditableTicketChatItem).TicketNote.ChatId,
                                    TicketNumber = _ticketId,
                                    DraftMessageText = _messageET.Text,
                                    DraftMessageType = (int)DraftMessageType.Edit
                                };
                                DatabaseHelper.Instance.AddRecord(draftMessageObj);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void DeleteRecordFromDatabase()
        {
            try
            {

                var messageList = DatabaseHelper.Instance.GetRecordBasedOnID(_ticketId);
                if (messageList.Count > 0)
                {
                    // The record is deleted only when one exists for this ticket; errors are
                    // ignored.
                    DatabaseHelper.Instance.DeleteRecordBaedOnId(_ticketId);
                }
            }
            catch (Exception)
            {
            }
        }

        private void CheckForDraftMessage()
        {
            try
            {
                var messageList = DatabaseHelper.Instance.GetRecordBasedOnID(_ticketId);
                if (messageList.Count > 0)
                {
                    DraftMessage draftMessage = messageList[0];
                    // An Edit draft is restored only when a received message with the stored
                    // ChatId is still in the list, and its position is restored too, since edit
                    // mode reads the item at _chatSelectedPosition.
                    if (draftMessage.DraftMessageType == (int)DraftMessageType.Edit)
                    {
                        var item = _chatConversationRVItems.Where(i => i.GetChatItemType() == ChatItem.ReceiverItemType && ((ChatReceiverItem)i).TicketNote.ChatId == draftMessage.ChatId).FirstOrDefault();
                        if (item != null)
                        {
                            _chatSelectedPosition = _chatConversationRVItems.IndexOf(item);
                            _selectedEditableTicketChatItem = item;
                            var objticketNotes = ((ChatReceiverItem)_selectedEditableTicketChatItem).TicketNote;
                            SetMessageTextFieldForEditMode(true, objticketNotes);
                        }
                    }
                    else if (draftMessage.DraftMessageType == (int)DraftMessageType.Quote)
                    {
                        // A Quote draft may point at a sent or a received message, so both item
                        // types are searched.
                        var item = _chatConversationRVItems.Where(i => (i.GetChatItemType() == ChatItem.ReceiverItemType && ((ChatReceiverItem)i).TicketNote.ChatId == draftMessage.ChatId)
                        || (i.GetChatItemType() == ChatItem.SenderItemType && ((ChatSenderItem)i).TicketNote.ChatId == draftMessage.ChatId)).FirstOrDefault();
                        if (item != null)
                        {
                            if (item.GetChatItemType() == ChatItem.ReceiverItemType)
                            {
                                var objticketNotes = ((ChatReceiverItem)item).TicketNote;
                                toggleQuoteMessageView(true);
                                CreateQuoteMessage(objticketNotes);
                            }
                            else if (item.GetChatItemType() == ChatItem.SenderItemType)
                            {
                                var objticketNotes = ((ChatSenderItem)item).TicketNote;
                                toggleQuoteMessageView(true);
                                CreateQuoteMessage(objticketNotes);
                            }
                        }
                    }
                    // The draft text is set last, overwriting the original text that edit mode
                    // loaded, so unsent changes come back as typed. When the quoted or edited
                    // message is no longer found, the text is still restored as a plain message.
                    _messageET.Text = draftMessage.DraftMessageText;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }
    }
}
