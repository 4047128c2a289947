/*
 * Shows one editable row per package entry of a quotation in a RecyclerView; each row has weight,
 * length, width and height text fields, a box-size spinner and a remove control. The adapter reads
 * and writes the rows directly in the shared QuotationDTO's PackageDetail list, so edits in a row
 * change the caller's model in place. Each view holder owns four text watchers that are pointed at
 * the bound PackageDetailDTO on every bind. Typing copies the text into that item, and the weight
 * watcher then runs the total callback. Choosing a box size copies that packaging's dimensions
 * into the row's item, refreshes the visible fields and recalculates the total. The remove control
 * raises RemoveBtnClick with the row's position for the owner to act on.
 */
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using System;
using System.Linq;
using ZalmeRex.Resources;
using ZalmeRex.Model.Customer.Shared;
using System.Collections.Generic;
using ZalmeRex.Model.Customer.Quote;

namespace ZalmeRex.Droid.Source.Views.Adapters
{
    public class QuickQuotesPackagingDetailsRVAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        /// <summary>
        /// Passed to each view holder, which uses it to build the spinner's ArrayAdapter.
        /// </summary>
        private Context _context;
        /// <summary>
        /// Its PackageDetail list supplies the rows and its Packaging list supplies the box-size
        /// choices; row edits change its items in place.
        /// </summary>
        private QuotationDTO _quotationVM;
        private string _packageType;
        /// <summary>
        /// Used to find the on-screen holder for a row when a box-size choice must refresh that
        /// row's fields.
        /// </summary>
        private RecyclerView _recyelrView;
        /// <summary>
        /// Runs after weight edits and after box-size choices.
        /// </summary>
        private Action _calculateTotalAction;
        private Action<PackageDetailDTO> _itemUpdateAction;
        /// <summary>
        /// Carries the row's layout position; the adapter removes nothing itself, so the subscriber
        /// must change PackageDetail and notify the adapter.
        /// </summary>
        public event EventHandler<int> RemoveBtnClick;

        public QuickQuotesPackagingDetailsRVAdapter(Context context,
            QuotationDTO quotationVM,
            string packageType,
            RecyclerView recyelrView,
            Action calculateTotalAction,
            Action<PackageDetailDTO> itemUpdateAction)
        {
            _context = context;
            _quotationVM = quotationVM;
            _packageType = packageType;
            _recyelrView = recyelrView;
            _calculateTotalAction = calculateTotalAction;
            _itemUpdateAction = itemUpdateAction;
        }

        /// <summary>
        /// The row count follows PackageDetail directly, so adding or removing entries needs a
        /// matching notify call from the owner.
        /// </summary>
        public override int ItemCount { get { return _quotationVM.PackageDetail.Count; } }

        /// <summary>
        /// The watchers are retargeted before the fields' text is set. Setting Text fires
        /// AfterTextChanged, so this order makes that echo write the values back into the item
        /// being bound rather than into the item a recycled holder showed before. The weight echo
        /// also runs the total callback.
        /// </summary>
        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = (QuickQuotesPackagingDetailsViewHolder)holder;
            viewHolder.weightTextChangeListener.UpdateItem(_quotationVM.PackageDetail[position]);
            viewHolder.lengthTextChangeListener.UpdateItem(_quotationVM.PackageDetail[position]);
            viewHolder.heightTextChangeListener.UpdateItem(_quotationVM.PackageDetail[position]);
            viewHolder.widthTextChangeListener.UpdateItem(_quotationVM.PackageDetail[position]);
            viewHolder.weighthValueET.Text = _quotationVM.PackageDetail[position].Weight;
            viewHolder.lengthValueET.Text = _quotationVM.PackageDetail[position].Length;
            viewHolder.widthValueET.Text = _quotationVM.PackageDetail[position].Width;
            viewHolder.heightValueET.Text = _quotationVM.PackageDetail[position].Height;
            // The spinner's tag is how the selection handler knows which PackageDetail entry to
            // overwrite.
            viewHolder.weighthValueET.Tag = position;
            viewHolder.boxSizeOptionsSpinner.Tag = position;
            // Row 0 has its remove control disabled, so the list cannot be emptied through this
            // control.
            viewHolder.removeImgTV.Enabled = position == 0 ? false : true;
        }

        /// <summary>
        /// Each holder gets its own four watcher instances, which later follow whichever item the
        /// holder is bound to; the spinner handler routes every row to the same adapter method.
        /// </summary>
        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.list_item_quick_quotes_packaging_details, parent, false);

            return new QuickQuotesPackagingDetailsViewHolder(itemView,
                _context,
                _quotationVM,
                (position) => OnRemoveBtnClick(position),
                new WeightEditTextTextWatcher(_calculateTotalAction, _itemUpdateAction),
                new LengthEditTextTextWatcher(_calculateTotalAction, _itemUpdateAction),
                new WidthEditTextTextWatcher(_calculateTotalAction, _itemUpdateAction),
                new HeightEditTextTextWatcher(_calculateTotalAction, _itemUpdateAction),
                (sender, e) => OnBoxSizeOptionsSpinnerItemSelect(sender, e));
        }

        /// <summary>
        /// Only swaps the references; nothing is notified here. Holders already created keep the
        /// spinner list they built from the earlier quotation's Packaging.
        /// </summary>
        public void SetItems(QuotationDTO quotationVM, string packageType)
        {
            _quotationVM = quotationVM;
            _packageType = packageType;
        }

        /// <summary>
        /// e.Position indexes the spinner list, whose entry 0 is the prompt text, so the packaging
        /// index is position - 1. For example, picking position 3 copies Packaging[2]'s weight,
        /// length, height and width; picking the prompt at position 0 sets all four to "0".
        /// </summary>
        private void OnBoxSizeOptionsSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var position = e.Position;
            var spinner = (Spinner)sender;
            var listItemIndex = Convert.ToInt32(spinner.Tag);
            _quotationVM.PackageDetail[listItemIndex].Weight = position > 0 && (position - 1) <= _quotationVM.Packaging.Count ? _quotationVM.Packaging[position - 1].weight : "0";
            _quotationVM.PackageDetail[listItemIndex].Length = position > 0 && (position - 1) <= _quotationVM.Packaging.Count ? _quotationVM.Packaging[position - 1].length : "0";
            _quotationVM.PackageDetail[listItemIndex].Height = position > 0 && (position - 1) <= _quotationVM.Packaging.Count ? _quotationVM.Packaging[position - 1].height : "0";
            _quotationVM.PackageDetail[listItemIndex].Width = position > 0 && (position - 1) <= _quotationVM.Packaging.Count ? _quotationVM.Packaging[position - 1].width : "0";

            // FindViewHolderForAdapterPosition gives null for a row that is not currently laid
            // out; then only the model changes, and the fields show the new values at the next
            // bind. Setting the text here also fires the watchers, which write the same values
            // back.
            var viewHolder = (QuickQuotesPackagingDetailsViewHolder)_recyelrView.FindViewHolderForAdapterPosition(listItemIndex);
            if (viewHolder != null)
            {
                viewHolder.weighthValueET.Text = _quotationVM.PackageDetail[listItemIndex].Weight;
                viewHolder.lengthValueET.Text = _quotationVM.PackageDetail[listItemIndex].Length;
                viewHolder.widthValueET.Text = _quotationVM.PackageDetail[listItemIndex].Width;
                viewHolder.heightValueET.Text = _quotationVM.PackageDetail[listItemIndex].Height;
            }

            // Runs once after all four values are stored, so the total sees the whole chosen box.
            _calculateTotalAction();
        }

        private void OnRemoveBtnClick(int position)
        {
            RemoveBtnClick?.Invoke(this, position);
        }

        /// <summary>
        /// Holds a row's views and its listeners. Its spinner list is built once, in the
        /// constructor, from the quotation passed at creation.
        /// </summary>
        public class QuickQuotesPackagingDetailsViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
        {
            public Context context;
            public QuotationDTO quotationVM;
            public EditText weighthValueET;
            public Spinner boxSizeOptionsSpinner;
            public TextView dimensionUnitSpinnerDropdownImgTV;
            public EditText lengthValueET;
            public EditText widthValueET;
            public EditText heightValueET;
            public TextView removeImgTV;
            public WeightEditTextTextWatcher weightTextChangeListener;
            public LengthEditTextTextWatcher lengthTextChangeListener;
            public WidthEditTextTextWatcher widthTextChangeListener;
            public HeightEditTextTextWatcher heightTextChangeListener;
            public EventHandler<AdapterView.ItemSelectedEventArgs> boxSizeOptionsSpinnerItemChangeListener;

            public QuickQuotesPackagingDetailsViewHolder(View view,
                Context context,
                QuotationDTO quotationVM,
                Action<int> removeBtnClickListener,
                WeightEditTextTextWatcher weightTextChangeListener,
                LengthEditTextTextWatcher lengthTextChangeListener,
                WidthEditTextTextWatcher widthTextChangeListener,
                HeightEditTextTextWatcher heightTextChangeListener,
                EventHandler<AdapterView.ItemSelectedEventArgs> boxSizeOptionsSpinnerItemChangeListener) : base(view)
            {
                this.context = context;
                this.quotationVM = quotationVM;
                this.weightTextChangeListener = weightTextChangeListener;
                this.lengthTextChangeListener = lengthTextChangeListener;
                this.widthTextChangeListener = widthTextChangeListener;
                this.heightTextChangeListener = heightTextChangeListener;
                this.boxSizeOptionsSpinnerItemChangeListener = boxSizeOptionsSpinnerItemChangeListener;
                weighthValueET = (EditText)view.FindViewById(Resource.Id.weightValueET);
                boxSizeOptionsSpinner = (Spinner)view.FindViewById(Resource.Id.boxSizeSpinner);
                dimensionUnitSpinnerDropdownImgTV = (TextView)view.FindViewById(Resource.Id.dimensionUnitSpinnerDropdownImgTV);
                lengthValueET = (EditText)view.FindViewById(Resource.Id.lengthValueET);
                widthValueET = (EditText)view.FindViewById(Resource.Id.widthValueET);
                heightValueET = (EditText)view.FindViewById(Resource.Id.heightValueET);
                removeImgTV = (TextView)view.FindViewById(Resource.Id.removeImgTV);
                // LayoutPosition is read when the click happens rather than captured here, so a
                // recycled holder reports the row it currently shows.
                removeImgTV.Click += (sender, e) => { removeBtnClickListener(LayoutPosition); };
                weighthValueET.AddTextChangedListener(weightTextChangeListener);
                lengthValueET.AddTextChangedListener(lengthTextChangeListener);
                widthValueET.AddTextChangedListener(widthTextChangeListener);
                heightValueET.AddTextChangedListener(heightTextChangeListener);

                boxSizeOptionsSpinner.Adapter = null;
                // Packaging names in order with the prompt inserted at index 0, so spinner index i
                // above 0 maps to Packaging[i - 1], matching the selection handler.
                List<string> allPackages = quotationVM.Packaging.Select(p => p.name).ToList();
                allPackages.Insert(0, ZalmeRexStringResource.SelectBoxSizeText);
                var dataAdapter = new ArrayAdapter<string>(context, Resource.Layout.layout_saved_address_spinner_item, allPackages);
                boxSizeOptionsSpinner.Selected = false;
                dataAdapter.SetDropDownViewResource(Resource.Layout.spinner_drop_down_item);
                boxSizeOptionsSpinner.Adapter = dataAdapter;
                // Removing the handler first keeps it from being attached twice. Adding it only in
                // a posted action is meant to let the selection callback that a Spinner delivers
                // after it gets an adapter run first without reaching the handler, so building a
                // row does not overwrite its stored dimensions with "0".
                boxSizeOptionsSpinner.ItemSelected -= boxSizeOptionsSpinnerItemChangeListener;
                boxSizeOptionsSpinner.Post(() =>
                {
                    boxSizeOptionsSpinner.ItemSelected += boxSizeOptionsSpinnerItemChangeListener;
                });
            }
        }

        /// <summary>
        /// Stores the weight field's text into the bound item and, unlike the length, height and
        /// width watchers, also runs the total callback.
        /// </summary>
        public class WeightEditTextTextWatcher : Java.Lang.Object, ITextWatcher
        {
            private PackageDetailDTO _packageDetailDTO;
            private Action _calculateTotalAction;
            private Action<PackageDetailDTO> _itemUpdateAction;

            public WeightEditTextTextWatcher(Action calculateTotalAction, Action<PackageDetailDTO> itemUpdateAction)
            {
                _calculateTotalAction = calculateTotalAction;
                _itemUpdateAction = itemUpdateAction;
            }

            /// <summary>
            /// Until this is called the target is null, and AfterTextChanged does nothing.
            /// </summary>
            public void UpdateItem(PackageDetailDTO packageDetailDTO)
            {
                _packageDetailDTO = packageDetailDTO;
            }

            /// <summary>
            /// Stores the raw text with no parsing, so an empty field stores an empty string, and
            /// the total is recalculated on each change.
            /// </summary>
            public void AfterTextChanged(IEditable s)
            {
                if (s != null && _packageDetailDTO != null)
                {
                    _packageDetailDTO.Weight = s.ToString();
                    _calculateTotalAction();
                }
            }

            /// <summary>
            /// Left empty; only AfterTextChanged is used, and the remaining members exist because
            /// ITextWatcher requires them.
            /// </summary>
            public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
            {

            }

            public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
            {
            }
        }


        /// <summary>
        /// Same pattern as the weight watcher, storing into Length but not running the total
        /// callback.
        /// </summary>
        public class LengthEditTextTextWatcher : Java.Lang.Object, ITextWatcher
        {
            private PackageDetailDTO _packageDetailDTO;
            private Action _calculateTotalAction;
            private Action<PackageDetailDTO> _itemUpdateAction;

            public LengthEditTextTextWatcher(Action calculateTotalAction, Action<PackageDetailDTO> itemUpdateAction)
            {
                _calculateTotalAction = calculateTotalAction;
                _itemUpdateAction = itemUpdateAction;
            }

            public void UpdateItem(PackageDetailDTO packageDetailDTO)
            {
                _packageDetailDTO = packageDetailDTO;
            }

            /// <summary>
            /// Edits to length alone do not refresh the total; it is recalculated at the next
            /// weight change or box-size choice.
            /// </summary>
            public void AfterTextChanged(IEditable s)
            {
                if (s != null && _packageDetailDTO != null)
                {
                    _packageDetailDTO.Length = s.ToString();
                }
            }

            public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
            {

            }

            public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
            {
            }
        }


        /// <summary>
        /// Same pattern as the length watcher, storing into Height without recalculating the total.
        /// </summary>
        public class HeightEditTextTextWatcher : Java.Lang.Object, ITextWatcher
        {
            private PackageDetailDTO _packageDetailDTO;
            private Action _calculateTotalAction;
            private Action<PackageDetailDTO> _itemUpdateAction;

            public HeightEditTextTextWatcher(Action calculateTotalAction, Action<PackageDetailDTO> itemUpdateAction)
            {
                _calculateTotalAction = calculateTotalAction;
                _itemUpdateAction = itemUpdateAction;
            }

            public void UpdateItem(PackageDetailDTO packageDetailDTO)
            {
                _packageDetailDTO = packageDetailDTO;
            }

            /// <summary>
            /// Stores the raw height text, empty string included, once UpdateItem has set a target.
            /// </summary>
            public void AfterTextChanged(IEditable s)
            {
                if (s != null && _packageDetailDTO != null)
                {
                    _packageDetailDTO.Height = s.ToString();
                }
            }

            public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
            {

            }

            public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
            {
            }
        }

        /// <summary>
        /// Same pattern as the length watcher, storing into Width without recalculating the total.
        /// </summary>
        public class WidthEditTextTextWatcher : Java.Lang.Object, ITextWatcher
        {
            private PackageDetailDTO _packageDetailDTO;
            private Action _calculateTotalAction;
            private Action<PackageDetailDTO> _itemUpdateAction;

            public WidthEditTextTextWatcher(Action calculateTotalAction, Action<PackageDetailDTO> itemUpdateAction)
            {
                _calculateTotalAction = calculateTotalAction;
                _itemUpdateAction = itemUpdateAction;
            }

            public void UpdateItem(PackageDetailDTO packageDetailDTO)
            {
                _packageDetailDTO = packageDetailDTO;
            }

            /// <summary>
            /// Stores the raw width text, empty string included, once UpdateItem has set a target.
            /// </summary>
            public void AfterTextChanged(IEditable s)
            {
                if (s != null && _packageDetailDTO != null)
                {
                    _packageDetailDTO.Width = s.ToString();
                }
            }

            public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
            {

            }

            public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
            {
            }
        }
    }
}
