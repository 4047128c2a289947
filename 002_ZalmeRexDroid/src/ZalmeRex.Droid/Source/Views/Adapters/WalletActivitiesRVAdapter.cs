/*
 * Shows wallet top-up history in a RecyclerView as group header rows and transaction rows,
 * optionally followed by a footer row that asks for more entries. ItemCount and GetItemViewType
 * decide the rows, and OnCreateViewHolder picks a layout per type. OnBindViewHolder fills each
 * transaction row with a culture-formatted date, a type name, a combined service and tracking
 * line, and a signed amount. Taps on header and transaction rows go to OnClick and raise ItemClick
 * with the item. Taps on the footer go to OnLoadMoreClick and raise LoadMoreClick with the number
 * of transaction rows already loaded. The list is held by reference, and the caller must notify
 * the RecyclerView after changing items.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Model;
using ZalmeRex.Model.Utility;
using System.Collections.Generic;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class WalletActivitiesRVAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Footer view type. The binder treats 0 as a TopUpHistoryGroupItem and 1 as a
        /// TopUpHistoryGeneralItem, so GetItemType must yield 0 or 1.
        /// </summary>
        private const int ViewTypeLoading = 2;
        private Android.Content.Context _context;
        private List<TopUpHistoryItem> _items; // List of items
        private WalletViewModel _walletViewModel;
        private bool _showoadMore = true;
        public bool ShowoadMore { get => _showoadMore; set => _showoadMore = value; }

        public event EventHandler<TopUpHistoryItem> ItemClick;
        /// <summary>
        /// Raised when the footer is tapped, with the count of transaction rows (type 1) currently
        /// in the list, headers excluded.
        /// </summary>
        public event EventHandler<int> LoadMoreClick;
       
        public WalletActivitiesRVAdapter(Android.Content.Context context, List<TopUpHistoryItem> items, WalletViewModel walletViewModel, bool showoadMore)
        {
            _context = context;
            _items = items;
            _walletViewModel = walletViewModel;
            _showoadMore = showoadMore;
        }

        public override int ItemCount
        {
            get
            {
                // No items means no rows, not even the footer.
                if (_items.Count <= 0)
                    return 0;

                if (!_showoadMore)
                    return _items.Count;

                // With 8 items and ShowoadMore true the count is 9, and position 8 is the footer.
                return _items.Count + 1;
            }
        }

        public override int GetItemViewType(int position)
        {
            // Positions at or past the item count are the footer.
            if (position >= _items.Count)
                return ViewTypeLoading;

            return _items[position].GetItemType();
        }


        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            switch (holder.ItemViewType)
            {
                case 0:
                    WalletActivityGroupItemViewHolder trackingGroupItemViewHolder = (WalletActivityGroupItemViewHolder)holder;
                    TopUpHistoryGroupItem walletActivityGroupItem = (TopUpHistoryGroupItem)_items[position];
                    trackingGroupItemViewHolder.groupNameTV.Text = walletActivityGroupItem.ItemGroupName;
                    break;
                case 1:
                    TopUpHistoryGeneralItem walletActivityGeneralItem = (TopUpHistoryGeneralItem)_items[position];
                    WalletActivityGeneralItemViewHolder walletActivityGeneralItemViewHolder = (WalletActivityGeneralItemViewHolder)holder;

                    // Formats the transaction date with a pattern chosen from the culture code
                    // stored in preferences.
                    walletActivityGeneralItemViewHolder.dateValueTV.Text = SharedUtilities.ApplicationUtility.GetDateTime(walletActivityGeneralItem.TopUpHistoryResult.transaction_date, SharedUtilities.ApplicationUtility.GetDateFormatAccordingToCulture(_walletViewModel.GetCultureCodeFromPreference()));
                    // A null or empty type name shows as empty text.
                    walletActivityGeneralItemViewHolder.walletActivityNameTV.Text = !string.IsNullOrEmpty(walletActivityGeneralItem.TopUpHistoryResult.topup_type) ? walletActivityGeneralItem.TopUpHistoryResult.topup_type : "";
                    string topup_service_name = !string.IsNullOrEmpty(walletActivityGeneralItem.TopUpHistoryResult.topup_service_name) ? walletActivityGeneralItem.TopUpHistoryResult.topup_service_name : "";
                    string tracking_number = !string.IsNullOrEmpty(walletActivityGeneralItem.TopUpHistoryResult.tracking_number) ? walletActivityGeneralItem.TopUpHistoryResult.tracking_number : "";
                    // Joins the parts that are present. Service "Express" and tracking "123" give
                    // "Express | 123", only one part gives that part alone, and neither gives an
                    // empty string.
                    string transactionInfo = topup_service_name != "" && tracking_number != "" ? topup_service_name + " | " + tracking_number :
                                             topup_service_name != "" ? topup_service_name :
                                             tracking_number != "" ? tracking_number : "";
                    walletActivityGeneralItemViewHolder.transactionInfoTV.Text = transactionInfo;
                    // Only the exact, case-sensitive value "Cr" shows as a credit, and any other
                    // value shows as a debit. For example, "Cr" with symbol "$" and amount 25
                    // gives " + $25".
                    walletActivityGeneralItemViewHolder.walletAmountTV.Text = (walletActivityGeneralItem.TopUpHistoryResult.transaction_type.Equals("Cr") ? " + " : " - ") + _walletViewModel.GetCurrencySymbolFromPreference() + walletActivityGeneralItem.TopUpHistoryResult.amount.ToString();
                    break;

                // The footer needs no binding.
                case ViewTypeLoading:
                    LoadingViewHolder loadingViewHolder = (LoadingViewHolder)holder;
                    break;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder vh = null;
            var itemView = LayoutInflater.From(parent.Context);
            switch (viewType)
            {
                case 0:
                    // Group headers reuse the tracking group layout, so the holder relies on the
                    // same groupNameTV id.
                    var groupItemView = itemView.Inflate(Resource.Layout.simple_all_expandable_tracking_item_group, parent, false);
                    vh = new WalletActivityGroupItemViewHolder(groupItemView, OnClick);
                    break;

                case 1:
                    var generalItemView = itemView.Inflate(Resource.Layout.simple_all_expandable_wallet_item_general, parent, false);
                    vh = new WalletActivityGeneralItemViewHolder(generalItemView, OnClick);
                    break;

                case 2:
                    var loadingView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.partial_loading, parent, false);
                    // Unlike the other rows, the footer is wired to OnLoadMoreClick, so its taps
                    // never raise ItemClick.
                    vh = new LoadingViewHolder(loadingView, OnLoadMoreClick);
                    break;
            }

            return vh;
        }


        // Return the data represented by the item
        public List<TopUpHistoryItem> GetItems()
        {
            return _items;
        }

        public void SetItems(List<TopUpHistoryItem> items)
        {
            // Swaps the list reference without notifying the RecyclerView.
            _items = items;
        }

        public void AddItems(List<TopUpHistoryItem> items)
        {
            if (_items == null)
                _items = new List<TopUpHistoryItem>();

            // Appends in place, so a list shared with the caller grows too. Notify the
            // RecyclerView afterwards.
            _items.AddRange(items);
        }

        public void RemoveAllItems()
        {
            // Clears in place, so any list returned earlier by GetItems becomes empty as well.
            if (_items != null)
                _items.Clear();
        }

        void OnClick(int position)
        {
            // Any position past the list maps to null instead of indexing out of range.
            ItemClick?.Invoke(this, position < _items.Count ? _items[position] : null);
        }

        void OnLoadMoreClick(int position)
        {
            // Counting is skipped when nothing is subscribed.
            if (LoadMoreClick != null)
            {
                // Counts only transaction rows: with 2 headers and 10 transactions the event
                // receives 10.
                List<TopUpHistoryItem> loadedItems = _items.FindAll(t => { return t.GetItemType() == 1; });

                LoadMoreClick(this, loadedItems != null ? loadedItems.Count : 0);
            }
        }

        // Provide click handler for the list item along with reference
        // to the text label in the CardView
        public class WalletActivityGeneralItemViewHolder : RecyclerView.ViewHolder
        {
            public TextView dateValueTV;
            public TextView walletActivityNameTV;
            public TextView transactionInfoTV;
            public TextView walletAmountTV;

            // Get references to your views here.
            public WalletActivityGeneralItemViewHolder(View view, Action<int> listener) : base(view)
            {
                dateValueTV = view.FindViewById<TextView>(Resource.Id.dateValueTV);
                walletActivityNameTV = view.FindViewById<TextView>(Resource.Id.walletActivityNameTV);
                transactionInfoTV = view.FindViewById<TextView>(Resource.Id.transactionInfoTV);
                walletAmountTV = view.FindViewById<TextView>(Resource.Id.walletAmountTV);

                // The position is read at tap time, so it matches the row the holder currently
                // shows.
                view.Click += (sender, e) => listener(base.LayoutPosition);
            }
        }

        // Provide click handler for the list item along with reference
        // to the text label in the CardView
        public class WalletActivityGroupItemViewHolder : RecyclerView.ViewHolder
        {
            public TextView groupNameTV;

            // Get references to your views here.
            public WalletActivityGroupItemViewHolder(View view, Action<int> listener) : base(view)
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
