/*
 * Shows a swipeable list of commodity products in a RecyclerView, with an optional extra row after
 * the last product that uses the load-more layout. Each product row shows its SKU, its name and a
 * line made of its HTS number, country and currency-prefixed declared value. Swiping a row reveals
 * trade-tariff and delete actions. Taps on a row's parts are turned into the adapter's events,
 * which carry the row's position. A nested Filter searches a source list on each new text
 * constraint and swaps the filtered copy in as the displayed list. A list of tapped positions acts
 * as a selection, and it is emptied when selection mode is switched off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Content;
using ZalmeRex.Model.Common.CommodityProduct;
using AndroidSwipeLayout;
using AndroidSwipeLayout.Adapters;
using ZalmeRex.ViewModels;
using Android.Runtime;
using Android.Preferences;
using ZalmeRex.Model.Common;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class ProductsRVAdapter : RecyclerSwipeAdapter, IFilterable
    {
        const int ViewTypeItem = 1;
        const int ViewTypeLoading = 2;

        ProductsViewModel _productsViewModel;
        ProductsFilter _productsFilter;


        Context _context;

        /// <summary>
        /// The list that is shown and bound. After a filter run it becomes a new copy, so from then
        /// on it is a different list from the one the filter searches.
        /// </summary>
        List<CommodityProduct> _commodityProducts;     
        /// <summary>
        /// The list first given to the constructor. It is only used to seed the filter, and
        /// SetItems does not change it.
        /// </summary>
        readonly List<CommodityProduct> _currentList;

        /// <summary>
        /// Used only to reach a row's live view holder when its delete action is tapped.
        /// </summary>
        RecyclerView _recyelrView;

        bool _showoadMore;

        /// <summary>
        /// Positions that were toggled by tapping the tick view. These are row positions, not
        /// products, so they are not moved when the list is filtered or changed.
        /// </summary>
        List<int> _selectedItems;

        bool _isSelectionModeOn;

        public List<int> SelectedItems { get => _selectedItems; set => _selectedItems = value; }
        public bool ShowoadMore { get => _showoadMore; set  => _showoadMore = value; }
        public bool IsSelectionModeOn
        {
            get => _isSelectionModeOn;
            set
            {
                _isSelectionModeOn = value;
                // Switching selection mode off drops every stored position, while switching it on
                // keeps whatever is already stored.
                if (_isSelectionModeOn == false && _selectedItems != null)
                {
                    _selectedItems.Clear();
                }
            }
        }

        public event EventHandler<int> ItemClick;
        public event EventHandler<int> TradeTarrifBtnClick;
        public event EventHandler<int> DeleteBtnClick;
        public event EventHandler<int> RightTickBtnClick;

        public ProductsRVAdapter(Context context, List<CommodityProduct> items, bool showoadMore, bool isSelectionModeOn , ProductsViewModel productsViewModel, RecyclerView recyelrView)
        {
            _context = context;
            _commodityProducts = items;
            // Both fields start as the same list instance, so appending to it before any filtering
            // also adds to what the filter searches.
            _currentList = items;
            _showoadMore = showoadMore;
            _recyelrView = recyelrView;
            _isSelectionModeOn = isSelectionModeOn;
            _selectedItems = new List<int>();

            _productsViewModel = productsViewModel;
            _productsFilter = new ProductsFilter(_currentList, this);
        }

        public override int ItemCount
        {
            get
            {
                // An empty list shows no rows, even when the load-more row is enabled.
                if(_commodityProducts.Count <= 0)
                    return 0;
                
                if(!_showoadMore)
                    return _commodityProducts.Count;

                // For example, 5 products with load-more on give 6 rows, and position 5 is the
                // load-more row.
                return _commodityProducts.Count + 1;
            }
        }

        public override int GetSwipeLayoutResourceId(int position)
        {
            return Resource.Id.swipeMenuContainer;
        }

        public override int GetItemViewType(int position)
        {
            // Positions past the last product index, which in practice is only the load-more row,
            // get the loading layout.
            if (position >= _commodityProducts.Count)
                return ViewTypeLoading;

            return ViewTypeItem;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {

            // The branch follows the holder's view type, which OnCreateViewHolder set to match the
            // holder class cast here.
            switch (holder.ItemViewType)
            {
                case ViewTypeItem:
                    var viewHolderProduct = (ProductsItemViewHolder)holder;                  

                    viewHolderProduct.productTypeNameTV.Text = _commodityProducts[position].sku;
                    viewHolderProduct.productNameTV.Text = _commodityProducts[position].product_name;

                    // A missing HTS number or country becomes an empty string, so the separators
                    // are still shown, as in "  |  US  |  $12".
                    var productCodeValue = !String.IsNullOrEmpty(_commodityProducts[position].HTS_number) ? _commodityProducts[position].HTS_number : "";
                    var productCountryValue = !String.IsNullOrEmpty(_commodityProducts[position].country) ? _commodityProducts[position].country : ""; 
                    var productPriceValue = _commodityProducts[position].declared_value.ToString();

                    viewHolderProduct.productCodeCountryPriceValuesTV.Text = productCodeValue + "  |  " + productCountryValue + "  |  " + _productsViewModel.GetCurrencySymbolFromPreference() + productPriceValue;

                    // Opening and then closing the swipe layout leaves each rebound row closed,
                    // whatever state the recycled view had before.
                    viewHolderProduct.swipeLayout.Open(AndroidSwipeLayout.SwipeLayout.DragEdge.Right);
                    viewHolderProduct.swipeLayout.Close();

                    viewHolderProduct.swipeLayout.SetShowMode(AndroidSwipeLayout.SwipeLayout.ShowMode.PullOut);

                    viewHolderProduct.productImgView.Visibility = ViewStates.Gone;               //not requred for now
                    viewHolderProduct.rightTickImgTV.Visibility = ViewStates.Gone;

                    // Gives the row and its position to the swipe base class's item manager, which
                    // works with the layout id returned by GetSwipeLayoutResourceId.
                    MItemManager.BindView(viewHolderProduct.ItemView, position);


                    break;

                case ViewTypeLoading:

                    var viewHolderLoading = (LoadingViewHolder)holder;
                    break;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder _viewHolder = null;

            // A new load-more holder is created for each row of the loading type. Its taps go to
            // the same item-click event as product rows, with the load-more row's position.
            var _view = LayoutInflater.From(parent.Context);

            switch (viewType)
            {
                case ViewTypeItem:

                    View view = _view.Inflate(Resource.Layout.ProductItemRVLayout, parent, false);

                    var viewHolder = new ProductsItemViewHolder(view, OnItemClick, OnTradeTarrifBtnClick, OnDeleteBtnClick, OnRightTickImgTVClick);

                    _viewHolder = viewHolder;

                    break;

                case ViewTypeLoading:

                    View viewLoading = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.LoadMoreRVItemLayout, parent, false);
                    var loadingViewHolder = new LoadingViewHolder(viewLoading, OnItemClick);


                    _viewHolder = loadingViewHolder;

                    break;
            }


            return _viewHolder;
        }

        //Replace the contents of the view 

        public List<CommodityProduct> GetItems()
        {
            return _commodityProducts;
        }

        public Filter Filter => _productsFilter;

        /// <summary>
        /// This also repoints the filter, so later searches run over the new list. It does not
        /// notify the RecyclerView, so the caller has to.
        /// </summary>
        public void SetItems(List<CommodityProduct> items)
        {
            _commodityProducts = items;
            _productsFilter._currentList = items;
        }

        
        //Adding items to the list 
        public void AddItems(List<CommodityProduct> items)
        {
            if (_commodityProducts == null)
                _commodityProducts = new List<CommodityProduct>();

            // The list is appended to in place. If it is still the same instance as the filter's
            // list, the filter sees the new items as well.
            _commodityProducts.AddRange(items);
        }

        public void RemoveAllItems()
        {
            if(_commodityProducts != null)
                _commodityProducts.Clear();
        }

        void OnItemClick (int position)
        {
            ItemClick?.Invoke(this, position);
        }

        void OnTradeTarrifBtnClick(int position)
        {
            TradeTarrifBtnClick?.Invoke(this, position);
        }

        /// <summary>
        /// The holder is null when the row is not currently laid out. A holder that is found gets
        /// its swipe menu closed before the event is raised.
        /// </summary>
        void OnDeleteBtnClick(int position)
        {
            var itemHolder = (ProductsItemViewHolder)_recyelrView.FindViewHolderForAdapterPosition(position);

            if(itemHolder != null)
                itemHolder.swipeLayout.Close();

            DeleteBtnClick?.Invoke(this, position);
        }

        /// <summary>
        /// Each tap adds the position if it is missing and removes it if it is present. The whole
        /// list is then rebound before RightTickBtnClick is raised.
        /// </summary>
        void OnRightTickImgTVClick(int position)
        {
            if (_selectedItems.Contains(position))
            {
                _selectedItems.Remove(position);
            }
            else
            {
                _selectedItems.Add(position);
            }

            NotifyDataSetChanged();

            RightTickBtnClick?.Invoke(this, position);
        }


        public class ProductsItemViewHolder : RecyclerView.ViewHolder
        {
            public SwipeLayout swipeLayout;

            public LinearLayout itemActionViewsContainer;
            public RelativeLayout tradeTarrifActionViewContainer;
            public RelativeLayout deleteViewContainer;

            public LinearLayout itemInfoViewsContainer;

            public ImageView productImgView;
            public TextView productTypeNameTV;
            public TextView productNameTV;
            public TextView productCodeCountryPriceValuesTV;
            public TextView rightTickImgTV;


            //Constructor for the product view 
            public ProductsItemViewHolder(View itemView, Action<int> itemClickAction, Action<int> tradeTarrifBtnClickAction, Action<int> deleteBtnClickAction, Action<int> onRightTickImgTVClickAction) : base(itemView)
            {

                swipeLayout = itemView.FindViewById<SwipeLayout>(Resource.Id.swipeMenuContainer);

                itemActionViewsContainer = itemView.FindViewById<LinearLayout>(Resource.Id.itemActionViewsContainer);
                tradeTarrifActionViewContainer = itemView.FindViewById<RelativeLayout>(Resource.Id.tradeTarrifActionViewContainer);
                deleteViewContainer = itemView.FindViewById<RelativeLayout>(Resource.Id.deleteViewContainer);

                itemInfoViewsContainer = itemView.FindViewById<LinearLayout>(Resource.Id.itemInfoViewsContainer);
                productTypeNameTV = itemView.FindViewById<TextView>(Resource.Id.psNameInfoTV);
                productNameTV = itemView.FindViewById<TextView>(Resource.Id.psCatalogueInfoTV);
                productCodeCountryPriceValuesTV = itemView.FindViewById<TextView>(Resource.Id.psValuesInfoTV);

                productImgView = itemView.FindViewById<ImageView>(Resource.Id.productImgView);
                rightTickImgTV = itemView.FindViewById<TextView>(Resource.Id.rightTickImgTV);



                // Each tap target reports LayoutPosition at the moment it is tapped. Only the info
                // area, not the whole row, counts as an item click.
                itemInfoViewsContainer.Click += (sender, e) => itemClickAction(this.LayoutPosition);
                tradeTarrifActionViewContainer.Click += (sender, e) => tradeTarrifBtnClickAction(this.LayoutPosition);
                deleteViewContainer.Click += (sender, e) => deleteBtnClickAction(this.LayoutPosition);
                rightTickImgTV.Click += (sender, e) => onRightTickImgTVClickAction(this.LayoutPosition);

                swipeLayout.SetShowMode(AndroidSwipeLayout.SwipeLayout.ShowMode.PullOut);
            }
        }

        public class LoadingViewHolder : RecyclerView.ViewHolder
        {
            public TextView loadMoreTV;

            public LoadingViewHolder(View view, Action<int> listener) : base(view)
            {
                loadMoreTV = view.FindViewById<TextView>(Resource.Id.loadMoreTV);

                view.Click += (sender, e) => listener(LayoutPosition);
            }
        }

        /// <summary>
        /// Searches a source list and replaces the adapter's displayed list with the matches. The
        /// source list is the one passed in at creation or the one last given to SetItems.
        /// </summary>
        public class ProductsFilter : Filter
        {
            internal List<CommodityProduct> _currentList;
            readonly ProductsRVAdapter _productsRVAdapter;
            public ProductsFilter(List<CommodityProduct> currentList, ProductsRVAdapter adapter)

            {
                _currentList = currentList;
                _productsRVAdapter = adapter;
            }
            protected override Filter.FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
                var returnObj = new Filter.FilterResults();
                // A null or empty constraint returns a copy of the whole source list, which undoes
                // any earlier filtering.
                if (constraint != null && constraint.Length() > 0)
                {
                    // Both the term and the fields are upper-cased, so the match ignores case. For
                    // example, "us" matches a country of "USA".
                    var searchTerm = constraint.ToString().ToUpper();
                    var search = new List<CommodityProduct>();

                    for (int i = 0; i < _currentList.Count; i++)
                    {
                        var cp = _currentList[i];
                        if (cp == null)
                            continue;

                        // A product matches when any of its name, SKU, HTS number, country or
                        // declared value contains the term. Null products are skipped.
                        if (!string.IsNullOrEmpty(cp.product_name) && cp.product_name.ToUpper().Contains(searchTerm) ||
                            !string.IsNullOrEmpty(cp.sku) && cp.sku.ToUpper().Contains(searchTerm) ||
                            !string.IsNullOrEmpty(cp.HTS_number) && cp.HTS_number.ToUpper().Contains(searchTerm) ||
                            !string.IsNullOrEmpty(cp.country) && cp.country.ToUpper().Contains(searchTerm) ||
                            !string.IsNullOrEmpty(cp.declared_value.ToString()) && cp.declared_value.ToString().ToUpper().Contains(searchTerm))
                        {
                            search.Add(cp);
                        }
                    }

                    returnObj.Count = search.Count;
                    // FilterResults.Values has to be a Java object, so the matches are wrapped in
                    // a JavaList.
                    returnObj.Values = new JavaList<CommodityProduct>(search);
                }
                else
                {
                    returnObj.Count = _currentList.Count;
                    returnObj.Values = new JavaList<CommodityProduct>(_currentList);
                }
                return returnObj;
            }

            protected override void PublishResults(Java.Lang.ICharSequence constraint,
                                       Filter.FilterResults results)
            {
                var v = (JavaList<CommodityProduct>)results.Values;
                // The adapter gets a new List built from the results, and every row is rebound.
                // Any stored selected positions are left as they were.
                _productsRVAdapter._commodityProducts = v.ToList();
                _productsRVAdapter.NotifyDataSetChanged();
                
            }
        }
    }
}
