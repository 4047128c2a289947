/*
 * Shows Giphy GIFs in a RecyclerView, loading each item's Original URL through Glide, and can add
 * one load-more row after the data. ItemCount adds that row only when there is at least one item
 * and ShowoadMore is set. GetItemViewType treats any position at or past the item count as the
 * loading row, and the create and bind methods choose the holder type from that. Taps on both
 * kinds of row raise the single ItemClick event. The item list is held by reference, and AddItems
 * and RemoveAllItems change it in place without notifying the RecyclerView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;
using GiphyDotNet.Model.GiphyImage;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    using Data = GiphyDotNet.Model.GiphyImage.Data;

    public class GifRVAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// View-type ids returned by GetItemViewType and switched on in OnCreateViewHolder and
        /// OnBindViewHolder.
        /// </summary>
        private const int ViewTypeGeneral = 1;
        private const int ViewTypeLoading = 2;

        Android.App.Activity _activity;

        List<Data> _items;
        bool _showoadMore;
        List<int> _selectedItems;


        public bool ShowoadMore
        {
            get { return _showoadMore; }
            set { _showoadMore = value; }
        }


        public List<int> SelectedItems
        {
            get { return _selectedItems; }
            set { _selectedItems = value; }
        }

        public event EventHandler<int> ItemClick;

        public class GifRVViewHolder : RecyclerView.ViewHolder
        {
            public ImageView gifImgView;

            public GifRVViewHolder(View view, Action<int> listener)
                : base(view)
            {
                gifImgView = (ImageView)view.FindViewById(Resource.Id.gifImgView);
                // LayoutPosition is read at tap time, so the position matches the row currently
                // bound to this holder.
                view.Click += (sender, e) => listener(LayoutPosition);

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
        public GifRVAdapter(Android.App.Activity activtiy, List<Data> items, bool showoadMore)
        {
            _activity = activtiy;
            _items = items;
            _showoadMore = showoadMore;
        }

        public override int ItemCount
        {
            get
            {
                // For example, 20 GIFs with ShowoadMore true give 21 rows, the last being
                // load-more; with no GIFs the count is 0, so an empty list never shows the
                // load-more row.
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

        public override int GetItemViewType(int position)
        {
            // Positions from _items.Count upward map to the loading row; with ItemCount as above,
            // at most one such position exists.
            if (position >= _items.Count)
            {
                return ViewTypeLoading;
            }
            else
            {
                return ViewTypeGeneral;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            switch (holder.ItemViewType)
            {
                case ViewTypeGeneral:
                    var generalViewHolder = (GifRVViewHolder)holder;
                    // Glide loads the Original rendition as an animated GIF and shows the sticker
                    // drawable both while loading and when the load fails.
                    Glide.With(_activity).AsGif().Load(_items[position].Images.Original.Url).Apply(RequestOptions.PlaceholderOf(Resource.Drawable.icon_fab_sticker_selected).Error(Resource.Drawable.icon_fab_sticker_selected)).Into(generalViewHolder.gifImgView);
                    break;
                // The load-more row has no per-position data to bind.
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
                case ViewTypeGeneral:
                    var view = inflater.Inflate(Resource.Layout.gif_item_layout, parent, false);
                    vh = new GifRVViewHolder(view, OnItemClick);
                    break;
                case ViewTypeLoading:
                    var viewload = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.loadmore_item_layout, parent, false);
                    // The load-more row shares OnItemClick, so ItemClick fires for it with a
                    // position equal to the item count; handlers tell it apart from a GIF by
                    // comparing the position with the count.
                    vh = new LoadingViewHolder(viewload, OnItemClick);
                    break;
            }
            return vh;
        }
        public void SetItems(List<Data> items)
        {
            _items = items;
        }

        /// <summary>
        /// A null argument is treated as an empty list. The items are appended to the existing list
        /// in place, so a caller still holding the list passed to the constructor sees them too.
        /// </summary>
        public void AddItems(List<Data> items)
        {
            if (items == null)
            {
                items = new List<Data>();
            }
            _items.AddRange(items);
        }

        /// <summary>
        /// Clears the shared list in place rather than replacing it; the RecyclerView is not
        /// notified here.
        /// </summary>
        public void RemoveAllItems()
        {
            if (_items != null)
            {
                _items.Clear();
            }

        }

        public List<Data> GetItems()
        {
            return _items;
        }

        void OnItemClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }
    }
}
