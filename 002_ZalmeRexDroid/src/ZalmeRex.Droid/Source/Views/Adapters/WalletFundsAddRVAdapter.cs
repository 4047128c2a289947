/*
 * Shows a set of credit top-up amounts as tappable cells and lets the user toggle any number of
 * them on and off. Selection is kept as a list of row positions. Each tap in a holder toggles that
 * position through OnItemClick, rebinds every row so the backgrounds reflect the change, and then
 * raises ItemClick with the position. OnBindViewHolder places each amount left, centre or right by
 * its position modulo 3, and uses a grey background for selected positions and a white one
 * otherwise.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DortaRen.TopUpCreditSystem;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class WalletFundsAddRVAdapter : RecyclerView.Adapter
    {
        private Android.App.Activity _activity;
        private List<CreditBalanceAmount> _items; // List of items
        private WalletViewModel _walletViewModel;
        /// <summary>
        /// Holds positions, not items, so replacing the list through SetItems keeps whatever
        /// positions were selected before.
        /// </summary>
        private List<int> _selectedItems;

        public List<int> SelectedItems { get => _selectedItems; set => _selectedItems = value; }

        public event EventHandler<int> ItemClick;

        public WalletFundsAddRVAdapter(Android.App.Activity activtiy, List<CreditBalanceAmount> items, WalletViewModel walletViewModel)
        {
            _activity = activtiy;
            _items = items;
            _walletViewModel = walletViewModel;
            _selectedItems = new List<int>();
        }

        public override int ItemCount
        {
            get
            {
                return _items.Count;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            WalletFundsAddViewHolder walletFundsAddViewHolder = (WalletFundsAddViewHolder)holder;

            var layoutParams = (RelativeLayout.LayoutParams)walletFundsAddViewHolder.walletAmountToAddTV.LayoutParameters;
            // Clears all three alignment rules first because recycled holders keep the layout
            // params of the row they showed before. Without this step a cell could end up with
            // both the left and right rules.
            layoutParams.AddRule(LayoutRules.AlignParentLeft, 0);
            layoutParams.AddRule(LayoutRules.CenterInParent, 0);
            layoutParams.AddRule(LayoutRules.AlignParentRight, 0);

            // Cycles through three placements: position 4 gives 4 % 3 = 1 and is centred, while
            // position 5 gives 2 and is right-aligned.
            if (position % 3 == 0)
            {
                layoutParams.AddRule(LayoutRules.AlignParentLeft);
            }
            else if (position % 3 == 1)
            {
                layoutParams.AddRule(LayoutRules.CenterInParent);
            }
            else
            {
                layoutParams.AddRule(LayoutRules.AlignParentRight);
            }

            walletFundsAddViewHolder.walletAmountToAddTV.LayoutParameters = layoutParams;

            // The text is the preferred currency symbol followed by the amount, so "$" and 50 give
            // "$50".
            walletFundsAddViewHolder.walletAmountToAddTV.Text = _walletViewModel.GetCurrencySymbolFromPreference() + _items[position].Amount;

            if (_selectedItems.Contains(position))
            {
                walletFundsAddViewHolder.walletAmountToAddTV.SetBackgroundResource(Resource.Drawable.topup_grey_background);
            }
            else
            {
                walletFundsAddViewHolder.walletAmountToAddTV.SetBackgroundResource(Resource.Drawable.topup_white_background);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            //Setup your layout here
            var itemView = LayoutInflater.From(parent.Context).
                   Inflate(Resource.Layout.wallet_item_amount, parent, false);

            var vh = new WalletFundsAddViewHolder(itemView, OnItemClick);
            return vh;

        }

        // Return the data represented by the item
        public void SetItems(List<CreditBalanceAmount> items)
        {
            _items = items;
        }

        public List<CreditBalanceAmount> GetItems()
        {
            return _items;
        }

        void OnItemClick(int position)
        {
            // Remove on a List<int> takes a value, so this drops the position itself, not the
            // entry at that index.
            if (_selectedItems.Contains(position))
            {
                _selectedItems.Remove(position);
            }
            else
            {
                _selectedItems.Add(position);
            }

            // Rebinds every row so the grey or white background follows the new selection before
            // listeners run.
            NotifyDataSetChanged();

            ItemClick?.Invoke(this, position);
        }

        // Provide click handler for the list item along with reference
        // to the text label in the CardView
        public class WalletFundsAddViewHolder : RecyclerView.ViewHolder
        {
            public TextView walletAmountToAddTV;
            // Get references to your views here.
            public WalletFundsAddViewHolder(View view, Action<int> listener) : base(view)
            {
                walletAmountToAddTV = view.FindViewById<TextView>(Resource.Id.walletAmountToAddTV);
                // Only the amount text is clickable, not the whole cell.
                walletAmountToAddTV.Click += (sender, e) => listener(base.LayoutPosition);
            }
        }
    }
}
