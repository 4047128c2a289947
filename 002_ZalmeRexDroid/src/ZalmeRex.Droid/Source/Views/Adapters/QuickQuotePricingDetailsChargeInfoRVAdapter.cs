/*
 * Fills a RecyclerView with price charge lines, one row for each item in the list, showing the
 * item's name followed by a colon and then its value. There is a single row type, so the view
 * holder is created without any click handling. The item list is held by reference and can be
 * swapped with SetItems.
 */
using System.Collections.Generic;
using Android.Content.Res;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.Fragments;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class QuickQuotePricingDetailsChargeInfoRVAdapter : RecyclerView.Adapter
    {
        Android.Content.Context _context;

        List<ListItemDTO> _items;

        public QuickQuotePricingDetailsChargeInfoRVAdapter(Android.Content.Context context, List<ListItemDTO> items)
        {
            _context = context;
            _items = items;
        }

        public override int ItemCount
        {
            get
            {
                // An empty list gives no rows. The list must not be null, because Count is read
                // from it directly.
                return  _items.Count;
            }
        }

          public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = (PriceAmountAndTaxesViewHolder)holder;

            // The colon is added here, so the names in the list should not already end with one.
            viewHolder.chargeNameTV.Text = _items[position].Name + ":";
            viewHolder.chargeValueTV.Text = _items[position].Value;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PriceComponentInfoTaxesItemRVLayout, parent, false);

            PriceAmountAndTaxesViewHolder viewHolder = new PriceAmountAndTaxesViewHolder(view);


            return viewHolder;
        }


        public void SetItems(List<ListItemDTO> items)
        {
            // Replaces the reference only. The RecyclerView does not redraw until the caller
            // notifies it of the change.
            _items = items;
        }

        public class PriceAmountAndTaxesViewHolder : RecyclerView.ViewHolder
        {

            public TextView chargeNameTV;
            public TextView chargeValueTV;

            public PriceAmountAndTaxesViewHolder(View view) : base(view)
            {
                chargeNameTV = view.FindViewById<TextView>(Resource.Id.chargeNameTV);
                chargeValueTV = view.FindViewById<TextView>(Resource.Id.chargeValueTV);
            }
        }
    }
}
