/*
 * Shows payment methods as selectable rows in a RecyclerView, with at most one selected at a time.
 * OnItemClick updates the selected position before raising ItemClick. OnBindViewHolder then draws
 * each row's icon, name, tick and colours from that selection. The selection is kept as positions,
 * not as the items themselves.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Support.V4.Content;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.SharedUtilities;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
	public class PaymentOptionsRVAdapter : RecyclerView.Adapter
	{
		Activity _activity;
		List<ListItemDTO> _items;
		List<int> _selectedItems;

		public List<int> SelectedItems
		{
			get
			{
				return _selectedItems;
			}

			set
			{
				_selectedItems = value;
			}
		}

		public event EventHandler<int> ItemClick;

		public PaymentOptionsRVAdapter(Activity activtiy, List<ListItemDTO> items)
		{
			_activity = activtiy;
			_items = items;
			_selectedItems = new List<int>();
		}

		public override int ItemCount
		{
			get
			{
				return _items.Count;
			}
		}

		public class PaymentOptionsViewHolder : RecyclerView.ViewHolder
		{
			public ImageView paymentTypeImgView;
			public TextView paymentTypeNameTV, rightTickImgTV;

			public PaymentOptionsViewHolder(View view, Action<int> itemClickListener) : base(view)
			{
				paymentTypeImgView = (ImageView)view.FindViewById(Resource.Id.paymentTypeImgView);
				paymentTypeNameTV = (TextView)view.FindViewById(Resource.Id.paymentTypeNameTV);
				rightTickImgTV = (TextView)view.FindViewById(Resource.Id.rightTickImgTV);

				view.Click += (sender, e) =>
				{
					itemClickListener(LayoutPosition);
				};
			}
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			PaymentOptionsViewHolder paymentOptionsViewHolder = (PaymentOptionsViewHolder)holder;
			paymentOptionsViewHolder.paymentTypeNameTV.Text = _items[position].Name;

			// The item's Value is parsed to an int and compared with PaymentType; only Card,
			// Paypal and OnlineBank set an icon.
			if (ApplicationUtility.ParserStringToInt(_items[position].Value) == (int)PaymentType.Card)
			{
				paymentOptionsViewHolder.paymentTypeImgView.SetImageResource(Resource.Drawable.card_payment);
			}
			else if (ApplicationUtility.ParserStringToInt(_items[position].Value) == (int)PaymentType.Paypal)
			{
				paymentOptionsViewHolder.paymentTypeImgView.SetImageResource(Resource.Drawable.paymentpaypal);
			}
			else if (ApplicationUtility.ParserStringToInt(_items[position].Value) == (int)PaymentType.OnlineBank)
			{
				paymentOptionsViewHolder.paymentTypeImgView.SetImageResource(Resource.Drawable.apple_pay);
			}

			// Selected rows get the selected background, a visible tick and white text. Other rows
			// get the unselected background, no tick and light_shark text, so both branches reset
			// every styled view on a recycled row.
			if (_selectedItems.Contains(position))
			{
				paymentOptionsViewHolder.ItemView.SetBackgroundResource(Resource.Drawable.paymentoptionselected);
				paymentOptionsViewHolder.rightTickImgTV.Visibility = ViewStates.Visible;

				paymentOptionsViewHolder.paymentTypeNameTV.SetTextColor(ContextCompat.GetColorStateList(_activity, Resource.Color.white));
			}
			else
			{
				paymentOptionsViewHolder.ItemView.SetBackgroundResource(Resource.Drawable.paymentoptionunselected);
				paymentOptionsViewHolder.rightTickImgTV.Visibility = ViewStates.Gone;

				paymentOptionsViewHolder.paymentTypeNameTV.SetTextColor(ContextCompat.GetColorStateList(_activity, Resource.Color.light_shark));
		    }
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var paymentOptionsView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.payment_options_item_layout, parent, false);
			PaymentOptionsViewHolder paymentOptionsViewHolder = new PaymentOptionsViewHolder(paymentOptionsView, OnItemClick);
			return paymentOptionsViewHolder;
		}

		/// <summary>
		/// Replaces the list reference only; selected positions are kept and nothing is notified.
		/// </summary>
		public void SetItems(List<ListItemDTO> items)
		{
			_items = items;
		}

		public List<ListItemDTO> GetItems()
		{
			return _items;
		}

		/// <summary>
		/// Works as a single-choice toggle: tapping the selected row clears the selection and any
		/// other row replaces it. For example, [2] then a tap on 4 gives [4], and a second tap on 4
		/// gives []. All rows are rebound before ItemClick fires, so handlers see the new
		/// SelectedItems.
		/// </summary>
		void OnItemClick(int position)
		{
			if (_selectedItems.Contains(position))
			{
				_selectedItems.Remove(position);
			}
			else
			{
                _selectedItems.Clear();
				_selectedItems.Add(position);
			}

			NotifyDataSetChanged();

			ItemClick?.Invoke(this, position);
		}
	}
}
