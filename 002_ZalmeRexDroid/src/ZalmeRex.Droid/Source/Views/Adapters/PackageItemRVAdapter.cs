using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    /// <summary>
    /// The packages of a shipment as rows: quantity and dimensions, then weight. ContactRVAdapter imports it
    /// statically; no screen shows it itself
    /// </summary>
    public class PackageItemRVAdapter : RecyclerView.Adapter
    {
        #region Fields

        Android.Content.Context _context;
        List<PackageDetailDTO> _packages;

        #endregion

        #region Constructors

        public PackageItemRVAdapter(Android.Content.Context context, List<PackageDetailDTO> packages)
        {
            _context = context;
            _packages = packages ?? new List<PackageDetailDTO>();
        }

        #endregion

        #region Adapter

        public override int ItemCount
        {
            get
            {
                return _packages.Count;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var itemHolder = (PackageItemViewHolder)holder;
            var package = _packages[position];
            itemHolder.packageDimensionsTV.Text = package.Quantity + " x " + package.Length + " x " + package.Width + " x " + package.Height + " " + package.DimensionUnit;
            itemHolder.packageWeightTV.Text = package.Weight + " " + package.WeightUnit;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PriceComponentInfoTaxesItemRVLayout, parent, false);
            return new PackageItemViewHolder(itemView);
        }

        #endregion

        #region Items

        public void SetItems(List<PackageDetailDTO> items)
        {
            _packages = items ?? new List<PackageDetailDTO>();
        }

        public List<PackageDetailDTO> GetItems()
        {
            return _packages;
        }

        #endregion

        #region View Holders

        public class PackageItemViewHolder : RecyclerView.ViewHolder
        {
            public TextView packageDimensionsTV;
            public TextView packageWeightTV;

            public PackageItemViewHolder(View view) : base(view)
            {
                packageDimensionsTV = view.FindViewById<TextView>(Resource.Id.chargeNameTV);
                packageWeightTV = view.FindViewById<TextView>(Resource.Id.chargeValueTV);
            }
        }

        #endregion
    }
}
