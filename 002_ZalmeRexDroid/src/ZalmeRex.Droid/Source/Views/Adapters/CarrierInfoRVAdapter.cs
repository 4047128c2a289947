/*
 * Shows a list of GraphMaker items as clickable rows with a shipment-details number and a service
 * provider name. The text "(PROVIDER)" is stripped from each name, where PROVIDER is the separate
 * service-type item's provider in upper case. Row clicks are forwarded as positions through
 * ItemClick. SetItems swaps the list and service-type item without notifying, so the caller must
 * trigger a rebind.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Support.V7.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Lang.Annotation;
using Object = Java.Lang.Object;
using ZalmeRex.Model.Common;
using ZalmeRex.Resources;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class CarrierInfoRVAdapter : RecyclerView.Adapter
    {
        public event EventHandler<int> ItemClick;

        private List<GraphMaker> _items;
        private Activity _activity;
        private GraphMaker _serviceTypeInfoItem;
        public CarrierInfoRVAdapter(Activity activtiy, List<GraphMaker> items, GraphMaker serviceTypeInfoItem)
        {
            _activity = activtiy;
            _items = items;
            _serviceTypeInfoItem = serviceTypeInfoItem;
        }

        public override int ItemCount => _items.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = (CarrierInfoViewHolder)holder;
            viewHolder.carrierTypeNumberTV.Text = _items[position].ShipmentDetails.ToString();
            // The suffix to strip is built on every bind from the service-type item's provider in
            // upper case; for "abc" it is "(ABC)".
            string serviceProviderStr = "(" + _serviceTypeInfoItem.ServiceProvider.ToUpper() + ")";
            // Replace is exact and case-sensitive, so "Express (ABC)" becomes "Express " with the
            // trailing space kept, and a name without that exact text is shown unchanged.
            viewHolder.carrierTypeNameTV.Text = _items[position].ServiceProvider.Replace(serviceProviderStr, "");
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context)
              .Inflate(Resource.Layout.CarrierInfoItemLayout, parent, false);
            var viewHolder = new CarrierInfoViewHolder(itemView, OnItemClick);
            return viewHolder;
        }

        public void SetItems(List<GraphMaker> items, GraphMaker serviceTypeInfoItem)
        {
            _items = items;
            _serviceTypeInfoItem = serviceTypeInfoItem;
        }

        private void OnItemClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        public class CarrierInfoViewHolder : RecyclerView.ViewHolder
        {
            public TextView carrierTypeNumberTV;

            public TextView carrierTypeNameTV;
            public CarrierInfoViewHolder(View view, Action<int> itemClickListener) : base(view)
            {
                carrierTypeNumberTV = (TextView)view.FindViewById(Resource.Id.carrier_type_number_tv);
                carrierTypeNameTV = (TextView)view.FindViewById(Resource.Id.carrier_type_name_tv);
                // The position is read at click time from the holder, so it reflects the row's
                // current place in the list.
                view.Click += (sender, e) => { itemClickListener(base.LayoutPosition); };
            }
        }
    }
}
