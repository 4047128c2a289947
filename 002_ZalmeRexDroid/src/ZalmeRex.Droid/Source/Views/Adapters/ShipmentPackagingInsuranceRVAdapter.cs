/*
 * Shows insurance options as a single-choice list in a RecyclerView, and styles each row as
 * selected or not from its InsuranceItem flag. OnCreateViewHolder inflates a row and gives the
 * nested view holder three callbacks, which the holder wires to the toggle, terms and info views.
 * A toggle tap clears every item's flag and sets the tapped one. It then passes that item's
 * insurance type to the view model for the shipping order, redraws all rows and raises
 * ToggleTVClick. Terms taps are forwarded through TermsTVClick, while info taps open an alert
 * dialog built from the item.
 */
using System;
using System.Collections.Generic;

using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.Utility;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class ShipmentPackagingInsuranceRVAdapter : RecyclerView.Adapter
    {
        Activity _activity;
        List<InsuranceItem> _items;
        CustomerExportViewModel _customerExportViewModel;
        /// <summary>
        /// Passed by ref to the view model when a toggle is tapped, so the view model may update or
        /// replace the instance this field holds.
        /// </summary>
        public ShippingOrderModel _shippingOrderModel;

        public event EventHandler<int> ToggleTVClick;
        public event EventHandler<int> TermsTVClick;
        public event EventHandler<int> InfoTVClick;

        public ShipmentPackagingInsuranceRVAdapter(Activity activtiy, List<InsuranceItem> items, 
            ShippingOrderModel shippingOrderModel, CustomerExportViewModel customerExportViewModel)
        {
            _activity = activtiy;
            _items = items;
            _shippingOrderModel = shippingOrderModel;
            _customerExportViewModel = customerExportViewModel;
        }

        public override int ItemCount => _items.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Only ShipmentPackagingInsuranceViewHolder instances come from OnCreateViewHolder, so
            // this cast holds for every bound row.
            ShipmentPackagingInsuranceViewHolder insuranceViewHolder = (ShipmentPackagingInsuranceViewHolder)holder;

            // Every property below is set in both the selected and the unselected case because
            // holders are recycled; setting it in one branch only would leave another row's
            // styling behind. Selected rows show the done text in a filled circle with blue text,
            // and unselected rows show an empty outlined circle with gray text.
            insuranceViewHolder.insuranceToggleTV.Text = _items[position].IsInsuranceItemSelected ? _activity.Resources.GetString(Resource.String.done_text) : "";
            insuranceViewHolder.insuranceToggleTV.SetBackgroundResource(_items[position].IsInsuranceItemSelected
                ? Resource.Drawable.circle_fill_blue_screenside
                : Resource.Drawable.circle_outline_blue_screenside);

            insuranceViewHolder.insuranceInfoContainer.SetBackgroundResource(_items[position].IsInsuranceItemSelected
                ? Resource.Drawable.rounded_rectangle_white_outline_light_gray_background
                : Resource.Drawable.light_gray_solid_white_rounded_rectangle_background);

            insuranceViewHolder.insuranceLabelTV.SetTextColor(ContextCompat.GetColorStateList(_activity,
                _items[position].IsInsuranceItemSelected ? Resource.Color.screen_blue : Resource.Color.textview_gray));

            insuranceViewHolder.insuranceToggleTV.SetTextColor(ContextCompat.GetColorStateList(_activity,
                _items[position].IsInsuranceItemSelected ? Resource.Color.screen_blue : Resource.Color.textview_gray));

            insuranceViewHolder.insuranceMsgTV.SetTextColor(ContextCompat.GetColorStateList(_activity,
                _items[position].IsInsuranceItemSelected ? Resource.Color.screen_blue : Resource.Color.textview_gray));

            insuranceViewHolder.insuranceTermsTV.SetTextColor(ContextCompat.GetColorStateList(_activity,
                _items[position].IsInsuranceItemSelected ? Resource.Color.screen_blue : Resource.Color.textview_gray));
            insuranceViewHolder.insuranceTermsTV.SetLinkTextColor(ContextCompat.GetColorStateList(_activity,
                _items[position].IsInsuranceItemSelected ? Resource.Color.screen_blue : Resource.Color.textview_gray));
            insuranceViewHolder.insuranceTermsUnderline.SetBackgroundColor(_items[position].IsInsuranceItemSelected ? _activity.Resources.GetColor(Resource.Color.screen_blue) : 
                _activity.Resources.GetColor(Resource.Color.textview_gray));


            insuranceViewHolder.insuranceLabelTV.Text = _items[position].InsuranceItemLabelName;

            // A null or empty message hides the view as Gone, so it takes no space, and clears any
            // text left from the row this holder showed before.
            if (!string.IsNullOrEmpty(_items[position].InsuranceItemMsgText))
            {
                insuranceViewHolder.insuranceMsgTV.Visibility = ViewStates.Visible;
                insuranceViewHolder.insuranceMsgTV.Text = _items[position].InsuranceItemMsgText;
            }
            else
            {
                insuranceViewHolder.insuranceMsgTV.Visibility = ViewStates.Gone;
                insuranceViewHolder.insuranceMsgTV.Text = "";
            }

            // The terms text and its separate underline view are shown or hidden together.
            if (!string.IsNullOrEmpty(_items[position].InsuranceItemTermsText))
            {
                insuranceViewHolder.insuranceTermsTV.Visibility = ViewStates.Visible;
                insuranceViewHolder.insuranceTermsUnderline.Visibility = ViewStates.Visible;
                
                insuranceViewHolder.insuranceTermsTV.Text = _items[position].InsuranceItemTermsText;
            }
            else
            {
                insuranceViewHolder.insuranceTermsTV.Visibility = ViewStates.Gone;
                insuranceViewHolder.insuranceTermsUnderline.Visibility = ViewStates.Gone;

                insuranceViewHolder.insuranceTermsTV.Text = "";
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.item_shipment_packaging_insurance, parent, false);

            // Click callbacks are handed over once, when the holder is created, so rebinding a
            // recycled holder never adds more handlers.
            ShipmentPackagingInsuranceViewHolder insuranceViewHolder = new ShipmentPackagingInsuranceViewHolder(itemView, 
                OnToggleItemClick, OnTermsItemClick, OnInfoItemClick);

            return insuranceViewHolder;
        }

        /// <summary>
        /// Only swaps the list reference; the rows redraw once NotifyDataSetChanged or another
        /// notify call is made.
        /// </summary>
        public void SetItems(List<InsuranceItem> items)
        {
            _items = items;
        }

        /// <summary>
        /// Returns the adapter's own list, so selection flags changed by toggles can be read
        /// through it.
        /// </summary>
        public List<InsuranceItem> GetItems()
        {
            return _items;
        }

        /// <summary>
        /// Keeps exactly one item selected. For example, with three items and item 0 selected,
        /// tapping position 2 clears all three flags and then sets only item 2.
        /// </summary>
        void OnToggleItemClick(int position)
        {
            _items.ForEach(i => i.IsInsuranceItemSelected = false);
            _items[position].IsInsuranceItemSelected = true;

            _customerExportViewModel.SetShipmentOrderInsuranceType(ref _shippingOrderModel, (int)_items[position].SelectedInsuranceType);

            // All rows are rebound, not just the tapped one, so the previously selected row loses
            // its selected styling.
            NotifyDataSetChanged();

            // Raised last, after the model update, so listeners already see the new insurance
            // type.
            ToggleTVClick?.Invoke(this, position);
        }

        void OnTermsItemClick(int position)
        {
            TermsTVClick?.Invoke(this, position);
        }

        void OnInfoItemClick(int position)
        {
            // Unlike terms taps, info taps are handled here and show a dialog built from the
            // item's own title and message.
            UtilityDroid.ShowAlertDialog(_activity, _items[position].InsuranceItemInfoDialogTitle, _items[position].InsuranceItemInfoDialogMsg);
        }

        public class ShipmentPackagingInsuranceViewHolder : RecyclerView.ViewHolder
        {
            public RelativeLayout insuranceInfoContainer;
            public TextView insuranceToggleTV;
            public TextView insuranceLabelTV;
            public TextView insuranceInfoIconTV;
            public TextView insuranceMsgTV;
            public TextView insuranceTermsTV;
            public View insuranceTermsUnderline;

            public ShipmentPackagingInsuranceViewHolder(View view, Action<int> toggleItemClickListener, Action<int> termsItemClickListener, Action<int> infoItemClickListener) : base(view)
            {
                insuranceInfoContainer = view.FindViewById<RelativeLayout>(Resource.Id.rl_insuranceItemInfoContainer);

                insuranceToggleTV = view.FindViewById<TextView>(Resource.Id.tv_insuranceToggle);
                insuranceLabelTV = view.FindViewById<TextView>(Resource.Id.tv_insuranceLabel);
                insuranceInfoIconTV = view.FindViewById<TextView>(Resource.Id.tv_insuranceInfo);
                insuranceMsgTV = view.FindViewById<TextView>(Resource.Id.tv_insuranceItemMsg);
                insuranceTermsTV = view.FindViewById<TextView>(Resource.Id.tv_insuranceTerms);
                insuranceTermsUnderline = view.FindViewById(Resource.Id.tv_insuranceTermsUnderline);

                // LayoutPosition is read at the moment of the tap, so a recycled holder reports
                // the row it shows now, not the row it was created for.
                insuranceToggleTV.Click += (sender, e) => toggleItemClickListener(base.LayoutPosition);
                insuranceTermsTV.Click += (sender, e) => termsItemClickListener(base.LayoutPosition);
                insuranceInfoIconTV.Click += (sender, e) => infoItemClickListener(base.LayoutPosition);
            }
        }
    }
}
