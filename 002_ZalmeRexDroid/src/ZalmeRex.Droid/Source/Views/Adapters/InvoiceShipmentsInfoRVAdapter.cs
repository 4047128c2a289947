/*
 * Lists an invoice's shipments in a swipeable RecyclerView. Each row shows date, tracking number,
 * carrier, route and pieces, plus the quoted and billed amounts, and swiping it reveals an
 * invoice-query action. The date format and currency symbol are read from the InvoiceViewModel's
 * preferences on every bind. ItemCount adds one load-more row after a non-empty list when
 * ShowoadMore is set, and positions at or past the item count use the loading layout. Taps on a
 * row's info area or on the load-more row raise ItemClick, and taps on the query action raise
 * InvoiceQueryBtnClick.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using AndroidSwipeLayout;
using AndroidSwipeLayout.Adapters;
using System;
using System.Collections.Generic;
using System.Linq;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Model.Common;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class InvoiceShipmentsInfoRVAdapter : RecyclerSwipeAdapter
    {
        private const int ViewTypeItem = 1;
        private const int ViewTypeLoading = 2;

        Context _context;

        List<InvoiceTrackingDetails> _items;
        InvoiceViewModel _invoiceViewModel;
        bool _showoadMore;
        /// <summary>
        /// Static, so every instance shares it: the most recently built adapter's value applies to
        /// all row holders created afterwards, including those of earlier adapters.
        /// </summary>
        public static bool _isShowChatIcon;

        public bool ShowoadMore
        {
            get { return _showoadMore; }
            set { _showoadMore = value; }
        }


        public event EventHandler<int> ItemClick;
        public event EventHandler<int> InvoiceQueryBtnClick;

        /// <summary>
        /// Only the info container and the query container get click handlers; the other views are
        /// only read or written when binding.
        /// </summary>
        public class InvoiceShipmentsGeneralItemViewHolder : RecyclerView.ViewHolder
        {
            public SwipeLayout swipeLayout;
            public LinearLayout itemActionViewsContainer;
            public RelativeLayout invoiceQueryActionViewContainer; public CustomTextView invoiceQueryBtnImgTV;

            public LinearLayout itemInfoViewsContainer;
            public TextView dateValueTV, trackingNumberTV, carrierRoutePiecesValuesTV, quotedAmountTypeOneTV, billedAmountTypeTwoTV, rightTickImgTV;



            public InvoiceShipmentsGeneralItemViewHolder(View itemView, Action<int> itemClickAction, Action<int> invoiceQueryBtnClickAction) : base(itemView)
            {
                swipeLayout = itemView.FindViewById<SwipeLayout>(Resource.Id.swipeLayout);
                itemActionViewsContainer = itemView.FindViewById<LinearLayout>(Resource.Id.itemActionViewsContainer);
                invoiceQueryActionViewContainer = itemView.FindViewById<RelativeLayout>(Resource.Id.invoiceQueryActionViewContainer);
                invoiceQueryBtnImgTV = itemView.FindViewById<CustomTextView>(Resource.Id.invoiceQueryBtnImgTV);

                itemInfoViewsContainer = itemView.FindViewById<LinearLayout>(Resource.Id.itemInfoViewsContainer);
                dateValueTV = itemView.FindViewById<TextView>(Resource.Id.dateValueTV);
                trackingNumberTV = itemView.FindViewById<TextView>(Resource.Id.trackingNumberTV);
                carrierRoutePiecesValuesTV = itemView.FindViewById<TextView>(Resource.Id.carrierRoutePiecesValuesTV);
                quotedAmountTypeOneTV = itemView.FindViewById<TextView>(Resource.Id.quotedAmountTypeOneTV);
                billedAmountTypeTwoTV = itemView.FindViewById<TextView>(Resource.Id.billedAmountTypeTwoTV);
                rightTickImgTV = itemView.FindViewById<TextView>(Resource.Id.rightTickImgTV);

                itemInfoViewsContainer.Click += (sender, e) => itemClickAction(LayoutPosition);
                invoiceQueryActionViewContainer.Click += (sender, e) => invoiceQueryBtnClickAction(LayoutPosition);

                // Only the icon view is hidden, and invoiceQueryActionViewContainer keeps its
                // click handler. The check runs once per holder, so a later change to
                // _isShowChatIcon affects only holders created after it.
                if (!_isShowChatIcon)
                {
                    invoiceQueryBtnImgTV.Visibility = ViewStates.Gone;
                }
            }
        }

        public class LoadingViewHolder : RecyclerView.ViewHolder
        {
            public TextView loadMoreTV;

            public LoadingViewHolder(View view, Action<int> listener)
                : base(view)
            {
                loadMoreTV = (TextView)view.FindViewById(Resource.Id.loadMoreTV);
                view.Click += (sender, e) => listener(LayoutPosition);

            }
        }

        public InvoiceShipmentsInfoRVAdapter(Context context, List<InvoiceTrackingDetails> items, bool showoadMore, InvoiceViewModel invoiceViewModel, bool isShowChatIcon)
        {
            _context = context;
            _items = items;
            _showoadMore = showoadMore;
            _invoiceViewModel = invoiceViewModel;
            _isShowChatIcon = isShowChatIcon;
        }

        public override int ItemCount
        {
            get
            {
                // For example, 5 shipments with ShowoadMore true give 6 rows, with position 5 as
                // the load-more row; an empty list gives 0 whatever ShowoadMore is.
                if (_items.Count > 0)
                {
                    if (_showoadMore)
                    {
                        return _items.Count + 1;
                    }
                    else
                    {
                        return _items.Count;
                    }
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Returns the same SwipeLayout id for every position.
        /// </summary>
        public override int GetSwipeLayoutResourceId(int position)
        {
            return Resource.Id.swipeLayout;
        }

        public override int GetItemViewType(int position)
        {
            if (position >= _items.Count)
            {
                return ViewTypeLoading;
            }
            else
            {
                return ViewTypeItem;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            switch (holder.ItemViewType)
            {
                case ViewTypeItem:
                    var itemViewHolder = (InvoiceShipmentsGeneralItemViewHolder)holder;
                    // Opening and then closing leaves a reused row closed, so it does not keep the
                    // swiped-open state of a row it showed before.
                    itemViewHolder.swipeLayout.Open(SwipeLayout.DragEdge.Right);
                    itemViewHolder.swipeLayout.Close();
                    itemViewHolder.swipeLayout.SetShowMode(SwipeLayout.ShowMode.PullOut);
                    // Hands the row and its position to the base adapter's item manager after the
                    // reset above.
                    MItemManager.BindView(itemViewHolder.ItemView, position);

                    // ShipmentDate is formatted with the date pattern for the culture code stored
                    // in preferences.
                    itemViewHolder.dateValueTV.Text = ApplicationUtility.GetDateTime(_items[position].ShipmentDate, ApplicationUtility.GetDateFormatAccordingToCulture(_invoiceViewModel.GetCultureCodeFromPreference()));
                    itemViewHolder.trackingNumberTV.Text = _items[position].TrackingNumber;
                    // For example, carrier X, route A-B and 3 pieces give "X  |  A-B  |
                    // Pieces:3", with two spaces on each side of each bar.
                    itemViewHolder.carrierRoutePiecesValuesTV.Text = _items[position].Carrier + "  |  " + _items[position].Route + "  |  Pieces:" + _items[position].Pieces;
                    // The amount is appended directly to the currency symbol with no separator;
                    // for example, symbol "$" and a value that prints as 12.5 give "$12.5".
                    itemViewHolder.quotedAmountTypeOneTV.Text = _invoiceViewModel.GetCurrencySymbolFromPreference() + _items[position].Quoted;
                    itemViewHolder.billedAmountTypeTwoTV.Text = _invoiceViewModel.GetCurrencySymbolFromPreference() + _items[position].Billed;
                    break;
                case ViewTypeLoading:
                    LoadingViewHolder laodingHolder = (LoadingViewHolder)holder;
                    break;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder vh = null;
            var inflater = LayoutInflater.From(parent.Context);
            switch (viewType)
            {
                case ViewTypeItem:
                    var view = inflater.Inflate(Resource.Layout.invoice_details_item_layout, parent, false);
                    var generalViewHolder = new InvoiceShipmentsGeneralItemViewHolder(view, OnItemClick, OnInvoiceQueryBtnClick);
                    vh = generalViewHolder;
                    break;
                case ViewTypeLoading:
                    var viewload = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.loadmore_item_layout, parent, false);
                    // The load-more row reports taps through ItemClick with a position equal to
                    // the item count.
                    vh = new LoadingViewHolder(viewload, OnItemClick);
                    break;
            }
            return vh;
        }

        public List<InvoiceTrackingDetails> GetItems()
        {
            return _items;
        }

        public void SetItems(List<InvoiceTrackingDetails> items)
        {
            _items = items;
        }

        /// <summary>
        /// Creates the list when it is null, then appends in place; a null argument makes AddRange
        /// throw ArgumentNullException.
        /// </summary>
        public void AddItems(List<InvoiceTrackingDetails> items)
        {
            if (_items == null)
            {
                _items = new List<InvoiceTrackingDetails>();
            }
            _items.AddRange(items);
        }

        /// <summary>
        /// Empties the list in place; like AddItems and SetItems, it does not notify the
        /// RecyclerView.
        /// </summary>
        public void RemoveAllItems()
        {
            if (_items != null)
            {
                _items.Clear();
            }
        }

        void OnItemClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        void OnInvoiceQueryBtnClick(int position)
        {
            InvoiceQueryBtnClick?.Invoke(this, position);
        }
    }
}
