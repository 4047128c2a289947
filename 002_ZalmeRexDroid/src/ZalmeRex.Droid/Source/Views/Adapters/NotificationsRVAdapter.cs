/*
 * Lists chat notifications in a RecyclerView as group header rows, sender message rows and an
 * optional load-more row at the end. GetItemViewType takes the type from each ChatItem, or type 3
 * for the position past the end. OnCreateViewHolder builds the matching holder and routes its taps
 * to adapter callbacks, and OnBindViewHolder fills the row from the item and ChatViewModel. Header
 * taps become MarkAsReadClick and ClearAllClick, while message and load-more taps both become
 * ItemClick; each carries the row position. The list is held by reference and replaced, extended
 * or emptied through SetItems, AddItems and RemoveAllItems, none of which notify the RecyclerView.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Request;
using System;
using System.Collections.Generic;
using Java.Lang;
using ZalmeRex.Model.Utility;
using ZalmeRex.ViewModels;
using DortaRen.Admin;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
	public class NotificationsRVAdapter : RecyclerView.Adapter
	{
		/// <summary>
		/// Type of the load-more row; headers are type 0 and message rows type 2, as the switches
		/// below expect from GetChatItemType.
		/// </summary>
		const int ViewTypeLoading = 3;

		Context _context;
		List<ChatItem> _items;
		ChatViewModel _chatViewModel;
		bool _showoadMore;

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
		public event EventHandler<int> MarkAsReadClick;
		public event EventHandler<int> ClearAllClick;

		public NotificationsRVAdapter(Context context,
									  List<ChatItem> items,
									  ChatViewModel chatViewModel,
									  bool showoadMore)
		{
			_context = context;
			_items = items;
			_chatViewModel = chatViewModel;
			_showoadMore = showoadMore;
		}

		public override int ItemCount
		{
			get
			{
				// Counts the load-more row only when there are items: 5 items with _showoadMore
				// true give 6, and position 5 is the loading row; an empty list gives 0.
				return _items.Count <= 0 ? 0 : !_showoadMore ? _items.Count : _items.Count + 1;
			}
		}

		public class NotificationGeneralItemViewHolder : RecyclerView.ViewHolder
		{
			public ImageView profileImgView;
			public TextView nameTV, notificationMsgTV, timeTV;

			public NotificationGeneralItemViewHolder(View view, Action<int> itemClickListener) : base(view)
			{
				profileImgView = (ImageView)view.FindViewById(Resource.Id.profileImgView);
				nameTV = (TextView)view.FindViewById(Resource.Id.nameTV);
				notificationMsgTV = (TextView)view.FindViewById(Resource.Id.notificationMsgTV);
				timeTV = (TextView)view.FindViewById(Resource.Id.timeTV);

				view.Click += (sender, e) =>
				{
					itemClickListener(LayoutPosition);
				};
			}
		}

		public class NotificationGroupItemViewHolder : RecyclerView.ViewHolder
		{
			public TextView groupNameTV, markAllAsReadTV, clearAll;
			public View emptyView;

			/// <summary>
			/// Both header links report the header's own LayoutPosition, so handlers can tell which
			/// group was tapped.
			/// </summary>
			public NotificationGroupItemViewHolder(View view, Action<int> markAsReadClickListener, Action<int> clearAllClickListener) : base(view)
			{
				groupNameTV = (TextView)view.FindViewById(Resource.Id.groupNameTV);
				markAllAsReadTV = (TextView)view.FindViewById(Resource.Id.markAllAsReadTV);
				clearAll = (TextView)view.FindViewById(Resource.Id.clearAll); 
				emptyView = view.FindViewById(Resource.Id.emptyView);

				markAllAsReadTV.Click += (sender, e) =>
				{
					markAsReadClickListener(LayoutPosition);
				};

				clearAll.Click += (sender, e) =>
				{
					clearAllClickListener(LayoutPosition);
				};
			}
		}

		public class LoadingViewHolder : RecyclerView.ViewHolder
		{
			public TextView loadMoreTV;

			public LoadingViewHolder(View view, Action<int> itemClickListener) : base(view)
			{
				loadMoreTV = (TextView)view.FindViewById(Resource.Id.loadMoreTV);

				view.Click += (sender, e) =>
				{
					itemClickListener(LayoutPosition);
				};
			}
		}

		public override int GetItemViewType(int position)
		{
			return position >= _items.Count ? ViewTypeLoading : _items[position].GetChatItemType();
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{

			switch (holder.ItemViewType)
			{
				case 0:
					NotificationGroupItemViewHolder groupItemViewHolder = (NotificationGroupItemViewHolder)holder;
					groupItemViewHolder.groupNameTV.Text = ((ChatGroupItem)_items[position]).ItemGroupName;
					// The spacer above a header is hidden only for the header at position 0, so
					// the first group sits at the top with no gap.
					groupItemViewHolder.emptyView.Visibility = position == 0 ? ViewStates.Gone : ViewStates.Visible;
					break;

				case 2:
					ChatSenderItem chatSenderItem = ((ChatSenderItem)_items[position]);
					NotificationGeneralItemViewHolder generalViewHolder = (NotificationGeneralItemViewHolder)holder;

					// With a picture URL, Glide loads it and shows the defaultuser image while
					// loading and on failure; without one, the defaultuserfeedback image is set
					// instead.
					if (!string.IsNullOrEmpty(chatSenderItem.TicketNote.ProfilePicURL))
					{
						Glide.With(_context)
							.Load(chatSenderItem.TicketNote.ProfilePicURL)
							.Apply(RequestOptions.PlaceholderOf(Resource.Drawable.defaultuser).Error(Resource.Drawable.defaultuser))
							.Into(generalViewHolder.profileImgView);
					}
					else
					{
						generalViewHolder.profileImgView.SetImageResource(Resource.Drawable.defaultuserfeedback);
					}

					// The name falls back from SenderName to ChatUserRefId to the labelNameYou
					// string resource, skipping each value that is null or empty.
					generalViewHolder.nameTV.Text = !string.IsNullOrEmpty(chatSenderItem.TicketNote.SenderName) ? chatSenderItem.TicketNote.SenderName : !string.IsNullOrEmpty(chatSenderItem.TicketNote.ChatUserRefId) ? chatSenderItem.TicketNote.ChatUserRefId : _context.Resources.GetString(Resource.String.labelNameYou);

					var timeValue = _chatViewModel.ConstructTicketNotificationDayTimeText(chatSenderItem.TicketNote.dateValue);
					generalViewHolder.timeTV.Text = timeValue;
					// The message text is preferred; an empty or null message shows the subject
					// instead.
					generalViewHolder.notificationMsgTV.Text = !string.IsNullOrEmpty(chatSenderItem.TicketNote.Message) ? chatSenderItem.TicketNote.Message : chatSenderItem.TicketNote.Subject;

					// Notifications that are read but not yet cleared get the alabaster background
					// and every other status gets white; because both branches set it, a recycled
					// row never keeps the wrong colour.
					if (chatSenderItem.TicketNote.NotificationStatus == NotificationStatus.ReadButNotYetCleared)
					{
						generalViewHolder.ItemView.SetBackgroundResource(Resource.Color.alabaster);
					}
					else
					{
						generalViewHolder.ItemView.SetBackgroundResource(Resource.Color.white);
					}
					break;

				case 3:
					LoadingViewHolder loadingViewHolder = (LoadingViewHolder)holder;
					break;
			}
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			RecyclerView.ViewHolder viewHolder = null;

			LayoutInflater layoutInflater = LayoutInflater.From(parent.Context);

			switch (viewType)
			{
				case 0:
					View groupView = layoutInflater.Inflate(Resource.Layout.notifications_group_item_layout, parent, false);
					viewHolder = new NotificationGroupItemViewHolder(groupView, OnMarkAsReadClick, OnClearAllClick);
					break;

				case 2:
					View contentView = layoutInflater.Inflate(Resource.Layout.notifications_item_layout, parent, false);
					viewHolder = new NotificationGeneralItemViewHolder(contentView, OnItemClick);
					break;

				case 3:
					var loadingView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.loading_layout, parent, false);
					// The loading row shares OnItemClick, so ItemClick fires for it with a
					// position equal to the item count; handlers must tell it apart from a message
					// row.
					viewHolder = new LoadingViewHolder(loadingView, OnItemClick);
					break;
			}

			return viewHolder;
		}

		public List<ChatItem> GetItems()
		{
			return _items;
		}

		public void SetItems(List<ChatItem> items)
		{
			_items = items;
		}

		/// <summary>
		/// Creates the list if none is held, then appends; there is no notify call.
		/// </summary>
		public void AddItems(List<ChatItem> items)
		{
			if (_items == null)
			{
				_items = new List<ChatItem>();
			}

			_items.AddRange(items);
		}

		public void RemoveAllItems()
		{
			if(_items != null)
			{
				_items.Clear();
			}
		}

		void OnItemClick(int position)
		{
			ItemClick?.Invoke(this, position);
		}

		void OnMarkAsReadClick(int position)
		{
			MarkAsReadClick?.Invoke(this, position);
		}

		void OnClearAllClick(int position)
		{
			ClearAllClick?.Invoke(this, position);
		}
	}
}
