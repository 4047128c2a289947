/*
 * Binds a list of quoted shipping services into RecyclerView cards. Each card shows the service
 * name, delivery and collection days, either a pickup calendar area or a drop-off shop area, the
 * charge without VAT, the chargeable weight, a carrier logo, and a nested two-column grid of
 * charges. The view model supplies the date text, messages, currency symbol and weight unit. It
 * also builds each quote's charges list the first time that item is bound. The holder finds its
 * views once and sends taps through the adapter's private handlers, which raise public events
 * carrying the tapped position. SetItems and AddItems never notify the RecyclerView, so callers
 * must do that themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Model.Common.AvailableServicesAndRates;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class QuickQuotePricingDetailsRVAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Each event carries the holder's LayoutPosition at tap time, so subscribers can use it as
        /// an index into GetItems().
        /// </summary>
        public event EventHandler<int> BookNowClick;
        public event EventHandler<int> FindIconClick;
        public event EventHandler<int> DropOffLocationEditIconClick;

        Activity _activity;
        /// <summary>
        /// The list is stored by reference. AddItems appends to this same list object, so a list
        /// passed in by a caller grows too.
        /// </summary>
        List<AvailableServicesAndRates> _items;
        private QuickQuoteViewModel _quickQuoteViewModel = null;

        public QuickQuotePricingDetailsRVAdapter(Activity activity, List<AvailableServicesAndRates> items, QuickQuoteViewModel quickQuoteViewModel) : base()
        {
            _activity = activity;
            _items = items;
            this._quickQuoteViewModel = quickQuoteViewModel;
        }

        /// <summary>
        /// _items must be non-null before the RecyclerView asks for a count. Only AddItems replaces
        /// a null list.
        /// </summary>
        public override int ItemCount => _items.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The cast always holds, because OnCreateViewHolder creates this holder type for every
            // viewType.
            QuickQuotePricingDetailsViewHolder quickQuotePricingDetailsviewHolder = (QuickQuotePricingDetailsViewHolder)holder;
            quickQuotePricingDetailsviewHolder.serviceNameTV.Text = _items[position].ServiceTypeName;
            string deliveryDate = "";
            string message = "";
            // The view model splits the delivery DateTime into date text and a message. The
            // message is shown as is, or "---" when it is empty.
            _quickQuoteViewModel.GetDeliveryDateTextAndMessage(_items[position].DeliveryDateTime, out deliveryDate, out message);
            quickQuotePricingDetailsviewHolder.deliveryDateMsgTV.Text = !string.IsNullOrEmpty(message) ? message : "---";
            if (!string.IsNullOrEmpty(deliveryDate))
            {
                // The date text is parsed back into a DateTime so that only the day of the month
                // and the suffix from GetDaySuffix are shown. For example, day 3 becomes "3"
                // followed by that suffix. A failed parse shows "---".
                DateTime? deliveryDateTime = SharedUtilities.ApplicationUtility.GetDateTime(deliveryDate);
                quickQuotePricingDetailsviewHolder.deliveryDateTimeValueTV.Text = deliveryDateTime.HasValue ? string.Format("{0}{1}", deliveryDateTime.Value.Day, SharedUtilities.ApplicationUtility.GetDaySuffix(deliveryDateTime.Value.Day)) : "---";
            }
            else
            {
                quickQuotePricingDetailsviewHolder.deliveryDateTimeValueTV.Text = "---";
            }

            string pickupDate = "";
            string bookByMessage = "";
            _quickQuoteViewModel.GetShipmentQuotePickupDateTextAndMessage(_items[position].Pickup, out pickupDate, out bookByMessage);
            // A non-empty book-by message is prefixed with the localized BookByText, separated by
            // one space.
            quickQuotePricingDetailsviewHolder.pickupDateMessageTV.Text = !string.IsNullOrEmpty(bookByMessage) ? $"{Resources.ZalmeRexStringResource.BookByText} {bookByMessage}" : "---";

            // Drop-off mode is used when either a collection or a delivery drop-off id is set. In
            // that case the calendar area is hidden. Otherwise the calendar area is shown instead.
            if (!string.IsNullOrEmpty(_items[position].CollectionDropOffId) || !string.IsNullOrEmpty(_items[position].DeliveryDropOffId))
            {
                quickQuotePricingDetailsviewHolder.dropOffViewsContainer.Visibility = ViewStates.Visible;
                quickQuotePricingDetailsviewHolder.calenderViewsContainer.Visibility = ViewStates.Gone;
                //Find drop of store details
                DortaRen.DropOffDetail store = null;
                // The collection shop takes precedence. If a collection id and a non-empty shop
                // list exist, delivery shops are not consulted, even when no collection shop
                // matches. FirstOrDefault gives null when no ParcelShopNumber equals the id, which
                // leaves the info text empty.
                if (!string.IsNullOrEmpty(_items[position].CollectionDropOffId) && !(_items[position].CollectionDropOffShops is null) && _items[position].CollectionDropOffShops.Count() > 0)
                {
                    store = _items[position].CollectionDropOffShops.FirstOrDefault(c => c.ParcelShopNumber.Equals(_items[position].CollectionDropOffId));
                }
                else if (!string.IsNullOrEmpty(_items[position].DeliveryDropOffId) && !(_items[position].DeliveryDropOffShops is null) && _items[position].DeliveryDropOffShops.Count() > 0)
                {
                    store = _items[position].DeliveryDropOffShops.FirstOrDefault(c => c.ParcelShopNumber.Equals(_items[position].DeliveryDropOffId));
                }

                // Builds the distance text with the unit lowercased. For example, Distance 2.5
                // with unit "Miles" gives "2.5 miles". An empty unit leaves a trailing space.
                string distanceItemValue = store is null ? "" : $"{store.Distance} {(!string.IsNullOrEmpty(store.DistanceUnit) ? store.DistanceUnit.ToLower() : "")}";
                string closestDropOffInfo = store is null ? "" : $"{Resources.ZalmeRexStringResource.YourClosestDropOffIsText} {distanceItemValue}";

                if (!string.IsNullOrEmpty(closestDropOffInfo))
                {
                    // The underline covers the distance part of the message. If the message is
                    // resource text of length n, then a space, then "2.5 miles", then index1 is
                    // n+1 and index2 is n+10.
                    var index1 = closestDropOffInfo.IndexOf(distanceItemValue);
                    var index2 = index1 + distanceItemValue.Length;
                    SpannableString ss = new SpannableString(closestDropOffInfo);
                    // With ExclusiveInclusive, text inserted at the end of the range joins the
                    // underline, while text inserted at its start does not.
                    ss.SetSpan(new UnderlineSpan(), index1, index2, SpanTypes.ExclusiveInclusive);

                    quickQuotePricingDetailsviewHolder.dropOffInfoTV.TextFormatted = ss;
                }
                else
                {
                    // Clearing is needed because holders are recycled. Without it, formatted text
                    // from an earlier item would stay visible.
                    quickQuotePricingDetailsviewHolder.dropOffInfoTV.Text = "";
                }
            }
            else
            {
                // Calendar mode joins the book-by message and the pickup date with one space
                // between them. When both are empty the label shows "---" and the icon is hidden.
                quickQuotePricingDetailsviewHolder.calenderViewsContainer.Visibility = ViewStates.Visible;
                quickQuotePricingDetailsviewHolder.dropOffViewsContainer.Visibility = ViewStates.Gone;
                string dateMessageText = (!string.IsNullOrEmpty(bookByMessage) ? bookByMessage + " " : "");
                dateMessageText += (!string.IsNullOrEmpty(pickupDate) ? pickupDate : "");
                quickQuotePricingDetailsviewHolder.calenderLabelTV.Text = !string.IsNullOrEmpty(dateMessageText) ? dateMessageText : "---";
                quickQuotePricingDetailsviewHolder.calenderIconTV.Visibility = !string.IsNullOrEmpty(dateMessageText) ? ViewStates.Visible : ViewStates.Gone;
            }
            // The collection day is formatted the same way as the delivery day: the day number
            // plus its suffix, or "---".
            if (!string.IsNullOrEmpty(pickupDate))
            {
                DateTime? pickupDateTime = SharedUtilities.ApplicationUtility.GetDateTime(pickupDate);
                quickQuotePricingDetailsviewHolder.collectDateTimeValueTV.Text = pickupDateTime.HasValue ? string.Format("{0}{1}", pickupDateTime.Value.Day, SharedUtilities.ApplicationUtility.GetDaySuffix(pickupDateTime.Value.Day)) : "---";
            }
            else
            {
                quickQuotePricingDetailsviewHolder.collectDateTimeValueTV.Text = "---";
            }

            // The shown charge is TotalNetCharge minus VATCharge, with two decimals and the
            // preferred currency symbol in front. For example, 12.00 minus 2.00 gives the symbol
            // followed by "10.00".
            quickQuotePricingDetailsviewHolder.chargeExcludingVATTV.Text = string.Format("{0}{1}", _quickQuoteViewModel.GetCurrencySymbolFromPreference(), (_items[position].QuoteDetail.TotalNetCharge - _items[position].QuoteDetail.VATCharge).ToString("0.00"));
            // The "excluding VAT" label appears only when a VAT charge is present. A zero VAT
            // charge leaves it empty.
            quickQuotePricingDetailsviewHolder.chargeExcludingVATLabelTV.Text = (double)_items[position].QuoteDetail.VATCharge == 0 ? "" : Resources.ZalmeRexStringResource.ExcludingVATText;
            // The weight text, the lowercased default unit, and "(s)" when the parsed weight
            // exceeds 1. For example, "2.5" gives "2.5 <unit>(s)", while "1" gets no suffix.
            quickQuotePricingDetailsviewHolder.chargeableWeightValueTV.Text = $"{_items[position].QuoteDetail.ChargeableWeight} {_quickQuoteViewModel.GetDefaultWeightUnit().ToString().ToLower()}{(SharedUtilities.ApplicationUtility.ParserStringToDecimal(_items[position].QuoteDetail.ChargeableWeight) > 1 ? "(s)" : "")}";

            // Stores the bound position on the nested charges grid.
            quickQuotePricingDetailsviewHolder.chargesInfoRV.Tag = position;
            Bitmap imgBitmap = UtilityDroid.GetServiceCompanyLogoBitmap(_activity, _items[position].ServiceName, _items[position].ServiceId_ServiceTypeCode);
            // The logo is set only when a bitmap is found for this service name and type code.
            if (imgBitmap != null)
            {
                quickQuotePricingDetailsviewHolder.serviceCarrierLogoImgView.SetImageBitmap(imgBitmap);
            }

            // The charges list is built on first bind and stored on the quote, so later binds of
            // the same item reuse it.
            if (_items[position].QuoteDetail.AllCharges is null)
            {
                _items[position].QuoteDetail.AllCharges = _quickQuoteViewModel.CreateChargesList(_items[position].QuoteDetail);
            }
            SetChargesInfoRVAdapter(quickQuotePricingDetailsviewHolder.chargesInfoRV, _items[position].QuoteDetail.AllCharges);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView attaches the item view itself.
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_quickquote_pricingdetail, parent, false);
            // The holder gets the activity as its context, plus the three handlers that turn taps
            // into adapter events.
            QuickQuotePricingDetailsViewHolder viewHolder = new QuickQuotePricingDetailsViewHolder(_activity, view, OnBookNowClick, OnFindIconClick, OnDropOffLocationEditIconClick);
            return viewHolder;
        }

        /// <summary>
        /// Creates the list if it is null, then appends the new items to it. No change notification
        /// is sent.
        /// </summary>
        public void AddItems(List<AvailableServicesAndRates> items)
        {
            if (_items is null)
            {
                _items = new List<AvailableServicesAndRates>();
            }
            _items.AddRange(items);
        }

        /// <summary>
        /// Replaces the list reference without sending a change notification.
        /// </summary>
        public void SetItems(List<AvailableServicesAndRates> items)
        {
            _items = items;
        }

        public List<AvailableServicesAndRates> GetItems()
        {
            return _items;
        }

        /// <summary>
        /// Reuses the nested grid's adapter when a recycled holder already has one, and creates one
        /// only on the first bind. A null list returns early and leaves the grid as it was.
        /// </summary>
        private void SetChargesInfoRVAdapter(RecyclerView recyclerView, List<ListItemDTO> items)
        {
            if (items is null)
            {
                return;
            }
            // This cast relies on this method being the only place that sets an adapter on the
            // charges grid.
            QuickQuotePricingDetailsChargeInfoRVAdapter viewAdapter = (QuickQuotePricingDetailsChargeInfoRVAdapter)recyclerView.GetAdapter();
            if (viewAdapter is null)
            {
                viewAdapter = new QuickQuotePricingDetailsChargeInfoRVAdapter(_activity, items);
                recyclerView.SetAdapter(viewAdapter);
            }
            else
            {
                viewAdapter.SetItems(items);
                viewAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Re-raises the holder's book-now tap as BookNowClick, with the same position.
        /// </summary>
        void OnBookNowClick(int position)
        {
            BookNowClick?.Invoke(this, position);
        }

        /// <summary>
        /// Re-raises the holder's find-icon tap as FindIconClick.
        /// </summary>
        void OnFindIconClick(int position)
        {
            FindIconClick?.Invoke(this, position);
        }

        /// <summary>
        /// Re-raises the holder's edit-icon tap as DropOffLocationEditIconClick.
        /// </summary>
        void OnDropOffLocationEditIconClick(int position)
        {
            DropOffLocationEditIconClick?.Invoke(this, position);
        }

        /// <summary>
        /// Looks up every card view once, when the holder is created. It also sets up the nested
        /// charges grid and wires the three tap handlers.
        /// </summary>
        public class QuickQuotePricingDetailsViewHolder : RecyclerView.ViewHolder
        {
            public Context context = null;

            public TextView serviceNameTV;
            public TextView deliveryDateMsgTV;
            public TextView chargeExcludingVATTV;
            public TextView chargeExcludingVATLabelTV;
            public TextView chargeableWeightLabelTV;
            public TextView chargeableWeightValueTV;
            public TextView chargeableWeightIconTV;
            public ImageView serviceCarrierLogoImgView;
            public TextView findIconTV;
            public RecyclerView chargesInfoRV;

            public RelativeLayout calenderViewsContainer;
            public TextView calenderIconTV;
            public TextView calenderLabelTV;

            public RelativeLayout dropOffViewsContainer;
            public TextView dropOffInfoTV;
            public TextView editIconTV;

            public TextView collectDateTimeValueTV;
            public TextView deliveryDateTimeValueTV;
            public TextView pickupDateMessageTV;

            public Button bookNowBtn;

            public QuickQuotePricingDetailsViewHolder(Context context, View view, Action<int> listener, Action<int> findIconClick, Action<int> editDropOffLocationIconClick) : base(view)
            {
                this.context = context;
                serviceNameTV = view.FindViewById<TextView>(Resource.Id.serviceName);
                deliveryDateMsgTV = view.FindViewById<TextView>(Resource.Id.deliveryDateMessage);
                chargeExcludingVATTV = view.FindViewById<TextView>(Resource.Id.chargeExcludingVAT);
                chargeExcludingVATLabelTV = view.FindViewById<TextView>(Resource.Id.chargeExcludingVATLabel);
                chargeableWeightLabelTV = view.FindViewById<TextView>(Resource.Id.chargeableWeightLabel);
                chargeableWeightValueTV = view.FindViewById<TextView>(Resource.Id.chargeableWeightValue);
                serviceCarrierLogoImgView = view.FindViewById<ImageView>(Resource.Id.companyLogoImgView);
                findIconTV = view.FindViewById<TextView>(Resource.Id.findIcon);
                chargesInfoRV = view.FindViewById<RecyclerView>(Resource.Id.chargesInfoRecyclerView);
                // The spacing decoration is added here, once per holder, rather than in
                // OnBindViewHolder. This stops decorations from piling up each time a holder is
                // rebound.
                var listPadding = context.Resources.GetDimensionPixelSize(Resource.Dimension.list_spacing);
                chargesInfoRV.AddItemDecoration(new QuickQuotePackagingDetailsRVItemDecoration(listPadding));
                // The charges are laid out in a two-column grid.
                chargesInfoRV.SetLayoutManager(new GridLayoutManager(context, 2));

                calenderViewsContainer = view.FindViewById<RelativeLayout>(Resource.Id.calenderViewsContainer);
                calenderIconTV = view.FindViewById<TextView>(Resource.Id.calenderIcon);
                calenderLabelTV = view.FindViewById<TextView>(Resource.Id.calenderLabel);

                dropOffViewsContainer = view.FindViewById<RelativeLayout>(Resource.Id.dropOffViewsContainer);
                dropOffInfoTV = view.FindViewById<TextView>(Resource.Id.dropOffInfo);
                editIconTV = view.FindViewById<TextView>(Resource.Id.editIcon);

                collectDateTimeValueTV = view.FindViewById<TextView>(Resource.Id.collectDateTimeValue);
                deliveryDateTimeValueTV = view.FindViewById<TextView>(Resource.Id.deliveryDateTimeValue);
                pickupDateMessageTV = view.FindViewById<TextView>(Resource.Id.pickupDateMessage);

                bookNowBtn = view.FindViewById<Button>(Resource.Id.bookNowBtn);
                // The find icon is always hidden, so its click handler below cannot fire while the
                // icon is gone.
                findIconTV.Visibility = ViewStates.Gone;

                // LayoutPosition is read when the tap happens, not when the holder is built. This
                // way a recycled holder reports the item it is showing now.
                bookNowBtn.Click += (sender, e) => { listener(LayoutPosition); };
                findIconTV.Click += (sender, e) => { findIconClick(LayoutPosition); };
                editIconTV.Click += (sender, e) => { editDropOffLocationIconClick(LayoutPosition); };
            }
        }
    }
}
