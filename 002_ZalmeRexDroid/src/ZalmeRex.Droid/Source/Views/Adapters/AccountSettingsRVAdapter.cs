/*
 * Shows a list of key/ListItemDTO pairs as rows and reports row taps. OnBindViewHolder puts each
 * pair's key, name and value into the row's text views. It shows the right arrow only for
 * positions in the list given to the constructor. OnCreateViewHolder passes OnClick to each
 * holder, so a tap on a row raises ItemClick with that row's position.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class AccountSettingsRVAdapter : RecyclerView.Adapter
    {
        #region Fields: Private

        private Context _context;
        /// <summary>
        /// Each row's text comes from this list, read by index. ItemCount is its Count, so it must
        /// not be null when the RecyclerView asks for items.
        /// </summary>
        private List<KeyValuePair<string,ListItemDTO>> _items;
        /// <summary>
        /// Positions whose arrow is shown. OnBindViewHolder reads this field, which is set only by
        /// the constructor.
        /// </summary>
        private List<int> _allowedUpdateItemsPosition;
        #endregion

        #region Properties: Public

        /// <summary>
        /// A separate list from the field above; OnBindViewHolder never reads it.
        /// </summary>
        public List<int> AllowedUpdateItemsPosition { get; set; }

        #endregion

        #region Constructors: Public

        public AccountSettingsRVAdapter(Context context, List<KeyValuePair<string, ListItemDTO>> items, List<int> allowedUpdateItemsPosition)
        {
            _context = context;
            _items = items;
            _allowedUpdateItemsPosition = allowedUpdateItemsPosition;
        }

        #endregion

        #region Public: Overrides

        public override int ItemCount => _items.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var accountSettingsViewHolder = (AccountSettingsViewHolder)holder;

            accountSettingsViewHolder.accountSettingTypeImgTV.Text = _items[position].Key;
            accountSettingsViewHolder.accountSettingTypeNameTV.Text = _items[position].Value.Name;
            accountSettingsViewHolder.accountSettingTypeValueTV.Text = _items[position].Value.Value;
            // Invisible rather than Gone keeps the arrow's space, so value text lines up on rows
            // with and without an arrow.
            accountSettingsViewHolder.rightArrowImgTV.Visibility = _allowedUpdateItemsPosition.Contains(position) ? ViewStates.Visible : ViewStates.Invisible;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.account_settings_item, parent, false);
            // The holder gets OnClick rather than the event itself, so every holder goes through
            // the one ItemClick raised by this adapter.
            var viewHolder = new AccountSettingsViewHolder(itemView,OnClick);
            return viewHolder;
        }

        #endregion

        #region Public: Methods

        public void SetItems(List<KeyValuePair<string, ListItemDTO>> items)
        {
            // Only the reference is replaced; nothing is notified here, so the list on screen
            // changes only after the caller notifies the RecyclerView.
            _items = items;
        }

        public List<KeyValuePair<string, ListItemDTO>> GetItems()
        {
            return _items;
        }

        #endregion

        #region Events: Public 

        public event EventHandler<int> ItemClick;

        #endregion

        #region Events : Private
        void OnClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        #endregion

        public class AccountSettingsViewHolder : RecyclerView.ViewHolder
        {
            public TextView accountSettingTypeImgTV;
            public TextView accountSettingTypeNameTV;
            public TextView accountSettingTypeValueTV;
            public TextView rightArrowImgTV;

            public AccountSettingsViewHolder(View view, Action<int> listener) : base(view)
            {
                accountSettingTypeImgTV = view.FindViewById<TextView>(Resource.Id.accountSettingTypeImgTV);
                accountSettingTypeNameTV = view.FindViewById<TextView>(Resource.Id.accountSettingTypeNameTV);
                accountSettingTypeValueTV = view.FindViewById<TextView>(Resource.Id.accountSettingTypeValueTV);
                rightArrowImgTV = view.FindViewById<TextView>(Resource.Id.rightArrowImgTV);

                // LayoutPosition is read when the tap happens, not when the holder is created, so
                // a recycled holder reports the row it currently shows.
                view.Click += (sender, e) => listener(base.LayoutPosition);
            }
        }
    }
}
