/*
 * Lists the shipment tracking rows of one exported customer invoice and lets the user raise an
 * invoice query ticket for a row. NewInstance stores the invoice and its initial-load data.
 * OnCreateView inflates the layout and sets up the RecyclerView, and OnActivityCreated passes that
 * view to the progress base class, sets the toolbar and starts the load. The load runs the view
 * model's shipment report call on a worker thread with a two-minute timeout, then fills the
 * adapter or shows an alert. OnDestroy cancels a pending load.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Ninject;
using ZalmeRex.Droid.Source.Utilities;
using ZalmeRex.Droid.Source.Views.Activities;
using ZalmeRex.Droid.Source.Views.Adapters;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.DBTables;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class InvoiceShipmentsFragment : ProgressFragment
    {
        private View _contentView;
        private Context _context;

        private RecyclerView _invoiceShipmentsRV;
        private InvoiceShipmentsInfoRVAdapter _invoiceShipmentsInfoRVAdapter;

        /// <summary>
        /// Set only through NewInstance. When it is null, no report is loaded and the toolbar falls
        /// back to the generic invoice title.
        /// </summary>
        private ExportedCustomerInvoice _exportedCustomerInvoice;
        private InvoiceLoadInitialDataResDTO _invoiceLoadInitialDataResDTO;

        private InvoiceViewModel _invoiceViewModel;

        /// <summary>
        /// A new source is created on each load, inside the worker lambda. OnDestroy cancels
        /// whichever one was created last.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        public InvoiceShipmentsFragment() { }

        public static InvoiceShipmentsFragment NewInstance(ExportedCustomerInvoice exportedCustomerInvoice, InvoiceLoadInitialDataResDTO invoiceLoadInitialDataResDTO)
        {
            InvoiceShipmentsFragment fragment = new InvoiceShipmentsFragment();
            fragment._exportedCustomerInvoice = exportedCustomerInvoice;
            fragment._invoiceLoadInitialDataResDTO = invoiceLoadInitialDataResDTO;
            return fragment;
        }

        void Initialization(View rootView)
        {
            // Activity is kept as the context for strings, but the layout manager below gets the
            // application context.
            _context = Activity;

            _invoiceViewModel = App.ZalmeRexApp.Container.Get<InvoiceViewModel>();

            _invoiceShipmentsRV = rootView.FindViewById<RecyclerView>(Resource.Id.fragment_invoice_shipments_recyclerview);
            LinearLayoutManager layoutManager = new LinearLayoutManager(Activity.ApplicationContext);
            _invoiceShipmentsRV.SetLayoutManager(layoutManager);
            _invoiceShipmentsRV.SetItemAnimator(new DefaultItemAnimator());
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _contentView = inflater.Inflate(Resource.Layout.fragment_invoice_shipments, container, false);
            Initialization(_contentView);
            // Returns the base class's view, not _contentView. The inflated layout is attached
            // later, when OnActivityCreated calls SetContentView.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // The load starts last because BindShipmentReportApiCall switches to the progress
            // state before its first await. Calling SetContentShown(true) after it would replace
            // that state.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.noDataFound));
            SetContentShown(true);
            SetContentEmpty(false);
            SetTitle();
            UtilityDroid.HideSoftKeyboard(Activity);
            BindShipmentReportApiCall();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            // HasOptionsMenu makes these callbacks run. Clearing the menu here and in
            // OnPrepareOptionsMenu leaves this screen with no option items.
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
            // The token only stops work that BindShipmentReportApiCall in the view model observes.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
            base.OnDestroy();
        }

        public void SetTitle()
        {
            // The toolbar shows the invoice's document_number when it is present. A null invoice
            // or an empty number falls back to InvoiceScreenTitle. Each cast below needs the host
            // to be MainActivity and throws otherwise.
            String title = _exportedCustomerInvoice != null && !String.IsNullOrEmpty(_exportedCustomerInvoice.document_number) ? _exportedCustomerInvoice.document_number : ZalmeRexStringResource.InvoiceScreenTitle;
            ((MainActivity)Activity).SetToolbarTitle(title);
            ((MainActivity)Activity).SetToolbarLogoVisibilityState(false);
            ((MainActivity)Activity).ShowToolbarBackBtn(Resources.GetString(Resource.String.navigationbarDrawerOpenContentDescription), Resources.GetString(Resource.String.lorreno_back_icon));
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(false, Resources.GetString(Resource.String.lorreno_help));
        }

        // set data If adapter is not null then no need to create adapter. So just set data and notify dataSetChanged()
        private void SetInvoiceShipmentsInfoRVAdapter(List<InvoiceTrackingDetails> invoiceTrackingDetails, bool showLoadMore)
        {
            // A null list returns early and leaves any rows already shown unchanged.
            if (invoiceTrackingDetails == null)
            {
                return;
            }

            if (_invoiceShipmentsInfoRVAdapter == null)
            {
                // The adapter is built and its events are subscribed only on the first call, so
                // later refreshes reuse it without adding duplicate handlers.
                _invoiceShipmentsInfoRVAdapter = new InvoiceShipmentsInfoRVAdapter(Activity, invoiceTrackingDetails, showLoadMore, _invoiceViewModel, MainActivity.isChatManuVisible);
                _invoiceShipmentsInfoRVAdapter.Mode = AndroidSwipeLayout.Util.Attributes.Mode.Single;
                _invoiceShipmentsRV.SetAdapter(_invoiceShipmentsInfoRVAdapter);
                _invoiceShipmentsInfoRVAdapter.ItemClick += OnInvoiceShipmentRVItemClick;
                _invoiceShipmentsInfoRVAdapter.InvoiceQueryBtnClick += InvoiceQueryBtnClick;
            }
            else
            {
                // Existing rows are removed before the new list is set, so a refresh replaces the
                // rows rather than adding to them.
                if (_invoiceShipmentsInfoRVAdapter.GetItems() != null && _invoiceShipmentsInfoRVAdapter.GetItems().Count > 0)
                {
                    _invoiceShipmentsInfoRVAdapter.RemoveAllItems();
                }
                _invoiceShipmentsInfoRVAdapter.SetItems(invoiceTrackingDetails);
                _invoiceShipmentsInfoRVAdapter.ShowoadMore = showLoadMore;
                _invoiceShipmentsInfoRVAdapter.NotifyDataSetChanged();
            }
        }

        private void OnInvoiceShipmentRVItemClick(object sender, int position)
        {
            // do nothing
        }

        private void InvoiceQueryBtnClick(object sender, int position)
        {
            // Position indexes the adapter's current list, so it is valid only while that list
            // matches the rows on screen.
            InvoiceTrackingDetails invoiceTrackingDetail = _invoiceShipmentsInfoRVAdapter.GetItems()[position];
            // A row that already has a ticket is rejected before the view model's checks run.
            if (invoiceTrackingDetail.isTicketExists)
            {
                UtilityDroid.ShowAlertDialog(this.Activity, ZalmeRexStringResource.AlertTicketAlreadyExist, ZalmeRexStringResource.AlertTicketExistWithSameConsignment);
                return;
            }
            String errorMsg = "";
            // When ShouldAllowInvoiceQuery returns false, it fills errorMsg, and that text becomes
            // the alert body below.
            if (_invoiceViewModel.ShouldAllowInvoiceQuery(_exportedCustomerInvoice, invoiceTrackingDetail, _invoiceLoadInitialDataResDTO, out errorMsg))
            {
                // Opens the ticket-type screen preset to the Invoice_Queries type for this row.
                // The row's TrackingId is narrowed to int.
                TicketTypeSelectFragment fragment = TicketTypeSelectFragment.NewInstance((int)invoiceTrackingDetail.TrackingId, invoiceTrackingDetail.TrackingNumber, invoiceTrackingDetail.Carrier, (int)DortaRen.Admin.TicketTypes.Invoice_Queries, invoiceTrackingDetail.ServiceId, true);
                // Navigation passes the class names of the new fragment and of this fragment to
                // SetFragment.
                UtilityDroid.SetFragment(Activity.SupportFragmentManager, fragment, fragment.Class.Name, Class.Name, null);
            }
            else
            {
                UtilityDroid.ShowAlertDialog(this.Activity, ZalmeRexStringResource.AlertText, errorMsg);
            }
        }

        private async void BindShipmentReportApiCall()
        {
            // Without an invoice the spinner never appears and the list stays empty.
            if (_exportedCustomerInvoice == null)
            {
                return;
            }
            // The progress indicator stays on until ParseBindShipmentReportResponse turns it off.
            this.ShownProgress(true);
            ResponseDTO<BindShipmentReportResDTO> responseDTO = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                // 120000 ms is two minutes, after which the token is cancelled even if the
                // fragment is still alive.
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                // The invoice id is sent as a string.
                return await _invoiceViewModel.BindShipmentReportApiCall(_exportedCustomerInvoice.id.ToString(), cancellationToken);
            });
            // Runs after the await, once the worker task has returned a response.
            this.ParseBindShipmentReportResponse(responseDTO);
        }

        private void ParseBindShipmentReportResponse(ResponseDTO<BindShipmentReportResDTO> response)
        {
            // If ShouldContinueWithSetDataOfFragment says no, the method stops here without
            // touching the progress state or the list.
            if (!this.ShouldContinueWithSetDataOfFragment(typeof(InvoiceShipmentsFragment)))
            {
                return;
            }
            this.ShownProgress(false);
            // A null response only hides the progress indicator. No alert appears and the list is
            // left as it was.
            if (response != null)
            {
                if (response.Status != WSResponseStatus.Success)
                {
                    // A non-success status shows the server's message when there is one, otherwise
                    // the generic report error text.
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.ErrorText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallBindShipmentReportErrorMsg);
                    return;
                }
                else if (response.Data == null)
                {
                    // A success with no data is shown as a plain alert rather than an error.
                    UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallBindShipmentReportNoDataMsg);
                    return;
                }
                // Passes false, so the adapter's load-more flag is always off for this screen.
                SetInvoiceShipmentsInfoRVAdapter(response.Data.InvoiceTrackingDetails, false);
            }
        }
    }
}
