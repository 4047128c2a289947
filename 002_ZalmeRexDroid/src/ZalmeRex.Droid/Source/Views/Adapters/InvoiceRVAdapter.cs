/*
 * Feeds a swipeable invoice list into a RecyclerView that mixes group header rows, invoice rows
 * and an optional load-more row at the end. GetItemViewType picks the row kind from the item, or
 * from a position past the end of the list. OnCreateViewHolder inflates the matching layout and
 * wires its clicks back into the adapter, and OnBindViewHolder fills the row from the invoice and
 * the view model. Clicks leave as ItemClick, ViewInvoiceBtnClick, PayNowBtnClick and
 * RightTickBtnClick events carrying the row position. Tick taps also update the position-based
 * selection, and swipes update SwipeOpenItemPosition. The item list is held by reference and
 * changed through SetItems, AddItems and RemoveAllItems.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using AndroidSwipeLayout;
using AndroidSwipeLayout.Adapters;
using AndroidSwipeLayout.Implements;
using System;
using System.Collections.Generic;
using ZalmeRex.Model.Utility;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
	public class InvoiceRVAdapter : RecyclerSwipeAdapter
	{
		/// <summary>
		/// View type of the extra load-more row; 0 and 1 are the group and invoice types that the
		/// switches below expect from GetInvoiceItemType.
		/// </summary>
		const int ViewTypeLoading = 2;

		Context _context;
		List<InvoiceItem> _items;
		bool _showoadMore;
		/// <summary>
		/// Ticked rows are stored as positions in _items, not as invoices. SetItems and AddItems
		/// leave them unchanged, and turning selection mode off empties them.
		/// </summary>
		List<int> _selectedItems;
		InvoiceViewModel _invoiceViewModel;
		bool _isSelectionModeOn;

		string _invoiceSelectedStatusOption;

		/// <summary>
		/// Position of the row whose swipe actions are showing, or -1 when none; OnSwipeOpen sets
		/// it and OnSwipeClose resets it when the swipe layout is tapped.
		/// </summary>
		int _swipeOpenItemPosition = -1;
		public int SwipeOpenItemPosition
		{
			get
			{
				return _swipeOpenItemPosition;
			}

			set
			{
				_swipeOpenItemPosition = value;
			}
		}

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

		public bool ShowoadMore
		{
			get
			{
				return _showoadMore;
			}

			set
			{
				_showoadMore = value;
			}
		}

		public event EventHandler<int> ItemClick;
		public event EventHandler<int> ViewInvoiceBtnClick;
		public event EventHandler<int> PayNowBtnClick;
		public event EventHandler<int> RightTickBtnClick;

		public bool IsSelectionModeOn
		{
			get
			{
				return _isSelectionModeOn;
			}

			// Turning selection mode off also forgets every ticked position, so switching it back
			// on starts with no ticks; nothing is notified here, so rows redraw only when the
			// caller notifies the RecyclerView.
			set
			{
				_isSelectionModeOn = value;

				if (!_isSelectionModeOn && _selectedItems != null)
				{
					_selectedItems.Clear();
				}
			}
		}

		/// <summary>
		/// items is kept by reference, so later Clear or AddRange calls here change the caller's
		/// list too. Selection mode is set on the field, not through the property, and the
		/// selection starts empty.
		/// </summary>
		public InvoiceRVAdapter(Context context, List<InvoiceItem> items, string invoiceSelectedStatusOption, bool showoadMore, bool isSelectionModeOn, InvoiceViewModel invoiceViewModel)
		{
			_context = context;
			_items = items;
			_invoiceSelectedStatusOption = invoiceSelectedStatusOption;
			_showoadMore = showoadMore;
			_isSelectionModeOn = isSelectionModeOn;
			_selectedItems = new List<int>();
			_invoiceViewModel = invoiceViewModel;
		}

		public override int ItemCount
		{
			get
			{
				// The load-more row is counted only when there is at least one item. With 10 items
				// and _showoadMore true the count is 11 and position 10 is the loading row, but
				// with 0 items the count stays 0 whatever _showoadMore is.
				return _items.Count <= 0 ? 0 : !_showoadMore ? _items.Count : _items.Count + 1;
			}
		}

		public class InvoiceGeneralItemViewHolder : RecyclerView.ViewHolder
		{
			public SwipeLayout swipeLayout;
			public LinearLayout itemActionViewsContainer;
			public RelativeLayout viewInvoiceActionViewContainer;
			public RelativeLayout payNowActionViewContainer;
			public LinearLayout itemInfoViewsContainer;
			public TextView dateValueTV, invoiceNumberTV, shipmentLabelTV, invoiceAmountTypeOneTV, invoiceAmountTypeTwoTV, rightTickImgTV;

			/// <summary>
			/// Each click handler reports LayoutPosition at the moment of the click, so one holder
			/// serves whichever row it is bound to after recycling.
			/// </summary>
			public InvoiceGeneralItemViewHolder(View itemView,
				Action<int> itemClickAction,
				Action<int> viewInvoiceBtnClickAction,
				Action<int> payNowBtnClickAction,
				Action<int> onRightTickImgTVClickAction,
				Action<int> onSwipeOpenAction,
				Action<int> onSwipeCloseAction) : base(itemView)
			{
				swipeLayout = itemView.FindViewById<SwipeLayout>(Resource.Id.swipeLayout);
				itemActionViewsContainer = itemView.FindViewById<LinearLayout>(Resource.Id.itemActionViewsContainer);
				viewInvoiceActionViewContainer = itemView.FindViewById<RelativeLayout>(Resource.Id.viewInvoiceActionViewContainer);
				payNowActionViewContainer = itemView.FindViewById<RelativeLayout>(Resource.Id.payNowActionViewContainer);
				itemInfoViewsContainer = itemView.FindViewById<LinearLayout>(Resource.Id.itemInfoViewsContainer);
				dateValueTV = itemView.FindViewById<TextView>(Resource.Id.dateValueTV);
				invoiceNumberTV = itemView.FindViewById<TextView>(Resource.Id.invoiceNumberTV);
				shipmentLabelTV = itemView.FindViewById<TextView>(Resource.Id.shipmentLabelTV);
				invoiceAmountTypeOneTV = itemView.FindViewById<TextView>(Resource.Id.invoiceAmountTypeOneTV);
				invoiceAmountTypeTwoTV = itemView.FindViewById<TextView>(Resource.Id.invoiceAmountTypeTwoTV);
				rightTickImgTV = itemView.FindViewById<TextView>(Resource.Id.rightTickImgTV);

				itemInfoViewsContainer.Click += (sender, e) =>
				{
					itemClickAction(LayoutPosition);
				};

				viewInvoiceActionViewContainer.Click += (sender, e) =>
				{
					viewInvoiceBtnClickAction(LayoutPosition);
				};

				payNowActionViewContainer.Click += (sender, e) =>
				{
					payNowBtnClickAction(LayoutPosition);
				};

				rightTickImgTV.Click += (sender, e) =>
				{
					onRightTickImgTVClickAction(LayoutPosition);
				};

				// PullOut makes the action views slide in beside the row contents instead of lying
				// beneath them.
				swipeLayout.SetShowMode(SwipeLayout.ShowMode.PullOut);

				swipeLayout.Opened += (sender, e) =>
				{
					onSwipeOpenAction(LayoutPosition);
				};

				swipeLayout.DoubleClick += (sender, e) =>
				{

				};

				// A tap on the swipe layout itself counts as closing it and clears the stored open
				// position.
				swipeLayout.Click += (sender, e) =>
				{
					onSwipeCloseAction(LayoutPosition);
				};
			}
		}

		public class InvoiceGroupItemViewHolder : RecyclerView.ViewHolder
		{
			public TextView groupNameTV;

			public InvoiceGroupItemViewHolder(View view) : base(view)
			{
				groupNameTV = (TextView)view.FindViewById(Resource.Id.groupNameTV);
			}
		}

		public class LoadingViewHolder : RecyclerView.ViewHolder
		{
			public TextView loadMoreTV;

			public LoadingViewHolder(View view, Action<int> listener) : base(view)
			{
				loadMoreTV = (TextView)view.FindViewById(Resource.Id.loadMoreTV);

				view.Click += (sender, e) =>
				{
					listener(LayoutPosition);
				};
			}
		}

		/// <summary>
		/// Tells the swipe library which view id inside a row is the SwipeLayout it manages; the id
		/// is the same for every position.
		/// </summary>
		public override int GetSwipeLayoutResourceId(int position)
		{
			return Resource.Id.swipeLayout;
		}

		public override int GetItemViewType(int position)
		{
			// Positions at or past the end of _items can only be the load-more row, so the item
			// list is not indexed for them.
			return position >= _items.Count ? ViewTypeLoading : _items[position].GetInvoiceItemType();
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			// The holder's view type is the one GetItemViewType gave for this position, so each
			// cast below fits the holder that OnCreateViewHolder built.
			switch (holder.ItemViewType)
			{
				case 0:
					{
						InvoiceGroupItemViewHolder viewHolder = (InvoiceGroupItemViewHolder)holder;
						viewHolder.groupNameTV.Text = ((InvoiceGroupItem)_items[position]).ItemGroupName;
					}
					break;

				case 1:
					{
						InvoiceGeneralItemViewHolder viewHolder = (InvoiceGeneralItemViewHolder)holder;

						InvoiceGeneralItem invoice = ((InvoiceGeneralItem)_items[position]);
						viewHolder.invoiceNumberTV.Text = invoice.ExportedCustomerInvoice.document_number;

						// More than one shipment uses the plural label, and 1 and 0 both use the
						// singular one; for example, total_shipments 3 gives the plural label
						// followed by ": 3".
						if (invoice.ExportedCustomerInvoice.total_shipments > 1)
						{
							viewHolder.shipmentLabelTV.Text = $"{ZalmeRexStringResource.ShipmentsLabel}: {invoice.ExportedCustomerInvoice.total_shipments}";
						}
						else
						{
							viewHolder.shipmentLabelTV.Text = $"{ZalmeRexStringResource.ShipmentLabel}: {invoice.ExportedCustomerInvoice.total_shipments}";
						}

						// A missing VAT or total counts as 0, so the sums below always have a
						// value.
						decimal invoiceAdjustedBilledVat = invoice.ExportedCustomerInvoice.adjusted_billed_vat != null ? invoice.ExportedCustomerInvoice.adjusted_billed_vat.Value : 0;
						decimal invoiceAdjustedBilledTotal = invoice.ExportedCustomerInvoice.adjusted_billed_total != null ? invoice.ExportedCustomerInvoice.adjusted_billed_total.Value : 0;

						// Both amounts show magnitudes: the first is the total alone and the
						// second adds VAT. For example, total -100.50 and VAT -20.10 give 100.50
						// and 120.60, formatted by decimal.ToString in the current culture and
						// prefixed with the preferred currency symbol.
						string firstAmount = Math.Abs(invoiceAdjustedBilledTotal).ToString();
						string secondAmount = (Math.Abs(invoiceAdjustedBilledTotal) + Math.Abs(invoiceAdjustedBilledVat)).ToString();

						viewHolder.invoiceAmountTypeOneTV.Text = $"{_invoiceViewModel.GetCurrencySymbolFromPreference()}{firstAmount}";
						viewHolder.invoiceAmountTypeTwoTV.Text = $"{_invoiceViewModel.GetCurrencySymbolFromPreference()}{secondAmount}";

						// Shows the first date present in the order settlement, due date, invoice
						// date, formatted for the preferred culture, and an empty string when none
						// is set.
						if (invoice.ExportedCustomerInvoice.settlement_date != null)
						{
							viewHolder.dateValueTV.Text = ApplicationUtility.GetDateTime(invoice.ExportedCustomerInvoice.settlement_date.Value, ApplicationUtility.GetDateFormatAccordingToCulture(_invoiceViewModel.GetCultureCodeFromPreference()));
						}
						else if (invoice.ExportedCustomerInvoice.invoice_due_date != null)
						{ 
							viewHolder.dateValueTV.Text = ApplicationUtility.GetDateTime(invoice.ExportedCustomerInvoice.invoice_due_date.Value, ApplicationUtility.GetDateFormatAccordingToCulture(_invoiceViewModel.GetCultureCodeFromPreference()));
						}
						else if (invoice.ExportedCustomerInvoice.invoice_date != null)
						{
							viewHolder.dateValueTV.Text = ApplicationUtility.GetDateTime(invoice.ExportedCustomerInvoice.invoice_date.Value, ApplicationUtility.GetDateFormatAccordingToCulture(_invoiceViewModel.GetCultureCodeFromPreference()));
						}
						else
						{
							viewHolder.dateValueTV.Text = "";
						}

						// Opening and then closing leaves a reused row shut and in pull-out mode,
						// so it does not keep the swipe state of the row it showed before.
						viewHolder.swipeLayout.Open(SwipeLayout.DragEdge.Right);
						viewHolder.swipeLayout.Close();
						viewHolder.swipeLayout.SetShowMode(SwipeLayout.ShowMode.PullOut);

						// The tick box appears only in selection mode and only for invoices the
						// view model allows to be paid; its image shows whether this position is
						// in _selectedItems.
						if (_isSelectionModeOn && _invoiceViewModel.ShouldAllowSelectInvoiceForPayment(invoice.ExportedCustomerInvoice))
						{
							viewHolder.rightTickImgTV.Visibility = ViewStates.Visible;

							if (_selectedItems.Contains(position))
							{
								viewHolder.rightTickImgTV.SetBackgroundResource(Resource.Drawable.blue_tick);
							}
							else
							{
								viewHolder.rightTickImgTV.SetBackgroundResource(Resource.Drawable.empty_checkbox);
							}
						}
						else
						{
							viewHolder.rightTickImgTV.Visibility = ViewStates.Gone;
						}

						((SwipeItemMangerImpl)MItemManager).BindView(viewHolder.ItemView, position);

						// Pay now is offered only when the invoice may be paid and the view model
						// allows the pay button for the current country.
						viewHolder.payNowActionViewContainer.Visibility = _invoiceViewModel.ShouldAllowSelectInvoiceForPayment(invoice.ExportedCustomerInvoice) && _invoiceViewModel.ShouldShowPayButtonBasedOnLocalisationCurrentCountry() ? ViewStates.Visible : ViewStates.Gone;
					}
					break;

				case 2:
					LoadingViewHolder loadingViewHolder = (LoadingViewHolder)holder;
					break;
			}
		}


		/// <summary>
		/// Builds the holder for a view type and hands it the adapter's private callbacks, so its
		/// clicks come back here. The loading row reuses OnItemClick, so ItemClick also fires for
		/// it with a position equal to the item count.
		/// </summary>
		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			RecyclerView.ViewHolder viewHolder = null;

			LayoutInflater layoutInflater = LayoutInflater.From(parent.Context);

			switch (viewType)
			{
				case 0:
					View invoiceGroupItemView = layoutInflater.Inflate(Resource.Layout.invoice_group_item_layout, parent, false);
					viewHolder = new InvoiceGroupItemViewHolder(invoiceGroupItemView);
					break;

				case 1:
					View invoiceGeneralItemView = layoutInflater.Inflate(Resource.Layout.invoice_general_item_layout, parent, false);
					viewHolder = new InvoiceGeneralItemViewHolder(invoiceGeneralItemView, OnItemClick, OnViewInvoiceBtnClick, OnPayNowBtnClick, OnRightTickImgTVClick, OnSwipeOpen, OnSwipeClose);
					break;

				case 2:
					var invoiceLoadingView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.loading_layout, parent, false);
					viewHolder = new LoadingViewHolder(invoiceLoadingView, OnItemClick);
					break;
			}

			return viewHolder;
		}

		public List<InvoiceItem> GetItems()
		{
			return _items;
		}

		/// <summary>
		/// Replaces the list reference without notifying the RecyclerView or clearing ticked
		/// positions; the caller must notify for the change to show.
		/// </summary>
		public void SetItems(List<InvoiceItem> items, string invoiceSelectedStatusOption)
		{
			_items = items;
			_invoiceSelectedStatusOption = invoiceSelectedStatusOption;
		}

		/// <summary>
		/// Appends to the held list, creating it first if none exists; like SetItems, it does not
		/// notify.
		/// </summary>
		public void AddItems(List<InvoiceItem> items)
		{
			if (_items == null)
			{
				_items = new List<InvoiceItem>();
			}

			_items.AddRange(items);
		}

		/// <summary>
		/// Empties the held list in place, which also empties the list the caller passed in.
		/// </summary>
		public void RemoveAllItems()
		{
			if (_items != null)
			{
				_items.Clear();
			}
		}

		void OnItemClick(int position)
		{
			ItemClick?.Invoke(this, position);
		}

		void OnViewInvoiceBtnClick(int position)
		{
			ViewInvoiceBtnClick?.Invoke(this, position);
		}

		void OnPayNowBtnClick(int position)
		{
			PayNowBtnClick?.Invoke(this, position);
		}

		/// <summary>
		/// Toggles the tick for this position and rebinds every row so the tick images redraw. Only
		/// then is RightTickBtnClick raised, so handlers already see the updated SelectedItems.
		/// </summary>
		void OnRightTickImgTVClick(int position)
		{
			if (_selectedItems.Contains(position))
			{
				_selectedItems.Remove(position);
			}
			else
			{
				_selectedItems.Add(position);
			}

			NotifyDataSetChanged();

			RightTickBtnClick?.Invoke(this, position);
		}

		void OnSwipeOpen(int position)
		{
			_swipeOpenItemPosition = position;
		}

		void OnSwipeClose(int position)
		{
			_swipeOpenItemPosition = -1;
		}
	}
}
