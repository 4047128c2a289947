/*
 * Lists customer service ticket history entries in a RecyclerView, one row per
 * CustomerTicketHistory. Binding fills each row with a carrier logo, the subject, the latest
 * message, a created-by line, the tracking number and a hide or unhide label. The latest message
 * arrives as HTML. SetTextMessage strips one wrapping paragraph, ReplaceDivClassesWithStyle turns
 * known class attributes into inline styles, and Android's Html parser produces the formatted
 * text. Row taps and hide-label taps are passed on by position through ItemClick and
 * HideActionClick; the adapter changes no item itself.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;

using DortaRen.Admin;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Resources;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class TrackingCustomerServiceTicketsRVAdapter : RecyclerView.Adapter
    {
        Activity _activity;
        List<CustomerTicketHistory> _items;
        
        public event EventHandler<int> ItemClick;
        public event EventHandler<int> HideActionClick;

        public TrackingCustomerServiceTicketsRVAdapter(Activity activtiy, List<CustomerTicketHistory> items)
        {
            _activity = activtiy;
            _items = items;
        }

        public override int ItemCount => _items.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            TrackingCustomerServiceTicketViewHolder customerServiceTicketViewHolder = (TrackingCustomerServiceTicketViewHolder)holder;
            
            // A result of -1 means no logo was found for the carrier, and the row falls back to a
            // default drawable.
            int carrierLogoResourceId = UtilityDroid.GetServiceCompanyLogoResId(_items[position].Carrier, null);
            customerServiceTicketViewHolder.carrierLogoImgView.SetImageResource(carrierLogoResourceId != -1 ? carrierLogoResourceId : Resource.Drawable.freightify_nolabel);

            customerServiceTicketViewHolder.subjectTV.Text = _items[position].Subject;
            
            SetTextMessage(_items[position].LatestMessage, customerServiceTicketViewHolder.messageTV);

            // Ticket 42, for example, gives "#42" followed by the localized created-by text, the
            // creator's name, the localized on text and the creation date-time, each separated by
            // a single space.
            string createdInfo = "#" + _items[position].TicketNumber + 
                                    " " + ZalmeRexStringResource.CreatedByText + " " + _items[position].CreatedByName +
                                    " " + ZalmeRexStringResource.OnText + " " + _items[position].CreatedDateTime;
            customerServiceTicketViewHolder.createdByInfoTV.Text = createdInfo;

            customerServiceTicketViewHolder.trackingNumberTV.Text = _items[position].TrackingNumber;

            // The label names the opposite of the current state: hidden tickets show the unhide
            // text and visible ones show the hide text.
            customerServiceTicketViewHolder.hideActionIconTV.Text = _items[position].IsHidden ? _activity.Resources.GetString(Resource.String.unhide_button_text) : _activity.Resources.GetString(Resource.String.hide_button_text);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.item_tracking_customer_service_tickets, parent, false);
            
            TrackingCustomerServiceTicketViewHolder customerServiceTicketViewHolder = new TrackingCustomerServiceTicketViewHolder(itemView, OnItemClick, OnHideActionClick);

            return customerServiceTicketViewHolder;
        }

        void SetTextMessage(string currentMessgae, TextView textview)
        {
            Android.Text.ISpanned msgContent = null;

            // Removes one outer paragraph wrapper by cutting 3 characters for "<p>" and 4 for
            // "</p>". For example, "<p>Hi</p>" has length 9, so Substring(3, 2) keeps "Hi".
            if (!string.IsNullOrEmpty(currentMessgae) && currentMessgae.StartsWith("<p>") && currentMessgae.EndsWith("</p>"))
            {
                currentMessgae = currentMessgae.Substring(3, currentMessgae.Length - 7);
            }

            // A null message becomes an empty string here, so the Contains calls in
            // ReplaceDivClassesWithStyle never run on null.
            currentMessgae = ReplaceDivClassesWithStyle(currentMessgae ?? string.Empty);

            // The overload that takes flags exists only from API level 24; older devices use the
            // single-argument form.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
            {
                msgContent = Android.Text.Html.FromHtml(currentMessgae, FromHtmlOptions.ModeCompact);
            }
            else
            {
                msgContent = Android.Text.Html.FromHtml(currentMessgae);
            }
            Android.Text.SpannableString messageText = new Android.Text.SpannableString(msgContent);
            textview.TextFormatted = messageText;
        }

        public string ReplaceDivClassesWithStyle(string message)
        {
            // Each replacement matches only the exact attribute text shown, with double quotes,
            // and a class written any other way passes through unchanged. This first step removes
            // only the attribute name and leaves its quoted value in the tag.
            if (message.Contains("_ngcontent-c5="))
            {
                message = message.Replace("_ngcontent-c5=", "");
            }

            if (message.Contains("chat-reply-wrapper"))
            {
                string tobe = "style=\"border-left: 10px solid #ffffff !important; padding-left: 5px!important;\"";
                message = message.Replace("class=\"chat-reply-wrapper\"", tobe);
            }

            // This container class is dropped with no style in its place.
            if (message.Contains("chat-reply-to-message_container"))
            {
                string tobe = "";
                message = message.Replace("class=\"chat-reply-to-message_container\"", tobe);
            }

            if (message.Contains("chat-reply-to-message_commentFooter"))
            {
                string tobe = "style=\"font-size: 11px !important;color: #b2b2b2 !important;\"";
                message = message.Replace("class=\"chat-reply-to-message_commentFooter\"", tobe);
            }

            if (message.Contains("chat-reply-to-message_commentBody chat-para"))
            {
                string tobe = "style= \"font-size: 13px !important;\"";
                message = message.Replace("class=\"chat-reply-to-message_commentBody chat-para\"", tobe);
            }

            return message;
        }

        /// <summary>
        /// Only swaps the list reference; the rows redraw once a notify call is made.
        /// </summary>
        public void SetItems(List<CustomerTicketHistory> items)
        {
            _items = items;
        }

        public List<CustomerTicketHistory> GetItems()
        {
            return _items;
        }

        void OnItemClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        void OnHideActionClick(int position)
        {
            HideActionClick?.Invoke(this, position);
        }

        public class TrackingCustomerServiceTicketViewHolder : RecyclerView.ViewHolder
        {
            public ImageView carrierLogoImgView;
            public TextView subjectTV;
            public TextView hideActionIconTV;
            public TextView messageTV;
            public TextView createdByInfoTV;
            public TextView trackingNumberTV;

            public TrackingCustomerServiceTicketViewHolder(View view, Action<int> itemClickListener, Action<int> hideActionClickListener) : base(view)
            {
                carrierLogoImgView = view.FindViewById<ImageView>(Resource.Id.iv_carrierLogo);
                subjectTV = view.FindViewById<TextView>(Resource.Id.tv_subject);
                hideActionIconTV = view.FindViewById<TextView>(Resource.Id.tv_hideActionIcon);
                messageTV = view.FindViewById<TextView>(Resource.Id.tv_message);
                createdByInfoTV = view.FindViewById<TextView>(Resource.Id.tv_createdByInfo);
                trackingNumberTV = view.FindViewById<TextView>(Resource.Id.tv_trackingNumber);

                // Taps on the hide label go to HideActionClick and taps on the row view go to
                // ItemClick, each with the row's position at the time of the tap.
                hideActionIconTV.Click += (sender, e) => hideActionClickListener(base.LayoutPosition);
                view.Click += (sender, e) => itemClickListener(base.LayoutPosition);
            }
        }

    }
}
