/*
 * Shows the signed-in customer's invoices as a list that can be filtered by status tab (late, due,
 * paid), by a date range and by an invoice-number search, and lets the user open an invoice's
 * shipments, download an invoice file, or pay one or more invoices through a card, SagePay or
 * PayPal gateway. OnCreateView inflates and wires the views, and OnActivityCreated starts a chain
 * that loads initial data and then the invoice report. Each API method runs a view-model call
 * inside Task.Run with a fresh 120-second CancellationTokenSource, then hands the result to a
 * matching Parse method after the await, back on the UI thread's context. Payments chain several
 * of these calls: a form or top-up call, then an update call, then a gateway screen whose
 * completion callback offers to reload the list. The status tab, date range, shared cancellation
 * source and the flag that records how the payment dialog was opened are fields shared by these
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using AndroidSwipeLayout.Util;
using Java.IO;
using Ninject;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Droid.Source.Views.Fragments.DialogFragments;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.DBTables;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.Utility;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ZalmeRex.ViewModels;
using DortaRen;
using DortaRen.PaymentGateway;
using DortaRen.TopUpCreditSystem;
using GarroLix.Customer.PaymentGateway;
using GarroLix.Invoice;
using PaymentGateway = ZalmeRex.Model.Common.GlobalTypes.PaymentGateway;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    /// <summary>
    /// Relies on ProgressFragment for the content and progress helpers it calls (SetContentView,
    /// ShownProgress, SetContentEmpty, SetEmptyText) and for IsActivityNullOrFinishing, which
    /// guards every asynchronous step before it touches the UI.
    /// </summary>
    public class InvoiceFragment : ProgressFragment
    {
        public InvoiceFragment()
        {
        }

        /// <summary>
        /// Takes no arguments; all state is built later in OnCreateView and OnActivityCreated, so a
        /// new instance needs nothing passed to it.
        /// </summary>
        public static InvoiceFragment NewInstance()
        {
            InvoiceFragment frag = new InvoiceFragment { };
            return frag;
        }

        #region Fields

        /// <summary>
        /// Holds the inflated layout between OnCreateView, which returns the base view instead, and
        /// OnActivityCreated, which installs it with SetContentView.
        /// </summary>
        private View _contentView;
        private Context _context;
        private TextView _lateBtnLabelTV;
        private TextView _dueBtnLabelTV;
        private TextView _paidBtnLabelTV;
        private View _tabIndicatorView;
        private Button _payBtn;
        private View _payBtnDividerView;
        private TextView _filterImgTV;
        private EditText _searchET;
        /// <summary>
        /// The from and to bounds of the report's date filter; set to defaults in Initialization,
        /// replaced by the initial-data response or by the date filter dialog, and formatted per
        /// culture when the report is requested.
        /// </summary>
        private DateTime _fromFilterDate;
        private DateTime _toFilterDate;
        private RecyclerView _invoiceRV;
        private InvoiceRVAdapter _invoiceRVAdapter;
        /// <summary>
        /// OnRequestPermissionsResult expects results for exactly these two permissions, so
        /// changing this array also changes the length it checks.
        /// </summary>
        private string[] _permissionsStorage = { Android.Manifest.Permission.WriteExternalStorage, Android.Manifest.Permission.ReadExternalStorage };
        private InvoiceViewModel _invoiceViewModel;
        /// <summary>
        /// Shared by every API call: each call replaces it with a new source, and OnDestroy cancels
        /// whichever one was created last.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Status string of the selected tab; it starts on Late to match the tab coloured first, is
        /// sent as the report's status filter and is passed to the adapter with each item set.
        /// </summary>
        private string _invoiceSelectedStatusOption = ZalmeRexStringResource.InvoiceStatusLate;
        /// <summary>
        /// True when the payment dialog was opened from the Pay button in selection mode, false
        /// when it came from a row's pay-now button; GetSelectedInvoiceItems reads it to decide
        /// which invoices are paid.
        /// </summary>
        private bool _openPaymentOptionDialogUsingPayBtn;
        /// <summary>
        /// Kept from the initial-data call so it can be handed to the shipments screen; it stays
        /// null if that call did not succeed.
        /// </summary>
        private InvoiceLoadInitialDataResDTO _invoiceLoadInitialDataResDTO;

        #endregion

        #region Methods

        /// <summary>
        /// Initialization Method
        /// </summary>
        private void Initialization(View rootView)
        {
            // The hosting activity serves as the context for later resource lookups such as the
            // empty-data text.
            _context = Activity;
            // The view model is resolved from the app's Ninject container rather than created
            // here, so it is whatever the container binds.
            _invoiceViewModel = ZalmeRexApp.Container.Get<InvoiceViewModel>();

            _lateBtnLabelTV = rootView.FindViewById<TextView>(Resource.Id.lateBtnLabelTV);
            _dueBtnLabelTV = rootView.FindViewById<TextView>(Resource.Id.dueBtnLabelTV);
            _paidBtnLabelTV = rootView.FindViewById<TextView>(Resource.Id.paidBtnLabelTV);
            _tabIndicatorView = rootView.FindViewById<View>(Resource.Id.tabIndicatorView);
            _payBtn = rootView.FindViewById<Button>(Resource.Id.payBtn);
            // The button starts enabled; once a report arrives SetAndManagePayButtonText enables
            // it only if the view model allows paying the loaded items.
            _payBtn.Enabled = true;
            _payBtnDividerView = rootView.FindViewById<View>(Resource.Id.payBtnDividerView);
            _filterImgTV = rootView.FindViewById<TextView>(Resource.Id.filterImgTV);
            _searchET = rootView.FindViewById<EditText>(Resource.Id.searchET);
            _invoiceRV = rootView.FindViewById<RecyclerView>(Resource.Id.invoiceRV);
            // A vertical linear layout manager is used, so invoices scroll as a single column.
            LinearLayoutManager linearLayoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _invoiceRV.SetLayoutManager(linearLayoutManager);
            _invoiceRV.SetItemAnimator(new DefaultItemAnimator());

            // Default window runs from five months before now to one month after now; for example,
            // if now falls in month M the range spans month M-5 through month M+1.
            // ParseLoadInitialDataResponse may replace both bounds.
            _fromFilterDate = ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind().AddMonths(-5);
            _toFilterDate = ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind().AddMonths(1);
        }

        /// <summary>
        /// Initializes Listener
        /// </summary>
        private void InitializeListeners()
        {
            _filterImgTV.Click += (sender, e) =>
            {
                SetDateFilterDialogFragment();
            };

            // The Pay button works in two stages: a press with no selected rows toggles selection
            // mode, and a press while rows are selected opens the payment options dialog for them.
            _payBtn.Click += (sender, e) =>
            {
                if (_invoiceRVAdapter != null)
                {
                    if (_invoiceRVAdapter.IsSelectionModeOn && (_invoiceRVAdapter.SelectedItems.Count() > 0))
                    {
                        ShowPaymentOptionsDialogFragment();
                        // Setting the flag after showing the dialog still works, because
                        // OnSelectPaymentOption only runs later when the user picks an option.
                        _openPaymentOptionDialogUsingPayBtn = true;
                    }
                    else
                    {
                        // With no selection, each press flips the mode; turning it off resets the
                        // label to Pay, while turning it on keeps the current label until
                        // OnRightTickBtnClick changes it.
                        _invoiceRVAdapter.IsSelectionModeOn = !_invoiceRVAdapter.IsSelectionModeOn;
                        _invoiceRVAdapter.NotifyDataSetChanged();

                        _payBtn.Text = _invoiceRVAdapter.IsSelectionModeOn ? _payBtn.Text : ZalmeRexStringResource.PayBtnText;
                    }
                }
            };

            // Each tab handler slides the indicator, colours its own label green and the others
            // grey, empties the list, records its status and reloads the report.
            _lateBtnLabelTV.Click += (sender, e) =>
            {
                SetIndicatorToLateOptionsTab();

                _lateBtnLabelTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.appGreen));
                _dueBtnLabelTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.darkGrey));
                _paidBtnLabelTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.darkGrey));

                if (_invoiceRVAdapter != null)
                {
                    // Clearing the rows first keeps invoices from the previous tab from showing
                    // while the new request is running.
                    _invoiceRVAdapter.RemoveAllItems();
                    _invoiceRVAdapter.NotifyDataSetChanged();
                }

                _invoiceSelectedStatusOption = ZalmeRexStringResource.InvoiceStatusLate;
                BindInvoiceReportApiCall();
            };

            _dueBtnLabelTV.Click += (sender, e) =>
            {
                SetIndicatorToDueOptionsTab();

                _lateBtnLabelTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.darkGrey));
                _dueBtnLabelTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.appGreen));
                _paidBtnLabelTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.darkGrey));

                if (_invoiceRVAdapter != null)
                {
                    _invoiceRVAdapter.RemoveAllItems();
                    _invoiceRVAdapter.NotifyDataSetChanged();
                }

                _invoiceSelectedStatusOption = ZalmeRexStringResource.InvoiceStatusDue;
                BindInvoiceReportApiCall();
            };

            _paidBtnLabelTV.Click += (sender, e) =>
            {
                SetIndicatorToPaidOptionTab();

                _lateBtnLabelTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.darkGrey));
                _dueBtnLabelTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.darkGrey));
                _paidBtnLabelTV.SetTextColor(ContextCompat.GetColorStateList(Activity, Resource.Color.appGreen));

                if (_invoiceRVAdapter != null)
                {
                    _invoiceRVAdapter.RemoveAllItems();
                    _invoiceRVAdapter.NotifyDataSetChanged();
                }

                _invoiceSelectedStatusOption = ZalmeRexStringResource.InvoiceStatusPaid;
                BindInvoiceReportApiCall();
            };

            // The search runs when the soft keyboard's Done action fires; the typed text is read
            // as the invoice number by BindInvoiceReportApiCall.
            _searchET.EditorAction += (sender, e) =>
            {
                if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
                {
                    UtilityDroid.HideSoftKeyboard(Activity, _searchET);
                    e.Handled = true;
                    BindInvoiceReportApiCall();
                    return;
                }

                // Other editor actions are left unhandled so the EditText keeps its default
                // behaviour for them.
                e.Handled = false;
            };

            _searchET.KeyPress += (sender, e) =>
            {
                // Marked unhandled by default so ordinary key presses still reach the EditText and
                // typed characters appear.
                e.Handled = false;
                // Only the key-down of Enter triggers a search, so one press does not reload twice
                // on down and up.
                if (e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter)
                {
                    UtilityDroid.HideSoftKeyboard(Activity, _searchET);
                    e.Handled = true;
                    BindInvoiceReportApiCall();
                    return;
                }
            };
        }

        #endregion

        #region Lifecycle Methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Needed so the menu callbacks below run; they clear the menu and reapply this
            // screen's toolbar title.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without attaching to the container, because the base class's view is
            // returned and this layout is installed later.
            _contentView = inflater.Inflate(Resource.Layout.invoiceLayout, container, false);
            Initialization(_contentView);
            InitializeListeners();
            // Pay button visibility is decided once when the view is created, from the view
            // model's country check.
            ShowHidePayButton();

            // Returns the ProgressFragment container rather than _contentView; the invoice layout
            // is put inside it in OnActivityCreated.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // The content view must be set before the shown and empty flags, so that those flags
            // apply to this layout.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.emptyData));
            SetContentShown(true);
            SetContentEmpty(false);
            SetTitle();

            UtilityDroid.HideSoftKeyboard(Activity);

            // Starts the loading chain: initial data first, whose parse step always goes on to
            // request the invoice report.
            LoadInitialDataApiCall();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            // The menu is cleared so this screen shows no action items, and the title is reapplied
            // because the toolbar belongs to the shared host activity.
            menu.Clear();
            SetTitle();
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            menu.Clear();
        }

        /// <summary>
        /// Cancels the source of the most recently started request, so a pending view-model call
        /// stops waiting when the fragment is destroyed.
        /// </summary>
        public override void OnDestroy()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }

            base.OnDestroy();
        }

        /// <summary>
        /// The request code carries the list position of the row whose invoice was asked for, so a
        /// grant resumes the download for that same row.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum]Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Both requested permissions must come back granted; any denial, or an empty result
            // from a dismissed request, shows the rationale dialog, which can ask again with the
            // same position.
            if (grantResults.Length == 2 && grantResults[0] == Android.Content.PM.Permission.Granted && grantResults[1] == Android.Content.PM.Permission.Granted)
            {
                InitiateDownloadInvoiceApiCall(requestCode);
            }
            else
            {
                ShowRequestStoragePermissionAlertDialog(requestCode);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gone, unlike Invisible, also frees the layout space of the button and its divider when
        /// the view model says the current country should not show paying.
        /// </summary>
        private void ShowHidePayButton()
        {
            if (_invoiceViewModel.ShouldShowPayButtonBasedOnLocalisationCurrentCountry())
            {
                _payBtn.Visibility = ViewStates.Visible;
                _payBtnDividerView.Visibility = ViewStates.Visible;
            }
            else
            {
                _payBtn.Visibility = ViewStates.Gone;
                _payBtnDividerView.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// UI: Set Title
        /// </summary>
        public void SetTitle()
        {
            (Activity as MainActivity).SetToolbarTitle(ZalmeRexStringResource.InvoiceScreenTitle);
            (Activity as MainActivity).SetToolbarLogoVisibilityState(false);
            (Activity as MainActivity).ShowToolbarBackBtn(this.Resources.GetString(Resource.String.fontAwesomeFaChevronLeft), this.Resources.GetString(Resource.String.fontAwesomeSolid));
            (Activity as MainActivity).SetToolbarTitleIconVisibilityStateAndText(false, this.Resources.GetString(Resource.String.fontAwesomeFaReceipt));
        }

        /// <summary>
        /// Set And Manage Pay Button Text
        /// </summary>
        /// <param name="invoiceItems"></param>
        private void SetAndManagePayButtonText(List<InvoiceItem> invoiceItems)
        {
            // While selection mode is on, the label set by OnRightTickBtnClick is kept; otherwise,
            // and before any adapter exists, it becomes Pay.
            _payBtn.Text = ((_invoiceRVAdapter != null) && !_invoiceRVAdapter.IsSelectionModeOn) ? ZalmeRexStringResource.PayBtnText : _payBtn.Text;
            // Enablement is recomputed from every newly loaded item list, so a tab or filter
            // change can disable paying.
            _payBtn.Enabled = _invoiceViewModel.ShouldShowPayBtn(invoiceItems);
        }

        /// <summary>
        /// The first call creates the adapter and subscribes its four events; later calls reuse it
        /// and only replace its items, so handlers are never subscribed twice.
        /// </summary>
        private void SetInvoiceRVApapter(List<InvoiceItem> items, bool showLoadMore, bool isSelectionModeOn)
        {
            if (items == null)
            {
                // A null list is replaced with an empty one so the adapter always receives a list,
                // and the result is simply an empty screen.
                items = new List<InvoiceItem>();
            }

            if (_invoiceRVAdapter == null)
            {
                _invoiceRVAdapter = new InvoiceRVAdapter(Activity, items, _invoiceSelectedStatusOption, showLoadMore, isSelectionModeOn, _invoiceViewModel);
                // Single mode lets only one row be swiped open at a time, which gives
                // GetSelectedInvoiceItems a single SwipeOpenItemPosition to pay from the pay-now
                // path.
                _invoiceRVAdapter.Mode = Attributes.Mode.Single;
                _invoiceRV.SetAdapter(_invoiceRVAdapter);
                _invoiceRVAdapter.ItemClick += OnInvoiceRVItemClick;
                _invoiceRVAdapter.ViewInvoiceBtnClick += OnViewInvoiceBtnClick;
                _invoiceRVAdapter.PayNowBtnClick += OnPayNowBtnClick;
                _invoiceRVAdapter.RightTickBtnClick += OnRightTickBtnClick;
            }
            else
            {
                // Existing rows are removed before SetItems so the new status's items replace,
                // rather than add to, the previous ones.
                if ((_invoiceRVAdapter.GetItems() != null) && (_invoiceRVAdapter.GetItems().Count > 0))
                {
                    _invoiceRVAdapter.RemoveAllItems();
                }

                // The current status is passed along with the items so the adapter can render rows
                // for the selected tab.
                _invoiceRVAdapter.SetItems(items, _invoiceSelectedStatusOption);
                _invoiceRVAdapter.ShowoadMore = showLoadMore;
                _invoiceRVAdapter.IsSelectionModeOn = isSelectionModeOn;
                _invoiceRVAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Event triggered when invoice item is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="position"></param>
        private void OnInvoiceRVItemClick(object sender, int position)
        {
            // Expects the clicked position to hold an InvoiceGeneralItem, and passes its invoice
            // together with the initial data to the shipments screen.
            InvoiceShipmentsFragment fragment = InvoiceShipmentsFragment.NewInstance((_invoiceRVAdapter.GetItems()[position] as InvoiceGeneralItem).ExportedCustomerInvoice, _invoiceLoadInitialDataResDTO);
            UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, true, true);
        }

        private void OnViewInvoiceBtnClick(object sender, int position)
        {
            // The row position is used as the permission request code so it comes back in
            // OnRequestPermissionsResult and the right invoice is downloaded.
            if (!UtilityDroid.IsStoragePermissionGranted(Activity))
            {
                RequestPermissions(_permissionsStorage, position);
            }
            else
            {
                InitiateDownloadInvoiceApiCall(position);
            }
        }

        private void InitiateDownloadInvoiceApiCall(int invoiceItemsSelectedPosition)
        {
            // Bounds-checked because the list may have been reloaded or shortened while the
            // permission dialog was open.
            if ((_invoiceRVAdapter != null) && (_invoiceRVAdapter.GetItems() != null) && (_invoiceRVAdapter.GetItems().Count > invoiceItemsSelectedPosition))
            {
                InvoiceGeneralItem invoiceItems = _invoiceRVAdapter.GetItems()[invoiceItemsSelectedPosition] as InvoiceGeneralItem;
                // The invoice is requested by its invoice date and document number.
                DownloadInvoiceApiCall(invoiceItems.ExportedCustomerInvoice.invoice_date, invoiceItems.ExportedCustomerInvoice.document_number, 1);
            }
        }

        private void OnPayNowBtnClick(object sender, int position)
        {
            ShowPaymentOptionsDialogFragment();
            // False makes GetSelectedInvoiceItems pay only the row that is currently swiped open.
            _openPaymentOptionDialogUsingPayBtn = false;
        }

        private void OnRightTickBtnClick(object sender, int position)
        {
            // Label reads Continue once at least one row is ticked and Pay when none are, telling
            // the user the next press will open payment.
            _payBtn.Text = (_invoiceRVAdapter.SelectedItems != null) && (_invoiceRVAdapter.SelectedItems.Count() > 0) ? ZalmeRexStringResource.ContinueBtnText : ZalmeRexStringResource.PayBtnText;
        }

        public void SetIndicatorToLateOptionsTab()
        {
            int[] location = new int[2];
            _lateBtnLabelTV.GetLocationOnScreen(location);

            // Animates the indicator's translationX over 300 ms to the label's absolute on-screen
            // x coordinate, read from index 0 of the location array.
            ObjectAnimator animation = ObjectAnimator.OfFloat(_tabIndicatorView, "translationX", location[0]);
            animation.SetDuration(300);
            animation.Start();
        }

        public void SetIndicatorToDueOptionsTab()
        {
            int[] location = new int[2];
            _dueBtnLabelTV.GetLocationOnScreen(location);

            ObjectAnimator animation = ObjectAnimator.OfFloat(_tabIndicatorView, "translationX", location[0]);
            animation.SetDuration(300);
            animation.Start();
        }

        public void SetIndicatorToPaidOptionTab()
        {
            int[] location = new int[2];
            _paidBtnLabelTV.GetLocationOnScreen(location);

            ObjectAnimator animation = ObjectAnimator.OfFloat(_tabIndicatorView, "translationX", location[0]);
            animation.SetDuration(300);
            animation.Start();
        }

        /// <summary>
        /// Show Payment Options Dialog Fragment
        /// </summary>
        private void ShowPaymentOptionsDialogFragment()
        {
            // The dialog reports the user's choice through OnSelectPaymentOption; being cancelable
            // means dismissing it pays nothing.
            PaymentOptionsDialogFragment frag = PaymentOptionsDialogFragment.NewInstance(true, OnSelectPaymentOption);
            frag.Cancelable = true;
            frag.Show(Activity.SupportFragmentManager, "PaymentOptionsDialogFragment");
        }

        private void OnSelectPaymentOption(ListItemDTO selectedPaymentoption)
        {
            // The option's Value string is parsed to an int and matched against the payment option
            // enum; SagePay and PayPal start a top-up call, Stripe fetches a card form, and a null
            // or unmatched option does nothing.
            if ((selectedPaymentoption != null) && (ApplicationUtility.ParserStringToInt(selectedPaymentoption.Value) == (int)PaymentOptionTypeEnum.Sagepay_Gateway))
            {
                PaymentFormRequest paymentFormRequest = _invoiceViewModel.CreatePaymentFormRequestForInvoice(GetSelectedInvoiceItems(), PaymentGateway.SAGEPAY);
                TopupSAGEPayApiCall(paymentFormRequest);
            }
            else if ((selectedPaymentoption != null) && (ApplicationUtility.ParserStringToInt(selectedPaymentoption.Value) == (int)PaymentOptionTypeEnum.PayPal_Payments_Standard))
            {
                PaymentFormRequest paymentFormRequest = _invoiceViewModel.CreatePaymentFormRequestForInvoice(GetSelectedInvoiceItems(), PaymentGateway.PAYPAL);
                TopupPayPalApiCall(paymentFormRequest);
            }
            else if ((selectedPaymentoption != null) && (ApplicationUtility.ParserStringToInt(selectedPaymentoption.Value) == (int)PaymentOptionTypeEnum.StripeCards_Gateway))
            {
                PaymentFormRequest paymentFormRequest = _invoiceViewModel.CreatePaymentFormRequestForInvoice(GetSelectedInvoiceItems(), PaymentGateway.STRIPE);
                GetStripeFormApiCall(paymentFormRequest);
            }
        }

        /// <summary>
        /// Show Date Filter Dialog Fragment
        /// </summary>
        private void SetDateFilterDialogFragment()
        {
            // Opens with the current range, and its callback stores the chosen dates and reloads
            // the report.
            DateFilterDialogFragment frag = DateFilterDialogFragment.NewInstance(_fromFilterDate, _toFilterDate, OnFilterDateSelect, _invoiceViewModel);
            frag.Cancelable = true;
            frag.Show(Activity.SupportFragmentManager, "DateFilterDialogFragment");
        }

        /// <summary>
        /// Event triggered when date filter is selected
        /// </summary>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        private void OnFilterDateSelect(DateTime fromDate, DateTime toDate)
        {
            _fromFilterDate = fromDate;
            _toFilterDate = toDate;
            BindInvoiceReportApiCall();
        }

        private void ShowRequestStoragePermissionAlertDialog(int requestCode)
        {
            // A dialog needs a live activity, so nothing is shown if the fragment is detached or
            // its activity is closing.
            if(Activity == null || Activity != null && Activity.IsFinishing)
            {
                return;
            }

            CustomAlertDialog alertDialog = new CustomAlertDialog(Activity, ZalmeRexStringResource.RequestPermissionText, ZalmeRexStringResource.StoragePermissionRequiredMsg, ZalmeRexStringResource.OkayText, ZalmeRexStringResource.CancelText, true);
            alertDialog.SetCancelable(false);
            alertDialog.DialogBtnClick += delegate (object sender1, int type)
            {
                // Only the positive button asks again, with the same request code so the original
                // row is still targeted; cancelling does nothing further.
                if (type == 0)//positive button
                {
                    RequestPermissions(_permissionsStorage, requestCode);
                }
            };
            alertDialog.Show();
        }

        /// <summary>
        /// Builds the list of invoices to pay: the single swiped-open row when paying from a row,
        /// or every ticked row when paying from the Pay button; in both cases only TYPE_GENERAL
        /// items are included. For example, ticked positions {0, 2} where position 1 is not general
        /// give the items at 0 and 2.
        /// </summary>
        private List<InvoiceItem> GetSelectedInvoiceItems()
        {
            List<InvoiceItem> selectedInvoiceItems = new List<InvoiceItem>();
            if (!_openPaymentOptionDialogUsingPayBtn)
            {
                // The swiped position must be set (not -1), inside the list and a general invoice,
                // otherwise the result is an empty list.
                if ((_invoiceRVAdapter != null) && (_invoiceRVAdapter.SwipeOpenItemPosition > -1) && (_invoiceRVAdapter.GetItems().Count > _invoiceRVAdapter.SwipeOpenItemPosition) && (_invoiceRVAdapter.GetItems()[_invoiceRVAdapter.SwipeOpenItemPosition].GetInvoiceItemType() == InvoiceItem.TYPE_GENERAL))
                {
                    selectedInvoiceItems.Add(_invoiceRVAdapter.GetItems()[_invoiceRVAdapter.SwipeOpenItemPosition]);
                }
            }
            else
            {
                if ((_invoiceRVAdapter != null) && (_invoiceRVAdapter.GetItems() != null) && (_invoiceRVAdapter.GetItems().Count > 0) && (_invoiceRVAdapter.SelectedItems != null) && (_invoiceRVAdapter.SelectedItems.Count > 0))
                {
                    foreach (var item in _invoiceRVAdapter.GetItems())
                    {
                        // SelectedItems holds list positions, so each item's position is looked up
                        // with IndexOf and checked against that set.
                        if (_invoiceRVAdapter.SelectedItems.Contains(_invoiceRVAdapter.GetItems().IndexOf(item)) && (item.GetInvoiceItemType() == InvoiceItem.TYPE_GENERAL))
                        {
                            selectedInvoiceItems.Add(item);
                        }
                    }
                }
            }

            return selectedInvoiceItems;
        }

        #endregion

        #region Private Methods For Payment

        /// <summary>
        /// Shown after a payment finishes: OK reloads the invoice report so paid invoices move
        /// tabs, while Cancel or Back leaves the screen through the activity's back handling.
        /// </summary>
        private void OnRefreshScreenRequest(string message)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            // The button label is the same text either way; an empty message falls back to that
            // same text for the dialog body.
            string okayBtnText = !string.IsNullOrEmpty(message) ? ZalmeRexStringResource.OkayText : ZalmeRexStringResource.OkayText;
            message = !string.IsNullOrEmpty(message) ? message : ZalmeRexStringResource.OkayText;
            CustomAlertDialog alertDialog = new CustomAlertDialog(Activity, ZalmeRexStringResource.AlertText, message, okayBtnText, ZalmeRexStringResource.CancelText, false);
            alertDialog.SetCancelable(false);
            alertDialog.DialogBtnClick += delegate (object sender1, int type)
            {
                if (type == 0)//positive button
                {
                    // Checked again inside the click handler because the dialog can outlive the
                    // activity it was shown on.
                    if (IsActivityNullOrFinishing())
                    {
                        return;
                    }

                    BindInvoiceReportApiCall();
                }
                else if (type == 1 || type == 2)//negative button or back button
                {
                    if (IsActivityNullOrFinishing())
                    {
                        return;
                    }

                    Activity.OnBackPressed();
                }
            };
            alertDialog.Show();
        }

        private void ShowCardInfoDialogFragment(StripeDetails stripeDetails)
        {
            // The card dialog takes the Stripe details and reports its outcome through
            // OnStripePaymentCompletion.
            CardInfoDialogFragment frag = CardInfoDialogFragment.NewInstance(stripeDetails, OnStripePaymentCompletion);
            frag.Cancelable = true;
            frag.Show(Activity.SupportFragmentManager, "CardInfoDialogFragment");
        }

        private void OnStripePaymentCompletion(ResponseDTO<bool> response)
        {
            // The server's message wins; otherwise the text is chosen by Data. Only a true Data
            // result offers to refresh the list, and any other result just shows an alert.
            string message = (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : (response != null && response.Data) ? ZalmeRexStringResource.PaymentProcessSuccessMsg : ZalmeRexStringResource.PaymentProcessErrorMsg;
            if ((response != null) && response.Data)
            {
                OnRefreshScreenRequest(message);
            }
            else
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, message);
            }
        }

        private void OnSagePayPaymentCompletion(ResponseDTO<bool> response)
        {
            // Same rule as the Stripe completion: the server message is preferred, and only a true
            // Data result leads to the refresh dialog.
            string message = (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : (response != null) && response.Data ? ZalmeRexStringResource.PaymentProcessSuccessMsg : ZalmeRexStringResource.PaymentProcessErrorMsg;
            if ((response != null) && response.Data)
            {
                OnRefreshScreenRequest(message);
            }
            else
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, message);
            }
        }

        private void OnPaypalPaymentCompletion(bool response, string paymentStatus)
        {
            // The PayPal result flag is not checked here; the status text always goes to the
            // refresh dialog, and an empty status falls back to the default text there.
            OnRefreshScreenRequest(paymentStatus);
        }

        #endregion

        #region Api Calls

        /// <summary>
        /// The initial-data request is sent with an empty request object; its parse step stores
        /// dates and the DTO, then always loads the report.
        /// </summary>
        private async void LoadInitialDataApiCall()
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(true);

            // The view-model call runs on a thread-pool task, and the code after the await resumes
            // on the UI thread's context, where the parse method can update views.
            ResponseDTO<InvoiceLoadInitialDataResDTO> result = await Task.Run(async () =>
            {
                InvoicePaymentRequest invoicePaymentRequest = new InvoicePaymentRequest { };
                _cancellationTokenSource = new CancellationTokenSource();
                // 120000 ms is two minutes, after which the token cancels the call.
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.LoadInitialDataApiCall(invoicePaymentRequest, token);
            });
            ParseLoadInitialDataResponse(result);
        }

        private async void BindInvoiceReportApiCall()
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(true);

            // All inputs are read on the UI thread before Task.Run, since views must not be read
            // from the background task.
            string invoiceNumber = _searchET.Text;
            bool includeDate = true;
            // Both bounds are formatted with the date format for the culture stored in
            // preferences, the same format used to parse dates from the initial-data response.
            string fromDate = ApplicationUtility.GetDateTime(_fromFilterDate, ApplicationUtility.GetDateFormatAccordingToCulture(_invoiceViewModel.GetCultureCodeFromPreference()));
            string toDate = ApplicationUtility.GetDateTime(_toFilterDate, ApplicationUtility.GetDateFormatAccordingToCulture(_invoiceViewModel.GetCultureCodeFromPreference()));
            string status = _invoiceSelectedStatusOption;
            ResponseDTO<List<ExportedCustomerInvoice>> result = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.BindInvoiceReportApiCall(invoiceNumber, includeDate, fromDate, toDate, status, token);
            });
            ParseBindInvoiceReportResponse(result);
        }

        private async void DownloadInvoiceApiCall(DateTime? date, string invoiceNumber, int invoiceFormat)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(true);

            // Runs with its own two-minute token and passes the invoice number on to the parse
            // step.
            ResponseDTO<string> result = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.DownloadInvoiceApiCall(date, invoiceNumber, invoiceFormat, token);
            });
            ParseDownloadInvoiceResponse(result, invoiceNumber);
        }

        private async void DownloadFile(string fileUrl, string localFilePath)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(true);

            // The file is saved to localFilePath, which ParseDownloadInvoiceResponse builds under
            // the app folder on external storage.
            ResponseDTO<bool> result = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.DownloadFile(fileUrl, localFilePath);
            });
            ParseDownloadFileResponse(result, localFilePath);
        }

        private async void GetStripeFormApiCall(PaymentFormRequest paymentFormRequest)
        {
            // Like the other payment calls, a null request returns before the progress indicator
            // is shown.
            if (IsActivityNullOrFinishing() || (paymentFormRequest == null))
            {
                return;
            }

            ShownProgress(true);

            // First step of the Stripe chain: the result goes to ParseGetStripeFormResponse, which
            // continues with UpdateStripeApiCall.
            ResponseDTO<StripeDetails> result = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.GetStripeFormApiCall(paymentFormRequest, token);
            });
            ParseGetStripeFormResponse(result, paymentFormRequest);
        }

        private async void TopupPayPalApiCall(PaymentFormRequest paymentFormRequest)
        {
            if (IsActivityNullOrFinishing() || (paymentFormRequest == null))
            {
                return;
            }

            ShownProgress(true);

            // First step of the PayPal chain: the result goes to ParseTopupPayPalResponse, which
            // continues with UpdatePayPalApiCall.
            ResponseDTO<TopupPayPalResDTO> result = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.TopupPayPalApiCall(paymentFormRequest, token);
            });
            ParseTopupPayPalResponse(result, paymentFormRequest);
        }

        private async void TopupSAGEPayApiCall(PaymentFormRequest paymentFormRequest)
        {
            if (IsActivityNullOrFinishing() || (paymentFormRequest == null))
            {
                return;
            }

            ShownProgress(true);

            // First step of the SagePay chain: the result goes to ParseTopupSagePayResponse, which
            // continues with UpdateSagePayApiCall.
            ResponseDTO<TopupSAGEPayResDTO> result = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.TopupSAGEPayApiCall(paymentFormRequest, token);
            });
            ParseTopupSagePayResponse(result, paymentFormRequest);
        }

        private async void UpdatePayPalApiCall(TopupPayPalResDTO topupPayPalResDTO, PayPalDTO payPalDTO)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(true);

            // Only payPalDTO is sent; the top-up response is carried through to the parse step,
            // which needs it to build the PayPal payment URL.
            ResponseDTO<bool?> result = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.UpdatePayPalApiCall(payPalDTO, token);
            });
            ParseUpdatePayPalResponse(result, topupPayPalResDTO, payPalDTO);
        }

        private async void UpdateSagePayApiCall(TopupSAGEPayResDTO topupSAGEPayResDTO, SagePayDetails sagePayDetails)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(true);

            // Only the SagePay details are sent; the top-up response is carried through because
            // its NextUrl opens the payment page.
            ResponseDTO<bool?> result = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken token = _cancellationTokenSource.Token;
                return await _invoiceViewModel.UpdateSagePayApiCall(sagePayDetails, token);
            });
            ParseUpdateSagePayResponse(result, topupSAGEPayResDTO, sagePayDetails);
        }

        private async void UpdateStripeApiCall(StripeDetails stripeDetails)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(true);

            // The Stripe details are passed through to the parse step so the card dialog receives
            // the same details that were registered.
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

        private void ParseBindInvoiceReportResponse(ResponseDTO<List<ExportedCustomerInvoice>> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            // Progress is hidden before checking the result, so it ends on both the error and
            // success paths.
            ShownProgress(false);
            if ((response == null) || (response.Status != StatusTypeEnum.Success))
            {
                // The server message is preferred when present; otherwise a fixed report error
                // text is shown.
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallBindInvoiceReportErrorMsg);
                return;
            }

            List<InvoiceItem> items = _invoiceViewModel.InitInvoiceItems(response.Data);

            // No load-more row and selection mode off, so every reload also leaves selection mode.
            SetInvoiceRVApapter(items, false, false);
            SetAndManagePayButtonText(items);
        }

        private void ParseDownloadInvoiceResponse(ResponseDTO<string> response, string invoiceNumber)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            // On failure progress is hidden here; on success it stays shown because DownloadFile
            // continues the chain and its parse step hides it.
            if ((response == null) || (response.Status != StatusTypeEnum.Success))
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response?.Message) ? response.Message : ZalmeRexStringResource.ApiCallDownloadInvoiceReportErrorMsg);
                return;
            }
            else if ((response != null && response.Data == null) || (response != null && response.Data != null && response.Data.Count() == 0))
            {
                ShownProgress(false);
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallDownloadInvoiceReportNoDataMsg);
                return;
            }

            // Data carries the remote URL, and the local file name is taken from it by
            // GetFileNameFromURL.
            string remoteFilePath = response.Data;//download url
            string fileName = ApplicationUtility.GetFileNameFromURL(remoteFilePath);

            // Files are saved in a ZalmeRex folder at the root of external storage, which is
            // created when it does not already exist as a directory.
            string commonFolderPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + "ZalmeRex";
            File zalmeRexDir = new File(commonFolderPath);
            if (zalmeRexDir != null)
            {
                if (!zalmeRexDir.Exists() || !zalmeRexDir.IsDirectory)
                {
                    zalmeRexDir.Mkdir();
                }
            }

            string localFilePath = zalmeRexDir.AbsolutePath + "/" + fileName;
            DownloadFile(remoteFilePath, localFilePath);
        }

        private void ParseDownloadFileResponse(ResponseDTO<bool> response, string localPath)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            // A failed request and a request that reports false both show the same fixed download
            // error.
            if ((response == null) || (response.Status != StatusTypeEnum.Success))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.ApiCallDownloadFileErrorMsg);
                return;
            }
            else if ((response != null) && (response.Data == false))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, ZalmeRexStringResource.ApiCallDownloadFileErrorMsg);
                return;
            }

            string toastMsg = "File Downloaded at " + localPath;
            // On success the saved file is opened, with a toast message giving its local path.
            UtilityDroid.OpenFileIntent(Activity, localPath, toastMsg);
        }

        private void ParseGetStripeFormResponse(ResponseDTO<StripeDetails> response, PaymentFormRequest paymentFormRequest)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            if (response != null)
            {
                // A non-success status or missing data stops the chain with an error alert,
                // preferring the server's message; progress stays shown on the success path for
                // the next call.
                if ((response.Status != StatusTypeEnum.Success) || (response.Data == null))
                {
                    ShownProgress(false);
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallStripeFormErroMsg);
                    return;
                }
            }

            // The form response is combined with the original request into Stripe details, which
            // are then registered by UpdateStripeApiCall.
            StripeDetails stripeDetails = _invoiceViewModel.CreateStripeDetailsFromGetStripeFormRes(response.Data, paymentFormRequest);
            UpdateStripeApiCall(stripeDetails);
        }

        private void ParseTopupPayPalResponse(ResponseDTO<TopupPayPalResDTO> response, PaymentFormRequest paymentFormRequest)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            if (response != null)
            {
                // As with Stripe, a failed status or missing data ends the chain; on success
                // progress stays shown while UpdatePayPalApiCall runs.
                if ((response.Status != StatusTypeEnum.Success) || (response.Data == null))
                {
                    ShownProgress(false);
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallTopupPayPalErrorMsg);
                    return;
                }
            }

            // The PayPal DTO is built from the top-up response and the request, and the response
            // itself is passed on for the payment URL.
            PayPalDTO payPalDTO = _invoiceViewModel.CreatePayPalDTOFromTopupPayPalRes(response.Data, paymentFormRequest);
            UpdatePayPalApiCall(response.Data, payPalDTO);
        }

        private void ParseTopupSagePayResponse(ResponseDTO<TopupSAGEPayResDTO> response, PaymentFormRequest paymentFormRequest)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            // A null response, failed status or missing data ends the chain with the server
            // message or a fixed SagePay error.
            if ((response == null) || ((response != null) && ((response.Status != StatusTypeEnum.Success) || (response.Data == null))))
            {
                ShownProgress(false);
                string errMsg = (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallTopupSagePayErrorMsg;
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, errMsg);
                return;
            }
            else if ((response != null) && (response.Data != null) && !string.IsNullOrEmpty(response.Data.StrStatus) && !response.Data.StrStatus.ToUpper().Equals("OK") && !response.Data.StrStatus.ToUpper().Equals("AUTHENTICATED") && !response.Data.StrStatus.ToUpper().Equals("REGISTERED"))
            {
                ShownProgress(false);
                string errMsg = (response.Data != null) && !string.IsNullOrEmpty(response.Data.ErrMsg) ? response.Data.ErrMsg : ZalmeRexStringResource.ApiCallTopupSagePayErrorMsg;
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, errMsg);
                return;
            }

            // Details are built from the top-up data and request, and the top-up data is passed on
            // for its NextUrl.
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

            // A null Data value counts as false through GetValueOrDefault, so only an explicit
            // true opens the card dialog.
            if ((response == null) || (response != null && ((response.Status != StatusTypeEnum.Success) || !response.Data.GetValueOrDefault())))
            {
                string errMsg = (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallStripeFormErroMsg;
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, errMsg);
            }
            else
            {
                ShowCardInfoDialogFragment(stripeDetails);
            }
        }

        private void ParseUpdatePayPalResponse(ResponseDTO<bool?> response, TopupPayPalResDTO topupPayPalResDTO, PayPalDTO payPalDTO)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            // A null Data value counts as false, so only a successful status with a true result
            // opens the PayPal page.
            if ((response == null) || (response != null && ((response.Status != StatusTypeEnum.Success) || !response.Data.GetValueOrDefault())))
            {
                string errMsg = (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallTopupPayPalErrorMsg;
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, errMsg);
            }
            else
            {
                ShownProgress(false);

                // The payment URL is built from the top-up response, and the PayPal fragment
                // reports back through OnPaypalPaymentCompletion.
                string payPalPaymentURL = _invoiceViewModel.CreatePayPalPaymentURL(topupPayPalResDTO);
                PayPalPaymentFragment fragment = PayPalPaymentFragment.NewInstance(payPalPaymentURL, topupPayPalResDTO.PayPalDTO, OnPaypalPaymentCompletion);
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, true, true);
            }
        }

        private void ParseUpdateSagePayResponse(ResponseDTO<bool?> response, TopupSAGEPayResDTO topupSAGEPayResDTO, SagePayDetails sagePayDetails)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            ShownProgress(false);

            // The same rule applies: only a successful status with a true result continues to the
            // SagePay page.
            if ((response == null) || (response != null && ((response.Status != StatusTypeEnum.Success) || !response.Data.GetValueOrDefault())))
            {
                string errMsg = (response != null) && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallTopupSagePayErrorMsg;
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, errMsg);
            }
            else
            {
                ShownProgress(false);

                // The SagePay page is loaded from the top-up response's NextUrl with the amount
                // from the details, and reports back through OnSagePayPaymentCompletion.
                SagePayPaymentFragment fragment = SagePayPaymentFragment.NewInstance(topupSAGEPayResDTO.NextUrl, sagePayDetails.Amount, OnSagePayPaymentCompletion);
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, this.Class.Name, null, true, true);
            }
        }

        private void ParseLoadInitialDataResponse(ResponseDTO<InvoiceLoadInitialDataResDTO> response)
        {
            if (IsActivityNullOrFinishing())
            {
                return;
            }

            // The DTO and dates are taken only when status and IsSuccess both report success;
            // otherwise the default date range is kept.
            if ((response != null) && (response.Status == StatusTypeEnum.Success) && (response.IsSuccess))
            {
                _invoiceLoadInitialDataResDTO = response.Data;
                // Each bound is parsed with the preferred culture's date format, and an empty
                // string leaves the current bound unchanged.
                _fromFilterDate = (_invoiceLoadInitialDataResDTO != null) && (!string.IsNullOrEmpty(_invoiceLoadInitialDataResDTO.FromDate)) ? ApplicationUtility.GetDateTimeObjectFromDateTimeStr(_invoiceLoadInitialDataResDTO.FromDate, ApplicationUtility.GetDateFormatAccordingToCulture(_invoiceViewModel.GetCultureCodeFromPreference())) : _fromFilterDate;
                _toFilterDate = (_invoiceLoadInitialDataResDTO != null) && (!string.IsNullOrEmpty(_invoiceLoadInitialDataResDTO.ToDate)) ? ApplicationUtility.GetDateTimeObjectFromDateTimeStr(_invoiceLoadInitialDataResDTO.ToDate, ApplicationUtility.GetDateFormatAccordingToCulture(_invoiceViewModel.GetCultureCodeFromPreference())) : _toFilterDate;
            }

            // Runs whether or not initial data loaded, so the list is always requested, using the
            // default range when the initial data failed.
            BindInvoiceReportApiCall();
        }

        #endregion
    }
}
