/*
 * Supplies country rows, each with a name and a flag drawable, to a spinner-style list, using one
 * layout for the closed view and another for the dropdown. GetView and GetDropDownView run the
 * same steps: reuse or inflate a row, set the name, then resolve a drawable from the name that
 * ApplicationUtility builds for the country. The count and the indexer read the list passed to the
 * constructor.
 */
using static Android.App.ActionBar;
using Android.Widget;
using Android.Views;
using System.Collections.Generic;
using ZalmeRex.Model.Customer.Shared;
using Android.Content;
using ZalmeRex.SharedUtilities;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class CountrySpinnerAdapter: BaseAdapter<CountryDTO>
    {
        Context _context;
        private readonly LayoutInflater inflater;

        List<CountryDTO> _itemList;
        int _itemlayoutId;
        int _dropDownItemlayoutId;

        public CountrySpinnerAdapter(Context context, List<CountryDTO> items, int itemlayoutId, int dropDownItemlayoutId) : base()
        {
            this.inflater = LayoutInflater.FromContext(context);
            _context = context;
            _itemList = items;
            _itemlayoutId = itemlayoutId;
            _dropDownItemlayoutId = dropDownItemlayoutId;
        }
        public override int Count => _itemList.Count;

        public override CountryDTO this[int index] => _itemList[index];

        /// <summary>
        /// The position doubles as the item id, so ids stay stable only while the list order stays
        /// the same.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled row is reused as it is; both layouts need the child ids
            // company_Country_textview and company_Country_imageview.
            View view = convertView ?? inflater.Inflate(_itemlayoutId, parent, false);
            var item = _itemList[position];
            view.FindViewById<TextView>(Resource.Id.company_Country_textview).Text = item.Name;
            string imageResourceName = ApplicationUtility.GetCountryImageResourceNameFromCountryDTO(item);
            // GetIdentifier returns 0 when no drawable with that name exists in this package.
            int resourceID = _context.Resources.GetIdentifier(imageResourceName, "drawable", _context.PackageName);
            // When the full name has no drawable, the first two characters are tried instead; for
            // example "ab_c" falls back to "ab". Names of two characters or fewer are not retried.
            if (resourceID <= 0 && imageResourceName.Length > 2)
            {
                imageResourceName = imageResourceName.Substring(0, 2);
                
                resourceID = _context.Resources.GetIdentifier(imageResourceName, "drawable", _context.PackageName);
            }
            view.FindViewById<ImageView>(Resource.Id.company_Country_imageview).SetImageResource(resourceID);
            return view;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {

            View view = convertView ?? inflater.Inflate(_dropDownItemlayoutId, parent, false);
            var item = _itemList[position];
            view.FindViewById<TextView>(Resource.Id.company_Country_textview).Text = item.Name;
            string imageResourceName = ApplicationUtility.GetCountryImageResourceNameFromCountryDTO(item);
            int resourceID = _context.Resources.GetIdentifier(imageResourceName, "drawable", _context.PackageName);
            // Same two-character fallback as in GetView.
            if (resourceID <= 0 && imageResourceName.Length >2)
            {
                imageResourceName = imageResourceName.Substring(0, 2);
                resourceID = _context.Resources.GetIdentifier(imageResourceName, "drawable", _context.PackageName);
            }
            view.FindViewById<ImageView>(Resource.Id.company_Country_imageview).SetImageResource(resourceID);
            return view;
        }
    }
}
