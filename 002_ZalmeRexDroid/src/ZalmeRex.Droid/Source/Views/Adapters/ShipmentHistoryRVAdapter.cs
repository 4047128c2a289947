/*
 * Shows a flat list of tracking items in a RecyclerView as two kinds of row: group headings and
 * status entries. GetItemViewType asks each item for its type code. OnCreateViewHolder inflates
 * the layout for code 0 or 1, and OnBindViewHolder casts both the holder and the item back to the
 * concrete types for that code. Both holder kinds report taps through OnClick, which raises
 * ItemClick with the row's layout position. The list is held by reference, and SetItems only
 * replaces that reference.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;
using Android.Views;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Webkit;
using Android.Widget;
using ZalmeRex.Model.Common.TrackStatusDetail;
using ZalmeRex.Model.Utility;
using ZalmeRex.SharedUtilities;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class ShipmentHistoryRVAdapter : RecyclerView.Adapter
    {
        Context _context;
        /// <summary>
        /// Shared with the caller; ItemCount and every bind read this list directly, so its order
        /// is the on-screen row order.
        /// </summary>
        List<TrackingItem> _trackingItemInfo;
        
        /// <summary>
        /// Raised with the layout position of the tapped row, whether it is a group heading or a
        /// status entry.
        /// </summary>
        public event EventHandler<int> ItemClick;

        public ShipmentHistoryRVAdapter(Context context, List<TrackingItem> items)
        { 
            _context = context;
            _trackingItemInfo = items;
        }

        public override int ItemCount => _trackingItemInfo.Count;

        /// <summary>
        /// The item's own code picks the row kind; 0 and 1 are the only codes OnCreateViewHolder
        /// and OnBindViewHolder handle.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            int trackingItemType = _trackingItemInfo[position].GetTrackingItemType();

            return trackingItemType;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Uses the type the holder was created for, which came from GetItemViewType for this
            // same position, so the casts in each case line up.
            int itemViewType = holder.ItemViewType;

            switch (itemViewType)
            {
                case 0: // Group Item
                    ShipmentHistoryGroupItemViewHolder groupItemViewHolder = (ShipmentHistoryGroupItemViewHolder)holder;
                    // Relies on every item that reports code 0 being a TrackingGroupItem; a code 1
                    // item must likewise be a TrackingStatusGeneralItem.
                    TrackingGroupItem trackingGroupItem = (TrackingGroupItem)_trackingItemInfo[position];
                    groupItemViewHolder.groupNameTV.Text = trackingGroupItem.ItemGroupName;
                    break;
                case 1: // General Item
                    ShipmentHistoryGeneralItemViewHolder generalItemViewHolder = (ShipmentHistoryGeneralItemViewHolder)holder;
                    TrackingStatusGeneralItem trackingGeneralItem = (TrackingStatusGeneralItem)_trackingItemInfo[position];
                    TrackStatusDetail.ActivityDetail activityDetail = trackingGeneralItem.ActivityDetail;

                    // Placeholder shown in place of the time whenever the activity has no Dt
                    // value.
                    string shipmentDateTime = "N/A";

                    if (!string.IsNullOrEmpty(activityDetail.Dt))
                    {
                        // Dt goes to ApplicationUtility.GetDateTime together with a day/month/year
                        // pattern and an HH:mm pattern, and the result replaces the placeholder.
                        shipmentDateTime = ApplicationUtility.GetDateTime(activityDetail.Dt, "dd/MM/yyyy HH:mm:ss", "HH:mm");
                    }

                    // A location is appended after " - ", for example "14:07 - Depot"; without one
                    // the row shows just the time or "N/A".
                    if (!string.IsNullOrEmpty(activityDetail.Location))
                    {
                        generalItemViewHolder.shipmentDateTimeTV.Text = shipmentDateTime + " - " + activityDetail.Location;
                    }
                    else
                    {
                        generalItemViewHolder.shipmentDateTimeTV.Text = shipmentDateTime;
                    }
                    
                    generalItemViewHolder.shipmentStatusMsgTV.Text = trackingGeneralItem.ActivityDetail.Activity;
                    break;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder recyclerViewHolder = null;
            // Inflates with the parent's context so the rows pick up the parent's theme.
            LayoutInflater layoutInflater = LayoutInflater.From(parent.Context);

            switch (viewType)
            {
                case 0: // Group Item
                    var groupView = layoutInflater
                        .Inflate(Resource.Layout.item_shipment_history_group, parent, false);

                    // Passing false to Inflate leaves attaching the row to the RecyclerView; the
                    // holder gets OnClick so taps surface as ItemClick.
                    recyclerViewHolder = new ShipmentHistoryGroupItemViewHolder(groupView, OnClick);

                    break;
                case 1: // General Item
                    var generalView = layoutInflater
                        .Inflate(Resource.Layout.item_shipment_history_general, parent, false);

                    recyclerViewHolder = new ShipmentHistoryGeneralItemViewHolder(generalView, OnClick);

                    break;
            }

            return recyclerViewHolder;
        }

        public void SetItems(List<TrackingItem> items)
        {
            _trackingItemInfo = items;
        }

        /// <summary>
        /// With no subscribers the null-conditional call makes a tap do nothing.
        /// </summary>
        void OnClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        public class ShipmentHistoryGeneralItemViewHolder : RecyclerView.ViewHolder
        {
            public TextView shipmentDateTimeTV;
            public TextView shipmentStatusMsgTV;

            public ShipmentHistoryGeneralItemViewHolder(View view, Action<int> listener) : base(view)
            {
                shipmentDateTimeTV = view.FindViewById<TextView>(Resource.Id.tv_shipmentDateTime);
                shipmentStatusMsgTV = view.FindViewById<TextView>(Resource.Id.tv_shipmentStatusMsg);

                // LayoutPosition is read when the tap happens, not when the holder is built, so a
                // recycled holder reports the row it currently shows.
                view.Click += (sender, e) => listener(base.LayoutPosition);
            }
        }

        /// <summary>
        /// Holder for heading rows; only the group name text is looked up, and taps use the same
        /// position-at-tap rule as status rows.
        /// </summary>
        public class ShipmentHistoryGroupItemViewHolder : RecyclerView.ViewHolder
        {
            public TextView groupNameTV;

            public ShipmentHistoryGroupItemViewHolder(View view, Action<int> listener) : base(view)
            {
                groupNameTV = view.FindViewById<TextView>(Resource.Id.tv_itemGroupName);

                view.Click += (sender, e) => listener(base.LayoutPosition);
            }
        }
    }
}
