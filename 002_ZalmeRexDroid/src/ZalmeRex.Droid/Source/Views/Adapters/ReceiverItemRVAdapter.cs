using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalmeRex.Model.NetworkModels;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    /// <summary>
    /// Receivers (address book recipients) as rows of their name and their address. ContactRVAdapter, the address
    /// book list that grew out of it, imports it statically; no screen shows it itself
    /// </summary>
    public class ReceiverItemRVAdapter : RecyclerView.Adapter
    {
        #region Fields

        Android.Content.Context _context;
        List<GetRecipientResult> _receivers;

        public event EventHandler<int> ItemClick;

        #endregion

        #region Constructors

        public ReceiverItemRVAdapter(Android.Content.Context context, List<GetRecipientResult> receivers)
        {
            _context = context;
            _receivers = receivers ?? new List<GetRecipientResult>();
        }

        #endregion

        #region Adapter

        public override int ItemCount
        {
            get
            {
                return _receivers.Count;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var itemHolder = (ReceiverItemViewHolder)holder;
            itemHolder.receiverNameTV.Text = _receivers[position].name;
            itemHolder.receiverAddressTV.Text = string.Join(", ", new[] { _receivers[position].company, _receivers[position].address1, _receivers[position].city, _receivers[position].postalcode }
                .Where(part => !string.IsNullOrEmpty(part)));
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_contact, parent, false);
            return new ReceiverItemViewHolder(itemView, OnClick);
        }

        #endregion

        #region Items

        public void SetItems(List<GetRecipientResult> items)
        {
            _receivers = items ?? new List<GetRecipientResult>();
        }

        public List<GetRecipientResult> GetItems()
        {
            return _receivers;
        }

        void OnClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }

        #endregion

        #region View Holders

        public class ReceiverItemViewHolder : RecyclerView.ViewHolder
        {
            public TextView receiverNameTV;
            public TextView receiverAddressTV;

            public ReceiverItemViewHolder(View view, Action<int> listener) : base(view)
            {
                receiverNameTV = view.FindViewById<TextView>(Resource.Id.contactNameTV);
                receiverAddressTV = view.FindViewById<TextView>(Resource.Id.contactAddressTV);
                view.Click += (object sender, EventArgs e) => listener(base.LayoutPosition);
            }
        }

        #endregion
    }
}
