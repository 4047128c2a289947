/*
 * Drives a RecyclerView of addresses found for a postcode, with one extra row after the last
 * address that uses the load-more layout with its text hidden. Each address row shows a single
 * line of text, and tapping it makes that row the selected one, which is the only row whose "use
 * this address" button is visible. The view holders only report the tapped row's layout position.
 * The adapter turns that position into a selection change, a full rebind and an event carrying the
 * matching address. The address list is held by reference and can be replaced, appended to or
 * cleared, but none of those calls notify the RecyclerView themselves.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Content;
using ZalmeRex.Model.Common.CommodityProduct;
using AndroidSwipeLayout.Adapters;
using ZalmeRex.ViewModels;
using Android.Runtime;
using Android.Preferences;
using ZalmeRex.Model.NetworkModels;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class PostCodeAddressRVAdapter : RecyclerView.Adapter
    {
        const int ViewTypeItem = 0;
        const int ViewTypeLoading = 1;

        Context _context;

        List<AddressByPostCodeDTO> _address;

        /// <summary>
        /// Position of the selected row, or -1 when none is selected; it can also hold the trailing
        /// row's position, which matches no address row.
        /// </summary>
        int _selectedItemPosition = -1;

        public int SelectedItemPosition { get => _selectedItemPosition; set => _selectedItemPosition = value; }

        public event EventHandler<AddressByPostCodeDTO> ItemClick;
        public event EventHandler<AddressByPostCodeDTO> UseThisAddressBtnClick;

        public PostCodeAddressRVAdapter(Context context, List<AddressByPostCodeDTO> items)
        {

            _context = context;
            _address = items;

        }

        public override int ItemCount
        {
            get
            {
                // An empty list shows no rows at all, so the trailing row only appears once there
                // is at least one address.
                if(_address.Count <= 0)
                    return 0;
                
                // For example, 3 addresses give 4 rows, and position 3 is the trailing row.
                return _address.Count + 1;
            }
        }

        public override int GetItemViewType(int position)
        {
            // Any position at or past the last address index, which in practice is only the
            // trailing row, gets the loading layout.
            if (position >= _address.Count)
                return ViewTypeLoading;

            return ViewTypeItem;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {

            // The choice is made by the holder's runtime class, not by its view type, so only
            // address rows read from the list.
            if(holder.GetType() == typeof(PostCodeAddressViewHolder))
            {
                var viewHolder = (PostCodeAddressViewHolder)holder;

                // A stored address text is used only when both its Id and its text are present;
                // otherwise the text is built from the first address line and the city.
                if (!string.IsNullOrEmpty(_address[position].Id) && !string.IsNullOrEmpty(_address[position].AddressValue))
                {
                    viewHolder.addressTV.Text = _address[position].AddressValue;
                }
                else
                {
                    viewHolder.addressTV.Text = _address[position].Address1 + " " + _address[position].City;
                }

                // Every rebind recomputes this, so the button can only stay visible on the one row
                // matching the selection.
                viewHolder.useThisAddressBtn.Visibility = _selectedItemPosition == position ? ViewStates.Visible : ViewStates.Gone;
            }
            else
            {
                var viewHolder = (LoadingViewHolder)holder;
            }

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder viewHolder;

            if (viewType == ViewTypeItem)
            {
                View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PostCodeAddressItemRVLayout, parent, false);

                viewHolder = new PostCodeAddressViewHolder(view, OnItemClick, OnUseThisAddressBtnClick);

                return viewHolder;

            }
            else
            {
                View viewLoading = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.LoadMoreRVItemLayout, parent, false);

                viewHolder = new LoadingViewHolder(viewLoading, OnItemClick);
                
                return viewHolder;
            }

        }

        //Replace the contents of the view 

        public void SetItems(List<AddressByPostCodeDTO> items)
        {
            _address = items;
        }

        public List<AddressByPostCodeDTO> GetItems()
        {
            return _address;
        }

        
        //Adding items to the list 
        public void AddItems(List<AddressByPostCodeDTO> items)
        {
            if (_address == null)
                _address = new List<AddressByPostCodeDTO>();

            _address.AddRange(items);
        }

        public void RemoveAllItems()
        {
            if(_address != null)
                _address.Clear();
        }

        /// <summary>
        /// Tapping the selected row again clears the selection, and tapping any other row moves it
        /// there.
        /// </summary>
        void OnItemClick(int position)
        {
            if (position == _selectedItemPosition)
                _selectedItemPosition = -1;
            else
                _selectedItemPosition = position;

            // Rebinds every row so the previous row hides its button and the new one shows it.
            NotifyDataSetChanged();

            // A tap on the trailing row sends null, because its position equals the list count.
            ItemClick?.Invoke(this, position < _address.Count ? _address[position] : null);
        }

        void OnUseThisAddressBtnClick(int position)
        {
            UseThisAddressBtnClick?.Invoke(this, position < _address.Count ? _address[position] : null);
        }

        public class PostCodeAddressViewHolder : RecyclerView.ViewHolder
        {
            public TextView addressTV;
            public Button useThisAddressBtn;

            //Constructor for the product view 
            public PostCodeAddressViewHolder(View view,Action<int> listener,Action<int> useTHisAddressBtnClickListener) : base(view)
            {
                addressTV = view.FindViewById<TextView>(Resource.Id.addressTV);
                useThisAddressBtn = view.FindViewById<Button>(Resource.Id.useThisAddressBtn);


                // LayoutPosition is read when the tap happens, so the reported position follows
                // the row's current place in the list.
                view.Click += (sender, e) => listener(LayoutPosition);
                useThisAddressBtn.Click += (sender, e) => useTHisAddressBtnClickListener(LayoutPosition);
            }
        }

        public class LoadingViewHolder : RecyclerView.ViewHolder
        {
            public TextView loadMoreTV;

            public LoadingViewHolder(View view, Action<int> listener) : base(view)
            {
                loadMoreTV = view.FindViewById<TextView>(Resource.Id.loadMoreTV);
                // The trailing row keeps its layout but shows no text.
                loadMoreTV.Visibility = ViewStates.Gone;

                view.Click += (sender, e) => listener(LayoutPosition);
            }
        }
    }
}
