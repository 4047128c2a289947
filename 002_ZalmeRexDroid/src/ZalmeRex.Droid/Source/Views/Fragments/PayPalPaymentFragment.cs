/*
 * Shows a PayPal checkout page in a WebView and reports the outcome to the caller through a
 * completion callback. NewInstance stores the URL, the PayPal data and the callback, and
 * OnCreateView and OnActivityCreated then set up the WebView and load the URL. PayPalWebViewClient
 * checks each navigation. The return URL starts a payment status query through the view model, and
 * the cancel URL reports a cancellation. The status response becomes a message that goes to the
 * callback, after which the fragment closes itself by pressing back.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Ninject;
using System;
using System.Threading;
using System.Threading.Tasks;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.PaymentGateway.Request;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;
using GarroLix.Customer.PaymentGateway;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class PayPalPaymentFragment : ProgressFragment
    {
        View _contentView;

        Context _context;

        WebView _webView;

        string _payPalPaymentURL;
        PayPalDTO _paypalDTO;
        string _paypalTransactionId;

        PaymentGatewayRequestResponse _objPaymentGatewayRequestResponse;

        CancellationTokenSource _cancellationTokenSource;
        BaseViewModel _baseViewModel;

        Action<bool, string> _payPalPaymentCompletionAction;

        /// <summary>
        /// Inside this class it is set to true only after a status message has been passed to the
        /// callback; the public property lets other code read or reset it.
        /// </summary>
        bool _isPaymentProcessResponseFetched;
        public bool IsPaymentProcessResponseFetched { get => _isPaymentProcessResponseFetched; set => _isPaymentProcessResponseFetched = value; }

        public PayPalPaymentFragment() { }

        /// <summary>
        /// The values are set straight on fields rather than in an arguments Bundle, so a fragment
        /// rebuilt through the empty constructor would have them unset.
        /// </summary>
        public static PayPalPaymentFragment NewInstance(string payPalPaymentURL, PayPalDTO paypalDTO, Action<bool, string> payPalPaymentCompletionAction)
        {
            var fragment = new PayPalPaymentFragment();
            fragment._payPalPaymentURL = payPalPaymentURL;
            fragment._paypalDTO = paypalDTO;
            fragment._payPalPaymentCompletionAction = payPalPaymentCompletionAction;
            // The transaction id is the text of custom before the first "|", so "ABC|42" gives
            // "ABC" and "ABC" stays "ABC"; paypalDTO and its custom value must not be null.
            fragment._paypalTransactionId = paypalDTO.custom.Contains("|") ? paypalDTO.custom.Split("|")[0] : paypalDTO.custom;
            return fragment;
        }

        private void Initialization(View rootView)
        {
            // The hosting Activity is kept as the context for string lookups in OnActivityCreated.
            _context = Activity;
            _baseViewModel = ZalmeRexApp.Container.Get<BaseViewModel>();
            _webView = rootView.FindViewById<WebView>(Resource.Id.webView);
        }

        private void InitializeListeners()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.paypal_payment_layout, container, false);
            Initialization(_contentView);
            InitializeListeners();
            // The base view is returned instead of _contentView; the inflated layout is handed to
            // the base class later in OnActivityCreated, which also relies on _webView having been
            // found here.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.app_empty_text));
            SetContentShown(true);
            SetContentEmpty(false);
            SetTitle();
            _webView.Settings.JavaScriptEnabled = true;
            _webView.Settings.UseWideViewPort = true;
            _webView.Settings.LoadWithOverviewMode = true;
            _webView.Settings.UserAgentString = "Chrome/56.0.0.0 Mobile";
            _webView.HapticFeedbackEnabled = false;
            // The listener consumes every long press, so the WebView's default long-press handling
            // never runs.
            _webView.SetOnLongClickListener(new WebViewLongClickListener());

            // The client must be set before LoadUrl so that it sees the first navigation; its
            // constructor also turns on the progress indicator.
            _webView.SetWebViewClient(new PayPalWebViewClient(this));
            _webView.LoadUrl(_payPalPaymentURL);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            ClearWebView();
        }

        //-----------------------------------------------------------------------
        // Callbacks
        //-----------------------------------------------------------------------

        public class PayPalWebViewClient : WebViewClient
        {
            PayPalPaymentFragment _payPalPaymentFragment;

            public PayPalWebViewClient(PayPalPaymentFragment payPalPaymentFragment)
            {
                _payPalPaymentFragment = payPalPaymentFragment;
                _payPalPaymentFragment.ShownProgress(true);
            }

            //----------For All ----------------
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                // The return URL is matched with Contains, so a return URL carrying extra query
                // parameters still matches, while the cancel URL must match exactly; the return
                // check runs first.
                if (url.Contains(_payPalPaymentFragment._paypalDTO.@return))
                {
                    // this point is return of paypal payment
                    _payPalPaymentFragment.GetPaymentStatusInfoApiCall(_payPalPaymentFragment._paypalTransactionId);
                }
                else if (url.Equals(_payPalPaymentFragment._paypalDTO.cancel_return))
                {
                    // The callback gets true for a cancellation as well, so the message text is
                    // what tells the caller the outcome.
                    _payPalPaymentFragment._payPalPaymentCompletionAction(true, ZalmeRexStringResource.TransactionCanceledByUser);
                    _payPalPaymentFragment.ClearWebView();
                    _payPalPaymentFragment.Activity.OnBackPressed();
                }
                else
                {
                    // Any other URL is loaded into the same WebView, and returning true tells the
                    // WebView that the load has been handled here.
                    view.LoadUrl(url);
                }
                return true;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // This runs after every page, including intermediate PayPal pages, so the
                // indicator hides between navigations.
                _payPalPaymentFragment.ShownProgress(false);
            }
        }

        private class WebViewLongClickListener : Java.Lang.Object, View.IOnLongClickListener
        {
            public bool OnLongClick(View v)
            {
                return true;
            }
        }

        /// <summary>
        /// Activity must be a MainActivity, or these casts throw InvalidCastException.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(ZalmeRexStringResource.PaymentGatewayPayPal);
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.back), Resources.GetString(Resource.String.empty));
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, Resources.GetString(Resource.String.empty));
        }

        //-----------------------------------------
        // Helper Methods
        //-----------------------------------------
        public void RedirectToPreviousPageWithPaymentComplitionAsync(string msg)
        {
            // A null message does nothing, which leaves the fragment open and the flag unchanged.
            if (msg != null)
            {
                _isPaymentProcessResponseFetched = true;
                _payPalPaymentCompletionAction(true, msg);
                ClearWebView();
                // The null check guards against the fragment having been detached while the status
                // request was awaited.
                Activity?.OnBackPressed();
            }
        }

        private void ClearWebView()
        {
            if (_webView != null)
            {
                // Passing true clears the disk cache files as well as the in-memory cache; the
                // navigation history is left in place.
                _webView.ClearCache(true);
            }
        }

        //------------------------------------------------------------------------
        // Api Calls
        //------------------------------------------------------------------------

        private async void GetPaymentStatusInfoApiCall(string transactionId)
        {
            // Because this method is async void, ShouldOverrideUrlLoading returns at once without
            // waiting for the status request.
            ShownProgress(true);

            ResponseDTO<PaymentGatewayRequestResponse> response = await Task.Run(async () =>
            {
                // Each call creates a new token source and replaces the field; the request is
                // cancelled after 120000 ms, which is 120 seconds.
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                var cancellationToken = _cancellationTokenSource.Token;

                var result = await _baseViewModel.GetPaymentInfo(transactionId, cancellationToken);
                return result;
            });
            // After the await, the continuation resumes on the captured context, so the parsing
            // below runs back on the UI thread that started the call.
            ParseGetPaymentInfoResponse(response);
        }

        //------------------------------------------------------------------------
        // Api Parsings
        //------------------------------------------------------------------------

        private void ParseGetPaymentInfoResponse(ResponseDTO<PaymentGatewayRequestResponse> response)
        {
            ShownProgress(false);

            // Success needs a non-null response whose Status is SUCCESS and whose IsSuccess is
            // true.
            if (response != null && (response.Status == ResponseStatusType.SUCCESS && response.IsSuccess == true))
            {
                _objPaymentGatewayRequestResponse = response.Data;
                // For example, a PaymentStatus of "Completed" produces the message "Payment status
                // is Completed".
                string msg = "Payment status is " + _objPaymentGatewayRequestResponse.PaymentStatus;
                RedirectToPreviousPageWithPaymentComplitionAsync(msg);
            }
            else
            {
                // A null response or an empty server message falls back to the generic payment
                // error text.
                RedirectToPreviousPageWithPaymentComplitionAsync(!string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.PaymentProcessErrorMsg);
            }
        }
    }
}
