/*
 * Shows a plain list of option strings in a RecyclerView, one text row each, and reports a tapped
 * row through ItemClick with its position. Each holder reads LayoutPosition when clicked, so
 * recycled rows report the row they currently show.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
	public class MoreOptionsRVAdapter : RecyclerView.Adapter
	{
		Context _context;
		List<string> _items;

		public event EventHandler<int> ItemClick;

		public MoreOptionsRVAdapter(Context context, List<string> items)
		{
			_context = context;
			_items = items;
		}

		public override int ItemCount
		{
			get
			{
				// There are no extra rows: the count is exactly the length of the string list.
				return _items.Count;
			}
		}

		public class MoreOptionsViewHolder : RecyclerView.ViewHolder
		{
			public TextView optionNameTV;

			public MoreOptionsViewHolder(View view, Action<int> listener) : base(view)
			{
				optionNameTV = (TextView)view.FindViewById(Resource.Id.optionNameTV);

				view.Click += (sender, e) =>
				{
					listener(LayoutPosition);
				};
			}
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			MoreOptionsViewHolder moreOptionsViewHolder = (MoreOptionsViewHolder)holder;
			moreOptionsViewHolder.optionNameTV.Text = _items[position];
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var moreOptionsView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.more_options_item_layout, parent, false);
			MoreOptionsViewHolder moreOptionsViewHolder = new MoreOptionsViewHolder(moreOptionsView, OnClick);
			return moreOptionsViewHolder;
		}

		/// <summary>
		/// Swaps the list reference only; the caller must notify the RecyclerView for the new
		/// strings to appear.
		/// </summary>
		public void SetItems(List<string> items)
		{
			_items = items;
		}

		public List<string> GetItems()
		{
			return _items;
		}

		void OnClick(int position)
		{
			ItemClick?.Invoke(this, position);
		}
	}
}
