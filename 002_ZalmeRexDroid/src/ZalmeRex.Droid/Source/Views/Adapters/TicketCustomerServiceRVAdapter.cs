/*
 * Shows customer service tickets in a RecyclerView, with one row layout for every ticket. Each
 * bind fills a carrier logo, subject, the latest message rendered from HTML, a creation line, the
 * tracking number and a background that marks tickets with notifications. Each holder wires two
 * taps: the whole row raises ItemClick and the location icon raises LocationIconClick, both with
 * the layout position read at tap time. The list is shared by reference: SetItems replaces it and
 * GetItems hands back the same instance.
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
using Android.Text.Style;
using Android.Views;
using Android.Webkit;
using Android.Widget;

using Java.IO;

using DortaRen.Admin;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Resources;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class TicketCustomerServiceRVAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Kept to read color resources for the row background during binding.
        /// </summary>
        Activity _activity;
        List<CustomerTicketHistory> _items;

        public event EventHandler<int> ItemClick;
        /// <summary>
        /// Can only fire from rows that show the location icon, which happens only when the ticket
        /// has a tracking number.
        /// </summary>
        public event EventHandler<int> LocationIconClick;

        public TicketCustomerServiceRVAdapter(Activity activtiy, List<CustomerTicketHistory> items)
        {
            _activity = activtiy;
            _items = items;
        }

        public override int ItemCount => _items.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The adapter creates a single holder type, so this cast matches every holder it
            // receives.
            TicketCustomerServiceViewHolder ticketViewHolder = (TicketCustomerServiceViewHolder)holder;

            // A carrier logo lookup returning -1 means no match, and the no-label drawable is used
            // instead; a ticket without a carrier gets that drawable directly.
            if (_items[position] != null && !string.IsNullOrEmpty(_items[position].Carrier))
            {
                ticketViewHolder.carrierLogoImgView.Visibility = ViewStates.Visible;
                // The carrier string is passed as both arguments to the logo lookup.
                int carrierLogoResourceId = UtilityDroid.GetServiceCompanyLogoResId(_items[position].Carrier, _items[position].Carrier);
                ticketViewHolder.carrierLogoImgView.SetImageResource(carrierLogoResourceId != -1 ? carrierLogoResourceId : Resource.Drawable.freightify_nolabel);
            }
            else
            {
                ticketViewHolder.carrierLogoImgView.SetImageResource(Resource.Drawable.freightify_nolabel);
            }

            ticketViewHolder.subjectTV.Text = _items[position].Subject;

            Android.Text.ISpanned msgContent = null;
            // SDK 24 and later take the compact HTML mode flag; older versions are given the
            // single-argument FromHtml overload.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
            {
                msgContent = Android.Text.Html.FromHtml(_items[position].LatestMessage, FromHtmlOptions.ModeCompact);
            }
            else
            {
                msgContent = Android.Text.Html.FromHtml((_items[position].LatestMessage));
            }

            // Wrapping the parsed result keeps its spans, so bold, links and similar styling
            // survive into TextFormatted.
            Android.Text.SpannableString messageText = new Android.Text.SpannableString(msgContent);
            ticketViewHolder.messageTV.TextFormatted = messageText;

            // Builds text such as "#1042 <created-by text> Name <on text> <date>", with the two
            // connecting words taken from the string resources.
            string createdInfo = "#" + _items[position].TicketNumber +
                                    " " + ZalmeRexStringResource.CreatedByText + " " + _items[position].CreatedByName +
                                    " " + ZalmeRexStringResource.OnText + " " + _items[position].CreatedDateTime;
            ticketViewHolder.createdByInfoTV.Text = createdInfo;

            ticketViewHolder.trackingNumberTV.Text = _items[position].TrackingNumber;

            // The status view is hidden on every bind, so it never shows in this list.
            ticketViewHolder.ticketStatusImgTV.Visibility = ViewStates.Gone;

            // The background is set in both branches so a recycled row never keeps the highlight
            // left over from a ticket it showed earlier.
            if (_items[position].NotificationCount > 0)
            {
                ticketViewHolder.rv_holder.SetBackgroundColor(_activity.Resources.GetColor(Resource.Color.gray_background_dark));
            }
            else
            {
                ticketViewHolder.rv_holder.SetBackgroundColor(_activity.Resources.GetColor(Resource.Color.white));
            }

            // The location icon, and with it LocationIconClick, is available only when there is a
            // tracking number to locate.
            ticketViewHolder.locationImgTV.Visibility = !string.IsNullOrEmpty(_items[position].TrackingNumber) ? ViewStates.Visible : ViewStates.Gone;

        }

        /// <summary>
        /// viewType is ignored because every ticket uses the same layout.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.item_customerservice_tickets, parent, false);

            TicketCustomerServiceViewHolder ticketViewHolder = new TicketCustomerServiceViewHolder(itemView, OnItemClick, OnLocationIconClick);

            return ticketViewHolder;
        }

        public void SetItems(List<CustomerTicketHistory> items)
        {
            _items = items;
        }

        /// <summary>
        /// Returns the adapter's own list, so any change the caller makes to it changes what the
        /// adapter binds.
        /// </summary>
        public List<CustomerTicketHistory> GetItems()
        {
            return _items;
        }

        void OnItemClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        void OnLocationIconClick(int position)
        {
            LocationIconClick?.Invoke(this, position);
        }

        /// <summary>
        /// Looks up each view of a ticket row once at creation, so binding only sets values and
        /// never searches the layout again.
        /// </summary>
        public class TicketCustomerServiceViewHolder : RecyclerView.ViewHolder
        {
            public TextView locationImgTV;
            public ImageView carrierLogoImgView;
            public TextView subjectTV;
            public TextView messageTV;
            public TextView createdByInfoTV;
            public TextView trackingNumberTV;
            public TextView ticketStatusImgTV;
            public RelativeLayout rv_holder; 

            public TicketCustomerServiceViewHolder(View view, Action<int> itemClickListener, Action<int> locationIconClickListener) : base(view)
            {
                // Uses the untyped FindViewById and a cast; the location icon is a TextView even
                // though its id names an image.
                locationImgTV = (TextView)view.FindViewById(Resource.Id.iv_trackingOrderLocation);
                carrierLogoImgView = view.FindViewById<ImageView>(Resource.Id.iv_carrierLogo);
                subjectTV = view.FindViewById<TextView>(Resource.Id.tv_subject);
                messageTV = view.FindViewById<TextView>(Resource.Id.tv_message);
                createdByInfoTV = view.FindViewById<TextView>(Resource.Id.tv_createdByInfo);
                trackingNumberTV = view.FindViewById<TextView>(Resource.Id.tv_trackingNumber);
                ticketStatusImgTV = view.FindViewById<TextView>(Resource.Id.tv_ticketStatusImg);
                rv_holder = view.FindViewById<RelativeLayout>(Resource.Id.rv_holder);
                view.Click += (sender, e) => itemClickListener(base.LayoutPosition);
                // The icon gets its own listener, separate from the row's, and both read
                // LayoutPosition only at the moment of the tap.
                locationImgTV.Click += (sender, e) => locationIconClickListener(base.LayoutPosition);
            }
        }
    }
}
