/*
 * Shows a ticket-type picker for one tracking record and then opens a chat for the chosen type.
 * NewInstance stores the tracking values in fields. OnCreateView inflates the layout, caches the
 * views and wires the buttons. OnActivityCreated puts that layout into the ProgressFragment, sets
 * the toolbar and starts the init-data request. A successful reply supplies
 * `_invoiceTicketDetails` and a list filtered by `_ticketType`, and that list fills the spinner.
 * The spinner and Proceed both work through `_invoiceTicketDetails.SelectedType`, which is
 * validated and then passed to ChatFragment.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Android.App;
using Ninject;
using ZalmeRex.ViewModels;
using DortaRen;
using System.Threading;
using ZalmeRex.Model.NetworkModels;
using System.Threading.Tasks;
using Android.Text;
using ZalmeRex.Droid.Source.Utilities;
using static System.Net.Mime.MediaTypeNames;
using DortaRen.Admin;
using Android.Content;
using Android.Support.V4.Widget;
using ZalmeRex.Resources;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Views.Activities;

namespace ZalmeRex.Droid.Source.Views.Fragments
{
    public class TicketTypeSelectFragment : ProgressFragment
    {
        View _contentView;
        Context _context;

        Spinner _ticketTypeSpinner;

        /// <summary>
        /// When true, every selection also fills the title and note panel; when false, that panel
        /// is left as the layout defines it.
        /// </summary>
        bool _isComingFromInvoiceDetailPage = false;

        TextView _titleTV;

        LinearLayout _messageDescriptionCotainer;
        Android.Webkit.WebView _webView;


        TextView _massageTV;

        RelativeLayout _cancelBtnContainer;
        RelativeLayout _proceedBtnContainer;

        CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Set only from a successful reply; its SelectedType is the one current choice that
        /// validation and Proceed read.
        /// </summary>
        InvoiceTicketDetails _invoiceTicketDetails;
        /// <summary>
        /// Backs the spinner adapter, so a spinner position is an index into this list.
        /// </summary>
        List<TicketTypeDetails> _ticketTypeList;

        ChatViewModel _chatViewModel;

        /// <summary>
        /// Ticket category kept as an int; it is cast to TicketTypes for filtering and passed
        /// unchanged to ChatFragment.
        /// </summary>
        int _ticketType;
        int? _serviceId;
        int _trackingId;
        string _trackingNumber;
        string _carrier;

        public int ServiceId
        {
            // A null service id is reported as -1.
            get { return _serviceId ?? -1; }
            set { _serviceId = value; }
        }
        public int TrackingId
        {
            get { return _trackingId; }
            set { _trackingId = value; }
        }
        public string TrackingNumber
        {
            get { return _trackingNumber; }
            set { _trackingNumber = value; }
        }
        public string Carrier
        {
            get { return _carrier; }
            set { _carrier = value; }
        }

        /// <summary>
        /// Values go into fields rather than an arguments Bundle, so they exist only on the
        /// instance built here.
        /// </summary>
        public static TicketTypeSelectFragment NewInstance(int trackingId, string trackingNumber, string carrier, int ticketType, int? serviceId, bool isComingFromInvoiceDetailPage)
        {
            var fragment = new TicketTypeSelectFragment();

            fragment._trackingId = trackingId;
            fragment._trackingNumber = trackingNumber;
            fragment._carrier = carrier;
            fragment._ticketType = ticketType;
            fragment._serviceId = serviceId;

            fragment._isComingFromInvoiceDetailPage = isComingFromInvoiceDetailPage;

            return fragment;
        }
        /// <summary>
        /// Must run before InitializeListeners, which attaches handlers to the containers looked up
        /// here.
        /// </summary>
        void Initialization(View rootView)
        {
            _context = Activity;
            _chatViewModel = ZalmeRexApp.Container.Get<ChatViewModel>();

            _ticketTypeSpinner = rootView.FindViewById<Spinner>(Resource.Id.ticketTypeSpinner);

            _titleTV = rootView.FindViewById<TextView>(Resource.Id.titleTV);

            _massageTV = rootView.FindViewById<TextView>(Resource.Id.massageTV);

            _cancelBtnContainer = rootView.FindViewById<RelativeLayout>(Resource.Id.cancelBtnContainer);
            _proceedBtnContainer = rootView.FindViewById<RelativeLayout>(Resource.Id.proceedBtnContainer);
            _messageDescriptionCotainer = rootView.FindViewById<LinearLayout>(Resource.Id.messageDescriptionCotainer);

        }

        void InitializeListeners()
        {
            _cancelBtnContainer.Click += delegate
            {
                // Uses the activity's back handling to leave this screen.
                Activity.OnBackPressed();
            };

            _proceedBtnContainer.Click += delegate
            {
                var validationMessage = ValidateInputs();

                // Navigation happens only when validation passed; on failure ValidateInputs has
                // already shown the alert.
                if (validationMessage)
                {
                    // The service id comes from the server reply, not from `_serviceId`, and the
                    // type id and name come from the current SelectedType.
                    var chatFragment = ChatFragment.NewInstance(-1, false, _ticketType,
                        _invoiceTicketDetails.SelectedType.Id, _trackingId, _trackingNumber, _carrier, _invoiceTicketDetails.SelectedType.Name, _invoiceTicketDetails.ServiceId, null);
                    UtilityDroid.SetFragment(Activity.SupportFragmentManager, chatFragment, chatFragment.Class.Name, this.Class.Name, null, true, true);
                }
            };
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without attaching; this view becomes the content in OnActivityCreated,
            // while the base class returns its own progress wrapper.
            _contentView = inflater.Inflate(Resource.Layout.fragment_select_ticket_type, container, false);
            Initialization(_contentView);
            InitializeListeners();

            return base.OnCreateView(inflater, container, savedInstanceState);
        }
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // The content view must be set before the shown and empty states are changed.
            SetContentView(_contentView);
            SetEmptyText(_context.GetString(Resource.String.noData));
            SetContentShown(true);
            SetContentEmpty(false);

            SetTitle();
            // Async void call; the screen is filled later when the reply is parsed.
            GetInvoiceTicketInitDataApiCall();

        }
        public override void OnDestroy()
        {
            // Only the most recently created token source is held here, so only that request is
            // cancelled.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Uses the tracking number as the title, or the generic tickets title when it is null or
        /// empty; requires the host activity to be MainActivity.
        /// </summary>
        public void SetTitle()
        {
            ((MainActivity)Activity).SetToolbarTitle(!string.IsNullOrEmpty(_trackingNumber) ? _trackingNumber : ZalmeRexStringResource.TicketsScreenTitle);
            ((MainActivity)Activity).SetToolbarTitleIconVisibilityStateAndText(true, ZalmeRexStringResource.FontIconLocationHolo);
        }

        private bool ValidateInputs()
        {
            // A non-empty message from the view model means the selection is invalid.
            var message = _chatViewModel.ValidateSelectTicketTypeInputs(_invoiceTicketDetails.SelectedType);
            if (!string.IsNullOrEmpty(message))
            {
                UtilityDroid.ShowAlertDialog(Activity, ZalmeRexStringResource.AlertText, message);
                return false;
            }
            return true;
        }
        private void SetTicketTypeSpinner()
        {
            var langArrayAdapter = new ArrayAdapter<TicketTypeDetails>(Activity, Resource.Layout.item_spinner, _ticketTypeList);
            langArrayAdapter.SetDropDownViewResource(Resource.Layout.item_spinner_dropdown);
            _ticketTypeSpinner.Adapter = langArrayAdapter;
            // Detached so the programmatic selection below does not run the handler.
            _ticketTypeSpinner.ItemSelected -= OnTicketTypeSpinnerItemSelect;



            // Matches the server's preselected type by Name in the filtered list: with list [A, B,
            // C] and "B" selected, position is 1. If there is no name or no match, position falls
            // back to 0 and the first item becomes SelectedType. With an empty list nothing is
            // assigned or shown.
            var ticketTypeName = _invoiceTicketDetails.SelectedType != null ? _invoiceTicketDetails.SelectedType.Name : null;
            var position = -1;
            if (!string.IsNullOrEmpty(ticketTypeName))
            {
                position = _ticketTypeList.FindIndex(item => item.Name.Equals(ticketTypeName));
                if (position != -1 && position <= _ticketTypeList.Count)
                {
                    _ticketTypeSpinner.SetSelection(position);
                }
            }

            if (position == -1)
            {
                position = 0;
            }
            if (position < _ticketTypeList.Count)
            {
                _invoiceTicketDetails.SelectedType = _ticketTypeList[position];
                showSelectedTitcketTypeDescriptionView(_invoiceTicketDetails.SelectedType);
            }

            // Re-subscribes on a later pass of the UI loop, after the selection above has been
            // applied.
            _ticketTypeSpinner.Post(() => _ticketTypeSpinner.ItemSelected += OnTicketTypeSpinnerItemSelect);
        }
        private void OnTicketTypeSpinnerItemSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // A user pick replaces SelectedType, using the same index space as the adapter.
            _invoiceTicketDetails.SelectedType = _ticketTypeList[e.Position];
            showSelectedTitcketTypeDescriptionView(_invoiceTicketDetails.SelectedType);
        }

        private void showSelectedTitcketTypeDescriptionView(TicketTypeDetails selectedType)
        {
            if(_isComingFromInvoiceDetailPage)
            {
                _messageDescriptionCotainer.Visibility = ViewStates.Visible;
                _titleTV.Text = selectedType.Name;
                SetTextMessage(selectedType.DefaultNote, _massageTV);

            }
        }

        /// <summary>
        /// Newlines become &lt;br&gt; because HTML rendering ignores raw line breaks. From API 24
        /// the compact-mode overload is used, and older versions use the single-argument overload.
        /// The message must not be null, since Contains is called on it.
        /// </summary>
        private void SetTextMessage(string message, TextView textview)
        {
            ISpanned spanned = null;

            if (message.Contains("\n"))
            {
                message = message.Replace("\n", "<br>");
            }

            if ((int)Build.VERSION.SdkInt >= 24)
            {
                spanned = Html.FromHtml(message, FromHtmlOptions.ModeCompact);
            }
            else
            {
                spanned = Html.FromHtml(message);
            }
            SpannableString spannableMessage = new SpannableString(spanned);
            textview.TextFormatted = spannableMessage;
        }

        #region WebApi
        /// <summary>
        /// Runs the request on the thread pool with a fresh token source that cancels after 120000
        /// ms (two minutes), then parses the reply after the await.
        /// </summary>
        async void GetInvoiceTicketInitDataApiCall()
        {
            ShownProgress(true);
            var response = await Task.Run(async () =>
            {
                _cancellationTokenSource = new CancellationTokenSource();
                _cancellationTokenSource.CancelAfter(120000);
                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                var resposne = await _chatViewModel.GetInvoiceTicketInitDataApiCall(_trackingId, cancellationToken);
                return resposne;
            });
            ParseGetInvoiceTicketInitDataResponse(response);
        }
        void ParseGetInvoiceTicketInitDataResponse(ResponseDTO<InvoiceTicketDetails> response)
        {
            // Stops before touching any view when the base check says this fragment should no
            // longer be updated.
            if (!ShouldContinueWithSetDataOfFragment(typeof(TicketTypeSelectFragment)))
            {
                return;
            }

            ShownProgress(false);
            // A null or failed reply shows the server message or a fixed error in the empty view,
            // which is offset down by the toolbar height.
            if (response == null
                || response.Status != ResponseStatus.Success)
            {


                SetContentShown(true);
                SetEmptyText(response != null && !string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetInvoiceTicketInitDataErrorMsg);
                SetContentEmpty(true);

                SetEmptyViewMargin(0, UtilityDroid.CalculateToolBarHeight(Activity.ApplicationContext), 0, 0);
            }
            else if (response != null
            && response.Data == null)
            {

                SetContentShown(true);
                // A successful reply without data shows the no-data text instead.
                SetEmptyText(!string.IsNullOrEmpty(response.Message) ? response.Message : ZalmeRexStringResource.ApiCallGetInvoiceTicketInitDataNoDataMsg);
                SetContentEmpty(true);

                SetEmptyViewMargin(0, UtilityDroid.CalculateToolBarHeight(Activity.ApplicationContext), 0, 0);
            }

            else
            {
                SetContentShown(true);

                _invoiceTicketDetails = response.Data;
                // The int category is converted to the TicketTypes enum so the view model can keep
                // only the matching types.
                _ticketTypeList = _chatViewModel.FilterTicketTypesDetailsByTicketTypes(response.Data.TicketTypeList, (TicketTypes)(Enum.ToObject(typeof(TicketTypes), _ticketType)));
                SetTicketTypeSpinner();
            }
        }
        #endregion

    }
}
