/*
 * Shows a chat conversation in a RecyclerView as three kinds of rows: group headers, right-hand
 * receiver bubbles and left-hand sender bubbles, chosen by each ChatItem's type code.
 * OnCreateViewHolder inflates the layout for that code, and OnBindViewHolder fills the recycled
 * holder from the item's TicketNote, using ChatType to pick one of the text, link, image, file or
 * GIF helpers. Text messages go through the view model to split out a quoted reply, then through
 * string rewriting and Html.FromHtml. The adapter holds the caller's list by reference, and taps
 * on bubble rows come back as ItemClick and LongClick events with the row's layout position.
 */
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;
using Java.Lang;
using System;
using System.Collections.Generic;
using DortaRen.Admin;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Model.Utility;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;
using static Android.Support.V7.Widget.RecyclerView;
using static ZalmeRex.Droid.Source.Views.Adapters.ContactRVAdapter;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    /// <summary>
    /// RecyclerView adapter over a list of ChatItem objects; the list itself decides which of the
    /// three row layouts each position uses.
    /// </summary>
    public class ChatConversationRVAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Maps the ChatItem type constants to view types, so the numbers that GetItemViewType
        /// returns and the case labels in both switches are the same values.
        /// </summary>
        enum ViewTypes
        {
            Group = ChatItem.TYPE_GROUP,
            ReceiverItem = ChatItem.TYPE_RECEIVER,
            SenderItem = ChatItem.TYPE_SENDER
        }

        Android.Content.Context _context;
        /// <summary>
        /// Public, so other code can reach the view model that SetTextMessage uses to detect and
        /// split reply messages.
        /// </summary>
        public ChatViewModel _chatViewModel;
        /// <summary>
        /// The caller's list reference, not a copy; AddItems and ClearAllitems change the same list
        /// the caller holds.
        /// </summary>
        List<ChatItem> _chatItems;


        public ChatConversationRVAdapter(Android.Content.Context context, ChatViewModel chatViewModel, List<ChatItem> chatItems) : base()
        {
            _context = context;
            _chatItems = chatItems;
            _chatViewModel = chatViewModel;
        }

        public event EventHandler<int> ItemClick;
        public event EventHandler<int> LongClick;

        public override int ItemCount
        {
            get
            {
                return _chatItems.Count;
            }
        }

        /// <summary>
        /// Returns the item's own type code. It must be one of the three ViewTypes values, or
        /// OnCreateViewHolder has no layout for it.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return _chatItems[position].GetChatItemType();
        }

        /// <summary>
        /// Holders are recycled, so every bind resets the visibility of each part of the bubble
        /// before filling in content; otherwise an image or GIF view from an earlier message could
        /// stay on screen.
        /// </summary>
        public override void OnBindViewHolder(ViewHolder holder, int position)
        {
            switch (holder.ItemViewType)
            {
                case ((int)ViewTypes.Group):
                    {
                        // The cast relies on GetItemViewType having chosen the group holder for
                        // this position, so the item at the same position must be a ChatGroupItem.
                        var holderItem = (ChatGroupItemViewHolder)holder;
                        holderItem.groupNameTV.Text = ((ChatGroupItem)_chatItems[position]).ItemGroupName;
                        break;
                    }
                case ((int)ViewTypes.ReceiverItem):
                    {
                        var item = (ChatReceiverItem)_chatItems[position];
                        var holderItem = (ChatReceiverItemViewHolder)holder;
                        // Hide card
                        holderItem.chatConversationRightItemCardView.Visibility = (item.TicketNote.ChatType == ChatType.Text || item.TicketNote.ChatType == ChatType.LinkUrl || item.TicketNote.ChatType == ChatType.File) ? ViewStates.Visible : ViewStates.Gone;
                        holderItem.chatMessageRightTV.Visibility = (item.TicketNote.ChatType == ChatType.Text || item.TicketNote.ChatType == ChatType.LinkUrl || item.TicketNote.ChatType == ChatType.File) ? ViewStates.Visible : ViewStates.Gone;
                        holderItem.chatAttachmentRightImgView.Visibility = item.TicketNote.ChatType == ChatType.Image ? ViewStates.Visible : ViewStates.Gone;
                        holderItem.rightAttachmentIconTV.Visibility = item.TicketNote.ChatType == ChatType.File ? ViewStates.Visible : ViewStates.Gone;
                        holderItem.chatGiftRightImgView.Visibility = item.TicketNote.ChatType == ChatType.Gif ? ViewStates.Visible : ViewStates.Gone;
                        // The quote block is hidden first; SetTextMessage shows it again only when
                        // the text turns out to be a reply.
                        holderItem.quoteContainerRight.Visibility = ViewStates.Gone;

                        // Show messages
                        if (item.TicketNote.ChatType == ChatType.Text)
                            SetTextMessage(item.TicketNote.Message, holderItem.chatMessageRightTV, holderItem.quoteMessageRightTV, holderItem.quoteProfilenameRightTV, holderItem.quoteContainerRight);

                        // Show file url
                        else if (item.TicketNote.ChatType == ChatType.LinkUrl)
                            SetLinkText(item.TicketNote.Message, holderItem.chatMessageRightTV);

                        // Show Image
                        else if (item.TicketNote.ChatType == ChatType.Image)
                        {
                            // Passes an empty string through SetTextMessage so the recycled text
                            // view is overwritten instead of keeping the text of the message it
                            // showed before.
                            SetTextMessage("", holderItem.chatMessageRightTV, holderItem.quoteMessageRightTV, holderItem.quoteProfilenameRightTV, holderItem.quoteContainerRight);
                            SetImageFileAttachment(position, item.TicketNote.Message, holderItem.chatAttachmentRightImgView);
                        }
                        else if (item.TicketNote.ChatType == ChatType.File)
                        {
                            SetTextMessage("", holderItem.chatMessageRightTV, holderItem.quoteMessageRightTV, holderItem.quoteProfilenameRightTV, holderItem.quoteContainerRight);
                            // Runs after the empty-string reset, so the file name replaces the
                            // cleared text and the attachment icon set above marks it as a file.
                            SetFileAttachment(item.TicketNote.FileName, holderItem.chatMessageRightTV);
                        }
                        else if (item.TicketNote.ChatType == ChatType.Gif)
                            ShowGif(item.TicketNote.Message, holderItem.chatGiftRightImgView);

                        // Shows a spinner while the item's ShowProgress flag is set.
                        holderItem.progressView.Visibility = item.ShowProgress ? ViewStates.Visible : ViewStates.Gone;
                        break;
                    }
                case ((int)ViewTypes.SenderItem):
                    {
                        var item = (ChatSenderItem)_chatItems[position];
                        var holderItem = (ChatSenderItemViewHolder)holder;
                        // Loads the sender's picture with Glide when a URL is present. Otherwise
                        // it sets the placeholder explicitly, so a recycled row never keeps
                        // another sender's picture.
                        if (!string.IsNullOrEmpty(item.TicketNote.ProfilePicURL))
                        {
                            Com.Bumptech.Glide.Glide.With(_context).Load(item.TicketNote.ProfilePicURL).Into(holderItem.profileImgView);
                        }
                        else
                        {
                            holderItem.profileImgView.SetImageResource(Resource.Drawable.place_holder_chat);
                        }
                        // The ternary covers the whole concatenation. A missing sender name shows
                        // only the guest string, with no time; otherwise it shows, for example,
                        // "Ana - 14:05".
                        holderItem.profileNameTV.Text = string.IsNullOrEmpty(item.TicketNote.SenderName) ? _context.Resources.GetString(ZalmeRex.Resource.String.guest) : item.TicketNote.SenderName + " - " + ApplicationUtility.GetDateTime(item.TicketNote.dateValue, "HH:mm");

                        // Hide card
                        holderItem.chatConversationLeftItemCardView.Visibility = (item.TicketNote.ChatType == ChatType.Text || item.TicketNote.ChatType == ChatType.LinkUrl || item.TicketNote.ChatType == ChatType.File) ? ViewStates.Visible : ViewStates.Invisible;
                        holderItem.chatMessageLeftTV.Visibility = (item.TicketNote.ChatType == ChatType.Text || item.TicketNote.ChatType == ChatType.LinkUrl || item.TicketNote.ChatType == ChatType.File) ? ViewStates.Visible : ViewStates.Gone;
                        holderItem.chatAttachmentLeftImgView.Visibility = item.TicketNote.ChatType == ChatType.Image ? ViewStates.Visible : ViewStates.Gone;
                        holderItem.leftAttachmentIconTV.Visibility = item.TicketNote.ChatType == ChatType.File ? ViewStates.Visible : ViewStates.Gone;

                        holderItem.chatGiftLeftImgView.Visibility = item.TicketNote.ChatType == ChatType.Gif ? ViewStates.Visible : ViewStates.Gone;
                        holderItem.quoteContainerLeft.Visibility = ViewStates.Gone;

                        // Show messages
                        if (item.TicketNote.ChatType == ChatType.Text)
                            SetTextMessage(item.TicketNote.Message, holderItem.chatMessageLeftTV, holderItem.quoteMessageLeftTV, holderItem.quoteProfilenameLeftTV, holderItem.quoteContainerLeft);

                        // Show file url
                        else if (item.TicketNote.ChatType == ChatType.LinkUrl)
                            SetLinkText(item.TicketNote.Message, holderItem.chatMessageLeftTV);

                        // Show Image
                        else if (item.TicketNote.ChatType == ChatType.Image)
                        {
                            SetTextMessage("", holderItem.chatMessageLeftTV, holderItem.quoteMessageLeftTV, holderItem.quoteProfilenameLeftTV, holderItem.quoteContainerLeft);
                            SetImageFileAttachment(position, item.TicketNote.Message, holderItem.chatAttachmentLeftImgView);
                        }
                        else if (item.TicketNote.ChatType == ChatType.File)
                        {
                            SetTextMessage("", holderItem.chatMessageLeftTV, holderItem.quoteMessageLeftTV, holderItem.quoteProfilenameLeftTV, holderItem.quoteContainerLeft);
                            SetFileAttachment(item.TicketNote.FileName, holderItem.chatMessageLeftTV);
                        }
                        else if (item.TicketNote.ChatType == ChatType.Gif)
                        {
                            ShowGif(item.TicketNote.Message, holderItem.chatGiftLeftImgView);
                        }
                        holderItem.progressView.Visibility = item.ShowProgress ? ViewStates.Visible : ViewStates.Gone;

                        break;
                    }
            }
        }

        /// <summary>
        /// Inflates with attachToRoot false because RecyclerView attaches the view itself. Any view
        /// type other than the three enum values leaves vh null.
        /// </summary>
        public override ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder vh = null;
            var inflater = LayoutInflater.From(parent.Context);

            switch (viewType)
            {
                case ((int)ViewTypes.Group):
                    {
                        var ItemView = inflater.Inflate(Resource.Layout.item_chat_conversation_group, parent, false);
                        vh = new ChatGroupItemViewHolder(ItemView);
                        break;
                    }
                case ((int)ViewTypes.ReceiverItem):
                    {
                        var ItemView = inflater.Inflate(Resource.Layout.item_chat_conversation_right, parent, false);
                        // The adapter's OnClick and OnLongClick are handed to the holder, which
                        // calls them with its position when the row is tapped.
                        vh = new ChatReceiverItemViewHolder(ItemView, OnClick, OnLongClick);
                        break;
                    }
                case ((int)ViewTypes.SenderItem):
                    {
                        var ItemView = inflater.Inflate(Resource.Layout.item_chat_conversation_left, parent, false);
                        vh = new ChatSenderItemViewHolder(ItemView, OnClick, OnLongClick);
                        break;
                    }
            }
            return vh;
        }

        /// <summary>
        /// Renders a text message as HTML. When the view model reports a reply, the quoted text and
        /// quoted author go into the quote block and only the remaining message text goes into the
        /// main view.
        /// </summary>
        void SetTextMessage(string message, TextView textview, TextView quoteMessage, TextView quoteProfilename, RelativeLayout quoteContainer)
        {
            string messageText = null;
            string quoteText = null;
            string profilenameText = null;

            if (_chatViewModel.IsReplyMessage(message))
            {
                // Get messages from message
                _chatViewModel.GetMainTextsFromMessage(message, out quoteText, out profilenameText, out messageText);

                // Set quote message
                quoteMessage.Text = quoteText;
                quoteProfilename.Text = profilenameText;

                quoteContainer.Visibility = ViewStates.Visible;
            }
            else
            {
                messageText = message;
                quoteContainer.Visibility = ViewStates.Gone;
            }

            ISpanned sText = null;

            // Removes one outer paragraph wrapper. For "<p>hi</p>" (length 9), Substring(3, 9 - 7)
            // gives "hi". This keeps Html.FromHtml from adding paragraph spacing around a
            // single-paragraph message.
            if (!string.IsNullOrEmpty(messageText) && messageText.StartsWith("<p>") && messageText.EndsWith("</p>"))
            {
                messageText = messageText.Substring(3, messageText.Length - 2 - 5);
            }
            messageText = ReplaceDivClassesWithStyle(messageText);
            // API 24 is where Html.FromHtml takes a flags argument. Compact mode separates block
            // elements with single line breaks; older versions fall back to the one-argument
            // overload.
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                sText = Html.FromHtml(messageText, FromHtmlOptions.ModeCompact);
            }
            else
            {
                sText = Html.FromHtml(messageText);
            }
            
            // Wraps the parsed Spanned in a SpannableString before handing it to the TextView.
            SpannableString spannablemessageText = new SpannableString(sText);
            textview.TextFormatted = spannablemessageText;

        }

        /// <summary>
        /// Rewrites the reply markup so Html.FromHtml can show it. It removes the "_ngcontent-c5="
        /// attribute name and swaps known class attributes for inline style attributes or nothing.
        /// It calls Contains on the message first, so the message must not be null.
        /// </summary>
        public string ReplaceDivClassesWithStyle(string message)
        {
            if (message.Contains("_ngcontent-c5="))
            {
               message= message.Replace("_ngcontent-c5=", "");
                
            }
            // The Contains check matches the bare class name, but Replace only matches the exact
            // class="..." attribute with double quotes. Markup written another way passes through
            // unchanged.
            if (message.Contains("chat-reply-wrapper"))
            {
                var edit = "style=\"border-left: 10px solid #ffffff !important; padding-left: 5px!important;\"";

                message = message.Replace("class=\"chat-reply-wrapper\"", edit);
            }
            if (message.Contains("chat-reply-to-message_container"))
            {
                // The container class attribute is simply removed, with no style put in its place.
                var edit = "";
                message = message.Replace("class=\"chat-reply-to-message_container\"", edit);
            }
            if (message.Contains("chat-reply-to-message_commentFooter"))
            {
                var edit = "style=\"font-size: 11px !important;color: #b2b2b2 !important;\"";
                message = message.Replace("class=\"chat-reply-to-message_commentFooter\"", edit);
            }
            if (message.Contains("chat-reply-to-message_commentBody chat-para"))
            {
                var edit = "style= \"font-size: 13px !important;\"";
                message = message.Replace("class=\"chat-reply-to-message_commentBody chat-para\"", edit);
            }
            return message;
        }
        /// <summary>
        /// Makes the whole message one clickable link. Tapping it starts an ACTION_VIEW intent for
        /// the message parsed as a URI, so the system picks the app that opens it.
        /// </summary>
        void SetLinkText(string message, TextView textview)
        {
            SpannableString spannableLink = new SpannableString(message);

            Android.Net.Uri uri = Android.Net.Uri.Parse(message);
            Android.Content.Intent itemsListIntent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
            // CustomClickableSpan raises a Click event; the handler closes over the intent built
            // above, so each bound row opens its own URL.
            CustomClickableSpan cspan = new CustomClickableSpan();
            cspan.Click += (View v) =>
            {
                _context.StartActivity(itemsListIntent);
            };

            // Spans the whole text, from 0 to message.Length. ExclusiveExclusive keeps text
            // inserted at either edge outside the span.
            spannableLink.SetSpan(cspan, 0, message.Length, SpanTypes.ExclusiveExclusive);
            textview.TextFormatted = spannableLink;
            // Without LinkMovementMethod the TextView does not pass taps to ClickableSpan, so the
            // link would not respond.
            textview.MovementMethod = LinkMovementMethod.Instance;
        }

        /// <summary>
        /// Loads the image whose URL is the message text. It center-crops the image to fill the
        /// view and shows a placeholder drawable until Glide finishes loading.
        /// </summary>
        void SetImageFileAttachment(int position, string message, ImageView imageView)
        {
            RequestOptions options = new RequestOptions();
            options.CenterCrop();
            options.Placeholder(Resource.Drawable.image_holder_simple);
            Glide.With(_context).Load(message).Apply(options).Into(imageView);
        }

        void SetFileAttachment(string fileName, TextView textView)
        {
            textView.Text = fileName;
        }
        /// <summary>
        /// AsGif asks Glide to decode the URL as an animated GIF, so the image view plays it
        /// instead of showing a still frame.
        /// </summary>
        void ShowGif(string url, ImageView imageView)
        {
            Glide.With(_context)
                .AsGif()
                                .Load(url)
                                .Into(imageView);
        }

        /// <summary>
        /// Swaps in a new list reference. None of these list methods notify the RecyclerView, so
        /// the caller has to raise a change notification for the rows to redraw.
        /// </summary>
        public void SetItems(List<ChatItem> items)
        {
            _chatItems = items;
        }

        /// <summary>
        /// Creates the list if none is held yet, then appends the items in order at the end.
        /// </summary>
        public void AddItems(List<ChatItem> items)
        {
            if (_chatItems == null)
            {
                _chatItems = new List<ChatItem>();
            }

            _chatItems.AddRange(items);
        }

        /// <summary>
        /// Returns the live list, so changes made through it show up in ItemCount and binding.
        /// </summary>
        public List<ChatItem> GetItems()
        {
            return _chatItems;
        }

        /// <summary>
        /// Empties the shared list in place, which also empties the list the caller passed in.
        /// </summary>
        public void ClearAllitems()
        {
            _chatItems.Clear();
        }

        /// <summary>
        /// Raises ItemClick with the row position. With no subscribers, the null check makes a tap
        /// do nothing.
        /// </summary>
        void OnClick(int position)
        {
            if (ItemClick != null)
                ItemClick(this, position);
        }

        void OnLongClick(int position)
        {
            if (LongClick != null)
                LongClick(this, position);
        }


        /// <summary>
        /// Holder for a group header row. It shows only the group name and has no click handlers.
        /// </summary>
        public class ChatGroupItemViewHolder : RecyclerView.ViewHolder
        {
            public TextView groupNameTV;

            public ChatGroupItemViewHolder(View view) : base(view)
            {
                groupNameTV = view.FindViewById<TextView>(Resource.Id.groupNameTV);
            }
        }

        /// <summary>
        /// Holder for a left-hand sender bubble. It finds all of its child views once, so binding
        /// does not look them up again.
        /// </summary>
        public class ChatSenderItemViewHolder : RecyclerView.ViewHolder
        {
            public TextView chatMessageLeftTV;
            public TextView quoteMessageLeftTV;
            public TextView quoteProfilenameLeftTV;
            public RelativeLayout quoteContainerLeft;

            public ImageView profileImgView;
            public TextView profileNameTV;

            public ImageView chatAttachmentLeftImgView;
            public TextView leftAttachmentIconTV;

            public ImageView chatGiftLeftImgView;
            public CardView chatConversationLeftItemCardView;

            public ProgressBar progressView;

            public ChatSenderItemViewHolder(View view, Action<int> listener, Action<int> listenerLong) : base(view)
            {
                chatMessageLeftTV = view.FindViewById<TextView>(Resource.Id.chatMessageLeftTV);
                quoteMessageLeftTV = view.FindViewById<TextView>(Resource.Id.quoteMessageLeftTV);
                quoteProfilenameLeftTV = view.FindViewById<TextView>(Resource.Id.quoteProfilenameLeftTV);
                quoteContainerLeft = view.FindViewById<RelativeLayout>(Resource.Id.quoteContainerLeft);
                profileImgView = view.FindViewById<ImageView>(Resource.Id.profileImgView);
                profileNameTV = view.FindViewById<TextView>(Resource.Id.profileNameTV);
                chatAttachmentLeftImgView = view.FindViewById<ImageView>(Resource.Id.chatAttachmentLeftImgView);
                leftAttachmentIconTV = view.FindViewById<TextView>(Resource.Id.leftAttachmentIconTV);
                chatGiftLeftImgView = view.FindViewById<ImageView>(Resource.Id.chatGiftLeftImgView);
                chatConversationLeftItemCardView = view.FindViewById<CardView>(Resource.Id.chatConversationLeftItemCardView);
                progressView = view.FindViewById<ProgressBar>(Resource.Id.progressView);

                // LayoutPosition is read when the tap happens, not when the holder is built, so a
                // recycled holder reports the position it currently shows.
                view.Click+= (object sender, EventArgs e) => listener(base.LayoutPosition);

                view.LongClick += (object sender, View.LongClickEventArgs e) => listenerLong(base.LayoutPosition);
            }
        }

        /// <summary>
        /// Holder for a right-hand receiver bubble. It mirrors the sender holder but has no profile
        /// picture or name.
        /// </summary>
        public class ChatReceiverItemViewHolder : RecyclerView.ViewHolder
        {
            public TextView chatMessageRightTV;
            public TextView quoteMessageRightTV;
            public TextView quoteProfilenameRightTV;
            public RelativeLayout quoteContainerRight;

            public ImageView chatAttachmentRightImgView;
            public TextView rightAttachmentIconTV;

            public ImageView chatGiftRightImgView;

            public CardView chatConversationRightItemCardView;
            
            public ProgressBar progressView;

            public ChatReceiverItemViewHolder(View view, Action<int> listener, Action<int> listenerLong) : base(view)
            {
                chatMessageRightTV = view.FindViewById<TextView>(Resource.Id.chatMessageRightTV);
                quoteMessageRightTV = view.FindViewById<TextView>(Resource.Id.quoteMessageRightTV);
                quoteProfilenameRightTV = view.FindViewById<TextView>(Resource.Id.quoteProfilenameRightTV);
                quoteContainerRight = view.FindViewById<RelativeLayout>(Resource.Id.quoteContainerRight);
                chatAttachmentRightImgView = view.FindViewById<ImageView>(Resource.Id.chatAttachmentRightImgView);
                rightAttachmentIconTV = view.FindViewById<TextView>(Resource.Id.rightAttachmentIconTV);
                chatGiftRightImgView = view.FindViewById<ImageView>(Resource.Id.chatGiftRightImgView);
                chatConversationRightItemCardView = view.FindViewById<CardView>(Resource.Id.chatConversationRightItemCardView);
                progressView = view.FindViewById<ProgressBar>(Resource.Id.progressView);

                // Both handlers forward the holder's current layout position to the adapter, which
                // raises its ItemClick or LongClick event.
                view.Click += (object sender, EventArgs e) => listener(base.LayoutPosition);

                view.LongClick += (object sender, View.LongClickEventArgs e) => listenerLong(base.LayoutPosition);
            }
        }
        }
}
