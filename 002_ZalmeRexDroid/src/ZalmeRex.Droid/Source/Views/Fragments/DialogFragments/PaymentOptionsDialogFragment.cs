/*
 * Lists three fixed payment options in a dialog. Picking one enables the proceed button, labelled
 * Pay for an invoice payment and Top up otherwise. Proceed closes the dialog and passes the chosen
 * option to the callback. The invoice flag is also stored in Arguments so the label survives
 * re-creation; the callback lives only in a field.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Resources;

namespace ZalmeRex.Droid.Source.Views.Fragments.DialogFragments
{
    /// <summary>
    /// The payment options (card, PayPal, Sage Pay): the one picked is handed back when the user proceeds.
    /// An invoice payment proceeds with Pay, a wallet top-up with Top up.
    /// </summary>
    public class PaymentOptionsDialogFragment : Android.Support.V4.App.DialogFragment
    {
        #region Data Members

        #region Views

        RecyclerView _paymentOptionsRV;
        Button _proceedBtn;
        Button _cancelBtn;

        #endregion

        PaymentOptionsRVAdapter _paymentOptionsRVAdapter;
        bool _isInvoicePayment;
        Action<ListItemDTO> _onSelectPaymentOption;

        #endregion

        #region Constructors

        public PaymentOptionsDialogFragment()
        {

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The flag goes into both the field and the Arguments bundle. Initialization reads the
        /// bundle and falls back to the field.
        /// </summary>
        public static PaymentOptionsDialogFragment NewInstance(bool isInvoicePayment, Action<ListItemDTO> onSelectPaymentOption)
        {
            var fragment = new PaymentOptionsDialogFragment();
            fragment._isInvoicePayment = isInvoicePayment;
            var args = new Bundle();
            args.PutBoolean("isInvoicePayment", isInvoicePayment);
            fragment.Arguments = args;
            fragment._onSelectPaymentOption = onSelectPaymentOption;
            return fragment;
        }

        #endregion

        #region Overridden Methods

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.dialog_payment_options, container, false);
            Initialization(view);
            InitializeListeners();
            SetPaymentOptionsRVAdapter();
            return view;
        }

        #endregion

        #region Private Methods

        private void Initialization(View rootView)
        {
            _paymentOptionsRV = rootView.FindViewById<RecyclerView>(Resource.Id.paymentOptionsRV);
            _paymentOptionsRV.SetLayoutManager(new LinearLayoutManager(Activity));
            _paymentOptionsRV.SetItemAnimator(new DefaultItemAnimator());

            _proceedBtn = rootView.FindViewById<Button>(Resource.Id.proceedBtn);
            if (Arguments != null)
            {
                _isInvoicePayment = Arguments.GetBoolean("isInvoicePayment", _isInvoicePayment);
            }
            _proceedBtn.Text = _isInvoicePayment ? Resources.GetString(Resource.String.label_pay) : Resources.GetString(Resource.String.label_top_up);
            // The button stays disabled until the adapter reports a selection.
            _proceedBtn.Enabled = false;
            _cancelBtn = rootView.FindViewById<Button>(Resource.Id.cancelBtn);
        }

        private void InitializeListeners()
        {
            _proceedBtn.Click += OnProceedBtnClick;
            _cancelBtn.Click += (sender, e) => Dismiss();
        }

        private void SetPaymentOptionsRVAdapter()
        {
            _paymentOptionsRVAdapter = new PaymentOptionsRVAdapter(Activity, GetPaymentOptions());
            _paymentOptionsRVAdapter.ItemClick += OnPaymentOptionsRVItemClick;
            _paymentOptionsRV.SetAdapter(_paymentOptionsRVAdapter);
        }

        /// <summary>
        /// The gateways a payment can go through: the name shown and the payment option type as the value
        /// </summary>
        private List<ListItemDTO> GetPaymentOptions()
        {
            // Each Value holds the option's PaymentOptionTypeEnum number as text, which the
            // callback receives in the chosen item. The order here is the order shown.
            return new List<ListItemDTO>()
            {
                new ListItemDTO { Name = ZalmeRexStringResource.PaymentGatewayCard, Value = ((int)PaymentOptionTypeEnum.StripeCards_Gateway).ToString() },
                new ListItemDTO { Name = ZalmeRexStringResource.PaymentGatewayPayPal, Value = ((int)PaymentOptionTypeEnum.PayPal_Payments_Standard).ToString() },
                new ListItemDTO { Name = ZalmeRexStringResource.PaymentGatewaySagePay, Value = ((int)PaymentOptionTypeEnum.Sagepay_Gateway).ToString() }
            };
        }

        #endregion

        #region Listener Methods

        private void OnPaymentOptionsRVItemClick(object sender, int position)
        {
            // This is recomputed from the adapter's selection on every click, so unselecting an
            // item disables proceed again.
            _proceedBtn.Enabled = _paymentOptionsRVAdapter.SelectedItems != null && _paymentOptionsRVAdapter.SelectedItems.Count > 0;
        }

        private void OnProceedBtnClick(object sender, EventArgs e)
        {
            // Guards against a tap with nothing selected, in case the button is enabled by other
            // means.
            if (_paymentOptionsRVAdapter == null || _paymentOptionsRVAdapter.SelectedItems == null || _paymentOptionsRVAdapter.SelectedItems.Count == 0)
            {
                return;
            }

            // SelectedItems holds positions. The first one indexes the adapter's items, so with
            // several selected only the first is returned.
            ListItemDTO selectedPaymentOption = _paymentOptionsRVAdapter.GetItems()[_paymentOptionsRVAdapter.SelectedItems[0]];
            // The dialog is dismissed before the callback runs, so whatever the callback opens
            // appears after this dialog has begun closing.
            Dismiss();
            _onSelectPaymentOption?.Invoke(selectedPaymentOption);
        }

        #endregion
    }
}
