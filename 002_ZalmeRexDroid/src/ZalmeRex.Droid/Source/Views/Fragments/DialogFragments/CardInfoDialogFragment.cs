/*
 * Charges a Stripe card payment in two calls made one after the other. The pay button reads and
 * checks the card fields, builds the token data from the payment details, and then asks the server
 * for the charge. A successful charge stores its return code on the payment details and starts the
 * call that updates them. The outcome is built by CompleteStripePayment, which closes the dialog
 * and passes a ResponseDTO<bool> to the callback given to NewInstance. A failed charge passes
 * false, and the update's result never changes the outcome of a charge that went through.
 * _isApiCallInProgress blocks the pay and cancel buttons while either call runs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using DortaRen;
using DortaRen.TopUpCreditSystem.Response;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments.DialogFragments
{
    /// <summary>
    /// Takes the card of a Stripe payment (number, expiry, CVV), checks it, has the server charge it and keeps the
    /// charge with the payment's Stripe details. The outcome is handed back: Data is true when the card was charged.
    /// </summary>
    public class CardInfoDialogFragment : Android.Support.V4.App.DialogFragment
    {
        #region Data Members

        #region Views

        TextView _cardAmountTV;
        EditText _cardNumberET;
        EditText _cardExpiryMonthET;
        EditText _cardExpiryYearET;
        EditText _cardCvvET;
        ProgressBar _progressBar;
        Button _payBtn;
        Button _cancelBtn;

        #endregion

        /// <summary>
        /// The payment being charged; it is shown as the amount, used to build the token data and
        /// sent with the update, which also carries the charge's return code.
        /// </summary>
        StripeDetails _stripeDetails;
        /// <summary>
        /// Called once per dialog with the outcome, right after the dialog is dismissed.
        /// </summary>
        Action<ResponseDTO<bool>> _onStripePaymentCompletion;
        InvoiceViewModel _invoiceViewModel;
        /// <summary>
        /// Set and cleared only by ShowProgress; while true, Pay and Cancel do nothing.
        /// </summary>
        bool _isApiCallInProgress;
        CancellationTokenSource _cancellationTokenSource;

        #endregion

        #region Constructors

        public CardInfoDialogFragment()
        {

        }

        #endregion

        #region Public Methods

        public static CardInfoDialogFragment NewInstance(StripeDetails stripeDetails, Action<ResponseDTO<bool>> onStripePaymentCompletion)
        {
            var fragment = new CardInfoDialogFragment();
            fragment._stripeDetails = stripeDetails;
            fragment._onStripePaymentCompletion = onStripePaymentCompletion;
            return fragment;
        }

        #endregion

        #region Overridden Methods

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.dialog_card_info, container, false);
            Initialization(view);
            InitializeListeners();
            return view;
        }

        public override void OnDestroy()
        {
            // Cancels whichever of the two calls was started last.
            _cancellationTokenSource?.Cancel();

            base.OnDestroy();
        }

        #endregion

        #region Private Methods

        private void Initialization(View rootView)
        {
            _invoiceViewModel = ZalmeRexApp.Container.Get<InvoiceViewModel>();

            _cardAmountTV = rootView.FindViewById<TextView>(Resource.Id.cardAmountTV);
            _cardNumberET = rootView.FindViewById<EditText>(Resource.Id.cardNumberET);
            _cardExpiryMonthET = rootView.FindViewById<EditText>(Resource.Id.cardExpiryMonthET);
            _cardExpiryYearET = rootView.FindViewById<EditText>(Resource.Id.cardExpiryYearET);
            _cardCvvET = rootView.FindViewById<EditText>(Resource.Id.cardCvvET);
            _progressBar = rootView.FindViewById<ProgressBar>(Resource.Id.cardProgressBar);
            _payBtn = rootView.FindViewById<Button>(Resource.Id.cardPayBtn);
            _cancelBtn = rootView.FindViewById<Button>(Resource.Id.cardCancelBtn);

            // Currency symbol followed by the amount with two decimals: an amount of 12.5 shows as
            // the symbol then 12.50.
            _cardAmountTV.Text = _stripeDetails != null ? string.Format("{0}{1}", _invoiceViewModel.GetCurrencySymbolFromPreference(), _stripeDetails.Amount.ToString("0.00")) : "";
        }

        private void InitializeListeners()
        {
            _payBtn.Click += OnPayBtnClick;
            _cancelBtn.Click += (sender, e) =>
            {
                // Cancel is ignored during a call, so the dialog cannot be closed before its
                // result is handed back.
                if (!_isApiCallInProgress)
                {
                    Dismiss();
                }
            };
        }

        private void ShowProgress(bool show)
        {
            _isApiCallInProgress = show;
            if (_progressBar != null)
            {
                _progressBar.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
            }
            if (_payBtn != null)
            {
                // The pay button is also disabled while the call runs, on top of the flag check in
                // OnPayBtnClick.
                _payBtn.Enabled = !show;
            }
        }

        private bool IsActivityNullOrFinishing()
        {
            // Results that come back once the dialog is detached or the activity is finishing are
            // dropped: the progress stays on and the callback is not called.
            return Activity == null || Activity.IsFinishing || !IsAdded;
        }

        /// <summary>
        /// The expiry year as four digits: 27 is 2027
        /// </summary>
        private int GetExpiryYear(string expiryYearText)
        {
            int expiryYear = ApplicationUtility.ParserStringToInt(expiryYearText?.Trim());
            // Only 1 to 99 get 2000 added; 2027 stays 2027, and 0 stays 0 and is left to the card
            // check.
            return expiryYear > 0 && expiryYear < 100 ? 2000 + expiryYear : expiryYear;
        }

        /// <summary>
        /// Hands the outcome back and closes the dialog
        /// </summary>
        private void CompleteStripePayment(bool isPaid, ResponseStatus status, string message)
        {
            ResponseDTO<bool> result = new ResponseDTO<bool>
            {
                Data = isPaid,
                IsSuccess = isPaid,
                Status = status,
                Message = message
            };

            // The dialog is closed before the callback runs, so the callback can show its own UI.
            Dismiss();
            _onStripePaymentCompletion?.Invoke(result);
        }

        #endregion

        #region Listener Methods

        private void OnPayBtnClick(object sender, EventArgs e)
        {
            // A second tap during a call is ignored, so a card is not charged twice from one
            // dialog.
            if (_isApiCallInProgress)
            {
                return;
            }

            UtilityDroid.HideSoftKeyboard(Activity, _cardNumberET);

            // Spaces and dashes are removed, so 1234 5678-9012 becomes 123456789012.
            string cardNumber = (_cardNumberET.Text ?? "").Replace(" ", "").Replace("-", "");
            int expiryMonth = ApplicationUtility.ParserStringToInt(_cardExpiryMonthET.Text?.Trim());
            int expiryYear = GetExpiryYear(_cardExpiryYearET.Text);
            string cvv = _cardCvvET.Text?.Trim();

            // An empty message means the card data passed the check; any other message is shown,
            // and no call is made.
            string errorMsg = ApplicationUtility.IsCreditCardInfoValid(cardNumber, expiryMonth, expiryYear, cvv);
            if (!string.IsNullOrEmpty(errorMsg))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, errorMsg);
                return;
            }

            // The card number and expiry are combined with the payment details into the data for
            // the charge call.
            StripeTokenResponse stripeTokenResponse = _invoiceViewModel.CreateStripeTokenResponse(_stripeDetails, cardNumber, expiryMonth, expiryYear);
            GetChargeApiCall(stripeTokenResponse);
        }

        #endregion

        #region API Calls

        private async void GetChargeApiCall(StripeTokenResponse stripeTokenResponse)
        {
            ShowProgress(true);
            ResponseDTO<StripeGetChargeResDTO> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                // The charge call is cancelled after 120000 ms, which is two minutes.
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.GetChargeApiCall(stripeTokenResponse, token);
            });

            ParseGetChargeResponse(response);
        }

        private async void UpdateStripeApiCall(ResponseDTO<StripeGetChargeResDTO> chargeResponse)
        {
            ShowProgress(true);
            ResponseDTO<bool?> response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.UpdateStripeApiCall(_stripeDetails, token);
            });

            ParseUpdateStripeResponse(response, chargeResponse);
        }

        #endregion

        #region Api Responses

        private void ParseGetChargeResponse(ResponseDTO<StripeGetChargeResDTO> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShowProgress(false);

            // Missing data counts as a failure even when the status is Success.
            if (response == null || response.Status != ResponseStatus.Success || response.Data == null)
            {
                string chargeErrorMsg = response?.Data?.ChargeResponse?.ErrorMessage;
                // The response's own message comes first, then the charge's error message, then
                // the default text.
                string errorMsg = response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : !string.IsNullOrEmpty(chargeErrorMsg) ? chargeErrorMsg : ZalmeRexStringResource.ApiCallGetChargeErrorMsg;
                CompleteStripePayment(false, response != null ? response.Status : ResponseStatus.ERROR, errorMsg);
                return;
            }

            // The payment's details keep the charge's return code
            if (_stripeDetails != null && response.Data.ChargeResponse != null && !string.IsNullOrEmpty(response.Data.ChargeResponse.ReturnCode))
            {
                _stripeDetails.ReturnCode = response.Data.ChargeResponse.ReturnCode;
            }

            // The progress is shown again at once for the update call, which is the second of the
            // two.
            UpdateStripeApiCall(response);
        }

        private void ParseUpdateStripeResponse(ResponseDTO<bool?> response, ResponseDTO<StripeGetChargeResDTO> chargeResponse)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShowProgress(false);

            // The card is charged either way; a failed update is only logged
            if (response == null || response.Status != ResponseStatus.Success || !response.Data.GetValueOrDefault())
            {
                // A null Data in the update counts as not updated, in the same way as false.
                UtilityDroid.WriteLogD(nameof(CardInfoDialogFragment), response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallUpdateStripeNoDataMsg);
            }

            // chargeResponse.Data was checked as not null before the update started.
            string paymentInformation = chargeResponse.Data.ChargeResponse?.PaymentInformation;
            // The success message is the charge response's message, or its payment information, or
            // the default text, in that order.
            string message = !string.IsNullOrEmpty(chargeResponse.Message) ? chargeResponse.Message : !string.IsNullOrEmpty(paymentInformation) ? paymentInformation : ZalmeRexStringResource.PaymentProcessSuccessMsg;
            CompleteStripePayment(true, ResponseStatus.Success, message);
        }

        #endregion
    }
}
