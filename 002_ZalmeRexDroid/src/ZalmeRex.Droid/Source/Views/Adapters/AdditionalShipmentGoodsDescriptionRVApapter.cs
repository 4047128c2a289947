/*
 * Shows a list of commodity lines for a shipment in a RecyclerView, one editable row per
 * CommodityDescriptionDTO, and writes the user's edits back into those same objects. Each view
 * holder owns a set of text watchers, and each bind re-points them at the row's item. The
 * quantity, unit price and commodity code watchers also call a shared callback supplied by the
 * owner so it can recompute totals. A per-row country spinner writes the picked country code into
 * the item and triggers a full rebind. Remove clicks are passed out through an event carrying the
 * row's position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Object = Java.Lang.Object;
using Android.Support.V7.Util;
using ZalmeRex.Droid.Source.Views.Fragments;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.Model.Common.GlobalTypes;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class AdditionalShipmentGoodsDescriptionRVApapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Raised with the holder's layout position when a row's remove control is clicked; this
        /// adapter does not change the list itself.
        /// </summary>
        public event EventHandler<int> RemoveBtnClick;

        private Context _context;
        /// <summary>
        /// Held by reference, so watcher and spinner edits change the caller's objects directly;
        /// ItemCount reads it, so it must not be null.
        /// </summary>
        private List<CommodityDescriptionDTO> _additionalPackageDescription;
        private IList<CountryDTO> _countries;
        private string _defaultCountryCode;
        /// <summary>
        /// Read in OnBindViewHolder as an int value of the WeightUnits enum; SetItems does not
        /// change it.
        /// </summary>
        private int _weightUnit;
        private string _currency;

        /// <summary>
        /// Shared by every watcher of every holder, so a change in any row can reach the same total
        /// calculation.
        /// </summary>
        private Action _calculateTotalAction;

        public AdditionalShipmentGoodsDescriptionRVApapter(Context context, List<CommodityDescriptionDTO> items,
            IList<CountryDTO> countries, string defaultCountryCode, int weightUnit, string currency, Action calculateTotalAction)
        {
            _context = context;
            _additionalPackageDescription = items;
            _countries = countries;
            _defaultCountryCode = defaultCountryCode;
            _weightUnit = weightUnit;
            _currency = currency;
            _calculateTotalAction = calculateTotalAction;
        }

        public override int ItemCount => _additionalPackageDescription.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = (AdditionalShipmentGoodsDescriptionViewHolder)holder;
            // The watchers are re-pointed before the EditText values are set below, because
            // setting Text fires AfterTextChanged. In that order the bind writes each row's own
            // values back into its own item, rather than into the item a recycled holder showed
            // before.
            viewHolder.desOfGoodsEditTextTextWatcher.UpdateItem(_additionalPackageDescription[position]);
            viewHolder.weightEditTextTextWatcher.UpdateItem(_additionalPackageDescription[position]);
            viewHolder.commodityCodeEditTextTextWatcher.UpdateItem(_additionalPackageDescription[position]);
            // Quantity and unit price watchers also get the currency and this row's total label so
            // they can redraw the line total as the user types.
            viewHolder.quantityEditTextTextWatcher.UpdateItem(_currency, _additionalPackageDescription[position], viewHolder.lineTotalTV);
            viewHolder.unitPriceEditTextTextWatcher.UpdateItem(_currency, _additionalPackageDescription[position], viewHolder.lineTotalTV);
            viewHolder.descOfGoodsET.Text = _additionalPackageDescription[position].Description;
            viewHolder.weightET.Text = _additionalPackageDescription[position].Weight;
            // An int with no matching WeightUnits member still converts, and its ToString then
            // gives the digits instead of a name.
            WeightUnits weightUnit = (WeightUnits)Enum.ToObject(typeof(WeightUnits), _weightUnit);
            string weightUnitStr = weightUnit.ToString();
            viewHolder.weightUnitTV.Text = !string.IsNullOrEmpty(weightUnitStr) ? "(" + weightUnitStr.ToLower() + ")" : "";
            viewHolder.commodityCodeET.Text = _additionalPackageDescription[position].HTSNo;
            viewHolder.quantityET.Text = _additionalPackageDescription[position].Quantity;
            viewHolder.unitPriceET.Text = _additionalPackageDescription[position].UnitPrice;
            // Recomputed from the just-set fields; if "2.5" and "4" parse to 2.5 and 4, the
            // product is 10.0 and the label ends with the currency followed by that value.
            viewHolder.lineTotalTV.Text = ZalmeRexStringResource.LineTotalText + ": " + _currency +
                                          (viewHolder.unitPriceET.Text.ParserStringToDecimal() *
                                           viewHolder.quantityET.Text.ParserStringToDecimal()).ToString();

            // Stores the row index so OnSourceCountryItemSelect knows which item the picked
            // country belongs to.
            viewHolder.sourceCountrySpinner.Tag = position;
            // An item with no country code shows the default, but the fallback is only displayed
            // and is not written into the item here.
            string sourceCountryCode = !string.IsNullOrEmpty(_additionalPackageDescription[position].CountryCode)
                ? _additionalPackageDescription[position].CountryCode
                : _defaultCountryCode;
            SetSourceCountrySpinner(viewHolder.sourceCountrySpinner, _countries, sourceCountryCode);

            // The first row's remove control is disabled, so at least that row cannot be removed
            // through this adapter's button.
            viewHolder.removeImgTV.Enabled = position == 0 ? false : true;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView attaches the row view itself.
            var itemView = LayoutInflater.From(parent.Context)
              .Inflate(Resource.Layout.AdditionalPackageItemLayout, parent, false);
            // Each holder gets its own five watchers, which stay with it across rebinds, while
            // OnBindViewHolder switches the item they write to.
            var viewHolder = new AdditionalShipmentGoodsDescriptionViewHolder(itemView,
                OnRemoveBtnClick,
                new DesOfGoodsEditTextTextWatcher(_calculateTotalAction),
                new WeightEditTextTextWatcher(_calculateTotalAction),
                new CommodityCodeEditTextTextWatcher(_calculateTotalAction),
                new QuantityEditTextTextWatcher(_calculateTotalAction),
                new UnitPriceEditTextTextWatcher(_calculateTotalAction));
            return viewHolder;
        }

        /// <summary>
        /// Replaces the data without notifying, so the rows show the new values only after the
        /// caller triggers a notify.
        /// </summary>
        public void SetItems(List<CommodityDescriptionDTO> items, IList<CountryDTO> countries, string defaultCountryCode, string currency)
        {
            _additionalPackageDescription = items;
            _countries = countries;
            _defaultCountryCode = defaultCountryCode;
            _currency = currency;
        }

        private void SetSourceCountrySpinner(Android.Widget.Spinner spinner, IList<CountryDTO> countries,
           string countryCode)
        {
            // The spinner gets a new ArrayAdapter over the country list on every bind.
            spinner.Adapter = null;
            var adapter = new ArrayAdapter<CountryDTO>(_context, Resource.Layout.SpinnerLayout, countries);
            spinner.Selected = false;
            adapter.SetDropDownViewResource(Resource.Layout.TextView_Grid_DialogSpinnerSmall);
            spinner.Adapter = adapter;
            // The handler is removed before setting the selection so the programmatic SetSelection
            // is not handled as a user pick. Removing it also keeps the handler from being
            // attached twice when a recycled holder is bound again.
            spinner.ItemSelected -= OnSourceCountryItemSelect;
            if (!string.IsNullOrEmpty(countryCode))
            {
                // The index is looked up in _countries, the same list the spinner adapter is built
                // from, so it matches the spinner's item positions; a code with no match gives -1
                // and no selection is set.
                int selectedCountryIndex = _countries.ToList()
                       .FindIndex(item => item.Code.Equals(countryCode));
                if (selectedCountryIndex >= 0 && selectedCountryIndex < _countries.ToList().Count)
                {
                    spinner.SetSelection(selectedCountryIndex);
                }
            }

            // Re-attaching through Post defers it to a later pass of the UI message queue, after
            // this bind has returned.
            spinner.Post(() =>
            {
                spinner.ItemSelected += OnSourceCountryItemSelect;
            });
        }

        /// <summary>
        /// e.Position indexes _countries because the spinner's adapter was built from that list,
        /// and the Tag set during bind gives the item's index. NotifyDataSetChanged then rebinds
        /// every row, which goes through SetSourceCountrySpinner again and resubscribes this
        /// handler.
        /// </summary>
        private void OnSourceCountryItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            int position = e.Position;
            var spinner = (Android.Widget.Spinner)sender;
            int itemIndex = Convert.ToInt32(spinner.Tag);
            _additionalPackageDescription[itemIndex].CountryCode = _countries[position].Code;
            NotifyDataSetChanged();
        }

        private void OnRemoveBtnClick(int position)
        {
            RemoveBtnClick?.Invoke(this, position);
        }

        /// <summary>
        /// Looks up the row's views once and attaches the remove click and the five text watchers
        /// in the constructor; the adapter then reads and writes the public fields directly on each
        /// bind.
        /// </summary>
        public class AdditionalShipmentGoodsDescriptionViewHolder : RecyclerView.ViewHolder
        {
            public Android.Widget.Spinner sourceCountrySpinner;

            public EditText descOfGoodsET;

            public TextView weightUnitTV;
            public EditText weightET;

            public EditText commodityCodeET;

            public EditText quantityET;

            public EditText unitPriceET;

            public TextView lineTotalTV;

            public TextView removeImgTV;

            public DesOfGoodsEditTextTextWatcher desOfGoodsEditTextTextWatcher;

            public WeightEditTextTextWatcher weightEditTextTextWatcher;

            public CommodityCodeEditTextTextWatcher commodityCodeEditTextTextWatcher;

            public QuantityEditTextTextWatcher quantityEditTextTextWatcher;

            public UnitPriceEditTextTextWatcher unitPriceEditTextTextWatcher;

            public AdditionalShipmentGoodsDescriptionViewHolder(View view,
                Action<int> removeBtnClickListener,
                DesOfGoodsEditTextTextWatcher desOfGoodsEditTextTextWatcher,
                WeightEditTextTextWatcher weightEditTextTextWatcher,
                CommodityCodeEditTextTextWatcher commodityCodeEditTextTextWatcher,
                QuantityEditTextTextWatcher quantityEditTextTextWatcher,
                UnitPriceEditTextTextWatcher unitPriceEditTextTextWatcher
                ) : base(view)
            {
                this.desOfGoodsEditTextTextWatcher = desOfGoodsEditTextTextWatcher;
                this.weightEditTextTextWatcher = weightEditTextTextWatcher;
                this.commodityCodeEditTextTextWatcher = commodityCodeEditTextTextWatcher;
                this.quantityEditTextTextWatcher = quantityEditTextTextWatcher;
                this.unitPriceEditTextTextWatcher = unitPriceEditTextTextWatcher;


                sourceCountrySpinner = (Android.Widget.Spinner)view.FindViewById(Resource.Id.source_country_spinner);
                removeImgTV = (TextView)view.FindViewById(Resource.Id.remove_img_tv);
                descOfGoodsET = (EditText)view.FindViewById(Resource.Id.desc_of_goods_et);
                weightUnitTV = (TextView)view.FindViewById(Resource.Id.weight_unit_tv);
                weightET = (EditText)view.FindViewById(Resource.Id.weight_et);
                commodityCodeET = (EditText)view.FindViewById(Resource.Id.commodity_code_et);
                quantityET = (EditText)view.FindViewById(Resource.Id.quantity_et);
                unitPriceET = (EditText)view.FindViewById(Resource.Id.unit_price_et);
                lineTotalTV = (TextView)view.FindViewById(Resource.Id.line_total_tv);

                // LayoutPosition is read at click time, so it reflects where the row is after the
                // latest layout pass and not where it was when the holder was created.
                removeImgTV.Click += (sender, e) => { removeBtnClickListener(LayoutPosition); };

                descOfGoodsET.AddTextChangedListener(desOfGoodsEditTextTextWatcher);
                weightET.AddTextChangedListener(weightEditTextTextWatcher);
                commodityCodeET.AddTextChangedListener(commodityCodeEditTextTextWatcher);
                quantityET.AddTextChangedListener(quantityEditTextTextWatcher);
                unitPriceET.AddTextChangedListener(unitPriceEditTextTextWatcher);
            }
        }

        /// <summary>
        /// Copies the description text into the current item after each change; it does not call
        /// the total callback.
        /// </summary>
        public class DesOfGoodsEditTextTextWatcher : Object, ITextWatcher
        {
            private CommodityDescriptionDTO _commodityDescriptionDTO;

            private Action _calculateTotalAction;

            public DesOfGoodsEditTextTextWatcher(Action calculateTotalAction)
            {
                _calculateTotalAction = calculateTotalAction;
            }

            /// <summary>
            /// Called on every bind so later edits go to the item now shown in this recycled row.
            /// </summary>
            public void UpdateItem(CommodityDescriptionDTO commodityDescriptionDTO)
            {
                _commodityDescriptionDTO = commodityDescriptionDTO;
            }

            public void AfterTextChanged(IEditable s)
            {
                // Before the first UpdateItem the item is null, and any text change then is
                // ignored.
                if (s != null && _commodityDescriptionDTO != null)
                {
                    _commodityDescriptionDTO.Description = s.ToString();
                }
            }

            /// <summary>
            /// Required by ITextWatcher; nothing is done before or during a change, only after it.
            /// </summary>
            public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
            {

            }

            public void OnTextChanged(ICharSequence s, int start, int before, int count)
            {

            }
        }

        /// <summary>
        /// Copies the weight text, unparsed, into the current item after each change; it does not
        /// call the total callback.
        /// </summary>
        public class WeightEditTextTextWatcher : Object, ITextWatcher
        {
            private CommodityDescriptionDTO _commodityDescriptionDTO;

            private Action _calculateTotalAction;

            public WeightEditTextTextWatcher(Action calculateTotalAction)
            {
                _calculateTotalAction = calculateTotalAction;
            }

            public void UpdateItem(CommodityDescriptionDTO commodityDescriptionDTO)
            {
                _commodityDescriptionDTO = commodityDescriptionDTO;
            }

            public void AfterTextChanged(IEditable s)
            {
                if (s != null && _commodityDescriptionDTO != null)
                {
                    _commodityDescriptionDTO.Weight = s.ToString();
                }
            }

            public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
            {

            }

            public void OnTextChanged(ICharSequence s, int start, int before, int count)
            {

            }
        }

        /// <summary>
        /// Copies the commodity code into the item, then runs the shared total callback.
        /// </summary>
        public class CommodityCodeEditTextTextWatcher : Object, ITextWatcher
        {
            private CommodityDescriptionDTO _commodityDescriptionDTO;

            private Action _calculateTotalAction;
            public CommodityCodeEditTextTextWatcher(Action calculateTotalAction)
            {
                _calculateTotalAction = calculateTotalAction;
            }

            public void UpdateItem(CommodityDescriptionDTO commodityDescriptionDTO)
            {
                _commodityDescriptionDTO = commodityDescriptionDTO;
            }

            public void AfterTextChanged(IEditable s)
            {
                if (s != null && _commodityDescriptionDTO != null)
                {
                    _commodityDescriptionDTO.HTSNo = s.ToString();
                    // Runs on every change, including the one caused by setting Text during bind.
                    _calculateTotalAction();
                }
            }

            public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
            {

            }

            public void OnTextChanged(ICharSequence s, int start, int before, int count)
            {

            }
        }

        /// <summary>
        /// Stores the quantity and recomputes the line total from the item's stored unit price and
        /// the new quantity.
        /// </summary>
        public class QuantityEditTextTextWatcher : Object, ITextWatcher
        {
            private CommodityDescriptionDTO _commodityDescriptionDTO;

            private Action _calculateTotalAction;

            private TextView _linePriceTV;

            private string _currency;

            public QuantityEditTextTextWatcher(Action calculateTotalAction)
            {
                _calculateTotalAction = calculateTotalAction;
            }

            /// <summary>
            /// The label and currency are refreshed with the item because a recycled holder may now
            /// show a different row.
            /// </summary>
            public void UpdateItem(string currency, CommodityDescriptionDTO commodityDescriptionDTO, TextView linePriceTV)
            {
                _currency = currency;
                _commodityDescriptionDTO = commodityDescriptionDTO;
                _linePriceTV = linePriceTV;
            }

            public void AfterTextChanged(IEditable s)
            {
                if (s != null && _commodityDescriptionDTO != null)
                {
                    _commodityDescriptionDTO.Quantity = s.ToString();
                    // Both strings are parsed on each change; with unit price "3" and quantity
                    // edited to "5", LineTotal becomes "15", assuming the parser reads them as 3
                    // and 5.
                    _commodityDescriptionDTO.LineTotal = (_commodityDescriptionDTO.UnitPrice.ParserStringToDecimal() *
                                               _commodityDescriptionDTO.Quantity.ParserStringToDecimal()).ToString();
                    // The item's LineTotal and the visible label are updated together so they stay
                    // in step.
                    _linePriceTV.Text = ZalmeRexStringResource.LineTotalText + ": " + _currency + _commodityDescriptionDTO.LineTotal;
                    _calculateTotalAction();
                }
            }

            public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
            {

            }

            public void OnTextChanged(ICharSequence s, int start, int before, int count)
            {

            }
        }

        /// <summary>
        /// Mirrors the quantity watcher but stores the unit price, so editing either field gives
        /// the same line total.
        /// </summary>
        public class UnitPriceEditTextTextWatcher : Object, ITextWatcher
        {
            private CommodityDescriptionDTO _commodityDescriptionDTO;

            private Action _calculateTotalAction;

            private TextView _linePriceTV;

            private string _currency;

            public UnitPriceEditTextTextWatcher(Action calculateTotalAction)
            {
                _calculateTotalAction = calculateTotalAction;
            }

            public void UpdateItem(string currency, CommodityDescriptionDTO commodityDescriptionDTO, TextView linePriceTV)
            {
                _currency = currency;
                _commodityDescriptionDTO = commodityDescriptionDTO;
                _linePriceTV = linePriceTV;
            }

            public void AfterTextChanged(IEditable s)
            {
                if (s != null && _commodityDescriptionDTO != null)
                {
                    _commodityDescriptionDTO.UnitPrice = s.ToString();
                    // Uses the new unit price and the stored quantity; with "1.25" and "2" parsed
                    // as 1.25 and 2, the product is 2.50.
                    _commodityDescriptionDTO.LineTotal = (_commodityDescriptionDTO.UnitPrice.ParserStringToDecimal() *
                                                _commodityDescriptionDTO.Quantity.ParserStringToDecimal()).ToString();
                    _linePriceTV.Text = ZalmeRexStringResource.LineTotalText + ": " + _currency + _commodityDescriptionDTO.LineTotal;
                    // The shared callback runs after LineTotal is stored, so a total built from
                    // the items sees the new line value.
                    _calculateTotalAction();
                }
            }

            public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
            {

            }

            public void OnTextChanged(ICharSequence s, int start, int before, int count)
            {

            }
        }
    }
}
