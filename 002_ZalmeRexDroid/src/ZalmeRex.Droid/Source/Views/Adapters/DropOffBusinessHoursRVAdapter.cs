/*
 * Shows one row per drop-off business-hours entry in a RecyclerView, with the day name and an
 * "open - close" time string. There is a single view type, so OnCreateViewHolder always inflates
 * the same layout and OnBindViewHolder casts every holder to DropOffBusinessHoursViewHolder. Taps
 * reach ItemClick through OnClick with the row's layout position.
 */
using System;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using DortaRen;
using static Android.Support.V7.Widget.RecyclerView;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class DropOffBusinessHoursRVAdapter : RecyclerView.Adapter
    {
        Android.Content.Context _context;
        List<DropOffBusinessHours> _items;

        public event EventHandler<int> ItemClick;

        public DropOffBusinessHoursRVAdapter(Android.Content.Context context, List<DropOffBusinessHours> items) : base()
        {
            _context = context;
            _items = items;
        }
        public override int ItemCount => _items.Count;

        public override void OnBindViewHolder(ViewHolder holder, int position)
        {
            var itemHolder = (DropOffBusinessHoursViewHolder)holder;
            itemHolder.dayNameTV.Text = _items[position].DayOfWeek;
            // Both hours go into openTimeTV as one string; for example, opening "9:00" and closing
            // "17:00" give "9:00 - 17:00".
            itemHolder.openTimeTV.Text = _items[position].OpenHour + " - " + _items[position].CloseHour;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var ItemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_drop_off_business_hour, parent, false);
            DropOffBusinessHoursViewHolder holder = new DropOffBusinessHoursViewHolder(ItemView, OnClick);
            return holder;
        }

        /// <summary>
        /// Replaces the list reference without notifying the RecyclerView; the caller signals the
        /// change before the new rows appear.
        /// </summary>
        public void SetItems(List<DropOffBusinessHours> items)
        {
            _items = items;
        }

        /// <summary>
        /// Returns the same list the adapter reads, so edits to it change what ItemCount and
        /// binding see.
        /// </summary>
        public List<DropOffBusinessHours> GetItems()
        {
            return _items;
        }

        void OnClick(int position)
        {
            if (ItemClick != null)
                ItemClick(this, position);
        }

        public class DropOffBusinessHoursViewHolder : RecyclerView.ViewHolder
        {
            public TextView dayNameTV;
            public TextView openTimeTV;
            public TextView closeTimeTV;

            public DropOffBusinessHoursViewHolder(View view, Action<int> listener) : base(view)
            {
                dayNameTV = view.FindViewById<TextView>(Resource.Id.dayNameTV);
                openTimeTV = view.FindViewById<TextView>(Resource.Id.openTimeTV);
                closeTimeTV = view.FindViewById<TextView>(Resource.Id.closeTimeTV);

                // LayoutPosition is read when the tap happens, so the index matches the row's
                // current place in the list.
                view.Click += (object sender, EventArgs e) => listener(base.LayoutPosition);
            }
        }
    }
}
