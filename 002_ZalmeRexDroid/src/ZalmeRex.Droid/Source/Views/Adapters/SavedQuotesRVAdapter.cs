/*
 * Fills a RecyclerView with the services of one saved quote, one row per QuoteDetailDTO. Each
 * row's dates, weight unit and currency symbol come from the QuickQuoteViewModel. The route line
 * comes from the quotation and is the same on every row. The view holder sends button taps to the
 * adapter's private handlers, which raise the public events with the row's position. SetItems only
 * swaps the data, so redrawing is left to the caller.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Model.Customer.Quote;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    /// <summary>
    /// The services of a saved quote: carrier, service, collection and delivery dates, chargeable weight and price,
    /// each with a book now button
    /// </summary>
    public class SavedQuotesRVAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Both events carry the tapped row's layout position, which indexes the list returned by
        /// GetItems.
        /// </summary>
        public event EventHandler<int> BookNowClick;
        public event EventHandler<int> FindIconClick;

        Activity _activity;
        List<QuoteDetailDTO> _items;
        QuotationDTO _quotation;
        /// <summary>
        /// Every bind calls this view model without a null check, so it has to be given.
        /// </summary>
        private QuickQuoteViewModel _quickQuoteViewModel = null;

        public SavedQuotesRVAdapter(Activity activity, List<QuoteDetailDTO> items, QuotationDTO quotation, QuickQuoteViewModel quickQuoteViewModel) : base()
        {
            _activity = activity;
            // A null list becomes empty, so ItemCount is 0 instead of throwing.
            _items = items ?? new List<QuoteDetailDTO>();
            _quotation = quotation;
            _quickQuoteViewModel = quickQuoteViewModel;
        }

        public override int ItemCount => _items.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            SavedQuotesViewHolder savedQuotesViewHolder = (SavedQuotesViewHolder)holder;
            QuoteDetailDTO item = _items[position];

            savedQuotesViewHolder.serviceNameTV.Text = item.ServiceTypeName;
            // Built from the quotation, not the item, so every row shows the same route.
            savedQuotesViewHolder.quoteRouteTV.Text = CreateQuoteRouteText();

            Bitmap imgBitmap = UtilityDroid.GetServiceCompanyLogoBitmap(_activity, item.ServiceName, item.ServiceIdServiceTypeCode);
            // The logo is set only when a bitmap was found for the service.
            if (imgBitmap != null)
            {
                savedQuotesViewHolder.serviceCarrierLogoImgView.SetImageBitmap(imgBitmap);
            }

            string deliveryDate = "";
            string deliveryMessage = "";
            _quickQuoteViewModel.GetDeliveryDateTextAndMessage(item.DeliveryDateTime, out deliveryDate, out deliveryMessage);
            // "---" stands in when the view model gives no delivery message.
            savedQuotesViewHolder.deliveryDateMsgTV.Text = !string.IsNullOrEmpty(deliveryMessage) ? deliveryMessage : "---";
            savedQuotesViewHolder.deliveryDateTimeValueTV.Text = GetDayText(deliveryDate);

            string pickupDate = "";
            string bookByMessage = "";
            _quickQuoteViewModel.GetShipmentQuotePickupDateTextAndMessage(item.Pickup, out pickupDate, out bookByMessage);
            // The book-by message is prefixed with BookByText, or replaced by "---" when empty.
            savedQuotesViewHolder.pickupDateMessageTV.Text = !string.IsNullOrEmpty(bookByMessage) ? $"{ZalmeRexStringResource.BookByText} {bookByMessage}" : "---";
            savedQuotesViewHolder.collectDateTimeValueTV.Text = GetDayText(pickupDate);

            // Parsed only to decide whether the unit takes "(s)"; the text shown is the raw
            // string.
            decimal chargeableWeight = ApplicationUtility.ParserStringToDecimal(item.ChargeableWeight);
            // For "2.5" this shows "2.5 " plus the lower-cased default unit plus "(s)"; "1" gets
            // no "(s)", and an empty weight shows "---".
            savedQuotesViewHolder.chargeableWeightValueTV.Text = !string.IsNullOrEmpty(item.ChargeableWeight) ? $"{item.ChargeableWeight} {_quickQuoteViewModel.GetDefaultWeightUnit().ToString().ToLower()}{(chargeableWeight > 1 ? "(s)" : "")}" : "---";

            decimal vat = ApplicationUtility.ParserStringToDecimal(item.Vat);
            decimal total = ApplicationUtility.ParserStringToDecimal(item.Total);
            // The price shown is total minus VAT with two decimals: Total "120" and Vat "20" give
            // the currency symbol followed by "100.00".
            savedQuotesViewHolder.chargeExcludingVATTV.Text = string.Format("{0}{1}", _quickQuoteViewModel.GetCurrencySymbolFromPreference(), (total - vat).ToString("0.00"));
            // With no VAT the price is the whole total, so the "excluding VAT" label is blanked.
            savedQuotesViewHolder.chargeExcludingVATLabelTV.Text = vat == 0 ? "" : ZalmeRexStringResource.ExcludingVATText;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Not attached to the parent here; the RecyclerView attaches the row itself.
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_saved_quote, parent, false);
            SavedQuotesViewHolder viewHolder = new SavedQuotesViewHolder(_activity, view, OnBookNowClick, OnFindIconClick);
            return viewHolder;
        }

        public void SetItems(List<QuoteDetailDTO> items, QuotationDTO quotation)
        {
            // A null list becomes empty, as in the constructor; the quotation is replaced too,
            // which changes every row's route.
            _items = items ?? new List<QuoteDetailDTO>();
            _quotation = quotation;
        }

        public List<QuoteDetailDTO> GetItems()
        {
            return _items;
        }

        /// <summary>
        /// Where the saved quote goes: collection city and country, then delivery city and country
        /// </summary>
        string CreateQuoteRouteText()
        {
            if (_quotation == null)
            {
                return "";
            }

            // City and country are joined and stray ", " trimmed: city "CityA" with no country
            // gives "CityA", and both missing gives "". The country name falls back to the nested
            // country's Name.
            string collection = string.Join(", ", new[] { _quotation.CollectionCity, _quotation.CollectionCountryName ?? _quotation.CollectionCountry?.Name }).Trim(' ', ',');
            string delivery = string.Join(", ", new[] { _quotation.DeliveryCity, _quotation.DeliveryCountryName ?? _quotation.DeliveryCountry?.Name }).Trim(' ', ',');
            return $"{collection} - {delivery}";
        }

        /// <summary>
        /// The day of a date text with its suffix (1st, 2nd...), or "---"
        /// </summary>
        string GetDayText(string dateText)
        {
            if (string.IsNullOrEmpty(dateText))
            {
                return "---";
            }

            DateTime? dateTime = ApplicationUtility.GetDateTime(dateText);
            // Shows only the day of the month with its suffix; text that does not parse as a date
            // also shows "---".
            return dateTime.HasValue ? string.Format("{0}{1}", dateTime.Value.Day, ApplicationUtility.GetDaySuffix(dateTime.Value.Day)) : "---";
        }

        void OnBookNowClick(int position)
        {
            BookNowClick?.Invoke(this, position);
        }

        void OnFindIconClick(int position)
        {
            FindIconClick?.Invoke(this, position);
        }

        public class SavedQuotesViewHolder : RecyclerView.ViewHolder
        {
            public Context context = null;

            public ImageView serviceCarrierLogoImgView;
            public TextView serviceNameTV;
            public TextView quoteRouteTV;
            public TextView findIconTV;
            public TextView deliveryDateMsgTV;
            public TextView deliveryDateTimeValueTV;
            public TextView collectDateTimeValueTV;
            public TextView pickupDateMessageTV;
            public TextView chargeableWeightValueTV;
            public TextView chargeExcludingVATTV;
            public TextView chargeExcludingVATLabelTV;
            public Button bookNowBtn;

            public SavedQuotesViewHolder(Context context, View view, Action<int> bookNowClick, Action<int> findIconClick) : base(view)
            {
                this.context = context;
                serviceCarrierLogoImgView = view.FindViewById<ImageView>(Resource.Id.companyLogoImgView);
                serviceNameTV = view.FindViewById<TextView>(Resource.Id.serviceNameTV);
                quoteRouteTV = view.FindViewById<TextView>(Resource.Id.quoteRouteTV);
                findIconTV = view.FindViewById<TextView>(Resource.Id.findIconTV);
                deliveryDateMsgTV = view.FindViewById<TextView>(Resource.Id.deliveryDateMessageTV);
                deliveryDateTimeValueTV = view.FindViewById<TextView>(Resource.Id.deliveryDateTimeValueTV);
                collectDateTimeValueTV = view.FindViewById<TextView>(Resource.Id.collectDateTimeValueTV);
                pickupDateMessageTV = view.FindViewById<TextView>(Resource.Id.pickupDateMessageTV);
                chargeableWeightValueTV = view.FindViewById<TextView>(Resource.Id.chargeableWeightValueTV);
                chargeExcludingVATTV = view.FindViewById<TextView>(Resource.Id.chargeExcludingVATTV);
                chargeExcludingVATLabelTV = view.FindViewById<TextView>(Resource.Id.chargeExcludingVATLabelTV);
                bookNowBtn = view.FindViewById<Button>(Resource.Id.bookNowBtn);

                // LayoutPosition is read at tap time, so a recycled holder reports the row it
                // currently shows.
                bookNowBtn.Click += (sender, e) => { bookNowClick(LayoutPosition); };
                findIconTV.Click += (sender, e) => { findIconClick(LayoutPosition); };
            }
        }
    }
}
