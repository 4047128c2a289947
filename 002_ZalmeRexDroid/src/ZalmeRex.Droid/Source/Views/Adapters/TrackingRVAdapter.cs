/*
 * Feeds a RecyclerView a flat list of tracking entries that mixes group header rows and shipment
 * rows, optionally followed by one loading footer row. ItemCount and GetItemViewType decide how
 * many rows exist and which kind each is. OnCreateViewHolder inflates a layout per kind, and
 * OnBindViewHolder fills it from the list item at the same position. Each holder reports taps by
 * layout position to OnClick, which maps the position back to a list item and raises ItemClick.
 * The list is shared by reference with whoever supplies it, and the item-changing methods do not
 * notify the RecyclerView, so callers must do that after changing items.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;
using ZalmeRex.Model.Utility;
using System.Collections.Generic;
using ZalmeRex.ViewModels;
using Android.Text.Style;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.SharedUtilities;
using Android.Text;
using Android.Content;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class TrackingRVAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// View type for the footer row. The create and bind code treat 0 as a group header and 1
        /// as a shipment row, so item types must stay within 0, 1 and this value.
        /// </summary>
        private const int ViewTypeLoading = 2;
        private Context _context;
        private List<TrackingItem> _trackingItemInfo; // List of items
        private TrackingViewModel _trackingViewModel;
        /// <summary>
        /// When true, the row count includes one extra footer row after the last item. Setting it
        /// alone does not refresh the list.
        /// </summary>
        private bool _showoadMore = true;
        public bool ShowoadMore { get => _showoadMore; set => _showoadMore = value; }

        /// <summary>
        /// Raised with the tapped item, or with null when the tapped position is past the end of
        /// the list, as it is for the footer.
        /// </summary>
        public event EventHandler<TrackingItem> ItemClick;

        /// <summary>
        /// Keeps the given list by reference, so items added or cleared through this adapter also
        /// change the caller's list.
        /// </summary>
        public TrackingRVAdapter(Context context, List<TrackingItem> items, TrackingViewModel trackingViewModel, bool showoadMore)
        {
            _context = context;
            _trackingItemInfo = items;
            _trackingViewModel = trackingViewModel;
            _showoadMore = showoadMore;
        }

        public override int ItemCount
        {
            get
            {
                // An empty list yields no rows at all, so the footer never shows on its own.
                if (_trackingItemInfo.Count <= 0)
                    return 0;

                if (!_showoadMore)
                    return _trackingItemInfo.Count;

                // One extra row for the footer: with 5 items and ShowoadMore true the count is 6,
                // and position 5 is the footer.
                return _trackingItemInfo.Count + 1;
            }
        }

        public override int GetItemViewType(int position)
        {
            // Any position at or beyond the item count is the footer, which is how position 5 in a
            // 5-item list becomes the loading row.
            if (position >= _trackingItemInfo.Count)
                return ViewTypeLoading;

            // Otherwise the item decides its own type. OnBindViewHolder casts on the assumption
            // that 0 means a TrackingGroupItem and 1 a TrackingGeneralItem.
            return _trackingItemInfo[position].GetTrackingItemType();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Switches on the holder's view type, so the holder class and the item class are cast
            // as the pair chosen by GetItemViewType for this position.
            switch (holder.ItemViewType)
            {
                case 0:
                    TrackingGroupItemViewHolder trackingGroupItemViewHolder = (TrackingGroupItemViewHolder)holder;
                    TrackingGroupItem trackingGroupItem = (TrackingGroupItem)_trackingItemInfo[position];
                    trackingGroupItemViewHolder.groupNameTV.Text = trackingGroupItem.ItemGroupName;
                    break;
                case 1:
                    TrackingGeneralItem trackingGeneralItem = (TrackingGeneralItem)_trackingItemInfo[position];
                    TrackingGeneralItemViewHolder trackingGeneralItemViewHolder = (TrackingGeneralItemViewHolder)holder;
                    trackingGeneralItemViewHolder.serviceProviderNameTV.Text = trackingGeneralItem.TrackingHistory.carrier;
                    trackingGeneralItemViewHolder.trackingIdTV.Text = trackingGeneralItem.TrackingHistory.master_tracking_no;
                    // Both address lines come from the same seven-argument helper with an empty
                    // first argument: origin fields build the collect address and destination
                    // fields build the delivery address.
                    trackingGeneralItemViewHolder.collectAddressTV.Text = ApplicationUtility.CreateAddressString("",
                                                trackingGeneralItem.TrackingHistory.origin_address1,
                                                trackingGeneralItem.TrackingHistory.origin_address2,
                                                trackingGeneralItem.TrackingHistory.origin_address3,
                                                trackingGeneralItem.TrackingHistory.origin_city,
                                                trackingGeneralItem.TrackingHistory.origin_state,
                                                trackingGeneralItem.TrackingHistory.origin_country);
                    trackingGeneralItemViewHolder.deliveryAddressTV.Text = ApplicationUtility.CreateAddressString("",
                                                trackingGeneralItem.TrackingHistory.destination_address1,
                                                trackingGeneralItem.TrackingHistory.destination_address2,
                                                trackingGeneralItem.TrackingHistory.destination_address3,
                                                trackingGeneralItem.TrackingHistory.destination_city,
                                                trackingGeneralItem.TrackingHistory.destination_state,
                                                trackingGeneralItem.TrackingHistory.destination_country);

                    string formattedLastStatusDescription = "";
                    string trackingStatusdisplayName;
                    string trackingStatusColor;
                    string trackingStatusBgColor;
                    string trackingStatusInitial;
                    bool trackingStatusWithDate;
                    var trackingHistoryInfo = trackingGeneralItem.TrackingHistory;
                    // The view model derives the status name, text colour, badge background colour
                    // and badge initial from the history record. It takes the record by ref and
                    // may replace it.
                    _trackingViewModel.SetTrackingStatusInfo(ref trackingHistoryInfo,
                                                                out formattedLastStatusDescription,
                                                                out trackingStatusdisplayName,
                                                                out trackingStatusColor,
                                                                out trackingStatusBgColor,
                                                                out trackingStatusInitial,
                                                                out trackingStatusWithDate);
                    // Writes whatever the ref call left in the local back onto the item, so later
                    // binds of this row use that record.
                    trackingGeneralItem.TrackingHistory = trackingHistoryInfo;
                    trackingGeneralItemViewHolder.statusTV.Text = trackingStatusdisplayName;
                    // ParseColor throws on a string it cannot parse, so the colours from the view
                    // model must be valid Android colour strings such as "#RRGGBB".
                    trackingGeneralItemViewHolder.statusTV.SetTextColor(Android.Graphics.Color.ParseColor(trackingStatusColor));
                    trackingGeneralItemViewHolder.statusColorIndicatorView.SetBackgroundColor(Android.Graphics.Color.ParseColor(trackingStatusColor));
                    // Mutate gives this view its own drawable state, so recolouring the badge does
                    // not change other rows that share the same background resource. The cast
                    // requires that background to be a GradientDrawable.
                    Android.Graphics.Drawables.GradientDrawable statusImgTVDrawable = (Android.Graphics.Drawables.GradientDrawable)trackingGeneralItemViewHolder.statusImgTV.Background.Mutate();
                    statusImgTVDrawable.SetColor(Android.Graphics.Color.ParseColor(trackingStatusBgColor));
                    trackingGeneralItemViewHolder.statusImgTV.Text = trackingStatusInitial;
                    break;

                // The footer has nothing to bind.
                case ViewTypeLoading:
                    LoadingViewHolder loadingViewHolder = (LoadingViewHolder)holder;
                    break;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Stays null for a view type other than 0, 1 or 2.
            RecyclerView.ViewHolder vh = null;
            var itemView = LayoutInflater.From(parent.Context);
            switch (viewType)
            {
                case 0:
                    var groupItemView = itemView.Inflate(Resource.Layout.simple_all_expandable_tracking_item_group, parent, false);
                    // Every holder kind gets the same OnClick callback, including the footer,
                    // whose taps reach ItemClick as null.
                    vh = new TrackingGroupItemViewHolder(groupItemView, OnClick);
                    break;

                case 1:
                    var generalItemView = itemView.Inflate(Resource.Layout.simple_all_expandable_tracking_item_general, parent, false);
                    vh = new TrackingGeneralItemViewHolder(generalItemView, OnClick);
                    break;

                case 2:
                    var loadingView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.partial_loading, parent, false);
                    vh = new LoadingViewHolder(loadingView, OnClick);
                    break;
            }

            return vh;
        }

        // Return the data represented by the item
        public List<TrackingItem> GetItems()
        {
            // Returns the live list, which later AddItems or RemoveAllItems calls will change.
            return _trackingItemInfo;
        }

        public void SetItems(List<TrackingItem> items)
        {
            // Replaces the list reference without notifying the RecyclerView, so call
            // NotifyDataSetChanged afterwards.
            _trackingItemInfo = items;
        }

        public void AddItems(List<TrackingItem> items)
        {
            // Creates a list on first use so that items can be appended after a null list was set.
            if (_trackingItemInfo == null)
                _trackingItemInfo = new List<TrackingItem>();

            // Appends in place, which also grows a list shared with the caller. The RecyclerView
            // still has to be notified.
            _trackingItemInfo.AddRange(items);
        }

        public void RemoveAllItems()
        {
            // Clears in place rather than swapping lists, so a list returned earlier by GetItems
            // becomes empty too.
            if (_trackingItemInfo != null)
                _trackingItemInfo.Clear();
        }

        void OnClick(int position)
        {
            // Positions past the last item, which only the footer can have, map to null instead of
            // indexing out of range.
            ItemClick?.Invoke(this, position < _trackingItemInfo.Count ? _trackingItemInfo[position] : null);
        }

        // Provide click handler for the list item along with reference
        // to the text label in the CardView
        public class TrackingGeneralItemViewHolder : RecyclerView.ViewHolder
        {
            public TextView serviceProviderNameTV;
            public TextView trackingIdTV;
            public TextView statusImgTV;
            public TextView collectAddressTV;
            public TextView deliveryAddressTV;
            public TextView statusTV;
            public LinearLayout addressConnectorViewContainer;
            public View statusColorIndicatorView;

            // Get references to your views here.
            public TrackingGeneralItemViewHolder(View view, Action<int> listener) : base(view)
            {
                serviceProviderNameTV = view.FindViewById<TextView>(Resource.Id.serviceProviderNameTV);
                trackingIdTV = view.FindViewById<TextView>(Resource.Id.trackingIdTV);
                statusImgTV = view.FindViewById<TextView>(Resource.Id.statusImgTV);
                collectAddressTV = view.FindViewById<TextView>(Resource.Id.collectAddressTV);
                deliveryAddressTV = view.FindViewById<TextView>(Resource.Id.deliveryAddressTV);
                statusTV = view.FindViewById<TextView>(Resource.Id.statusTV);
                addressConnectorViewContainer = view.FindViewById<LinearLayout>(Resource.Id.addressConnectorViewContainer);
                statusColorIndicatorView = view.FindViewById(Resource.Id.statusColorIndicatorView);

                // LayoutPosition is read at tap time, so the callback gets the row's current
                // position even after the holder has been rebound to another row.
                view.Click += (sender, e) => listener(base.LayoutPosition);
            }
        }

        // Provide click handler for the list item along with reference
        // to the text label in the CardView
        public class TrackingGroupItemViewHolder : RecyclerView.ViewHolder
        {
            public TextView groupNameTV;

            // Get references to your views here.
            public TrackingGroupItemViewHolder(View view, Action<int> listener) : base(view)
            {
                groupNameTV = view.FindViewById<TextView>(Resource.Id.groupNameTV);

                view.Click += (sender, e) => listener(base.LayoutPosition);
            }
        }

        //Loading
        public class LoadingViewHolder : RecyclerView.ViewHolder
        {
            public TextView loadMoreTV;
            public LoadingViewHolder(View view, Action<int> listener) : base(view)
            {
                loadMoreTV = view.FindViewById<TextView>(Resource.Id.loadMoreTV);
                view.Click += (sender, e) => listener(base.LayoutPosition);
            }
        }
    }
}
