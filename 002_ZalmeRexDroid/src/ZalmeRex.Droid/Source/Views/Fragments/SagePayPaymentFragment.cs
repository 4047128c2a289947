/*
 * Hosts a SagePay payment page in a WebView inside a progress fragment and reports the outcome
 * through a callback. NewInstance stores the URL, amount and completion action. OnCreateView
 * resolves the view model and WebView, and OnActivityCreated configures the WebView and loads the
 * URL. The nested client keeps navigation inside the WebView, hides progress after each page, and
 * has the fragment parse each finished URL until a response is obtained. Once a non-null response
 * arrives, the fragment records it, invokes the callback, clears the cache and goes back.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Ninject;
using Java.Lang;
using ZalmeRex.ViewModels;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Resources;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Droid.Source.App;
using Android.Content;
using Android.Webkit;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class SagePayPaymentFragment : ProgressFragment
    {
        #region Variable Defintions

        private View _contentView;
        private Context _context;
        private WebView _webView;
        private string _sagePayPaymentURL;
        private decimal _amount;
        /// <summary>
        /// Guards the completion action. OnPageFinished checks it, so pages loaded after a result
        /// only hide progress and do not invoke the callback again.
        /// </summary>
        private bool _isPaymentProcessResponseFetched;

        private BaseViewModel _baseViewModel;
        private Action<ResponseDTO<bool>> _sagePayPaymentCompletionAction;

        public bool IsPaymentProcessResponseFetched
        {
            get { return _isPaymentProcessResponseFetched; }
            set { _isPaymentProcessResponseFetched = value; }
        }

        #endregion

        #region Constructors

        public SagePayPaymentFragment()
        {
        }

        #endregion

        #region Fragment instantiator

        /// <summary>
        /// The values are set on fields rather than in a Bundle. RetainInstance in OnCreate keeps
        /// this instance, and so these values, across configuration changes.
        /// </summary>
        public static SagePayPaymentFragment NewInstance(string sagePayPaymentURL, decimal amount, Action<ResponseDTO<bool>> sagePayPaymentCompletionAction)
        {
            var fragment = new SagePayPaymentFragment();
            fragment._sagePayPaymentURL = sagePayPaymentURL;
            fragment._amount = amount;
            fragment._sagePayPaymentCompletionAction = sagePayPaymentCompletionAction;

            return fragment;
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Must run before OnActivityCreated, which uses _context and _webView.
        /// </summary>
        private void Initialization(View rootView)
        {
            _context = Activity;

            _baseViewModel = ZalmeRexApp.Container.Get<BaseViewModel>();

            _webView = rootView.FindViewById<WebView>(Resource.Id.webView);
        }

        private void InitializeListeners()
        {

        }

        #endregion

        #region Classes

        public class SagePayWebViewClient : WebViewClient
        {
            #region Variables

            private SagePayPaymentFragment _sagePayPaymentFragment;

            #endregion

            #region Constructors

            /// <summary>
            /// Shows progress as soon as the client is built, which happens just before the first
            /// LoadUrl in OnActivityCreated.
            /// </summary>
            public SagePayWebViewClient(SagePayPaymentFragment sagePayPaymentFragment)
            {
                _sagePayPaymentFragment = sagePayPaymentFragment;

                _sagePayPaymentFragment.ShownProgress(true);
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Loading the URL into the same view and returning true keeps every navigation in this
            /// WebView. That way OnPageFinished sees each page the payment flow moves through.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                view.LoadUrl(url);

                return true;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);

                _sagePayPaymentFragment.ShownProgress(false);

                if (!_sagePayPaymentFragment.IsPaymentProcessResponseFetched)
                {
                    _sagePayPaymentFragment.ParseSagePayPaytmentURL(url);
                }
            }

            #endregion
        }

        /// <summary>
        /// Returning true consumes long presses, so the WebView's default long-press behaviour does
        /// not run.
        /// </summary>
        private class WebViewLongClickListener : Java.Lang.Object, View.IOnLongClickListener
        {
            #region Interface members

            public bool OnLongClick(View v)
            {
                return true;
            }

            #endregion
        }

        #endregion

        #region Fragment life cycle methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.paypal_payment_layout, container, false);

            Initialization(_contentView);

            InitializeListeners();

            // The base class's view is returned here. The inflated layout is attached later
            // through SetContentView in OnActivityCreated.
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

            // Settings are applied before the client is set and the URL is loaded, so the first
            // page already uses them.
            _webView.Settings.JavaScriptEnabled = true;
            _webView.Settings.UseWideViewPort = true;
            _webView.Settings.LoadWithOverviewMode = true;
            _webView.Settings.UserAgentString = "Chrome/56.0.0.0 Mobile";
            _webView.HapticFeedbackEnabled = false;
            _webView.SetOnLongClickListener(new WebViewLongClickListener());
            _webView.SetWebViewClient(new SagePayWebViewClient(this));
            _webView.LoadUrl(_sagePayPaymentURL);
        }

        /// <summary>
        /// The hosting activity must be a MainActivity, because every call goes through that cast.
        /// </summary>
        public void SetTitle()
        {
            (Activity as MainActivity).SetToolbarTitle(ZalmeRexStringResource.PaymentGatewaySagePay);
            (Activity as MainActivity).SetToolbarLogoVisibilityState(false);
            (Activity as MainActivity).ShowToolbarBackBtn(Resources.GetString(Resource.String.back), Resources.GetString(Resource.String.empty));
            (Activity as MainActivity).SetToolbarTitleIconVisibilityStateAndText(false, Resources.GetString(Resource.String.fontAwesomeFaReceipt));
        }

        /// <summary>
        /// The view model decides from the URL and the amount whether this page carries a payment
        /// result. A null return means no result yet, so the page stays open.
        /// </summary>
        public void ParseSagePayPaytmentURL(string url)
        {
            var sagePayPaymentResponse = _baseViewModel.ParseSagePayPaytmentURL(url, _amount);

            if (sagePayPaymentResponse != null)
            {
                // Set before the callback, so any later page finish cannot parse again or invoke
                // the action a second time.
                _isPaymentProcessResponseFetched = true;

                _sagePayPaymentCompletionAction(sagePayPaymentResponse);

                ClearWebView();

                // Leaves the payment page through the activity's back handling, only after the
                // callback has run and the cache is cleared.
                Activity.OnBackPressed();
            }
        }

        private void ClearWebView()
        {
            if (_webView != null)
            {
                _webView.ClearCache(true);
            }
        }

        /// <summary>
        /// Also clears the cache when the fragment is destroyed, which covers leaving before any
        /// result was parsed.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            ClearWebView();
        }
        #endregion
    }
}
