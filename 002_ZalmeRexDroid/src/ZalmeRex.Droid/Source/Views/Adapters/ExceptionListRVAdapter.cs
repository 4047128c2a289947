/*
 * Shows ExceptionsDetails rows in a RecyclerView, with carrier and tracking number, and keeps a
 * list of selected row positions. A tick glyph is drawn in the status cell of each selected row.
 * Each view holder sends clicks on the whole row, the tracking number and the status cell to
 * private handlers, which raise the adapter's public events with the row's layout position.
 * Selection is stored by index rather than by item. The four selection methods end with
 * NotifyDataSetChanged, so every visible row is rebound.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using ZalmeRex.Model.Common;
using ZalmeRex.Resources;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class ExceptionListRVAdapter : RecyclerView.Adapter
    {
        Android.App.Activity _activity;
        List<ExceptionsDetails> _items;
        /// <summary>
        /// Indices into _items of the selected rows; it is reachable both as this public field and
        /// through SelectedItemsPositions, so outside code can replace or edit it directly.
        /// </summary>
        public List<int> _selectedItesmPosition;

        public List<int> SelectedItemsPositions
        {
            get { return _selectedItesmPosition; }
            set { _selectedItesmPosition = value; }
        }

        public event EventHandler<int> ItemClick;
        public event EventHandler<int> TrackingNumberClick;
        /// <summary>
        /// Raised with the row position and the state the row would move to: true when it is not
        /// yet selected, false when it is.
        /// </summary>
        public event Action<int, bool> StatusCBClick;

        public class ExceptionListViewHolder : RecyclerView.ViewHolder
        {
            public TextView carrierNameTV;
            public TextView trackingNumberTV;
            public TextView statusCBTV;

            public ExceptionListViewHolder(View view, Action<int> itemClickListener, Action<int> trackingNumberClickListener, Action<int> statusCBTVClickListener)
                : base(view)
            {
                carrierNameTV = (TextView)view.FindViewById(Resource.Id.carrierNameTV);
                trackingNumberTV = (TextView)view.FindViewById(Resource.Id.trackingNumberTV);
                statusCBTV = (TextView)view.FindViewById(Resource.Id.statusCBTV);
                // LayoutPosition is read when the tap happens, not when the holder is built, so a
                // recycled holder reports the row it shows now.
                trackingNumberTV.Click += (sender, e) => trackingNumberClickListener(LayoutPosition);
                statusCBTV.Click += (sender, e) => statusCBTVClickListener(LayoutPosition);
                view.Click += (sender, e) => itemClickListener(LayoutPosition);
            }
        }
        public ExceptionListRVAdapter(Android.App.Activity activtiy, List<ExceptionsDetails> items)
        {
            _activity = activtiy;
            _items = items;
            _selectedItesmPosition = new List<int>();
        }

        public override int ItemCount
        {
            get { return _items.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewholder = (ExceptionListViewHolder)holder;
            viewholder.carrierNameTV.Text = _items[position].Carrier;
            viewholder.trackingNumberTV.Text = _items[position].TrackNo;
            // Unselected rows get an empty text rather than being skipped, so a recycled holder
            // never keeps a tick from the row it showed before.
            if (_selectedItesmPosition.Contains(position))
            {
                viewholder.statusCBTV.Text = ZalmeRexStringResource.FontIconRightTick;
            }
            else
            {
                viewholder.statusCBTV.Text = "";
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflating against parent with attachToRoot false gives the row the parent's layout
            // params while leaving the RecyclerView to attach it.
            var itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.exception_list_item_layout, parent, false);
            ExceptionListViewHolder vh = new ExceptionListViewHolder(itemView, OnItemClick, OnTrackingNumberClick, OnStatusCBClick);
            return vh;
        }

        public void ClearAllSelectedItems()
        {
            if (_selectedItesmPosition != null)
            {
                _selectedItesmPosition.Clear();
            }
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Adds the position at most once; selecting an already selected row leaves the list as it
        /// is but still rebinds. The null check covers a null assigned through
        /// SelectedItemsPositions.
        /// </summary>
        public void SetSelectedItem(int itemNumber)
        {
            if (_selectedItesmPosition == null)
            {
                _selectedItesmPosition = new List<int>();
            }
            if (!_selectedItesmPosition.Contains(itemNumber))
            {
                _selectedItesmPosition.Add(itemNumber);
            }
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Removing a position that is not selected changes nothing but still rebinds every row.
        /// </summary>
        public void RemoveSelectedItem(int itemNumber)
        {
            if (_selectedItesmPosition == null)
            {
                _selectedItesmPosition = new List<int>();
            }
            if (_selectedItesmPosition.Contains(itemNumber))
            {
                _selectedItesmPosition.Remove(itemNumber);
            }
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Rebuilds the selection as 0 to Count-1; for example, 3 items give [0, 1, 2], and an
        /// empty list gives an empty selection.
        /// </summary>
        public void SelectAllItems()
        {
            if (_selectedItesmPosition == null)
            {
                _selectedItesmPosition = new List<int>();
            }
            _selectedItesmPosition.Clear();
            for (int i = 0; i < _items.Count; i++)
            {
                _selectedItesmPosition.Add(i);
            }
            NotifyDataSetChanged();
        }

        public List<ExceptionsDetails> GetItems()
        {
            return _items;
        }
        /// <summary>
        /// Replaces the list without notifying the RecyclerView or touching the selection, so the
        /// stored positions now point at whatever items sit at those indices.
        /// </summary>
        public void SetItems(List<ExceptionsDetails> items)
        {
            _items = items;
        }

        void OnItemClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        void OnTrackingNumberClick(int position)
        {
            TrackingNumberClick?.Invoke(this, position);
        }

        /// <summary>
        /// Only works out the toggled state and raises StatusCBClick; _selectedItesmPosition is
        /// left unchanged here.
        /// </summary>
        void OnStatusCBClick(int position)
        {
            bool val;
            if (_selectedItesmPosition.Contains(position))
            { val = false; }
            else { val = true; }
            StatusCBClick?.Invoke(position, val);
        }
    }
}
