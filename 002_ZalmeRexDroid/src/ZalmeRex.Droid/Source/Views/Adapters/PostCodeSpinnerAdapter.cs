using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Views;
using Android.Widget;
using ZalmeRex.Model.NetworkModels;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class PostCodeSpinnerAdapter : BaseAdapter<AddressByPostCodeDTO>
    {
        Context _context;

        readonly LayoutInflater inflater;
        List<AddressByPostCodeDTO> _items;

        public bool ShowLoadMore { get; set; }
        public int MaxResultCount { get ; set ; }

        //Context given from the activity
        public PostCodeSpinnerAdapter(Context context, List<AddressByPostCodeDTO> items)
        {
            inflater = LayoutInflater.FromContext(context);

            _context = context;

            _items = items;
        }

        //Returns the number of rows in the spinner list 
        public override int Count
        {
            get
            {
                if (ShowLoadMore && MaxResultCount == _items.Count())
                    return _items.Count + 1;

                return _items.Count;
            }
        }

        //The function to get the data represented by the specific index in the spinner
        public override AddressByPostCodeDTO this[int index]
        {
            get { return _items[index];}
        }

        //Gets the id for a specific index in the list of items that have been added to the spinner
        public override long GetItemId(int position)
        {
            return position;
        }

        //Get a view representing a specific row in the spinner 
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (position == _items.Count())
            {
                return CreateItemView(position - 1, convertView, parent);
            }

            return CreateItemView(position, convertView, parent);
        }

        //Get a view that will display the data at the specified position in the spinner ( CreateItemView helps manage the recycled view construction)
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            if (position == _items.Count)
            {
                return CreateItemFooterView(position, convertView, parent);
            }

            View _view = CreateItemDropDownView(position, convertView, parent);

            return _view;
        }

        View CreateItemView(int position, View convertView, ViewGroup parent)
        {
            View _view = inflater.Inflate(Resource.Layout.ServiceNamesSpinnerTVLayout, parent, false);

            var text = _view as TextView;

            text.Text = "";

            return _view;
        }

        View CreateItemDropDownView(int position, View convertView, ViewGroup parent)
        {
            var _view = inflater.Inflate(Resource.Layout.PostCodeSpinnerDropdownTVLayout, parent, false);

            if (!string.IsNullOrEmpty(_items[position].Id) && !string.IsNullOrEmpty(_items[position].AddressValue))
            {
                var textView = _view as TextView;
                textView.Text = _items[position].AddressValue;
            }
            else
            {
                var textView = _view as TextView;
                textView.Text = _items[position].Address1 + " " + _items[position].City;
            }

            return _view;
        }

        View CreateItemFooterView(int position, View convertView, ViewGroup parent)
        {
            var _view = inflater.Inflate(Resource.Layout.LoadMoreRVItemLayout, parent, false);

            TextView footerTV = _view.FindViewById<TextView>(Resource.Id.loadMoreTV);

            footerTV.Text = _context.Resources.GetString(Resource.String.load_more);

            return _view;
        }

        public void ClearAllItems()
        {
            _items.Clear();
        }

        public void SetItems(List<AddressByPostCodeDTO> items)
        {
            _items = items;
        }

        public void AddItems(List<AddressByPostCodeDTO> items)
        {
            if (_items == null)
                _items = new List<AddressByPostCodeDTO>();

            if (items != null)
                _items.AddRange(items);
        }

        public List<AddressByPostCodeDTO> GetItems()
        {
            return _items;
        }
    }
}
