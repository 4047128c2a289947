/*
 * Shows the customer's credit balance and a grid of top-up amounts, and runs a top-up through
 * Stripe, PayPal or Sage Pay. Once the activity is created it loads the balance, then the top-up
 * info, whose return code goes into later payment requests. Choosing a payment option in a dialog
 * starts a chain of calls: create the gateway request, pass the result to an update call, then
 * open a card dialog or payment page. The completion callback of that dialog or page shows the
 * outcome and reloads the balance. Every API call runs in Task.Run with a two-minute cancellation
 * token kept in one shared field, and each response handler first returns if the activity is gone.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DortaRen;
using DortaRen.PaymentGateway;
using DortaRen.TopUpCreditSystem;
using GarroLix.Customer.PaymentGateway;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.Fragments.DialogFragments;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;
using PaymentGateway = ZalmeRex.Model.Common.GlobalTypes.PaymentGateway;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    ///<summary>
    ///<see cref="ProgressFragment"/> for the wallet: the credit balance, the amounts to top it up by and the top-up
    ///through a payment gateway (card, PayPal or Sage Pay, as the invoices are paid); the wallet activities are one tap away
    ///</summary>
    public class WalletFragment : ProgressFragment
    {
        #region Views

        /// <summary>
        /// The inflated wallet layout, held from OnCreateView until OnActivityCreated hands it to
        /// SetContentView.
        /// </summary>
        private View _contentView;
        private Context _context;
        private TextView _walletBalanceTV;
        private TextView _walletAddFundsInfoTV;
        private RecyclerView _walletAmountsRV;
        /// <summary>
        /// Disabled until a positive amount is selected; the click handler checks the amount again
        /// before starting a payment.
        /// </summary>
        private Button _walletTopUpBtn;
        private TextView _walletActivitiesTV;

        #endregion

        #region Fields

        /// <summary>
        /// Created on the first balance result for the current view and reused by later results; it
        /// holds the amounts and the selected positions.
        /// </summary>
        private WalletFundsAddRVAdapter _walletFundsAddRVAdapter;
        private WalletViewModel _walletViewModel;
        // The payment gateway calls are the invoice screen's
        private InvoiceViewModel _invoiceViewModel;
        /// <summary>
        /// Shared by every API call: each call replaces it with a fresh source, and OnDestroy
        /// cancels whichever source it holds at that moment.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Last good balance result; SetCreditBalanceData does nothing while it is null.
        /// </summary>
        private CreditBalanceResponse _creditBalanceResponse;
        /// <summary>
        /// Top-up info from the last good response; its ReturnCode goes into each payment form
        /// request, and OnTopUpCompletion sets it back to null before reloading.
        /// </summary>
        private TopUpCreditSystemResponse _topUpCreditSystemResponse;

        #endregion

        #region Constructor

        /// <summary>
        /// Parameterless constructor, which Android needs to recreate the fragment; NewInstance is
        /// the factory used to create one.
        /// </summary>
        public WalletFragment()
        {
        }

        ///<summary>
        ///returns new instance of this fragment
        ///</summary>
        public static WalletFragment NewInstance()
        {
            WalletFragment walletFragment = new WalletFragment();
            return walletFragment;
        }

        #endregion

        #region Initialization

        private void Initialization(View rootView)
        {
            _context = Activity;
            // Both view models are resolved from the app's Ninject container each time a view is
            // created.
            _walletViewModel = ZalmeRexApp.Container.Get<WalletViewModel>();
            _invoiceViewModel = ZalmeRexApp.Container.Get<InvoiceViewModel>();

            _walletBalanceTV = rootView.FindViewById<TextView>(Resource.Id.walletBalanceTV);
            _walletAddFundsInfoTV = rootView.FindViewById<TextView>(Resource.Id.walletAddFundsInfoTV);
            _walletTopUpBtn = rootView.FindViewById<Button>(Resource.Id.walletTopUpBtn);
            // Starts disabled; only a selection holding a positive amount enables it.
            _walletTopUpBtn.Enabled = false;
            _walletActivitiesTV = rootView.FindViewById<TextView>(Resource.Id.walletActivitiesTV);

            // Three amounts a row
            _walletAmountsRV = rootView.FindViewById<RecyclerView>(Resource.Id.walletAmountsRV);
            _walletAmountsRV.SetLayoutManager(new GridLayoutManager(Activity, 3));
            _walletAmountsRV.SetItemAnimator(new DefaultItemAnimator());

            // A new view gets a new adapter
            _walletFundsAddRVAdapter = null;
        }

        private void InitializeListeners()
        {
            // The handler also refuses while progress shows or when no positive amount is
            // selected, so a tap during a running request starts nothing.
            _walletTopUpBtn.Click += (sender, e) =>
            {
                if (!IsProgressShowing && GetSelectedTopUpAmount() > 0)
                {
                    ShowPaymentOptionsDialogFragment();
                }
            };

            // Opens the wallet activities screen through UtilityDroid.SetFragment, passing this
            // fragment's class name along with the new one's.
            _walletActivitiesTV.Click += (sender, e) =>
            {
                WalletActivitiesFragment fragment = WalletActivitiesFragment.NewInstance();
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, Class.Name, null, false, true);
            };
        }

        #endregion

        #region Lifecycle Methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Needed so the menu callbacks below run; they clear the menu, leaving this screen
            // without items, and reset the toolbar.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without attaching; the view returned below is the base class's, and this
            // layout is handed to SetContentView in OnActivityCreated.
            _contentView = inflater.Inflate(Resource.Layout.fragment_wallet, container, false);
            // Must run before InitializeListeners, which subscribes to the views found here.
            Initialization(_contentView);
            InitializeListeners();
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.empty_txt));
            // Content is shown and not empty from the start; loading is signalled through
            // ShownProgress by the API calls instead.
            SetContentShown(true);
            SetContentEmpty(false);
            SetTitle();

            // Starts the load chain: balance first, then top-up info once the balance succeeds.
            GetCreditBalanceApiCall();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            menu.Clear();
            SetTitle();
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            menu.Clear();
        }

        public override void OnDestroy()
        {
            // Only the latest source is held, so this cancels the request started most recently.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
            base.OnDestroy();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Casts Activity to MainActivity, so an exception results if the fragment is hosted by any
        /// other activity.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.WalletScreenTitle);
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.td_back_btn_identifier), Resources.GetString(Resource.String.back_btn_text));
        }

        private void SetCreditBalanceData()
        {
            // Nothing to show before the first successful balance load.
            if (_creditBalanceResponse == null)
            {
                return;
            }

            // Symbol and balance are joined with no space, e.g. "$" and 25.50 give "$25.50".
            _walletBalanceTV.Text = string.Format("{0}{1}", _walletViewModel.GetCurrencySymbolFromPreference(), _creditBalanceResponse.CreditBalance);
            SetWalletFundsAddRVAdapter(_creditBalanceResponse.PrepaidCreditAmounts);
        }

        private void SetWalletFundsAddRVAdapter(List<CreditBalanceAmount> items)
        {
            // A null list is shown as an empty grid rather than failing.
            if (items == null)
            {
                items = new List<CreditBalanceAmount>();
            }

            if (_walletFundsAddRVAdapter == null)
            {
                _walletFundsAddRVAdapter = new WalletFundsAddRVAdapter(Activity, items, _walletViewModel);
                _walletFundsAddRVAdapter.ItemClick += OnWalletFundsAddRVItemClick;
                _walletAmountsRV.SetAdapter(_walletFundsAddRVAdapter);
            }
            else
            {
                // Positions from the old list may not match the new one, so the selection is
                // cleared before the items are swapped.
                _walletFundsAddRVAdapter.SelectedItems.Clear();
                _walletFundsAddRVAdapter.SetItems(items);
                _walletFundsAddRVAdapter.NotifyDataSetChanged();
            }

            // With the selection gone, the button waits for a new tap.
            _walletTopUpBtn.Enabled = false;
        }

        /// <summary>
        /// One amount is topped up by: a tap selects it (and unselects the others), a second tap unselects it
        /// </summary>
        private void OnWalletFundsAddRVItemClick(object sender, int position)
        {
            bool isSelected = _walletFundsAddRVAdapter.SelectedItems.Contains(position);
            _walletFundsAddRVAdapter.SelectedItems.Clear();
            if (isSelected)
            {
                _walletFundsAddRVAdapter.SelectedItems.Add(position);
            }
            // Redraws every cell so the selection state shows; the button then follows whether the
            // selection holds a positive amount.
            _walletFundsAddRVAdapter.NotifyDataSetChanged();

            _walletTopUpBtn.Enabled = GetSelectedTopUpAmount() > 0;
        }

        /// <summary>
        /// Reads the amount at the first selected position, e.g. amounts "10", "20", "50" with
        /// position 1 selected give 20; no adapter, no selection or a position outside the list
        /// give 0.
        /// </summary>
        private decimal GetSelectedTopUpAmount()
        {
            if (_walletFundsAddRVAdapter == null || _walletFundsAddRVAdapter.SelectedItems.Count == 0)
            {
                return 0;
            }

            int position = _walletFundsAddRVAdapter.SelectedItems[0];
            List<CreditBalanceAmount> items = _walletFundsAddRVAdapter.GetItems();
            // The Amount string is parsed by ApplicationUtility.ParserStringToDecimal; the bounds
            // check keeps an index outside the current list from being read.
            return position >= 0 && position < items.Count ? ApplicationUtility.ParserStringToDecimal(items[position].Amount) : 0;
        }

        private void ShowPaymentOptionsDialogFragment()
        {
            // The dialog reports the chosen option to OnSelectPaymentOption.
            PaymentOptionsDialogFragment frag = PaymentOptionsDialogFragment.NewInstance(false, OnSelectPaymentOption);
            frag.Cancelable = true;
            frag.Show(Activity.SupportFragmentManager, "PaymentOptionsDialogFragment");
        }

        private void OnSelectPaymentOption(ListItemDTO selectedPaymentoption)
        {
            // Null means no option was chosen, so no payment is started.
            if (selectedPaymentoption == null)
            {
                return;
            }

            // Amount and return code are read when the option is chosen; if the top-up info never
            // loaded, a null return code is passed on.
            decimal amount = GetSelectedTopUpAmount();
            string returnCode = _topUpCreditSystemResponse != null ? _topUpCreditSystemResponse.ReturnCode : null;
            // The option's Value string is parsed to an int and matched against
            // PaymentOptionTypeEnum; any other value starts no payment.
            int paymentOptionType = ApplicationUtility.ParserStringToInt(selectedPaymentoption.Value);

            if (paymentOptionType == (int)PaymentOptionTypeEnum.Sagepay_Gateway)
            {
                // Sage Pay: top-up call, status check, update call, then a payment page.
                PaymentFormRequest paymentFormRequest = _walletViewModel.CreatePaymentFormRequestForTopUp(amount, returnCode, PaymentGateway.SAGEPAY);
                TopupSAGEPayApiCall(paymentFormRequest);
            }
            else if (paymentOptionType == (int)PaymentOptionTypeEnum.PayPal_Payments_Standard)
            {
                // PayPal: top-up call, update call, then a payment page built from the returned
                // data.
                PaymentFormRequest paymentFormRequest = _walletViewModel.CreatePaymentFormRequestForTopUp(amount, returnCode, PaymentGateway.PAYPAL);
                TopupPayPalApiCall(paymentFormRequest);
            }
            else if (paymentOptionType == (int)PaymentOptionTypeEnum.StripeCards_Gateway)
            {
                // Stripe: form call, update call, then the card dialog.
                PaymentFormRequest paymentFormRequest = _walletViewModel.CreatePaymentFormRequestForTopUp(amount, returnCode, PaymentGateway.STRIPE);
                GetStripeFormApiCall(paymentFormRequest);
            }
        }

        #endregion

        #region Private Methods For Payment

        private void ShowCardInfoDialogFragment(StripeDetails stripeDetails)
        {
            // The dialog reports back through OnStripePaymentCompletion.
            CardInfoDialogFragment frag = CardInfoDialogFragment.NewInstance(stripeDetails, OnStripePaymentCompletion);
            frag.Cancelable = true;
            frag.Show(Activity.SupportFragmentManager, "CardInfoDialogFragment");
        }

        private void OnStripePaymentCompletion(ResponseDTO<bool> response)
        {
            // A non-empty server message wins; otherwise Data picks the success or error text,
            // e.g. no message with Data true shows the success text, and a null response shows the
            // error text.
            string message = (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : (response != null && response.Data) ? ZalmeRexStringResource.PaymentProcessSuccessMsg : ZalmeRexStringResource.PaymentProcessErrorMsg;
            OnTopUpCompletion(message);
        }

        private void OnSagePayPaymentCompletion(ResponseDTO<bool> response)
        {
            // Same choice of message as for Stripe.
            string message = (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : (response != null) && response.Data ? ZalmeRexStringResource.PaymentProcessSuccessMsg : ZalmeRexStringResource.PaymentProcessErrorMsg;
            OnTopUpCompletion(message);
        }

        private void OnPaypalPaymentCompletion(bool response, string paymentStatus)
        {
            // Shows the status text from the PayPal page, or the error text when that is empty.
            OnTopUpCompletion(!string.IsNullOrEmpty(paymentStatus) ? paymentStatus : ZalmeRexStringResource.PaymentProcessErrorMsg);
        }

        /// <summary>
        /// Tells how the top-up went and reloads the balance (a next top-up gets a new return code)
        /// </summary>
        private void OnTopUpCompletion(string message)
        {
            // The callback may arrive after the activity is gone; then nothing is shown or
            // reloaded.
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            // Back from a payment page, the wallet is on screen again
            SetTitle();
            UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, message);
            _topUpCreditSystemResponse = null;
            GetCreditBalanceApiCall();
        }

        #endregion

        #region Api Calls

        /// <summary>
        /// async void, so no caller awaits it; the result is handled inside by
        /// ParseGetCreditBalanceResponse, which on success chains the top-up info load.
        /// </summary>
        private async void GetCreditBalanceApiCall()
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            // Progress stays on until the parse method turns it off.
            ShownProgress(true);

            ResponseDTO<CreditBalanceResponse> result = await Task.Run(async () =>
            {
                // Replaces the shared source; the token cancels the request after 120000 ms, that
                // is two minutes.
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _walletViewModel.GetCreditBalanceApiCall(token);
            });
            // Resumes on the calling context after the await, so the parse method can update
            // views.
            ParseGetCreditBalanceResponse(result);
        }

        /// <summary>
        /// Fetches the top-up info after a good balance load; the request is built with all three
        /// arguments null.
        /// </summary>
        private async void GetTopUpCreditInfoApiCall()
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(true);

            ResponseDTO<TopUpCreditSystemResponse> result = await Task.Run(async () =>
            {
                TopUpCreditSystemRequest topUpCreditSystemRequest = _walletViewModel.CreateGetTopUpCreditInfoRequest(null, null, null);
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _walletViewModel.GetTopUpCreditInfoApiCall(topUpCreditSystemRequest, token);
            });
            ParseGetTopUpCreditInfoResponse(result);
        }

        /// <summary>
        /// First Stripe step: gets the form details for the request, then
        /// ParseGetStripeFormResponse chains UpdateStripeApiCall.
        /// </summary>
        private async void GetStripeFormApiCall(PaymentFormRequest paymentFormRequest)
        {
            if (IsActivityNullOrFinishing() || (paymentFormRequest == null))
            {
                return;
            }

            // Progress is turned off only on a failure or by the update step's parse, so it stays
            // shown across the whole chain.
            ShownProgress(true);

            ResponseDTO<StripeDetails> result = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.GetStripeFormApiCall(paymentFormRequest, token);
            });
            ParseGetStripeFormResponse(result, paymentFormRequest);
        }

        /// <summary>
        /// First PayPal step; ParseTopupPayPalResponse chains UpdatePayPalApiCall.
        /// </summary>
        private async void TopupPayPalApiCall(PaymentFormRequest paymentFormRequest)
        {
            if (IsActivityNullOrFinishing() || (paymentFormRequest == null))
            {
                return;
            }

            ShownProgress(true);

            ResponseDTO<TopupPayPalResDTO> result = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.TopupPayPalApiCall(paymentFormRequest, token);
            });
            ParseTopupPayPalResponse(result, paymentFormRequest);
        }

        /// <summary>
        /// First Sage Pay step; ParseTopupSagePayResponse checks the returned status before
        /// chaining UpdateSagePayApiCall.
        /// </summary>
        private async void TopupSAGEPayApiCall(PaymentFormRequest paymentFormRequest)
        {
            if (IsActivityNullOrFinishing() || (paymentFormRequest == null))
            {
                return;
            }

            ShownProgress(true);

            ResponseDTO<TopupSAGEPayResDTO> result = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.TopupSAGEPayApiCall(paymentFormRequest, token);
            });
            ParseTopupSagePayResponse(result, paymentFormRequest);
        }

        /// <summary>
        /// Second PayPal step: sends the built PayPalDTO and keeps the top-up result so the payment
        /// URL can be built afterwards.
        /// </summary>
        private async void UpdatePayPalApiCall(TopupPayPalResDTO topupPayPalResDTO, PayPalDTO payPalDTO)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(true);

            ResponseDTO<bool?> result = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.UpdatePayPalApiCall(payPalDTO, token);
            });
            ParseUpdatePayPalResponse(result, topupPayPalResDTO);
        }

        /// <summary>
        /// Second Sage Pay step: sends the details and passes the top-up result on for its NextUrl.
        /// </summary>
        private async void UpdateSagePayApiCall(TopupSAGEPayResDTO topupSAGEPayResDTO, SagePayDetails sagePayDetails)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(true);

            ResponseDTO<bool?> result = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.UpdateSagePayApiCall(sagePayDetails, token);
            });
            ParseUpdateSagePayResponse(result, topupSAGEPayResDTO, sagePayDetails);
        }

        /// <summary>
        /// Second Stripe step: sends the details; on success the same details open the card dialog.
        /// </summary>
        private async void UpdateStripeApiCall(StripeDetails stripeDetails)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(true);

            ResponseDTO<bool?> result = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.UpdateStripeApiCall(stripeDetails, token);
            });
            ParseUpdateStripeResponse(result, stripeDetails);
        }

        #endregion

        #region Api Response Parsing

        private void ParseGetCreditBalanceResponse(ResponseDTO<CreditBalanceResponse> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            // A missing response, a non-success status or null data all count as failure; the
            // server message is shown when there is one.
            if ((response == null) || (response.Status != ResponseStatus.Success) || (response.Data == null))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetCreditBalanceErrorMsg);
                // On failure the top-up info is not loaded, so _topUpCreditSystemResponse keeps
                // whatever value it had.
                return;
            }

            _creditBalanceResponse = response.Data;
            SetCreditBalanceData();

            // Chained, not parallel: the top-up info is loaded only after a good balance.
            GetTopUpCreditInfoApiCall();
        }

        private void ParseGetTopUpCreditInfoResponse(ResponseDTO<TopUpCreditSystemResponse> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            if ((response == null) || (response.Status != ResponseStatus.Success) || (response.Data == null))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetTopUpCreditInfoErrorMsg);
                return;
            }

            _topUpCreditSystemResponse = response.Data;
            // Upper-cased for the info text, e.g. "usd" becomes "USD"; a missing value gives an
            // empty string.
            string currency = !string.IsNullOrEmpty(_topUpCreditSystemResponse.CurrencyUnits) ? _topUpCreditSystemResponse.CurrencyUnits.ToUpper() : "";
            _walletAddFundsInfoTV.Text = _walletViewModel.GetWalletAddInfoText(currency);
        }

        private void ParseGetStripeFormResponse(ResponseDTO<StripeDetails> response, PaymentFormRequest paymentFormRequest)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            // Progress is turned off here only on failure; on success the next call keeps it
            // shown.
            if ((response == null) || (response.Status != ResponseStatus.Success) || (response.Data == null))
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallStripeFormErroMsg);
                return;
            }

            // Details are built from the form result together with the original request.
            StripeDetails stripeDetails = _invoiceViewModel.CreateStripeDetailsFromGetStripeFormRes(response.Data, paymentFormRequest);
            UpdateStripeApiCall(stripeDetails);
        }

        private void ParseTopupPayPalResponse(ResponseDTO<TopupPayPalResDTO> response, PaymentFormRequest paymentFormRequest)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            if ((response == null) || (response.Status != ResponseStatus.Success) || (response.Data == null))
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallTopupPayPalErrorMsg);
                return;
            }

            // The DTO is built from the top-up result together with the original request.
            PayPalDTO payPalDTO = _invoiceViewModel.CreatePayPalDTOFromTopupPayPalRes(response.Data, paymentFormRequest);
            UpdatePayPalApiCall(response.Data, payPalDTO);
        }

        private void ParseTopupSagePayResponse(ResponseDTO<TopupSAGEPayResDTO> response, PaymentFormRequest paymentFormRequest)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            if ((response == null) || (response.Status != ResponseStatus.Success) || (response.Data == null))
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallTopupSagePayErrorMsg);
                return;
            }
            else if (!string.IsNullOrEmpty(response.Data.StrStatus) && !response.Data.StrStatus.ToUpper().Equals("OK") && !response.Data.StrStatus.ToUpper().Equals("AUTHENTICATED") && !response.Data.StrStatus.ToUpper().Equals("REGISTERED"))
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Data.ErrMsg) ? response.Data.ErrMsg : ZalmeRexStringResource.ApiCallTopupSagePayErrorMsg);
                return;
            }

            SagePayDetails sagePayDetails = _invoiceViewModel.CreateSagePayDetailsFromTopupSagePayRes(response.Data, paymentFormRequest);
            UpdateSagePayApiCall(response.Data, sagePayDetails);
        }

        private void ParseUpdateStripeResponse(ResponseDTO<bool?> response, StripeDetails stripeDetails)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            // A null Data counts as false through GetValueOrDefault, so only an explicit true goes
            // on.
            if ((response == null) || (response.Status != ResponseStatus.Success) || !response.Data.GetValueOrDefault())
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallStripeFormErroMsg);
                return;
            }

            ShowCardInfoDialogFragment(stripeDetails);
        }

        private void ParseUpdatePayPalResponse(ResponseDTO<bool?> response, TopupPayPalResDTO topupPayPalResDTO)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            if ((response == null) || (response.Status != ResponseStatus.Success) || !response.Data.GetValueOrDefault())
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallTopupPayPalErrorMsg);
                return;
            }

            // The page opens at the URL built from the top-up result, and
            // OnPaypalPaymentCompletion receives its outcome.
            string payPalPaymentURL = _invoiceViewModel.CreatePayPalPaymentURL(topupPayPalResDTO);
            PayPalPaymentFragment fragment = PayPalPaymentFragment.NewInstance(payPalPaymentURL, topupPayPalResDTO.PayPalDTO, OnPaypalPaymentCompletion);
            UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, Class.Name, null, true, true);
        }

        private void ParseUpdateSagePayResponse(ResponseDTO<bool?> response, TopupSAGEPayResDTO topupSAGEPayResDTO, SagePayDetails sagePayDetails)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            if ((response == null) || (response.Status != ResponseStatus.Success) || !response.Data.GetValueOrDefault())
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallTopupSagePayErrorMsg);
                return;
            }

            // Opens the Sage Pay page at the top-up result's NextUrl with the amount;
            // OnSagePayPaymentCompletion receives its outcome.
            SagePayPaymentFragment fragment = SagePayPaymentFragment.NewInstance(topupSAGEPayResDTO.NextUrl, sagePayDetails.Amount, OnSagePayPaymentCompletion);
            UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, Class.Name, null, true, true);
        }

        #endregion
    }
}
