/*
 * Shows a list of recipients in a RecyclerView, optionally followed by one extra "load more" row.
 * ItemCount and GetItemViewType decide which rows exist and which of them are recipient rows.
 * OnCreateViewHolder inflates the matching layout, and OnBindViewHolder fills in name and company
 * for recipient rows. The recipient list is shared state: SetItems replaces it, AddItems appends
 * to it and GetItems hands out the same list, and none of them notifies the RecyclerView, so
 * callers raise the change notification themselves. Taps on either kind of row reach ItemClick
 * with the row's layout position.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Model.NetworkModels;
using static Android.Support.V7.Widget.RecyclerView;
using static ZalmeRex.Droid.Source.Views.Adapters.CountrySpinnerAdapter;
using static ZalmeRex.Droid.Source.Views.Adapters.PackageItemRVAdapter;
using static ZalmeRex.Droid.Source.Views.Adapters.ReceiverItemRVAdapter;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class ContactRVAdapter : RecyclerView.Adapter
    {
        Android.Content.Context _context;
        List<GetRecipientResult> _recipients;
        /// <summary>
        /// When true, one loading row is appended after the last recipient; changing it through
        /// ShowoadMore does not notify the RecyclerView.
        /// </summary>
        bool _showoadMore;

        /// <summary>
        /// View type codes returned by GetItemViewType; OnCreateViewHolder matches them by the
        /// literal values 1 and 2, so both places must change together.
        /// </summary>
        private const int ViewTypeItem = 1;
        private const int ViewTypeLoading = 2;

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

        public ContactRVAdapter(Android.Content.Context context, List<GetRecipientResult> recipients, bool showoadMore) : base()
        {
            _context = context;
            _recipients = recipients;
            _showoadMore = showoadMore;
        }

        public override int ItemCount
        {
            get
            {
                // An empty list yields no rows at all, so the loading row stays hidden even when
                // _showoadMore is true.
                if (_recipients.Count <= 0)
                    return 0;

                // Example: 10 recipients with _showoadMore true gives 11 rows, and the last one is
                // at position 10.
                return _showoadMore ? _recipients.Count + 1 : _recipients.Count;
            }
        }

        public override int GetItemViewType(int position)
        {
            // Any position past the last recipient is the loading row; with 10 recipients,
            // position 10 maps to ViewTypeLoading.
            if (position >= _recipients.Count)
                return ViewTypeLoading;

            return ViewTypeItem;
        }

        public override void OnBindViewHolder(ViewHolder holder, int position)
        {
            switch (holder.ItemViewType)
            {
                case ViewTypeItem:
                    {
                        var itemHolder = (ContactsViewHolder)holder;
                        // The company value goes into the view whose name refers to an address.
                        itemHolder.contactAddressTV.Text = _recipients[position].company;
                        itemHolder.contactNameTV.Text = _recipients[position].name;
                        break;
                    }
                case ViewTypeLoading:
                    {
                        // The loading row has no per-position data to bind.
                        var itemHolder = (LoadingViewHolder)holder;
                        break;
                    }
            }
        }

        public override ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder vh = null;
            var inflater = LayoutInflater.From(parent.Context);

            switch (viewType)
            {
                case 1:
                    {
                        var ItemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_contact, parent, false);
                        ContactsViewHolder holder = new ContactsViewHolder(ItemView, OnClick);
                        vh = holder;
                        break;
                    }
                case 2:
                    {
                        var ItemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_loaditems, parent, false);
                        // The loading row shares OnClick, so a tap on it reports a position equal
                        // to the recipient count, which lets a listener tell it apart from a tap
                        // on a recipient.
                        vh = new LoadingViewHolder(ItemView, OnClick);
                        break;
                    }
            }
            return vh;
        }

        /// <summary>
        /// Keeps the caller's list reference rather than a copy, so later changes to that list show
        /// up in the adapter.
        /// </summary>
        public void SetItems(List<GetRecipientResult> items)
        {
            _recipients = items;
        }

        public void AddItems(List<GetRecipientResult> items)
        {
            // A null list is replaced with an empty one before appending.
            if (_recipients == null)
            {
                _recipients = new List<GetRecipientResult>();
            }

            _recipients.AddRange(items);
        }

        public List<GetRecipientResult> GetItems()
        {
            return _recipients;
        }

        /// <summary>
        /// Forwards a holder's tap to ItemClick subscribers; when there are none, the tap is
        /// ignored.
        /// </summary>
        void OnClick(int position)
        {
            if (ItemClick != null)
                ItemClick(this, position);
        }

        public class ContactsViewHolder : RecyclerView.ViewHolder
        {
            public CircleImageView contactProfileImgView;
            public TextView contactAddressTV;
            public TextView contactNameTV;

            public ContactsViewHolder(View view, Action<int> listener) : base(view)
            {
                contactProfileImgView = view.FindViewById<CircleImageView>(Resource.Id.contactProfileImgView);
                contactAddressTV = view.FindViewById<TextView>(Resource.Id.contactAddressTV);
                contactNameTV = view.FindViewById<TextView>(Resource.Id.contactNameTV);
                // LayoutPosition is read at tap time, not at construction, so the reported index
                // follows the row's current place in the list.
                view.Click += (object sender, EventArgs e) => listener(base.LayoutPosition);
            }
        }
        
        public class LoadingViewHolder : RecyclerView.ViewHolder
        {
            public TextView loadMoreTV;
            public LoadingViewHolder(View view, Action<int> listener) : base(view)
            {
                loadMoreTV = view.FindViewById<TextView>(Resource.Id.loadMoreTV);

                view.Click += (object sender, EventArgs e) => listener(base.LayoutPosition);
            }
        }
        
    }
}
