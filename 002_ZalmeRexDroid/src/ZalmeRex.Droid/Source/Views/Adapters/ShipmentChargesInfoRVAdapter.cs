/*
 * Lists a shipment's charges on its summary screen, one row per ListItemDTO, showing the charge's
 * name followed by a colon and its value. Rows reuse a shared price-component layout. SetItems
 * only swaps the list, so the caller refreshes the view.
 */
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    /// <summary>
    /// The charges of a shipment on its summary screen: one row per charge, its name and its value
    /// </summary>
    public class ShipmentChargesInfoRVAdapter : RecyclerView.Adapter
    {
        #region Fields

        Android.Content.Context _context;

        List<ListItemDTO> _items;

        #endregion

        #region Constructors

        public ShipmentChargesInfoRVAdapter(Android.Content.Context context, List<ListItemDTO> items)
        {
            _context = context;
            // A null list becomes empty, so ItemCount is 0.
            _items = items ?? new List<ListItemDTO>();
        }

        #endregion

        #region Adapter

        public override int ItemCount
        {
            get
            {
                return _items.Count;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = (ShipmentChargeViewHolder)holder;

            // The colon is added here: a charge named "Fuel" shows as "Fuel:", and its value is
            // shown as given.
            viewHolder.chargeNameTV.Text = _items[position].Name + ":";
            viewHolder.chargeValueTV.Text = _items[position].Value;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Not attached to the parent; the RecyclerView attaches the row.
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PriceComponentInfoTaxesItemRVLayout, parent, false);
            return new ShipmentChargeViewHolder(view);
        }

        #endregion

        #region Items

        public void SetItems(List<ListItemDTO> items)
        {
            _items = items ?? new List<ListItemDTO>();
        }

        public List<ListItemDTO> GetItems()
        {
            return _items;
        }

        #endregion

        #region View Holders

        public class ShipmentChargeViewHolder : RecyclerView.ViewHolder
        {
            public TextView chargeNameTV;
            public TextView chargeValueTV;

            public ShipmentChargeViewHolder(View view) : base(view)
            {
                // Views are looked up once per holder and reused on every bind.
                chargeNameTV = view.FindViewById<TextView>(Resource.Id.chargeNameTV);
                chargeValueTV = view.FindViewById<TextView>(Resource.Id.chargeValueTV);
            }
        }

        #endregion
    }
}
